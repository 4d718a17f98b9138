using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Client copy of the game state. GameServer derives from it and changes the fields; a client only
/// reads them and takes in the values the server sends (writeClientValues/readClientValues).
/// </summary>
public class GameClient : IGameClient
{
	/// <summary>
	/// Ticks per second of the game clock: GameServer.testUpdate runs one update per 50 ticks.
	/// </summary>
	public const int TimeToTicks = 1000;

	protected IInfos mInfos = null;
	protected GameSettings mGameSettings = null;
	protected IMapClient mMap = null;
	protected IMarketClient mMarket = null;
	protected IConditionManagerClient mConditionManager = null;
	protected IGameEventsClient mGameEvents = null;
	protected IStatsClient mStats = null;
	protected IQuarterlyReportClient mQuarterlyReport = null;
	protected SteamStats mSteamStats = null;

	protected List<IPlayerClient> maPlayers = new List<IPlayerClient>();
	protected List<string> maTeamNames = new List<string>();
	protected Dictionary<int, IModuleClient> mModuleDictionary = new Dictionary<int, IModuleClient>();
	protected Dictionary<int, IHQClient> mHQDictionary = new Dictionary<int, IHQClient>();
	protected Dictionary<int, IConstructionClient> mConstructionDictionary = new Dictionary<int, IConstructionClient>();
	protected Dictionary<int, IBuildingClient> mBuildingDictionary = new Dictionary<int, IBuildingClient>();
	protected Dictionary<int, IUnitClient> mUnitDictionary = new Dictionary<int, IUnitClient>();

	protected float mfElapsedGameplayTime;
	protected int miColonyCap;
	protected int miNumTeams;
	protected List<bool> mabGameOptions = new List<bool>();
	protected List<int> maiBuildingAverageModifier = new List<int>();
	protected List<bool> mabBuildingUnavailable = new List<bool>();

	protected int miSystemUpdateCount;
	protected int miGameUpdateCount;
	protected int miTurnCount;
	protected int miDelayTime;
	protected int miMinutes;
	protected int miDays;
	protected int miStartModuleTileID = -1;
	protected int miPopulation;
	protected int miMaxPopulation;
	protected int miGrowthProgress;
	protected int miLabor;
	protected int miHQLevels;
	protected int miEntertainmentDemand;
	protected int miEntertainmentSupply;
	protected int miAuctionCount;
	protected int miAuctionBid;
	protected int miAuctionTime;
	protected int miAuctionData = -1;
	protected int miEventStateDelay;
	protected int miEventStateTime;
	protected int miSharesBought;
	protected int miFoundMoney;
	protected int miFoundCount;

	protected bool mbGameOver;
	protected bool mbPerkAuctioned;
	protected bool mbAuctionStarted;

	protected PlayerType meCheatingPlayer = PlayerType.NONE;
	protected TeamType meWinningTeam = TeamType.NONE;
	protected AuctionType meAuction = AuctionType.NONE;
	protected PlayerType meAuctionLeader = PlayerType.NONE;
	protected EventGameType meLastEventGame = EventGameType.NONE;
	protected EventStateType meEventState = EventStateType.NONE;
	protected HourType meHour = HourType.NONE;
	protected GameSpeedType meGameSpeed = GameSpeedType.NONE;
	protected GameSpeedType mePrevGameSpeed = GameSpeedType.NONE;

	protected List<int> maiModuleCount = new List<int>();
	protected List<int> maiBlackMarketCount = new List<int>();
	protected List<int> maiEspionageCount = new List<int>();
	protected List<bool> mabBuildingClassFinished = new List<bool>();
	protected List<bool> mabBlackMarketAvailable = new List<bool>();
	protected List<PlayerType> maePatentPlayer = new List<PlayerType>();
	protected List<PlayerType> maePatentReservedPlayer = new List<PlayerType>();
	protected LinkedList<ResourceChange> mResourceChangeList = new LinkedList<ResourceChange>();

	public enum GameDirtyType
	{
		FIRST = 0,
		miSystemUpdateCount,
		miGameUpdateCount,
		miTurnCount,
		miDelayTime,
		miMinutes,
		miDays,
		miStartModuleTileID,
		miPopulation,
		miMaxPopulation,
		miGrowthProgress,
		miLabor,
		miHQLevels,
		miEntertainmentDemand,
		miEntertainmentSupply,
		miAuctionCount,
		miAuctionBid,
		miAuctionTime,
		miAuctionData,
		miEventStateDelay,
		miEventStateTime,
		miSharesBought,
		miFoundMoney,
		miFoundCount,
		mbGameOver,
		mbPerkAuctioned,
		mbAuctionStarted,
		meCheatingPlayer,
		meWinningTeam,
		meAuction,
		meAuctionLeader,
		meLastEventGame,
		meEventState,
		meHour,
		meGameSpeed,
		mePrevGameSpeed,
		maiModuleCount,
		maiBlackMarketCount,
		maiEspionageCount,
		mabBuildingClassFinished,
		mabBlackMarketAvailable,
		maePatentPlayer,
		maePatentReservedPlayer,
		mResourceChangeList,

		NUM_TYPES
	}

	private HashSet<GameDirtyType> mseDirtyBits = new HashSet<GameDirtyType>();

	private bool isDirty(GameDirtyType eType)
	{
		return mseDirtyBits.Contains(eType);
	}

	public bool isAnyDirty()
	{
		return mseDirtyBits.Count > 0;
	}

	protected void makeDirty(GameDirtyType eType)
	{
		mseDirtyBits.Add(eType);
	}

	protected void makeAllDirty()
	{
		for (GameDirtyType i = 0; i < GameDirtyType.NUM_TYPES; i++)
		{
			makeDirty(i);
		}
	}

	public void clearDirty()
	{
		mseDirtyBits.Clear();
	}

	/// <summary>
	/// Network updates (both flags false) carry the dirty fields only; the map and the game's fixed
	/// lists ride on FIRST, which is set once at the start. A save or a rebuild of the server
	/// (either flag true) carries everything: the settings, every field and all sub-objects.
	/// </summary>
	void SerializeClient(object stream, bool bLoadSave, bool bRebuildingServer)
	{
		bool bAll = bLoadSave || bRebuildingServer;

		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (bAll)
		{
			if (stream is BinaryWriter)
			{
				GameSettings.Serialize((BinaryWriter)stream, ref mGameSettings);
			}
			else
			{
				GameSettings.Serialize((BinaryReader)stream, ref mGameSettings);
			}
			SimplifyIO.Data(stream, ref mfElapsedGameplayTime, "ElapsedGameplayTime");
		}

		if (isDirty(GameDirtyType.miSystemUpdateCount) || bAll)
			SimplifyIO.Data(stream, ref miSystemUpdateCount, "SystemUpdateCount");
		if (isDirty(GameDirtyType.miGameUpdateCount) || bAll)
			SimplifyIO.Data(stream, ref miGameUpdateCount, "GameUpdateCount");
		if (isDirty(GameDirtyType.miTurnCount) || bAll)
			SimplifyIO.Data(stream, ref miTurnCount, "TurnCount");
		if (isDirty(GameDirtyType.miDelayTime) || bAll)
			SimplifyIO.Data(stream, ref miDelayTime, "DelayTime");
		if (isDirty(GameDirtyType.miMinutes) || bAll)
			SimplifyIO.Data(stream, ref miMinutes, "Minutes");
		if (isDirty(GameDirtyType.miDays) || bAll)
			SimplifyIO.Data(stream, ref miDays, "Days");
		if (isDirty(GameDirtyType.miStartModuleTileID) || bAll)
			SimplifyIO.Data(stream, ref miStartModuleTileID, "StartModuleTileID");
		if (isDirty(GameDirtyType.miPopulation) || bAll)
			SimplifyIO.Data(stream, ref miPopulation, "Population");
		if (isDirty(GameDirtyType.miMaxPopulation) || bAll)
			SimplifyIO.Data(stream, ref miMaxPopulation, "MaxPopulation");
		if (isDirty(GameDirtyType.miGrowthProgress) || bAll)
			SimplifyIO.Data(stream, ref miGrowthProgress, "GrowthProgress");
		if (isDirty(GameDirtyType.miLabor) || bAll)
			SimplifyIO.Data(stream, ref miLabor, "Labor");
		if (isDirty(GameDirtyType.miHQLevels) || bAll)
			SimplifyIO.Data(stream, ref miHQLevels, "HQLevels");
		if (isDirty(GameDirtyType.miEntertainmentDemand) || bAll)
			SimplifyIO.Data(stream, ref miEntertainmentDemand, "EntertainmentDemand");
		if (isDirty(GameDirtyType.miEntertainmentSupply) || bAll)
			SimplifyIO.Data(stream, ref miEntertainmentSupply, "EntertainmentSupply");
		if (isDirty(GameDirtyType.miAuctionCount) || bAll)
			SimplifyIO.Data(stream, ref miAuctionCount, "AuctionCount");
		if (isDirty(GameDirtyType.miAuctionBid) || bAll)
			SimplifyIO.Data(stream, ref miAuctionBid, "AuctionBid");
		if (isDirty(GameDirtyType.miAuctionTime) || bAll)
			SimplifyIO.Data(stream, ref miAuctionTime, "AuctionTime");
		if (isDirty(GameDirtyType.miAuctionData) || bAll)
			SimplifyIO.Data(stream, ref miAuctionData, "AuctionData");
		if (isDirty(GameDirtyType.miEventStateDelay) || bAll)
			SimplifyIO.Data(stream, ref miEventStateDelay, "EventStateDelay");
		if (isDirty(GameDirtyType.miEventStateTime) || bAll)
			SimplifyIO.Data(stream, ref miEventStateTime, "EventStateTime");
		if (isDirty(GameDirtyType.miSharesBought) || bAll)
			SimplifyIO.Data(stream, ref miSharesBought, "SharesBought");
		if (isDirty(GameDirtyType.miFoundMoney) || bAll)
			SimplifyIO.Data(stream, ref miFoundMoney, "FoundMoney");
		if (isDirty(GameDirtyType.miFoundCount) || bAll)
			SimplifyIO.Data(stream, ref miFoundCount, "FoundCount");
		if (isDirty(GameDirtyType.mbGameOver) || bAll)
			SimplifyIO.Data(stream, ref mbGameOver, "GameOver");
		if (isDirty(GameDirtyType.mbPerkAuctioned) || bAll)
			SimplifyIO.Data(stream, ref mbPerkAuctioned, "PerkAuctioned");
		if (isDirty(GameDirtyType.mbAuctionStarted) || bAll)
			SimplifyIO.Data(stream, ref mbAuctionStarted, "AuctionStarted");
		if (isDirty(GameDirtyType.meCheatingPlayer) || bAll)
			SimplifyIO.Data(stream, ref meCheatingPlayer, "CheatingPlayer");
		if (isDirty(GameDirtyType.meWinningTeam) || bAll)
			SimplifyIO.Data(stream, ref meWinningTeam, "WinningTeam");
		if (isDirty(GameDirtyType.meAuction) || bAll)
			SimplifyIO.Data(stream, ref meAuction, "Auction");
		if (isDirty(GameDirtyType.meAuctionLeader) || bAll)
			SimplifyIO.Data(stream, ref meAuctionLeader, "AuctionLeader");
		if (isDirty(GameDirtyType.meLastEventGame) || bAll)
			SimplifyIO.Data(stream, ref meLastEventGame, "LastEventGame");
		if (isDirty(GameDirtyType.meEventState) || bAll)
			SimplifyIO.Data(stream, ref meEventState, "EventState");
		if (isDirty(GameDirtyType.meHour) || bAll)
			SimplifyIO.Data(stream, ref meHour, "Hour");
		if (isDirty(GameDirtyType.meGameSpeed) || bAll)
			SimplifyIO.Data(stream, ref meGameSpeed, "GameSpeed");
		if (isDirty(GameDirtyType.mePrevGameSpeed) || bAll)
			SimplifyIO.Data(stream, ref mePrevGameSpeed, "PrevGameSpeed");
		if (isDirty(GameDirtyType.maiModuleCount) || bAll)
			SimplifyIO.Data(stream, ref maiModuleCount, (int)infos().modulesNum(), "ModuleCount_");
		if (isDirty(GameDirtyType.maiBlackMarketCount) || bAll)
			SimplifyIO.Data(stream, ref maiBlackMarketCount, (int)infos().blackMarketsNum(), "BlackMarketCount_");
		if (isDirty(GameDirtyType.maiEspionageCount) || bAll)
			SimplifyIO.Data(stream, ref maiEspionageCount, (int)infos().espionagesNum(), "EspionageCount_");
		if (isDirty(GameDirtyType.mabBuildingClassFinished) || bAll)
			SimplifyIO.Data(stream, ref mabBuildingClassFinished, (int)infos().buildingClassesNum(), "BuildingClassFinished_");
		if (isDirty(GameDirtyType.mabBlackMarketAvailable) || bAll)
			SimplifyIO.Data(stream, ref mabBlackMarketAvailable, (int)infos().blackMarketsNum(), "BlackMarketAvailable_");
		if (isDirty(GameDirtyType.maePatentPlayer) || bAll)
			SimplifyIO.Data(stream, ref maePatentPlayer, (int)infos().patentsNum(), "PatentPlayer_");
		if (isDirty(GameDirtyType.maePatentReservedPlayer) || bAll)
			SimplifyIO.Data(stream, ref maePatentReservedPlayer, (int)infos().patentsNum(), "PatentReservedPlayer_");
		if (isDirty(GameDirtyType.mResourceChangeList) || bAll)
			SimplifyIOGame.ChangeData(stream, ref mResourceChangeList);

		// Fixed for the whole game: sent with FIRST (the first update) or in full.
		if (isDirty(GameDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref miColonyCap, "ColonyCap");
			SimplifyIO.Data(stream, ref miNumTeams, "NumTeams");
			SimplifyIO.Data(stream, ref maTeamNames, "TeamNames");
			SimplifyIO.Data(stream, ref mabGameOptions, (int)GameOptionType.NUM_TYPES, "GameOptions_");
			SimplifyIO.Data(stream, ref maiBuildingAverageModifier, (int)infos().buildingsNum(), "BuildingAverageModifier_");
			SimplifyIO.Data(stream, ref mabBuildingUnavailable, (int)infos().buildingsNum(), "BuildingUnavailable_");
			SimplifyIOGame.Data(stream, ref mMap, this, "Map", bLoadSave, bRebuildingServer);
		}

		// The sub-objects travel whole only in a save or a rebuild; on the network each has its
		// own message (MNetwork.writeDirtyGame).
		if (bAll)
		{
			SimplifyIOGame.Data(stream, ref maPlayers, this, "Players", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mMarket, this, "Market", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mGameEvents, this, "GameEvents", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mStats, this, "Stats", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mQuarterlyReport, this, "QuarterlyReport", bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mConditionManager, this, "ConditionManager", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mModuleDictionary, this, "Modules", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mHQDictionary, this, "HQs", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mConstructionDictionary, this, "Constructions", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mBuildingDictionary, this, "Buildings", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mUnitDictionary, this, "Units", bLoadSave, bRebuildingServer);
			SimplifyIOGame.Data(stream, ref mSteamStats, this, AppMain.gApp.SteamManager, "SteamStats");
		}
	}

	public void writeClientValues(BinaryWriter stream, bool bLoadSave, bool bRebuildingServer)
	{
		SerializeClient(stream, bLoadSave, bRebuildingServer);
	}

	/// <summary>
	/// A game read from a save was never given its infos (AppMain.DeserializeClient), so it takes
	/// the application's.
	/// </summary>
	public void readClientValues(BinaryReader stream, bool bLoadSave, bool bRebuildingServer)
	{
		if (mInfos == null)
		{
			mInfos = AppMain.gApp.infos();
		}
		SerializeClient(stream, bLoadSave, bRebuildingServer);
	}

	public IInfos infos()
	{
		return mInfos;
	}

	/// <summary>
	/// Makes the client copies of every sub-object, sized from the settings, so the server's
	/// messages have something to read into.
	/// </summary>
	public void initClient(IInfos pInfos, GameSettings pSettings)
	{
		mInfos = pInfos;
		mGameSettings = pSettings;

		mMap = new MapClient();
		mMap.initClient(this);
		mMarket = new MarketClient(this);
		mConditionManager = new ConditionManagerClient(this);
		mGameEvents = new GameEventsClient();
		mStats = new StatsClient(this);
		mQuarterlyReport = new QuarterlyReportClient(this);

		maPlayers.Clear();
		for (PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
		{
			maPlayers.Add(new PlayerClient(this));
		}
	}

	public void update()
	{
		if (!isPaused() && !isGameOver())
		{
			mfElapsedGameplayTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Writes this client whole with bRebuildingServer set, which makes every sub-object a server
	/// one when read back, and lets the new server rebuild its own state from this client.
	/// </summary>
	public IGameServer rebuildGame()
	{
		MemoryStream memoryStream = new MemoryStream();
		using (BinaryWriter writer = new BinaryWriter(memoryStream))
		{
			writeClientValues(writer, false, true);
		}
		GameServer pGame = new GameServer();
		pGame.mInfos = mInfos;
		using (BinaryReader reader = new BinaryReader(new MemoryStream(memoryStream.ToArray())))
		{
			pGame.readClientValues(reader, false, true);
		}
		pGame.rebuildFromClient(this);
		return pGame;
	}

	public float getElapsedGameplayTime()
	{
		return mfElapsedGameplayTime;
	}

	public SteamStats steamStats()
	{
		if (mSteamStats == null)
		{
			mSteamStats = new SteamStats(this, AppMain.gApp.SteamManager);
		}
		return mSteamStats;
	}

	public static int[] saiBlackMarketCostModifier
	{
		get { throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator"); }
	}

	/// <summary>
	/// Mining of one resource by a building at a resource level; game is null outside a match
	/// (tooltips), so every input comes as an argument.
	/// </summary>
	public static int resourceMining(IGameClient pGame, IInfos pInfos, List<bool> abGameOptions, HandicapType eHandicap, bool bCampaign, int iPerkCount, BuildingType eBuilding, ResourceType eResource, ResourceLevelType eResourceLevel, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int resourceInput(IInfos pInfos, BuildingType eBuilding, ResourceType eResource, ITileClient pTile, bool bCampaign, int iPerkCount, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int resourceOutput(IGameClient pGame, IInfos pInfos, List<bool> abGameOptions, HandicapType eHandicap, bool bCampaign, int iPerkCount, BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public static int getColonyCap(bool bCampaign, int iNumPlayers)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getXWindSpeedModifier()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getUnitMovement(UnitType eUnit, HQType eHQ, ITileClient pSourceTile, ITileClient pTargetTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getTravelTimeForUnit(UnitType eUnit, HQType eHQ, ITileClient pSourceTile, ITileClient pTargetTile)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int estimateLevelIncome(PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getConnectionModifier(int iConnections)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int resourceMiningTile(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int resourceMiningLevel(BuildingType eBuilding, ResourceType eResource, ResourceLevelType eResourceLevel, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int resourceInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int resourceOutput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int powerConsumption(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int calculateRate(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp, int iPowerMultiplier)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int calculateGasExpense(ResourceType eResource, int iRate, ITileClient pTile, IPlayerClient pPlayer, int iGasMultiplier)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int calculateTotalGasExpense(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int calculateRevenue(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp, bool bNew, int iPowerMultiplier, int iGasMultiplier, bool bNoExpenses)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int entertainmentProfit(BuildingType eBuilding, int iEntertainment, ITileClient pTile, PlayerType ePlayer, bool bIgnoreTemp, bool bNew)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public bool buildingWantsInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, IPlayerClient pPlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int buildingWantsCount(BuildingType eBuilding, ITileClient pTile, IPlayerClient pPlayer)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getGrowthRate()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public bool canSpreadModule(ModuleType eModule)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public bool isLastDay()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getInitialShares()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int calculateHQValue(int iNumHQs, int iHQLevels)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public HandicapType getHumanHandicap()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int countPlayersAlive()
	{
		return getPlayerClientAliveAll().Count();
	}

	public int countTeamsAlive(bool bTestConcede)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int countAIPlayersAlive()
	{
		return getPlayerClientAliveAll().Count(pPlayer => !pPlayer.isHuman());
	}

	public bool buildingClosed(HourType eHour, BuildingType eBuilding)
	{
		return infos().hour(eHour).mabBuildingClosed[(int)eBuilding];
	}

	public int calculateOpenCount(int iTurns, BuildingType eBuilding)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int innerScanRange()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int outerScanRange()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public HQLevelType getFoundOrderClaimBonus(int iFoundNum)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getFoundOrderBlackMarketBonus(int foundNum)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int getNextBlackMarketBonus()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	/// <summary>
	/// Cached per-game values that depend on the map; the server refreshes them after making the
	/// tiles.
	/// </summary>
	protected void refreshCachedValues()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	protected int countAvailableResources(ResourceType eResource)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	protected int countSharesAvailable()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public GameSettings gameSettings()
	{
		return mGameSettings;
	}
	public int getSeed()
	{
		return mGameSettings.miSeed;
	}
	public int getMapWidth()
	{
		return mGameSettings.miWidth;
	}
	public int getMapHeight()
	{
		return mGameSettings.miHeight;
	}
	public int getTerrainWidth()
	{
		return mMap.getTerrainWidth();
	}
	public int getTerrainHeight()
	{
		return mMap.getTerrainLength();
	}
	/// <summary>
	/// Players of the match, humans and AI; observers are not players (they view as PLAYER_1).
	/// </summary>
	public PlayerType getNumPlayers()
	{
		return (PlayerType)mGameSettings.miNumPlayers;
	}
	protected int getOriginalHumanPlayers()
	{
		return mGameSettings.miNumHumans;
	}
	public bool isOriginalSinglePlayer()
	{
		return getOriginalHumanPlayers() == 1;
	}
	public bool isOriginalMultiplayerAll()
	{
		return getOriginalHumanPlayers() == (int)getNumPlayers();
	}
	public MapSizeType getMapSize()
	{
		return mGameSettings.meMapSize;
	}
	public TerrainClassType getTerrainClass()
	{
		return mGameSettings.meTerrainClass;
	}
	public ResourceMinimumType getResourceMinimum()
	{
		return mGameSettings.meResourceMinimum;
	}
	public ResourcePresenceType getResourcePresence()
	{
		return mGameSettings.meResourcePresence;
	}
	public RulesSetType getRulesSet()
	{
		return mGameSettings.meRulesSetType;
	}
	public GameSetupType getGameSetup()
	{
		return mGameSettings.meGameSetupType;
	}
	public LevelType getLevel()
	{
		return mGameSettings.meLevelType;
	}
	/// <summary>
	/// A campaign match is played on a campaign level.
	/// </summary>
	public bool isCampaign()
	{
		return getLevel() != LevelType.NONE;
	}
	public int getNumTeams()
	{
		return miNumTeams;
	}
	public bool isTeamGame()
	{
		return getNumTeams() < (int)getNumPlayers();
	}
	public string getTeamName(TeamType team)
	{
		return maTeamNames[(int)team];
	}

	public float getTerrainThickness(HeightType eHeight)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public float getPlateauHeight(HeightType eHeight)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}

	public int numTiles()
	{
		return mMap.numTiles();
	}
	public int getSystemUpdateCount()
	{
		return miSystemUpdateCount;
	}
	public int getGameUpdateCount()
	{
		return miGameUpdateCount;
	}
	public int getTurnCount()
	{
		return miTurnCount;
	}
	protected int getDelayTime()
	{
		return miDelayTime;
	}
	public bool isDelay()
	{
		return getDelayTime() > 0;
	}
	public int getMinutes()
	{
		return miMinutes;
	}
	public int getDays()
	{
		return miDays;
	}
	public int getStartModuleTileID()
	{
		return miStartModuleTileID;
	}
	public ITileClient startModuleTileClient()
	{
		return (getStartModuleTileID() == -1) ? null : tileClient(getStartModuleTileID());
	}
	public int getPopulation()
	{
		return miPopulation;
	}
	public int getMaxPopulation()
	{
		return miMaxPopulation;
	}
	public int getColonyCap()
	{
		return miColonyCap;
	}
	public int getGrowthProgress()
	{
		return miGrowthProgress;
	}
	public int getLabor()
	{
		return miLabor;
	}
	public int getHQLevels()
	{
		return miHQLevels;
	}
	protected int getEntertainmentSupply()
	{
		return miEntertainmentSupply;
	}
	public int getNextAuctionBid()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getAuctionBid()
	{
		return miAuctionBid;
	}
	public int getAuctionTime()
	{
		return miAuctionTime;
	}
	public int getAuctionData()
	{
		return miAuctionData;
	}
	/// <summary>
	/// Only a TILE auction has a tile: its data is the tile ID.
	/// </summary>
	public ITileClient auctionTileClient()
	{
		return (getAuction() == AuctionType.TILE) ? tileClient(getAuctionData()) : null;
	}
	protected int getEventStateDelay()
	{
		return miEventStateDelay;
	}
	protected int getEventStateTime()
	{
		return miEventStateTime;
	}
	public int getSharesBought()
	{
		return miSharesBought;
	}
	public int getSharePrice()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getBuySharePrice()
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public int getMapLatitude()
	{
		return ((MapClient)mMap).getMapLatitude();
	}
	public int getFoundMoney()
	{
		return miFoundMoney;
	}
	public int getFoundCount()
	{
		return miFoundCount;
	}
	public bool isGameOver()
	{
		return mbGameOver;
	}
	public bool isPerkAuctioned()
	{
		return mbPerkAuctioned;
	}
	public bool isAuctionStarted()
	{
		return mbAuctionStarted;
	}
	public bool isCheating()
	{
		return getCheatingPlayer() != PlayerType.NONE;
	}
	public PlayerType getCheatingPlayer()
	{
		return meCheatingPlayer;
	}
	public TeamType getWinningTeam()
	{
		return meWinningTeam;
	}
	public AuctionType getAuction()
	{
		return meAuction;
	}
	public bool isAuction()
	{
		return getAuction() != AuctionType.NONE;
	}
	public PlayerType getAuctionLeader()
	{
		return meAuctionLeader;
	}
	public EventGameType getLastEventGame()
	{
		return meLastEventGame;
	}
	public EventStateType getEventState()
	{
		return meEventState;
	}
	/// <summary>
	/// An event state acts once its delay has run out.
	/// </summary>
	public EventStateType getEventStateActive()
	{
		return (getEventStateDelay() == 0) ? getEventState() : EventStateType.NONE;
	}
	public HourType getHour()
	{
		return meHour;
	}
	public GameSpeedType getGameSpeed()
	{
		return meGameSpeed;
	}
	public GameSpeedType getPrevGameSpeed()
	{
		return mePrevGameSpeed;
	}
	/// <summary>
	/// Speed NONE is the pause (GameServer.togglePaused).
	/// </summary>
	public bool isPaused()
	{
		return getGameSpeed() == GameSpeedType.NONE;
	}
	public int getModuleCount(ModuleType eIndex)
	{
		return maiModuleCount[(int)eIndex];
	}
	public int getBlackMarketCount(BlackMarketType eIndex)
	{
		return maiBlackMarketCount[(int)eIndex];
	}
	public int getEspionageCount(EspionageType eIndex)
	{
		return maiEspionageCount[(int)eIndex];
	}
	public int getBuildingAverageModifier(BuildingType eIndex)
	{
		return maiBuildingAverageModifier[(int)eIndex];
	}
	public bool isGameOption(GameOptionType eIndex)
	{
		return mabGameOptions[(int)eIndex];
	}
	public List<bool> getGameOptions()
	{
		return mabGameOptions;
	}
	public bool isBuildingClassFinished(BuildingClassType eIndex)
	{
		return mabBuildingClassFinished[(int)eIndex];
	}
	public bool isBuildingUnavailable(BuildingType eIndex)
	{
		return mabBuildingUnavailable[(int)eIndex];
	}
	public bool isBlackMarketAvailable(BlackMarketType eIndex)
	{
		return mabBlackMarketAvailable[(int)eIndex];
	}
	public PlayerType getPatentPlayer(PatentType eIndex)
	{
		return maePatentPlayer[(int)eIndex];
	}
	public bool isPatented(PatentType eIndex)
	{
		return getPatentPlayer(eIndex) != PlayerType.NONE;
	}
	public PlayerType getPatentReservedPlayer(PatentType eIndex)
	{
		return maePatentReservedPlayer[(int)eIndex];
	}

	public List<TerrainInfo> terrainInfoAll()
	{
		return mMap.terrainInfoAll();
	}
	public int terrainInfoIDRange(int iID, int iDX, int iDY, int iRange)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public LinkedList<ResourceChange> getResourceChanges()
	{
		return mResourceChangeList;
	}

	public IMarketClient marketClient()
	{
		return mMarket;
	}
	public IMapClient mapClient()
	{
		return mMap;
	}
	public IGameEventsClient gameEventsClient()
	{
		return mGameEvents;
	}
	public IStatsClient statsClient()
	{
		return mStats;
	}
	public IConditionManagerClient conditionManagerClient()
	{
		return mConditionManager;
	}
	public IQuarterlyReportClient quarterlyReportClient()
	{
		return mQuarterlyReport;
	}
	public IPlayerClient playerClient(PlayerType eIndex)
	{
		return maPlayers[(int)eIndex];
	}
	public IEnumerable<IPlayerClient> getPlayerClientAll()
	{
		return maPlayers;
	}
	public IEnumerable<IPlayerClient> getPlayerClientAliveAll()
	{
		return maPlayers.Where(pPlayer => pPlayer.isAlive());
	}
	public ITileClient tileClient(int iIndex)
	{
		return ((MapClient)mMap).tileClient(iIndex);
	}
	public IEnumerable<ITileClient> tileClientAll()
	{
		return ((MapClient)mMap).tileClientAll();
	}
	/// <summary>
	/// The tiles next to tileClient in direction order; off the map there is none.
	/// </summary>
	public IEnumerable<ITileClient> tileClientAdjacentAll(ITileClient tileClient)
	{
		for (DirectionType eDirection = 0; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			ITileClient pAdjacentTile = mMap.tileClientAdjacent(tileClient, eDirection);
			if (pAdjacentTile != null)
			{
				yield return pAdjacentTile;
			}
		}
	}
	public IEnumerable<ITileClient> tileClientRangeIterator(ITileClient tileClient, int iRange)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public ITileClient tileClientRange(ITileClient tileClient, int iDX, int iDY, int iRange)
	{
		throw new NotImplementedException("The simulation: GameClient, PlayerServer's first part, the tile/map/unit/building/market classes, GameAction, TerrainGenerator");
	}
	public IModuleClient moduleClient(int iID)
	{
		IModuleClient pModule;
		return mModuleDictionary.TryGetValue(iID, out pModule) ? pModule : null;
	}
	public Dictionary<int, IModuleClient> getModuleDictionary()
	{
		return mModuleDictionary;
	}
	public IHQClient hqClient(int iID)
	{
		IHQClient pHQ;
		return mHQDictionary.TryGetValue(iID, out pHQ) ? pHQ : null;
	}
	public Dictionary<int, IHQClient> getHQDictionary()
	{
		return mHQDictionary;
	}
	public List<IHQClient> getHQList()
	{
		return mHQDictionary.Values.ToList();
	}
	public int getNumHQs()
	{
		return mHQDictionary.Count;
	}
	public IConstructionClient constructionClient(int iID)
	{
		IConstructionClient pConstruction;
		return mConstructionDictionary.TryGetValue(iID, out pConstruction) ? pConstruction : null;
	}
	public Dictionary<int, IConstructionClient> getConstructionDictionary()
	{
		return mConstructionDictionary;
	}
	public IBuildingClient buildingClient(int iID)
	{
		IBuildingClient pBuilding;
		return mBuildingDictionary.TryGetValue(iID, out pBuilding) ? pBuilding : null;
	}
	public Dictionary<int, IBuildingClient> getBuildingDictionary()
	{
		return mBuildingDictionary;
	}
	public IUnitClient unitClient(int iID)
	{
		IUnitClient pUnit;
		return mUnitDictionary.TryGetValue(iID, out pUnit) ? pUnit : null;
	}
	public Dictionary<int, IUnitClient> getUnitDictionary()
	{
		return mUnitDictionary;
	}
}
