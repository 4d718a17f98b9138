using System;
using OffworldInterfaces;

/// <summary>
/// Server side of a construction site.
/// </summary>
public class ConstructionServer : ConstructionClient, IConstructionServer
{
	public ConstructionServer() { }
	public ConstructionServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	public void init(IGameServer game, int iID, PlayerType eOwner, BuildingType eType, ITileServer pTile, bool bNew)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void kill(bool bRefund)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void AI_update(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void abandon()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void repair()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public ITileServer tileServer()
	{
		return gameServer().tileServer(getTileID());
	}
	public bool incrementConstruction()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void startRepairConstruction()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void finishConstruction()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void setDamage(int iNewValue)
	{
		if (getDamage() != iNewValue)
		{
			miDamage = iNewValue;
			makeDirty(ConstructionDirtyType.miDamage);
		}
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}
	public void setOwner(PlayerType eNewValue)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
}
