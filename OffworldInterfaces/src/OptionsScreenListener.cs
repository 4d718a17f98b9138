/*
 * Builds and runs an options menu with four tabbed panels (graphics, audio, gameplay, hotkeys) and
 * OK, Cancel and Credits buttons. Init caches the app object and the current fullscreen state,
 * then BuildLayout spawns every panel and its tab toggle. It stores the controls it needs to
 * refresh later in the dropdowns and toggles dictionaries, keyed by OptionsScreenUIItem values.
 * Clicks, toggles, sliders and right-clicks arrive with a GuiActionInfo, which is handed to
 * OptionsScreenCommon. The flags it returns decide whether controls are refreshed from
 * APP.GameOptions, the screen switches or reloads, or a language-change confirmation pops up.
 * Update keeps the fullscreen toggle and the scrollbar in step with the window and ticks the
 * hotkey editor each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public class OptionsScreenListener : BaseScreenListener
{
    /// <summary>
    /// References that BuildLayout relies on: every tab panel is spawned under scrollablePanel, the
    /// tab toggles under tabToggleGroup, and the buttons under buttonStack. Update compares
    /// scrollRect's content height with its own height to decide whether to show the scrollbar.
    /// </summary>
    public IxretecText       screenTitle;
    public ToggleGroup      tabToggleGroup;
    public GameObject       buttonStack;
    public GameObject       tabSystemPanel;
    public GameObject       scrollablePanel;
    public ScrollRect       scrollRect;
    /// <summary>
    /// Stays null until BuildLayout creates the hotkeys panel, which is the only place it is
    /// assigned.
    /// </summary>
    HotkeyTabController     hotkeyTabController = null;

    /// <summary>
    /// The values double as positions in the tabs and tabToggles lists, because BuildLayout fills
    /// both lists in this enum's order; NUM_OPTIONS_SCREENS is the count of tabs, not a tab.
    /// </summary>
    enum OptionsScreenTab : int
    {
        GRAPHICS,
        AUDIO,
        GAMEPLAY,
        HOTKEYS,
        NUM_OPTIONS_SCREENS
    }
    /// <summary>
    /// Static, so the last selected tab outlives any single instance of this class; BuildLayout
    /// shows only the panel and toggle that match it.
    /// </summary>
    static OptionsScreenTab activeTab = OptionsScreenTab.GRAPHICS;

    // Consolidated tab data
    List<ToggleControl> tabToggles = new List<ToggleControl>();
    /// <summary>
    /// One panel per tab, indexed by (int)OptionsScreenTab, so switchTab can hide and show them by
    /// number.
    /// </summary>
    List<GameObject>    tabs       = new List<GameObject>();

    // Consolidated control data
    Dictionary<int, DropdownControl>  dropdowns  = new Dictionary<int, DropdownControl>();
    /// <summary>
    /// Keys are OptionsScreenUIItem values cast to int. Player-option toggles use PLAYER_OPTIONS
    /// plus the option's miType, so each player option has its own entry.
    /// </summary>
    Dictionary<int, ToggleControl>    toggles    = new Dictionary<int, ToggleControl>();

    /// <summary>
    /// Set in Init; it stays null before that, so any method that reads it must run after Init.
    /// </summary>
    AppMain APP;
    /// <summary>
    /// The last Screen.fullScreen value that Update has seen. It lets the toggle follow changes
    /// made outside this screen.
    /// </summary>
    bool fullScreenMode;

    // Apparently, sometimes something causes the Update() method to be called a second time before the scene is unloaded.
    // To avoid causing the scene to switch twice, skip the next frame or two.
    int mSkipUpdates = 0;

    /// <summary>
    /// The parent stored here is the one OnClick and OnToggleChange use to go back to the Start
    /// screen on Cancel.
    /// </summary>
    public override void Begin(MainScreenListener parent) //this is redundant, but forces us to make this function public
    {
        mParent = parent;
    }

    // Use this for initialization
    public override void Init()
    {
        // APP must be assigned before BuildLayout, because every panel builder reads
        // APP.RenderManager and APP.GameOptions. fullScreenMode is captured before the layout, so
        // Update's first comparison starts from the state when the screen opened.
        APP = AppMain.gApp;
        fullScreenMode = Screen.fullScreen;
        base.Init();
        BuildLayout();
    }

    // Update is called once per frame
    public void Update()
    {
        // A value of 1 makes exactly one Update call return early, before the fullscreen,
        // scrollbar and hotkey work; that call brings it back to 0.
        if ( mSkipUpdates > 0 )
        {
            --mSkipUpdates;
            return;
        }

        // Consolidated Update logic
        if (Screen.fullScreen != fullScreenMode)
        {
            // The new state is recorded first so the next frame sees no difference. The
            // FULL_SCREEN key always exists, because createGraphicsPanel registers it during Init.
            fullScreenMode = Screen.fullScreen;
            toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.FULL_SCREEN].isOn = fullScreenMode;
        }

        // Update the visibility of the scroll bar.
        RectTransform parentTransform = (RectTransform)scrollRect.transform;
        // For example, content 900 units tall inside a 600-unit view shows the scrollbar, while
        // 500 units of content hides it.
        scrollRect.verticalScrollbar.gameObject.SetActive( scrollRect.content.sizeDelta.y > parentTransform.sizeDelta.y );

        // The hotkey editor gets its per-frame update here, so it stops during a skipped frame.
        APP.KeyBindingManager.HotkeyEditor.Update();
    }

    /// <summary>
    /// The panels are built before the tab toggles because each toggle's listener calls switchTab,
    /// which indexes tabs. If a listener fired before the panels existed, that lookup would fail.
    /// The three buttons are added last.
    /// </summary>
    void BuildLayout()
    {
        if (screenTitle != null)
        {
            screenTitle.text = TEXT("TEXT_OPTIONSSCREEN_TITLE");
        }

        // Ensure we have 4 tabs
        for (int i = 0; i < (int)OptionsScreenTab.NUM_OPTIONS_SCREENS; ++i)
        {
            OptionsScreenTab type = (OptionsScreenTab)i;
            // Only the panel for the static activeTab starts visible; every other panel is spawned
            // hidden.
            tabs.Add(createTabPanel(type, type == activeTab));
        }

        // Ensure we have all 4 tab toggles
        for (int i = 0; i < (int)OptionsScreenTab.NUM_OPTIONS_SCREENS; i++)
        {
            // A C# for-loop variable is one variable shared by all iterations. A lambda capturing
            // i would read it after the loop, when it is 4, and every toggle would call
            // switchTab(4). The copy keeps 0, 1, 2 and 3 apart.
            int tabIndex = i; // Capture index for the lambda
            OptionsScreenTab type = (OptionsScreenTab)tabIndex;
            // Stays null only for an unmatched value; the switch below covers all four tabs.
            string name = null;

            switch (type)
            {
                case OptionsScreenTab.GRAPHICS:
                    name = TEXT("TEXT_OPTIONSSCREEN_TAB_GRAPHICS");
                    break;
                case OptionsScreenTab.AUDIO:
                    name = TEXT("TEXT_OPTIONSSCREEN_TAB_AUDIO");
                    break;
                case OptionsScreenTab.GAMEPLAY:
                    name = TEXT("TEXT_OPTIONSSCREEN_TAB_GAMEPLAY");
                    break;
                case OptionsScreenTab.HOTKEYS:
                    name = TEXT("TEXT_OPTIONSSCREEN_TAB_HOTKEYS");
                    break;
            }

            // Each tab toggle is spawned under the toggle group's object, one per pass, in enum
            // order.
            GameObject tabInstance = APP.RenderManager.SpawnUIAsset( APP.infos().Globals.ASSET_PATH_UI_OPTIONS_TAB, tabToggleGroup.gameObject );

            ToggleControl control = tabInstance.GetComponent<ToggleControl>();
        
            // After this call the toggle carries only the one runtime listener added below. That
            // listener ignores the bool, so switchTab runs for this tab whether the toggle turns
            // on or off.
            control.toggle.onValueChanged.RemoveAllListeners();
            control.toggle.onValueChanged.AddListener( (bool boolValue) => { switchTab( tabIndex ); } );
            // Here i is read at once rather than inside a lambda, so it carries the tab number
            // correctly as the action data.
            control.setData(null, name, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.TABS, i), tabToggleGroup );
            IxretecUI.assignDefaultSounds(control);
            // This runs after the listener is attached, so it can call switchTab with the current
            // tab. For AUDIO (1), switchTab hides tabs[1] and then shows it again, leaving the
            // layout unchanged.
            control.toggle.isOn = (type == activeTab);

            // Toggles are added in enum order, so tabToggles[n] belongs to tab n.
            tabToggles.Add(control);
        }

        // All three buttons report to this listener's OnClick; their GuiActionInfo data1 tells OK,
        // Cancel and Credits apart.
        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this,
                TEXT("TEXT_OPTIONSSCREEN_OK"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.OK),
                buttonStack.gameObject, true);

        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this,
                TEXT("TEXT_OPTIONSSCREEN_CANCEL"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.CANCEL),
                buttonStack.gameObject, true);

        IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this,
                TEXT("TEXT_OPTIONSSCREEN_CREDITS"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.CREDITS),
                buttonStack.gameObject, true);
    }

    /// <summary>
    /// Graphics, audio and gameplay share one generic panel asset that their builder fills with
    /// controls; hotkeys spawns its own asset. A value outside the four tabs leaves tabPanel null,
    /// so the visibility call is skipped and null is returned.
    /// </summary>
    GameObject createTabPanel(OptionsScreenTab tab, bool isActive)
    {
        GameObject tabPanel = null;
        switch (tab)
        {
            case OptionsScreenTab.GRAPHICS:
                tabPanel = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_OPTIONS_PANEL, scrollablePanel);
                createGraphicsPanel(tabPanel);
                break;
            case OptionsScreenTab.AUDIO:
                tabPanel = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_OPTIONS_PANEL, scrollablePanel);
                createAudioPanel(tabPanel);
                break;
            case OptionsScreenTab.GAMEPLAY:
                tabPanel = APP.RenderManager.SpawnUIAsset(APP.infos().Globals.ASSET_PATH_UI_OPTIONS_PANEL, scrollablePanel);
                createGameplayPanel(tabPanel);
                break;
            case OptionsScreenTab.HOTKEYS:
                tabPanel = createHotkeyPanel();
                break;
        }
        if (tabPanel != null)
        {
            tabPanel.SetActive(isActive);
        }

        return tabPanel;
    }

    void createGraphicsPanel(GameObject panel)
    {
        // The minimum is compared by pixel count, 1280 × 720 = 921,600. A 1600x600 mode (960,000)
        // passes even though it is shorter than 720, while 1024x768 (786,432) is dropped. If
        // nothing passes, DefaultIfEmpty leaves a single 1280x720 entry.
        Resolution minResolution = new Resolution() { width = 1280, height = 720 };

        // Resolution setting.
        var dropOptions = Screen.resolutions
            .Where(r => r.width * r.height >= minResolution.width * minResolution.height)
            .DefaultIfEmpty(minResolution)
            .Select((r, i) => new DropdownOption($"{r.width}x{r.height}", new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.RESOLUTION, r.width, r.height)))
            .ToList();

        // The match is on label text such as "1920x1080". If the current window size is not in the
        // list, the result is -1. Screen.resolutions can list the same size at several refresh
        // rates, and FindIndex takes the first matching label.
        int index = dropOptions.FindIndex(o => o.label == $"{Screen.width}x{Screen.height}");
        // If our current display resolution is lower than minimum supported resolution, then pick the first available.
        index = Mathf.Max(index, 0);

        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_RESOLUTION"), panel);
        // The dropdown itself carries data -1, -1, while each option carries the width and height.
        // This dropdown is not stored, so UpdateGraphicsValues never resets it.
        IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.RESOLUTION, -1, -1),
            dropOptions, index, panel, true);

        // Frame limiter
        var values         = (FrameLimit[])Enum.GetValues(typeof(FrameLimit));
        // The selected index is (int)APP.GameOptions.FrameLimiter, used as a list position. That
        // works only while FrameLimit values run 0, 1, 2… in the order Enum.GetValues returns
        // them.
        var frameDropdown = values.Select((f, i) => new DropdownOption(OptionsScreenCommon.GetFrameLimitString(f), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.FRAME_LIMIT, (int)f)))
            .ToList();
        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_FRAME_LIMIT"), panel);
        IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.FRAME_LIMIT, -1, -1),
            frameDropdown, (int)APP.GameOptions.FrameLimiter, panel, true);


        var presetValues = (GraphicsPreset[])Enum.GetValues(typeof(GraphicsPreset));
        // Each preset option carries its enum value in the action data; changeOption later selects
        // it by casting CurrentPreset to int, so again position and value must agree.
        var presetDropdown = presetValues.Select((q, i) => new DropdownOption(OptionsScreenCommon.GetGraphicsPreset(q), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.GRAPHICS_PRESET, (int)q)))
            .ToList();

        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_GRAPHICS"), panel);
        // Created at position 0 and stored, so UpdateGraphicsValues can select the real preset at
        // the end of this method and again whenever a setting changes.
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.GRAPHICS_PRESET] = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.GRAPHICS_PRESET, -1, -1),
            presetDropdown, 0, panel, true);
    
        // UpdateGraphicsValues selects a quality option by (int)unityQualityLevel. The assertion
        // below ties the option count to Unity's configured quality levels, so every level has a
        // position in the list.
        var qualityValues = (UnityQualityLevel[])Enum.GetValues(typeof(UnityQualityLevel));
        var qualityDropdown =  qualityValues.Select((q, i) => new DropdownOption(OptionsScreenCommon.GetUnityQualityLevelString(q), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.RENDERING_QUALITY, (int)q)))
            .ToList();
        //Make sure there is one quality level entry for each of Unity's quality settings.
        MAssert.Equal(qualityDropdown.Count, QualitySettings.names.Length);
        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_RENDERING"), panel);
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.RENDERING_QUALITY] =  IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.RENDERING_QUALITY, -1, -1),
            qualityDropdown, 0, panel, true);

        // The post-effect and fullscreen toggles all start off. Their real states come from the
        // single UpdateGraphicsValues call at the end of this method.
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.SSAO] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_SSAO"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.SSAO),
                false, true, panel);

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.ANTIALIASING] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_ANTIALIASING"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.ANTIALIASING),
                false, true, panel);

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.BLOOM] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_BLOOM"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.BLOOM),
                false, true, panel);

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.DEPTH_OF_FIELD] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_DEPTH_OF_FIELD"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.DEPTH_OF_FIELD),
                false, true, panel);

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.MOTION_BLUR] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_MOTION_BLUR"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.MOTION_BLUR),
                false, true, panel);

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.VIGNETTING] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_VIGNETTING"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.VIGNETTING),
                false, true, panel);

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.FULL_SCREEN] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_FULL_SCREEN"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.FULL_SCREEN),
                false, true, panel);

        // All graphics values are set in one place, so the first display and later refreshes
        // follow the same code.
        UpdateGraphicsValues();
    }

    /// <summary>
    /// Copies the saved graphics settings into the stored preset and quality dropdowns and the
    /// seven graphics toggles. The dictionary lookups throw if createGraphicsPanel has not run. The
    /// resolution and frame-limit dropdowns are left alone. OnClick and OnToggleChange call this
    /// when OptionsScreenCommon reports that one setting changed others.
    /// </summary>
    public void UpdateGraphicsValues()
    {
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.GRAPHICS_PRESET].changeOption((int)APP.GameOptions.graphicsSettings.CurrentPreset);
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.RENDERING_QUALITY].changeOption((int)APP.GameOptions.graphicsSettings.unityQualityLevel);
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.BLOOM].isOn = APP.GameOptions.graphicsSettings.bloomEnabled;
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.SSAO].isOn = APP.GameOptions.graphicsSettings.ssaoEnabled;
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.ANTIALIASING].isOn = APP.GameOptions.graphicsSettings.antialiasingEnabled;
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.VIGNETTING].isOn = APP.GameOptions.graphicsSettings.vignettingEnabled;
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.MOTION_BLUR].isOn = APP.GameOptions.graphicsSettings.motionBlurEnabled;
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.DEPTH_OF_FIELD].isOn = APP.GameOptions.graphicsSettings.depthOfFieldEnabled;
        // This toggle has two writers: here it follows GameOptions.fullscreen, while Update makes
        // it follow the live Screen.fullScreen.
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.FULL_SCREEN].isOn = APP.GameOptions.fullscreen;
    }

    /// <summary>
    /// Both volume sliders run from 0 to 1 and start at the audio manager's current volumes. The
    /// sliders are not stored; the two mute toggles start from GameOptions and are stored by key.
    /// </summary>
    void createAudioPanel(GameObject panel)
    {
        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_MUSIC_VOLUME"), panel.gameObject);
        IxretecUI.createSliderControl( this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.MUSIC_VOLUME),
                panel.gameObject, 0.0f, 1.0f, false, MAudioManager.getMusicVolume(), true );

        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_FX_VOLUME"), panel.gameObject);
        IxretecUI.createSliderControl( this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.FX_VOLUME),
                panel.gameObject, 0.0f, 1.0f, false, MAudioManager.getFXVolume(), true );

        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.MUTE] = IxretecUI.createToggleControl(this,
                TEXT("TEXT_OPTIONSSCREEN_MUTE"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.MUTE),
                APP.GameOptions.muteAudio, true, panel);
            
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.MUTE_MUSIC] = IxretecUI.createToggleControl(this,
                TEXT("TEXT_OPTIONSSCREEN_MUTE_MUSIC"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.MUTE_MUSIC),
                APP.GameOptions.muteMusic, true, panel);
    }

    void createGameplayPanel(GameObject panel)
    {
        // This local shadows the APP field; once Init has run, both hold AppMain.gApp.
        var APP = AppMain.gApp;

        // Language
        var options = APP.infos().languages()
            .Where(info => info.mbPublicBuild || Version.IsInternalBuild)
            .Select(info => new DropdownOption(OptionsScreenCommon.GetLanguageString(info.meType), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.LANGUAGE, info.miType)))
            .ToList();

        // Each language option keeps info.miType in data2. The selection below, and
        // RefreshGameplayValues later, find the saved language by matching data2, not by assuming
        // a fixed position.
        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_SELECT_LANGUAGE"), panel.gameObject);

        // The saved language is selected by its place in the option list, which the public-build
        // check may have shortened.
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.LANGUAGE] = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.LANGUAGE, -1, -1),
                options, options.FindIndex(option => option.actionInfo.data2 == (int)APP.GameOptions.language), panel, true);

        // Gender
        var playerGenderValues = (GenderType[])Enum.GetValues(typeof(GenderType));
        // Gender is selected by (int)playerGender used as a position, so GenderType values must
        // run 0, 1, 2… in Enum.GetValues order.
        var playerGenderOptions = playerGenderValues.Select((g, i) => new DropdownOption(OptionsScreenCommon.GetGenderString(g), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.GENDER, (int)g)))
            .ToList();

        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_GENDER"), panel.gameObject);
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.GENDER] = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.GENDER, -1, -1),
                playerGenderOptions, (int)APP.GameOptions.playerGender, panel, true);

        // Quick Match Skirmish Handicap
        var handicapDropdownOptions = APP.infos().handicaps()
            .Select((info, i) => new DropdownOption(TEXT(info.meName, TextExtensions.ToText(string.Empty, APP.GameOptions.playerGender)),
                                    new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.QUICKMATCH_SKIRMISH_DIFFICULTY, (int)info.miType)))
            .ToList();

        // Display the handicap based just on what difficulty level we are allowed to play against in QM.
        {
            // The displayed handicap comes from a fresh PlayerSetupData built with default
            // availability data, not from the saved option. A result below VERY_EASY is raised to
            // VERY_EASY, and one above handicapsNum() is lowered to it, before it is used as the
            // list position.
            var  gameAvailData      = new PlayerSetupData.GameAvailabilityData();
            var  setupData          = new PlayerSetupData(gameAvailData);
            int  displayedHandicap  =  (int)setupData.getSkirmishAIHandicap();
            displayedHandicap       =  Mathf.Clamp(displayedHandicap, (int)HandicapType.VERY_EASY, (int)APP.infos().handicapsNum());

            IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_SELECT_QM_SKIRMISH_DIFF"), panel.gameObject);
            dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.QUICKMATCH_SKIRMISH_DIFFICULTY] = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.QUICKMATCH_SKIRMISH_DIFFICULTY, -1, -1),
                handicapDropdownOptions, displayedHandicap, panel, true);
        }

        // Mod
        var mods =  ModPath.AvailableMods();
        // Array.FindIndex gives -1 when the saved mod is not among the available ones, and
        // Mathf.Max turns that into 0, the first mod. Each option's data2 is its position i in
        // mods, not a mod name.
        int defaultMod = Mathf.Max(0, Array.FindIndex(mods, s => s == APP.GameOptions.Mod));
        var modDropdownOptions = mods.Select((s, i) => new DropdownOption(OptionsScreenCommon.GetModString(s), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.MODS, i)))
            .ToList();

        IxretecUI.createLabel(TEXT("TEXT_OPTIONSSCREEN_MOD"), panel.gameObject);
        dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.MODS] =  IxretecUI.createDropdownControl(this, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.MODS, -1, -1),
                modDropdownOptions, defaultMod, panel, true);

        // Edge Scrolling Disable
        toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.EDGE_SCROLLING] = IxretecUI.createToggleControl( this,
                TEXT("TEXT_OPTIONSSCREEN_EDGE_SCROLL"),
                new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.EDGE_SCROLLING),
                APP.GameOptions.edgeScrolling, true, panel);

        // Player options
        var player_options = APP.infos().playerOptions();
        // The index i only walks the list; each toggle's dictionary key and action data use the
        // option's miType. Its initial state is read from GameOptions.playerOptions[miType].
        for(int i = 0; i < player_options.Count; i++)
        {
            var player_option = player_options[i];
            // data1 stays PLAYER_OPTIONS and data2 carries miType. OnHover uses data2 as an index
            // into playerOptions(), so that lookup expects miType to equal the option's place in
            // the list.
            toggles[(int)OptionsScreenCommon.OptionsScreenUIItem.PLAYER_OPTIONS + player_option.miType] = IxretecUI.createToggleControl( this,
                    TEXT(player_option.meName), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.PLAYER_OPTIONS, player_option.miType),
                    APP.GameOptions.playerOptions[(int)player_option.miType], true, panel);
        }
    }

    /// <summary>
    /// Only the language dropdown is resynced. It runs when the user keeps the old language, and at
    /// that point GameOptions.language still holds it, because OnClick assigns a new language only
    /// through ApplyNewLanguage.
    /// </summary>
    void RefreshGameplayValues()
    {
        DropdownControl languageDropdown = dropdowns[(int)OptionsScreenCommon.OptionsScreenUIItem.LANGUAGE];
        languageDropdown.changeOption(languageDropdown.getOptions().FindIndex(option => option.actionInfo.data2 == (int)APP.GameOptions.language));
    }

    /// <summary>
    /// Spawns the hotkeys asset, labels its buttons and column headings, then adds one listing per
    /// key binding in KeyBindings order. Each listing's button is registered with the hotkey editor
    /// under its binding type, so the editor can update that button from Update.
    /// </summary>
    GameObject createHotkeyPanel()
    {
        var infos_globals = AppMain.gApp.infos().Globals;
        var panelInstance = AppMain.gApp.RenderManager.SpawnUIAsset(infos_globals.ASSET_PATH_UI_HOTKEYS_PANEL, scrollablePanel);
        hotkeyTabController = panelInstance.GetComponent<HotkeyTabController>();

        hotkeyTabController.buttonResetToDefaults.SetData(this, TEXT("TEXT_OPTIONSSCREEN_DEFAULT_HOTKEYS"), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.DEFAULT_HOTKEYS));
        hotkeyTabController.buttonRestorePrevious.SetData(this, TEXT("TEXT_OPTIONSSCREEN_RESTORE_HOTKEYS"), new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.RESTORE_HOTKEYS));
        hotkeyTabController.textActionColumnHeading.text = TEXT("TEXT_OPTIONSSCREEN_HOTKEY_ACTION_TITLE");
        hotkeyTabController.textHotkeyColumnHeading.text = TEXT("TEXT_OPTIONSSCREEN_HOTKEY_COMBO_TITLE");

        var hotkeyModel = APP.KeyBindingManager;
        foreach ( var info in hotkeyModel.KeyBindings )
        {
            var listingInstance = AppMain.gApp.RenderManager.SpawnUIAsset(infos_globals.ASSET_PATH_UI_HOTKEYS_PANEL_LISTING,
                                        hotkeyTabController.stackHotkeys);
            HotkeyListing listingController = listingInstance.GetComponent<HotkeyListing>();
            listingController.textActionLabel.text = TEXT(info.meText);
            // The button starts with an empty label; data2 holds the binding type that identifies
            // it in OnClick and OnHover.
            listingController.buttonListing.SetData(this, string.Empty, new GuiActionInfo((int)OptionsScreenCommon.OptionsScreenUIItem.HOTKEY, (int)info.meType));

            APP.KeyBindingManager.HotkeyEditor.SetHotkeyButton( info.meType, listingController.buttonListing );
        }

        return panelInstance;
    }

    /// <summary>
    /// Hides the current tab's panel and shows the new one. When both are the same, the panel ends
    /// up shown. newTab must lie between 0 and 3, or the list index throws.
    /// </summary>
    void switchTab(int newTab)
    {
        tabs[(int)activeTab].SetActive(false);
        tabs[newTab].SetActive(true);

        activeTab = (OptionsScreenTab)newTab;
    }

    /// <summary>
    /// Credits opens a popup here; every other click goes to OptionsScreenCommon. Several flags
    /// from one call can take effect in sequence: skip the next frame, go back to Start, refresh
    /// graphics, reload the UI, and finally check for a language change.
    /// </summary>
    public override void OnClick (GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnClick(actionInfo, rect);

        var controlData = (OptionsScreenCommon.OptionsScreenUIItem)actionInfo.data1;
        // Most of the buttons on the options screen are very generic, so left-clicking them always does the same thing,
        // regardless of which option is clicked.  The exception to this is the Credits button.
        if (controlData == OptionsScreenCommon.OptionsScreenUIItem.CREDITS)
        {
            openCredits();
        }
        else
        {
            bool clickedOK;
            bool clickedCancel;
            bool resetNeedsScreenUpdate;
            bool clickedResetToDefaults;

            LanguageType newLanguage;
            OptionsScreenCommon.onOptionsButtonClick(actionInfo, out clickedOK, out clickedResetToDefaults,
                                out clickedCancel, out resetNeedsScreenUpdate, out newLanguage);

            if (clickedOK)
            {
                // The next Update call then returns before touching the fullscreen toggle, the
                // scrollbar or the hotkey editor.
                mSkipUpdates = 1;
            }

            if (clickedCancel)
            {
                // The parent came from Begin; without Begin, mParent would not refer to this
                // screen's parent.
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Start);
            }

            if (resetNeedsScreenUpdate)
            {
                UpdateGraphicsValues();
            }

            if (clickedResetToDefaults)
            {
                // activeTab is static, so a new instance built after this reload starts from the
                // same tab.
                ReloadUI();
            }

            // The handler reports a language that differs from the saved one, but nothing is saved
            // yet. The popup texts are built in both languages so either reader can understand
            // them. The button and callback lists are parallel: position 0 pairs the new-language
            // text with applying it, and position 1 pairs the old-language text with resyncing the
            // dropdown. Both callbacks close the popup first.
            if (newLanguage != APP.GameOptions.language)
            {
                    // Create a multi-language confirmation pop-up
                    string description = GetMultiLanguageText("TEXT_OPTIONSSCREEN_CHANGE_LANGUAGE_POPUP_DESC", APP.GameOptions.language, newLanguage, "\n\n");
                    string optionYes = GetMultiLanguageText("TEXT_OPTIONSSCREEN_CHANGE_LANGUAGE_POPUP_YES", APP.GameOptions.language, newLanguage, "/");
                    string optionNo = GetMultiLanguageText("TEXT_OPTIONSSCREEN_CHANGE_LANGUAGE_POPUP_NO", APP.GameOptions.language, newLanguage, "/");

                    var newLanguageCallback = new PopupDefault.OnClickCallback(delegate
                    {
                        PopupManager.removeTopPopup();
                        ApplyNewLanguage(newLanguage);
                    });

                    var keepPreviousLanguageCallback = new PopupDefault.OnClickCallback(delegate
                    {
                        PopupManager.removeTopPopup();
                        RefreshGameplayValues();
                    });

                    PopupManager.addPopup(
                        TEXT("TEXT_OPTIONSSCREEN_CHANGE_LANGUAGE_POPUP_TITLE"),
                        description,
                        new List<string> { optionYes, optionNo },
                        new List<PopupDefault.OnClickCallback> { newLanguageCallback, keepPreviousLanguageCallback });
            }
        }
    }

    /// <summary>
    /// ApplyOptions runs after the assignment so it acts on the new language, and only then does
    /// the UI reload.
    /// </summary>
    public void ApplyNewLanguage(LanguageType newLanguage)
    {
        APP.GameOptions.language = newLanguage;
        APP.GameOptions.ApplyOptions();
        ReloadUI();
    }

    /// <summary>
    /// The active tab is kept because activeTab is static.
    /// </summary>
    public void ReloadUI()
    {
        MainScreenListener.SwitchAndLoadLastScreen();
    }

    /// <summary>
    /// Evaluates one text entry twice into a pooled scratch builder: first in the new language,
    /// then the separator, then the old language. Both language names are passed as text variables
    /// to each evaluation. With "/" the result reads "&lt;yes in new language&gt;/&lt;yes in old
    /// language&gt;". ToString returns the combined string.
    /// </summary>
    public static string GetMultiLanguageText(string textTag, LanguageType oldLanguage, LanguageType newLanguage, string separator)
    {
        AppMain APP = AppMain.gApp;
        StringBuilder sb = APP.PoolManager.AcquireScratchStringBuilder();

        var textVars = new[]
        {
            APP.infos().language(oldLanguage).meName.ToText(),
            APP.infos().language(newLanguage).meName.ToText()
        };

        var textType = APP.infos().getType<TextType>(textTag);
        ParsedInfoText textRef = APP.TextManager.GetParsedTextInfo(textType);
        textRef.Evaluate(sb, newLanguage, 0, textVars);
        sb.Append(separator);
        textRef.Evaluate(sb, oldLanguage, 0, textVars);

        return sb.ToString();
    }

    /// <summary>
    /// Forwards to the shared right-click handler and discards all three flags it reports, so a
    /// right-click never switches screens or refreshes controls here.
    /// </summary>
    public override void OnRightClick (GuiActionInfo actionInfo, RectTransform rect)
    {
        bool valueChanged;
        bool clickedOK;
        bool clickedCancel;

        OptionsScreenCommon.onOptionsButtonRightClick(actionInfo, out valueChanged, out clickedOK, out clickedCancel);
    }

    // A mouse has entered a button's rectangle.
    public override void OnHover (GuiActionInfo actionInfo, RectTransform rect)
    {
        // data1 names the control under the mouse. Items without a case below get only what the
        // base class does.
        base.OnHover(actionInfo, rect);

        switch ( actionInfo.data1 )
        {
            case (int)OptionsScreenCommon.OptionsScreenUIItem.EDGE_SCROLLING:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_EDGE_SCROLL_TT_DESC")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.FRAME_LIMIT:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_FRAME_LIMIT_TT_DESC")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.GRAPHICS_PRESET:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_GRAPHICS_TT_DESC")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.MUTE:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_MUTE_TT_DESC")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.MUTE_MUSIC:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_MUTE_MUSIC_TT_DESC")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.FULL_SCREEN:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_FULL_SCREEN")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.PLAYER_OPTIONS:
                // data2 here is the player option's miType, used as a list index.
                var player_option = AppMain.gApp.infos().playerOptions()[actionInfo.data2];
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT(player_option.meDescription)));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.CREDITS:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_CREDITS_TT_DESC")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.HOTKEY:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_HOTKEY_BUTTON_TT")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.SAVE_HOTKEYS:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TEXT("TEXT_OPTIONSSCREEN_SAVE_HOTKEYS_TT")));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.RESTORE_HOTKEYS:
                // Some tooltips pass their text through ConvertMarkupToUnityUI, so the game's text
                // markup becomes UI rich text before display.
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TextManager.ConvertMarkupToUnityUI(TEXT("TEXT_OPTIONSSCREEN_RESTORE_HOTKEYS_TT"))));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.DEFAULT_HOTKEYS:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TextManager.ConvertMarkupToUnityUI(TEXT("TEXT_OPTIONSSCREEN_DEFAULT_HOTKEYS_TT"))));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.GENDER:
                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TextManager.ConvertMarkupToUnityUI(TEXT("TEXT_OPTIONSSCREEN_GENDER_TT_DESC"))));
                break;

            case (int)OptionsScreenCommon.OptionsScreenUIItem.QUICKMATCH_SKIRMISH_DIFFICULTY:
                // The dropdown itself was created with data2 -1. Hovering it shows a heading and
                // the saved QuickMatchSkirmishHandicap by name. Hovering an option, whose data2 is
                // its handicap type, shows only that handicap's values.
                var handicapIndex   =  HandicapType.NONE;
                bool isMenuItem     =  false;

                if(actionInfo.data2 == -1)
                {
                    isMenuItem          =  true;
                    handicapIndex       =  APP.GameOptions.QuickMatchSkirmishHandicap;
                }
                else
                {
                    handicapIndex = (HandicapType)actionInfo.data2;
                }

                var infoBuilder     = new StringBuilder();
                var handicapInfo    = APP.infos().handicap(handicapIndex);

                if(isMenuItem)
                {
                    infoBuilder.AppendLine(TEXT("TEXT_OPTIONSSCREEN_SELECT_QM_SKIRMISH_DIFF_TT"));
                    infoBuilder.AppendLine();
                    infoBuilder.AppendLine(GuiUtils.BOLD(TEXT(handicapInfo.meName)));
                }

                // Both cases end with the same handicap value text from the game setup screen.
                infoBuilder.Append(GameSetupScreenListener.getHandicapValueTooltip(APP.infos(), handicapIndex));

                TooltipControl.instance.BuildTooltip( rect,
                    new TooltipGeneralData(null, TextManager.ConvertMarkupToUnityUI(infoBuilder.ToString())));

               break;
         }
     }

    public override void OnSliderChange (GuiActionInfo actionInfo, RectTransform rect, float newValue)
    {
        // The value comes from sliders created with a 0 to 1 range.
        OptionsScreenCommon.onSliderChanged(newValue, actionInfo);
    }

    public override void OnToggleChange (GuiActionInfo actionInfo, RectTransform rect, bool newValue)
    {
        // This handles the same OK, Cancel and refresh flags as OnClick. It skips the language and
        // reset-to-defaults handling because onToggleChange reports neither.
        base.OnToggleChange(actionInfo, rect, newValue);
        bool clickedOK;
        bool clickedCancel;
        bool resetNeedsScreenUpdate;
        OptionsScreenCommon.onToggleChange(newValue, actionInfo, out clickedOK, out clickedCancel, out resetNeedsScreenUpdate);
        if (clickedOK)
        {
            mSkipUpdates = 1;
        }

        if (clickedCancel)
        {
            mParent.SwitchScreens(MainScreenListener.MenuScreen.Start);
        }

        // Some graphics settings are tied together, so setting one may change the others.
        // Refresh the controls immediately after turning one of them on or off.
        if (resetNeedsScreenUpdate)
        {
            UpdateGraphicsValues();
        }
    }

    /// <summary>
    /// Spawns the credits popup under the popup manager's object and fills its description from a
    /// TextAsset in a Resources folder. It adds a close button that removes the top popup, and only
    /// then registers the popup.
    /// </summary>
    void openCredits()
    {
        var popupManager    = PopupManager.getPopupManager();

        var creditsInstance = AppMain.gApp.RenderManager.SpawnUIAsset( AppMain.gApp.infos().Globals.ASSET_PATH_UI_POPUP_CREDITS, popupManager.gameObject);
        var creditsPopup    = creditsInstance.GetComponent<PopupDefault>();

        // set the title and the credit text
        creditsPopup.title.text = TEXT("TEXT_OPTIONSSCREEN_CREDITS");
        // Resources.Load takes a path relative to a Resources folder without a file extension, and
        // returns null when nothing is found there.
        var creditsAsset        = (TextAsset)Resources.Load( "Data/Credits/credits", typeof(TextAsset) );
        creditsPopup.description.text = creditsAsset.text;

        // Add a button that closes the popup.
        creditsPopup.addButton( IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, TEXT("TEXT_OPTIONSSCREEN_CREDITS_CLOSE"), creditsPopup.buttonGroup, true),
                                delegate { PopupManager.removeTopPopup(); }
                    );

        // The popup is registered last, after its text and close button are set. The close button
        // removes whichever popup is on top, which is this one while it is showing.
        popupManager.AddPopup(creditsInstance.gameObject);
    }
}
