/*
 * Writable server-side game contract layered on IGameClient. It adds setup through init or
 * rebuildFromClient, the update calls, and actions such as auctions, bids, messages and event
 * triggers. Its mutators take either a change amount (change*) or a new value (set*, make*). It
 * also registers and removes server objects, issues the next ID for each kind, and exposes three
 * System.Random accessors.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OffworldInterfaces
{
    public interface IGameServer : IGameClient
    {
        void SetGameTickOffset(int offset);

        /// <summary>
        /// init takes the same IInfos and GameSettings pair as IGameClient.initClient.
        /// rebuildFromClient instead starts from an existing IGameClient, the reverse direction of
        /// IGameClient.rebuildGame.
        /// </summary>
        void init(IInfos pInfos, GameSettings pSettings);
        void rebuildFromClient(IGameClient pGameClient);

        //Game
        void addModule(ModuleType eModule);
        bool isValidSabotage(SabotageType eSabotage);
        void testUpdate();
        void doUpdate();
        void updateConnectedToHQ();
        void triggerEventGame(EventGameType eEventGame, int iPercent);
        void startAuction(AuctionType eAuction, int iData);
        void newBid(PlayerType eNewLeader, int iChange);
        /// <summary>
        /// The tile parameter defaults to null, so a message can be added with no tile.
        /// </summary>
        void addMessage(string zText, AudioTypeT eAudio, int iTurn, ITileServer pTile = null);
        /// <summary>
        /// Each change* method takes an amount iChange rather than a target value.
        /// </summary>
        void changeDelayTime(int iChange);
        void changePopulation(int iChange);
        void changeMaxPopulation(int iChange);
        void changeGrowthProgress(int iChange);
        void changeLabor(int iChange);
        void changeHQLevels(int iChange);
        void changeEntertainmentDemand(int iChange);
        void changeEntertainmentSupply(int iChange);
        void changeSharesBought(int iChange);
        void setFoundMoney(int iNewValue);
        void setMapLatitude(int iNewValue);
        void makeWinningTeam(TeamType eNewValue);
        void changeGameSpeed(int iChange);
        void togglePaused();

        //Server Objects
        IMarketServer marketServer();
        IMapServer mapServer();
        IGameEventsServer gameEventsServer();
        IConditionManagerServer conditionManagerServer();
        IStatsServer statsServer();
        IQuarterlyReportServer quarterlyReportServer();

        void changeModuleCount(ModuleType eIndex, int iChange);
        void incrementBlackMarketCount(BlackMarketType eIndex);
        void changeEspionageCount(EspionageType eIndex, int iChange);
        void makeBuildingClassFinished(BuildingClassType eIndex);
        void makeBlackMarketAvailable(BlackMarketType eIndex);
        void setPatentPlayer(PatentType eIndex, PlayerType eNewValue);
        void setPatentReservedPlayer(PatentType eIndex, PlayerType eNewValue);

        //Server objects
        IPlayerServer playerServer(PlayerType eIndex);
        IEnumerable<IPlayerServer> getPlayerServerAll();
        IEnumerable<IPlayerServer> getPlayerServerAliveAll();

        ITileServer tileServer(int iIndex);
        ITileServer tileServerGrid(int iX, int iY);
        IEnumerable<ITileServer> tileServerAll();
        ITileServer tileServerAdjacent(ITileServer pTile, DirectionType eDirection);
        IEnumerable<ITileServer> tileServerAdjacentAll(ITileServer pTile);
        ITileServer tileServerRange(ITileServer pTile, int iDX, int iDY, int iRange);
        IEnumerable<ITileServer> tileServerRangeIterator(ITileServer tile, int iRange);
        ITileGroupServer tileGroup(int iID);
        Dictionary<int, ITileGroupServer> getTileGroupDictionary();
        /// <summary>
        /// addHQ, addConstruction, addBuilding and addUnit take the ID explicitly, while
        /// addTileGroup and every remove method take only the object. HQs have no remove method.
        /// </summary>
        void addTileGroup(ITileGroupServer pTileGroup);
		void removeTileGroup(ITileGroupServer pTileGroup);
        IModuleServer moduleServer(int iID);
        IHQServer hqServer(int iID);
        void addHQ(int iID, IHQServer pHQ);
        IConstructionServer constructionServer(int iID);
        void addConstruction(int iID, IConstructionServer pConstruction);
        void removeConstruction(IConstructionServer pConstruction);
        IBuildingServer buildingServer(int iID);
        void addBuilding(int iID, IBuildingServer pBuilding);
        void removeBuilding(IBuildingServer pBuilding);
        IUnitServer unitServer(int iID);
        void addUnit(int iID, IUnitServer pUnit);
        void removeUnit(IUnitServer pUnit);

        /// <summary>
        /// Each object kind has its own next*ID source, separate from the others.
        /// </summary>
        int nextTileGroupID();
        int nextModuleID();
        int nextHQID();
        int nextConstructionID();
        int nextBuildingID();
        int nextUnitID();

        void SetGameTickToNow();

        /// <summary>
        /// Three separate accessors return a System.Random: random, randomEvent and randomAuction.
        /// </summary>
        System.Random random();
        System.Random randomEvent();
        System.Random randomAuction();
        /// <summary>
        /// Resource rate counts are read and changed per ResourceType. Area tiles are read by index
        /// and can only be incremented.
        /// </summary>
        int getResourceRateCount(ResourceType eIndex);
        void changeResourceRateCount(ResourceType eIndex, int iChange);
        int getAreaTiles(int iIndex);
        void incrementAreaTile(int iIndex);
        bool isBuildingHasInput(BuildingType eIndex);
        bool isResourceInputPlayer(ResourceType eIndex1, ResourceType eIndex2, PlayerType ePlayer);
    }
}
