/*
 * One team's group of player rows, together with its label text.
 */
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

public class HUDTeamListing : HUDPanel
{
    public IxretecText textTeamName;

    [HideInInspector()]
    public List<HUDPlayerListing> playerListing = new List<HUDPlayerListing>();
}
