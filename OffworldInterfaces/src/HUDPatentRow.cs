/*
 * Row for one patent, with its title, description and buy button.
 */
using OffworldInterfaces;
using UnityEngine;

public class HUDPatentRow : HUDFlyoutOrderRow
{
	public IxretecText textTitle;
	public IxretecText textDescription;
	public TextButton buttonBuyPatent;
	
	//Dynamic data
	[HideInInspector]
	public OffworldInterfaces.PatentType patentType;
}
