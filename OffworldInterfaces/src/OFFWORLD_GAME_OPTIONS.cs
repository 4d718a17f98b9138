using OffworldInterfaces;

/// <summary>
/// Game options that exist only in the game-option data, after the named GameOptionType values.
/// </summary>
public enum OFFWORLD_GAME_OPTIONS
{
    MATCHMAKING_CAMPAIGN_TUTORIAL = (int)GameOptionType.NUM_TYPES
}
