/*
 * Read-side contract for the whole game state that client code works against. It holds the rule
 * calculations for movement, mining, input and output, power, gas and revenue, along with the game
 * clock and settings, colony, share and auction figures, and per-type counters. It also gives
 * access to the other client-side objects: market, map, events, stats, conditions, quarterly
 * report, players, tiles, modules, HQs, constructions, buildings and units. IGameServer extends
 * this interface.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OffworldInterfaces
{
    public interface IGameClient
    {
        IInfos infos();
        /// <summary>
        /// initClient takes the same IInfos and GameSettings pair that IGameServer.init takes, and
        /// infos() hands back an object of that IInfos type.
        /// </summary>
        void initClient(IInfos pInfos, GameSettings pSettings);

        //Game
        void update();
        /// <summary>
        /// rebuildGame returns an IGameServer, which is a subtype of this interface.
        /// IGameServer.rebuildFromClient goes the other way and accepts an IGameClient.
        /// </summary>
        IGameServer rebuildGame();
        float getElapsedGameplayTime();

        int getXWindSpeedModifier();
        int getUnitMovement(UnitType eUnit, HQType eHQ, ITileClient pSourceTile, ITileClient pTargetTile);
        int getTravelTimeForUnit(UnitType eUnit, HQType eHQ, ITileClient pSourceTile, ITileClient pTargetTile);
        int estimateLevelIncome(PlayerType ePlayer);
        int getConnectionModifier(int iConnections);
        /// <summary>
        /// Mining, input and output take a building type, a resource, a tile (or a resource level)
        /// and the player. When callers omit the optional arguments, iConnections defaults to 0 and
        /// bIgnoreTemp to true. resourceMiningLevel has no defaults.
        /// </summary>
        int resourceMiningTile(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iMining, int iConnections = 0, bool bIgnoreTemp = true);
        int resourceMiningLevel(BuildingType eBuilding, ResourceType eResource, ResourceLevelType eResourceLevel, PlayerType ePlayer, int iMining, int iConnections, bool bIgnoreTemp);
        int resourceInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, bool bIgnoreTemp);
        int resourceOutput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections = 0, bool bIgnoreTemp = true);
        int powerConsumption(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer);
        /// <summary>
        /// calculateRate and calculateGasExpense take their multipliers explicitly, while
        /// calculateRevenue supplies defaults for both.
        /// </summary>
        int calculateRate(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp, int iPowerMultiplier);
        int calculateGasExpense(ResourceType eResource, int iRate, ITileClient pTile, IPlayerClient pPlayer, int iGasMultiplier);
        int calculateTotalGasExpense(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp);
        /// <summary>
        /// calculateRevenue has the most optional parameters: bIgnoreTemp and bNew default to true,
        /// iPowerMultiplier and iGasMultiplier to 100, and bNoExpenses to false. A call that passes
        /// only the first four arguments gets all of these defaults.
        /// </summary>
        int calculateRevenue(BuildingType eBuilding, ITileClient pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp = true, bool bNew = true, int iPowerMultiplier = 100, int iGasMultiplier = 100, bool bNoExpenses = false);
        int entertainmentProfit(BuildingType eBuilding, int iEntertainment, ITileClient pTile, PlayerType ePlayer, bool bIgnoreTemp, bool bNew);
        bool buildingWantsInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile, IPlayerClient pPlayer);
        int buildingWantsCount(BuildingType eBuilding, ITileClient pTile, IPlayerClient pPlayer);
        int getGrowthRate();
        bool canSpreadModule(ModuleType eModule);
        bool isLastDay();
        int getInitialShares();
        int calculateHQValue(int iNumHQs, int iHQLevels);
        HandicapType getHumanHandicap();
        int countPlayersAlive();
        int countTeamsAlive(bool bTestConcede);
        int countAIPlayersAlive();
        bool buildingClosed(HourType eHour, BuildingType eBuilding);
        int calculateOpenCount(int iTurns, BuildingType eBuilding);
        int innerScanRange();
        int outerScanRange();
        /// <summary>
        /// The founding position passed in maps to an HQLevelType for the claim bonus, while
        /// getFoundOrderBlackMarketBonus returns an int for the same kind of index.
        /// </summary>
        HQLevelType getFoundOrderClaimBonus(int iFoundNum);
        int getFoundOrderBlackMarketBonus(int foundNum);
        int getNextBlackMarketBonus();
        GameSettings gameSettings();
        int getSeed();
        int getMapWidth();
        int getMapHeight();
        int getTerrainWidth();
        int getTerrainHeight();
        /// <summary>
        /// The player count is typed as PlayerType rather than int.
        /// </summary>
        PlayerType getNumPlayers();
        bool isOriginalSinglePlayer();
        bool isOriginalMultiplayerAll();
        MapSizeType getMapSize();
        TerrainClassType getTerrainClass();
        ResourceMinimumType getResourceMinimum();
        ResourcePresenceType getResourcePresence();
        RulesSetType getRulesSet();
        GameSetupType getGameSetup();
        LevelType getLevel();
        bool isCampaign();
        int getNumTeams();
        bool isTeamGame();
        string getTeamName(TeamType team);
        float getTerrainThickness(HeightType eHeight);
        float getPlateauHeight(HeightType eHeight);
        int numTiles();
        int getSystemUpdateCount();
        int getGameUpdateCount();
        int getTurnCount();
        bool isDelay();
        int getMinutes();
        int getDays();
        int getStartModuleTileID();
        ITileClient startModuleTileClient();
        int getPopulation();
        int getMaxPopulation();
        int getColonyCap();
        int getGrowthProgress();
        int getLabor();
        int getHQLevels();
        int getNextAuctionBid();
        int getAuctionBid();
        int getAuctionTime();
        int getAuctionData();
        ITileClient auctionTileClient();
        int getSharesBought();
        int getSharePrice();
        int getBuySharePrice();
        int getMapLatitude();
        int getFoundMoney();
        int getFoundCount();
        bool isGameOver();
        bool isPerkAuctioned();
        bool isAuctionStarted();
        bool isCheating();
        PlayerType getCheatingPlayer();
        TeamType getWinningTeam();
        AuctionType getAuction();
        bool isAuction();
        PlayerType getAuctionLeader();
        EventGameType getLastEventGame();
        EventStateType getEventState();
        EventStateType getEventStateActive();
        HourType getHour();
        GameSpeedType getGameSpeed();
        GameSpeedType getPrevGameSpeed();
        bool isPaused();
        /// <summary>
        /// Per-type state is read through an enum index. Modules, black markets and espionage
        /// return counts. Options, building classes, unavailable buildings and black-market
        /// availability return flags. Patents return a holder or reserved player by PatentType.
        /// </summary>
        int getModuleCount(ModuleType eIndex);
        int getBlackMarketCount(BlackMarketType eIndex);
        int getEspionageCount(EspionageType eIndex);
        int getBuildingAverageModifier(BuildingType eIndex);
        bool isGameOption(GameOptionType eIndex);
        /// <summary>
        /// getGameOptions returns the whole option set as a List&lt;bool&gt;, alongside
        /// isGameOption for a single GameOptionType.
        /// </summary>
        List<bool> getGameOptions();
        bool isBuildingClassFinished(BuildingClassType eIndex);
        bool isBuildingUnavailable(BuildingType eIndex);
        bool isBlackMarketAvailable(BlackMarketType eIndex);
        PlayerType getPatentPlayer(PatentType eIndex);
        bool isPatented(PatentType eIndex);
        PlayerType getPatentReservedPlayer(PatentType eIndex);

        List<TerrainInfo> terrainInfoAll();
        /// <summary>
        /// terrainInfoIDRange takes an ID, X/Y offsets and a range, the same offset-and-range shape
        /// as tileClientRange, and returns an int.
        /// </summary>
        int terrainInfoIDRange(int iID, int iDX, int iDY, int iRange);
        /// <summary>
        /// Resource changes come back as a LinkedList of ResourceChange.
        /// </summary>
        LinkedList<ResourceChange> getResourceChanges();

        //Client objects
        IMarketClient marketClient();
        IMapClient mapClient();
        IGameEventsClient gameEventsClient();
        IStatsClient statsClient();
        IConditionManagerClient conditionManagerClient();
        IQuarterlyReportClient quarterlyReportClient();
        IPlayerClient playerClient(PlayerType eIndex);
        IEnumerable<IPlayerClient> getPlayerClientAll();
        IEnumerable<IPlayerClient> getPlayerClientAliveAll();
        ITileClient tileClient(int iIndex);
        IEnumerable<ITileClient> tileClientAll();
        /// <summary>
        /// Tile neighbourhoods are available three ways: all adjacent tiles, every tile within
        /// iRange, or the single tile at offset iDX, iDY limited by iRange.
        /// </summary>
        IEnumerable<ITileClient> tileClientAdjacentAll(ITileClient tileClient);
        IEnumerable<ITileClient> tileClientRangeIterator(ITileClient tileClient, int iRange);
        ITileClient tileClientRange(ITileClient tileClient, int iDX, int iDY, int iRange);
        IModuleClient moduleClient(int iID);
        Dictionary<int, IModuleClient> getModuleDictionary();
        IHQClient hqClient(int iID);
        Dictionary<int, IHQClient> getHQDictionary();
        /// <summary>
        /// HQs are also available as a List, with a separate count from getNumHQs.
        /// </summary>
        List<IHQClient> getHQList();
        int getNumHQs();
        IConstructionClient constructionClient(int iID);
        Dictionary<int, IConstructionClient> getConstructionDictionary();
        IBuildingClient buildingClient(int iID);
        Dictionary<int, IBuildingClient> getBuildingDictionary();
        IUnitClient unitClient(int iID);
        Dictionary<int, IUnitClient> getUnitDictionary();
    }
}
