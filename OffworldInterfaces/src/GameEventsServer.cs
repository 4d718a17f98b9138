/*
 * Records game events by building one event object from the caller's arguments, adding it to the
 * matching inherited collection and then passing the matching GameEventsDirtyType value to
 * makeDirty. Every method follows that same two-step order, and none reads or removes earlier
 * entries. The collections and makeDirty come from GameEventsClient, so the base class and this
 * class share that state. No method here checks its arguments beyond the null test on the sabotage
 * tile.
 */
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// Adds only the recording side to GameEventsClient; the event collections it fills are declared in
/// the base class.
/// </summary>
public class GameEventsServer : GameEventsClient, IGameEventsServer
{
    public GameEventsServer()
    {

    }

    /// <summary>
    /// Kill events carry only the object's ID. Nothing here checks for an earlier event with the
    /// same ID, so two calls for one building add two entries.
    /// </summary>
    public void addKillBuildingEvent(int iBuildingID)
    {
        maKillBuildingEvents.Add(new KillBuildingEvent(iBuildingID));

        makeDirty(GameEventsDirtyType.KillBuildingEvents);
    }
    public void addKillConstructionEvent(int iConstructionID)
    {
        maKillConstructionEvents.Add(new KillConstructionEvent(iConstructionID));

        makeDirty(GameEventsDirtyType.KillConstructionEvents);
    }
    public void addKillUnitEvent(int iUnitID)
    {
        maKillUnitEvents.Add(new KillUnitEvent(iUnitID));

        makeDirty(GameEventsDirtyType.KillUnitEvents);
    }

    /// <summary>
    /// The sabotage type is the last parameter here but the first argument given to the
    /// GameEventSabotage constructor.
    /// </summary>
    public void addSabotageEvent(ITileServer pTile, PlayerType originalOwner, List<int> affectedTiles, List<int> affectedUnits, List<int> frozenTimes, SabotageType eSabotage)
    {
        // A null tile is stored as tile ID -1 rather than causing an exception; for example, a
        // null pTile with SabotageType X records X with tile -1. The three lists are passed
        // straight to the event constructor without being copied here.
        maSabotageEvents.Add(new GameEventSabotage(eSabotage, pTile != null ? pTile.getID() : -1, originalOwner, affectedTiles, affectedUnits, frozenTimes));

        makeDirty(GameEventsDirtyType.SabotageEvents);
    }

    public void addHQFound(int iHQID)
    {
        maHQFoundEvents.Add(new GameEventHQFound(iHQID));
        makeDirty(GameEventsDirtyType.HQFoundEvents);
    }

    public void addHQUpgrade(int iHQID, HQLevelType eHQLevel)
    {
        maHQUpgradeEvents.Add(new GameEventHQUpgrade(iHQID, eHQLevel));
        makeDirty(GameEventsDirtyType.HQUpgradeEvents);
    }

    /// <summary>
    /// The resourceAmounts list is handed to the event constructor as given, with no count or null
    /// check here.
    /// </summary>
    public void addHQFoundResourcePopped(int iHQID, int iTileID, List<int> resourceAmounts)
    {
        maHQFoundResourcePoppedEvents.Add(new GameEventHQFoundResourcePopped(iHQID, iTileID, resourceAmounts));
        makeDirty(GameEventsDirtyType.HQFoundResourcePoppedEvents);
    }

    public void addBuildingPlaced(PlayerType ePlayer, BuildingType eBuilding, int iTileID)
    {
        maBuildingPlacedEvents.Add(new GameEventBuildingPlaced(ePlayer, eBuilding, iTileID));
        makeDirty(GameEventsDirtyType.BuildingPlacedEvents);
    }

    public void addNewUnitEvent(int unitID, int tileID)
    {
        maNewUnitEvents.Add(new GameEventNewUnit(unitID, tileID));
        makeDirty(GameEventsDirtyType.NewUnitEvents);
    }
    /// <summary>
    /// The winning player, money amount and extra data are recorded as passed, whatever the auction
    /// state is.
    /// </summary>
    public void addAuctionEvent(AuctionType eType, AuctionState eState, PlayerType eWinningPlayer, int iMoneyAmount, int iData)
    {
        maAuctionEvents.Add(new GameEventAuction(eType, eState, eWinningPlayer, iMoneyAmount, iData));
        makeDirty(GameEventsDirtyType.AuctionEvents);
    }
    public void AddTileDiscoveredEvent(PlayerType ePlayer, ResourceType eResource, ResourceLevelType eLevel, bool bGeothermal, int iTileID)
    {
        maTileDiscoveredEvents.Add(new GameEventTileDiscovered(ePlayer, eResource, eLevel, bGeothermal, iTileID));
        makeDirty(GameEventsDirtyType.TileDiscoveredEvents);
    }
    /// <summary>
    /// The failure and manual flags are stored together with the amount and money value, so one
    /// event type covers both failed and manual trades.
    /// </summary>
    public void AddResourceTradedEvent(PlayerType ePlayer, ResourceType eResource, int iAmount, int iMoneyValue, bool bFailure, bool bManual)
    {
        maResourceTradedEvents.Add(new GameEventResourceTraded(ePlayer, eResource, iAmount, iMoneyValue, bFailure, bManual));
        makeDirty(GameEventsDirtyType.ResourceTradedEvents);
    }
    public void AddBlackMarketOpenEvent(PlayerType ePlayer)
    {
        maBlackMarketOpenEvents.Add(new GameEventBlackMarketOpen(ePlayer));
        makeDirty(GameEventsDirtyType.BlackMarketOpenEvents);
    }
    /// <summary>
    /// The start turn and message text are stored unchanged; nothing here tests the text for null
    /// or empty.
    /// </summary>
    public void AddMessageEvent(PlayerType ePlayer, int iTileID, int iStartTurn, string text)
    {
        maMessageEvents.Add(new GameEventMessage(ePlayer, iTileID, iStartTurn, text));
        makeDirty(GameEventsDirtyType.MessageEvents);
    }
    public void AddOrderCompleteEvent(PlayerType ePlayer, OrderType eOrder, int iData, int iBuildingID)
    {
        maOrderCompleteEvents.Add(new GameEventOrderComplete(ePlayer, eOrder, iData, iBuildingID));
        makeDirty(GameEventsDirtyType.OrderCompleteEvents);
    }
    /// <summary>
    /// The first-of-class flag comes from the caller; this method does not work it out.
    /// </summary>
    public void AddBuildingConstructedEvent(PlayerType ePlayer, BuildingType eBuilding, int iTileID, bool firstOfClassConstructed)
    {
        maBuildingConstructedEvents.Add(new GameEventBuildingConstructed(ePlayer, eBuilding, iTileID, firstOfClassConstructed));
        makeDirty(GameEventsDirtyType.BuildingConstructedEvents);
    }
    public void AddBuildingStartConstructionEvent(PlayerType player, BuildingType building, int tileID)
    {
        maBuildingConstructionStartedEvents.Add(new GameEventBuildingConstructionStarted(player, building, tileID));
        makeDirty(GameEventsDirtyType.BuildingConstructionStartedEvents);
    }
    /// <summary>
    /// The share count is recorded as given, with no check for zero or negative values.
    /// </summary>
    public void AddStockPurchaseEvent(PlayerType eBuyingPlayer, PlayerType eBoughtPlayer, int iNumShares)
    {
        maStockPurchaseEvents.Add(new GameEventStockPurchase(eBuyingPlayer, eBoughtPlayer, iNumShares));
        makeDirty(GameEventsDirtyType.StockPurchaseEvents);
    }
    public void AddStockSoldEvent(PlayerType eSellingPlayer, PlayerType eSoldPlayer, int iNumShares)
    {
        maStockSoldEvents.Add(new GameEventStockSold(eSellingPlayer, eSoldPlayer, iNumShares));
        makeDirty(GameEventsDirtyType.StockSoldEvents);
    }
    public void AddScanEvent(PlayerType ePlayer, int tileID)
    {
        maScanEvents.Add(new GameEventScan(ePlayer, tileID));
        makeDirty(GameEventsDirtyType.ScanEvents);
    }
    public void AddColonyStockBought(PlayerType ePlayer, ModuleType eModule)
    {
        maColonyStockBoughtEvents.Add(new GameEventColonyStockBought(ePlayer, eModule));
        makeDirty(GameEventsDirtyType.ColonyStockBoughtEvents);
    }
    /// <summary>
    /// Both the previous and the new speed are stored, even when they are equal.
    /// </summary>
    public void AddSpeedChange(GameSpeedType prevSpeed, GameSpeedType newSpeed)
    {
        maSpeedChangeEvents.Add(new GameEventSpeedChange(prevSpeed, newSpeed));
        makeDirty(GameEventsDirtyType.SpeedChangeEvents);
    }
    public void AddPlayerWinLose(PlayerType player, bool hasWon)
    {
        maPlayerWinLoseEvents.Add(new GameEventPlayerWinLose(player, hasWon));
        // Unlike every other category used in this class, this dirty-type name has no "Events"
        // suffix.
        makeDirty(GameEventsDirtyType.PlayerWinLose);
    }
}
