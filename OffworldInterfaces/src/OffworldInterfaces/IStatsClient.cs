using System.Collections.Generic;

namespace OffworldInterfaces
{
    /// <summary>
    /// Read-only view of the game statistics. A stat is found by its kind, the sub-stat within
    /// that kind, the player and the index of the item (resource, building, patent ...).
    /// </summary>
    public interface IStatsClient
    {
        /// <summary>
        /// One price history per resource and per player (share price), sampled each turn.
        /// </summary>
        List<List<int>> ResourcePrices { get; }
        List<List<int>> StockPrices { get; }
        void Update();

        int getStat(StatsType eType, int iSubStat, PlayerType ePlayer, int iIndex);
        int getStatPercent(StatsType eType, int iSubStat, PlayerType ePlayer, int iIndex);
        int getConstructionConsumed(PlayerType ePlayer, ResourceType eResource);
        int getConstructionConsumedPercent(PlayerType ePlayer, ResourceType eResource);
    }
}
