/*
 * Flyout row for one resource, holding the surplus and shortage espionage buttons and the types
 * HUDFlyoutEspionage assigns to them when building rows.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDEspionageRow : HUDFlyoutOrderRow
{
	public TextButton buttonShortage;
	public TextButton buttonSurplus;
	
	//Dynamic data
	[HideInInspector]
	public OffworldInterfaces.ResourceType resourceType;
	[HideInInspector]
	public OffworldInterfaces.EspionageType espionageSurplusType;
	[HideInInspector]
	public OffworldInterfaces.EspionageType espionageShortageType;
}
