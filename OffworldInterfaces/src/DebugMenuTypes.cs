/*
 * Debug menu kinds, general and scene graph, counted by NUM_TYPES.
 */
using OffworldInterfaces;


enum DebugMenuTypes {
    GENERAL_MENU = 0,
    SCENE_GRAPH,
    NUM_TYPES
}
