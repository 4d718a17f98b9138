using System;
using OffworldInterfaces;

/// <summary>
/// Server side of the statistics; only this side adds to them.
/// </summary>
public class StatsServer : StatsClient, IStatsServer
{
	public StatsServer(IGameClient pGame) : base(pGame) { }

	public void changeStat(StatsType eType, int iSubStat, PlayerType ePlayer, int iIndex, int iChange)
	{
		if (iChange != 0)
		{
			Tuple<StatsType, int, PlayerType, int> key = Tuple.Create(eType, iSubStat, ePlayer, iIndex);
			mStats[key] = getStat(eType, iSubStat, ePlayer, iIndex) + iChange;
			makeDirty(StatsDirtyType.mStats);
		}
	}
}
