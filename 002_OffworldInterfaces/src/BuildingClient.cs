using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of a building. Stockpiles and production are kept in thousandths of a unit; the
/// frozen/double/half/overload/virus states are the tile's.
/// </summary>
public class BuildingClient : IBuildingClient
{
	protected IGameClient mGame = null;

	public BuildingClient() { }
	public BuildingClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum BuildingDirtyType
	{
		FIRST = 0,
		meOwner,
		meVisibleType,
		miConnections,
		mbOff,
		maiConnectedBuilding,
		maiResourceStockpile,
		maiResourceProduced,

		NUM_TYPES
	}

	private HashSet<BuildingDirtyType> mseDirtyBits = new HashSet<BuildingDirtyType>();

	private bool isDirty(BuildingDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(BuildingDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (BuildingDirtyType i = 0; i < BuildingDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	protected int miID = -1;
	protected int miTileID = -1;
	protected int miConnections;
	protected bool mbOff;
	protected PlayerType meOwner = PlayerType.NONE;
	protected BuildingType meType = BuildingType.NONE;
	protected BuildingType meVisibleType = BuildingType.NONE;
	protected List<int> maiConnectedBuilding = new List<int>();
	protected List<int> maiResourceStockpile = new List<int>();
	protected List<int> maiResourceProduced = new List<int>();

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		// ID, tile and type are fixed from init on, so they ride on FIRST.
		if (isDirty(BuildingDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref miTileID, "TileID");
			SimplifyIO.Data(stream, ref meType, "Type");
		}
		if (isDirty(BuildingDirtyType.meOwner) || bAll)
			SimplifyIO.Data(stream, ref meOwner, "Owner");
		if (isDirty(BuildingDirtyType.meVisibleType) || bAll)
			SimplifyIO.Data(stream, ref meVisibleType, "VisibleType");
		if (isDirty(BuildingDirtyType.miConnections) || bAll)
			SimplifyIO.Data(stream, ref miConnections, "Connections");
		if (isDirty(BuildingDirtyType.mbOff) || bAll)
			SimplifyIO.Data(stream, ref mbOff, "Off");
		if (isDirty(BuildingDirtyType.maiConnectedBuilding) || bAll)
			SimplifyIO.Data(stream, ref maiConnectedBuilding, (int)DirectionType.NUM_TYPES, "ConnectedBuilding_");
		if (isDirty(BuildingDirtyType.maiResourceStockpile) || bAll)
			SimplifyIO.Data(stream, ref maiResourceStockpile, (int)infos().resourcesNum(), "ResourceStockpile_");
		if (isDirty(BuildingDirtyType.maiResourceProduced) || bAll)
			SimplifyIO.Data(stream, ref maiResourceProduced, (int)infos().resourcesNum(), "ResourceProduced_");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	public bool canScrap()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canSendResourcesManual()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canSupplyBuilding()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getEntertainmentProfit()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool isFrozen()
	{
		return tileClient().isFrozen();
	}
	public bool isDouble()
	{
		return tileClient().isDouble();
	}
	public bool isHalf()
	{
		return tileClient().isHalf();
	}
	public bool isOverload()
	{
		return tileClient().isOverload();
	}
	public bool isVirus()
	{
		return tileClient().isVirus();
	}
	public bool isClosed(TeamType eVisibleTeam)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int calculateOpenCount(int iTurns, TeamType eVisibleTeam)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool isStopped()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getResourceCapacity(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getResourceSpace(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool wantsInput(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool wantsAnyInput()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool isConnectionPossible(ITileClient pFromTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getID()
	{
		return miID;
	}
	public int getTileID()
	{
		return miTileID;
	}
	public ITileClient tileClient()
	{
		return gameClient().tileClient(getTileID());
	}
	public int getX()
	{
		return tileClient().getX();
	}
	public int getY()
	{
		return tileClient().getY();
	}
	public Vector3 getWorldPosition()
	{
		return tileClient().getWorldPosition();
	}
	public int getConnections()
	{
		return miConnections;
	}
	public bool isWorked()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canToggleOff()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool isOff()
	{
		return mbOff;
	}
	public PlayerType getOwner()
	{
		return meOwner;
	}
	public IPlayerClient ownerClient()
	{
		return gameClient().playerClient(getOwner());
	}
	public TeamType getTeam()
	{
		return ownerClient().getTeam();
	}
	public BuildingType getType()
	{
		return meType;
	}
	public BuildingClassType getClass()
	{
		return infos().building(getType()).meClass;
	}
	public BuildingType getVisibleType()
	{
		return meVisibleType;
	}
	public BuildingType getVisibleType(TeamType eTeam)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getConnectedBuilding(DirectionType eIndex)
	{
		return maiConnectedBuilding[(int)eIndex];
	}
	public int getResourceStockpile(ResourceType eIndex)
	{
		return maiResourceStockpile[(int)eIndex];
	}
	public int getWholeResourceStockpile(ResourceType eIndex)
	{
		return getResourceStockpile(eIndex) / 1000;
	}
	public int getWholeResourceProduced(ResourceType eIndex)
	{
		return maiResourceProduced[(int)eIndex] / 1000;
	}
}
