/*
 * Adds to the inherited client condition queries: reading the winner and the losers, and
 * registering win or lose conditions by ConditionType.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OffworldInterfaces
{
    public interface IConditionManagerServer : IConditionManagerClient
    {
        PlayerType GetWinner();
        List<PlayerType> GetLosers();
        void AddWinCondition(ConditionType conditionType);
        void AddLoseCondition(ConditionType conditionType);
    }
}
