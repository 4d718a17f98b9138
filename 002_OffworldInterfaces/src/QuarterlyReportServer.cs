using System;
using OffworldInterfaces;

/// <summary>
/// Server side of the quarterly report: it builds the report and marks it for sending.
/// </summary>
public class QuarterlyReportServer : QuarterlyReportClient, IQuarterlyReportServer
{
	private bool mbDirty;

	public QuarterlyReportServer(IGameClient pGame) : base(pGame) { }

	public bool isDirty()
	{
		return mbDirty;
	}
	public void clearDirty()
	{
		mbDirty = false;
	}

	public void updateReport()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
