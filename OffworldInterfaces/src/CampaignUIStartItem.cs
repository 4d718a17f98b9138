/*
 * Campaign start screen items; CEO_PERK is 5, past NUM_ITEMS, so it lies outside the range 0 to
 * NUM_ITEMS - 1.
 */
using UnityEngine;
using UnityEngine.UI;

using LansaNix;
using LansaNix.Binding;

using OffworldInterfaces;


public enum CampaignUIStartItem {
    EXECUTIVE = 0,
    DIFFICULTY = 1,
    START = 2,
    EXIT = 3,
    NUM_ITEMS = 4,
    // An executive's perk (shown only).
    CEO_PERK = 5
}
