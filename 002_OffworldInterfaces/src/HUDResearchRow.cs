using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Row for one technology; resourceType is not set by the research flyout.
/// </summary>
public class HUDResearchRow : HUDFlyoutOrderRow
{
	public MohawkText textResearchTitle;
	public MohawkText textResearchStatus;
	public TextButton buttonResearch;
	
	//Dynamic data
	[HideInInspector]
	public OffworldInterfaces.ResourceType resourceType;
}
