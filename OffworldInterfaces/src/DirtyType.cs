/*
 * Dirty-state categories numbered upward from GAME_SETTINGS 32 to CONDITION_MANAGER 45, with END
 * set to -1.
 */
using OffworldInterfaces;


public enum DirtyType {
    GAME_SETTINGS   = 32,
    GAME,

    MARKET,
    GAME_EVENTS,
    STATS,
    PLAYER,
    TILE,
    MODULE,
    HQ,
    CONSTRUCTION,
    BUILDING,
    UNIT,
    QUARTERLY_REPORT,
    CONDITION_MANAGER,

    END = -1
}
