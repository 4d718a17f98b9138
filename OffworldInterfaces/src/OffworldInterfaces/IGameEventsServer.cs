/*
 * Server-side event producer. It inherits listener registration and adds one method per event
 * kind. Each method takes the raw data the event needs (IDs, players, types, amounts) rather than
 * a finished event object. Buildings, constructions, units and HQs are named by int ID and tiles
 * mostly by tile ID. addSabotageEvent is the one that takes an ITileServer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OffworldInterfaces
{
    public interface IGameEventsServer : IGameEventsClient
    {
        /// <summary>
        /// Kill events carry only the ID of the removed object.
        /// </summary>
        void addKillBuildingEvent(int iBuildingID);
        void addKillConstructionEvent(int iConstructionID);
        void addKillUnitEvent(int iUnitID);
        /// <summary>
        /// Along with the tile, originalOwner and the SabotageType, sabotage takes three int lists:
        /// affected tile IDs, affected unit IDs and frozen times.
        /// </summary>
        void addSabotageEvent(ITileServer pTile, PlayerType originalOwner, List<int> affectedTiles, List<int> affectedUnits, List<int> frozenTimes, SabotageType eSabotage);
        void addHQFound(int iHQID);
        void addHQUpgrade(int iHQID, HQLevelType eHQLevel);
        /// <summary>
        /// The popped resources arrive as a list of amounts, together with the HQ ID and a tile ID.
        /// </summary>
        void addHQFoundResourcePopped(int iHQID, int iTileID, List<int> resourceAmounts);
        void addBuildingPlaced(PlayerType ePlayer, BuildingType eBuilding, int iTileID);
        void addNewUnitEvent(int unitID, int tileID);
        void addAuctionEvent(AuctionType eType, AuctionState eState, PlayerType eWinningPlayer, int iMoneyAmount, int iData);
        void AddTileDiscoveredEvent(PlayerType ePlayer, ResourceType eResource, ResourceLevelType eLevel, bool bGeothermal, int iTileID);
        void AddResourceTradedEvent(PlayerType ePlayer, ResourceType eResource, int iAmount, int iMoneyValue, bool bFailure, bool bManual);
        void AddBlackMarketOpenEvent(PlayerType ePlayer);
        /// <summary>
        /// A message event carries a tile ID and a start turn along with the text.
        /// </summary>
        void AddMessageEvent(PlayerType ePlayer, int iTileID, int iStartTurn, string text);
        void AddOrderCompleteEvent(PlayerType ePlayer, OrderType eOrder, int iData, int iBuildingID);
        void AddBuildingConstructedEvent(PlayerType ePlayer, BuildingType eBuilding, int iTileID, bool firstOfClassConstructed);
        void AddBuildingStartConstructionEvent(PlayerType player, BuildingType building, int tileID);
        void AddStockPurchaseEvent(PlayerType eBuyingPlayer, PlayerType eBoughtPlayer, int iNumShares);
        void AddStockSoldEvent(PlayerType eSellingPlayer, PlayerType eSoldPlayer, int iNumShares);
        void AddScanEvent(PlayerType ePlayer, int tileID);
        void AddColonyStockBought(PlayerType ePlayer, ModuleType eModule);
        void AddSpeedChange(GameSpeedType prevSpeed, GameSpeedType newSpeed);
        void AddPlayerWinLose(PlayerType player, bool hasWon);
    }
}
