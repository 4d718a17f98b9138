/*
 * Runs the in-game HUD as a Unity component that sits between the game client, the UI event
 * handler and the selection manager. Start builds the helper objects; the first ready frame then
 * registers this object and its audio helper as game event listeners, sends the initial UI data,
 * frames the camera and pushes the main screen. Each later frame refreshes UI data, routes mouse
 * clicks into tile selection and lets the top screen update and read keys. Screens live on a stack
 * that is mirrored by a stack of pause flags, so closing a screen unpauses only if opening it
 * paused the game. Game events from the client become chat-style messages, alerts or win and lose
 * screens for the active player.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using OffworldInterfaces;
using System.Linq;

/// <summary>
/// Serves as game event listener, selection director and GUI listener at once, so game events, UI
/// callbacks and selection requests all land on this object. Update does nothing until both
/// Utils.isGameReady() and mIsGuiLoaded are true.
/// </summary>
public class HUDListener : MonoBehaviour, IGameEventListener, ISelectionDirector, IGuiListener
{
    // >>>>>>>>>>> Start member variables >>>>>>>>>>>

    private AppMain APP;

    /// <summary>
    /// Stays null until doFirstUpdate or ResetFromLoad fetches it, so any method that reads game
    /// before the first ready frame would dereference null.
    /// </summary>
    private IGameClient game;

    /// <summary>
    /// Set only by onGuiLoaded; both Update and UpdateUI check it.
    /// </summary>
    private bool mIsGuiLoaded;

    private MMainCamera mMainCamera;
    /// <summary>
    /// NONE only until the first updateUIGamePhase call; after that it holds SCAN or FOUNDED, and
    /// SetUIGamePhase changes it.
    /// </summary>
    private GamePhaseType gamePhase = GamePhaseType.NONE;

	public MCameraFade mCameraFade;
	
    private MSelectionManager mSelectionManager;

    public CursorCollection mCursorCollection;

    /// <summary>
    /// Taken from a sibling component in Start, so it must sit on the same GameObject, as must
    /// MMainCamera and MCameraFade.
    /// </summary>
    private HUDEventHandler mEventHandler;
    private HUDHelpText mHelpText;
    private HUDInfoBuilder mInfoBuilder;
    private HUDAudio mAudio;

    /// <summary>
    /// True from Start until doFirstUpdate finishes, so the one-time setup runs once, on the first
    /// frame where the game and GUI are both ready.
    /// </summary>
    private bool mFirstUpdate;

    /// <summary>
    /// Stored and returned as set; nothing in this class reads it.
    /// </summary>
    private OffworldInterfaces.PlayerType meStatsPlayer;

    /// <summary>
    /// Hovered item, written through setHighlightItem by UI hover callbacks and tile hovers;
    /// changing it restarts the hover timer.
    /// </summary>
    private ItemInfo mHighlightItem = new ItemInfo();
    /// <summary>
    /// Clicked item; only its TILE form feeds the tile, building, construction and HQ lookups
    /// further down.
    /// </summary>
    private ItemInfo mSelectedItem = new ItemInfo();
    
    private OffworldInterfaces.ResourceType meHighlightResource = OffworldInterfaces.ResourceType.NONE;

    //for super sizing structure icons
    private GameObject mClickToScan = null;
    //used for supersizing of buildings
    private List<ResourceType> maeMapSuperSizeResources = new List<ResourceType>();
    
	/// <summary>
	/// Screen stack, top is the active screen. It is pushed and popped together with
	/// msbShouldUnpause, so both always hold the same number of entries.
	/// </summary>
	private Stack<BaseGameScreenOld> msGameScreens = null;
    /// <summary>
    /// For each pushed screen, whether pushScreen itself paused the game; popScreen unpauses only
    /// when the matching entry is true.
    /// </summary>
    private Stack<bool> msbShouldUnpause = null;
    /// <summary>
    /// Deferred pop request, consumed at the start of the next ready Update.
    /// </summary>
    private bool mbRequestPopScreen = false;
    /// <summary>
    /// Screen to show right after a deferred pop; NUM_SCREENS means none.
    /// </summary>
    private ScreenType meNextScreen = ScreenType.NUM_SCREENS;

    private Vector3 mouseDownRight = Vector3.zero;
    private Vector3 mouseDownLeft = Vector3.zero;
    /// <summary>
    /// Greatest mouse travel, in pixels, between button down and up that still counts as a click.
    /// </summary>
    private float fMouseClickDistance = 10.0f;
    private float mfHoverStart = 0.0f;
    /// <summary>
    /// Seconds a hover must last before isTileHoverShow reports true; mfPlacementHoverWait does the
    /// same for isPlacementHoverShow.
    /// </summary>
    private float mfTileHoverWait = 0.2f;
    private float mfPlacementHoverWait = 0.05f;

    /// <summary>
    /// Only setSelectedItem changes it, clearing it when a tile becomes selected; UpdateUI shows
    /// the construction tab only while it is true.
    /// </summary>
    private bool mbBuildingToggle = false;

    private float lastAuctionBidTime;
    /// <summary>
    /// Seconds after the last observed auction bid during which canAuctionBidSafely returns false.
    /// </summary>
    private float auctionSafetyLatchTime = 0.5f;

    //waiting until it is time to actually show these messages
    private struct Message
    {
        /// <summary>
        /// Holds a message whose display is put off until the game's turn count reaches
        /// miTurnActive.
        /// </summary>
        public Message(String zMessage, String zActionInfo, int iTurnActive)
        {
            mzMessage = zMessage;
            mzActionInfo = zActionInfo;
            miTurnActive = iTurnActive;
        }

        public String mzMessage;
        public String mzActionInfo;
        public int miTurnActive;
    }

    /// <summary>
    /// Filled by onMessageEvent with messages for future turns and drained in Update once their
    /// turn comes.
    /// </summary>
    List<Message> aPendingMessages = new List<Message>();

    public enum Popups
    {
        TUTORIAL,
    };

    [HideInInspector]
    public bool mQuarterlyReportShown = false;
    [HideInInspector]
    public bool mbEverScanned = false;

    [HideInInspector]
    public int mResourceSelectionTileID = -1;
    [HideInInspector]
    public int mGeothermalSelectionTileID = -1;

    // <<<<<<<<<<< End member variables <<<<<<<<<<<<

    public static string TEXT(string key)
    {
        // The TEXT overloads and GetPluralType below forward to AppMain and the current language,
        // so HUD code can look up strings without naming AppMain.
        return AppMain.TEXT(key);
    }
    
    public static string TEXT(TextType type)
    {
        return AppMain.TEXT(type);
    }
    
    public static string TEXT(string key, params ITextVariable[] arguments)
    {
        return AppMain.TEXT(key, arguments);
    }
    
    public static string TEXT(TextType type, params ITextVariable[] arguments)
    {
        return AppMain.TEXT(type, arguments);
    }
    
    public static PluralType GetPluralType(int value)
    {
        return TextManager.CurrentLanguageInfo.GetPluralType(value);
    }

    // Use this for initialization
    void Start()
    {
        // Registers this object on the app so other code can find the HUD; OnDestroy clears the
        // reference again.
        APP = AppMain.gApp;
        APP.HUDListener = this;

        mEventHandler = GetComponent<HUDEventHandler>();
        // Registers for UI callbacks such as onGuiLoaded and onButtonClick; game event
        // registration waits for doFirstUpdate because the game client is not read yet.
        mEventHandler.addListener(this);
        mMainCamera = GetComponent<MMainCamera>();
		mCameraFade = GetComponent<MCameraFade>();
        // The selection manager, help text and info builder each receive this object so they can
        // query selection and highlight state back through it.
        mSelectionManager = new MSelectionManager(this);
        mHelpText = new HUDHelpText(this);
        mInfoBuilder = new HUDInfoBuilder(this);
        mAudio = new HUDAudio(APP, this, APP.AudioManager);
        mFirstUpdate = true;

        maeMapSuperSizeResources.Clear();

        // The stacks are created here, so screen methods called before Start would hit null
        // stacks.
        msGameScreens = new Stack<BaseGameScreenOld>();
        msbShouldUnpause = new Stack<bool>();
        mbRequestPopScreen = false;
        mbBuildingToggle = false;
        mClickToScan = null;

        aPendingMessages.Clear();
    }

    // Resets things pulled from the game when we load a savegame.
    public void ResetFromLoad()
    {
        // Repeats the listener registration done in doFirstUpdate for the game client current
        // after a load, and points the floaty resource manager and the info builder at it.
        game = APP.gameClient();
        game.gameEventsClient().addGameEventListener(mAudio);
        game.gameEventsClient().addGameEventListener(this);
        game.gameEventsClient().addGameEventListener(((GameClient)game).steamStats());
        if (floatyResourceManager != null)
        {
            floatyResourceManager.SetGame(game);
        }
        mInfoBuilder.init();
    }

    void OnDestroy()
    {
        // Clears the back-reference only while the app object still exists.
        if (AppMain.gApp != null)
        {
            AppMain.gApp.HUDListener = null;
        }
    }

    public bool UIVisible
    {
        // Forwards to the event handler; shouldCameraOffCenter also reads it and never offsets the
        // camera while the UI is hidden.
        get { return mEventHandler.UIVisible; }
        set { mEventHandler.UIVisible = value; }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing below runs until the game is ready and the GUI has reported loading, so
        // doFirstUpdate always sees a loaded GUI.
        if (Utils.isGameReady() && mIsGuiLoaded)
        {
            if (mFirstUpdate)
            {
                doFirstUpdate();
            }

            // Pops here rather than inside the requesting click handler; a next screen set by
            // PopAndShowNextScreen is shown right after the pop and then reset.
            if (mbRequestPopScreen)
            {
                popScreen();
                mbRequestPopScreen = false;
                if (meNextScreen != ScreenType.NUM_SCREENS)
                {
                    showScreen(meNextScreen);
                    meNextScreen = ScreenType.NUM_SCREENS;
                }
            }

            // timeOfExit stays 0 until transitionToQuickMatch sets it; from then on every frame
            // returns early, skipping UI, selection and screen updates.
            if (timeOfExit == 0)
            {
                if (APP.IsSeekingQuickmatch && APP.TachyonManager.MatchStatus == TachyonManager.MatchmakerStatus.MatchFound)
                {
                    transitionToQuickMatch();
                }
            }
            else
            {
                // Once the five-second countdown passes, the countdown popup is removed and the
                // app is told to leave the current game.
                if (Time.unscaledTime > timeOfExit)
                {
                    PopupManager.removeTopPopup();
                    APP.setExitCurrentGame(true);
                }

                return;
            }

            BaseGameScreenOld curScreen = getActiveScreen();

            // Camera input is off when the active screen asks for it or when the UI is not taking
            // input; with an empty screen stack only the second test counts.
            mMainCamera.isInputDisabled = curScreen != null ? curScreen.isCameraInputDisabled() : false;
            mMainCamera.isInputDisabled |= !mEventHandler.UIReceivesInput;
            // Shifts the camera target by mCameraCenterOffset only when the first screen on the
            // stack that sets an offset asks for OFF_CENTERED.
            mMainCamera.targetCenterOffset = shouldCameraOffCenter() ? mCameraCenterOffset : Vector2.zero;

            UpdateUI();
            UpdateSelection();

            // Only the top screen gets update; screens below it are not updated this frame.
            ApplyScreenFunction((s) => s.update());

            // Floaty Resource Stuff ---
            if (floatyResourceManager != null) floatyResourceManager.Update();

            mAudio.Update();

            // Sends every pending message whose turn has come. The scan restarts after each
            // removal so RemoveAt never shifts an entry past the index; with messages for turns 3,
            // 9 and 4 at turn 5, the first pass sends turn 3, the second sends turn 4, and the
            // turn 9 message stays queued.
            bool bRepeat;
            do
            {
                bRepeat = false;
                for (int i = 0; i < aPendingMessages.Count; ++i)
                {
                    if (aPendingMessages[i].miTurnActive <= game.getTurnCount())
                    {
                        getEventHandler().sendMessage(aPendingMessages[i].mzMessage, aPendingMessages[i].mzActionInfo);
                        aPendingMessages.RemoveAt(i);
                        bRepeat = true;
                        break;
                    }
                }
            }
            while (bRepeat);

            // We latch the "hover time" so that it doesn't count as starting a new hover to start showing floating stats.
            // Not sure if there is a better way to do that.
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
            {
                // Holding any mouse button keeps pushing the hover start forward, so
                // isTileHoverShow and isPlacementHoverShow stay false until the buttons are
                // released and the wait passes.
                mfHoverStart = Time.unscaledTime;
            }
        }
    }

    /// <summary>
    /// One-time setup for a newly ready game. Listeners must be registered before the info builder
    /// is initialised and init data is sent, and the main screen is pushed without pausing, so it
    /// sits at the bottom of the stack under every popup.
    /// </summary>
    private void doFirstUpdate()
    {
        game = APP.gameClient();
        game.gameEventsClient().addGameEventListener(mAudio);
        game.gameEventsClient().addGameEventListener(this);
        game.gameEventsClient().addGameEventListener(((GameClient)game).steamStats());

        mInfoBuilder.init();
        sendInitData();
        makeCameraBoundaries();

        // Starts the camera on the active player's start tile without animation, then fades the
        // view in over one second.
        mMainCamera.LookAtImmediate(APP.activePlayerClient().startTile().getWorldPosition());

        mCameraFade.FadeIn(1.0f);

        pushScreen(new MainGameScreenOld(this), false);

        // A game setup with an intro body gets a tutorial popup built from its title, body and
        // button texts; it is pushed above the main screen and pauses single-player games.
        if (game.getGameSetup() != GameSetupType.NONE && APP.infos().gameSetup(game.getGameSetup()).meIntroBody != TextType.NONE)
        {
            ShowPopup((int)Popups.TUTORIAL, TEXT(APP.infos().gameSetup(game.getGameSetup()).meIntroTitle), TEXT(APP.infos().gameSetup(game.getGameSetup()).meIntroBody), TEXT(APP.infos().gameSetup(game.getGameSetup()).meIntroButton));
        }

        // Campaign games show a start popup on campaign turn 0 and, on later turns, the level
        // event popup when the current level has one.
        if (APP.gameClient().isCampaign())
        {
            if (APP.Campaign.getTurn() == 0)
            {
                ShowPopup((int)Popups.TUTORIAL, TEXT("TEXT_CAMPAIGN_START_TITLE"), TEXT("TEXT_CAMPAIGN_START_DESC"), TEXT("TEXT_GENERIC_OK"));
            }
            else
            {
                OffworldInterfaces.EventLevelType levelEvent = AppMain.gApp.Campaign.getLevelEvent(game.getLevel());
                if (levelEvent != OffworldInterfaces.EventLevelType.NONE)
                {
                    ShowPopup((int)Popups.TUTORIAL, TEXT(APP.infos().eventLevel(levelEvent).meName), TEXT(APP.infos().eventLevel(levelEvent).meDesc), TEXT("TEXT_GENERIC_OK"));
                }
            }
        }

        // The optional floaty resource manager needs the camera and game before its Update runs.
        if (floatyResourceManager != null)
        {
            floatyResourceManager.Init(mMainCamera);
            floatyResourceManager.SetGame(game);
        }

        mFirstUpdate = false;
    }

    /// <summary>
    /// Rebuilds the per-frame UI data. The phase is checked first so that panel visibility matches
    /// the HQ state before the tabs are filled.
    /// </summary>
    private void UpdateUI()
    {
        if (!Utils.isGameReady() || !mIsGuiLoaded)
            return;

        updateUIGamePhase(false);

        if (GetGamePhase() != GamePhaseType.NONE)
        {
            UIGameData gameData = getInfoBuilder().buildGameData();
            getEventHandler().UpdateGameData(gameData);
            getEventHandler().updateResourceTab(getInfoBuilder().getResourceTab());
            
            bool bRightClickTab = false;
            IBuildingClient building = GetSelectedBuilding();
            // Only a selected building owned by the active player gets an order tab, chosen from
            // its building class order type: research, patent, espionage or launch. Any other
            // class leaves bRightClickTab false.
            if (building != null && building.getOwner() == APP.getActivePlayer())
            {
                var pClass = APP.infos().buildingClass(APP.infos().building(building.getType()).meClass);
                if (pClass.meOrderType == OrderType.RESEARCH)
                {
                    bRightClickTab = true;
                    getEventHandler().updateResearchTab(getInfoBuilder().getResearchTab());
                }
                else if (pClass.meOrderType == OrderType.PATENT)
                {
                    getEventHandler().updatePatentTab(getInfoBuilder().getPatentTab());
                    bRightClickTab = true;
                }
                else if (pClass.meOrderType == OrderType.ESPIONAGE)
                {
                    getEventHandler().updateEspionageTab(getInfoBuilder().getEspionageTab());
                    bRightClickTab = true;
                }
                else if (pClass.meOrderType == OrderType.LAUNCH)
                {
                    getEventHandler().updateOffworldTab(getInfoBuilder().getOffworldTab());
                    bRightClickTab = true;
                }
            }
            // The construction tab is refreshed only while the building toggle is on and no order
            // tab was filled this frame.
            if (!bRightClickTab && getBuildingToggle())
            {
                getEventHandler().updateConstructionTab(getInfoBuilder().getConstructionTab());
            }

            
            getEventHandler().updatePartialData(getInfoBuilder().buildGameMouseover());

            // During scanning the scan and found-order mouseovers are also refreshed each frame.
            if (GetGamePhase() == GamePhaseType.GAMEPHASE_SCAN)
            {
                getEventHandler().showScanMouseover(getInfoBuilder().buildScanMouseover());
                getEventHandler().showFoundOrderMouseover(getInfoBuilder().buildFoundOrderMouseover());
            }
        }

        // Key input goes only to the top screen; this runs after the data refresh.
        ApplyScreenFunction((s) => s.processKeyInput());

        updateCursorState();
    }

    /// <summary>
    /// Bounds the camera to a rectangle centred on the origin, scaled from the map's tile counts,
    /// with height left open. A 40 by 30 map gives width 346.4 and length 225, so x stays within
    /// ±173.2 and z within ±112.5.
    /// </summary>
    private void makeCameraBoundaries()
    {
        float width = game.getMapWidth() * 8.66f;
        float length = game.getMapHeight() * 7.5f;

        Vector3 min = new Vector3(-width / 2.0f, float.MinValue, -length / 2.0f);
        Vector3 max = new Vector3(width / 2.0f, float.MaxValue, length / 2.0f);
        mMainCamera.SetBoundaries(min, max);
    }

	/// <summary>
	/// Only sets the normal cursor while the mouse is over the UI; off the UI this method leaves
	/// the cursor unchanged.
	/// </summary>
	private void updateCursorState()
	{
        if (mCursorCollection == null)
            return;

		// Let HTML manage its cursor contents.
		if (mEventHandler.isMouseOnUI())
		{
            CursorCollection.SetCursor(mCursorCollection.normal);

			return;
		}
	}

    private void sendInitData()
    {
        mEventHandler.InitGameData(mInfoBuilder.buildInitGameData());
    }

    /// <summary>
    /// The phase follows whether the active player has founded an HQ: FOUNDED once it has, SCAN
    /// before. force makes SetUIGamePhase apply the panel states again even when the phase is
    /// unchanged.
    /// </summary>
    private void updateUIGamePhase(bool force)
    {
        bool bFoundHQ = APP.activePlayerClient().isHQFounded();
        SetUIGamePhase(bFoundHQ ? GamePhaseType.GAMEPHASE_FOUNDED : GamePhaseType.GAMEPHASE_SCAN, force);
    }

    public void setCursorState(string cursorState)
    {
        mEventHandler.setCursorState(cursorState);
    }

    public void setConsumesInput(bool value)
    {
        mEventHandler.UIReceivesInput = value;
    }

    // Try to apply a selection made by click
    private void UpdateSelection()
    {
        // Turns raw mouse input into selection. A press and a release of the same button within
        // fMouseClickDistance pixels counts as a click: pressing at (100,100) and releasing at
        // (106,108) gives exactly 10, which is not below 10, so it is not a click.
        if (mIsGuiLoaded && Utils.isGameReady())
        {
            // Mouse Selection
            if (!mEventHandler.isMouseOnUI()) // Ignore mouse hover when over the LansaNix. It is handled by that mReceivesInput only when it signals.
            {
                if (Input.GetMouseButtonDown(1))
                {
                    mouseDownRight = Input.mousePosition;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    mouseDownLeft = Input.mousePosition;
                }

                if (Input.GetMouseButtonUp(1))
                {
                    // If the mouse stayed vaguely in the same place, it is a click.
                    if ((Input.mousePosition - mouseDownRight).magnitude < fMouseClickDistance)
                    {
                        // A right click escapes any selection mode and clears the selected item.
                        EscapeSelection();
                        clearSelectedItem();
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // If the mouse stayed vaguely in the same place, it is a click.
                    if ((Input.mousePosition - mouseDownLeft).magnitude < fMouseClickDistance)
                    {
                        // A left click hands the mouse-over tile to the selection manager, which
                        // applies the current selection mode.
                        ApplySelection();
                    }
                }

                // The mouse-over tile is fed in only while the pointer is off the UI.
                mSelectionManager.SetMouseOverTile(mMainCamera.GetMouseOverTile());
            }
            else if (getHighlightItemType() == ItemType.TILE)
            {
                // Moving onto the UI drops a tile highlight, but highlights that came from UI
                // hovers stay.
                clearHighlightItem();
            }

            // The selection manager updates every ready frame, whether or not the mouse is on the
            // UI.
            mSelectionManager.Update();
        }
    }

    public void onGuiLoaded()
    {
        mIsGuiLoaded = true;
    }

    /// <summary>
    /// A reloaded GUI has lost its state, so init data is sent again and the phase panels are
    /// forced back into place.
    /// </summary>
    public void onGuiReloaded()
    {
        sendInitData();
        updateUIGamePhase(true);
    }

    /// <summary>
    /// Button clicks, right clicks and submitted text all go to the top screen only; with an empty
    /// stack they are dropped.
    /// </summary>
    public void onButtonClick(int userData1, int userData2, int userData3)
    {
        ApplyScreenFunction((s) => s.processButtonClick(userData1, userData2, userData3));
    }

    public void onButtonRightClick(int userData1, int userData2, int userData3)
    {
        ApplyScreenFunction((s) => s.processRightButtonClick(userData1, userData2, userData3));
    }

    public void onHover(int userData1, int userData2, int userData3)
    {
        // The first user value is cast to ItemType; setHighlightItem ignores the hover unless the
        // main screen is on top.
        setHighlightItem((ItemType)userData1, userData2, userData3);
    }

    public void onSubmitText(string text)
    {
        ApplyScreenFunction((s) => s.processSubmitText(text));
    }

    /// <summary>
    /// Empty body: submitted text that carries metadata does nothing.
    /// </summary>
    public void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text)
    {
    }

    //popup management
    //generic popup
    public void ShowPopup(int id, String title, String body, String button)
    {
        // Pushes the popup screen, pausing single-player games, before opening the popup, so the
        // popup's close button is handled by the PopupGameScreen on top of the stack.
        pushScreen(new PopupGameScreen(this, id), true);

        List<UIButton> buttons = new List<UIButton>();
        buttons.Add(new UIButton(button, null, GuiUtils.buildActionInfo(ItemType.CLOSE_POPUP, -1, -1), null));
        mEventHandler.OpenPopup(new UIPopupData(title, body, buttons));
    }

    /// <summary>
    /// Only GAME_MENU and POST_GAME map to a screen; any other type does nothing.
    /// </summary>
    public void showScreen(ScreenType eScreen)
    {
        switch (eScreen)
        {
            case ScreenType.GAME_MENU:
                ShowOptionScreen();
                break;
            case ScreenType.POST_GAME:
                ShowPostGameScreen();
                break;
        }
    }

    //character screen
    public void showCharacterScreen(string imageStr, string dialog, List<UIButton> buttons)
    {
        // The two trailing values are always the strings "50" and "50".
        mEventHandler.showCharacterScreen(new UICharacterScreenData(imageStr, dialog, 50.ToString(), 50.ToString(), buttons));
    }

    public void hideCharacterScreen()
    {
        mEventHandler.hideCharacterScreen();
    }

    /// <summary>
    /// Builds the in-game menu, pushed with a pause request. Each button carries an ItemType and a
    /// choice number that the OptionScreen handles: resume, post-game report, settings, exit to
    /// menu, exit game and concede.
    /// </summary>
    public void ShowOptionScreen()
    {
        pushScreen(new OptionScreen(this), true);
        
        List<UIOptionScreenButton> buttons = new List<UIOptionScreenButton>();
        buttons.Add(new UIOptionScreenButton(TEXT("TEXT_HUDLISTENER_RESUME_GAME"), GuiUtils.buildActionInfo(ItemType.CLOSE_POPUP, 0, 0), null));

        // The post-game report is offered only once the game is over for this player, or in
        // playback or observer mode.
        if (APP.gameOverForPlayer() || APP.IsPlayback || APP.IsObserver)
        {
            buttons.Add(new UIOptionScreenButton(TEXT("TEXT_HUDLISTENER_POST_GAME_REPORT"), GuiUtils.buildActionInfo(ItemType.POPUP_CHOICE, 0, 0), null));
        }

        buttons.Add(new UIOptionScreenButton(TEXT("TEXT_HUDLISTENER_SETTINGS"), GuiUtils.buildActionInfo(ItemType.POPUP_CHOICE, 1, 0), null));
        
        string zExitGameText = string.Empty;
        string zConcedeClass = null;
        string zExitOffworldClass = null;
        string zExitGameClass = null;

        // Finished, playback, observer and tutorial games show a plain exit and hide concede.
        // Campaign, skirmish and daily challenge show exit-and-save. In any other mode both exit
        // buttons get the hidden class, and the first one keeps an empty label.
        if (APP.gameOverForPlayer() || APP.IsPlayback || APP.IsObserver || APP.GameMode == GameModeType.TUTORIAL) 
        {
            zExitGameText = TEXT("TEXT_HUDLISTENER_EXIT_GAME");
            zConcedeClass = "hidden";
        }
        else if (APP.GameMode == GameModeType.CAMPAIGN || APP.GameMode == GameModeType.SKIRMISH || APP.GameMode == GameModeType.DAILY_CHALLENGE)
        {
            zExitGameText = TEXT("TEXT_HUDLISTENER_EXIT_GAME_AND_SAVE");
        }
        else
        {
            zExitOffworldClass = "hidden";
            zExitGameClass = "hidden";
        }

        // The concede button is left out entirely once the active player has conceded.
        if (!APP.activePlayerClient().isConcede())
        {
            buttons.Add(new UIOptionScreenButton(TEXT("TEXT_HUDLISTENER_CONCEDE"), GuiUtils.buildActionInfo(ItemType.POPUP_CHOICE, 4, 0), zConcedeClass));
        }

        buttons.Add(new UIOptionScreenButton(zExitGameText, GuiUtils.buildActionInfo(ItemType.POPUP_CHOICE, 3, 0), zExitOffworldClass));
        buttons.Add(new UIOptionScreenButton(TEXT("TEXT_HUDLISTENER_EXIT_OFFWORLD"), GuiUtils.buildActionInfo(ItemType.POPUP_CHOICE, 2, 0), zExitGameClass));

        List<UIOptionScreenSlider> sliders = new List<UIOptionScreenSlider>();
        sliders.Add(new UIOptionScreenSlider("-", GuiUtils.buildActionInfo(ItemType.CLOSE_POPUP, 0, 0), null, "+", GuiUtils.buildActionInfo(ItemType.CLOSE_POPUP, 0, 0), null, "Volume: 5"));

        mEventHandler.showOptionsMenu(new UIOptionsScreenData(TEXT("TEXT_HUDLISTENER_OPTIONS"), sliders, buttons));
    }

    public void showResourceBuildingScreen()
    {
        // Pushed with a pause request, and its only button is Close.
        pushScreen(new ResourceBuildingScreen(this), true);

        List<UIOptionScreenButton> buttons = new List<UIOptionScreenButton>();
        buttons.Add(new UIOptionScreenButton(TEXT("TEXT_HUDLISTENER_CLOSE"), GuiUtils.buildActionInfo(ItemType.CLOSE_POPUP, 0, 0), null));

        mEventHandler.showResourceBuildingScreen(new UIResourceBuildingScreenData(buttons));
    }
    
    public void ShowChatScreen()
    {
        pushScreen(new ChatScreen(this), true);
        mEventHandler.ShowChatScreen(new UIChatScreenData());
    }

    public void ShowPostGameScreen()
    {
        // The post-game screen opens only in single-player games, after this player's game is
        // over, in playback or observer mode, or in internal builds; otherwise the call does
        // nothing. Selection mode is cleared first so no placement stays active under it.
        if (game.isOriginalSinglePlayer() || APP.gameOverForPlayer() || APP.IsPlayback || APP.IsObserver || Version.IsInternalBuild)
        {
            mSelectionManager.ClearSelectionMode();
            pushScreen(new PostGameScreen(this), GameHelpers.CanPauseWithoutGuilt());
        }
    }

    /// <summary>
    /// Defers both the pop and the next screen to the next Update, so the calling screen's code
    /// finishes before it is closed.
    /// </summary>
    public void PopAndShowNextScreen(ScreenType eNewScreenType)
    {
        mbRequestPopScreen = true;
        meNextScreen = eNewScreenType;
    }

    /// <summary>
    /// Has no effect once the game is over; otherwise it resigns through the app and sends the
    /// concede action.
    /// </summary>
    public void Concede()
    {
        if (!APP.gameClient().isGameOver())
        {
            APP.ResignCurrentGame();

            GameAction.sendConcede();
        }
    }

    public MSelectionManager getSelectionManager() { return mSelectionManager; }
    
    //needed by the tutorial:
    //to doa "click to scan" icon in the world
    private void spawnClickToScan()
    {
        //spawn it at the start tile
        Vector3 cornerTileCenter = APP.activePlayerClient().startTile().getWorldPosition();
        // The spawned object is stored so SetUIGamePhase can deactivate it when the HQ is founded.
        mClickToScan = APP.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_CLICKTOSCAN, cornerTileCenter, null);
    }

    /// <summary>
    /// Applies a phase by setting the UI state name and showing or hiding named panels. It runs
    /// only when the phase changes or force is set.
    /// </summary>
    public void SetUIGamePhase(GamePhaseType newGamePhase, bool force)
    {
        if (gamePhase != newGamePhase || force)
        {
            gamePhase = newGamePhase;

            switch (gamePhase)
            {
                case GamePhaseType.GAMEPHASE_SCAN:
                    mEventHandler.changeGameState("founding");
                    mEventHandler.setHidden("ResourceList", true);
                    mEventHandler.setHidden("HQList", false);
                    mEventHandler.setHidden("HQInfo", true);
                    mEventHandler.setHidden("FoundingStats", false);
                    mEventHandler.setHidden("GameStats", true);
                    mEventHandler.setHidden("nonResourceBuildings", true);
                    mEventHandler.setHidden("auctionPopover", true);

                    // While scanning, every resource type from 0 up to resourcesNum() is
                    // supersized on the map.
                    List<ResourceType> supersizeResources = new List<ResourceType>();
                    for (ResourceType r = 0; r < APP.infos().resourcesNum(); r++)
                    {
                        supersizeResources.Add(r);
                    }
                    APP.GameRenderer.SetSuperSizeResources(supersizeResources);

                    // Maps with the REVEAL_MAP option get no click-to-scan marker.
                    if (!game.isGameOption(GameOptionType.REVEAL_MAP)) // Skip this part of the tutorial in the demo.
                    {
                        spawnClickToScan();
                    }
                    break;
                case GamePhaseType.GAMEPHASE_FOUNDED:
                    mEventHandler.changeGameState("normal");
                    mEventHandler.setHidden("ResourceList", false);
                    mEventHandler.setHidden("HQList", true);
                    mEventHandler.setHidden("HQInfo", true);
                    mEventHandler.setHidden("FoundingStats", true);
                    mEventHandler.setHidden("GameStats", false);
                    mEventHandler.setHidden("nonResourceBuildings", false);
                    mEventHandler.setHidden("auctionPopover", false);
                    // After founding, supersizing is cleared and the click-to-scan marker, if
                    // spawned, is deactivated.
                    APP.GameRenderer.ClearSuperSizeResources();
					if (mClickToScan != null)
					{
                    	mClickToScan.SetActive(false);
					}
                    break;
                default:
                    Debug.DebugBreak(); // Unrecognized GamePhase
                    break;
            }
        }
    }

    /// <summary>
    /// Drops the UI selection, hides HQ info and leaves any selection mode. Each SetSelected method
    /// below calls this first, so only one selection mode is active at a time.
    /// </summary>
    public void EscapeSelection()
    {
        mEventHandler.setSelected(null);
        mEventHandler.setHidden("HQInfo", true);
        mSelectionManager.ClearSelectionMode();
    }

    private void ApplySelection()
    {
        mSelectionManager.ApplySelection();
    }

    public void SetSelectedHQ(HQType eHQ)
    {
        EscapeSelection();

        mEventHandler.setHidden("HQInfo", false);
        // Enters HQ placement with the HQ type as selection data; getPlacingHQ reads it back.
        mSelectionManager.SetSelectionMode(MSelectionManager.SelectionType.FOUND_HQ, (int)eHQ);
    }

    public void SetSelectedBuilding(BuildingType eBuilding)
    {
        EscapeSelection();

        // Rebuild the resources to supersize
        maeMapSuperSizeResources.Clear();

        InfoBuilding building = APP.infos().building(eBuilding);
        for (ResourceType r = 0; r < APP.infos().resourcesNum(); r++)
        {
            if (building.maiResourceMining[(int)r] > 0)
            {
                maeMapSuperSizeResources.Add(r);
            }
        }

        APP.GameRenderer.SetSuperSizeResources(maeMapSuperSizeResources);
        mSelectionManager.SetSelectionMode(MSelectionManager.SelectionType.CONSTRUCT_BUILDING, (int)eBuilding);
    }

    public void SetSelectedSabotage(SabotageType eSabotage)
    {
        EscapeSelection();
        mSelectionManager.SetSelectionMode(MSelectionManager.SelectionType.DO_SABOTAGE, (int)eSabotage);
    }

    public void SetSelectedClaimTile()
    {
        EscapeSelection();
        // -1 is the selection data for claiming, which takes no type.
        mSelectionManager.SetSelectionMode(MSelectionManager.SelectionType.CLAIM_TILE, -1);
    }

    public ItemType getHighlightItemType()
    {
        return mHighlightItem.meType;
    }

    public int getHighlightItemData1()
    {
        return mHighlightItem.miData1;
    }

    public int getHighlightItemData2()
    {
        return mHighlightItem.miData2;
    }

    public bool isHighlightItem(ItemType eType, int iData1, int iData2)
    {
        return eType == getHighlightItemType() && iData1 == getHighlightItemData1() && iData2 == getHighlightItemData2();
    }

    /// <summary>
    /// Hover changes count only while the main screen is on top, so popups and menus freeze the
    /// highlight. Any change of type or data restarts the hover timer; repeating the same hover
    /// does not.
    /// </summary>
    public void setHighlightItem(ItemType eType, int iData1, int iData2)
    {
        if (getActiveScreenType() != ScreenType.MAIN)
        {
            return;
        }

        if (mHighlightItem.meType != eType || mHighlightItem.miData1 != iData1 || mHighlightItem.miData2 != iData2)
        {
            mHighlightItem.meType = eType;
            mHighlightItem.miData1 = iData1;
            mHighlightItem.miData2 = iData2;
            mfHoverStart = Time.unscaledTime;
        }
    }

    public void clearHighlightItem()
    {
        setHighlightItem(ItemType.NONE, 0, 0);
    }

    /// <summary>
    /// True once mfTileHoverWait seconds (0.2) of unscaled time have passed since the hover last
    /// changed; isPlacementHoverShow uses the 0.05 second wait in the same way.
    /// </summary>
    public bool isTileHoverShow() 
    { 
        return Time.unscaledTime - mfHoverStart >= mfTileHoverWait; 
    }

    public bool isPlacementHoverShow()
    {
        return Time.unscaledTime - mfHoverStart >= mfPlacementHoverWait;
    }

    public ItemType getSelectedItemType()
    {
        return mSelectedItem.meType;
    }

    public int getSelectedItemData1()
    {
        return mSelectedItem.miData1;
    }

    public int getSelectedItemData2()
    {
        return mSelectedItem.miData2;
    }

    public bool isSelectedItem(ItemType eType, int iData1, int iData2)
    {
        return eType == getSelectedItemType() && iData1 == getSelectedItemData1() && iData2 == getSelectedItemData2();
    }
    
    /// <summary>
    /// FOUND asks whether the active player may found the selected HQ type on the tile, and
    /// CONSTRUCT asks whether it may build the selected building type there. Any other selection
    /// returns false.
    /// </summary>
    public bool canTakeSelectedAction(ITileClient tile)
    {
        PlayerType thePlayer = APP.getActivePlayer();

        IPlayerClient pc = game.playerClient(thePlayer);

        if (getSelectedItemType() == ItemType.FOUND)
        {
            return pc.canFound(tile, (HQType)getSelectedItemData1(), true, null);
        }

        if (getSelectedItemType() == ItemType.CONSTRUCT)
        {
            return pc.canConstruct(tile, (BuildingType)getSelectedItemData1(), true, true, true, null);
        }

        return false;
    }

    /// <summary>
    /// Writes the selection only on a change. A tile selection turns the building toggle off, so
    /// the construction tab closes when the player picks a tile.
    /// </summary>
    public void setSelectedItem(ItemType eNewType, int iNewData1, int iNewData2 = -1)
    {
        ItemType eOldType = getSelectedItemType();
        int iOldData1 = getSelectedItemData1();
        int iOldData2 = getSelectedItemData2();

        if (eOldType != eNewType || iOldData1 != iNewData1 || iOldData2 != iNewData2)
        {
            mSelectedItem.meType = eNewType;
            mSelectedItem.miData1 = iNewData1;
            mSelectedItem.miData2 = iNewData2;

            if (GetSelectedTile() != null)
            {
                setBuildingToggle(false);
            }
        }
    }
    
    public void clearSelectedItem()
    {
        // Passes 0 as the second value, whereas the default for a new selection is -1.
        setSelectedItem(ItemType.NONE, 0, 0);
    }

    /// <summary>
    /// Returns a tile ID only while a TILE is selected, and -1 otherwise; the lookups below chain
    /// from it.
    /// </summary>
    public int GetSelectedTileID()
    {
        if (getSelectedItemType() == ItemType.TILE)
        {
            return getSelectedItemData1();
        }

        return -1;
    }

    public ITileClient GetSelectedTile()
    {
        int iTileID = GetSelectedTileID();
        // -1 gives null without asking the game client.
        return iTileID == -1 ? null : game.tileClient(iTileID);
    }

    public int getSelectedHQID()
    {
        IHQClient hq = GetSelectedHQ();
        return hq == null ? -1 : hq.getID();
    }

    /// <summary>
    /// Resolves the selected tile's HQ ID through the game client, returning null when no tile is
    /// selected or the tile has no HQ (ID -1).
    /// </summary>
    public IHQClient GetSelectedHQ()
    {
        ITileClient tile = GetSelectedTile();

        if (tile != null)
        {
            int iHQID = tile.getHQID();

            return iHQID == -1 ? null : game.hqClient(iHQID);
        }

        return null;
    }

    /// <summary>
    /// HQ.NONE unless the selection manager is in HQ placement mode, in which case its data is the
    /// HQ type.
    /// </summary>
    public HQType getPlacingHQ()
    {
        if (mSelectionManager.GetSelectionType() == MSelectionManager.SelectionType.FOUND_HQ)
        {
            return (HQType)mSelectionManager.GetSelectionData();
        }

        return HQType.NONE;
    }

    public int getSelectedBuildingID()
    {
        IBuildingClient building = GetSelectedBuilding();
        return building == null ? -1 : building.getID();
    }

    /// <summary>
    /// Null when no tile is selected; otherwise the tile's building, and GetSelectedConstruction
    /// works the same way for constructions.
    /// </summary>
    public IBuildingClient GetSelectedBuilding()
    {
        IBuildingClient building = null;
        ITileClient tile = GetSelectedTile();

        if (tile != null)
        {
            building = tile.buildingClient();
        }

        return building;
    }

    public int getSelectedConstructionID()
    {
        IConstructionClient construction = GetSelectedConstruction();
        return construction == null ? -1 : construction.getID();
    }

    public IConstructionClient GetSelectedConstruction()
    {
        IConstructionClient construction = null;
        ITileClient tile = GetSelectedTile();

        if (tile != null)
        {
            construction = tile.constructionClient();
        }

        return construction;
    }

    public bool isNothingSelected()
    {
        return getSelectedItemType() == ItemType.NONE;
    }

    public ResourceType getHighlightResource() 
    { 
        return meHighlightResource; 
    }
    
    public HUDHelpText getHelpText() { return mHelpText; }
    public HUDInfoBuilder getInfoBuilder() { return mInfoBuilder; }

    public HUDEventHandler getEventHandler() { return mEventHandler; }
    public HUDAudio GetHUDAudio() { return mAudio; }

    public int getStartingHQTileID(PlayerType ePlayer)
    {
        IHQClient startingHQ = GameHelpers.getStartingHQ(ePlayer);
        // -1 when the player has no starting HQ.
        return startingHQ != null ? startingHQ.getTileID() : -1;
    }

    public PlayerType getStatsPlayer()
    {
        return meStatsPlayer;
    }

    public void setStatsPlayer(PlayerType ePlayer)
    {
        meStatsPlayer = ePlayer;
    }

    /// <summary>
    /// The toggle is read by UpdateUI to decide whether the construction tab is refreshed.
    /// </summary>
    public void setBuildingToggle(bool bBuildingToggle)
    {
        if (mbBuildingToggle != bBuildingToggle)
        {
            mbBuildingToggle = bBuildingToggle;
        }
    }

    public bool getBuildingToggle()
    {
        return mbBuildingToggle;
    }

    // BaseGameScreen stuff
    public ScreenType getActiveScreenType()
    {
        BaseGameScreenOld kCurScreen = getActiveScreen();
        return kCurScreen != null ? kCurScreen.getType() : ScreenType.NUM_SCREENS;
    }

    public BaseGameScreenOld getActiveScreen()
    {
        return (msGameScreens.Count > 0) ? msGameScreens.Peek() : null;
    }

    public BaseGameScreenOld getMainGameScreen()
    {
        // Searches the whole stack for the MAIN screen; LINQ First throws
        // InvalidOperationException if no such screen is on it.
        return msGameScreens.First((screen) => (screen.getType() == ScreenType.MAIN));
    }

    /// <summary>
    /// Runs the action on the top screen only, doing nothing when the stack is empty.
    /// </summary>
    private void ApplyScreenFunction(Action<BaseGameScreenOld> action)
    {
        BaseGameScreenOld curScreen = getActiveScreen();
        if (curScreen != null) { action(curScreen); }
    }

    /// <summary>
    /// Walks the stack from the top; the first screen whose offset type is not USE_PARENT_SETTING
    /// decides, and if none decides the camera stays centred.
    /// </summary>
    private bool shouldCameraOffCenter()
    {
        if (!UIVisible) { return false; }
        foreach (BaseGameScreenOld curScreen in msGameScreens)
        {
            if (curScreen.getCameraOffsetType() != CameraOffsetType.USE_PARENT_SETTING)
            {
                return curScreen.getCameraOffsetType() == CameraOffsetType.OFF_CENTERED;
            }
        }

        return false;
    }

    public void pushScreen(BaseGameScreenOld screen, bool bPauseGame)
    {
        bool bPausing = false;
        // Pauses only when asked, in single-player, with a local server that is not already
        // paused. A screen opened while paused records false, so closing it does not unpause the
        // game.
        if (bPauseGame && !APP.isMultiplayer() && APP.gameServer() != null && !APP.gameServer().isPaused())
        {
            APP.gameServer().togglePaused();
            bPausing = true;
        }

        // Runs before the push, while the old top screen is still active, because setHighlightItem
        // ignores changes unless MAIN is on top.
        clearHighlightItem();

        msGameScreens.Push(screen);
        // The screen loads after it is on the stack, so code it runs during loading sees it as the
        // active screen.
        screen.loadScreen();

        msbShouldUnpause.Push(bPausing);
    }

    public void requestPopScreen()
    {
        mbRequestPopScreen = true;
    }

    /// <summary>
    /// Pops the top screen at once, for a screen that must be gone before its click's next step
    /// (an exit that saves, a concede that pushes the loss screen), as HUDDirector.PopScreen does.
    /// </summary>
    public void popScreenNow()
    {
        popScreen();
        mbRequestPopScreen = false;
    }

    /// <summary>
    /// Runs from Update through mbRequestPopScreen, so a screen asking to close from its own
    /// click handler is not popped while its code is still on the stack, or from popScreenNow.
    /// An empty stack is a no-op.
    /// </summary>
    private void popScreen()
    {
        if (msGameScreens.Count > 0)
        {
            // The screen is closed while it is still on top, and then its pause flag is popped
            // with it to keep both stacks the same size.
            msGameScreens.Peek().closeScreen();
            msGameScreens.Pop();
            bool bShouldUnpause = msbShouldUnpause.Pop();
            if (bShouldUnpause && !APP.isMultiplayer())
            {
                APP.gameServer().togglePaused();
            }
        }
    }

    /// <summary>
    /// Stack enumeration runs top to bottom, so the second entry is the screen directly under the
    /// popup. With fewer than two screens nothing is told.
    /// </summary>
    public void tellParentAboutPopupResult(int popupID, int data1, int data2, int data3)
    {
        int iCount = 0;

        foreach (BaseGameScreenOld screen in msGameScreens)
        {
            ++iCount;

            if (iCount == 2)
            {
                screen.processPopupResult(popupID, data1, data2, data3);
                return;
            }
            else if (iCount > 2)
            {
                return;
            }
        }
    }

    public void addChatMessage(PlayerType ePlayer, string message)
    {
        // Null or empty chat text is dropped.
        if (message != null && message != string.Empty)
        { 
            getEventHandler().sendMessage(GuiUtils.buildChatText(ePlayer, message), null);
        }
    }
    
    /// <summary>
    /// True only when the tile exists and belongs to the active player.
    /// </summary>
    private bool isPlayerTargeted(int tileID)
    {
        ITileClient tile = game.tileClient(tileID);
        if (tile != null)
        {
            return tile.getOwner() == APP.getActivePlayer();
        }

        return false;
    }


    /// <summary>
    /// Unscaled-time moment at which Update leaves the game; 0 means no exit is scheduled.
    /// </summary>
    private float timeOfExit = 0.0f;
    /// <summary>
    /// Pauses the game and turns off the Solrovio view before the countdown popup, so the match
    /// stops while the player waits to leave.
    /// </summary>
    private void transitionToQuickMatch()
    {
        // This toggles the pause without checking the current state.
        APP.gameServer().togglePaused();

        LansaNixView lansaNixView = GetMainCamera().GetComponent<LansaNixView>();
        if (lansaNixView.enabled)
        {
            lansaNixView.enabled = false;
        }

        // The countdown uses unscaled time, so it keeps running while the game is paused; the
        // popup gets the same exit moment to show the countdown.
        timeOfExit = Time.unscaledTime + 5.0f;

        PopupManager pm = PopupManager.getPopupManager();
        GameObject popupGO = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_POPUP_IN_GAME_QUICK_MATCH_FOUND, pm.gameObject);

        PopupInGameQuickMatchFound popup = popupGO.GetComponent<PopupInGameQuickMatchFound>();

        popup.title.text = TEXT("TEXT_POPUP_IN_GAME_QUICKMATCH_FOUND_TITLE");
        popup.timeToExit = timeOfExit;

        pm.AddPopup(popupGO);
    }

    // for buttons based on auctions, we use a minor debounce feature
    // it's the same as how global resource receptacles work
    public bool canAuctionBidSafely()
    {
        float curTime = Time.unscaledTime;
        return curTime - lastAuctionBidTime > auctionSafetyLatchTime;
    }

    public void onSabotageEvent(GameEventSabotage sabotageEvent)
    {
        bool bShow = false;

        // With a known original owner, the alert shows only if that owner is the active player.
        // Otherwise it shows when the main tile or any affected tile belongs to the active player.
        if( sabotageEvent.meOriginalOwner != PlayerType.NONE )
        {
            bShow = sabotageEvent.meOriginalOwner == APP.getActivePlayer();
        }
        else
        {
            bShow |= sabotageEvent.mAffectedTiles.Any((tileID) => isPlayerTargeted(tileID));
            bShow |= isPlayerTargeted(sabotageEvent.miTileID);
        }

        if (!bShow)
        {
            return;
        }

        SabotageType eSabotage = sabotageEvent.meSabotage;
        InfoSabotage pSabotageClass = APP.infos().sabotage(eSabotage);

        // Defender alert only if info exists
        if(pSabotageClass.meDefenderAlert != TextType.NONE)
        {
            string zDefenderAlert = TEXT(pSabotageClass.meDefenderAlert );
            if (!string.IsNullOrEmpty(zDefenderAlert))
            {
                // If any of these were done to a specific tile, they may have caused damage or takeover
                ITileClient pTarget = sabotageEvent.miTileID != -1 ? game.tileClient(sabotageEvent.miTileID) : null;
                BuildingType eBuilding = pTarget != null ? pTarget.getBuildingType() : BuildingType.NONE;
                if (eBuilding != BuildingType.NONE)
                {
                    if (pSabotageClass.miDamageBuilding > 0 || pSabotageClass.miTakeoverTime > 0)
                    {
                        zDefenderAlert += " (" + TEXT(APP.infos().building(eBuilding).meName) + ")";
                    }
                }

                getEventHandler().sendAlertMessage(zDefenderAlert, pSabotageClass.mzIcon, GuiUtils.getColor(Color.black));
            }
        }
    }

    public void onHQFoundEvent(GameEventHQFound hqEvent) { }
    public void onHQUpgradeEvent(GameEventHQUpgrade hqEvent) { }
    public void onHQFoundResourcePoppedEvent(GameEventHQFoundResourcePopped hqEvent) { }
    public void onBuildingPlacedEvent(GameEventBuildingPlaced buildingEvent) { }
    public void onNewUnitEvent(GameEventNewUnit newUnitEvent) { }

    /// <summary>
    /// Only first bids and outbids restart the latch; other auction states leave it as it is.
    /// </summary>
    public void onAuctionEvent(GameEventAuction auctionEvent) 
    {
        if (auctionEvent.meState == AuctionState.FIRST_BID || auctionEvent.meState == AuctionState.OUTBID)
        {
            lastAuctionBidTime = Time.unscaledTime;
        }
    }

    public void onTileDiscoveredEvent(GameEventTileDiscovered tileDiscoveredEvent) { }
    public void onResourceTradedEvent(GameEventResourceTraded resourceTradedEvent) { }
    public void onBlackMarketOpenEvent(GameEventBlackMarketOpen blackMarketOpenEvent) { }

    /// <summary>
    /// Only the active player's messages are shown. A message that names a tile gets a VIEW_TILE
    /// action, and one with a later start turn is queued: at turn 5, a message for turn 7 waits
    /// until getTurnCount reaches 7.
    /// </summary>
    public void onMessageEvent(GameEventMessage messageEvent)
    {
        if (messageEvent.mePlayer == APP.getActivePlayer())
        {
            string zActionInfo = messageEvent.miTileID != -1 ? GuiUtils.buildActionInfo(ItemType.VIEW_TILE, messageEvent.miTileID, 0) : null;
            if (messageEvent.miStartTurn > game.getTurnCount())
            {
                aPendingMessages.Add(new Message(messageEvent.mzMessage, zActionInfo, messageEvent.miStartTurn));
            }
            else
            {
                getEventHandler().sendMessage(messageEvent.mzMessage, zActionInfo);
            }
        }
    }

    public void onOrderCompleteEvent(GameEventOrderComplete orderCompleteEvent) { }

    public void onBuildingConstructionStartedEvent(GameEventBuildingConstructionStarted buildingConstructionStartedEvent) { }
    public void onBuildingConstructedEvent(GameEventBuildingConstructed buildingConstructedEvent)
    {
        // Announces only the first building of its class, naming the player and the building
        // class, with an action that views the tile.
        if (buildingConstructedEvent.mbFirstOfClassConstructed)
        {
            BuildingClassType eClass = APP.infos().building(buildingConstructedEvent.meBuilding).meClass;
            string zMessage = TEXT("TEXT_BUILDING_FIRST_BUILT", APP.gameClient().playerClient(buildingConstructedEvent.mePlayer).getNameText(), APP.infos().buildingClass(eClass).meName.ToText());
            getEventHandler().sendMessage(zMessage, GuiUtils.buildActionInfo(ItemType.VIEW_TILE, buildingConstructedEvent.miTileID, 0));
        }
    }
    
    public void onStockPurchaseEvent(GameEventStockPurchase stockPurchaseEvent)
    {
        PlayerType activePlayer = APP.getActivePlayer();
        // The active player's own purchases produce nothing. When the active player's stock is the
        // one bought, an alert uses the buyer's HQ icon (none before founding) and colour; any
        // other purchase becomes a plain message. Share counts get commas and their plural form
        // from the count.
        if (stockPurchaseEvent.meBuyingPlayer != activePlayer)
        {
            IPlayerClient buyingPlayer = game.playerClient(stockPurchaseEvent.meBuyingPlayer);
            IPlayerClient boughtPlayer = game.playerClient(stockPurchaseEvent.meBoughtPlayer);
            if (stockPurchaseEvent.meBoughtPlayer == activePlayer)
            {
                string zIcon = null;
                HQType eHQ = buyingPlayer.getHQ();
                if (eHQ != HQType.NONE)
                {
                    zIcon = APP.infos().HQ(eHQ).mzFootprintIcon;
                }
                getEventHandler().sendAlertMessage(TEXT("TEXT_HUDLISTENER_BOUGHT_YOUR_STOCK", buyingPlayer.getNameText(), Utils.addCommas(stockPurchaseEvent.miNumShares).ToText(GetPluralType(stockPurchaseEvent.miNumShares))), zIcon, GuiUtils.getColor(APP.playerColors().GetIconColor(buyingPlayer.getColorType())));
            }
            else
            {
                getEventHandler().sendMessage(TEXT("TEXT_HUDLISTENER_BOUGHT_STOCK", buyingPlayer.getNameText(), Utils.addCommas(stockPurchaseEvent.miNumShares).ToText(GetPluralType(stockPurchaseEvent.miNumShares)), boughtPlayer.getNameText()), null);
            }
        }
    }

    public void onStockSoldEvent(GameEventStockSold stockSoldEvent)
    {
        PlayerType activePlayer = APP.getActivePlayer();
        // Mirrors onStockPurchaseEvent for sales: nothing for the active player's own sales, an
        // alert when the active player's stock is sold, and a plain message otherwise.
        if (stockSoldEvent.meSellingPlayer != activePlayer)
        {
            IPlayerClient sellingPlayer = game.playerClient(stockSoldEvent.meSellingPlayer);
            IPlayerClient soldPlayer = game.playerClient(stockSoldEvent.meSoldPlayer);
            if (stockSoldEvent.meSoldPlayer == activePlayer)
            {
                string zIcon = null;
                HQType eHQ = sellingPlayer.getHQ();
                if (eHQ != HQType.NONE)
                {
                    zIcon = APP.infos().HQ(eHQ).mzFootprintIcon;
                }
                getEventHandler().sendAlertMessage(TEXT("TEXT_HUDLISTENER_SOLD_YOUR_STOCK", sellingPlayer.getNameText(), Utils.addCommas(stockSoldEvent.miNumShares).ToText(GetPluralType(stockSoldEvent.miNumShares))), zIcon, GuiUtils.getColor(APP.playerColors().GetIconColor(sellingPlayer.getColorType())));
            }
            else
            {
                getEventHandler().sendMessage(TEXT("TEXT_HUDLISTENER_SOLD_STOCK", sellingPlayer.getNameText(), Utils.addCommas(stockSoldEvent.miNumShares).ToText(GetPluralType(stockSoldEvent.miNumShares)), soldPlayer.getNameText()), null);
            }
        }
    }

    public void onScanEvent(GameEventScan scanEvent)
    {
        if (scanEvent.mePlayer == APP.getActivePlayer())
        {
            mbEverScanned = true;
        }
    }

    public void onColonyStockBoughtEvent(GameEventColonyStockBought boughtEvent)
    {
        // Other players' colony purchases alert with their HQ icon and colour, naming the module
        // when one was bought.
        if (boughtEvent.mePlayer != APP.getActivePlayer())
        {
            IPlayerClient boughtPlayer = game.playerClient(boughtEvent.mePlayer);
            string zIcon = null;
            HQType eHQ = boughtPlayer.getHQ();
            if (eHQ != HQType.NONE)
            {
                zIcon = APP.infos().HQ(eHQ).mzFootprintIcon;
            }
            if (boughtEvent.meModule != ModuleType.NONE)
            {
                getEventHandler().sendAlertMessage(TEXT("TEXT_HUDLISTENER_BOUGHT_COLONY_MODULE", boughtPlayer.getNameText(), APP.infos().module(boughtEvent.meModule).meName.ToText()), zIcon, GuiUtils.getColor(APP.playerColors().GetIconColor(boughtPlayer.getColorType())));
            }
            else
            {
                getEventHandler().sendAlertMessage(TEXT("TEXT_HUDLISTENER_BOUGHT_COLONY", boughtPlayer.getNameText()), zIcon, GuiUtils.getColor(APP.playerColors().GetIconColor(boughtPlayer.getColorType())));
            }
        }
    }
    
    public void onSpeedChangeEvent(GameEventSpeedChange speedChangeEvent) { }

    public void onPlayerWinLoseEvent(GameEventPlayerWinLose winLoseEvent)
    {
        // The selection is cleared for any player's result, but only the active player gets the
        // win or lose screen, pushed with a pause request.
        clearSelectedItem();
        if (winLoseEvent.mePlayer == APP.getActivePlayer())
        {
            if (winLoseEvent.mbHasWon) 
            { 
                pushScreen(new WinGameScreen(this), true); 
            }
            else
            { 
                pushScreen(new LoseGameScreen(this), true);
            }
        }
    }

    public CursorCollection GetCursorCollection()
    {
        return mCursorCollection;
    }

    public bool IsMouseOnUI()
    {
        return getEventHandler().isMouseOnUI();
    }

    public GamePhaseType GetGamePhase()
    {
        return gamePhase;
    }

    /// <summary>
    /// Sends the main screen, not the top screen, a button click that carries the building ID,
    /// choosing 21 with Shift held and 20 without. HandleAltClickBuilding does the same with 18 and
    /// 17.
    /// </summary>
    public bool HandleControlClickBuilding(IBuildingClient building)
    {
        bool wasHandled = false;
        bool shiftKey = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        BaseGameScreenOld curScreen = getMainGameScreen();
        if (curScreen != null)
        {
            wasHandled = true;
            int eventType = -1;
            int eventTarget = -1;

            if (shiftKey)
            {
                eventType = 21;
                eventTarget = building.getID();
            }
            else
            {
                eventType = 20;
                eventTarget = building.getID();
            }

            curScreen.processButtonClick(eventType, eventTarget, -1);
        }

        return wasHandled;
    }

    public bool HandleAltClickBuilding(IBuildingClient building)
    {
        bool wasHandled = false;
        bool shiftKey = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        BaseGameScreenOld curScreen = getMainGameScreen();
        if (curScreen != null)
        {
            wasHandled = true;
            int eventType = -1;

            if (shiftKey)
            {
                eventType = 18;
            }
            else
            {
                eventType = 17;
            }

            curScreen.processButtonClick(eventType, building.getID(), -1);
        }

        return wasHandled;
    }

    public void SetSelectedTile(ITileClient tile)
    {
        // The tile must not be null, because its ID is read at once.
        setSelectedItem(ItemType.TILE, tile.getID(), -1);
    }

    public void SetHighlightedTile(ITileClient tile)
    {
        setHighlightItem(ItemType.TILE, tile.getID(), -1);
    }

    public void ClearSelection()
    {
        setSelectedItem(ItemType.NONE, 0, 0);
    }

    public Color mScanHighlightResource;
    public Color mScanUndiscovered;
    public Color mScanDiscovered;

    public float mScanBaseAlpha = 0.6f;
    public float mScanTopAlpha = 0.8f;
    public float mScanTimeDelta = 1.1f;
    /// <summary>
    /// Used by Update as the camera's target offset whenever shouldCameraOffCenter is true.
    /// </summary>
    public Vector2 mCameraCenterOffset = Vector2.zero;

    public MMainCameraAnimation mWinGameCameraAnimation;
    public MMainCameraAnimation mTrackingGameCameraAnimation;

    /// <summary>
    /// Optional; every use in this class checks for null first.
    /// </summary>
    public FloatyResourceManagerBase floatyResourceManager = null;

    public MMainCamera GetMainCamera()
    {
        return mMainCamera;
    }
}
