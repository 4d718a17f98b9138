using OffworldInterfaces;

/// <summary>
/// The player's setup for starting a game against AI, within what the game mode allows.
/// </summary>
public class PlayerSetupData
{
    // What the game mode allows the player to set up.
    public class GameAvailabilityData
    {
    }

    public PlayerSetupData(GameAvailabilityData availability)
    {
    }

    // The AI handicap of a skirmish played while waiting for a quick match (from the options).
    public HandicapType getSkirmishAIHandicap()
    {
        return AppMain.gApp.GameOptions.QuickMatchSkirmishHandicap;
    }
}
