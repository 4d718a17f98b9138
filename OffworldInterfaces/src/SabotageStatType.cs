/*
 * Two single-entry stat indexes, targeted and targeting, each with NUM_TYPES 1.
 */
using OffworldInterfaces;


public enum SabotageStatType {
    TARGETED = 0,

    NUM_TYPES
}

public enum SabotageTargetStatType {
    TARGETING = 0,

    NUM_TYPES
}
