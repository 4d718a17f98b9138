using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Server side of a map tile: it changes the tile's state and keeps the server-only values (the
/// area the tile belongs to, its value to each HQ type, its tile group).
/// </summary>
public class TileServer : TileClient, ITileServer
{
	protected int miArea = -1;
	protected int miTileGroupID = -1;
	protected List<int> maiHQValue = new List<int>();

	public TileServer() { }
	public TileServer(IGameClient pGame) : base(pGame) { }

	public IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	/// <summary>
	/// Sizes every per-resource, per-player and per-HQ list; MapServer.initTiles calls it for each
	/// tile it makes.
	/// </summary>
	public void init(IGameServer pGame, int iID, int iX, int iY)
	{
		mGame = pGame;
		miID = iID;
		miX = iX;
		miY = iY;

		int iNumPlayers = (int)pGame.getNumPlayers();
		mabRevealBuilding = Enumerable.Repeat(false, iNumPlayers).ToList();
		maeResourceLevel = Enumerable.Repeat((ResourceLevelType)0, (int)infos().resourcesNum()).ToList();
		maeVisibility = Enumerable.Repeat(VisibilityType.HIDDEN, iNumPlayers).ToList();
		maaiUnitMissionCount = Enumerable.Range(0, iNumPlayers).Select(i => Enumerable.Repeat((sbyte)0, MISSION_SLOTS).ToList()).ToList();
		maiHQValue = Enumerable.Repeat(0, (int)infos().HQsNum()).ToList();

		makeAllDirty();
	}

	void SerializeServer(object stream)
	{
		SimplifyIO.Data(stream, ref miArea, "Area");
		SimplifyIO.Data(stream, ref miTileGroupID, "TileGroupID");
		SimplifyIO.Data(stream, ref maiHQValue, (int)infos().HQsNum(), "HQValue_");
	}

	public void writeServerValues(BinaryWriter stream, bool bAll)
	{
		writeClientValues(stream, bAll);
		SerializeServer(stream);
	}
	public void readServerValues(BinaryReader stream, bool bAll)
	{
		readClientValues(stream, bAll);
		SerializeServer(stream);
	}

	public void doTurn()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void rebuildTile()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void updateTileGroup()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void updateConnectedToHQ()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canHaveModule(ModuleType eModule)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public bool canHaveAnyModule()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int countOtherBuildings(BuildingType eBuilding, PlayerType ePlayer = PlayerType.NONE)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int countAdjacentNotVisible(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getTotalUnitMissionCount(MissionType eMission)
	{
		int iCount = 0;
		for (PlayerType ePlayer = 0; ePlayer < gameClient().getNumPlayers(); ePlayer++)
		{
			iCount += getUnitMissionCount(ePlayer, eMission);
		}
		return iCount;
	}
	/// <summary>
	/// How many resources the tile holds at a level above 0.
	/// </summary>
	public int getResourceCount()
	{
		return maeResourceLevel.Count(eLevel => eLevel > 0);
	}

	public IPlayerServer ownerServer()
	{
		return (IPlayerServer)ownerClient();
	}
	public IPlayerServer realOwnerServer()
	{
		return (getRealOwner() != PlayerType.NONE) ? gameServer().playerServer(getRealOwner()) : null;
	}
	public bool isRealClaimed()
	{
		return getRealOwner() != PlayerType.NONE;
	}
	public IBuildingServer buildingServer()
	{
		return (IBuildingServer)buildingClient();
	}
	public IConstructionServer constructionServer()
	{
		return (IConstructionServer)constructionClient();
	}

	public int getArea()
	{
		return miArea;
	}
	/// <summary>
	/// Puts the tile in area iNewValue and counts it there (GameServer.getAreaTiles).
	/// </summary>
	public void makeArea(int iNewValue)
	{
		miArea = iNewValue;
		gameServer().incrementAreaTile(iNewValue);
	}
	public void makeModuleRevealed()
	{
		if (!isModuleRevealed())
		{
			mbModuleRevealed = true;
			makeDirty(TileDirtyType.mbModuleRevealed);
		}
	}
	public void makeRevealBuilding(TeamType eTeam)
	{
		if (!isRevealBuilding(eTeam))
		{
			mabRevealBuilding[(int)eTeam] = true;
			makeDirty(TileDirtyType.mabRevealBuilding);
		}
	}
	public void setGeothermal(bool bNewValue)
	{
		if (isGeothermal() != bNewValue)
		{
			mbGeothermal = bNewValue;
			makeDirty(TileDirtyType.mbGeothermal);
		}
	}
	public int getHQValue(HQType eHQ)
	{
		return maiHQValue[(int)eHQ];
	}
	public void setHQValue(HQType eHQ, int iNewValue)
	{
		maiHQValue[(int)eHQ] = iNewValue;
	}
	public void setOwner(PlayerType eNewValue, bool bReveal = false)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void setVisibility(PlayerType ePlayer, VisibilityType eNewValue, bool bEvent)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void setResourceLevel(ResourceType eResource, ResourceLevelType eNewValue)
	{
		if (getResourceLevel(eResource) != eNewValue)
		{
			maeResourceLevel[(int)eResource] = eNewValue;
			makeDirty(TileDirtyType.maeResourceLevel);
		}
	}
	public void changeResourceLevel(ResourceType eResource, int iChange)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public void setWrongBuilding(bool bNewValue)
	{
		if (isWrongBuilding() != bNewValue)
		{
			mbWrongBuilding = bNewValue;
			makeDirty(TileDirtyType.mbWrongBuilding);
		}
	}
	public void setDefendSabotage(SabotageType eNewValue)
	{
		if (getDefendSabotage() != eNewValue)
		{
			meDefendSabotage = eNewValue;
			makeDirty(TileDirtyType.meDefendSabotage);
		}
	}
	public void setRevealDefendSabotage(bool bNewValue)
	{
		if (mbRevealDefendSabotage != bNewValue)
		{
			mbRevealDefendSabotage = bNewValue;
			makeDirty(TileDirtyType.mbRevealDefendSabotage);
		}
	}
	public void setFrozenSabotage(SabotageType eNewValue)
	{
		if (getFrozenSabotageType() != eNewValue)
		{
			meFrozenSabotage = eNewValue;
			makeDirty(TileDirtyType.meFrozenSabotage);
		}
	}
	public void setTakeoverTime(int iNewValue)
	{
		if (getTakeoverTime() != iNewValue)
		{
			miTakeoverTime = iNewValue;
			makeDirty(TileDirtyType.miTakeoverTime);
		}
	}
	public void setFrozenTime(int iNewValue)
	{
		if (getFrozenTime() != iNewValue)
		{
			miFrozenTime = iNewValue;
			makeDirty(TileDirtyType.miFrozenTime);
		}
	}
	public void setDoubleTime(int iNewValue)
	{
		if (getDoubleTime() != iNewValue)
		{
			miDoubleTime = iNewValue;
			makeDirty(TileDirtyType.miDoubleTime);
		}
	}
	public void setHalfTime(int iNewValue)
	{
		if (getHalfTime() != iNewValue)
		{
			miHalfTime = iNewValue;
			makeDirty(TileDirtyType.miHalfTime);
		}
	}
	public void setOverloadTime(int iNewValue)
	{
		if (getOverloadTime() != iNewValue)
		{
			miOverloadTime = iNewValue;
			makeDirty(TileDirtyType.miOverloadTime);
		}
	}
	public void setVirusTime(int iNewValue)
	{
		if (getVirusTime() != iNewValue)
		{
			miVirusTime = iNewValue;
			makeDirty(TileDirtyType.miVirusTime);
		}
	}
	public void setDefendTime(int iNewValue)
	{
		if (getDefendTime() != iNewValue)
		{
			miDefendTime = iNewValue;
			makeDirty(TileDirtyType.miDefendTime);
		}
	}
}
