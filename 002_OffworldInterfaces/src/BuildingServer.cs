using System;
using OffworldInterfaces;

/// <summary>
/// Server side of a building.
/// </summary>
public class BuildingServer : BuildingClient, IBuildingServer
{
	public BuildingServer() { }
	public BuildingServer(IGameClient pGame) : base(pGame) { }

	protected IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	public void init(IGameServer pGame, int iID, PlayerType eOwner, BuildingType eType, ITileServer pTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void kill()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doTurn()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void AI_update(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void scrap()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void sendResources(bool bAll)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void supplyBuilding(bool bForce)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public ITileServer tileServer()
	{
		return gameServer().tileServer(getTileID());
	}
	public void toggleOff()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public IPlayerServer ownerServer()
	{
		return gameServer().playerServer(getOwner());
	}
	public void setOwner(PlayerType eNewValue)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void doVisibleType()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void setConnectedBuilding(DirectionType eIndex, int iNewValue)
	{
		if (getConnectedBuilding(eIndex) != iNewValue)
		{
			maiConnectedBuilding[(int)eIndex] = iNewValue;
			makeDirty(BuildingDirtyType.maiConnectedBuilding);
		}
	}
	public void updateConnectedBuildings()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	/// <summary>
	/// bProduced also counts the change as produced here.
	/// </summary>
	public void changeResourceStockpile(ResourceType eIndex, int iChange, bool bProduced)
	{
		if (iChange != 0)
		{
			maiResourceStockpile[(int)eIndex] += iChange;
			makeDirty(BuildingDirtyType.maiResourceStockpile);
			if (bProduced)
			{
				changeResourceProduced(eIndex, iChange);
			}
		}
	}
	public void changeResourceProduced(ResourceType eIndex, int iChange)
	{
		if (iChange != 0)
		{
			maiResourceProduced[(int)eIndex] += iChange;
			makeDirty(BuildingDirtyType.maiResourceProduced);
		}
	}
}
