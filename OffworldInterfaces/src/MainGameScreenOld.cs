/*
 * Turns keyboard and HUD clicks on the main in-game screen into game actions, camera moves,
 * selection changes and audio cues, with debug cheats on internal builds. The constructor fills an
 * action table indexed by key binding type. processKeyInput first rebuilds the building hotkey map
 * and game phase whenever the active player's HQ changes. It then matches the pressed keys against
 * the configured bindings and runs the first match plus every hold binding. Many bound actions
 * call processButtonClick with a synthetic item type, so keys and HUD clicks share one dispatch.
 * State carried between calls is the previous pressed key set, the last seen HQ type and the
 * current game phase.
 */
using OffworldInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainGameScreenOld : BaseGameScreenOld
{
    /// <summary>
    /// Identifiers for popups this screen opens; WELCOME is passed as the id of the PopupGameScreen
    /// pushed by the Ctrl+Enter debug key.
    /// </summary>
    public enum Popups
    {
        WELCOME
    }

    #region GENERAL

    /// <summary>
    /// Action to run for each key binding, indexed by the binding type's integer value; entries
    /// stay null for bindings with no action, and callers check for null before invoking.
    /// </summary>
    private System.Action[] keyBindingFunctions;

    /// <summary>
    /// HQ type of the active player seen on the last processKeyInput call; a change triggers the
    /// phase and building hotkey refresh. It starts at NONE, so a player with no HQ causes no
    /// refresh until one is founded.
    /// </summary>
    private HQType lastHQType = HQType.NONE;
    /// <summary>
    /// Bindings marked to act while held; their actions run on every processKeyInput call, whether
    /// or not a key combination matched.
    /// </summary>
    private List<KeyBindingType> heldKeyBindings = new List<KeyBindingType>();
    /// <summary>
    /// Maps a binding to the building it selects; rebuilt from the player's constructible buildings
    /// each time the HQ changes, so it is empty until the player has an HQ.
    /// </summary>
    private Dictionary<KeyBindingType, BuildingType> buildingKeyBindings =
        new Dictionary<KeyBindingType, BuildingType>(EnumComparer<KeyBindingType>.Instance);
    /// <summary>
    /// Maps a binding to the HQ type it selects before founding; filled once in the constructor
    /// from the HQ infos.
    /// </summary>
    private Dictionary<KeyBindingType, HQType> hqKeyBindings =
        new Dictionary<KeyBindingType, HQType>(EnumComparer<KeyBindingType>.Instance);
    /// <summary>
    /// Pressed key set from the previous call, used to run binding matching only when the set of
    /// held keys changes.
    /// </summary>
    private List<KeyCode> previousPressedKeys = new List<KeyCode>();

    /// <summary>
    /// Phase used to filter bindings by their class: SCAN until the player has an HQ, FOUNDED
    /// afterwards.
    /// </summary>
    private GamePhaseType currentGamePhase = GamePhaseType.NONE;

    /// <summary>
    /// Bindings are built before the phase is set; neither depends on the other, but both must
    /// exist before the first processKeyInput call reads them.
    /// </summary>
    public MainGameScreenOld(HUDListener listener)
        : base(listener, ScreenType.MAIN, false)
    {
        InitializeKeyBindings();
        SetHQHotkeys();
        UpdateGamePhase();
    }

    /// <summary>
    /// Stores an action for a binding type, doing nothing for NONE so an unset global binding never
    /// becomes an array index.
    /// </summary>
    private void AssignKeyboundAction(KeyBindingType bindingType, System.Action boundAction)
    {
        if (bindingType != KeyBindingType.NONE)
        {
            keyBindingFunctions[(int) bindingType] = boundAction;
        }
    }

    /// <summary>
    /// Builds the action table: fixed global bindings first, then one closure per HQ or building
    /// class binding, while also collecting the hold bindings.
    /// </summary>
    private void InitializeKeyBindings()
    {
        // Sized to the number of binding types so any binding's integer value is a valid index.
        keyBindingFunctions = new System.Action[(int) APP.infos().keyBindingsNum()];
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_TOGGLE_MUTE, () => { MAudioManager.IsMuted = !MAudioManager.IsMuted; });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_CLAIM_MODE, () => { SetClaimMode(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_SELL_ALL_RESOURCES, () => { processButtonClick((int) ItemType.SELL_ALL_RESOURCES, 0, 0); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_TOGGLE_OFF_EVERYTHING, () => { processButtonClick((int) ItemType.TOGGLE_OFF_EVERYTHING, 0, 0); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_DELETE_BUILDING, () => { DeleteBuilding(false); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_DELETE_ALL_BUILDING, () => { DeleteBuilding(true); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_BID_AUCTION, () => { BidOnAuction(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_CANCEL_SELECTION, () => { CancelSelection(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_TOGGLE_HEX, () => { ToggleHexGrid(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_TOGGLE_SHIPMENT_PATHS, () => { ToggleShipmentPaths(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_SHOW_CHAT_SCREEN, () => { listener.ShowChatScreen(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_SHOW_POST_GAME_SCREEN, () => { listener.ShowPostGameScreen(); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_CYCLE_PLAYER_HQ, () => { SetHQCycleFromBinding(APP.infos().Globals.KEYBINDING_CYCLE_PLAYER_HQ); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_CYCLE_ALL_HQ, () => { SetHQCycleFromBinding(APP.infos().Globals.KEYBINDING_CYCLE_ALL_HQ); });
        // Speed, slow-down and pause all go through processTimeKeys, which chooses between replay
        // and live game handling.
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_INCREASE_SPEED, () => { processTimeKeys(APP.infos().Globals.KEYBINDING_INCREASE_SPEED); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_DECREASE_SPEED, () => { processTimeKeys(APP.infos().Globals.KEYBINDING_DECREASE_SPEED); });
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_PAUSE, () => { processTimeKeys(APP.infos().Globals.KEYBINDING_PAUSE); });
        // The action reads whether the hide key is pressed right now, so running it on every call
        // keeps the hidden flag in step with the key rather than toggling it.
        AssignKeyboundAction(APP.infos().Globals.KEYBINDING_HIDE_BUILDINGS, () => { APP.GameRenderer.SetBuildingsHidden(BuildingHiddenBits.USER, APP.KeyBindingManager.CheckKeyBindingPressed(APP.infos().Globals.KEYBINDING_HIDE_BUILDINGS)); });

        // This loop runs after the fixed assignments, so a binding in the build HQ or build
        // building class replaces any action set above for the same type.
        foreach (InfoKeyBinding bindingInfo in APP.KeyBindingManager.KeyBindings)
        {
            var bindingType = bindingInfo.meType;
            // HQ class bindings resolve through hqKeyBindings only when invoked, so the closure
            // captures just the binding type; bindingType is a per-iteration local, so each
            // closure keeps its own value.
            if (bindingInfo.meClass == APP.infos().Globals.KEYBINDCLASS_BUILD_HQ)
            {
                keyBindingFunctions[(int)bindingType] = () => { SetHQFromBinding(bindingType); };
            }

            if (bindingInfo.meClass == APP.infos().Globals.KEYBINDCLASS_BUILD_BUILDING)
            {
                keyBindingFunctions[(int)bindingType] = () => { SetBuildingFromBinding(bindingType); };
            }

            // Hold bindings are recorded whatever their class; a hold binding with no action is
            // skipped later by the null check.
            if (bindingInfo.mbOnKeyHold)
            {
                heldKeyBindings.Add(bindingType);
            }
        }
    }

    /// <summary>
    /// Maps each HQ's configured binding to that HQ type. If two HQs share a binding, the later HQ
    /// type wins because the indexer overwrites.
    /// </summary>
    private void SetHQHotkeys()
    {
        hqKeyBindings.Clear();
        for (HQType hqType = 0; hqType < APP.infos().HQsNum(); ++hqType)
        {
            var hqInfo = APP.infos().HQ(hqType);
            if (hqInfo.meKeyBinding != KeyBindingType.NONE)
            {
                hqKeyBindings[hqInfo.meKeyBinding] = hqType;
            }
        }
    }

    /// <summary>
    /// Rebuilds the building hotkey map for the given player, keeping only buildings the player can
    /// ever construct (tested with the flag false); as with HQs, a later building overwrites an
    /// earlier one on a shared binding.
    /// </summary>
    private void SetBuildingHotkeys(IPlayerClient player)
    {
        buildingKeyBindings.Clear();
        for (BuildingType buildingType = 0; buildingType < APP.infos().buildingsNum(); ++buildingType)
        {
            if (!player.canEverConstruct(buildingType, false, null))
            {
                continue;
            }

            var buildingInfo = APP.infos().building(buildingType);
            if (buildingInfo.meKeyBinding != KeyBindingType.NONE)
            {
                buildingKeyBindings[buildingInfo.meKeyBinding] = buildingType;
            }
        }
    }

    /// <summary>
    /// Sets the phase from the active player's HQ: no HQ means scanning for a site, any HQ means
    /// the colony is founded.
    /// </summary>
    private void UpdateGamePhase()
    {
        var client = APP.gameClient().playerClient(APP.getActivePlayer());
        if (client.getHQ() == HQType.NONE)
        {
            currentGamePhase = GamePhaseType.GAMEPHASE_SCAN;
        }
        else
        {
            currentGamePhase = GamePhaseType.GAMEPHASE_FOUNDED;
        }
    }
    #endregion

    #region INPUT
    /// <summary>
    /// Runs once per call of the screen's key handling: refresh on HQ change, match pressed keys to
    /// one binding, run it and the hold bindings, then handle player switching or cheats.
    /// </summary>
    public override void processKeyInput()
    {
        var client = APP.gameClient().playerClient(APP.getActivePlayer());
        // Example: the player founds a base, so getHQ changes from NONE; the phase moves to
        // FOUNDED and the building hotkeys are rebuilt for the new HQ.
        if (client.getHQ() != lastHQType)
        {
            // The phase is recomputed only when it is unset or the player had no HQ before, so it
            // goes from SCAN to FOUNDED once and is not re-evaluated on later HQ changes.
            if (currentGamePhase == GamePhaseType.NONE ||
                lastHQType == HQType.NONE)
            {
                UpdateGamePhase();
            }
            SetBuildingHotkeys(client);
            lastHQType = client.getHQ();
        }

        // At most one binding is chosen per call; the first matching binding type in index order
        // wins.
        InfoKeyBinding selectedKeyBinding = null;
        if (APP.KeyBindingManager.PressedKeys.Count > 0)
        {
            // Matching is skipped while the same keys stay held, so holding a combination does not
            // fire it again each call; it runs again when a key is released, the key count changes
            // or a different key appears.
            if (APP.KeyBindingManager.KeyUp ||
                APP.KeyBindingManager.PressedKeys.Count != previousPressedKeys.Count ||
                !APP.KeyBindingManager.PressedKeys.All(key => previousPressedKeys.Contains(key)))
            {
                // Bindings are scanned in binding type order; the break at the top exits as soon
                // as an earlier iteration found a match.
                for (KeyBindingType bindingType = 0; bindingType < APP.KeyBindingManager.keyBindingsNum(); ++bindingType)
                {
                    if (selectedKeyBinding != null)
                    {
                        break;
                    }

                    InfoKeyBinding keyBindingType = APP.KeyBindingManager.KeyBinding(bindingType);
                    InfoKeyBindingClass keyBindingClass = APP.infos().keyBindingClass(keyBindingType.meClass);
                    // A binding whose class names a phase only fires in that phase; class phase
                    // NONE means it works in any phase.
                    if (keyBindingClass.mePhase != GamePhaseType.NONE && keyBindingClass.mePhase != currentGamePhase) continue;
                    // mcKeyCodes holds alternative key combinations for one binding; each is tried
                    // in turn.
                    for (int i = 0; i < keyBindingType.mcKeyCodes.Count; ++i)
                    {
                        // A combination must have exactly as many keys as are pressed, so Ctrl+S
                        // does not fire when Ctrl+Shift+S is held.
                        if (keyBindingType.mcKeyCodes[i].Count != APP.KeyBindingManager.PressedKeys.Count)
                        {
                            continue;
                        }

                        // bPressed requires every key of the combination to pass keyFn;
                        // bKeyBindingInClass requires at least one key to pass keyDownFn, so the
                        // combination fires on the call where its last key goes down.
                        bool bKeyBindingInClass = false;
                        bool bPressed = true;
                        for (int j = 0; j < keyBindingType.mcKeyCodes[i].Count; ++j)
                        {
                            KeyCode keyCode = keyBindingType.mcKeyCodes[i][j];
                            Func<KeyCode, bool> keyDownFn;
                            Func<KeyCode, bool> keyFn;
                            // Key-up bindings use GetKeyUp for both tests, so each key of the
                            // combination must pass the key-up test for the binding to fire.
                            if (keyBindingType.mbOnKeyUp)
                            {
                                keyDownFn = Input.GetKeyUp;
                                keyFn = Input.GetKeyUp;
                            }
                            else
                            {
                                keyDownFn = Input.GetKeyDown;
                                keyFn = Input.GetKey;
                            }

                         
                            if (!MKeyBindingManager.CheckKeyPressed(keyCode, keyFn))
                            {
                                bPressed = false;
                                break;
                            }

                            bKeyBindingInClass |= MKeyBindingManager.CheckKeyPressed(keyCode, keyDownFn);
                        }

                        // Example: binding Ctrl+D with Ctrl held from earlier and D going down
                        // now; both keys pass keyFn and D passes keyDownFn, so the binding is
                        // selected.
                        if (bKeyBindingInClass && bPressed)
                        {
                            selectedKeyBinding = keyBindingType;
                            break;
                        }
                    }
                }
            }
        }
        // The snapshot is a deep clone so the next comparison uses this call's keys rather than a
        // reference to the manager's live list.
        previousPressedKeys = APP.KeyBindingManager.PressedKeys.DeepClone();

        // A matched binding with no action, such as one whose global was left unassigned, is
        // ignored.
        if (selectedKeyBinding != null &&
            keyBindingFunctions[selectedKeyBinding.miType] != null)
        {
            keyBindingFunctions[selectedKeyBinding.miType].Invoke();
        }

        // Hold bindings run every call regardless of the match above; NONE and bindings without an
        // action are filtered out first.
        heldKeyBindings.Where(eBinding => eBinding != KeyBindingType.NONE && keyBindingFunctions[(int) eBinding] != null).ForEach(eBinding => { keyBindingFunctions[(int) eBinding].Invoke(); });

        if (Version.IsInternalBuild)
        {
            if (Input.GetKeyDown(KeyCode.Slash) && APP.isMultiplayer())
            {
                GameAction.sendToggleCheating();
            }
        }

        // Multiplayer observers and replays get player switching only; cheats run in multiplayer
        // only when the game client reports cheating on, and always in single player, where
        // processCheatKeys itself also requires an internal build.
        if (APP.isMultiplayer())
        {
            if (APP.IsObserver)
            {
                processSwitchPlayerKeys();
            }
            else if (APP.gameClient().isCheating())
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

    /// <summary>
    /// Dispatches a HUD click or synthetic click: userData1 is the item type, userData2 usually an
    /// id or type index, and userData3 an extra value such as a trade amount or building type.
    /// </summary>
    public override void processButtonClick(int userData1, int userData2, int userData3)
    {
        // Modifier state is read here once and changes several actions below, for example trade
        // size, debt payment, stock buyout and infinite launch.
        bool bShiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        // Control counts when held or pressed this frame, unlike Shift, which only counts when
        // held.
        bool bKeyPressed = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl);
        IGameClient client = APP.gameClient();
        IPlayerClient me = client.playerClient(APP.getActivePlayer());

        switch ((ItemType) userData1)
        {
            case ItemType.FOUND:
                {
                    listener.SetSelectedHQ((HQType)userData2);
                    break;
                }

            case ItemType.TRADE:
                {
                    // Shift sets the amount to 100 in the clicked direction and Control to 1;
                    // otherwise userData3 is sent as is. Example: userData3 of -10 with Shift
                    // gives -100; a zero amount becomes -100 or -1 because only positive values
                    // count as buying.
                    int amount = userData3;
                    if (bShiftDown)
                    {
                        amount = amount > 0 ? 100 : -100;
                    }
                    else if (bKeyPressed)
                    {
                        amount = amount > 0 ? 1 : -1;
                    }
                    ResourceType eResType = (ResourceType) userData2;
                    GameAction.sendTrade(eResType, amount);
                }
                break;

            // Audio is chosen from the local canPayDebt checks before sending: a large payoff
            // sound when Shift is down and the full payment is possible, a fail sound when no
            // payment is possible.
            case ItemType.PAY_DEBT:
                if (APP.activePlayerClient().canPayDebt(false))
                {
                    if (bShiftDown && APP.activePlayerClient().canPayDebt(true))
                    {
                        listener.GetHUDAudio().PlayAudioType("AUDIO_EVENT_PAY_OFF_DEBT_LARGE", false);
                    }
                    else
                    {
                        listener.GetHUDAudio().PlayAudioType("AUDIO_EVENT_PAY_OFF_DEBT", false);
                    }
                }
                else
                {
                    listener.GetHUDAudio().PlayAudioType("AUDIO_EVENT_PAY_OFF_FAIL", false);
                }
                // The payment request is sent whatever the local check said, including after the
                // fail sound; Shift asks for the full payment.
                GameAction.sendPayDebt(bShiftDown);
                break;

            // Positive userData3 buys: one share while shares remain and Shift is up, otherwise a
            // buyout of player userData2. Otherwise one share is sold, and only if the active
            // player owns any.
            case ItemType.STOCK:
                if (userData3 > 0)
                {
                    if (client.playerClient((PlayerType)userData2).getSharesAvailable() > 0 && !bShiftDown)
                    {
                        GameAction.sendStock((PlayerType)userData2, 1);
                    }
                    else
                    {
                        GameAction.sendBuyout((PlayerType)userData2);
                    }
                }
                else if (me.getSharesOwned((PlayerType)userData2) > 0)
                {
                    GameAction.sendStock((PlayerType)userData2, -1);
                }
                break;
        
            case ItemType.PATENT:
                GameAction.sendPatent((PatentType)userData2);
                listener.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.PATENT).meEnqueSound, false);
                break;

            case ItemType.RESEARCH:
                GameAction.sendResearch((TechnologyType)userData2);
                listener.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.RESEARCH).meEnqueSound, false);
                break;

            case ItemType.ESPIONAGE:
                GameAction.sendEspionage((EspionageType)userData2);
                listener.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.ESPIONAGE).meEnqueSound, false);
                break;

            case ItemType.LAUNCH:
                GameAction.sendLaunch((ResourceType)userData2, bShiftDown);
                if (bShiftDown) 
                {
                    listener.GetHUDAudio().PlayAudioType("AUDIO_OFFWORLD_ENQUE_INFINITE", false);
                }
                else
                {
                    listener.GetHUDAudio().PlayAudioType(APP.infos().order(OrderType.LAUNCH).meEnqueSound, false);
                }
                break;

            case ItemType.UPGRADE:
                GameAction.sendUpgrade(client.hqClient(userData2));
                break;

            case ItemType.AUCTION_BID:
                tryToBidOnAuction();
                break;

            case ItemType.ABANDON:
                GameAction.sendAbandon(client.constructionClient(userData2));
                break;

            // The sound reflects the building's state before the toggle: a building that is off
            // plays the turn-on sound.
            case ItemType.TOGGLE_OFF:
                {
                    IBuildingClient building = client.buildingClient(userData2);

                    string sAudioEvent = null;
                    if (building != null)
                    {
                        sAudioEvent = building.isOff() ? "AUDIO_BUILDING_TURN_ON" : "AUDIO_BUILDING_TURN_OFF";
                    }

                    if (sAudioEvent != null)
                    {
                        listener.GetHUDAudio().PlayAudioType(sAudioEvent, false);
                    }
                    // The toggle is sent even when no building was found for the id; only the
                    // sound is skipped.
                    GameAction.sendToggleOff(building);
                }
                break;

            case ItemType.TOGGLE_OFF_ALL:
                {
                    IBuildingClient building = client.buildingClient(userData2);

                    string sAudioEvent = null;
                    if (building != null)
                    {
                        sAudioEvent = building.isOff() ? "AUDIO_BUILDING_TURN_ON" : "AUDIO_BUILDING_TURN_OFF";
                    }

                    if (sAudioEvent != null)
                    {
                        listener.GetHUDAudio().PlayAudioType(sAudioEvent, false);
                    }
                    GameAction.sendToggleOffAll(building);
                }
                break;

            case ItemType.TOGGLE_OFF_EVERYTHING:
                GameAction.sendToggleOffEverything();
                break;
        
            case ItemType.AUTO_PURCHASE_BUILDING_INPUT:
                GameAction.sendAutoSupplyBuildingInput((BuildingType)userData2);
                break;

            case ItemType.SCRAP:
                scrapBuilding(client.buildingClient(userData2));
                break;

            case ItemType.SCRAP_ALL:
                scrapAllBuildingsOfType(client.buildingClient(userData2));
                break;

            case ItemType.SEND_RESOURCES:
                GameAction.sendSendResources(client.buildingClient(userData2));
                break;

            case ItemType.SEND_RESOURCES_ALL:
                GameAction.sendSendResourcesAll(client.buildingClient(userData2));
                break;

            case ItemType.SUPPLY_BUILDING:
                GameAction.sendSupplyBuilding(client.buildingClient(userData2));
                break;

            // The purchase sound plays only when the local check passes and the info names a
            // sound; the purchase request is sent in every case.
            case ItemType.BLACK_MARKET:
                {
                    BlackMarketType eType = (BlackMarketType) userData2;
                    InfoBlackMarket info = APP.infos().blackMarket(eType);
                    if (APP.activePlayerClient().canBlackMarket(eType, true))
                    {
                        if (info.mePurchaseAudio != AudioTypeT.NONE)
                        {
                            listener.GetHUDAudio().PlayAudioType(info.mePurchaseAudio, false);
                        }
                    }
                    else
                    {
                        listener.GetHUDAudio().PlayAudioType("AUDIO_EVENT_BLACK_MARKET_FAIL_PURCHASE", false);
                    }
                    GameAction.sendBlackMarketPurchase((BlackMarketType)userData2);
                }
                break;

            case ItemType.REPAIR:
                GameAction.sendRepair(client.constructionClient(userData2));
                break;

            case ItemType.CLAIM_TILE:
                GameAction.sendClaim(client.tileClient(userData2));
                break;

            case ItemType.CANCEL_CLAIM:
                GameAction.sendCancelClaim(client.tileClient(userData2));
                break;

            case ItemType.CANCEL_CONSTRUCT:
                GameAction.sendCancelConstruct(client.tileClient(userData2));
                break;

            case ItemType.CONSTRUCT_BUILDING:
                GameAction.sendConstruct(client.tileClient(userData2), (BuildingType)userData3);
                break;

            case ItemType.TOGGLE_HOLD_RESOURCE:
                GameAction.sendHoldResource((ResourceType)userData2);
                break;

            // Shift sets sharing for all resources to the opposite of this resource's current team
            // share state, so every resource ends up matching the clicked one flipped; without
            // Shift only this resource toggles.
            case ItemType.TOGGLE_SHARE_RESOURCE:
                if (bShiftDown)
                {
                    GameAction.sendShareAllResources(!me.isTeamShareResource((ResourceType)userData2));
                }
                else
                {
                    GameAction.sendShareResource((ResourceType)userData2);
                }
                break;

            case ItemType.SELL_ALL_RESOURCES:
                GameAction.sendSellAllResources();
                break;

            // Colony stock and module purchases are sent only when the local check passes; a
            // failed check does nothing, not even a sound.
            case ItemType.BUY_COLONY_STOCK:
                if (me.canBuyColonyShares(true))
                {
                    listener.GetHUDAudio().PlayAudioType("AUDIO_EVENT_PLAYER_BUY_COLONY_STOCK", false);
                    GameAction.sendBuyColonyStock();
                }
                break;

            case ItemType.BUY_COLONY_MODULE:
                if (me.canBuyColonyModule((ModuleType)userData2, true))
                {
                    listener.GetHUDAudio().PlayAudioType("AUDIO_EVENT_OPPONENT_BUY_COLONY_COMPONENT", false);
                    GameAction.sendBuyColonyModule((ModuleType)userData2);
                }
                break;
            // All these view-and-select items point the camera at tile userData2 and reselect it
            // as a plain TILE item, clearing any previous selection first.
            case ItemType.SELECT_AND_VIEW_TILE:
            case ItemType.SV_EMPTY_TILE:
            case ItemType.SV_DESTROYED_BUILDING:
            case ItemType.SV_CONSTRUCTING_BUILDING:
            case ItemType.SV_MUTINY:
            case ItemType.SV_TURNED_OFF:
                {
                    listener.GetMainCamera().TargetLookAt = APP.gameClient().tileClient(userData2).getWorldPosition();
                    listener.clearSelectedItem();
                    listener.setSelectedItem(ItemType.TILE, userData2);
                }
                break;

            case ItemType.CLOSE_FLYOUT:
                listener.clearSelectedItem();
                break;

            case ItemType.CONSTRUCT:
                listener.clearSelectedItem();
                listener.SetSelectedBuilding((BuildingType) userData2);
                break;

            // Camera only; the selection is left unchanged.
            case ItemType.AUCTION_TILE:
            case ItemType.VIEW_TILE:
                listener.GetMainCamera().TargetLookAt = APP.gameClient().tileClient(userData2).getWorldPosition();
                break;

            // Centres the camera on the player's starting HQ tile; a player without one leaves the
            // camera unchanged.
            case ItemType.PLAYER_INFO:
                {
                    PlayerType ePlayer = (PlayerType)userData2;
                    IHQClient hq = GameHelpers.getStartingHQ(ePlayer);
                    if (hq != null)
                    {
                        ITileClient tile = hq.tileClient();
                        listener.GetMainCamera().TargetLookAt = tile.getWorldPosition();
                    }
                }
                break;

            // Switches the viewed player first and then centres on that player's starting HQ, if
            // any.
            case ItemType.OBSERVER_CHANGE_PLAYER:
                {
                    PlayerType ePlayer = (PlayerType)userData2;
                    APP.setActivePlayer(ePlayer);
                    IHQClient hq = GameHelpers.getStartingHQ(ePlayer);
                    if (hq != null)
                    {
                        ITileClient tile = hq.tileClient();
                        listener.GetMainCamera().TargetLookAt = tile.getWorldPosition();
                    }
                }
                break;

            case ItemType.SABOTAGE:
                listener.SetSelectedSabotage((SabotageType)userData2);
                break;

            case ItemType.CLAIM:
                listener.SetSelectedClaimTile();
                break;
            // Cycles selection through the active player's buildings of type userData2, starting
            // after the currently selected building.
            case ItemType.SPECIAL_BUILDING_SELECT:

                IBuildingClient currSelected = listener.GetSelectedBuilding();
                int currSelectedID = (currSelected != null) ? currSelected.getID() : -1;
                // With nothing selected bDone starts true, so the first building of the type in
                // the list is chosen.
                bool bDone = (currSelectedID == -1);
                bool bFoundBuildingOfType = true;
                int tileId = -1;
                bool currentlySelectedIsBuilding = false;

                // If the selected building already has the requested type, the click clears the
                // selection instead of moving on.
                if (currSelected != null)
                {
                    currentlySelectedIsBuilding = userData2 == (int)currSelected.getType();
                }

                // Example: list A(type 3), B(type 5), C(type 3) with B selected and type 3
                // requested; A is passed over, B sets bDone, C matches and its tile is used.
                foreach (int bldgId in me.getBuildingList())
                {
                    IBuildingClient bldg = APP.gameClient().buildingClient(bldgId);
                    if (!bDone)
                    {
                        if (bldg.getID() == currSelectedID)
                        {
                            bDone = true;
                        }
                    }
                    else if ((int)bldg.getType() == userData2)
                    {
                        tileId = bldg.getTileID();
                        bFoundBuildingOfType = false;
                        break;
                    }
                }

                // bFoundBuildingOfType stays true when no matching building follows the selection,
                // so this pass wraps round to the first matching building in the list.
                if (bFoundBuildingOfType)
                {
                    foreach (int bldgId in me.getBuildingList())
                    {
                        IBuildingClient bldg = APP.gameClient().buildingClient(bldgId);
                        if ((int)bldg.getType() == userData2)
                        {
                            tileId = bldg.getTileID();
                            break;
                        }
                    }
                }

                // tileId stays -1 when the player owns no building of the type, and then the
                // selection is left alone.
                if (tileId != -1)
                {
                    if (currentlySelectedIsBuilding)
                    {
                        listener.clearSelectedItem();
                    }
                    else
                    {
                        listener.setSelectedItem(ItemType.TILE, tileId, -1);
                    }
                }
                break;

            case ItemType.BOUGHT_PLAYER:
                listener.setSelectedItem(ItemType.TILE, userData2, -1);
                listener.GetMainCamera().TargetLookAt = APP.gameClient().tileClient(userData2).getWorldPosition();
                break;

            // Toggles the build menu flag; turning it on clears the selection first, and turning
            // it off also closes the menu.
            case ItemType.BUILDING_TOGGLE:
                if (listener.getBuildingToggle())
                {
                    listener.setBuildingToggle(false);
                    listener.getEventHandler().closeBuildMenu();
                }
                else
                {
                    listener.clearSelectedItem();
                    listener.setBuildingToggle(true);
                }
                break;

            case ItemType.RESOURCE_BUILDING_DISPLAY:
                listener.showResourceBuildingScreen();
                break;

            // The ref field on the HUD listener keeps the last found tile, so repeated clicks step
            // through matching tiles instead of returning the same one.
            case ItemType.SCAN_RESOURCE:
                {
                    ITileClient tile = GameHelpers.findNextScanResourceTile((ResourceType)userData2, true, ref APP.HUDListener.mResourceSelectionTileID);
                    if (tile != null)
                    {
                        listener.GetMainCamera().TargetLookAt = tile.getWorldPosition();
                    }
                }
                break;

            case ItemType.SCAN_GEOTHERMAL:
                {
                    ITileClient tile = GameHelpers.findNextScanGeothermalTile(true, ref APP.HUDListener.mGeothermalSelectionTileID);
                    if (tile != null)
                    {
                        listener.GetMainCamera().TargetLookAt = tile.getWorldPosition();
                    }
                }
                break;

            // Same handling as SCAN_RESOURCE, sharing the same ref field, so both item types
            // continue the same cycle.
            case ItemType.RESOURCE:
                {
                    ITileClient tile = GameHelpers.findNextScanResourceTile((ResourceType)userData2, true, ref APP.HUDListener.mResourceSelectionTileID);
                    if (tile != null)
                    {
                        listener.GetMainCamera().TargetLookAt = tile.getWorldPosition();
                    }
                }
                break;

            // The listener's shown flag is cleared along with hiding the report so the two stay
            // consistent.
            case ItemType.CLOSE_QUARTERLY_REPORT:
                listener.getEventHandler().hideQuarterlyReport();
                listener.mQuarterlyReportShown = false;
                break;

            // Replays pause the replay file; live games toggle pause on the game server only when
            // changing speed is allowed, otherwise the click is ignored.
            case ItemType.TOGGLE_PAUSE:
                if (APP.IsPlayback)
                {
                    ReplayFile.TogglePaused();
                }
                else if (APP.canChangeSpeed())
                {
                    APP.gameServer().togglePaused();
                }
                break;

            case ItemType.SPEED_UP:
                if (APP.IsPlayback)
                {
                    ReplayFile.ChangeReplaySpeed(1);
                }
                else if (APP.canChangeSpeed())
                {
                    APP.gameServer().changeGameSpeed(1);
                }
                break;

            case ItemType.SLOW_DOWN:
                if (APP.IsPlayback)
                {
                    ReplayFile.ChangeReplaySpeed(-1);
                }
                else if (APP.canChangeSpeed())
                {
                    APP.gameServer().changeGameSpeed(-1);
                }
                break;

            case ItemType.MENU:
                listener.ShowOptionScreen();
                break;

            case ItemType.CHARACTER_DIALOG_CHOICE:
                listener.hideCharacterScreen();
                break;

            case ItemType.CLOSE_CHARACTER_DIALOG:
                listener.hideCharacterScreen();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Right clicks only act on queued orders; every other item type is logged and the selection is
    /// cleared.
    /// </summary>
    public override void processRightButtonClick(int userData1, int userData2, int userData3)
    {
        bool bClearSelection = true;
        switch ((ItemType)userData1)
        {
            case ItemType.FOUND:
                Debug.Log((ItemType)userData1);
                break;

            case ItemType.TRADE:
                Debug.Log((ItemType)userData1);
                break;

            case ItemType.STOCK:
                Debug.Log((ItemType)userData1);
                break;

            case ItemType.PATENT:
                Debug.Log((ItemType)userData1);
                break;

            case ItemType.RESEARCH:
                Debug.Log((ItemType)userData1);
                break;

            case ItemType.UPGRADE:
                Debug.Log((ItemType)userData1);
                break;

            case ItemType.LAUNCH:
                Debug.Log((ItemType)userData1);
                break;

            // Cancels entry userData3 of order queue userData2 and keeps the selection so more
            // entries can be removed from the same panel.
            case ItemType.ORDER:
                {
                    var eType = (OrderType)userData2;
                    GameAction.sendCancelOrder(eType, userData3);
                    bClearSelection = false;
                    listener.GetHUDAudio().PlayAudioType(APP.infos().order(eType).meDequeSound, false);
                }
                break;

            default:
                Debug.Log("right click");
                break;
        }

        if (bClearSelection)
        {
            listener.EscapeSelection();
            listener.clearSelectedItem();
        }
    }

    /// <summary>
    /// Sets the active player to the index-th alive, non-observer player with a handicap; an index
    /// past the end leaves the active player unchanged.
    /// </summary>
    private void SetActivePlayer(int index)
    {
        int currPlayerIndex = 0;
        for (PlayerType iPlayer = 0; iPlayer < APP.gameClient().getNumPlayers(); iPlayer++)
        {
            HandicapType handicapType = APP.NetworkP2P.ConnectionData.GetPlayersHandicap((int)iPlayer);
            // Example: player 0 observer, player 1 alive, player 2 dead, player 3 alive. Index 0
            // selects player 1, index 1 selects player 3, index 2 does nothing.
            if (handicapType != HandicapType.NONE && handicapType != HandicapType.OBSERVER &&
                APP.gameClient().playerClient(iPlayer).isAlive())
            {
                if (currPlayerIndex == index)
                {
                    APP.setActivePlayer(iPlayer);
                    return;
                }
                currPlayerIndex++;
            }
        }
    }

    /// <summary>
    /// Digit keys 1 to 8 select players by index 0 to 7; if several go down in one frame they are
    /// applied in order, so the highest digit wins.
    /// </summary>
    private void processSwitchPlayerKeys()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetActivePlayer(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetActivePlayer(1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SetActivePlayer(2);
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            SetActivePlayer(3);
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            SetActivePlayer(4);
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            SetActivePlayer(5);
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            SetActivePlayer(6);
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            SetActivePlayer(7);
        }
    }

    /// <summary>
    /// Live speed changes require canChangeSpeed; replays ignore that check and adjust the replay
    /// file instead. A binding matching none of the three does nothing.
    /// </summary>
    private void processTimeKeys(KeyBindingType eKeyBinding)
    {
        if (APP.IsPlayback)
        {
            if (eKeyBinding == APP.infos().Globals.KEYBINDING_INCREASE_SPEED)
            {
                ReplayFile.ChangeReplaySpeed(1);
            }

            if (eKeyBinding == APP.infos().Globals.KEYBINDING_DECREASE_SPEED)
            {
                ReplayFile.ChangeReplaySpeed(-1);
            }

            if (eKeyBinding == APP.infos().Globals.KEYBINDING_PAUSE)
            {
                ReplayFile.TogglePaused();
            }
        }
        else if (APP.canChangeSpeed())
        {
            if (eKeyBinding == APP.infos().Globals.KEYBINDING_INCREASE_SPEED)
            {
                APP.gameServer().changeGameSpeed(1);
            }

            if (eKeyBinding == APP.infos().Globals.KEYBINDING_DECREASE_SPEED)
            {
                APP.gameServer().changeGameSpeed(-1);
            }

            if (eKeyBinding == APP.infos().Globals.KEYBINDING_PAUSE)
            {
                APP.gameServer().togglePaused();
            }
        }
    }
#endregion
    /// <summary>
    /// Debug-only keys on internal builds that edit server state directly for the active player;
    /// any cheat that sets bSomeCheat plays the cheat sound once at the end.
    /// </summary>
    private void processCheatKeys()
    {
        if (!Version.IsInternalBuild) return;
        bool bSomeCheat = false;
        bool bShiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        bool bKeyPressed = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        if (Input.GetKeyDown(KeyCode.F11) && Version.IsInternalBuild)
        {
            APP.SaveGame();
        }

        if (Input.GetKeyDown(KeyCode.F5) && Version.IsInternalBuild)
        {
            APP.LoadGame();
        }

        // Adds 10000 money; with Shift the game is also rebuilt from the client.
        if (Input.GetKeyDown(KeyCode.RightBracket))
        {
            APP.gameServer().playerServer(APP.getActivePlayer()).changeMoney(10000);
            bSomeCheat = true;

            if (bShiftDown)
            {
                AppMain.gApp.RebuildGameFromClient();
            }
        }

        // Sets money to zero by subtracting the current balance.
        if (Input.GetKeyDown(KeyCode.LeftBracket))
        {
            APP.gameServer().playerServer(APP.getActivePlayer()).changeMoney(-APP.gameServer().playerServer(APP.getActivePlayer()).getMoney());
            bSomeCheat = true;
        }

        // Empties every resource stockpile of the active player.
        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            for (ResourceType eType = 0; eType < APP.infos().resourcesNum(); ++eType)
            {
                APP.gameServer().playerServer(APP.getActivePlayer()).setResourceStockpile(eType, 0);
            }
            bSomeCheat = true;
        }

        // Starts an auction with no specific type and an id of -1.
        if (Input.GetKeyDown(KeyCode.Comma))
        {
            APP.gameServer().startAuction(AuctionType.NONE, -1);
            bSomeCheat = true;
        }

        // Shows a sample character dialog; its buttons come back through processButtonClick as
        // CHARACTER_DIALOG_CHOICE or CLOSE_CHARACTER_DIALOG, both of which hide the screen.
        if (bShiftDown && Input.GetKeyDown(KeyCode.R))
        {
            List<UIButton> options = new List<UIButton>();
            options.Add(new UIButton("I'd love to be your friend!", null, GuiUtils.buildActionInfo(ItemType.CHARACTER_DIALOG_CHOICE, 0, 0), null));
            options.Add(new UIButton("I'm not sure about you. You're weird.", null,
                                     GuiUtils.buildActionInfo(ItemType.CHARACTER_DIALOG_CHOICE, 1, 0), null));
            options.Add(new UIButton("Does anything I say make any difference?", null,
                                     GuiUtils.buildActionInfo(ItemType.CHARACTER_DIALOG_CHOICE, 2, 0), null));
            options.Add(new UIButton("Get outta my face, you freak!", null,
                                     GuiUtils.buildActionInfo(ItemType.CLOSE_CHARACTER_DIALOG, 0, 0), null));
            listener.showCharacterScreen("images/character/badDrawing.png",
                                         "Hi, I'm the tutorial thing. I like talking about tutorial things, like clicking the map and stuff. Isn't that fun? Will you be my friend? Actually, I don't care.",
                                         options);
            bSomeCheat = true;
        }

        // Digit keys switch the viewed player in cheat mode as well.
        processSwitchPlayerKeys();

        if (Input.GetKeyDown(KeyCode.S) && bShiftDown)
        {
            APP.gameServer().playerServer(APP.getActivePlayer()).setScans(1000);
            bSomeCheat = true;
        }
        if (Input.GetKeyDown(KeyCode.M) && bShiftDown)
        {
            PlayerType playerTypeId = APP.getActivePlayer();
            // Makes every tile visible to the active player.
            foreach (ITileServer tile in APP.gameServer().tileServerAll())
            {
                tile.setVisibility(playerTypeId, VisibilityType.VISIBLE, false);
            }
            bSomeCheat = true;
        }
        if (Input.GetKeyDown(KeyCode.B) && bShiftDown)
        {
            APP.gameServer().playerServer(APP.getActivePlayer()).setBlackMarketTime(0);
            bSomeCheat = true;
        }
        // Steps the server until the running auction ends, finishing it in a single call.
        if (Input.GetKeyDown(KeyCode.A) && bShiftDown)
        {
            while (APP.gameServer().isAuction())
            {
                APP.gameServer().doUpdate();
            }
            bSomeCheat = true;
        }
        // Finishes all of the active player's constructions, claiming unclaimed tiles first and
        // clearing damage.
        if (Input.GetKeyDown(KeyCode.F) && bShiftDown)
        {
            IPlayerServer playerServer = APP.gameServer().playerServer(APP.getActivePlayer());
            List<int> constructionList = new List<int>();
            // The ids are copied first so the loop below does not walk the live list while the
            // calls inside it may change it.
            foreach (int id in playerServer.getConstructionList())
            {
                constructionList.Add(id);
            }

            foreach (int id in constructionList)
            {
                IConstructionServer construction = APP.gameServer().constructionServer(id);
                ITileServer tile = construction.tileServer();
                if (tile.getOwner() == PlayerType.NONE)
                {
                    playerServer.finishClaim(tile);
                }
                bSomeCheat = true;
                construction.setDamage(0);
                construction.finishConstruction();
            }
        }
        // Grants 10000000 money, upgrades the starting HQ as far as allowed and adds 1000 of every
        // resource. The cheat sound plays only if at least one upgrade happened.
        if (Input.GetKeyDown(KeyCode.Q) && bShiftDown)
        {
            IHQClient startingHQ = GameHelpers.getStartingHQ(APP.getActivePlayer());
            IHQServer hqServer = APP.gameServer().hqServer(startingHQ.getID());
            APP.gameServer().playerServer(APP.getActivePlayer()).changeMoney(10000000);
            // Each upgrade is paid from the granted money, so the loop ends when canUpgrade fails,
            // such as at the last level or on a shortfall.
            while (hqServer.canUpgrade(true))
            {
                hqServer.upgrade();
                bSomeCheat = true;
            }

            foreach (InfoResource resource in APP.infos().resources())
            {
                APP.gameServer().playerServer(APP.getActivePlayer()).changeWholeResourceStockpile(resource.meType, 1000, false);
            }
        }
        if (Input.GetKeyDown(KeyCode.U) && bShiftDown)
        {
            for (SabotageType eType = 0; eType < APP.infos().sabotagesNum(); ++eType)
            {
                APP.gameServer().playerServer(APP.getActivePlayer()).changeSabotageCount(eType, 10);
            }
            bSomeCheat = true;
        }
        // Ctrl+Enter opens a sample welcome popup and pushes a popup screen with the WELCOME id.
        if (Input.GetKeyDown(KeyCode.Return) && bKeyPressed)
        {
            List<UIButton> popupOptions = new List<UIButton>();
            popupOptions.Add(new UIButton("Ok, got it", null, GuiUtils.buildActionInfo(ItemType.CLOSE_POPUP, -1, -1), null));
            listener.getEventHandler().OpenPopup(new UIPopupData("Welcome to Offworld!", "This is body text. It should be quite readable. We want to see how long it should be before people's eyes roll to the back of their heads. This is a serious test.", popupOptions));

            listener.pushScreen(new PopupGameScreen(listener, (int)Popups.WELCOME), true);
            bSomeCheat = true;
        }
        // Ctrl+W ends the game with the active team winning; with Shift it first needs another
        // alive player, and if none exists nothing happens.
        if (Input.GetKeyDown(KeyCode.W) && bKeyPressed)
        {
            PlayerType eWinner = APP.getActivePlayer();
            if (bShiftDown)
            {
                eWinner = PlayerType.NONE;
                foreach (IPlayerClient player in APP.gameClient().getPlayerClientAliveAll())
                {
                    if (player.getPlayer() != APP.getActivePlayer())
                    {
                        eWinner = player.getPlayer();
                        break;
                    }
                }
            }
            if (eWinner != PlayerType.NONE)
            {
                APP.gameServer().makeWinningTeam(APP.getActiveTeam());
                bSomeCheat = true;
            }
        }

        // Shift+E finds the marsquake event by its type string and triggers it with a value of
        // 100; nothing happens if no event has that type.
        if (Input.GetKeyDown(KeyCode.E) && bShiftDown)
        {
            EventGameType marsquakeType = EventGameType.NONE;
            for (EventGameType eType = 0; eType < APP.infos().eventGamesNum(); ++eType)
            {
                if (APP.infos().eventGame(eType).mzType == "EVENTGAME_MARSQUAKE")
                {
                    marsquakeType = eType;
                    break;
                }
            }

            if (marsquakeType != EventGameType.NONE)
            {
                APP.gameServer().triggerEventGame(marsquakeType, 100);
                bSomeCheat = true;
            }
        }

        if (bSomeCheat)
        {
            listener.GetHUDAudio().playCheatSound();
        }

    }

    /// <summary>
    /// HQ hotkeys only work before founding; a binding with no HQ mapped is ignored.
    /// </summary>
    private void SetHQFromBinding(KeyBindingType eKeyBinding)
    {
        IPlayerClient me = APP.gameClient().playerClient(APP.getActivePlayer());
        if (me.getHQ() == HQType.NONE && hqKeyBindings.ContainsKey(eKeyBinding))
        {
            listener.SetSelectedHQ(hqKeyBindings[eKeyBinding]);
        }
    }

    /// <summary>
    /// Building hotkeys only work after founding and for bindings in the map.
    /// </summary>
    private void SetBuildingFromBinding(KeyBindingType eKeyBinding)
    {
        IPlayerClient me = APP.gameClient().playerClient(APP.getActivePlayer());
        if (me.getHQ() != HQType.NONE && buildingKeyBindings.ContainsKey(eKeyBinding))
        {
            BuildingType buildingType = buildingKeyBindings[eKeyBinding];
            // Checked again with the flag true at press time, while the map was built with false,
            // so a mapped building can still be refused here.
            if (me.canEverConstruct(buildingType, true, null))
            {
                listener.SetSelectedBuilding(buildingType);
            }
        }
    }

    /// <summary>
    /// Moves the camera to the next HQ and selects its tile, either among the active player's HQs
    /// or among all HQs, depending on which binding called it.
    /// </summary>
    private void SetHQCycleFromBinding(KeyBindingType eKeyBinding)
    {
        bool playerHQ = eKeyBinding == APP.infos().Globals.KEYBINDING_CYCLE_PLAYER_HQ;
        bool allHQ = eKeyBinding == APP.infos().Globals.KEYBINDING_CYCLE_ALL_HQ;

        PlayerType player = APP.getActivePlayer();
        IHQClient currentHQ = listener.GetSelectedHQ();
        ITileClient nextTileToLookAt = null;

        // When cycling the player's own HQs, a selected enemy HQ is treated as no selection, so
        // the cycle restarts at the player's starting HQ.
        if (playerHQ
            && currentHQ != null
            && currentHQ.getOwner() != APP.getActivePlayer())
        {
            currentHQ = null;
        }

        // With no selection, both cycle modes jump to the active player's starting HQ.
        if (currentHQ == null)
        {
            currentHQ = GameHelpers.getStartingHQ(player);
            if (currentHQ != null)
            {
                nextTileToLookAt = currentHQ.tileClient();
            }
        }
        else if (playerHQ)
        {
            // With a single HQ there is nothing to cycle, so the camera returns to the selected
            // one.
            if (APP.activePlayerClient().getNumHQs() == 1)
            {
                nextTileToLookAt = currentHQ.tileClient();
            }
            else
            {
                // Takes the HQ after the selected one in list order and wraps to the first.
                // Example: HQ list 4, 7, 9 with 9 selected gives no next entry, so HQ 4 is used.
                bool foundCurrentlySelected = false;
                IHQClient firstHQ = null;
                foreach (int id in APP.activePlayerClient().getHQList())
                {
                    IHQClient hq = APP.gameClient().hqClient(id);
                    if (hq != null)
                    {
                        if (firstHQ == null)
                        {
                            firstHQ = hq;
                        }

                        if (foundCurrentlySelected)
                        {
                            nextTileToLookAt = hq.tileClient();
                            break;
                        }

                        if (hq == currentHQ)
                        {
                            foundCurrentlySelected = true;
                        }
                    }
                }

                if (nextTileToLookAt == null &&
                    firstHQ != null)
                {
                    nextTileToLookAt = firstHQ.tileClient();
                }
            }
        }
        else if (allHQ)
        {
            // Same next-with-wraparound search over every HQ in the game client's dictionary, in
            // its enumeration order.
            bool foundCurrentlySelected = false;
            IHQClient firstHQ = null;
            foreach(KeyValuePair<int, IHQClient> idHQPair in APP.gameClient().getHQDictionary())
            {
                if (idHQPair.Value != null)
                {
                    if (firstHQ == null)
                    {
                        firstHQ = idHQPair.Value;
                    }

                    if (foundCurrentlySelected)
                    {
                        nextTileToLookAt = idHQPair.Value.tileClient();
                        break;
                    }

                    if (idHQPair.Value == currentHQ)
                    {
                        foundCurrentlySelected = true;
                    }
                }
            }

            if (nextTileToLookAt == null &&
                firstHQ != null)
            {
                nextTileToLookAt = firstHQ.tileClient();
            }
        }

        // The camera moves through processButtonClick's VIEW_TILE case, then the tile is selected.
        if (nextTileToLookAt != null)
        {
            processButtonClick((int)ItemType.VIEW_TILE, nextTileToLookAt.getID(), 0);
            listener.setSelectedItem(ItemType.TILE, nextTileToLookAt.getID());
        }
    }

    /// <summary>
    /// Enters tile claim selection mode only if the player has claims left; otherwise plays the
    /// error sound.
    /// </summary>
    private void SetClaimMode()
    {
        IPlayerClient playerClient = APP.gameClient().playerClient(APP.getActivePlayer());
        if (playerClient.getClaims() > 0)
        {
            listener.getSelectionManager().SetSelectionMode(MSelectionManager.SelectionType.CLAIM_TILE, -1);
        }
        else
        {
            listener.GetHUDAudio().playErrorSound();
        }
    }

    /// <summary>
    /// Acts on the selected tile in priority order: scrap an owned building (all of its type when
    /// bAll), abandon an owned construction, cancel a claim, then cancel a construction. Only the
    /// first applicable step runs.
    /// </summary>
    private void DeleteBuilding(bool bAll)
    {
        IPlayerClient playerClient = APP.gameClient().playerClient(APP.getActivePlayer());
        ITileClient tile = listener.GetSelectedTile();
        if (tile != null)
        {
            IBuildingClient building = listener.GetSelectedBuilding();
            IConstructionClient construction = listener.GetSelectedConstruction();
            // Ownership is checked here because the selection can be another player's building or
            // construction.
            if (building != null && building.getOwner() == APP.getActivePlayer())
            {
                if (bAll)
                {
                    scrapAllBuildingsOfType(building);
                }
                else
                {
                    scrapBuilding(building);
                }
            }
            else if (construction != null && construction.getOwner() == APP.getActivePlayer())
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

    /// <summary>
    /// The scrap sound varies with the player's recycle scrap setting and plays before the request
    /// is sent.
    /// </summary>
    private void scrapBuilding(IBuildingClient building)
    {
        listener.GetHUDAudio().playBuildingScrap(APP.activePlayerClient().isRecycleScrap());
        GameAction.sendScrap(building);
    }

    private void scrapAllBuildingsOfType(IBuildingClient building)
    {
        listener.GetHUDAudio().playBuildingScrapAllOfType(APP.activePlayerClient().isRecycleScrap());
        GameAction.sendScrapAll(building);
    }

    /// <summary>
    /// Each press removes one layer: an active selection mode first, then a selected item, and with
    /// neither it opens the options screen.
    /// </summary>
    private void CancelSelection()
    {
        if (listener.getSelectionManager().GetSelectionType() != MSelectionManager.SelectionType.NONE)
        {
            listener.getSelectionManager().ClearSelectionMode();
        }
        else if (listener.getSelectedItemType() != ItemType.NONE)
        {
            listener.EscapeSelection();
            listener.clearSelectedItem();
        }
        else
        {
            listener.ShowOptionScreen();
        }
    }

    /// <summary>
    /// The bid key is ignored when no auction is running; the HUD button calls tryToBidOnAuction
    /// directly.
    /// </summary>
    private void BidOnAuction()
    {
        if (APP.gameClient().isAuction())
        {
            tryToBidOnAuction();
        }
    }

    /// <summary>
    /// Renderer checks guard against the game renderer being absent.
    /// </summary>
    private void ToggleHexGrid()
    {
        if (APP.GameRenderer != null)
        {
            APP.GameRenderer.HexGridVisible = !APP.GameRenderer.HexGridVisible;
        }
    }

    /// <summary>
    /// Acts as a toggle: clears the paths if any are shown, otherwise shows all of them.
    /// </summary>
    private void ToggleShipmentPaths()
    {
        if (APP.GameRenderer != null)
        {
            if(APP.GameRenderer.ShipmentPathRenderer.HasShipmentPaths())
            {
                APP.GameRenderer.ShipmentPathRenderer.ClearPaths();
            }
            else
            {
                APP.GameRenderer.ShipmentPathRenderer.ShowAllPaths();
            }
        }
    }

    /// <summary>
    /// Per-frame update, screen submitted text, load and close hooks, and popup results need no
    /// handling on this screen.
    /// </summary>
    public override void update()
    {

    }

    public override void processSubmitText(string text)
    {

    }

    #region ON LOAD FUNCTIONS
    public override void loadScreen()
    {
    }
    #endregion

    #region ON CLOSE FUNCTIONS
    public override void closeScreen()
    {
    }
    #endregion

    #region HANDLE INPUT
    public override void processPopupResult(int popupID, int userData1, int userData2, int userData3)
    {

    }

    /// <summary>
    /// Camera input stays enabled while this screen is active.
    /// </summary>
    public override bool isCameraInputDisabled()
    {
        return false;
    }

    /// <summary>
    /// Uses the listener's game phase, not this screen's currentGamePhase: an off-centred camera
    /// once founded, centred while scanning.
    /// </summary>
    public override CameraOffsetType getCameraOffsetType()
    {
        return (listener.GetGamePhase() == GamePhaseType.GAMEPHASE_FOUNDED) ? CameraOffsetType.OFF_CENTERED : CameraOffsetType.CENTERED;
    }
    #endregion

    /// <summary>
    /// Sends the client's current auction bid only when the listener reports the bid as allowed;
    /// otherwise plays the error sound and sends nothing.
    /// </summary>
    private void tryToBidOnAuction()
    {
        if (listener.canAuctionBidSafely())
        {
            GameAction.sendAuctionBid(APP.gameClient().getAuctionBid());
        }
        else
        {
            listener.GetHUDAudio().playErrorSound();
        }
    }
}
