/*
 * Main-menu widget IDs for quick play, hosting and joining, from 0.
 */
using UnityEngine;
using UnityEngine.UI;

using LansaNix;
using LansaNix.Binding;

using OffworldInterfaces;


enum JMainMenuWidgetIDs {
    ID_QUICK_PLAY = 0,
    ID_HOST_GAME,
    ID_JOIN_GAME
}
