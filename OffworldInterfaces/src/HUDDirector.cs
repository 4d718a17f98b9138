/*
 * Central HUD component that owns the screens, the icon tables and the HUD audio. Awake leaves the
 * NewGameScreen level if needed, builds the screen manager and registers the four screens in an
 * array indexed by ScreenType, all deactivated. Start publishes this object as APP.HUDDirector and
 * creates the HUD audio. It then fills each sprite table by matching every atlas sprite's name to
 * an info entry's mzType, and finally pushes the main screen. The first Update after a game client
 * exists connects the audio to game events and gives the main camera, tooltips and popups their
 * cameras. Other panels reach screens, icons, the camera and the main event handler through its
 * getters.
 */
using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

public class HUDDirector : HUDPanel
{
    // The HUD panels' names for the ItemType values the main event handler reads.
    public enum ItemType
    {
        /// <summary>
        /// Each value reuses the integer of the matching global ItemType, so casting either enum to
        /// int yields the same action id.
        /// </summary>
        TRADE = (int)global::ItemType.TRADE,
        CLAIM_PLOT = (int)global::ItemType.CLAIM,
        HQ_UPGRADE = (int)global::ItemType.UPGRADE,
        SHOW_BUILD_FLYOUT = (int)global::ItemType.RESOURCE_BUILDING_FLYOUT,
        START_BUILDING = (int)global::ItemType.CONSTRUCT,
        TOGGLE_TABS = (int)global::ItemType.TAB
    }

    IGameClient game;
    HUDAudio HUDAudio;
    MMainCamera mainCamera;
    Dictionary<ResourceType, Sprite> resourceSpriteDictionary;
    Dictionary<BuildingType, Sprite> buildingSpriteDictionary;
    Dictionary<BlackMarketType, Sprite> blackMarketSpriteDictionary;
    Dictionary<SabotageType, Sprite> sabotageSpriteDictionary;
    Dictionary<PatentType, Sprite> patentSpriteDictionary;
    Dictionary<HQType, Sprite> hqSpriteDictionary;
    Dictionary<HQType, Sprite> hqFootprintSpriteDictionary;
    Sprite geothermalSprite;

    public CursorCollection cursorCollection;
    public Camera guiCamera;
    public HUDTileTooltips tileTooltips;
    public MainGameScreen mainGameScreen;
    public GameMenuScreen gameMenuScreen;

    public WonGameScreen winGameScreen;
    public LostGameScreen loseGameScreen;

    private HUDScreenManager screenManager;

    /// <summary>
    /// Slots are indexed by (int)ScreenType; a slot with no screen assigned stays null, and
    /// NUM_SCREENS itself is outside the array.
    /// </summary>
    private BaseGameScreen[] screens = new BaseGameScreen[(int)ScreenType.NUM_SCREENS];

    private void Awake()
    {
        // When the scene is NewGameScreen it loads MainGame, but the rest of Awake still runs on
        // this instance.
        if (Application.loadedLevelName == "NewGameScreen")
        {
            Application.LoadLevel("MainGame");
        }

        // The manager is created in Awake so that it exists before Start pushes the main screen.
        screenManager = new HUDScreenManager(this);

        // The array must be filled before any Push, because Push reads screens back through
        // GetScreen.
        AssignScreens();
    }

    protected override void Start()
    {
        base.Start();

        // Other panels read APP.HUDDirector in their first update, for example to fetch the main
        // event handler.
        APP.HUDDirector = this;

        // Update calls HUDAudio.Update and DoFirstUpdate registers it for game events, so it has
        // to exist before either runs.
        HUDAudio = new HUDAudio(APP, mainGameScreen, APP.AudioManager);

        // All tables are built here; the black market, sabotage, patent, HQ and footprint getters
        // also build their table if it is still null.
        LoadResourceIcons();
        LoadBuildingIcons();
        LoadBlackMarketIcons();
        LoadSabotageIcons();
        LoadPatentIcons();
        LoadHQIcons();
        LoadHQFootprintIcons();

        // The main screen is activated through the manager, which also decides whether pushing it
        // pauses the game.
        screenManager.Push(ScreenType.MAIN);
    }

    protected override void Update() {
        // Returning before base.Update postpones DoFirstUpdate until a game client exists, so the
        // setup there can use it.
        if (APP.gameClient() == null) return;

        base.Update();

        HUDAudio.Update();
    }

    protected override void DoFirstUpdate()
    {
        game = APP.gameClient();
        // From here on HUDAudio receives the game's events.
        game.gameEventsClient().addGameEventListener(HUDAudio);

        Camera camera = Camera.main;
        mainCamera = camera.GetComponent<MMainCamera>();
        // The camera is moved straight to the active player's start tile.
        mainCamera.LookAtImmediate(APP.activePlayerClient().startTile().getWorldPosition());

        MCameraFade cameraFade = camera.GetComponent<MCameraFade>();
        cameraFade.FadeIn();

        TooltipControl.instance.SetTooltipCamera(guiCamera);

        PopupManager.getPopupManager().setCamera(guiCamera);
    }

    private void AssignScreens()
    {
        screens[(int)ScreenType.MAIN] = mainGameScreen;
        screens[(int)ScreenType.GAME_MENU] = gameMenuScreen;
        screens[(int)ScreenType.WIN] = winGameScreen;
        screens[(int)ScreenType.LOSS] = loseGameScreen;

        // Deactivating every assigned screen means a screen only appears once it is pushed; null
        // slots are skipped.
        for (int i = 0; i < (int)ScreenType.NUM_SCREENS; i++)
        {
            if (screens[i] != null)
            {
                screens[i].gameObject.SetActive(false);
            }
        }    
    }

    public MainGameScreen GetMainGameScreen()
    {
        // The 'as' cast gives null if the MAIN slot is empty or holds another screen type.
        return screens[(int)ScreenType.MAIN] as MainGameScreen;
    }

    public BaseGameScreen GetScreen(ScreenType screen)
    {
        return screens[(int)screen];
    }

    public void PushScreen(ScreenType screen)
    {
        screenManager.Push(screen);
    }

    public void PopScreen()
    {
        screenManager.Pop();
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for a resource that has no matching sprite, whereas
    /// GetBuildingIcon returns null in that case.
    /// </summary>
    public Sprite GetResourceIcon(ResourceType resource) { return resourceSpriteDictionary[resource]; }
    public Sprite getGeothermalIcon()
    {
        return geothermalSprite;
    }

    void LoadResourceIcons()
    {
        resourceSpriteDictionary = new Dictionary<ResourceType, Sprite>(EnumComparer<ResourceType>.Instance);

        Sprite[] sprites = Resources.LoadAll<Sprite>(AppMain.gApp.infos().Globals.GUI_RESOURCE_ICONS_ATLAS_PATH);
        foreach (Sprite sprite in sprites)
        {
            // The sprite named "geothermal" goes to its own field and is not matched against
            // resource infos.
            if (sprite.name == "geothermal")
            {
                geothermalSprite = sprite;
                continue;
            }
            // A sprite is stored under the first info whose mzType equals its name. Sprites with
            // no matching info are ignored, and a later sprite with the same name overwrites an
            // earlier one.
            foreach (InfoResource info in APP.infos().resources())
            {
                if(sprite.name == info.mzType)
                {
                    resourceSpriteDictionary[info.meType] = sprite;
                    break;
                }
            }
        }
    }

    public Sprite GetBuildingIcon(BuildingType building)
    {
        // A building with no sprite gives null instead of an exception.
        if (buildingSpriteDictionary.ContainsKey(building))
        {
            return buildingSpriteDictionary[building];
        }
        else
        {
            return null;
        }
    }

    void LoadBuildingIcons()
    {
        buildingSpriteDictionary = new Dictionary<BuildingType, Sprite>(EnumComparer<BuildingType>.Instance);

        Sprite[] sprites = Resources.LoadAll<Sprite>(APP.infos().Globals.GUI_BUILDING_ICONS_ATLAS_PATH);
        foreach (Sprite sprite in sprites)
        {
            foreach (InfoBuilding info in APP.infos().buildings())
            {
                if (sprite.name == info.mzType)
                {
                    buildingSpriteDictionary[info.meType] = sprite;
                    break;
                }
            }
        }
    }

    public Sprite GetBlackMarketIcon(BlackMarketType eBlackMarket)
    {
        // The table is built on demand if this is called before Start has loaded it.
        if (blackMarketSpriteDictionary == null)
        {
            LoadBlackMarketIcons();
        }
        // A missing key throws KeyNotFoundException.
        return blackMarketSpriteDictionary[eBlackMarket];
    }

    void LoadBlackMarketIcons()
    {
        blackMarketSpriteDictionary = new Dictionary<BlackMarketType, Sprite>(EnumComparer<BlackMarketType>.Instance);

        string atlasPath = APP.infos().Globals.GUI_BLACK_MARKET_ICONS_ATLAS_PATH;

        Sprite[] sprites = Resources.LoadAll<Sprite>(atlasPath);
        foreach (Sprite sprite in sprites)
        {
            foreach (InfoBlackMarket info in APP.infos().blackMarkets())
            {
                if (sprite.name == info.mzType)
                {
                    blackMarketSpriteDictionary[info.meType] = sprite;
                    break;
                }
            }
        }
    }

    public Sprite GetSabotageIcon(SabotageType sabotage)
    {
        if (sabotageSpriteDictionary == null)
        {
            LoadSabotageIcons();
        }
        return sabotageSpriteDictionary[sabotage];
    }

    void LoadSabotageIcons()
    {
        sabotageSpriteDictionary = new Dictionary<SabotageType, Sprite>(EnumComparer<SabotageType>.Instance);

        string atlasPath = APP.infos().Globals.GUI_SABOTAGE_ICONS_ATLAS_PATH;

        Sprite[] sprites = Resources.LoadAll<Sprite>(atlasPath);
        foreach (Sprite sprite in sprites)
        {
            foreach (InfoSabotage info in APP.infos().sabotages())
            {
                // There is no break here, so every sabotage info with this mzType receives the
                // sprite.
                if (sprite.name == info.mzType)
                {
                    sabotageSpriteDictionary[info.meType] = sprite;
                }
            }
        }
    }

    public Sprite GetPatentIcon(PatentType ePatent)
    {
        if (patentSpriteDictionary == null)
        {
            LoadPatentIcons();
        }
        return patentSpriteDictionary[ePatent];
    }

    void LoadPatentIcons()
    {
        patentSpriteDictionary = new Dictionary<PatentType, Sprite>(EnumComparer<PatentType>.Instance);

        // Patent sprites are read from the atlas path held in GUI_BLACK_MARKET_ICONS_ATLAS_PATH,
        // so patent mzType names have to match sprites in that atlas.
        string atlasPath = AppMain.gApp.infos().Globals.GUI_BLACK_MARKET_ICONS_ATLAS_PATH;

        Sprite[] sprites = Resources.LoadAll<Sprite>(atlasPath);
        foreach (Sprite sprite in sprites)
        {
            foreach (InfoPatent info in APP.infos().patents())
            {
                if (sprite.name == info.mzType)
                {
                    patentSpriteDictionary[info.meType] = sprite;
                    break;
                }
            }
        }
    }

    public Sprite GetHQIcon(HQType hq)
    {
        if (hqSpriteDictionary == null)
        {
            LoadHQIcons();
        }
        return hqSpriteDictionary[hq];
    }

    void LoadHQIcons()
    {
        hqSpriteDictionary = new Dictionary<HQType, Sprite>(EnumComparer<HQType>.Instance);

        Sprite[] sprites = Resources.LoadAll<Sprite>(AppMain.gApp.infos().Globals.GUI_HQ_ICONS_ATLAS_PATH);
        foreach (Sprite sprite in sprites)
        {
            foreach (InfoHQ info in APP.infos().HQs())
            {
                if (sprite.name == info.mzType)
                {
                    hqSpriteDictionary[info.meType] = sprite;
                    break;
                }
            }
        }
    }

    public Sprite GetHQFootprintIcon(HQType hq)
    {
        if (hqFootprintSpriteDictionary == null)
        {
            LoadHQFootprintIcons();
        }
        return hqFootprintSpriteDictionary[hq];
    }

    void LoadHQFootprintIcons()
    {
        hqFootprintSpriteDictionary = new Dictionary<HQType, Sprite>(EnumComparer<HQType>.Instance);
        // The footprint atlas is loaded from a fixed Resources path, not from Globals.
        Sprite[] sprites = Resources.LoadAll<Sprite> ("InGame_Interface/Icons/hqFootprintIcons");
        foreach (Sprite sprite in sprites)
        {
            foreach (InfoHQ info in APP.infos().HQs())
            {
                if(sprite.name == info.mzType)
                {
                    hqFootprintSpriteDictionary[info.meType] = sprite;
                    break;
                }
            }
        }
    }

    public MMainCamera GetMainCamera() { return mainCamera; }

    public HUDAudio GetHUDAudio()
    {
        return HUDAudio;
    }

    public CursorCollection GetCursorCollection() { return cursorCollection; }

    /// <summary>
    /// Both accessors delegate to mainGameScreen, so they depend on that inspector reference being
    /// set.
    /// </summary>
    public IIxretecEventHandler GetMainEventHandler() { return mainGameScreen.GetEventHandler(); }
    public MSelectionManager GetSelectionManager() { return mainGameScreen.GetSelectionManager(); }
}
