using UnityEngine;
using UnityEngine.UI;

using LansaNix;
using LansaNix.Binding;

using OffworldInterfaces;


public enum CampaignUIStartItem {
    /// <summary>
    /// Items number 0 to 4 in order, so NUM_ITEMS equals 5.
    /// </summary>
    EXIT, START, PERK, EXECUTIVE, DIFFICULTY, NUM_ITEMS
}
