/*
 * Row for one technology, with title and status texts and a research button.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDResearchRow : HUDFlyoutOrderRow
{
	public IxretecText textResearchTitle;
	public IxretecText textResearchStatus;
	public TextButton buttonResearch;
	
	//Dynamic data
	[HideInInspector]
	public OffworldInterfaces.ResourceType resourceType;
}
