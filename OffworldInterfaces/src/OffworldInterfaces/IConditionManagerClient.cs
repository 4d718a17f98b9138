using UnityEngine;

namespace OffworldInterfaces
{
    //
    // _The ConditionManager class holds all the logic for checking and assessing win/lose
    // conditions in the game. This specific file (ConditionManager.cs) is shared by both Server
    // and Client for abstraction, but only the server will perform checks (on the lose side).
    //
    // DI version
    //

    public interface IConditionManagerClient
    {
        int GetConditionsLastDay();
        string GetConditionsProgressText();
        /// <summary>
        /// Per-player form of GetConditionsProgressText; pass the player whose progress is shown.
        /// </summary>
        string GetConditionProgressText(InfoCondition condition, IPlayerClient player);
    }
}
