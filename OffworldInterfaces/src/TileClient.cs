using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of one map tile. The tile at (x, y) lies on the terrain grid at (x + 4, y + 4)
/// (MapClient.TERRAIN_BORDER), and its terrain, height, wind and ice are that terrain entry's.
/// </summary>
public class TileClient : ITileClient
{
	/// <summary>
	/// Unit mission counts are kept per player in this many slots (SimplifyIOGame.PlayerMissionData
	/// reads that many).
	/// </summary>
	protected const int MISSION_SLOTS = 7;

	/// <summary>
	/// World units between column centres and between row centres, and per height step.
	/// </summary>
	public const float TILE_WIDTH = 8.66f;
	public const float TILE_LENGTH = 7.5f;
	public const float HEIGHT_STEP = 3f;

	protected IGameClient mGame = null;

	public TileClient() { }
	public TileClient(IGameClient pGame) { mGame = pGame; }

	protected IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

	public enum TileDirtyType
	{
		FIRST = 0,
		meOwner,
		meRealOwner,
		meClaimBlockPlayer,
		miClaimBlockTime,
		miHQID,
		miConstructionID,
		miBuildingID,
		miModuleID,
		meModule,
		mbModuleRevealed,
		mbGeothermal,
		mbWrongBuilding,
		mbConnectedToHQ,
		miTakeoverTime,
		miFrozenTime,
		meFrozenSabotage,
		miDoubleTime,
		miHalfTime,
		miOverloadTime,
		miVirusTime,
		miDefendTime,
		meDefendSabotage,
		mbRevealDefendSabotage,
		mabRevealBuilding,
		maeResourceLevel,
		maeVisibility,
		maaiUnitMissionCount,

		NUM_TYPES
	}

	private HashSet<TileDirtyType> mseDirtyBits = new HashSet<TileDirtyType>();

	private bool isDirty(TileDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(TileDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (TileDirtyType i = 0; i < TileDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	protected int miID = -1;
	protected int miX;
	protected int miY;
	protected int miClaimBlockTime;
	protected int miHQID = -1;
	protected int miConstructionID = -1;
	protected int miBuildingID = -1;
	protected int miModuleID = -1;
	protected int miTakeoverTime;
	protected int miFrozenTime;
	protected int miDoubleTime;
	protected int miHalfTime;
	protected int miOverloadTime;
	protected int miVirusTime;
	protected int miDefendTime;

	protected bool mbModuleRevealed;
	protected bool mbGeothermal;
	protected bool mbWrongBuilding;
	protected bool mbConnectedToHQ;
	protected bool mbRevealDefendSabotage;

	protected PlayerType meOwner = PlayerType.NONE;
	protected PlayerType meRealOwner = PlayerType.NONE;
	protected PlayerType meClaimBlockPlayer = PlayerType.NONE;
	protected ModuleType meModule = ModuleType.NONE;
	protected SabotageType meFrozenSabotage = SabotageType.NONE;
	protected SabotageType meDefendSabotage = SabotageType.NONE;

	protected List<bool> mabRevealBuilding = new List<bool>();
	protected List<ResourceLevelType> maeResourceLevel = new List<ResourceLevelType>();
	protected List<VisibilityType> maeVisibility = new List<VisibilityType>();
	protected List<List<sbyte>> maaiUnitMissionCount = new List<List<sbyte>>();

	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (isDirty(TileDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miID, "ID");
			SimplifyIO.Data(stream, ref miX, "X");
			SimplifyIO.Data(stream, ref miY, "Y");
		}
		if (isDirty(TileDirtyType.meOwner) || bAll)
			SimplifyIO.Data(stream, ref meOwner, "Owner");
		if (isDirty(TileDirtyType.meRealOwner) || bAll)
			SimplifyIO.Data(stream, ref meRealOwner, "RealOwner");
		if (isDirty(TileDirtyType.meClaimBlockPlayer) || bAll)
			SimplifyIO.Data(stream, ref meClaimBlockPlayer, "ClaimBlockPlayer");
		if (isDirty(TileDirtyType.miClaimBlockTime) || bAll)
			SimplifyIO.Data(stream, ref miClaimBlockTime, "ClaimBlockTime");
		if (isDirty(TileDirtyType.miHQID) || bAll)
			SimplifyIO.Data(stream, ref miHQID, "HQID");
		if (isDirty(TileDirtyType.miConstructionID) || bAll)
			SimplifyIO.Data(stream, ref miConstructionID, "ConstructionID");
		if (isDirty(TileDirtyType.miBuildingID) || bAll)
			SimplifyIO.Data(stream, ref miBuildingID, "BuildingID");
		if (isDirty(TileDirtyType.miModuleID) || bAll)
			SimplifyIO.Data(stream, ref miModuleID, "ModuleID");
		if (isDirty(TileDirtyType.meModule) || bAll)
			SimplifyIO.Data(stream, ref meModule, "Module");
		if (isDirty(TileDirtyType.mbModuleRevealed) || bAll)
			SimplifyIO.Data(stream, ref mbModuleRevealed, "ModuleRevealed");
		if (isDirty(TileDirtyType.mbGeothermal) || bAll)
			SimplifyIO.Data(stream, ref mbGeothermal, "Geothermal");
		if (isDirty(TileDirtyType.mbWrongBuilding) || bAll)
			SimplifyIO.Data(stream, ref mbWrongBuilding, "WrongBuilding");
		if (isDirty(TileDirtyType.mbConnectedToHQ) || bAll)
			SimplifyIO.Data(stream, ref mbConnectedToHQ, "ConnectedToHQ");
		if (isDirty(TileDirtyType.miTakeoverTime) || bAll)
			SimplifyIO.Data(stream, ref miTakeoverTime, "TakeoverTime");
		if (isDirty(TileDirtyType.miFrozenTime) || bAll)
			SimplifyIO.Data(stream, ref miFrozenTime, "FrozenTime");
		if (isDirty(TileDirtyType.meFrozenSabotage) || bAll)
			SimplifyIO.Data(stream, ref meFrozenSabotage, "FrozenSabotage");
		if (isDirty(TileDirtyType.miDoubleTime) || bAll)
			SimplifyIO.Data(stream, ref miDoubleTime, "DoubleTime");
		if (isDirty(TileDirtyType.miHalfTime) || bAll)
			SimplifyIO.Data(stream, ref miHalfTime, "HalfTime");
		if (isDirty(TileDirtyType.miOverloadTime) || bAll)
			SimplifyIO.Data(stream, ref miOverloadTime, "OverloadTime");
		if (isDirty(TileDirtyType.miVirusTime) || bAll)
			SimplifyIO.Data(stream, ref miVirusTime, "VirusTime");
		if (isDirty(TileDirtyType.miDefendTime) || bAll)
			SimplifyIO.Data(stream, ref miDefendTime, "DefendTime");
		if (isDirty(TileDirtyType.meDefendSabotage) || bAll)
			SimplifyIO.Data(stream, ref meDefendSabotage, "DefendSabotage");
		if (isDirty(TileDirtyType.mbRevealDefendSabotage) || bAll)
			SimplifyIO.Data(stream, ref mbRevealDefendSabotage, "RevealDefendSabotage");
		// Team lists are sized by the player count, which no team number reaches.
		if (isDirty(TileDirtyType.mabRevealBuilding) || bAll)
			SimplifyIO.Data(stream, ref mabRevealBuilding, (int)gameClient().getNumPlayers(), "RevealBuilding_");
		if (isDirty(TileDirtyType.maeResourceLevel) || bAll)
			SimplifyIO.Data(stream, ref maeResourceLevel, (int)infos().resourcesNum(), "ResourceLevel_");
		if (isDirty(TileDirtyType.maeVisibility) || bAll)
			SimplifyIO.Data(stream, ref maeVisibility, (int)gameClient().getNumPlayers(), "Visibility_");
		if (isDirty(TileDirtyType.maaiUnitMissionCount) || bAll)
			SimplifyIOGame.PlayerMissionData(stream, ref maaiUnitMissionCount, (int)gameClient().getNumPlayers(), "UnitMissionCount");
	}

	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
	public void readClientValues(BinaryReader stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}

	public static int IDFromWorldPosition(Vector3 vPosition, IGameClient pGame)
	{
		IMapClient pMap = pGame.mapClient();
		// The row and the column in it nearest to the point, then the nearest centre of that cell
		// and its six neighbours (a hex reaches past its row's band at its corners).
		int iZ = Mathf.RoundToInt(vPosition.z / TILE_LENGTH) + pMap.getTerrainLength() / 2;
		int iX = Mathf.RoundToInt(vPosition.x / TILE_WIDTH - (((iZ & 1) == 0) ? 0.5f : 0f)) + pMap.getTerrainWidth() / 2;
		int iBestX = iX;
		int iBestZ = iZ;
		float fBestDistance = Utils.getDistanceSquared2D(vPosition, getTerrainPosition2D(iX, iZ, pMap));
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			int iLoopX = iX + Utils.directionOffsetX(eDirection, iZ);
			int iLoopZ = iZ + Utils.directionOffsetY(eDirection);
			float fDistance = Utils.getDistanceSquared2D(vPosition, getTerrainPosition2D(iLoopX, iLoopZ, pMap));
			if (fDistance < fBestDistance)
			{
				iBestX = iLoopX;
				iBestZ = iLoopZ;
				fBestDistance = fDistance;
			}
		}
		int iTileX = iBestX - MapClient.TERRAIN_BORDER;
		int iTileY = iBestZ - MapClient.TERRAIN_BORDER;
		if (iTileX < 0 || iTileY < 0 || iTileX >= pMap.getMapWidth() || iTileY >= pMap.getMapLength())
		{
			return -1;
		}
		return iTileY * pMap.getMapWidth() + iTileX;
	}
	public static ITileClient TileClientFromWorldPosition(Vector3 vPosition, IGameClient pGame)
	{
		int iID = IDFromWorldPosition(vPosition, pGame);
		return (iID == -1) ? null : pGame.tileClient(iID);
	}
	public static DirectionType GetClosestDirectionType(Vector3 vDirection)
	{
		DirectionType eBestDirection = DirectionType.E;
		float fBestValue = float.MinValue;
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			Vector3 vOffset = getAdjacentTileOffset(eDirection);
			float fValue = vOffset.x * vDirection.x + vOffset.z * vDirection.z;
			if (fValue > fBestValue)
			{
				eBestDirection = eDirection;
				fBestValue = fValue;
			}
		}
		return eBestDirection;
	}
	/// <summary>
	/// Offset in world units from a tile's centre to the centre of its neighbour in eDirection.
	/// </summary>
	public static Vector3 getAdjacentTileOffset(DirectionType eDirection)
	{
		// East is 0 degrees and the directions turn 60 degrees each; north (+z) is the next row.
		float fRadians = directionAngle(eDirection) * Mathf.Deg2Rad;
		return new Vector3(TILE_WIDTH * Mathf.Cos(fRadians), 0f, TILE_WIDTH * Mathf.Sin(fRadians));
	}
	public static Quaternion getEdgeRotation(DirectionType eDirection)
	{
		// A turn about y by -angle takes +x onto the direction (as the map editor turns its crater
		// chunks from east).
		return Quaternion.Euler(0f, -directionAngle(eDirection), 0f);
	}
	/// <summary>
	/// World position of a terrain grid entry, its height included.
	/// </summary>
	public static Vector3 getTerrainPosition(int iTerrainID, IMapClient pMap)
	{
		Vector3 vPosition = getTerrainPosition2D(pMap.getTerrainInfoX(iTerrainID), pMap.getTerrainInfoY(iTerrainID), pMap);
		vPosition.y = getHeightOffset(pMap.terrainInfo(iTerrainID).Height);
		return vPosition;
	}
	/// <summary>
	/// World position of the terrain grid entry (iX, iZ) on the ground plane.
	/// </summary>
	public static Vector3 getTerrainPosition2D(int iX, int iZ, IMapClient pMap)
	{
		return getWorldPosition2D(iX, iZ, pMap.getTerrainWidth(), pMap.getTerrainLength());
	}
	public static Vector3 getTerrainPosition2D(int iX, int iZ, IGameClient pGame)
	{
		return getWorldPosition2D(iX, iZ, pGame.getTerrainWidth(), pGame.getTerrainHeight());
	}
	/// <summary>
	/// World position of cell (iX, iZ) of a grid iWidth by iLength centred on the origin.
	/// </summary>
	public static Vector3 getWorldPosition2D(int iX, int iZ, int iWidth, int iLength)
	{
		// Even rows sit half a column to the right.
		float fX = (iX - iWidth / 2 + (((iZ & 1) == 0) ? 0.5f : 0f)) * TILE_WIDTH;
		float fZ = (iZ - iLength / 2) * TILE_LENGTH;
		return new Vector3(fX, 0f, fZ);
	}

	/// <summary>
	/// Height of the ground above the plane: flat ground lies on it, each height step above or
	/// below moves HEIGHT_STEP.
	/// </summary>
	public static float getHeightOffset(HeightType eHeight)
	{
		return ((int)eHeight - (int)HeightType.HexFlatGround) * HEIGHT_STEP;
	}

	static float directionAngle(DirectionType eDirection)
	{
		return 60f * Utils.turnsFromDirToDir(eDirection, DirectionType.E);
	}

	public bool usable()
	{
		return infos().terrain(getTerrain()).mbUsable;
	}
	public bool hasResources()
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (getResourceLevel(eResource) > ResourceLevelType.NONE)
			{
				return true;
			}
		}
		return false;
	}
	public bool canMine()
	{
		// A unit can stand and dig here: open ground, not under an HQ or a colony module.
		return usable() && !isHQ() && !isModule();
	}
	public int countConnections(BuildingType eBuilding, PlayerType ePlayer, bool bIncludeConstructions, bool bRealOwner = false, TeamType eVisibleTeam = TeamType.NONE)
	{
		if (eBuilding == BuildingType.NONE || !infos().building(eBuilding).mbConnections)
		{
			return 0;
		}
		int iCount = 0;
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			ITileClient pAdjacentTile = gameClient().mapClient().tileClientAdjacent(this, eDirection);
			if (pAdjacentTile == null)
			{
				continue;
			}
			// Connections run between tiles of one height (BuildingClient.isConnectionPossible).
			if ((bRealOwner ? pAdjacentTile.getRealOwner() : pAdjacentTile.getOwner()) != ePlayer || pAdjacentTile.getHeight() != getHeight())
			{
				continue;
			}
			BuildingType eAdjacentBuilding = BuildingType.NONE;
			if (pAdjacentTile.isBuilding())
			{
				// A team that is shown another building counts what it is shown.
				eAdjacentBuilding = (eVisibleTeam == TeamType.NONE) ? pAdjacentTile.getBuildingType() : pAdjacentTile.buildingClient().getVisibleType(eVisibleTeam);
			}
			else if (bIncludeConstructions && pAdjacentTile.isConstruction())
			{
				eAdjacentBuilding = pAdjacentTile.constructionClient().getType();
			}
			if (eAdjacentBuilding == eBuilding)
			{
				iCount++;
			}
		}
		return iCount;
	}
	public int getUnitMissionCount(PlayerType ePlayer, MissionType eMission)
	{
		return maaiUnitMissionCount[(int)ePlayer][(int)eMission];
	}
	public bool showCorrectBuilding(TeamType eVisibleTeam)
	{
		// Only a wrong-building sabotage hides the true building, and not from its own team or a
		// team it was revealed to.
		if (!isWrongBuilding())
		{
			return true;
		}
		return eVisibleTeam == getTeam() || eVisibleTeam == getRealTeam() || isRevealBuilding(eVisibleTeam);
	}
	public bool potentialHQConnection(PlayerType ePlayer)
	{
		// A building here would join ePlayer's network if this tile or a neighbour is an HQ or a
		// building of that network that reaches an HQ.
		if (isNetworkConnected(this, ePlayer))
		{
			return true;
		}
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			ITileClient pAdjacentTile = gameClient().mapClient().tileClientAdjacent(this, eDirection);
			if (pAdjacentTile != null && isNetworkConnected(pAdjacentTile, ePlayer))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The player whose network of adjacent HQ and building tiles this tile is part of: the HQ's
	/// owner, or the owner of the tile under a building; NONE for other tiles.
	/// </summary>
	public PlayerType getNetworkOwner()
	{
		if (isHQ())
		{
			IHQClient pHQ = hqClient();
			return (isClaimed() || pHQ == null) ? getOwner() : pHQ.getOwner();
		}
		if (isBuilding())
		{
			return getOwner();
		}
		return PlayerType.NONE;
	}

	static bool isNetworkConnected(ITileClient pTile, PlayerType ePlayer)
	{
		return pTile.isConnectedToHQ() && ((TileClient)pTile).getNetworkOwner() == ePlayer;
	}
	public bool adjacentToHQ(PlayerType ePlayer)
	{
		if (isHQOf(this, ePlayer))
		{
			return true;
		}
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			ITileClient pAdjacentTile = gameClient().mapClient().tileClientAdjacent(this, eDirection);
			if (pAdjacentTile != null && isHQOf(pAdjacentTile, ePlayer))
			{
				return true;
			}
		}
		return false;
	}

	static bool isHQOf(ITileClient pTile, PlayerType ePlayer)
	{
		if (!pTile.isHQ())
		{
			return false;
		}
		IHQClient pHQ = pTile.hqClient();
		return pHQ != null && pHQ.getOwner() == ePlayer;
	}

	public int getID()
	{
		return miID;
	}
	public int getX()
	{
		return miX;
	}
	public int getY()
	{
		return miY;
	}
	public Vector3 getWorldPosition()
	{
		IMapClient pMap = gameClient().mapClient();
		return getTerrainPosition(pMap.terrainInfoIDGrid(getX() + MapClient.TERRAIN_BORDER, getY() + MapClient.TERRAIN_BORDER), pMap);
	}
	public TerrainInfo getTerrainInfo()
	{
		return gameClient().mapClient().terrainInfoGrid(getX() + MapClient.TERRAIN_BORDER, getY() + MapClient.TERRAIN_BORDER);
	}
	public TerrainType getTerrain()
	{
		return getTerrainInfo().Terrain;
	}
	public HeightType getHeight()
	{
		return getTerrainInfo().Height;
	}
	public WindType getWind()
	{
		return getTerrainInfo().Wind;
	}
	public IceType getIce()
	{
		return getTerrainInfo().Ice;
	}
	public ModuleType getModule()
	{
		return meModule;
	}
	public int getModuleID()
	{
		return miModuleID;
	}
	public IModuleClient moduleClient()
	{
		return gameClient().moduleClient(getModuleID());
	}
	public bool isModule()
	{
		return getModule() != ModuleType.NONE;
	}
	public bool isModuleRevealed()
	{
		return mbModuleRevealed;
	}
	public bool isGeothermal()
	{
		return mbGeothermal;
	}
	/// <summary>
	/// Nothing stands on the tile: no HQ, construction, building or module.
	/// </summary>
	public bool isEmpty()
	{
		return !isHQ() && !isConstruction() && !isBuilding() && !isModule();
	}

	public PlayerType getOwner()
	{
		return meOwner;
	}
	public PlayerType getRealOwner()
	{
		return meRealOwner;
	}
	public bool isOwnerReal()
	{
		return getOwner() == getRealOwner();
	}
	public bool isClaimed()
	{
		return getOwner() != PlayerType.NONE;
	}
	public IPlayerClient ownerClient()
	{
		return (getOwner() != PlayerType.NONE) ? gameClient().playerClient(getOwner()) : null;
	}
	public TeamType getTeam()
	{
		return (getOwner() != PlayerType.NONE) ? gameClient().playerClient(getOwner()).getTeam() : TeamType.NONE;
	}
	public TeamType getRealTeam()
	{
		return (getRealOwner() != PlayerType.NONE) ? gameClient().playerClient(getRealOwner()).getTeam() : TeamType.NONE;
	}

	public int getHQID()
	{
		return miHQID;
	}
	public bool isHQ()
	{
		return getHQID() != -1;
	}
	public IHQClient hqClient()
	{
		return gameClient().hqClient(getHQID());
	}
	public bool isConnectedToHQ()
	{
		return mbConnectedToHQ;
	}
	public int getConstructionID()
	{
		return miConstructionID;
	}
	public bool isConstruction()
	{
		return getConstructionID() != -1;
	}
	public IConstructionClient constructionClient()
	{
		return gameClient().constructionClient(getConstructionID());
	}
	public int getBuildingID()
	{
		return miBuildingID;
	}
	public bool isBuilding()
	{
		return getBuildingID() != -1;
	}
	public BuildingType getBuildingType()
	{
		return isBuilding() ? buildingClient().getType() : BuildingType.NONE;
	}
	public IBuildingClient buildingClient()
	{
		return gameClient().buildingClient(getBuildingID());
	}
	public bool isWrongBuilding()
	{
		return mbWrongBuilding;
	}
	public bool isRevealBuilding(TeamType eTeam)
	{
		return mabRevealBuilding[(int)eTeam];
	}

	public PlayerType getClaimBlockPlayer()
	{
		return meClaimBlockPlayer;
	}
	public int getClaimBlockTime()
	{
		return miClaimBlockTime;
	}
	public bool isClaimBlock()
	{
		return getClaimBlockTime() > 0;
	}
	public int getTakeoverTime()
	{
		return miTakeoverTime;
	}
	public bool isTakeover()
	{
		return getTakeoverTime() > 0;
	}
	public int getFrozenTime()
	{
		return miFrozenTime;
	}
	public bool isFrozen()
	{
		return getFrozenTime() > 0;
	}
	public SabotageType getFrozenSabotageType()
	{
		return meFrozenSabotage;
	}
	public int getDoubleTime()
	{
		return miDoubleTime;
	}
	public bool isDouble()
	{
		return getDoubleTime() > 0;
	}
	public int getHalfTime()
	{
		return miHalfTime;
	}
	public bool isHalf()
	{
		return getHalfTime() > 0;
	}
	public int getOverloadTime()
	{
		return miOverloadTime;
	}
	public bool isOverload()
	{
		return getOverloadTime() > 0;
	}
	public int getVirusTime()
	{
		return miVirusTime;
	}
	public bool isVirus()
	{
		return getVirusTime() > 0;
	}
	public int getDefendTime()
	{
		return miDefendTime;
	}
	public bool isDefend()
	{
		return getDefendTime() > 0;
	}
	public SabotageType getDefendSabotage()
	{
		return meDefendSabotage;
	}
	public bool isRevealDefendSabotage(TeamType eTeam)
	{
		// The defending team always knows; others once the defence has shown itself.
		return mbRevealDefendSabotage || (eTeam != TeamType.NONE && eTeam == getTeam());
	}

	/// <summary>
	/// The tile's own level; with bAdjacentMining the level a player with adjacent mining gets here.
	/// </summary>
	public ResourceLevelType getResourceLevel(ResourceType eResource, bool bAdjacentMining = false)
	{
		ResourceLevelType eLevel = maeResourceLevel[(int)eResource];
		if (bAdjacentMining)
		{
			// Adjacent mining reaches the richest deposit of the tile and its neighbours.
			for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
			{
				ITileClient pAdjacentTile = gameClient().mapClient().tileClientAdjacent(this, eDirection);
				if (pAdjacentTile != null)
				{
					ResourceLevelType eAdjacentLevel = pAdjacentTile.getResourceLevel(eResource);
					if (eAdjacentLevel > eLevel)
					{
						eLevel = eAdjacentLevel;
					}
				}
			}
		}
		return eLevel;
	}
	public List<ResourceLevelType> getResourceLevels(out List<bool> abAdjacent, bool bAdjacentMining)
	{
		// The flags mark the resources the tile yields (a level above none), so callers can count
		// the tiles of a resource.
		List<ResourceLevelType> aeLevels = new List<ResourceLevelType>();
		abAdjacent = new List<bool>();
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			ResourceLevelType eLevel = getResourceLevel(eResource, bAdjacentMining);
			aeLevels.Add(eLevel);
			abAdjacent.Add(eLevel > ResourceLevelType.NONE);
		}
		return aeLevels;
	}
	public List<ResourceLevelType> getResourceLevels()
	{
		return new List<ResourceLevelType>(maeResourceLevel);
	}
	public VisibilityType getVisibility(PlayerType ePlayer)
	{
		return maeVisibility[(int)ePlayer];
	}
}
