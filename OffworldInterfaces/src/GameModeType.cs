/*
 * Game modes, with NONE at -1 ahead of the zero-based modes.
 */
using OffworldInterfaces;


public enum GameModeType {
    NONE = -1,
    SKIRMISH,
    TUTORIAL,
    DAILY_CHALLENGE,
    CAMPAIGN,
    MULTIPLAYER,
    STAND_ALONE_SERVER,
    SCENARIOS
}
