/*
 * Offworld row for one resource, holding price and profit texts and a launch button, which
 * SetUnused hides together for resources that are not traded.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDOffworldRow : HUDFlyoutOrderRow
{
	public IxretecText textOffworldPrice;
	public IxretecText textOffworldProfit;
	public TextButton buttonLaunch;
	
	//Dynamic data
	[HideInInspector]
	public OffworldInterfaces.ResourceType resourceType;

	public void SetUnused(bool isUnused)
	{
		var active = isUnused == false;
		this.textOffworldPrice.gameObject.SetActive(active);
		this.textOffworldProfit.gameObject.SetActive(active);
		this.buttonLaunch.gameObject.SetActive(active);
	}
}
