/*
 * Callback contract for game events: one method per event kind, each receiving the matching
 * GameEvent object. Listeners are passed to IGameEventsClient.addGameEventListener. Any
 * implementer must provide all twenty handlers, including those it does not need.
 */
using UnityEngine;

namespace OffworldInterfaces
{
    public interface IGameEventListener
    {
        /// <summary>
        /// Several Add methods on IGameEventsServer match these handlers by name, such as
        /// AddPlayerWinLose with onPlayerWinLoseEvent and AddScanEvent with onScanEvent. Here the
        /// pairing is by name only.
        /// </summary>
        void onAuctionEvent(GameEventAuction auctionEvent);
        void onBlackMarketOpenEvent(GameEventBlackMarketOpen blackMarketOpenEvent);
        void onBuildingConstructedEvent(GameEventBuildingConstructed buildingConstructedEvent);
        void onBuildingConstructionStartedEvent(GameEventBuildingConstructionStarted buildingConstructionStartedEvent);
        void onBuildingPlacedEvent(GameEventBuildingPlaced buildingEvent);
        void onColonyStockBoughtEvent(GameEventColonyStockBought colonyStockBoughtEvent);
        void onHQFoundEvent(GameEventHQFound hqEvent);
        void onHQFoundResourcePoppedEvent(GameEventHQFoundResourcePopped hqEvent);
        void onHQUpgradeEvent(GameEventHQUpgrade hqEvent);
        void onMessageEvent(GameEventMessage messageEvent);
        void onNewUnitEvent(GameEventNewUnit newUnitEvent);
        void onOrderCompleteEvent(GameEventOrderComplete orderCompleteEvent);
        void onPlayerWinLoseEvent(GameEventPlayerWinLose playerWinLoseEvent);
        void onResourceTradedEvent(GameEventResourceTraded resourceTradedEvent);
        void onSabotageEvent(GameEventSabotage sabotageEvent);
        void onScanEvent(GameEventScan scanEvent);
        void onSpeedChangeEvent(GameEventSpeedChange speedChangeEvent);
        void onStockPurchaseEvent(GameEventStockPurchase stockPurchaseEvent);
        void onStockSoldEvent(GameEventStockSold stockSoldEvent);
        void onTileDiscoveredEvent(GameEventTileDiscovered tileDiscoveredEvent);
    }
}
