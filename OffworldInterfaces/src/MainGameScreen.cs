/*
 * Drives the main in-game HUD. Each frame it shows or hides panels according to the active
 * player's game phase and the auction state, and it steps the event handler and the selection
 * manager. It also turns game events into notifications for the player list. Setup runs in order:
 * Awake finds the player list controller, Start builds the selection manager and event handler,
 * and DoFirstUpdate fetches the game client and registers this screen as its event listener, so
 * game stays unset until then. Selection is held as one selected tile and one highlighted tile,
 * and the selected HQ, building or construction is looked up from that tile's IDs on every call.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainGameScreen : BaseGameScreen, OffworldInterfaces.IGameEventListener, ISelectionDirector
{
    /// <summary>
    /// Values are numbered from 0 in declared order and are passed as an int in
    /// UINotificationInfo.priority; each event handler below picks its own value.
    /// </summary>
    public enum PlayerNotificationPriority
    {
        PURCHASED_MY_STOCK = 0,
        PURCHASED_OTHER_PLAYER_STOCK,
        ORDER_COMPLETE,
        SPECIAL_BUILDING,
        UPGRADED,
        WON_AUCTION,
        FIRST_BUILD,
        FOUNDED
    }

    /// <summary>
    /// The last phase Update has seen; starting at NONE makes the first Update that reads a real
    /// phase refresh the panels.
    /// </summary>
    private OffworldInterfaces.GamePhaseType gamePhase = OffworldInterfaces.GamePhaseType.NONE;

    /// <summary>
    /// Set in DoFirstUpdate; Update, GetSelectedHQ and the event handlers read it, so they rely on
    /// that call having already run.
    /// </summary>
    private OffworldInterfaces.IGameClient game;

    private MSelectionManager selectionManager;
    private OffworldInterfaces.ITileClient selectedTile;
    public UnityEngine.GameObject leftPanel;
    public UnityEngine.GameObject foundPanel;
    public UnityEngine.GameObject scanFoundInfoPanel;
    public UnityEngine.GameObject auctionPanel;
    public ChatControl chatControl;

    /// <summary>
    /// Kept separate from selectedTile; IsAnythingSelected and the GetSelected lookups read only
    /// the selected tile.
    /// </summary>
    private OffworldInterfaces.ITileClient highlightedTile;

    private HUDPlayerListController playerListController;
    public HUDTabWidget tabControls;
    public HUDResourcePanel resourcePanel;

    [UnityEngine.HideInInspector]
    public int resourceSelectionTileID; 

    [UnityEngine.HideInInspector]
    public int geothermalSelectionTileID;
    
    [UnityEngine.HideInInspector]
    public bool minimizeAuction;

    public MainGameScreen() 
    {
    }

    void Awake()
    {
        // Takes the HUDPlayerListController that Unity finds in the scene; every notification
        // handler sends through it, so one must be present.
        playerListController = FindObjectOfType<HUDPlayerListController>();
    }

    protected override void Start()
    {
        base.Start();

        // The selection manager receives this screen as its director and is stepped from Update,
        // which Unity calls only after Start.
        selectionManager = new MSelectionManager(this);

        eventHandler = new MainGameEventHandler();
    }

    protected override void Update()
    {
        base.Update();

        // Example: once the active player's phase differs from the cached one, the panels are
        // rebuilt a single time and the new phase is cached; later frames skip this block until
        // the phase changes again, which can also happen when the active player is switched.
        if (gamePhase != GameHelpers.getGamePhase(APP.getActivePlayer()))
        {
            UpdateControlsForGameState();
            gamePhase = GameHelpers.getGamePhase(APP.getActivePlayer());
        }

        // This runs after the panel refresh, so its result wins within the frame: the auction
        // panel is visible only while an auction runs and the player has not minimized it.
        auctionPanel.SetActive( ( game.getAuction() != OffworldInterfaces.AuctionType.NONE ) && !minimizeAuction );

        (GetEventHandler() as MainGameEventHandler).update();

        // The selection manager is stepped last, after the panels and the event handler have been
        // updated for this frame.
        selectionManager.Update();
    }

    protected override void DoFirstUpdate()
    {
        base.DoFirstUpdate();

        game = APP.gameClient();

        // After this registration the on...Event methods below receive game events; it runs once,
        // on the first update.
        game.gameEventsClient().addGameEventListener(this);
    }

    public override ScreenType GetScreenType()
    {
        return ScreenType.MAIN;
    }

    public override bool WantsToPauseGame()
    {
        return false;
    }

    public MSelectionManager GetSelectionManager()
    {
        return selectionManager;
    }

    /// <summary>
    /// Players who can still scan see the found and scan info panels, and everyone else sees the
    /// left panel. The auction panel is hidden here, but Update sets it again within the same
    /// frame.
    /// </summary>
    void UpdateControlsForGameState()
    {
        bool showFoundPanel = false;
        bool showLeftPanel = false;
        bool showScanFoundInfoPanel = false;
        bool showAuctionPanel = false;

        if (APP.activePlayerClient().canEverScan())
        {
            showFoundPanel = true;
            showScanFoundInfoPanel = true;
            showLeftPanel = false;
        }
        else
        {
            showFoundPanel = false;
            showScanFoundInfoPanel = false;
            showLeftPanel = true;
        }

        leftPanel.SetActive(showLeftPanel);
        foundPanel.SetActive(showFoundPanel);
        scanFoundInfoPanel.SetActive(showScanFoundInfoPanel);
        auctionPanel.SetActive(showAuctionPanel);
    }

    public bool IsAnythingSelected()
    {
        return !(GetSelectedTile() == null);
    }

    public void CancelSelection()
    {
        // With a selection mode active, the call only clears that mode; the game menu opens only
        // when no mode is active. Two calls in a row therefore first clear the mode and then open
        // the menu.
        if (this.GetSelectionManager().GetSelectionType() != MSelectionManager.SelectionType.NONE)
        {
            this.GetSelectionManager().ClearSelectionMode();
        }
        else
        {
            APP.HUDDirector.PushScreen(ScreenType.GAME_MENU);
        }
    }

    /// <summary>
    /// In multiplayer the index counts only alive, non-observer players from 0, as the number keys
    /// give it; in single player it is used as the player type as is. An index with no match leaves
    /// playerIndex at -1 and changes nothing.
    /// </summary>
    public void SetActivePlayer(int index)
    {
        int playerIndex = -1;

        // Example: with four players where player 1 is an observer, index 1 matches on the second
        // counted player and yields playerIndex 2.
        if (APP.isMultiplayer())
        {
            int listIndex = 0;
            // Walks every player slot by its PlayerType value, counting only the slots that pass
            // both checks below.
            for (int i = 0; i < (int)APP.gameClient().getNumPlayers(); i++)
            {
                // A handicap of NONE or OBSERVER skips the slot without advancing listIndex, so
                // that slot gets no number.
                OffworldInterfaces.HandicapType handicap = APP.NetworkP2P.ConnectionData.GetPlayersHandicap (i);
                if (handicap == OffworldInterfaces.HandicapType.NONE || handicap == OffworldInterfaces.HandicapType.OBSERVER)
                {
                    continue; // skip observer
                }

                var temp = APP.gameClient().playerClient((OffworldInterfaces.PlayerType)i);
                if (!temp.isAlive())
                {
                    continue; // skip dead players (e.g. resigned)
                }

                if(index == listIndex)
                {
                    playerIndex = i;
                    break;
                }

                listIndex++;
            }
        }
        else
        {
            // No range check is made here; the index is cast straight to PlayerType.
            playerIndex = index;
        }

        // The active player is changed only on a match, so an out-of-range multiplayer index is
        // ignored.
        if( -1 != playerIndex )
        {
            APP.setActivePlayer( (OffworldInterfaces.PlayerType)playerIndex );
        }
    }

    public override bool IsMouseOnUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// A tile HQ ID of -1 means the tile has no HQ, and null is returned without a lookup.
    /// </summary>
    public OffworldInterfaces.IHQClient GetSelectedHQ()
    {
        if (selectedTile==null)
        return null;

        int id = selectedTile.getHQID();
        if (id == -1)
        return null;

        return game.hqClient(id);
    }

    public OffworldInterfaces.IBuildingClient GetSelectedBuilding()
    {
        if (selectedTile==null)
        return null;

        // Applies the same -1 rule as GetSelectedHQ, but looks the building up through
        // APP.gameClient() instead of the cached game.
        int id = selectedTile.getBuildingID();
        if (id == -1)
        return null;

        return APP.gameClient().buildingClient(id);
    }

    public OffworldInterfaces.IConstructionClient GetSelectedConstruction()
    {
        if( null == selectedTile )
            return null;

        // Applies the same -1 rule for a construction in progress on the tile.
        int id = selectedTile.getConstructionID();
        if( -1 == id )
            return null;

        return APP.gameClient().constructionClient( id );
    }

    public OffworldInterfaces.ITileClient GetSelectedTile()
    {
        return selectedTile;
    }

    public void SetSelectedTile( OffworldInterfaces.ITileClient tile )
    {
        selectedTile = tile;
    }

    public OffworldInterfaces.ITileClient GetHighlightedTile()
    {
        return highlightedTile;
    }

    public void SetHighlightedTile( OffworldInterfaces.ITileClient tile )
    {
        highlightedTile = tile;
    }

    public void ClearSelection()
    {
        selectionManager.ClearSelectionMode();
    }

    /// <summary>
    /// The result depends only on whether the active player's HQ is founded: founded gives
    /// GAMEPHASE_FOUNDED, and anything else gives GAMEPHASE_SCAN. Update uses
    /// GameHelpers.getGamePhase instead of this method.
    /// </summary>
    public OffworldInterfaces.GamePhaseType GetGamePhase()
    {
        if (APP.activePlayerClient().isHQFounded())
        {
            return OffworldInterfaces.GamePhaseType.GAMEPHASE_FOUNDED;
        }
        return OffworldInterfaces.GamePhaseType.GAMEPHASE_SCAN;
    }

    public HUDAudio GetHUDAudio()
    {
        return APP.HUDDirector.GetHUDAudio();
    }

    public CursorCollection GetCursorCollection()
    {
        return APP.HUDDirector.GetCursorCollection();
    }

    public MMainCamera GetMainCamera()
    {
        return AppMain.gApp.HUDDirector.GetMainCamera();
    }

    // override the Control logic for Buildings
    public bool HandleControlClickBuilding(OffworldInterfaces.IBuildingClient building)
    {
        return false;
    }

    /// <summary>
    /// Like the control-click handler, this returns false for every building without reading it.
    /// </summary>
    public bool HandleAltClickBuilding(OffworldInterfaces.IBuildingClient building)
    {
        return false;
    }

    /// <summary>
    /// Notifies about HQs founded by other players; the active player's own founding returns early
    /// and sends nothing.
    /// </summary>
    public void onHQFoundEvent(OffworldInterfaces.GameEventHQFound foundEvent)
    {
        OffworldInterfaces.IHQClient hq = game.hqClient(foundEvent.miHQID);
        OffworldInterfaces.PlayerType player = hq.getOwner();
        if (player == APP.getActivePlayer())
        {
            return;
        }

        OffworldInterfaces.IPlayerClient playerClient = game.playerClient(player);
        // The icon comes from the HQ's original type, which is also the type named in the text.
        OffworldInterfaces.HQType hqType = hq.getOriginalType();
        UINotificationInfo info = new UINotificationInfo();
        info.priority = (int)PlayerNotificationPriority.FOUNDED;
        info.type = (int)player;
        info.icon = APP.HUDDirector.GetHQFootprintIcon(hqType); ;
        info.title = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage);
        info.desc = HUDPanel.TEXT(
            "TEXT_MAINGAME_EVENT_HQ_FOUND",
            playerClient.getNameText(),
            APP.infos().HQ(hqType).meName.ToText()
        );
        // The tint comes from the owner's color type, reached by looking the player up again
        // through its own getPlayer().
        info.tintIconColor = APP.playerColors().GetIconColor(APP.gameClient().playerClient(playerClient.getPlayer()).getColorType());
        playerListController.SendPlayerNotification(info);

    }

    /// <summary>
    /// Uses the same filter and layout as onHQFoundEvent, with priority UPGRADED and the new HQ
    /// size written into the text as a number.
    /// </summary>
    public void onHQUpgradeEvent(OffworldInterfaces.GameEventHQUpgrade upgradeEvent)
    {
        OffworldInterfaces.IHQClient hq = game.hqClient(upgradeEvent.miHQID);
        OffworldInterfaces.PlayerType player = hq.getOwner();
        if (player == APP.getActivePlayer())
        {
            return;
        }

        OffworldInterfaces.IPlayerClient playerClient = game.playerClient(player);
        UINotificationInfo info = new UINotificationInfo();
        info.priority = (int)PlayerNotificationPriority.UPGRADED;
        info.type = (int)player;
        info.icon = APP.HUDDirector.GetHQFootprintIcon(hq.getOriginalType());
        info.title = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage);
        info.desc = HUDPanel.TEXT(
            "TEXT_MAINGAME_EVENT_HQ_UPGRADE",
            playerClient.getNameText(),
            ((int)upgradeEvent.meHQSize).ToText()    
        );
        info.tintIconColor = APP.playerColors().GetIconColor(APP.gameClient().playerClient(playerClient.getPlayer()).getColorType());
        playerListController.SendPlayerNotification(info);
    }

    public void onBuildingConstructedEvent(OffworldInterfaces.GameEventBuildingConstructed buildingConstructedEvent)
    {
        OffworldInterfaces.InfoBuilding buildingInfo = APP.infos().building(buildingConstructedEvent.meBuilding);
        // A building counts as special when every mining and every output entry is zero, and empty
        // lists also pass. Example: mining [0,0] with output [0,0] is special, while output [0,2]
        // is not.
        bool specialBuilding = buildingInfo.maiResourceMining.TrueForAll((int mining) => mining == 0) && buildingInfo.maiResourceOutput.TrueForAll((int output) => output == 0);
        // Unlike the HQ events, this handler has no active-player filter, so the active player's
        // own buildings also produce notifications.
        OffworldInterfaces.PlayerType player = buildingConstructedEvent.mePlayer;

        OffworldInterfaces.IPlayerClient playerClient = game.playerClient(player);

        UINotificationInfo info = new UINotificationInfo();
        if (specialBuilding)
        {
            info = new UINotificationInfo();
            info.priority = (int)PlayerNotificationPriority.SPECIAL_BUILDING;
            info.type = (int)player;
            info.icon = APP.HUDDirector.GetBuildingIcon(buildingConstructedEvent.meBuilding);
            info.title = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage);
            info.desc = HUDPanel.TEXT(
                "TEXT_MAINGAME_EVENT_CONSTRUCTED_SPECIAL_BUILDING",
                playerClient.getNameText(),
                buildingInfo.meName.ToText()
            );
            playerListController.SendPlayerNotification(info);
        }
        else
        {
            // A producing building sends a notification only when it is the first of its class;
            // otherwise nothing is sent.
            if (buildingConstructedEvent.mbFirstOfClassConstructed)
            {
                info = new UINotificationInfo();
                info.type = (int)player;
                info.priority = (int)PlayerNotificationPriority.FIRST_BUILD;
                info.icon = APP.HUDDirector.GetBuildingIcon(buildingConstructedEvent.meBuilding);
                info.title = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage);
                info.desc = HUDPanel.TEXT(
                    "TEXT_MAINGAME_EVENT_CONSTRUCTED_FIRST_BUILDING",
                    playerClient.getNameText(),
                    buildingInfo.meName.ToText()
                );
                playerListController.SendPlayerNotification(info);
            }
        }

    }

    public void onStockPurchaseEvent(OffworldInterfaces.GameEventStockPurchase stockPurchaseEvent)
    {
        OffworldInterfaces.PlayerType playerStockWasPurchasedFrom = stockPurchaseEvent.meBoughtPlayer;
        OffworldInterfaces.IPlayerClient playerStockWasPurchasedFromClient = game.playerClient(playerStockWasPurchasedFrom);
        OffworldInterfaces.PlayerType playerThatPurchasedStock = stockPurchaseEvent.meBuyingPlayer;
        OffworldInterfaces.IPlayerClient playerThatPurchasedStockClient = game.playerClient(playerThatPurchasedStock);

        if (playerThatPurchasedStock == APP.getActivePlayer())
        {
            // skip notifying if we're on the player that purchased the stock
            return;
        }

        // Example: with player 0 active, player 2 buying player 0's shares gives
        // PURCHASED_MY_STOCK, and player 2 buying player 1's shares gives
        // PURCHASED_OTHER_PLAYER_STOCK.
        PlayerNotificationPriority priority = playerStockWasPurchasedFrom == APP.getActivePlayer() ? 
            PlayerNotificationPriority.PURCHASED_MY_STOCK : 
            PlayerNotificationPriority.PURCHASED_OTHER_PLAYER_STOCK;

        UINotificationInfo info = new UINotificationInfo();
        // type is the player whose shares were bought, while the icon and title belong to the
        // buyer.
        info.type = (int)playerStockWasPurchasedFrom;
        info.priority = (int)priority;
        info.icon = APP.HUDDirector.GetHQFootprintIcon(playerThatPurchasedStockClient.getHQ());
        info.title = playerThatPurchasedStockClient.getNameText().Evaluate(TextManager.CurrentLanguage);

        // A player buying their own shares gets the self text, which names that player once.
        if (playerStockWasPurchasedFrom == playerThatPurchasedStock)
        {
            info.desc = HUDPanel.TEXT("TEXT_MAINGAME_EVENT_BOUGHT_SHARES_IN_SELF", playerStockWasPurchasedFromClient.getNameText());
        }
        else
        {
            info.desc = HUDPanel.TEXT(
                "TEXT_MAINGAME_EVENT_BOUGHT_SHARES_IN_OTHER",
                playerThatPurchasedStockClient.getNameText(),
                playerStockWasPurchasedFromClient.getNameText()
            );
        }
        playerListController.SendPlayerNotification(info);
    }

    public void onAuctionEvent(OffworldInterfaces.GameEventAuction auctionEvent)
    {
        // Only the END_WINNER state passes; every other auction state sends nothing and leaves
        // minimizeAuction unchanged.
        if (auctionEvent.meState != OffworldInterfaces.AuctionState.END_WINNER)
        {
            return;
        }

        OffworldInterfaces.PlayerType player = auctionEvent.meWinningPlayer;
        // With no real winner, no notification is sent, but minimizeAuction is still cleared.
        if (player == OffworldInterfaces.PlayerType.NONE || player == OffworldInterfaces.PlayerType.UNKNOWN)
        {
            minimizeAuction = false;
            return;
        }

        OffworldInterfaces.IPlayerClient playerClient = game.playerClient(player);
        UINotificationInfo info = new UINotificationInfo();
        info.type = (int)player;
        info.priority = (int)PlayerNotificationPriority.WON_AUCTION;
        info.icon = null;
        info.title = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage);
        // The won item is read from game.getAuctionData() when the event arrives, not from the
        // event itself, and is cast to the enum that auction type uses. TILE and CLAIM need no
        // item name. Any other auction type leaves desc as the constructor set it.
        switch (auctionEvent.meType)
        {
            case OffworldInterfaces.AuctionType.PATENT:
                OffworldInterfaces.PatentType patentType = (OffworldInterfaces.PatentType)game.getAuctionData();
                OffworldInterfaces.InfoPatent patentInfo = APP.infos().patent(patentType);
                info.desc = HUDPanel.TEXT("TEXT_MAINGAME_EVENT_AUCTION_PATENT_WINNER", playerClient.getNameText(), patentInfo.meName.ToText());
            break;

            case OffworldInterfaces.AuctionType.SABOTAGE:
                OffworldInterfaces.SabotageType sabotageType = (OffworldInterfaces.SabotageType)game.getAuctionData();
                OffworldInterfaces.InfoSabotage sabotageInfo = APP.infos().sabotage(sabotageType);
                info.desc = HUDPanel.TEXT("TEXT_MAINGAME_EVENT_AUCTION_SABOTAGE_WINNER", playerClient.getNameText(), sabotageInfo.meName.ToText());
            break;

            case OffworldInterfaces.AuctionType.TILE:
                info.desc = HUDPanel.TEXT("TEXT_MAINGAME_EVENT_AUCTION_PLOT_WINNER", playerClient.getNameText());
            break;

            case OffworldInterfaces.AuctionType.CLAIM:
                info.desc = HUDPanel.TEXT("TEXT_MAINGAME_EVENT_AUCTION_CLAIM_WINNER", playerClient.getNameText());
            break;

            case OffworldInterfaces.AuctionType.PERK:
                OffworldInterfaces.PerkType perkType = (OffworldInterfaces.PerkType)game.getAuctionData();
                info.desc = HUDPanel.TEXT("TEXT_MAINGAME_EVENT_AUCTION_PERK_WINNER", playerClient.getNameText(), APP.infos().perk(perkType).meName.ToText());
            break;
        }

        playerListController.SendPlayerNotification(info);

        // Clearing the flag lets the auction panel show for the next auction, even if this one was
        // minimized.
        minimizeAuction = false;
    }

    /// <summary>
    /// Sent for every player, the active one included, with no icon.
    /// </summary>
    public void onOrderCompleteEvent(OffworldInterfaces.GameEventOrderComplete orderCompleteEvent)
    {
        OffworldInterfaces.PlayerType player = orderCompleteEvent.mePlayer;
        OffworldInterfaces.IPlayerClient playerClient = game.playerClient(player);
        PlayerNotificationPriority priority = PlayerNotificationPriority.ORDER_COMPLETE;

        UINotificationInfo info = new UINotificationInfo();
        info.type = (int)player;
        info.priority = (int)priority;
        info.icon = null;
        info.title = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage);
        // miData is read as a different enum for each order type, and the text is the order name,
        // then ": ", then the item name. Other order types are still sent, with desc left unset.
        switch (orderCompleteEvent.meOrder)
        {
            case OffworldInterfaces.OrderType.ESPIONAGE:
                OffworldInterfaces.EspionageType stock = (OffworldInterfaces.EspionageType)orderCompleteEvent.miData;
                info.desc = AppMain.TEXT(APP.infos().order(orderCompleteEvent.meOrder).meName) + ": " + AppMain.TEXT(APP.infos().espionage(stock).meName);
            break;

            case OffworldInterfaces.OrderType.PATENT:
                OffworldInterfaces.PatentType patent = (OffworldInterfaces.PatentType)orderCompleteEvent.miData;
                info.desc = AppMain.TEXT(APP.infos().order(orderCompleteEvent.meOrder).meName) + ": " + AppMain.TEXT(APP.infos().patent(patent).meName);
            break;

            case OffworldInterfaces.OrderType.RESEARCH:
                OffworldInterfaces.TechnologyType technology = (OffworldInterfaces.TechnologyType)orderCompleteEvent.miData;
                info.desc = AppMain.TEXT(APP.infos().order(orderCompleteEvent.meOrder).meName) + ": " + AppMain.TEXT(APP.infos().technology(technology).meName);
            break;

            case OffworldInterfaces.OrderType.LAUNCH:
                OffworldInterfaces.ResourceType resource = (OffworldInterfaces.ResourceType)orderCompleteEvent.miData;
                info.desc = AppMain.TEXT(APP.infos().order(orderCompleteEvent.meOrder).meName) + ": " + AppMain.TEXT(APP.infos().resource(resource).meName);
            break;
            default: break;
        }

        playerListController.SendPlayerNotification(info);
    }

    public void onPlayerWinLoseEvent(OffworldInterfaces.GameEventPlayerWinLose winLoseEvent)
    {
        if (winLoseEvent.mePlayer == APP.getActivePlayer())
        {
            // Only the active player's own result opens a screen: WIN when mbHasWon is set,
            // otherwise LOSS. Results for other players are ignored.
            ScreenType type = winLoseEvent.mbHasWon ? ScreenType.WIN : ScreenType.LOSS;
            APP.HUDDirector.PushScreen(type);
        }
    }

    /// <summary>
    /// This handler and the ones after it have empty bodies, so these events cause no reaction on
    /// this screen.
    /// </summary>
    public void onSabotageEvent(OffworldInterfaces.GameEventSabotage sabotageEvent)
    {
    }
    public void onHQFoundResourcePoppedEvent(OffworldInterfaces.GameEventHQFoundResourcePopped hqEvent)
    {
    }
    public void onBuildingPlacedEvent(OffworldInterfaces.GameEventBuildingPlaced buildingEvent)
    {
    }
    public void onBuildingConstructionStartedEvent(OffworldInterfaces.GameEventBuildingConstructionStarted buildingConstructionStartedEvent)
    {
    }
    public void onNewUnitEvent(OffworldInterfaces.GameEventNewUnit newUnitEvent)
    {
    }
    public void onTileDiscoveredEvent(OffworldInterfaces.GameEventTileDiscovered tileDiscoveredEvent)
    {
    }
    public void onResourceTradedEvent(OffworldInterfaces.GameEventResourceTraded resourceTradedEvent)
    {
    }
    public void onBlackMarketOpenEvent(OffworldInterfaces.GameEventBlackMarketOpen blackMarketOpenEvent)
    {
    }
    public void onMessageEvent(OffworldInterfaces.GameEventMessage messageEvent)
    {
    }
    public void onStockSoldEvent(OffworldInterfaces.GameEventStockSold stockSoldEvent)
    {
    }
    public void onScanEvent(OffworldInterfaces.GameEventScan scanEvent)
    {
    }
    public void onColonyStockBoughtEvent(OffworldInterfaces.GameEventColonyStockBought colonyStockBoughtEvent)
    {
    }
    public void onSpeedChangeEvent(OffworldInterfaces.GameEventSpeedChange speedChangeEvent)
    {
    }
}
