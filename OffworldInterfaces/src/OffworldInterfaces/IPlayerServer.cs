/*
 * Declares what server code can do to one player on top of the read-only IPlayerClient view. Setup
 * takes two steps: init with the player's identity, then initPost. Per-turn work goes through
 * doTurn and the two stockpile passes, and the remaining members are commands. Members named
 * change* take a signed delta and set* take the value to store, while most toggle* members take no
 * value and so flip the current state.
 */
using System.Collections.Generic;

namespace OffworldInterfaces
{
    /// <summary>
    /// Server view of a player; it adds the actions that change the game. PlayerServer implements it.
    /// </summary>
    public interface IPlayerServer : IPlayerClient
    {
        /// <summary>
        /// All of the player's fixed identity comes in this one call, together with the game it
        /// belongs to. Human status, handicap, team and corporation have no setters anywhere in
        /// this interface.
        /// </summary>
        void init(IGameServer pGame, PlayerType ePlayer, TeamType eTeam, PersonalityType ePersonality, CorporationType eCorporation, HandicapType eHandicap, GenderType eGender, bool bHuman, string zName, string zPseudonym, ColorType eColor);
        /// <summary>
        /// Runs once the map exists, after every player's init.
        /// </summary>
        void initPost();
        void doTurn();
        void doTurnStockpileNegative();
        void doTurnStockpilePositive();
        void doScan();
        void buyShares(PlayerType ePlayer);
        void buyout(PlayerType ePlayer);
        void AI_doAuction();
        BuildingType AI_doConstructBestBuildingTile(int iMinNet, int iMinPriceMultiplier, ITileServer pTile, bool bIgnoreMax, bool bTest);
        void changeResourceStockpile(ResourceType eIndex, int iChange, bool bShared);
        void changeBuildingClassLevel(BuildingClassType eIndex, int iChange);
        void changePerkCount(PerkType eIndex, int iChange);
        void makePatentAcquired(PatentType eIndex, bool bAnnounce);
        IHQServer AI_doFound(bool bForce);
        int AI_getResourceRateAverage(ResourceType eIndex);
        int AI_tileValue(ITileServer pTile);
        void addMessage(string zText, AudioTypeT eAudio, int iStartTurn, ITileServer pTile);
        void blackMarket(BlackMarketType eBlackMarket);
        void buyColonyModule(ModuleType eModule);
        void buyColonyShares();
        /// <summary>
        /// Tile claims go through startClaim, finishClaim and cancelClaim, each keyed by the tile.
        /// changeClaims adjusts a count by a delta without naming any tile.
        /// </summary>
        void cancelClaim(ITileServer pTile);
        void cancelConstruct(ITileServer pTile);
        void changeClaims(int iChange);
        void changeDebt(int iChange);
        void changeMoney(int iChange);
        void changeSabotageCount(SabotageType eIndex, int iChange);
        void changeWholeResourceStockpile(ResourceType eIndex, int iChange, bool bShared);
        /// <summary>
        /// construct reports its outcome as a bool, while createConstruction and createUnit hand
        /// back the new server object.
        /// </summary>
        bool construct(ITileServer pTile, BuildingType eBuilding);
        IConstructionServer createConstruction(BuildingType eBuilding, ITileServer pTile, bool bNew);
        IUnitServer createUnit(UnitType eUnit, BuildingType eConstructionType, ITileServer pTile);
        void espionage(EspionageType eEspionage);
        IHQServer findClosestHQServer(ITileServer tile);
        void finishClaim(ITileServer pTile);
        IHQServer found(ITileServer pTile, HQType eHQ);
        void increaseBid();
        void killBuilding(IBuildingServer pBuilding);
        void killUnit(IUnitServer pUnit);
        void launch(ResourceType eResource, bool bRepeat);
        void makeConcede();
        void makeDead();
        void patent(PatentType ePatent);
        void payDebt(bool bBigPayment);
        void removeOrderInfo(OrderInfo pOrderInfo, bool bFinish);
        void research(TechnologyType eTechnology);
        void sabotage(ITileServer pTile, SabotageType eSabotage);
        void scan(ITileServer pTile);
        void scrapAll(IBuildingServer pBuilding);
        void sellAllResources();
        void sellShares(PlayerType ePlayer);
        void sendResourcesBuilding(IBuildingServer pBuilding);
        void setBlackMarketTime(int iNewValue);
        void setName(string zNewValue);
        void setPlayerOption(PlayerOptionType eIndex, bool bNewValue);
        void setPseudonym(string zNewValue);
        /// <summary>
        /// Unlike the two change variants, this stores an absolute amount and takes no bShared
        /// flag.
        /// </summary>
        void setResourceStockpile(ResourceType eIndex, int iNewValue);
        void setScans(int iNewValue);
        void setStartTileID(int iNewValue);
        void startClaim(ITileServer pTile);
        void toggleAutoSupplyBuildingInput(BuildingType eIndex);
        void toggleHoldResource(ResourceType eIndex);
        void toggleOnOffBuildings(IBuildingServer pBuilding);
        void toggleOnOffEverything();
        /// <summary>
        /// Unlike the other toggles, this one takes the value to set, so repeated calls with the
        /// same value give the same result instead of flipping it.
        /// </summary>
        void toggleTeamShareAllResources(bool bNewValue);
        void toggleTeamShareResource(ResourceType eIndex);
        int trade(ResourceType eResource, int iQuantity, bool bManual);
        void updateBaseSharePrice(bool bForce);
    }
}
