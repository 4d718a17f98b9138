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
	/// <summary>
	/// The real owner before the last setOwner; only read by setTakeoverTime in the same action,
	/// so it is not saved.
	/// </summary>
	PlayerType mePreviousRealOwner = PlayerType.NONE;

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
		if (isClaimBlock())
		{
			setClaimBlockTime(getClaimBlockTime() - 1);
		}
		if (isTakeover())
		{
			setTakeoverTime(getTakeoverTime() - 1);
			if (!isTakeover())
			{
				// The mutiny is over: the tile goes back to its real owner.
				setOwner(getRealOwner());
			}
		}
		if (isFrozen())
		{
			setFrozenTime(getFrozenTime() - 1);
			if (!isFrozen())
			{
				setFrozenSabotage(SabotageType.NONE);
			}
		}
		if (isDouble())
		{
			setDoubleTime(getDoubleTime() - 1);
		}
		if (isHalf())
		{
			setHalfTime(getHalfTime() - 1);
		}
		if (isOverload())
		{
			setOverloadTime(getOverloadTime() - 1);
		}
		if (isVirus())
		{
			setVirusTime(getVirusTime() - 1);
		}
		if (isDefend())
		{
			setDefendTime(getDefendTime() - 1);
		}
		if (getDefendSabotage() == SabotageType.NONE)
		{
			setRevealDefendSabotage(false);
		}
	}
	public void rebuildTile()
	{
		// The server-only values do not travel with the client tile: the areas and tile groups are
		// made again (GameServer.rebuildFromClient), the HQ values by the AI.
		miArea = -1;
		miTileGroupID = -1;
		maiHQValue = Enumerable.Repeat(0, (int)infos().HQsNum()).ToList();
	}
	public void updateTileGroup()
	{
		// The tiles of the old group are grouped again from scratch, with this tile; a seed that
		// is still in the network collects its whole component, merging any group it meets.
		List<TileServer> aSeeds = new List<TileServer>();
		aSeeds.Add(this);
		TileGroupServer pOldGroup = tileGroupServer();
		if (pOldGroup != null)
		{
			aSeeds.AddRange(pOldGroup.getTiles().Select(iTileID => (TileServer)gameServer().tileServer(iTileID)));
			dissolveTileGroup(pOldGroup);
		}
		foreach (TileServer pSeed in aSeeds)
		{
			if (pSeed.miTileGroupID == -1 && pSeed.getNetworkOwner() != PlayerType.NONE)
			{
				pSeed.makeTileGroup();
			}
		}
	}

	TileGroupServer tileGroupServer()
	{
		return (TileGroupServer)gameServer().tileGroup(miTileGroupID);
	}

	void dissolveTileGroup(TileGroupServer pGroup)
	{
		foreach (int iTileID in pGroup.getTiles())
		{
			((TileServer)gameServer().tileServer(iTileID)).miTileGroupID = -1;
		}
		gameServer().removeTileGroup(pGroup);
	}

	/// <summary>
	/// A new group of this tile and every network tile of the same owner reachable through
	/// neighbours.
	/// </summary>
	void makeTileGroup()
	{
		PlayerType eOwner = getNetworkOwner();
		TileGroupServer pGroup = new TileGroupServer();
		pGroup.init(gameServer().nextTileGroupID(), eOwner);
		gameServer().addTileGroup(pGroup);

		Queue<TileServer> aQueue = new Queue<TileServer>();
		miTileGroupID = pGroup.getID();
		aQueue.Enqueue(this);
		while (aQueue.Count > 0)
		{
			TileServer pTile = aQueue.Dequeue();
			pGroup.addTile(pTile);
			foreach (ITileServer pAdjacent in gameServer().tileServerAdjacentAll(pTile))
			{
				TileServer pAdjacentTile = (TileServer)pAdjacent;
				if (pAdjacentTile.miTileGroupID == pGroup.getID() || pAdjacentTile.getNetworkOwner() != eOwner)
				{
					continue;
				}
				TileGroupServer pOtherGroup = pAdjacentTile.tileGroupServer();
				if (pOtherGroup != null)
				{
					dissolveTileGroup(pOtherGroup);
				}
				pAdjacentTile.miTileGroupID = pGroup.getID();
				aQueue.Enqueue(pAdjacentTile);
			}
		}
	}
	public void updateConnectedToHQ()
	{
		TileGroupServer pGroup = tileGroupServer();
		// A tile whose network membership changed behind the setters (an HQ or building whose
		// owner was set after it was put on the tile) is grouped again here.
		if ((pGroup == null) ? getNetworkOwner() != PlayerType.NONE : pGroup.getOwner() != getNetworkOwner())
		{
			updateTileGroup();
			pGroup = tileGroupServer();
		}
		bool bConnected = pGroup != null && pGroup.isConnectedToHQ();
		if (isConnectedToHQ() != bConnected)
		{
			mbConnectedToHQ = bConnected;
			makeDirty(TileDirtyType.mbConnectedToHQ);
		}
	}
	public bool canHaveModule(ModuleType eModule)
	{
		if (!isFreeForModule(this))
		{
			return false;
		}
		InfoModule pInfo = infos().module(eModule);
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			if (pInfo.mabFootprint.Count > (int)eDirection && pInfo.mabFootprint[(int)eDirection])
			{
				ITileServer pAdjacentTile = gameServer().tileServerAdjacent(this, eDirection);
				if (pAdjacentTile == null || !isFreeForModule(pAdjacentTile))
				{
					return false;
				}
			}
		}
		return true;
	}

	static bool isFreeForModule(ITileServer pTile)
	{
		return pTile.usable() && pTile.isEmpty() && !pTile.isClaimed() && !pTile.isGeothermal();
	}
	public bool canHaveAnyModule()
	{
		for (ModuleType eModule = 0; eModule < infos().modulesNum(); eModule++)
		{
			if (canHaveModule(eModule))
			{
				return true;
			}
		}
		return false;
	}
	public int countOtherBuildings(BuildingType eBuilding, PlayerType ePlayer = PlayerType.NONE)
	{
		// Buildings and constructions on the neighbours, of eBuilding's type (any type for NONE)
		// and of ePlayer (anyone's for NONE).
		int iCount = 0;
		foreach (ITileServer pAdjacentTile in gameServer().tileServerAdjacentAll(this))
		{
			BuildingType eAdjacentBuilding = pAdjacentTile.isBuilding() ? pAdjacentTile.getBuildingType() : (pAdjacentTile.isConstruction() ? pAdjacentTile.constructionClient().getType() : BuildingType.NONE);
			if (eAdjacentBuilding == BuildingType.NONE)
			{
				continue;
			}
			if (eBuilding != BuildingType.NONE && eAdjacentBuilding != eBuilding)
			{
				continue;
			}
			if (ePlayer != PlayerType.NONE && pAdjacentTile.getOwner() != ePlayer)
			{
				continue;
			}
			iCount++;
		}
		return iCount;
	}
	public int countAdjacentNotVisible(PlayerType ePlayer)
	{
		return gameServer().tileServerAdjacentAll(this).Count(pAdjacentTile => pAdjacentTile.getVisibility(ePlayer) != VisibilityType.VISIBLE);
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
		PlayerType eOldValue = getOwner();
		mePreviousRealOwner = getRealOwner();
		if (eOldValue != eNewValue)
		{
			if (eOldValue != PlayerType.NONE)
			{
				((PlayerServer)gameServer().playerServer(eOldValue)).removeTile(this);
			}
			meOwner = eNewValue;
			makeDirty(TileDirtyType.meOwner);
			if (eNewValue != PlayerType.NONE)
			{
				((PlayerServer)gameServer().playerServer(eNewValue)).addTile(this);
			}
			// What stands on the tile works for its owner.
			if (isBuilding())
			{
				buildingServer().setOwner(eNewValue);
			}
			if (isConstruction())
			{
				constructionServer().setOwner(eNewValue);
			}
			updateTileGroup();
		}
		// A takeover (setTakeoverTime right after) keeps the owner before it as the real owner; a
		// tile nobody holds has no takeover left.
		setRealOwner(eNewValue);
		if (eNewValue == PlayerType.NONE)
		{
			setTakeoverTime(0);
		}
		if (bReveal && eNewValue != PlayerType.NONE)
		{
			setVisibility(eNewValue, VisibilityType.VISIBLE, true);
		}
	}

	void setRealOwner(PlayerType eNewValue)
	{
		if (getRealOwner() != eNewValue)
		{
			meRealOwner = eNewValue;
			makeDirty(TileDirtyType.meRealOwner);
		}
	}
	public void setVisibility(PlayerType ePlayer, VisibilityType eNewValue, bool bEvent)
	{
		VisibilityType eOldValue = getVisibility(ePlayer);
		if (eOldValue == eNewValue)
		{
			return;
		}
		maeVisibility[(int)ePlayer] = eNewValue;
		makeDirty(TileDirtyType.maeVisibility);

		PlayerServer pPlayer = (PlayerServer)gameServer().playerServer(ePlayer);
		if (eOldValue == VisibilityType.VISIBLE)
		{
			pPlayer.changeVisibleTiles(-1);
		}
		if (eNewValue == VisibilityType.VISIBLE)
		{
			pPlayer.changeVisibleTiles(1);
			if (bEvent)
			{
				// The player now sees what lies here.
				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					if (getResourceLevel(eResource) > ResourceLevelType.NONE)
					{
						pPlayer.makeResourceDiscovered(eResource, this);
					}
				}
				if (isGeothermal())
				{
					pPlayer.makeGeothermalDiscovered(this);
				}
			}
		}
	}
	public void setResourceLevel(ResourceType eResource, ResourceLevelType eNewValue)
	{
		ResourceLevelType eOldValue = getResourceLevel(eResource);
		if (eOldValue != eNewValue)
		{
			maeResourceLevel[(int)eResource] = eNewValue;
			gameServer().changeResourceRateCount(eResource, infos().resourceLevel(eNewValue).miRate - infos().resourceLevel(eOldValue).miRate);
			makeDirty(TileDirtyType.maeResourceLevel);
		}
	}
	public void changeResourceLevel(ResourceType eResource, int iChange)
	{
		int iLevel = Utils.clamp((int)getResourceLevel(eResource) + iChange, (int)ResourceLevelType.NONE, (int)infos().resourceLevelsNum() - 1);
		setResourceLevel(eResource, (ResourceLevelType)iLevel);
	}
	public void setWrongBuilding(bool bNewValue)
	{
		if (isWrongBuilding() != bNewValue)
		{
			mbWrongBuilding = bNewValue;
			makeDirty(TileDirtyType.mbWrongBuilding);
			// The building picks the decoy others see, or shows itself again.
			if (isBuilding())
			{
				buildingServer().doVisibleType();
			}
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
		// A takeover starts right after setOwner gave the tile to the mutineer: the owner before
		// stays the real owner, and gets the tile back when the time runs out (doTurn).
		if (iNewValue > 0 && !isTakeover() && mePreviousRealOwner != PlayerType.NONE && mePreviousRealOwner != getOwner())
		{
			setRealOwner(mePreviousRealOwner);
		}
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
	/// <summary>
	/// The HQ, construction, building and module on the tile are set by those objects (init, kill);
	/// an HQ or building change regroups the owner's network.
	/// </summary>
	public void setHQID(int iNewValue)
	{
		if (getHQID() != iNewValue)
		{
			miHQID = iNewValue;
			makeDirty(TileDirtyType.miHQID);
			updateTileGroup();
		}
	}
	public void setConstructionID(int iNewValue)
	{
		if (getConstructionID() != iNewValue)
		{
			miConstructionID = iNewValue;
			makeDirty(TileDirtyType.miConstructionID);
		}
	}
	public void setBuildingID(int iNewValue)
	{
		if (getBuildingID() != iNewValue)
		{
			miBuildingID = iNewValue;
			makeDirty(TileDirtyType.miBuildingID);
			updateTileGroup();
		}
	}
	public void setModule(ModuleType eType, int iID)
	{
		if (getModuleID() != iID)
		{
			miModuleID = iID;
			makeDirty(TileDirtyType.miModuleID);
		}
		if (getModule() != eType)
		{
			meModule = eType;
			makeDirty(TileDirtyType.meModule);
		}
	}
	public void changeUnitMissionCount(PlayerType ePlayer, MissionType eMission, int iChange)
	{
		if (iChange != 0)
		{
			maaiUnitMissionCount[(int)ePlayer][(int)eMission] += (sbyte)iChange;
			makeDirty(TileDirtyType.maaiUnitMissionCount);
		}
	}
	void setClaimBlockTime(int iNewValue)
	{
		if (getClaimBlockTime() != iNewValue)
		{
			miClaimBlockTime = iNewValue;
			makeDirty(TileDirtyType.miClaimBlockTime);
		}
		if (iNewValue == 0 && getClaimBlockPlayer() != PlayerType.NONE)
		{
			meClaimBlockPlayer = PlayerType.NONE;
			makeDirty(TileDirtyType.meClaimBlockPlayer);
		}
	}
}
