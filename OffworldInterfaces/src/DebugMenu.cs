/*
 * Draws an in-game debug overlay with Unity's immediate-mode GUI and handles the keyboard
 * shortcuts that open it, take screenshots, switch the camera animation and raise a bug-report
 * popup. Update must run every frame to read keys, and OnGUI draws the panel only while the
 * private Visible flag is set. That flag also tells the HUD whether to consume input. The panel
 * has a toolbar that picks either the general page or a SceneGraphMenu. The general page rebuilds
 * its list of DebugToggleButton entries on every OnGUI call from live renderer, camera and audio
 * state, and writes changes back through each entry's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;

public class DebugMenu
{
    private AppMain APP;
    private bool isVisible = false;
    private Vector2 scrollPosition;
    /// <summary>
    /// Kept across frames so the selected toolbar tab persists between OnGUI calls.
    /// </summary>
    private DebugMenuTypes debugMenuType = DebugMenuTypes.GENERAL_MENU;
    /// <summary>
    /// Created once, so any state the scene-graph page keeps survives tab switches.
    /// </summary>
    private SceneGraphMenu sceneGraphMenu = new SceneGraphMenu();

    public DebugMenu()
    {
        APP = AppMain.gApp;
    }

    private bool Visible
    {
        get
        {
            return isVisible;
        }
        // Showing the menu makes the HUD stop consuming input, and hiding it hands input back. The
        // null check skips this when no HUD listener exists.
        set
        {
            isVisible = value;
            if (APP.HUDListener != null)
            {
                APP.HUDListener.setConsumesInput(!isVisible);
            }
        }
    }

    private bool LansaNixVisible
    {
        get
        {
            // A missing main camera or a missing view component reads as hidden, and the setter
            // below then does nothing.
            if (LansaNix == null)
            {
                return false;
            }
            return LansaNix.enabled;
        }
        set
        {
            if (LansaNix != null)
            {
                LansaNix.enabled = value;
            }
        }
    }

    private LansaNixView LansaNix
    {
        get
        {
            // Looked up on every access, not cached, so it follows whichever camera is currently
            // tagged main.
            return Camera.main == null ? null : Camera.main.GetComponent<LansaNixView>();
        }
    }

    private bool IsDorianCam
    {
        get
        {
            // True only while the main camera's target animation is the HUD's tracking animation.
            return APP.HUDListener.GetMainCamera().targetAnimation == APP.HUDListener.mTrackingGameCameraAnimation;
        }

        set
        {
            // The current look-at point is copied into the tracking animation before it is
            // attached, so it starts from where the camera is already looking. Setting false
            // clears the target animation to null.
            MMainCameraAnimation anim = APP.HUDListener.mTrackingGameCameraAnimation;
            if (anim != null)
            {
                anim.TargetLookAt = APP.HUDListener.GetMainCamera().CurrentLookAt;
            }
            APP.HUDListener.GetMainCamera().targetAnimation = value ? anim : null;
        }
    }

    public void Update()
    {
        bool ctrlKey = Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl);
        bool shiftKey = Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift);
        bool optionKey = Input.GetKey(KeyCode.RightAlt) || Input.GetKey(KeyCode.LeftAlt);
        // On Mac the left bracket key also counts as the print key.
        bool takeScreenshot = LansaNixSystem.PrintKeyPressed || (Version.IsMac && Input.GetKeyDown(KeyCode.LeftBracket));
        // Ctrl plus the print key saves a screenshot at 2x resolution with supersampling 9. Adding
        // Shift hides the LansaNix view and the game UI for the capture only.
        if (takeScreenshot && ctrlKey)
        {
            if (shiftKey)
            {
                LansaNixVisible = false;
                APP.UIVisible = false;
            }
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 2, 9);
            if (shiftKey)
            {
                // Both are set back to true afterward, whatever they were before the capture.
                LansaNixVisible = true;
                APP.UIVisible = true;
            }
        }

        // The camera switch, the menu toggle (Alt+D) and the bug report (Ctrl+Shift+F10) respond
        // only in internal builds.
        if (Version.IsInternalBuild)
        {
            if (Input.GetKeyDown(KeyCode.F9) && ctrlKey && shiftKey)
            {
                IsDorianCam = !IsDorianCam;
            }
            if (Input.GetKeyDown(KeyCode.D) && optionKey)
            {
                Visible = !Visible;
            }
            if (Input.GetKeyDown(KeyCode.F10) && ctrlKey && shiftKey)
            {
                ShowBugReport();
            }
        }
    }

    public void OnGUI()
    {
        if (!Visible)
        {
            return;
        }
        // The panel is centred and takes 55% of the width and 70% of the height, never less than
        // 100 pixels. For example, at 1920x1080 it is 1056x756 with its corner at (432, 162).
        int areaWidth = Mathf.Max((int)(Screen.width * 0.55f), 100);
        int areaHeight = Mathf.Max((int)(Screen.height * 0.7f), 100);
        GUILayout.BeginArea(new Rect(Screen.width / 2 - areaWidth / 2, Screen.height / 2 - areaHeight / 2, areaWidth, areaHeight), GUI.skin.window);
        // The toolbar is drawn before the scroll view, so it stays fixed while the page content
        // scrolls.
        debugMenuType = DrawToolBar(debugMenuType);
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, false);
        switch (debugMenuType)
        {
            case DebugMenuTypes.GENERAL_MENU:
                DrawGeneralMenu(areaWidth);
                break;
            case DebugMenuTypes.SCENE_GRAPH:
                DrawSceneGraph();
                break;
            default:
                // Any menu type other than the two handled here triggers an unimplemented
                // assertion.
                MAssert.Unimplemented();
                break;
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    private static DebugMenuTypes DrawToolBar(DebugMenuTypes currentMenuType)
    {
        // Builds labels for enum values 0 and 1 in order, so the toolbar's selected index is cast
        // straight back to the enum.
        string[] toolbarValues = Enumerable.Range(0, 2).Cast<DebugMenuTypes>().Select(x => GetDebugMenuTypeString(x)).ToArray();
        currentMenuType = (DebugMenuTypes)GUILayout.Toolbar((int)currentMenuType, toolbarValues);
        return currentMenuType;
    }

    private void DrawGeneralMenu(int areaWidth)
    {
        GUILayout.Label("Toggles");
        // Rebuilt on every GUI pass. Each entry holds a value read just now and a setter, so the
        // toggles always show live state.
        List<DebugToggleButton> toggleButtons = new List<DebugToggleButton>();
        // Renderer, selection and camera toggles are listed only when a game renderer exists. The
        // post-effect, audio and UI toggles below are always listed.
        if (APP.GameRenderer != null)
        {
            toggleButtons.Add(new DebugToggleButton("Hex Grid", APP.GameRenderer.HexGridVisible, (bool b) => { APP.GameRenderer.HexGridVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Fog Of War", APP.GameRenderer.FogOfWarVisible, (bool b) => { APP.GameRenderer.FogOfWarVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Resources", APP.GameRenderer.ResourcesVisible, (bool b) => { APP.GameRenderer.ResourcesVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Terrain", APP.GameRenderer.TerrainRenderer.Visible, (bool b) => { APP.GameRenderer.TerrainRenderer.Visible = b; }));
            // The checkbox shows "visible", which is the inverse of the hidden state. Unticking it
            // hides buildings under the debug-menu hidden bit.
            toggleButtons.Add(new DebugToggleButton("Buildings", !APP.GameRenderer.GetBuildingsHidden(), (bool b) => { APP.GameRenderer.SetBuildingsHidden(BuildingHiddenBits.DEBUG_MENU, !b); }));
            toggleButtons.Add(new DebugToggleButton("Floaty Icons", APP.GameRenderer.WorldTextVisible, (bool b) => { APP.GameRenderer.WorldTextVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Selection", APP.HUDListener.getSelectionManager().SelectionVisible, (bool b) => { APP.HUDListener.getSelectionManager().SelectionVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Borders", APP.GameRenderer.BordersVisible, (bool b) => { APP.GameRenderer.BordersVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Tile Colors", APP.GameRenderer.TileColorsVisible, (bool b) => { APP.GameRenderer.TileColorsVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Team Colors", APP.GameRenderer.ColorCodeTeamAssets, (bool b) => { APP.GameRenderer.ColorCodeTeamAssets = b; }));
            toggleButtons.Add(new DebugToggleButton("Connectors", APP.GameRenderer.BuildingConnectorsVisible, (bool b) => { APP.GameRenderer.BuildingConnectorsVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Units", APP.GameRenderer.UnitsVisible, (bool b) => { APP.GameRenderer.UnitsVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Deliveries", APP.GameRenderer.DeliveriesVisible, (bool b) => { APP.GameRenderer.DeliveriesVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("EventStates", APP.GameRenderer.EventStatesVisible, (bool b) => { APP.GameRenderer.EventStatesVisible = b; }));
            toggleButtons.Add(new DebugToggleButton("Orbit Camera", APP.HUDListener.GetMainCamera().isOrbitCamera, (bool b) => { APP.HUDListener.GetMainCamera().isOrbitCamera = b; }));
            toggleButtons.Add(new DebugToggleButton("Avery Cam", IsDorianCam, (bool b) => { IsDorianCam = b; }));
        }

        toggleButtons.Add(new DebugToggleButton("Bloom", RenderUtilities.GetBloom(Camera.main), (bool b) => { RenderUtilities.SetBloom(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("DepthOfField", RenderUtilities.GetDepthOfField(Camera.main), (bool b) => { RenderUtilities.SetDepthOfField(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("Vignette", RenderUtilities.GetVignette(Camera.main), (bool b) => { RenderUtilities.SetVignette(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("SSAA", RenderUtilities.GetSSAA(Camera.main), (bool b) => { RenderUtilities.SetSSAA(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("SSAO", RenderUtilities.GetSSAO(Camera.main), (bool b) => { RenderUtilities.SetSSAO(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("Motion Blur", RenderUtilities.GetMotionBlur(Camera.main), (bool b) => { RenderUtilities.SetMotionBlur(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("Tone Mapping", RenderUtilities.GetToneMapping(Camera.main), (bool b) => { RenderUtilities.SetToneMapping(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("Color Correct", RenderUtilities.GetColorCorrection(Camera.main), (bool b) => { RenderUtilities.SetColorCorrection(Camera.main, b); }));
        toggleButtons.Add(new DebugToggleButton("Statistics", APP.RenderingStatistics.Visible, (bool b) => { APP.RenderingStatistics.Visible = b; }));
        // Inverted in the same way: ticked means the audio manager is not muted.
        toggleButtons.Add(new DebugToggleButton("Audio", !MAudioManager.IsMuted, (bool b) => { MAudioManager.IsMuted = !b; }));
        toggleButtons.Add(new DebugToggleButton("LansaNix", LansaNixVisible, (bool b) => { LansaNixVisible = b; }));
        toggleButtons.Add(new DebugToggleButton("Game Info UI", APP.UIVisible, (bool b) => { APP.UIVisible = b; }));
        // The toggles are laid out four per row, with 20 pixels left for padding. At an area width
        // of 1056, each toggle is (1056-20)/4 = 259 pixels wide.
        DisplayToggles(toggleButtons, 4, (areaWidth - 20) / 4);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Fog Offset", GUILayout.Width(100.0f));
        // The slider runs from -75 to 75, and the Reset button puts the offset back to 0.
        IxretecFog.DebugFogOffset = GUILayout.HorizontalSlider(IxretecFog.DebugFogOffset, -75.0f, 75.0f);
        if (GUILayout.Button("Reset"))
        {
            IxretecFog.DebugFogOffset = 0.0f;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Screenshot 1x"))
        {
            // Each row below pairs a plain capture (supersampling 1) with a supersampled one (9)
            // at the same resolution multiplier of 1, 2 or 4.
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 1, 1);
        }
        if (GUILayout.Button("w/SSAA"))
        {
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 1, 9);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Screenshot 2x"))
        {
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 2, 1);
        }
        if (GUILayout.Button("w/SSAA"))
        {
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 2, 9);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Screenshot 4x"))
        {
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 4, 1);
        }
        if (GUILayout.Button("w/SSAA"))
        {
            CaptureScreenshot(GameFileIO.UserDataPath + "/Screenshots", Camera.main, 4, 9);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("LogMessage"))
        {
            Debug.Log("This is a log message");
        }
        if (GUILayout.Button("LogWarning"))
        {
            Debug.LogWarning("This is a warning message");
        }
        if (GUILayout.Button("LogError"))
        {
            Debug.LogError("This is an error message");
        }
        if (GUILayout.Button("LogException"))
        {
            Debug.LogException(new Exception());
        }
        if (GUILayout.Button("LogAssert"))
        {
            // Goes through the game's own assertion helper rather than Unity's Debug class.
            MAssert.Fail("This is an assert");
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Trigger Dust Storm"))
        {
            // The event type is looked up by its string key in the game infos, then triggered on
            // the game server.
            EventGameType type = APP.infos().getType<EventGameType>("EVENTGAME_DUST_STORM");
            APP.gameServer().triggerEventGame(type, 100);
        }
        if (GUILayout.Button("Trigger Solar Flare"))
        {
            EventGameType type = APP.infos().getType<EventGameType>("EVENTGAME_SOLAR_FLARE");
            APP.gameServer().triggerEventGame(type, 100);
        }
        GUILayout.EndHorizontal();

        // The GameRenderer check comes first, so this button is not drawn at all when there is no
        // renderer.
        if (APP.GameRenderer != null && GUILayout.Button("Prefab Terrain"))
        {
            APP.GameRenderer.TerrainRenderer.CreatePrefab();
        }
        if (GUILayout.Button("Unload Unused Assets"))
        {
            Resources.UnloadUnusedAssets();
        }

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Print Objects"))
        {
            PrintNamedAssets<UnityEngine.Object>();
        }
        if (GUILayout.Button("Print GameObjects"))
        {
            PrintNamedAssets<GameObject>();
        }
        if (GUILayout.Button("Print Meshes"))
        {
            PrintNamedAssets<Mesh>();
        }
        if (GUILayout.Button("Print Materials"))
        {
            PrintNamedAssets<Material>();
        }
        GUILayout.EndHorizontal();
    }

    private void DrawSceneGraph()
    {
        sceneGraphMenu.OnGUI();
    }

    private static void ShowBugReport()
    {
        // Does nothing while a bug-report popup is already active, so repeated key presses do not
        // stack popups.
        if (!PopupBugReport.IsCurrentlyActive)
        {
            AppMain appMain = AppMain.gApp;
            PopupManager popupMgr = PopupManager.getPopupManager();
            // The popup asset is spawned under the popup manager's object, built, and only then
            // registered. The assertion afterward checks that the popup now reports itself active.
            GameObject gameObj = appMain.RenderManager.SpawnUIAsset(appMain.infos().Globals.ASSET_PATH_UI_POPUP_BUG_REPORT, popupMgr.gameObject);
            PopupBugReport popup = gameObj.GetComponent<PopupBugReport>();
            popup.Build();
            popupMgr.AddPopup(gameObj);
            MAssert.IsTrue(PopupBugReport.IsCurrentlyActive, string.Empty);
        }
    }

    private static void CaptureScreenshot(string folder, Camera camera, int resolutionMultiplier, int supersamplingMultiplier)
    {
        AppMain appMain = AppMain.gApp;
        // After saving, a green on-screen message reporting the multiplier and the folder is shown
        // with a duration of 5.0.
        ScreenshotUtilities.CaptureScreenshot(folder, camera, resolutionMultiplier, supersamplingMultiplier);
        appMain.DebugUtils.AddMessage(resolutionMultiplier + "X screenshot saved to " + folder, 5.0f, Color.green);
    }

    private static void PrintNamedAssets<T>() where T : UnityEngine.Object
    {
        // FindObjectsOfTypeAll also returns loaded assets and inactive objects, not just scene
        // objects. Unnamed ones are filtered out before counting.
        IEnumerable<T> assets = UnityEngine.Resources.FindObjectsOfTypeAll<T>().Where(o => o.name != null && o.name.Length != 0);
        Dictionary<string, int> assetCounts = new Dictionary<string, int>();
        EnumerableUtilities.ForEach(assets, delegate(T o)
        {
            int count;
            // Counts instances per name, so several objects that share a name add to one entry.
            if (assetCounts.TryGetValue(o.name, out count))
            {
                assetCounts[o.name] = count + 1;
            }
            else
            {
                assetCounts[o.name] = 1;
            }
        });
        // Keeps the 100 most frequent names and formats each as name(count), for example
        // "Cube(12), Quad(3)", joined by commas into one log line.
        string assetsString = assetCounts.OrderByDescending(pair => pair.Value).Take(100).Select(pair => pair.Key + "(" + pair.Value + ")").Aggregate((s1, s2) => string.Concat(s1, ", ", s2));
        UnityEngine.Debug.Log(assetsString);
    }

    /// <summary>
    /// Holds one toggle's label, the value read when the list was built, and the callback that
    /// applies a new value.
    /// </summary>
    private class DebugToggleButton
    {
        public string name;
        public bool currentValue;
        public Action<bool> action;

        public DebugToggleButton(string name, bool currentValue, Action<bool> action)
        {
            this.name = name;
            this.currentValue = currentValue;
            this.action = action;
        }
    }

    private static void DisplayToggles(List<DebugToggleButton> toggleButtons, int buttonsWide, int buttonWidth)
    {
        // This is ceiling division of the count by the row width. For example, 28 toggles at 4
        // wide gives (27/4)+1 = 7 rows, and 12 gives 3.
        int rows = ((toggleButtons.Count - 1) / buttonsWide) + 1;
        for (int i = 0; i < rows; i++)
        {
            GUILayout.BeginHorizontal();
            for (int j = 0; j < buttonsWide; j++)
            {
                int index = i * buttonsWide + j;
                if (index < toggleButtons.Count)
                {
                    // The callback runs only when the user changes the toggle during this pass, so
                    // unchanged toggles never write back.
                    bool newValue = GUILayout.Toggle(toggleButtons[index].currentValue, toggleButtons[index].name, GUILayout.Width(buttonWidth));
                    if (newValue != toggleButtons[index].currentValue)
                    {
                        toggleButtons[index].action.Invoke(newValue);
                    }
                }
                else
                {
                    // Empty fixed-width labels fill out the last row so the columns stay aligned.
                    GUILayout.Label(String.Empty, GUILayout.Width(buttonWidth));
                }
            }
            GUILayout.EndHorizontal();
        }
    }

    private static string GetDebugMenuTypeString(DebugMenuTypes value)
    {
        switch (value)
        {
            case DebugMenuTypes.GENERAL_MENU:
                return "General";
            case DebugMenuTypes.SCENE_GRAPH:
                return "Scene Graph";
            default:
                // An unhandled value asserts as unimplemented and falls back to the label "None".
                MAssert.Unimplemented();
                return "None";
        }
    }
}
