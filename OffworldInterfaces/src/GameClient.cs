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
	private int miMaxStepDistance;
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
		refreshCachedValues();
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
		refreshCachedValues();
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
			mSteamStats = new SteamStats(this, AppMain.gApp.GameMode != GameModeType.MULTIPLAYER);
		}
		return mSteamStats;
	}

	/// <summary>
	/// Percent added to black market costs, by the number of teams less one: the fewer rival
	/// teams share an item's effect, the more it costs (75% with one team down to -13% with 8).
	/// </summary>
	public static readonly int[] saiBlackMarketCostModifier = Enumerable.Range(1, 8).Select(iTeams => 100 / iTeams - 25).ToArray();

	/// <summary>
	/// Percent a building's production changes with its connections: a building joined to
	/// buildings of its kind on all six sides makes twice as much.
	/// </summary>
	static int connectionModifier(int iConnections)
	{
		return 100 + iConnections * 100 / (int)DirectionType.NUM_TYPES;
	}

	/// <summary>
	/// Percent campaign perk levels add to a building: each level past the first adds
	/// CAMPAIGN_PERK_BUILDING_BONUS times the building again.
	/// </summary>
	static int perkModifier(IInfos pInfos, bool bCampaign, int iPerkCount)
	{
		return (bCampaign && iPerkCount > 1) ? (iPerkCount - 1) * pInfos.Globals.CAMPAIGN_PERK_BUILDING_BONUS * 100 : 0;
	}

	/// <summary>
	/// Percent added to what a building mines or makes: handicap, campaign perks, and in a match
	/// the connections, the player's own modifier (technologies), the bonus of its HQ to buildings
	/// next to it, and the hour and event state: now, or as the average over the day when
	/// temporary effects are left out.
	/// </summary>
	static int productionModifier(IGameClient pGame, IInfos pInfos, HandicapType eHandicap, bool bCampaign, int iPerkCount, BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		int iModifier = perkModifier(pInfos, bCampaign, iPerkCount) + connectionModifier(iConnections) - 100;
		if (eHandicap != HandicapType.NONE)
		{
			iModifier += pInfos.handicap(eHandicap).miProductionModifier;
		}
		if (pGame == null)
		{
			return iModifier;
		}
		if (ePlayer != PlayerType.NONE)
		{
			IPlayerClient pPlayer = pGame.playerClient(ePlayer);
			iModifier += pPlayer.getResourceProductionModifier(eResource);
			if (pTile != null && pPlayer.getHQ() != HQType.NONE && pTile.adjacentToHQ(ePlayer))
			{
				iModifier += pInfos.HQ(pPlayer.getHQ()).miHQBonusModifier;
			}
		}
		if (eBuilding != BuildingType.NONE)
		{
			if (bIgnoreTemp)
			{
				iModifier += pGame.getBuildingAverageModifier(eBuilding);
			}
			else if (pGame.buildingClosed(pGame.getHour(), eBuilding))
			{
				iModifier -= 100;
			}
			else if (pGame.getEventStateActive() != EventStateType.NONE)
			{
				iModifier += pInfos.eventState(pGame.getEventStateActive()).maiBuildingClassModifier[(int)pInfos.building(eBuilding).meClass];
			}
		}
		return iModifier;
	}

	/// <summary>
	/// Sabotage on the tile's building: frozen stops it, doubled doubles it, halved halves it.
	/// </summary>
	static int tileEffect(int iRate, ITileClient pTile, bool bIgnoreTemp)
	{
		if (bIgnoreTemp || pTile == null || !pTile.isBuilding())
		{
			return iRate;
		}
		if (pTile.isFrozen())
		{
			return 0;
		}
		if (pTile.isDouble())
		{
			iRate *= 2;
		}
		if (pTile.isHalf())
		{
			iRate /= 2;
		}
		return iRate;
	}

	/// <summary>
	/// Thousandths a turn mined: iMining at the level's rate (a percent), with the production
	/// modifiers. A unit that harvests passes BuildingType.NONE.
	/// </summary>
	static int mining(IGameClient pGame, IInfos pInfos, HandicapType eHandicap, bool bCampaign, int iPerkCount, BuildingType eBuilding, ResourceType eResource, ResourceLevelType eResourceLevel, ITileClient pTile, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		if (iMining == 0 || eResourceLevel == ResourceLevelType.NONE)
		{
			return 0;
		}
		int iRate = iMining * pInfos.resourceLevel(eResourceLevel).miRate / 100;
		iRate = iRate * Math.Max(0, productionModifier(pGame, pInfos, eHandicap, bCampaign, iPerkCount, eBuilding, eResource, pTile, ePlayer, iConnections, bIgnoreTemp) + 100) / 100;
		return tileEffect(iRate, pTile, bIgnoreTemp);
	}

	HandicapType handicapOf(PlayerType ePlayer)
	{
		return (ePlayer == PlayerType.NONE) ? HandicapType.NONE : playerClient(ePlayer).getHandicap();
	}

	/// <summary>
	/// In a campaign the building's class level, which perks raise.
	/// </summary>
	int perkCountOf(BuildingType eBuilding, PlayerType ePlayer)
	{
		if (!isCampaign() || eBuilding == BuildingType.NONE || ePlayer == PlayerType.NONE)
		{
			return 0;
		}
		return playerClient(ePlayer).getBuildingClassLevel(infos().building(eBuilding).meClass);
	}

	/// <summary>
	/// Steps between the two corners of the map furthest apart (refreshCachedValues).
	/// </summary>
	public int getMaxStepDistance()
	{
		return miMaxStepDistance;
	}

	/// <summary>
	/// Mining of one resource by a building at a resource level; game is null outside a match
	/// (tooltips), so every input comes as an argument.
	/// </summary>
	public static int resourceMining(IGameClient pGame, IInfos pInfos, List<bool> abGameOptions, HandicapType eHandicap, bool bCampaign, int iPerkCount, BuildingType eBuilding, ResourceType eResource, ResourceLevelType eResourceLevel, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		// No game option changes what a deposit gives.
		return mining(pGame, pInfos, eHandicap, bCampaign, iPerkCount, eBuilding, eResource, eResourceLevel, null, ePlayer, iMining, iConnections, bIgnoreTemp);
	}

	public static int resourceInput(IInfos pInfos, BuildingType eBuilding, ResourceType eResource, ITileClient pTile, bool bCampaign, int iPerkCount, bool bIgnoreTemp)
	{
		// The energy input is the building's power, taken as powerConsumption.
		if (eResource == pInfos.Globals.ENERGY_RESOURCE)
		{
			return 0;
		}
		int iInput = pInfos.building(eBuilding).maiResourceInput[(int)eResource];
		if (iInput == 0)
		{
			return 0;
		}
		// Campaign perk levels scale the whole building, what goes in as much as what comes out.
		iInput = iInput * (100 + perkModifier(pInfos, bCampaign, iPerkCount)) / 100;
		return tileEffect(iInput, pTile, bIgnoreTemp);
	}

	public static int resourceOutput(IGameClient pGame, IInfos pInfos, List<bool> abGameOptions, HandicapType eHandicap, bool bCampaign, int iPerkCount, BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		int iOutput = pInfos.building(eBuilding).maiResourceOutput[(int)eResource];
		if (iOutput == 0)
		{
			return 0;
		}
		int iModifier = productionModifier(pGame, pInfos, eHandicap, bCampaign, iPerkCount, eBuilding, eResource, pTile, ePlayer, iConnections, bIgnoreTemp);
		// A generator that takes nothing in works off its site: wind adds up to half, height moves it
		// by a quarter a layer from the middle.
		if (pTile != null && Utils.isBuildingPowerEffectedByWind(eBuilding))
		{
			if (pTile.getWind() != WindType.NONE)
			{
				iModifier += (int)pTile.getWind() * 50 / Math.Max(1, (int)pInfos.windsNum() - 1);
			}
			if (pTile.getHeight() != HeightType.NONE)
			{
				iModifier += ((int)pTile.getHeight() - (int)pInfos.heightsNum() / 2) * 25;
			}
		}
		iOutput = iOutput * Math.Max(0, iModifier + 100) / 100;
		return tileEffect(iOutput, pTile, bIgnoreTemp);
	}

	public static int getColonyCap(bool bCampaign, int iNumPlayers)
	{
		// Two of the largest modules per player; a campaign colony grows half again as big.
		IInfos pInfos = AppMain.gApp.infos();
		int iModuleSize = pInfos.modules().Max(pModule => Math.Max(pModule.miPopulation, pModule.miLabor));
		int iCap = iModuleSize * 2 * iNumPlayers;
		return bCampaign ? iCap * 3 / 2 : iCap;
	}

	public int getXWindSpeedModifier()
	{
		// The trade winds of the low latitudes blow west, the westerlies beyond them east.
		return (Math.Abs(getMapLatitude()) < 30) ? -100 : 100;
	}

	public int getUnitMovement(UnitType eUnit, HQType eHQ, ITileClient pSourceTile, ITileClient pTargetTile)
	{
		// World units a turn: the unit's movement with its HQ's modifier; a ground unit that must
		// change height between the two tiles goes at two thirds of it.
		int iMovement = infos().unit(eUnit).miMovement;
		if (eHQ != HQType.NONE)
		{
			iMovement = iMovement * Math.Max(0, infos().HQ(eHQ).miMovementModifier + 100) / 100;
		}
		if (infos().unit(eUnit).mbGroundUnit && pSourceTile != null && pTargetTile != null && pSourceTile.getHeight() != pTargetTile.getHeight())
		{
			iMovement = iMovement * 2 / 3;
		}
		return Math.Max(1, iMovement);
	}

	public int getTravelTimeForUnit(UnitType eUnit, HQType eHQ, ITileClient pSourceTile, ITileClient pTargetTile)
	{
		// Turns to cover the ground distance between the tiles.
		if (pSourceTile == null || pTargetTile == null)
		{
			return 0;
		}
		float fDistance = Utils.getDistance2D(pSourceTile.getWorldPosition(), pTargetTile.getWorldPosition());
		return Mathf.CeilToInt(fDistance / getUnitMovement(eUnit, eHQ, pSourceTile, pTargetTile));
	}

	public int estimateLevelIncome(PlayerType ePlayer)
	{
		// What the corporation takes from the level if it ended now: its money and the cash its
		// stockpiles fetch (as GameServer.makeGameOver converts them), less its debt.
		IPlayerClient pPlayer = playerClient(ePlayer);
		return pPlayer.getMoney() + pPlayer.calculateResourceCashValue(false) + pPlayer.getDebt();
	}

	public int getConnectionModifier(int iConnections)
	{
		return connectionModifier(iConnections);
	}

	public int resourceMiningTile(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		bool bAdjacentMining = (ePlayer != PlayerType.NONE) && playerClient(ePlayer).isAdjacentMining();
		return mining(this, infos(), handicapOf(ePlayer), isCampaign(), perkCountOf(eBuilding, ePlayer), eBuilding, eResource, pTile.getResourceLevel(eResource, bAdjacentMining), pTile, ePlayer, iMining, iConnections, bIgnoreTemp);
	}

	public int resourceMiningLevel(BuildingType eBuilding, ResourceType eResource, ResourceLevelType eResourceLevel, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp)
	{
		return mining(this, infos(), handicapOf(ePlayer), isCampaign(), perkCountOf(eBuilding, ePlayer), eBuilding, eResource, eResourceLevel, null, ePlayer, iMining, iConnections, bIgnoreTemp);
	}

	public int resourceInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, bool bIgnoreTemp)
	{
		if (ePlayer != PlayerType.NONE && playerClient(ePlayer).isBuildingIgnoresInput(eBuilding, eResource, pTile))
		{
			return 0;
		}
		int iInput = resourceInput(infos(), eBuilding, eResource, pTile, isCampaign(), perkCountOf(eBuilding, ePlayer), bIgnoreTemp);
		// An HQ with the adjacent input bonus halves what the buildings next to it take in.
		if (iInput > 0 && pTile != null && ePlayer != PlayerType.NONE && playerClient(ePlayer).getHQ() != HQType.NONE && infos().HQ(playerClient(ePlayer).getHQ()).mbAdjacentInputBonus && pTile.adjacentToHQ(ePlayer))
		{
			iInput /= 2;
		}
		return iInput;
	}

	public int resourceOutput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		return resourceOutput(this, infos(), getGameOptions(), handicapOf(ePlayer), isCampaign(), perkCountOf(eBuilding, ePlayer), eBuilding, eResource, pTile, ePlayer, iConnections, bIgnoreTemp);
	}

	public int powerConsumption(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer)
	{
		// The building's energy input, with the player's power consumption modifier; it is paid in the
		// player's energy resource.
		int iPower = infos().building(eBuilding).maiResourceInput[(int)infos().Globals.ENERGY_RESOURCE];
		if (iPower == 0)
		{
			return 0;
		}
		iPower = iPower * (100 + perkModifier(infos(), isCampaign(), perkCountOf(eBuilding, ePlayer))) / 100;
		if (ePlayer != PlayerType.NONE)
		{
			iPower = iPower * Math.Max(0, ((PlayerClient)playerClient(ePlayer)).getPowerConsumptionModifier() + 100) / 100;
		}
		return tileEffect(iPower, pTile, false);
	}

	public int calculateRate(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp, int iPowerMultiplier)
	{
		// Net thousandths a turn of the resource: mined and made, less what goes in and, for the
		// player's energy resource, iPowerMultiplier percent of the power.
		int iRate = 0;
		int iMining = infos().building(eBuilding).maiResourceMining[(int)eResource];
		if (iMining > 0)
		{
			iRate += (pTile != null) ? resourceMiningTile(eBuilding, eResource, pTile, ePlayer, iMining, iConnections, bIgnoreTemp) : resourceMiningLevel(eBuilding, eResource, ResourceLevelType.MEDIUM, ePlayer, iMining, iConnections, bIgnoreTemp);
		}
		iRate += resourceOutput(eBuilding, eResource, pTile, ePlayer, iConnections, bIgnoreTemp);
		iRate -= resourceInput(eBuilding, eResource, pTile, ePlayer, bIgnoreTemp);
		if (ePlayer != PlayerType.NONE && playerClient(ePlayer).getEnergyResource() == eResource)
		{
			iRate -= powerConsumption(eBuilding, pTile, ePlayer) * iPowerMultiplier / 100;
		}
		return iRate;
	}

	public int calculateGasExpense(ResourceType eResource, int iRate, ITileClient pTile, IPlayerClient pPlayer, int iGasMultiplier)
	{
		// Money a turn (negative) for the gas the player's ships burn carrying iRate thousandths a
		// turn of the resource between the tile and the closest HQ, in loads of the resource's
		// shipment size, there and back. Tiles connected to an HQ need no ships.
		if (iRate == 0 || pPlayer.getGasResource() == ResourceType.NONE || (pTile != null && pTile.isConnectedToHQ()))
		{
			return 0;
		}
		UnitType eShip = infos().Globals.SHIP_UNIT;
		int iTravel;
		IHQClient pHQ = (pTile != null) ? pPlayer.findClosestHQClient(pTile) : null;
		if (pHQ != null)
		{
			iTravel = getTravelTimeForUnit(eShip, pPlayer.getHQ(), pTile, pHQ.tileClient());
		}
		else
		{
			// No site yet: a quarter of the way across the map.
			iTravel = Mathf.CeilToInt(getMaxStepDistance() / 4 * TileClient.TILE_WIDTH / getUnitMovement(eShip, pPlayer.getHQ(), null, null));
		}
		long lGas = (long)Math.Abs(iRate) * iTravel * 2 * -pPlayer.getGas(eShip) / (infos().resource(eResource).miShipment * 1000L);
		long lCost = lGas * marketClient().getWholePrice(pPlayer.getGasResource()) * iGasMultiplier / (1000L * 100L);
		return (int)-lCost;
	}

	public int calculateTotalGasExpense(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp)
	{
		// Everything the building sends out and everything sent to it.
		IPlayerClient pPlayer = playerClient(ePlayer);
		int iExpense = 0;
		foreach (InfoResource pResource in infos().resources())
		{
			int iOut = calculateRate(eBuilding, pResource.meType, pTile, ePlayer, iConnections, bIgnoreTemp, 0) + resourceInput(eBuilding, pResource.meType, pTile, ePlayer, bIgnoreTemp);
			iExpense += calculateGasExpense(pResource.meType, iOut, pTile, pPlayer, 100);
			iExpense += calculateGasExpense(pResource.meType, resourceInput(eBuilding, pResource.meType, pTile, ePlayer, bIgnoreTemp), pTile, pPlayer, 100);
		}
		return iExpense;
	}

	public int calculateRevenue(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp, bool bNew, int iPowerMultiplier, int iGasMultiplier, bool bNoExpenses)
	{
		// Money a turn at the colony prices: what the building yields less what it takes in, plus its
		// entertainment; then, unless left out, iPowerMultiplier percent of its power and
		// iGasMultiplier percent of its shipping gas.
		IPlayerClient pPlayer = playerClient(ePlayer);
		long lValue = 0;
		foreach (InfoResource pResource in infos().resources())
		{
			int iRate = calculateRate(eBuilding, pResource.meType, pTile, ePlayer, iConnections, bIgnoreTemp, 0);
			lValue += (long)iRate * marketClient().getWholePrice(pResource.meType);
		}
		int iRevenue = (int)(lValue / 1000);
		iRevenue += entertainmentProfit(eBuilding, infos().building(eBuilding).miEntertainment, pTile, ePlayer, bIgnoreTemp, bNew);
		if (!bNoExpenses)
		{
			if (pPlayer.getEnergyResource() != ResourceType.NONE)
			{
				iRevenue -= powerConsumption(eBuilding, pTile, ePlayer) * marketClient().getWholePrice(pPlayer.getEnergyResource()) / 1000 * iPowerMultiplier / 100;
			}
			foreach (InfoResource pResource in infos().resources())
			{
				int iOut = calculateRate(eBuilding, pResource.meType, pTile, ePlayer, iConnections, bIgnoreTemp, 0) + resourceInput(eBuilding, pResource.meType, pTile, ePlayer, bIgnoreTemp);
				iRevenue += calculateGasExpense(pResource.meType, iOut, pTile, pPlayer, iGasMultiplier);
				iRevenue += calculateGasExpense(pResource.meType, resourceInput(eBuilding, pResource.meType, pTile, ePlayer, bIgnoreTemp), pTile, pPlayer, iGasMultiplier);
			}
		}
		return iRevenue;
	}

	public int entertainmentProfit(BuildingType eBuilding, int iEntertainment, ITileClient pTile, PlayerType ePlayer, bool bIgnoreTemp, bool bNew)
	{
		// The building's share of the colony's entertainment demand, one money a turn per unit of
		// demand, with the player's entertainment modifier; a new building adds its own supply first.
		if (iEntertainment <= 0 || (!bIgnoreTemp && buildingClosed(getHour(), eBuilding)))
		{
			return 0;
		}
		int iSupply = getEntertainmentSupply() + (bNew ? iEntertainment : 0);
		int iProfit = miEntertainmentDemand * iEntertainment / Math.Max(iEntertainment, iSupply);
		if (ePlayer != PlayerType.NONE)
		{
			iProfit = iProfit * Math.Max(0, ((PlayerClient)playerClient(ePlayer)).getEntertainmentModifier() + 100) / 100;
		}
		return iProfit;
	}

	public bool buildingWantsInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, IPlayerClient pPlayer)
	{
		return resourceInput(eBuilding, eResource, pTile, pPlayer.getPlayer(), true) > 0;
	}

	public int buildingWantsCount(BuildingType eBuilding, ITileClient pTile, IPlayerClient pPlayer)
	{
		return infos().resources().Count(pResource => buildingWantsInput(eBuilding, pResource.meType, pTile, pPlayer));
	}

	public int getGrowthRate()
	{
		// Growth progress a turn (1000 makes a colonist): each life resource priced below its growth
		// price adds one, each multiple of the growth price it costs takes one away.
		int iRate = 0;
		foreach (InfoResource pResource in infos().resources())
		{
			if (pResource.miGrowthPrice > 0)
			{
				iRate += 1 - marketClient().getWholePrice(pResource.meType) / pResource.miGrowthPrice;
			}
		}
		return iRate;
	}

	public bool canSpreadModule(ModuleType eModule)
	{
		// Only spreading modules are added; in a SEVEN_DAYS colony not past its cap.
		InfoModule pModule = infos().module(eModule);
		if (!pModule.mbSpread)
		{
			return false;
		}
		if (isGameOption(GameOptionType.SEVEN_DAYS))
		{
			if (pModule.miPopulation > 0 && getMaxPopulation() >= getColonyCap())
			{
				return false;
			}
			if (pModule.miLabor > 0 && getLabor() >= getColonyCap())
			{
				return false;
			}
		}
		return true;
	}

	public bool isLastDay()
	{
		// From the last day on, overtime included (days count from 0).
		int iLastDay = conditionManagerClient().GetConditionsLastDay();
		return iLastDay > 0 && getDays() >= iLastDay - 1;
	}

	public int getInitialShares()
	{
		return infos().Globals.INITIAL_TOTAL_SHARES;
	}

	public int calculateHQValue(int iNumHQs, int iHQLevels)
	{
		// An HQ is worth the normal starting funds, each level above the first half of that.
		int iFounding = infos().handicap(infos().Globals.DEFAULT_HANDICAP).miMoney;
		return iNumHQs * iFounding + Math.Max(0, iHQLevels - iNumHQs) * iFounding / 2;
	}

	public HandicapType getHumanHandicap()
	{
		// The first human's; with no human, the default.
		foreach (IPlayerClient pPlayer in getPlayerClientAll())
		{
			if (pPlayer.wasEverHuman())
			{
				return pPlayer.getHandicap();
			}
		}
		return infos().Globals.DEFAULT_HANDICAP;
	}

	public int countPlayersAlive()
	{
		return getPlayerClientAliveAll().Count();
	}

	public int countTeamsAlive(bool bTestConcede)
	{
		return getPlayerClientAliveAll().Where(pPlayer => !bTestConcede || !pPlayer.isConcede()).Select(pPlayer => pPlayer.getTeam()).Distinct().Count();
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
		// Turns among the next iTurns in which the building is open, running the clock on from now.
		HourType eHour = getHour();
		int iMinutes = getMinutes();
		int iCount = 0;
		for (int i = 0; i < iTurns; i++)
		{
			if (!buildingClosed(eHour, eBuilding))
			{
				iCount++;
			}
			iMinutes += infos().Globals.MINUTES_PER_TURN;
			if (iMinutes >= infos().hour(eHour).miMinutes)
			{
				iMinutes = 0;
				eHour = (HourType)(((int)eHour + 1) % (int)infos().hoursNum());
			}
		}
		return iCount;
	}

	public int innerScanRange()
	{
		// Scans reach further on larger maps.
		return Math.Max(1, getMaxStepDistance() / 16);
	}

	public int outerScanRange()
	{
		return innerScanRange() + 1;
	}

	public HQLevelType getFoundOrderClaimBonus(int iFoundNum)
	{
		// iFoundNum counts from 1. The first founder gets no bonus; each later one gets an extra
		// claim with each HQ upgrade up to a level one higher than the founder before.
		if (iFoundNum <= 1 || iFoundNum > (int)getNumPlayers())
		{
			return HQLevelType.NONE;
		}
		return (HQLevelType)Math.Min(iFoundNum - 1, (int)infos().HQLevelsNum() - 1);
	}

	public int getFoundOrderBlackMarketBonus(int foundNum)
	{
		// foundNum counts from 0: the turns before the founder may use the black market's delayed
		// items, the whole delay for the first founder down to none for the last.
		int iLast = Math.Max(1, (int)getNumPlayers() - 1);
		return infos().Globals.BLACK_MARKET_DELAY * Math.Max(0, iLast - foundNum) / iLast;
	}

	/// <summary>
	/// The bonus of the HQ being founded: PlayerServer.makeHQFounded asks once the new HQ is
	/// counted, so it is the last one counted.
	/// </summary>
	public int getNextBlackMarketBonus()
	{
		return getFoundOrderBlackMarketBonus(Math.Max(0, getNumHQs() - 1));
	}

	/// <summary>
	/// Cached per-game values that depend on the map; the server refreshes them after making the
	/// tiles.
	/// </summary>
	protected void refreshCachedValues()
	{
		int iLastX = getMapWidth() - 1;
		int iLastY = getMapHeight() - 1;
		miMaxStepDistance = Math.Max(Utils.stepDistance(0, 0, iLastX, iLastY), Utils.stepDistance(iLastX, 0, 0, iLastY));
	}

	protected int countAvailableResources(ResourceType eResource)
	{
		// Free tiles holding the resource: usable, unclaimed and empty.
		return tileClientAll().Count(pTile => pTile.usable() && !pTile.isClaimed() && pTile.isEmpty() && pTile.getResourceLevel(eResource) != ResourceLevelType.NONE);
	}

	protected int countSharesAvailable()
	{
		return getPlayerClientAliveAll().Sum(pPlayer => pPlayer.getSharesAvailable());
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
		return ((MapClient)mMap).getTerrainThickness(eHeight);
	}
	public float getPlateauHeight(HeightType eHeight)
	{
		return ((MapClient)mMap).getPlateauHeight(eHeight);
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
		// The next raise: a tenth of the bid in whole thousands, at least a thousand.
		return Math.Max(1000, getAuctionBid() / 10 / 1000 * 1000);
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
		// A colony share (SEVEN_DAYS) is priced on the colony's size, a thousand for each home and
		// job, and rises 10% for each share already bought, as a player's share does with demand.
		int iPrice = (getMaxPopulation() + getLabor()) * 1000;
		return iPrice * (100 + getSharesBought() * 10) / 100;
	}
	public int getBuySharePrice()
	{
		// As PlayerClient.getBuySharePrice: SHARE_PURCHASE_SIZE per mille of the share price.
		return getSharePrice() * infos().Globals.SHARE_PURCHASE_SIZE / 1000;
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
		// The terrain entry (iDX, iDY) away, or -1 off the grid or further than iRange steps.
		int iX = mMap.getTerrainInfoX(iID);
		int iY = mMap.getTerrainInfoY(iID);
		int iNewX = iX + iDX;
		int iNewY = iY + iDY;
		if (iNewX < 0 || iNewY < 0 || iNewX >= mMap.getTerrainWidth() || iNewY >= mMap.getTerrainLength() || Utils.stepDistance(iX, iY, iNewX, iNewY) > iRange)
		{
			return -1;
		}
		return mMap.terrainInfoIDGrid(iNewX, iNewY);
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
		// Every tile within iRange steps, the tile itself included, row by row.
		for (int iDY = -iRange; iDY <= iRange; iDY++)
		{
			for (int iDX = -iRange; iDX <= iRange; iDX++)
			{
				ITileClient pTile = tileClientRange(tileClient, iDX, iDY, iRange);
				if (pTile != null)
				{
					yield return pTile;
				}
			}
		}
	}
	public ITileClient tileClientRange(ITileClient tileClient, int iDX, int iDY, int iRange)
	{
		// Offsets are in grid columns and rows; null off the map or further than iRange steps.
		int iX = tileClient.getX() + iDX;
		int iY = tileClient.getY() + iDY;
		if (Utils.stepDistance(tileClient.getX(), tileClient.getY(), iX, iY) > iRange)
		{
			return null;
		}
		return mMap.tileClientGrid(iX, iY);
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
