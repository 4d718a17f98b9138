/*
 * Identifies the game's UI screens from MAIN to POST_GAME; NUM_SCREENS, 11, is their count.
 */
using UnityEngine;
using UnityEngine.UI;

using LansaNix;
using LansaNix.Binding;

using OffworldInterfaces;


public enum ScreenType {
    MAIN = 0,
    CHARTS_AND_GRAPHS,
    POPUP,
    WIN,
    LOSS,
    ABANDONED_COLONY_LOSS,
    GAME_MENU,
    SETTINGS,
    RESOURCE_BUILDING,
    CHAT,
    POST_GAME,

    NUM_SCREENS
}
