namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of the statistics; only this side adds to them.
    /// </summary>
    public interface IStatsServer : IStatsClient
    {
        void changeStat(StatsType eType, int iSubStat, PlayerType ePlayer, int iIndex, int iChange);
    }
}
