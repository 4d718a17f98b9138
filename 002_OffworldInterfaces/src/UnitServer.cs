using System;
using OffworldInterfaces;

/// <summary>
/// Server side of a unit; the harvest and plunder quantities are server-only.
/// </summary>
public class UnitServer : UnitClient, IUnitServer
{
	protected int miHarvestQuantity;
	protected int miPlunderQuantity;

	public UnitServer() { }
	public UnitServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	public void init(IGameServer pGame, int iID, PlayerType eOwner, UnitType eType, BuildingType eConstructionType, ITileServer pTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void kill()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void AI_update()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public ITileServer tileServer()
	{
		return (ITileServer)tileClient();
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}
	public void setMissionInfo(MissionType eMission, int iData)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getHarvestQuantity()
	{
		return miHarvestQuantity;
	}
	public void setHarvestQuantity(int iNewValue)
	{
		miHarvestQuantity = iNewValue;
	}
	public void setPlunderQuantity(int iNewValue)
	{
		miPlunderQuantity = iNewValue;
	}
}
