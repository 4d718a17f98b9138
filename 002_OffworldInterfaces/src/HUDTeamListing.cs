using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// A group header with the player rows placed under it.
/// </summary>
public class HUDTeamListing : HUDPanel
{
    public MohawkText textTeamName;

    [HideInInspector()]
    public List<HUDPlayerListing> playerListing = new List<HUDPlayerListing>();
}
