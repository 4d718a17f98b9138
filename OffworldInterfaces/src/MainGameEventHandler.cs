/*
 * Turns main-game HUD input into game actions. Button clicks, right clicks, toggles and hovers
 * arrive through the overridden handler callbacks. Each one decodes actionInfo.data1 as an
 * ItemType, and data2 and data3 as that case's arguments, then sends GameAction messages, changes
 * the selection mode, moves the camera, plays sounds or builds tooltips. update() must run each
 * frame: its first call caches the app, game client and HUD objects and builds the keyboard
 * tables, so every other method depends on that call having happened. After that, whenever the
 * chat input field is inactive, processKeyInput matches the pressed keys against the key-binding
 * list and runs the action stored in keyBindingFunctions at that binding's index.
 */
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

public class MainGameEventHandler : IxretecEventHandler
{
    /// <summary>
    /// Cached from AppMain.gApp on the first update() call and null before it, so every callback
    /// that reads APP needs update() to have run once.
    /// </summary>
    private AppMain APP;
    private IGameClient game;

    /// <summary>
    /// Director and main game screen are also cached on the first update() and read by nearly every
    /// handler below.
    /// </summary>
    private HUDDirector director;
    private MainGameScreen mainGameScreen;
    /// <summary>
    /// Binding types flagged as hold bindings; processKeyInput runs their actions on every frame it
    /// processes, whether or not a binding matched that frame.
    /// </summary>
    private List<KeyBindingType> heldKeyBindings = new List<KeyBindingType>();
    /// <summary>
    /// Indexed by the integer value of a KeyBindingType and sized to keyBindingsNum; entries that
    /// no action was assigned to stay null and are skipped when a binding fires.
    /// </summary>
    private System.Action[] keyBindingFunctions;
    /// <summary>
    /// Maps a binding to the building it starts placing; rebuilt from what the active player can
    /// ever construct whenever that player's HQ type changes.
    /// </summary>
    private Dictionary<KeyBindingType, BuildingType> buildingKeyBindings = new Dictionary<KeyBindingType, BuildingType>(EnumComparer<KeyBindingType>.Instance);
    /// <summary>
    /// Maps a binding to the HQ type it starts founding; filled once from the HQ infos on the first
    /// update.
    /// </summary>
    private Dictionary<KeyBindingType, HQType> hqKeyBindings = new Dictionary<KeyBindingType, HQType>(EnumComparer<KeyBindingType>.Instance);

    /// <summary>
    /// Keys pressed on the previous processed frame; comparing against it lets the binding search
    /// run only when the set of pressed keys changes or a key is released.
    /// </summary>
    private List<UnityEngine.KeyCode> previousPressedKeys = new List<UnityEngine.KeyCode>();
    private ChatControl chatControl;
    private MMainCamera mainCamera;
    /// <summary>
    /// Time of the last HideChat call; ShowChat does nothing until chatRefocusDelay seconds (0.5)
    /// have passed since then.
    /// </summary>
    private float chatLastFocusTime;
    private float chatRefocusDelay = 0.5f;
    /// <summary>
    /// Starts at NONE, so building hotkeys are first built on the frame the active player's HQ type
    /// differs from NONE.
    /// </summary>
    private HQType lastHQ = HQType.NONE;
    /// <summary>
    /// Set back to false only after every cached field and binding table is filled.
    /// </summary>
    private bool firstUpdate = true;

    public MainGameEventHandler()
        : base()
    {
    }

    public void update()
    {
        // One-time setup runs on the first update() call rather than in the constructor, and every
        // handler depends on the fields it fills.
        if (firstUpdate)
        {
            APP = AppMain.gApp;
            game = APP.gameClient();
            director = APP.HUDDirector;
            mainGameScreen = APP.HUDDirector.mainGameScreen;
            InitializeKeyBindings();
            SetHQHotkeys();
            // Must run before the IsChatEnabled check below, which reads chatControl; it also
            // hides the chat so the first frame processes keys.
            InitChatBindings();
            firstUpdate = false;
        }

        // While the chat input field is active, keystrokes belong to the text field, so no key
        // binding or cheat key is processed.
        if (!IsChatEnabled())
        {
            processKeyInput();
        }
    }

    public override void OnClick(GuiActionInfo actionInfo, UnityEngine.RectTransform rect)
    {
        base.OnClick(actionInfo, rect);

        // Set by the TRADE and UPGRADE cases when the action cannot go ahead, so a single error
        // sound plays after the switch.
        bool bPlayError = false;

        PlayerType activePlayer = APP.getActivePlayer();
        IPlayerClient playerClient = game.playerClient(activePlayer);

        // Either Shift key sets this modifier. Several cases read it: the trade amount, the
        // debt-payment sound and request, stock buyout, and the launch flag and sound.
        bool bTransfer100 = (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightShift));
        // Ctrl counts as held if either Control key is down this frame or went down this frame.
        bool bCtrl = (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightControl) || 
                      UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftControl) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightControl));

        // data1 always selects the case; what data2 and data3 hold depends on that case.
        ItemType eItemType = (ItemType)actionInfo.data1;
        switch (eItemType)
        {
            case ItemType.TRADE:
            {
                    ResourceType eResource = (ResourceType)actionInfo.data2;
                    int iAmount = actionInfo.data3;
                    // check for hold shift while buying/selling to trade 100
                    if (bTransfer100)
                    {
                        // Only the sign of data3 survives a modifier, and Shift takes precedence
                        // over Ctrl. For example, data3 = -10 becomes -100 (sell 100) with Shift
                        // and -1 with Ctrl. A zero data3 counts as a sell here because only
                        // positive values are buys.
                        iAmount = iAmount > 0 ? 100 : -100;
                    }
                    else if (bCtrl)
                    {
                        iAmount = iAmount > 0 ? 1 : -1;
                    }

                    ResourceType eTradeResource = (ResourceType)actionInfo.data2;

                    // Reached only with neither modifier held and data3 equal to zero; the error
                    // sound plays and no trade is sent.
                    if (iAmount == 0)
                    {
                        director.GetHUDAudio().playErrorSound();
                    }
                    else
                    {
                        int iCost = 0;
                        bool bFailure = false;
                        // Buying fails when the market's buy cost exceeds the player's money.
                        // Selling prices at most the whole stockpile: selling 100 with 30 in stock
                        // prices 30 units. A sale fails only when the stockpile is empty, yet the
                        // full iAmount is sent.
                        if (iAmount > 0)
                        {
                            iCost = game.marketClient().calculateBuyCost(eResource, iAmount);
                            bFailure = APP.activePlayerClient().getMoney() < iCost;
                        }
                        else
                        {
                            int availableResources = APP.activePlayerClient().getWholeResourceStockpile(eTradeResource, true);
                            iCost = game.marketClient().calculateSellRevenue(eTradeResource, UnityEngine.Mathf.Min(-iAmount, availableResources), 1);
                            bFailure = availableResources <= 0;
                        }

                        // The trade sound plays on both success and failure, with the failure flag
                        // and the computed cost passed along.
                        director.GetHUDAudio().playResourceTraded(eResource, iAmount, iCost, bFailure);

                        bPlayError = bFailure;
                        if (!bFailure)
                        {
                            GameAction.sendTrade(eResource, iAmount);
                        }
                    }
                    break;
                }

            case ItemType.CLAIM:
                {
                    // Enters claim-tile mode only when the player has claims left; otherwise plays
                    // the error sound.
                    SetClaimMode();
                    break;
                }

            case ItemType.CONSTRUCT:
                {
                    mainGameScreen.ClearSelection();
                    // Clears the current selection before entering construct mode for the building
                    // type in data2.
                    mainGameScreen.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.CONSTRUCT_BUILDING, actionInfo.data2);
                    break;
                }

            case ItemType.SCAN_RESOURCE:
                {
                    // The last found tile ID lives on the main game screen and is passed by ref,
                    // so the helper reads and updates it across clicks. The camera moves only when
                    // a tile is returned.
                    ITileClient tileResult = GameHelpers.findNextScanResourceTile((ResourceType)actionInfo.data2, true, ref mainGameScreen.resourceSelectionTileID);
                    if (tileResult != null)
                    {
                        director.GetMainCamera().TargetLookAt = tileResult.getWorldPosition();
                    }
                    break;
                }

            case ItemType.SCAN_GEOTHERMAL:
                {
                    // Same pattern as the resource scan, using the screen's separate geothermal
                    // tile ID.
                    ITileClient tileResult = GameHelpers.findNextScanGeothermalTile(true, ref mainGameScreen.geothermalSelectionTileID);
                    if (tileResult != null)
                    {
                        director.GetMainCamera().TargetLookAt = tileResult.getWorldPosition();
                    }
                    break;
                }

            case ItemType.UPGRADE:
                {
                    IHQClient hqClient = game.hqClient(actionInfo.data2);
                    // A missing HQ for the ID in data2 counts as not upgradable, and bPlayError
                    // then plays the error sound after the switch.
                    bool bCanUpgrade = hqClient != null && hqClient.canUpgrade(true);
                    bPlayError = !bCanUpgrade;
                    if (bCanUpgrade)
                    {
                        GameAction.sendUpgrade(game.hqClient(actionInfo.data2));
                    }
                    break;
                }

            case ItemType.PAY_DEBT:
                {
                    string auditType = null;
                    // The sound depends on whether debt can be paid. The large variant needs Shift
                    // held and canPayDebt(true); the fail sound plays when canPayDebt(false) is
                    // false. The pay request is sent in every case.
                    if (APP.activePlayerClient().canPayDebt(false))
                    {
                        if (bTransfer100 && APP.activePlayerClient().canPayDebt(true))
                        {
                            auditType = "AUDIO_EVENT_PAY_OFF_DEBT_LARGE";
                        }
                        else
                        {
                            auditType = "AUDIO_EVENT_PAY_OFF_DEBT";
                        }
                    }
                    else
                    {
                        auditType = "AUDIO_EVENT_PAY_OFF_FAIL";
                    }

                    if (!string.IsNullOrEmpty(auditType))
                    {
                        director.GetHUDAudio().PlayAudioType(auditType, false);
                    }

                    GameAction.sendPayDebt(bTransfer100);
                    break;
                }

            case ItemType.STOCK:
                {
                    // A positive data3 means buy and otherwise sell, with data2 as the player
                    // whose stock is traded. Buying takes one share while that player has shares
                    // available and Shift is not held; otherwise a buyout is requested.
                    if (actionInfo.data3 > 0)
                    {
                        // Check if we should stock or buyout...
                        if ((APP.gameClient().playerClient((PlayerType)actionInfo.data2).getSharesAvailable() > 0) &&
                            (!bTransfer100))
                        {
                            GameAction.sendStock((PlayerType)actionInfo.data2, 1);
                        }
                        else
                        {
                            GameAction.sendBuyout((PlayerType)actionInfo.data2);
                        }
                    }
                    else
                    {
                        // if we are trying to sell and we own shares
                        if (playerClient.getSharesOwned((PlayerType)actionInfo.data2) > 0)
                            GameAction.sendStock((PlayerType)actionInfo.data2, -1);
                    }
                    break;
                }

            case ItemType.BOUGHT_PLAYER:
                {
                    // data2 holds a tile ID here; the camera is sent to that tile's world
                    // position.
                    director.GetMainCamera().TargetLookAt = AppMain.gApp.gameClient().tileClient(actionInfo.data2).getWorldPosition();
                    break;
                }

            case ItemType.PLAYER_INFO:
                {
                    PlayerType playerType = (PlayerType)actionInfo.data2;
                    // Players without a starting HQ leave the camera where it is.
                    IHQClient playerHQ = GameHelpers.getStartingHQ(playerType);
                    if (playerHQ != null)
                    {
                        ITileClient moveTile = playerHQ.tileClient();
                        director.GetMainCamera().TargetLookAt = moveTile.getWorldPosition();
                    }
                    break;
                }

            case ItemType.PATENT:
                {
                    // The order is sent first, then the order type's enqueue sound plays; research
                    // and espionage below follow the same pattern.
                    GameAction.sendPatent((PatentType)actionInfo.data2);                    
                    director.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.PATENT).meEnqueSound, false);
                    break;
                }

            case ItemType.RESEARCH:
                {
                    GameAction.sendResearch((TechnologyType)actionInfo.data2);                    
                    director.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.RESEARCH).meEnqueSound, false);
                    break;
                }

            case ItemType.ESPIONAGE:
                {
                    GameAction.sendEspionage((EspionageType)actionInfo.data2);                    
                    director.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.ESPIONAGE).meEnqueSound, false);
                    break;
                }

            case ItemType.LAUNCH:
                {
                    // The Shift flag is passed with the launch request and also selects a separate
                    // enqueue sound.
                    GameAction.sendLaunch((ResourceType)actionInfo.data2, bTransfer100);                    
                    if (bTransfer100)
                    {
                        director.GetHUDAudio().PlayAudioType("AUDIO_OFFWORLD_ENQUE_INFINITE", false);
                    }
                    else
                    {
                        director.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.LAUNCH).meEnqueSound, false);
                    }
                    break;
                }

            case ItemType.BLACK_MARKET:
                {
                    BlackMarketType eMarket = (BlackMarketType)actionInfo.data2;
                    InfoBlackMarket market = APP.infos().blackMarket(eMarket);
                    // A sound plays only when canBlackMarket is true, falling back to the
                    // failed-purchase sound when the item info has none. The purchase request and
                    // the sabotage selection mode are sent either way.
                    if (APP.activePlayerClient().canBlackMarket(eMarket, true))
                    {
                        if (market.mePurchaseAudio != AudioTypeT.NONE)
                        {
                            APP.HUDDirector.GetHUDAudio().PlayAudioType(market.mePurchaseAudio, false);
                        }
                        else
                        {
                            APP.HUDDirector.GetHUDAudio().PlayAudioType("AUDIO_EVENT_BLACK_MARKET_FAIL_PURCHASE", false);
                        }
                    }
                    GameAction.sendBlackMarketPurchase(eMarket);
                    // Enters sabotage mode with the item's own sabotage type rather than a value
                    // from actionInfo.
                    APP.HUDDirector.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.DO_SABOTAGE, (int)market.meSabotage);
                    break;
                }

            case ItemType.SABOTAGE:
                {
                    APP.HUDDirector.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.DO_SABOTAGE, actionInfo.data2);
                    break;
                }

            case ItemType.TAB:
                {
                    // data2 is cast to a HUD tab, and that tab is toggled.
                    mainGameScreen.tabControls.ToggleTab((HUDTabWidget.HUDTab)actionInfo.data2);
                    break;
                }

            case ItemType.SPEED_UP:
                {
                    // In replay playback the replay speed changes. Otherwise the server speed
                    // changes only when the app allows it, and the click does nothing if it does
                    // not. Slow-down and pause below follow the same rule.
                    if (APP.IsPlayback)
                    {
                        ReplayFile.ChangeReplaySpeed(1);
                    }
                    else if(APP.canChangeSpeed())
                    {
                        APP.gameServer().changeGameSpeed(1);
                    }
                    break;
                }
            case ItemType.SLOW_DOWN:
                {
                    if (APP.IsPlayback)
                    {
                        ReplayFile.ChangeReplaySpeed(-1);
                    }
                    else if (APP.canChangeSpeed())
                    {
                        APP.gameServer().changeGameSpeed(-1);
                    }
                    break;
                }
            case ItemType.TOGGLE_PAUSE:
                {
                    if (APP.IsPlayback)
                    {
                        ReplayFile.TogglePaused();
                    }
                    else if (APP.canChangeSpeed())
                    {
                        APP.gameServer().togglePaused();
                    }
                    break;
                }


            case ItemType.AUCTION_BID:
                TryToBidOnAuction();
                break;

            case ItemType.AUCTION_MINIMIZE:
                {
                    // Flips the flag, so each click alternates between minimized and expanded.
                    APP.HUDDirector.GetMainGameScreen().minimizeAuction = !APP.HUDDirector.GetMainGameScreen().minimizeAuction;
                    break;
                }
            case ItemType.VIEW_TILE:
                director.GetMainCamera().TargetLookAt = AppMain.gApp.gameClient().tileClient(actionInfo.data2).getWorldPosition();
                break;
            case ItemType.MENU:
                APP.HUDDirector.PushScreen(ScreenType.GAME_MENU);
                break;
        }

        // Plays once, after any case that flagged a failure.
        if (bPlayError)
        {
            director.GetHUDAudio().playErrorSound();
        }
    }

    public override void OnRightClick(GuiActionInfo actionInfo, UnityEngine.RectTransform rect)
    {
        base.OnRightClick(actionInfo, rect);

        // Any right click clears the selection except one that cancels a queued order.
        bool bClearSelection = true;

        ItemType eItemType = (ItemType)actionInfo.data1;
        switch (eItemType)
        {
            case ItemType.ORDER:
                {
                    OrderType orderType = (OrderType)actionInfo.data2;
                    // data2 is the order type and data3 is passed through with it to the cancel
                    // request; the dequeue sound comes from the order info.
                    GameAction.sendCancelOrder((OrderType)actionInfo.data2, actionInfo.data3);
                    bClearSelection = false;

                    director.GetHUDAudio().PlayAudioType(APP.infos().order(orderType).meDequeSound, false);
                    break;
                }
        }

        if (bClearSelection)
        {
            mainGameScreen.ClearSelection();
        }
    }

    public override void OnDisabledClick(GuiActionInfo actionInfo, UnityEngine.RectTransform rect)
    {
        base.OnDisabledClick(actionInfo, rect);

        // A click on a disabled control only gives error feedback.
        director.GetHUDAudio().playErrorSound();
    }

    public override void OnToggleChange(GuiActionInfo actionInfo, UnityEngine.RectTransform rect, bool newValue)
    {
        base.OnToggleChange(actionInfo, rect, newValue);

        ItemType eItemType = (ItemType)actionInfo.data1;
        switch (eItemType)
        {
            case ItemType.FOUND:
                {
                    // Switching on enters found-HQ mode for the HQ type in data2. Switching off
                    // clears the mode only when the HQ being placed is that same type, so another
                    // HQ's placement survives.
                    if (newValue)
                    {
                        mainGameScreen.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.FOUND_HQ, actionInfo.data2);
                    }
                    else
                    {
                        var hqType = mainGameScreen.GetSelectionManager().getFoundHQ();
                        if ((int)hqType == actionInfo.data2)
                        {
                            mainGameScreen.GetSelectionManager().ClearSelectionMode();
                        }
                    }
                    break;
                }
        }
    }

    public override void OnHover(GuiActionInfo actionInfo, UnityEngine.RectTransform rect)
    {
        base.OnHover(actionInfo, rect);

        // The base handler is still called before the null check.
        if (null == actionInfo)
            return;
        
        // Fetched fresh here and shadows the cached field.
        IGameClient game = APP.gameClient();

        ItemType eItemType = (ItemType)actionInfo.data1;
        switch (eItemType)
        {            
            case ItemType.UPGRADE:
                HUDTooltipBuilder.Upgrade(rect, actionInfo.data2);
                break;

            case ItemType.CONSTRUCT:                
                HUDTooltipBuilder.Construct(rect, (BuildingType)actionInfo.data2);
                break;

            case ItemType.ESPIONAGE:                
                HUDTooltipBuilder.Espionage(rect, (EspionageType)actionInfo.data2);
                break;

            case ItemType.RESEARCH:
                HUDTooltipBuilder.Research(rect, (TechnologyType)actionInfo.data2);
                break;

            case ItemType.PATENT:
                HUDTooltipBuilder.Patent(rect, (PatentType)actionInfo.data2);
                break;

            case ItemType.LAUNCH:                
                HUDTooltipBuilder.Launch(rect, (ResourceType)actionInfo.data2);
                break;

            case ItemType.ORDER:                
                HUDTooltipBuilder.Order(rect, (OrderType)actionInfo.data2, actionInfo.data3);
                break;

            case ItemType.STOCK:
                {
                    PlayerType stockPlayer = (PlayerType)actionInfo.data2;
                    if (actionInfo.data3 > 0)
                    {                        
                        HUDTooltipBuilder.BuyStock(rect, stockPlayer);
                    }
                    else
                    {                        
                        HUDTooltipBuilder.SellStock(rect, stockPlayer);
                    }

                    break;
                }


            case ItemType.STOCK_LINE:
                {                    
                    HUDTooltipBuilder.StockLine(rect, (PlayerType)actionInfo.data2);
                    break;
                }

            case ItemType.PLAYER_INFO:
                {                    
                    HUDTooltipBuilder.PlayerInfo(rect, (PlayerType)actionInfo.data2);
                    break;
                }

            case ItemType.BLACK_MARKET:
                {                    
                    HUDTooltipBuilder.BlackMarketItem(rect, (BlackMarketType)actionInfo.data2);
                    break;
                }

            case ItemType.AUCTION_MINIMIZE:
                {                    
                    HUDTooltipBuilder.AuctionMinimized(rect);
                    break;
                }

            case ItemType.AUCTION_UPCOMING:
                {                    
                    HUDTooltipBuilder.UpcomingAuction(rect);
                    break;
                }
            case ItemType.RESOURCE_BUILDING_FLYOUT:
                {
                    // Hovering this item opens the flyout on the resource row for data2 instead of
                    // building a tooltip.
                    mainGameScreen.resourcePanel.GetResourceRow((ResourceType)actionInfo.data2).ShowFlyout();
                    break;
                }
            case ItemType.SPEED_UP:
                {
                    string title = TEXT("TEXT_HUDINFO_SPEED_UP_TITLE");
                    // The top speed index is gameSpeedsNum - 1; with five speeds, speed index 4
                    // shows the cannot-speed-up text.
                    string description = (int)game.getGameSpeed() == (int)APP.infos().gameSpeedsNum() - 1 ? 
                                                                            TEXT("TEXT_HUDINFO_CANT_SPEED_UP_DESCRIPTION") : 
                                                                            TEXT("TEXT_HUDINFO_SPEED_UP_DESCRIPTION");
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(title, description));
                    break;
                }

            case ItemType.TOGGLE_PAUSE:
                {
                    string title = game.isPaused() ? TEXT("TEXT_HUDINFO_RESUME_GAME_TITLE") : TEXT("TEXT_HUDINFO_PAUSE_GAME_TITLE");
                    string description = game.isPaused() ? TEXT("TEXT_HUDINFO_RESUME_GAME_DESCRIPTION") : TEXT("TEXT_HUDINFO_PAUSE_GAME_DESCRIPTION");
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(title, description));
                    break;
                }

            case ItemType.SLOW_DOWN:
                {
                    string title = TEXT("TEXT_HUDINFO_SLOW_DOWN_TITLE");
                    // Speed index 0 is the slowest, so it shows the cannot-slow-down text.
                    string description = (int)game.getGameSpeed() == 0 ?  TEXT("TEXT_HUDINFO_CANT_SLOW_DOWN_DESCRIPTION") : TEXT("TEXT_HUDINFO_SLOW_DOWN_DESCRIPTION");
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(title, description));
                    break;
                }

            case ItemType.TIME_DISPLAY:
                {
                    // The title maps the hour index through the hour info's value. The description
                    // shows getDays() + 1, so day index 0 reads as day 1.
                    string title = GuiUtils.FormatTimeHoursMinutes(APP.infos().hour(game.getHour()).miValue, game.getMinutes());
                    string description = TEXT("TEXT_HUDINFO_TIME_DESCRIPTION", game.getHour().ToString().ToText(), game.getMinutes().ToText(), (game.getDays() + 1).ToText(), game.isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS).ToText(), 7.ToText());                    
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(title, description));
                    break;
                }

            case ItemType.SPEED_DISPLAY:
                {
                    // While paused, the paused text replaces the current speed's name.
                    string title = game.isPaused() ? TEXT("TEXT_HUDINFO_PAUSED") : TEXT(APP.infos().gameSpeed(game.getGameSpeed()).meName);
                    string description = game.isPaused() ? TEXT("TEXT_HUDINFO_PAUSED_DESCRIPTION") : TEXT("TEXT_HUDINFO_CURRENT_SPEED_DESCRIPTION");                    
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(title, description));
                    break;
                }
            case ItemType.MENU:
                {
                    string title = TEXT("TEXT_HUDINFO_MENU_TITLE");
                    string description = TEXT("TEXT_HUDINFO_MENU_DESCRIPTION");
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(title, description));
                    break;
                }
        }
    }

    void processKeyInput()
    {
        // Looks up the active player on every call, so switching the active player also switches
        // whose HQ drives the building hotkeys.
        IPlayerClient playerClient = game.playerClient(APP.getActivePlayer());

        // The buildings a player can ever construct depend on its HQ, so the building binding
        // table is rebuilt whenever the HQ type changes.
        if (playerClient.getHQ() != lastHQ)
        {
            SetBuildingHotkeys(playerClient);
            lastHQ = playerClient.getHQ();
        }

        InfoKeyBinding selectedBinding = null;

        if (APP.KeyBindingManager.PressedKeys.Count > 0)
        {
            // The search runs on a key release, a change in how many keys are pressed, or a
            // pressed key missing from last frame's list. Holding the same keys across frames
            // fires a binding only once.
            if (APP.KeyBindingManager.KeyUp || APP.KeyBindingManager.PressedKeys.Count != previousPressedKeys.Count ||
                 !APP.KeyBindingManager.PressedKeys.All(key => previousPressedKeys.Contains(key)))
            {
                // Bindings are tried in type order, and the first match wins; the check at the top
                // of the loop stops the search once one is found.
                for (KeyBindingType i = 0; i < APP.KeyBindingManager.keyBindingsNum(); ++i)
                {
                    if (selectedBinding != null)
                        break;

                    InfoKeyBinding info = APP.KeyBindingManager.KeyBinding(i);
                    InfoKeyBindingClass classInfo = APP.infos().keyBindingClass(info.meClass);
                    // If this binding has a game phase set and we aren't in the specified phase
                    if (classInfo.mePhase != GamePhaseType.NONE && classInfo.mePhase != mainGameScreen.GetGamePhase())
                        continue;

                    // A binding can list several alternative key combinations. A combination is
                    // tried only when its size equals the number of pressed keys, so Shift+B never
                    // matches a binding for B alone.
                    for (int j = 0; j < info.mcKeyCodes.Count; j++)
                    {
                        if (info.mcKeyCodes[j].Count != APP.KeyBindingManager.PressedKeys.Count)
                            continue;

                        System.Func<UnityEngine.KeyCode, bool> keyCheck = null;
                        // Combinations of two or more keys are checked as held. A single key is
                        // checked on release when the binding is marked for key-up, and on press
                        // otherwise.
                        if (info.mcKeyCodes[j].Count > 1)
                        {
                            keyCheck = UnityEngine.Input.GetKey;
                        }
                        else if (info.mbOnKeyUp)
                        {
                            keyCheck = UnityEngine.Input.GetKeyUp;
                        }
                        else
                        {
                            keyCheck = UnityEngine.Input.GetKeyDown;
                        }

                        // Every key in the combination must be a real key and pass the chosen
                        // check; the first combination that passes selects the binding.
                        if (info.mcKeyCodes[j].All(key => key != UnityEngine.KeyCode.None && MKeyBindingManager.CheckKeyPressed(key, keyCheck)))
                        {
                            selectedBinding = info;
                            break;
                        }
                    }
                }
            }
        }

        // The snapshot is taken after the search, so the next frame compares against the keys
        // pressed this frame.
        previousPressedKeys = APP.KeyBindingManager.PressedKeys.DeepClone();

        // Bindings with no assigned action are matched but do nothing.
        if (selectedBinding != null && keyBindingFunctions[selectedBinding.miType] != null)
        {
            keyBindingFunctions[selectedBinding.miType]();
        }

        // Hold bindings run every processed frame, independent of the match above; NONE and
        // unassigned entries are filtered out first.
        heldKeyBindings.Where(eBinding => eBinding != KeyBindingType.NONE && keyBindingFunctions[(int)eBinding] != null).ForEach(eBinding => keyBindingFunctions[(int)eBinding]());

        if (Version.IsInternalBuild && APP.isMultiplayer() && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Slash))
        {
            GameAction.sendToggleCheating();
        }

        // Observers in multiplayer, and replay playback, only get player switching. Multiplayer
        // players get cheat keys when the game has cheating on, and single player always calls
        // processCheatKeys, which returns at once outside internal builds.
        if (APP.isMultiplayer())
        {
            if (APP.IsObserver)
            {
                processSwitchPlayerKeys();
            }
            else if (game.isCheating())
            {
                processCheatKeys();
            }
        }
        else if (APP.IsPlayback)
        {
            processSwitchPlayerKeys();
        }
        else
        {
            processCheatKeys();
        }
    }

    private void InitializeKeyBindings()
    {
        // One slot per key binding type; slots left unassigned stay null.
        keyBindingFunctions = new System.Action[(int)APP.infos().keyBindingsNum()];

        // Each global binding may be NONE, and AssignKeyboundAction skips those, so only
        // configured bindings get an action.
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_SHOW_CHAT_SCREEN, () => ShowChat());
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_TOGGLE_MUTE, () => MAudioManager.IsMuted = !MAudioManager.IsMuted);
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_CLAIM_MODE, () => SetClaimMode());
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_SELL_ALL_RESOURCES, () => GameAction.sendSellAllResources());
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_TOGGLE_OFF_EVERYTHING, () => GameAction.sendToggleOffEverything());
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_DELETE_BUILDING, () => DeleteBuilding(false));
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_DELETE_ALL_BUILDING, () => DeleteBuilding(true));
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_BID_AUCTION, () => TryToBidOnAuction());
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_CANCEL_SELECTION, () => mainGameScreen.CancelSelection());
        // The hide-buildings action sets the hidden state to whether its own binding is pressed
        // right now, so each call brings the buildings in line with the key.
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_HIDE_BUILDINGS, () => APP.GameRenderer.SetBuildingsHidden(BuildingHiddenBits.USER, 
                                                                                    APP.KeyBindingManager.CheckKeyBindingPressed(APP.infos().Globals.KEYBINDING_HIDE_BUILDINGS)));

        foreach(InfoKeyBinding keyBinding in APP.KeyBindingManager.KeyBindings)
        {
            // Copied into a local so each lambda below captures its own binding type.
            KeyBindingType keyBindingType = keyBinding.meType;

            // Class-based HQ and building actions are assigned after the global ones, so they
            // replace any global action stored at the same index.
            if (keyBinding.meClass == APP.infos().Globals.KEYBINDCLASS_BUILD_HQ)
            {
                keyBindingFunctions[(int)keyBindingType] = () => SetHQFromBinding(keyBindingType);
            }

            if (keyBinding.meClass == APP.infos().Globals.KEYBINDCLASS_BUILD_BUILDING)
            {
                keyBindingFunctions[(int)keyBindingType] = () => SetBuildingFromBinding(keyBindingType);
            }

            // Hold bindings are listed here and run every frame by processKeyInput.
            if (keyBinding.mbOnKeyHold)
            {
                heldKeyBindings.Add(keyBindingType);
            }
        }
    }

    private void AssignKeyboundAction(KeyBindingType bindingType, System.Action boundAction)
    {
        // Guards the array against the NONE value of an unset global binding.
        if (bindingType != KeyBindingType.NONE)
        {
            keyBindingFunctions[(int)bindingType] = boundAction;
        }
    }

    private void SetHQHotkeys()
    {
        // When two HQs share a binding, the later HQ type in the loop wins.
        hqKeyBindings.Clear();
        for (HQType i = 0; i < APP.infos().HQsNum(); ++i)
        {
            InfoHQ hqInfo = APP.infos().HQ(i);
            if (hqInfo.meKeyBinding != KeyBindingType.NONE)
            {
                hqKeyBindings[hqInfo.meKeyBinding] = i;
            }
        }
    }

    private void SetBuildingHotkeys(IPlayerClient player)
    {
        buildingKeyBindings.Clear();

        for (BuildingType i = 0; i < APP.infos().buildingsNum(); ++i)
        {
            // Buildings the player can never construct get no hotkey. Among buildings that share a
            // binding, the later type wins.
            if (!player.canEverConstruct(i, false)) continue;

            InfoBuilding buildingInfo = APP.infos().building(i);
            if (buildingInfo.meKeyBinding != KeyBindingType.NONE)
            {
                buildingKeyBindings[buildingInfo.meKeyBinding] = i;
            }
        }
    }

    private void SetHQFromBinding(KeyBindingType eKeyBinding)
    {
        // HQ hotkeys act only before the active player has founded an HQ; unknown bindings are
        // ignored.
        if (APP.activePlayerClient().getHQ() == HQType.NONE && hqKeyBindings.ContainsKey(eKeyBinding))
        {
            mainGameScreen.GetSelectionManager().ClearSelectionMode();
            mainGameScreen.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.FOUND_HQ, (int)hqKeyBindings[eKeyBinding]);
        }
    }

    private void SetBuildingFromBinding(KeyBindingType eKeyBinding)
    {
        IPlayerClient playerClient = AppMain.gApp.gameClient().playerClient(APP.getActivePlayer());
        // Building hotkeys act only after an HQ exists, and only for bindings in the current
        // table.
        if (playerClient.getHQ() != HQType.NONE && buildingKeyBindings.ContainsKey(eKeyBinding))
        {
            BuildingType buildingType = buildingKeyBindings[eKeyBinding];
            // A second canEverConstruct check, with true as the flag, runs at the moment of the
            // key press, on top of the one made when the table was built.
            if (playerClient.canEverConstruct(buildingType, true))
            {
                mainGameScreen.GetSelectionManager().ClearSelectionMode();
                mainGameScreen.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.CONSTRUCT_BUILDING, (int)buildingKeyBindings[eKeyBinding]);
            }
        }
    }

    #region cheat keys (debug only)
    void processSwitchPlayerKeys()
    {
        // Switch player keys
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha1))
        {
            // Number keys 1 through 8 select player indices 0 through 7. If several are pressed in
            // one frame, the highest wins because it is set last.
            mainGameScreen.SetActivePlayer(0);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha2))
        {
            mainGameScreen.SetActivePlayer(1);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha3))
        {
            mainGameScreen.SetActivePlayer(2);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha4))
        {
            mainGameScreen.SetActivePlayer(3);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha5))
        {
            mainGameScreen.SetActivePlayer(4);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha6))
        {
            mainGameScreen.SetActivePlayer(5);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha7))
        {
            mainGameScreen.SetActivePlayer(6);
        }
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha8))
        {
            mainGameScreen.SetActivePlayer(7);
        }
    }

    void processCheatKeys()
    {
        // Every shortcut below runs only in internal builds.
        if (!Version.IsInternalBuild) return;

        // Play cheat sound
        bool bPlayCheatSound = false;

        // Shortcut keys
        bool bShift = (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftShift) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightShift));
        bool bCtrl = (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightControl));

        // F11 = SaveGame
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F11) && Version.IsInternalBuild)
        {
            AppMain.gApp.SaveGame();
        }

        // F5 = LoadGame
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F5) && Version.IsInternalBuild)
        {
            AppMain.gApp.LoadGame();
        }

        // ] = add money for active player
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.RightBracket))
        {
            // Adds 10000 money to the active player on the server; with Shift held, the game is
            // also rebuilt from the client state.
            APP.gameServer().playerServer(APP.getActivePlayer()).changeMoney(10000);
            bPlayCheatSound = true;
            if (bShift)
            {
                AppMain.gApp.RebuildGameFromClient();
            }
        }

        // [ = remove money for active player
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftBracket))
        {
            // Subtracting the current balance leaves the active player's money at zero.
            APP.gameServer().playerServer(APP.getActivePlayer()).changeMoney(-APP.gameServer().playerServer(APP.getActivePlayer()).getMoney());
            bPlayCheatSound = true;
        }

        // \ = remove all stockpile for active player
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Backslash))
        {
            // Sets every resource stockpile of the active player to zero.
            for (ResourceType i = 0; i < APP.infos().resourcesNum(); ++i)
            {
                APP.gameServer().playerServer(APP.getActivePlayer()).setResourceStockpile(i, 0);
            }
            bPlayCheatSound = true;
        }

        // Comma key - Start auction
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Comma))
        {
            // Starts an auction with NONE as the type and -1 as the second argument.
            APP.gameServer().startAuction(AuctionType.NONE, -1);
            bPlayCheatSound = true;
        }

        // The player-switch keys also work whenever cheat keys are processed.
        processSwitchPlayerKeys();

        // Shift-S = gain many scans...
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.S) && bShift)
        {
            // Sets the active player's scan count to 1000.
            APP.gameServer().playerServer(APP.getActivePlayer()).setScans(1000);
            bPlayCheatSound = true;
        }

        // Shift-M = reveal the whole map for the active player
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.M) && bShift)
        {
            PlayerType activePlayerType = APP.getActivePlayer();
            // Makes every tile visible to the active player.
            foreach (ITileServer tileServer in APP.gameServer().tileServerAll())
            {
                tileServer.setVisibility(activePlayerType, VisibilityType.VISIBLE, false);
            }
            bPlayCheatSound = true;
        }

        // Shift-B = new black market
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.B) && bShift)
        {
            // Sets the player's black market timer to zero.
            APP.gameServer().playerServer(APP.getActivePlayer()).setBlackMarketTime(0);
            bPlayCheatSound = true;
        }

        // Shift-A = finish any auction
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A) && bShift)
        {
            // Runs server updates in a loop until no auction remains, all inside this single
            // frame.
            while (APP.gameServer().isAuction())
            {
                APP.gameServer().doUpdate();
            }
            bPlayCheatSound = true;
        }

        // Shift-F = Finish all construction
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F) && bShift)
        {
            IPlayerServer playerServer = APP.gameServer().playerServer(APP.getActivePlayer());

            // Jump through weird hoops to avoid finish triggering list-modification:
            List<int> constructionIDs = new List<int>();
            foreach (int id in playerServer.getConstructionList())
            {
                constructionIDs.Add(id);
            }

            foreach (int id in constructionIDs)
            {
                IConstructionServer construction = APP.gameServer().constructionServer(id);
                ITileServer tileServer = construction.tileServer();

                // Unowned tiles under a construction are claimed first, then damage is reset and
                // construction is finished.
                if (tileServer.getOwner() == PlayerType.NONE)
                {
                    playerServer.finishClaim(tileServer);
                }
                bPlayCheatSound = true;

                construction.setDamage(0);
                construction.finishConstruction();
            }
        }

        // Shift-Q = Max upgrade...
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Q) && bShift)
        {
            IHQClient startingHQ = GameHelpers.getStartingHQ(APP.getActivePlayer());
            // The server HQ is found through the client HQ's ID. The player then gets 10,000,000
            // money so that upgrading can repeat while the HQ still allows it.
            IHQServer playerHQ = APP.gameServer().hqServer(startingHQ.getID());
            APP.gameServer().playerServer(APP.getActivePlayer()).changeMoney(10000000);
            while (playerHQ.canUpgrade(true))
            {
                playerHQ.upgrade();
                bPlayCheatSound = true;
            }
            // Player also gets 1000 of every resource
            foreach(InfoResource res in APP.infos().resources())
            {
                APP.gameServer().playerServer(APP.getActivePlayer()).changeWholeResourceStockpile(res.meType, 1000, false);
            }
        }

        // Shift-U = more sabotages...
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.U) && bShift)
        {
            // Adds 10 of every sabotage type to the active player.
            for (SabotageType i = 0; i < APP.infos().sabotagesNum(); ++i)
            {
                APP.gameServer().playerServer(APP.getActivePlayer()).changeSabotageCount(i, 10);
            }
            bPlayCheatSound = true;
        }

        // Win/Lose keys...
        if (bCtrl && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.W))
        {
            // Without Shift the active player is used, so the check below always passes. With
            // Shift, another living player must exist. Either way the active team is made the
            // winner.
            PlayerType opponentPlayer = APP.getActivePlayer();
            if (bShift)
            {
                opponentPlayer = PlayerType.NONE;
                foreach (IPlayerClient opponentClient in APP.gameClient().getPlayerClientAliveAll())
                {
                    if (opponentClient.getPlayer() != APP.getActivePlayer())
                    {
                        opponentPlayer = opponentClient.getPlayer();
                        break;
                    }
                }
            }

            if (opponentPlayer != PlayerType.NONE)
            {
                APP.gameServer().makeWinningTeam(APP.getActiveTeam());
                bPlayCheatSound = true;
            }
        }

        // Event games...
        if (bShift && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.E))
        {
            EventGameType eEventGame = EventGameType.NONE;
            // Searches event game infos by type name and triggers the first match with 100 as the
            // second argument; nothing happens when none matches.
            for (EventGameType i = 0; i < APP.infos().eventGamesNum(); ++i)
            {
                if (APP.infos().eventGame(i).mzType == "EVENTGAME_MARSQUAKE")
                {
                    eEventGame = i;
                    break;
                }
            }
            if (eEventGame != EventGameType.NONE)
            {
                APP.gameServer().triggerEventGame(eEventGame, 100);
                bPlayCheatSound = true;
            }
        }

        // Audio
        if (bPlayCheatSound)
        {
            // One cheat sound plays per frame, however many cheats fired.
            director.GetHUDAudio().playCheatSound();
        }
    }
    #endregion

    void DeleteBuilding(bool bAll)
    {
        IPlayerClient playerClient = AppMain.gApp.gameClient().playerClient(APP.getActivePlayer());

        // If there is a selection...
        ITileClient tile = director.mainGameScreen.GetSelectedTile();
        // Priority order for the selected tile: the player's own building, then the player's own
        // construction, then a pending claim, then a pending construct order. Only the first that
        // applies is acted on.
        if (tile != null)
        {
            IBuildingClient building = director.mainGameScreen.GetSelectedBuilding();
            IConstructionClient construction = director.mainGameScreen.GetSelectedConstruction();

            if ((building != null) && (building.getOwner() == APP.getActivePlayer()))
            {
                // bAll scraps every building of the selected building's type rather than just the
                // selected one.
                if (bAll)
                {
                    scrapAllBuildingsOfType(building);
                }
                else
                {
                    scrapBuilding(building);
                }
            }
            else if ((construction != null) && (construction.getOwner() == APP.getActivePlayer()))
            {
                GameAction.sendAbandon(construction);
            }
            else if (playerClient.canCancelClaim(tile))
            {
                GameAction.sendCancelClaim(tile);
            }
            else if (playerClient.canCancelConstruct(tile))
            {
                GameAction.sendCancelConstruct(tile);
            }
        }
    }

    void scrapBuilding(IBuildingClient building)
    {
        // The sound depends on whether the player's scrap recycles; the scrap request is sent
        // after it.
        director.GetHUDAudio().playBuildingScrap(AppMain.gApp.activePlayerClient().isRecycleScrap());
        GameAction.sendScrap(building);
    }

    void scrapAllBuildingsOfType(IBuildingClient building)
    {
        director.GetHUDAudio().playBuildingScrapAllOfType(AppMain.gApp.activePlayerClient().isRecycleScrap());
        GameAction.sendScrapAll(building);
    }

    void TryToBidOnAuction()
    {
        // Bids the current auction bid value, and does nothing outside an auction.
        if (AppMain.gApp.gameClient().isAuction())
        {
            GameAction.sendAuctionBid(AppMain.gApp.gameClient().getAuctionBid());
        }
    }

    void SetClaimMode()
    {
        IPlayerClient playerClient = AppMain.gApp.gameClient().playerClient(APP.getActivePlayer());
        // Claim mode needs at least one claim left; the selection is cleared before entering it,
        // and -1 is passed as the mode argument.
        if (playerClient.getClaims() > 0)
        {
            mainGameScreen.ClearSelection();
            mainGameScreen.GetSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.CLAIM_TILE, -1);
        }
        else
        {
            director.GetHUDAudio().playErrorSound();
        }
    }

    void InitChatBindings()
    {
        chatControl = mainGameScreen.chatControl;
        mainCamera = UnityEngine.Camera.main.GetComponent<MMainCamera>();
        // Chat text is submitted through the field's end-edit event, and HideChat then starts the
        // game with chat closed and the refocus timer set.
        chatControl.inputMessageField.onEndEdit.AddListener(SendChatMessage);
        HideChat();
    }

    bool IsChatEnabled()
    {
        // The active state of the input field doubles as the chat-open flag that gates key
        // processing.
        return chatControl.inputMessageField.gameObject.activeSelf;
    }

    void ShowChat()
    {
        // Opens chat only when chatRefocusDelay has passed since the last HideChat.
        if (UnityEngine.Time.time >= chatLastFocusTime + chatRefocusDelay)
        {
            chatControl.inputMessageField.gameObject.SetActive(true);
            chatControl.inputMessageField.interactable = true;
            chatControl.inputBlocker.enabled = true;
            // Camera input stays disabled while chat is open, and the field is selected and sent a
            // synthetic pointer click.
            mainCamera.isInputDisabled = true;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(chatControl.inputMessageField.gameObject);
            chatControl.inputMessageField.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        }
    }

    void HideChat()
    {
        // Records the close time, clears the UI selection and field text, and re-enables camera
        // input.
        chatLastFocusTime = UnityEngine.Time.time;
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        chatControl.inputMessageField.gameObject.SetActive(false);
        chatControl.inputMessageField.interactable = false;
        chatControl.inputMessageField.text = string.Empty;
        chatControl.inputBlocker.enabled = false;
        mainCamera.isInputDisabled = false;
    }

    void SendChatMessage(string message)
    {
        // Empty text is not sent, nor is text whose edit ended with a left mouse press in the same
        // frame. Chat is hidden in every case.
        if (!string.IsNullOrEmpty(message) && !UnityEngine.Input.GetMouseButtonDown(0))
        {
            // The sender is the player index that the network connection data assigns to this
            // machine's ID, not the active player.
            PlayerType player = (PlayerType)AppMain.gApp.NetworkP2P.ConnectionData.FindPlayerIndex(AppMain.gApp.NetworkP2P.GetMyID());
            MNetwork.SendChatMessage(player, message);
            director.GetHUDAudio().PlayChatSound(AppMain.gApp.getActivePlayer());

            IPlayerClient playerClient = AppMain.gApp.gameClient().playerClient(player);
            UnityEngine.Color playerColor = AppMain.gApp.playerColors().GetIconColor(playerClient.getColorType());
            string playerName = playerClient.getNameText().Evaluate(TextManager.CurrentLanguage, 0);
            // The message is added to the local chat log with the sender's name in their icon
            // color and the text in white.
            string visualMessage = TEXT("TEXT_LOBBYSCREEN_PLAYER_CHAT_FORMAT", playerName.BuildColorText(playerColor).ToText(),
                                        message.BuildColorText(UnityEngine.Color.white).ToText());
            chatControl.AddMessage(null, visualMessage);
        }

        HideChat();
    }
}
