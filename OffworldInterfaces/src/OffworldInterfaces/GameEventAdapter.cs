/*
 * Implements IGameEventListener with an empty virtual body for every event, so a listener can
 * derive from it and override only the events it needs. Any event without an override is received
 * and dropped. Because the class implements the interface, a handler added to IGameEventListener
 * needs a matching empty virtual method here, or this class stops compiling.
 */
namespace OffworldInterfaces
{
    /// <summary>
    /// A game-event listener that ignores every event; subclasses override the events they handle.
    /// </summary>
    public class GameEventAdapter : IGameEventListener
    {
        /// <summary>
        /// An override need not call the base method, since every base body does nothing.
        /// </summary>
        public virtual void onAuctionEvent(GameEventAuction auctionEvent) { }
        public virtual void onBlackMarketOpenEvent(GameEventBlackMarketOpen blackMarketOpenEvent) { }
        public virtual void onBuildingConstructedEvent(GameEventBuildingConstructed buildingConstructedEvent) { }
        public virtual void onBuildingConstructionStartedEvent(GameEventBuildingConstructionStarted buildingConstructionStartedEvent) { }
        public virtual void onBuildingPlacedEvent(GameEventBuildingPlaced buildingEvent) { }
        public virtual void onColonyStockBoughtEvent(GameEventColonyStockBought colonyStockBoughtEvent) { }
        /// <summary>
        /// The three HQ handlers each take a different event type, so an override must use that
        /// exact parameter type to replace the base method.
        /// </summary>
        public virtual void onHQFoundEvent(GameEventHQFound hqEvent) { }
        public virtual void onHQFoundResourcePoppedEvent(GameEventHQFoundResourcePopped hqEvent) { }
        public virtual void onHQUpgradeEvent(GameEventHQUpgrade hqEvent) { }
        public virtual void onMessageEvent(GameEventMessage messageEvent) { }
        public virtual void onNewUnitEvent(GameEventNewUnit newUnitEvent) { }
        public virtual void onOrderCompleteEvent(GameEventOrderComplete orderCompleteEvent) { }
        public virtual void onPlayerWinLoseEvent(GameEventPlayerWinLose playerWinLoseEvent) { }
        public virtual void onResourceTradedEvent(GameEventResourceTraded resourceTradedEvent) { }
        public virtual void onSabotageEvent(GameEventSabotage sabotageEvent) { }
        public virtual void onScanEvent(GameEventScan scanEvent) { }
        public virtual void onSpeedChangeEvent(GameEventSpeedChange speedChangeEvent) { }
        public virtual void onStockPurchaseEvent(GameEventStockPurchase stockPurchaseEvent) { }
        public virtual void onStockSoldEvent(GameEventStockSold stockSoldEvent) { }
        public virtual void onTileDiscoveredEvent(GameEventTileDiscovered tileDiscoveredEvent) { }
    }
}
