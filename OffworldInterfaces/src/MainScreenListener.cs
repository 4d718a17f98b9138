/*
 * Routes the main menu between screens. Each MenuScreen is tied to a camera whose
 * BaseScreenListener component runs that screen. Callers set the static screenIndex, and Update
 * applies it through SetScreen once LansaNix is initialized. SetScreen ends the old listener,
 * hides its camera, plays any matching transition animation, begins the new listener and points
 * tooltips and popups at the new camera. Steam lobby callbacks and GUI events are forwarded to the
 * active listener. A separate goToGame path waits for the menu music to fade, then loads the game
 * scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Steamworks;

public class MainScreenListener : MonoBehaviour, MSteamLobbyListener, IGuiListener
{
    private AppMain APP;
    /// <summary>
    /// The animation played when moving from fromScreen to toScreen; SetScreen uses the first entry
    /// that matches both.
    /// </summary>
    [Serializable]
    public class ScreenTransition
    {
        public MenuScreen fromScreen = MenuScreen.None;
        public MenuScreen toScreen = MenuScreen.None;
        public string animName = string.Empty;
    }

    /// <summary>
    /// Ties a camera to a screen; the BaseScreenListener component on that camera runs the screen.
    /// </summary>
    [Serializable]
    public class MenuCamera
    {
        public Camera camera;
        public MenuScreen screen = MenuScreen.None;
    }

    public enum MenuScreen { None = -1, Start = 0, SinglePlayer, Multiplayer, Tutorials, FindLobby, CreateLobby, Lobby, GameStarting, Skirmish, Options, CampaignStart, Campaign, SteamStats, Splash, QuickMatch, HostedQuickMatch, Scenarios, ScenarioPreview, NUM_SCREENS }
    /// <summary>
    /// Static so the chosen screen survives scene reloads; Update applies it once LansaNix is
    /// initialized, and the first shown screen is Splash.
    /// </summary>
    public static MenuScreen screenIndex = MenuScreen.Splash;

    /// <summary>
    /// A load of the MenuScreens scene is redirected to StartScreen.
    /// </summary>
    void Awake()
    {
        if (Application.loadedLevelName == "MenuScreens")
            Application.LoadLevel("StartScreen");
    }
    
    /// <summary>
    /// Needs a main camera with a GuiEventHandler and a UILoadStartScreen in the scene.
    /// SetScreen(None) leaves no screen active, so a later Update switches to screenIndex.
    /// </summary>
    void Start()
    {
        APP = AppMain.gApp;

        GuiEventHandler eventHandler = Camera.main.GetComponent<GuiEventHandler>();
        eventHandler.addListener(this);

        UILoadStartScreen uiLoadStartScreen = (UILoadStartScreen)FindObjectOfType(typeof(UILoadStartScreen));
        planetObject = uiLoadStartScreen.planetObject;
        animationRootObject = uiLoadStartScreen.animationRootObject;

        disableAllMenuCameras();

        SetScreen(MenuScreen.None);

    }

    /// <summary>
    /// Plays animName on the animation root using crossFadePercentage, and does nothing when the
    /// root, the name or the controller is missing.
    /// </summary>
    private void PlayTransition(string animName)
    {
        // Safety checks to avoid null ref ex
        if ( animationRootObject == null )
            return;
        if ( animName == null || animName.Length == 0 )
            return;
        MAnimationController animCtrl = MAnimationController.GetAnimationController( animationRootObject );
        if( animCtrl == null )
            return;

        int animHashCode = MAnimationController.StringToHash(animName);
        animCtrl.Play(animHashCode,false,crossFadePercentage);

    }

    /// <summary>
    /// Order matters here. The old camera is hidden and End is called, and the transition is looked
    /// up with the old index. currentScreenIndex is updated before getActiveListener, which reads
    /// it.
    /// </summary>
    private void SetScreen(MenuScreen whichScreen)
    {
        // Disable old camera and listener
        if (currentListener != null)
        {
            MenuCamera currCam = getMenuCamera(currentScreenIndex);
            if (currCam != null && currCam.camera != null)
                currCam.camera.gameObject.SetActive(false);
            currentListener.End();
            currentListener = null;
        }        
        
        // Anim Transitions
        ScreenTransition screenTransition = Array.Find(screenTransitions, t => t.fromScreen == currentScreenIndex && t.toScreen == whichScreen);
        if (screenTransition != null)
        {
            PlayTransition(screenTransition.animName);
        }
        
        // Set the new screen index
        currentScreenIndex = whichScreen;

        // get the new listener
        bool tempHasCanvas;
        getActiveListener(out currentListener, out tempHasCanvas);

        // Init the new listener
        if (currentListener != null)
        {
            currentListener.Begin(this);
            // A screen whose camera holds a Unity UI Canvas, even an inactive one, runs with
            // LansaNix switched off.
            currentListener.setSolrovioEnabled(!tempHasCanvas);
        }
        // set the camera to be active
        MenuCamera newCam = getMenuCamera(currentScreenIndex);

        if (newCam != null && newCam.camera != null)
        {
            newCam.camera.gameObject.SetActive(true);
            // Tooltips and popups are pointed at the new camera so they follow the active screen.
            TooltipControl.instance.SetTooltipCamera(newCam.camera);
            PopupManager.getPopupManager().setCamera(newCam.camera);
        }
        // The cursor is reset to normal on every screen change.
        CursorCollection.SetCursor(cursorCollection.normal);
    }
    /// <summary>
    /// Only records the request; Update applies it on a later frame, not inside the calling event.
    /// </summary>
    public void SwitchScreens(MenuScreen whichScreen)
    {
        screenIndex = whichScreen;
    }
    /// <summary>
    /// Reloads the StartScreen scene; the static screenIndex carries the target screen through the
    /// reload.
    /// </summary>
    public static void SwitchScreensAndLoad(MenuScreen whichScreen)
    {
        screenIndex = whichScreen;
        Application.LoadLevel("StartScreen");
    }
    public static void SwitchAndLoadLastScreen()
    {
        // GameStarting is not reopened and falls back to Multiplayer; any other screen is reloaded
        // as it is.
        if(screenIndex == MenuScreen.GameStarting)
            screenIndex = MenuScreen.Multiplayer;
        SwitchScreensAndLoad(screenIndex);
    }
    public GameObject planetObject;

    public float planetRadius = 1.0f;
    
    /// <summary>
    /// Searched by from/to pair rather than by position.
    /// </summary>
    public ScreenTransition[] screenTransitions = new ScreenTransition[1];

    public GameObject animationRootObject;
    [Range(0.0f, 1.0f)]
    public float crossFadePercentage;

    /// <summary>
    /// Cameras are found by their screen field, not by array position; NUM_SCREENS is 18, which
    /// sizes one slot per screen from Start to ScenarioPreview.
    /// </summary>
    public MenuCamera[] menuCameras = new MenuCamera[(int)MenuScreen.NUM_SCREENS];

    public CursorCollection cursorCollection;

    private MenuScreen currentScreenIndex = MenuScreen.None;
    private BaseScreenListener currentListener;

    /// <summary>
    /// Set by transitionToGame; once it is set, Update stops switching screens and waits for the
    /// music fade.
    /// </summary>
    private bool goToGame = false;
    
    void Update()
    {
        if( goToGame )
        {
            if (!APP.AudioManager.isMusicFading()) // Check if finished fading to black
            {
                // playerOptions[3] decides whether NewGameScreen is loaded additively on top of
                // the main game scene.
                bool newGame = APP.GameOptions.playerOptions[3];
                APP.LoadMainGameScene();
                if (newGame)
                {
                    Application.LoadLevelAdditive("NewGameScreen");
                }
            }
        }
        else
        {
            // start the music
            if (!APP.AudioManager.isMusicPlaying())
            {
                startMusic();
            }
            // check if we need to switch screen
            if (BaseScreenListener.IsLansaNixInitialized() && currentScreenIndex != screenIndex)
            {
                SetScreen(screenIndex);
            }
            // Cleared after one check, so the review popup check runs once each time the static
            // flag is raised.
            if (checkReviewOTCPopup)
            {
                ReviewOffworldHelper.CheckReviewPopup();
                checkReviewOTCPopup = false;
            }
        }
    }

    public void OnGUI()
    {
        // JoinLobbyDialog is drawn every frame, whichever screen is active.
        if (currentListener != null)
            currentListener.OnGUI();
        JoinLobbyDialog.OnGUI();
    }

    private MenuCamera getMenuCamera(MenuScreen screen)
    {
        // Returns null when no entry is tied to the screen.
        MenuCamera ret = Array.Find(menuCameras, t => t.screen == screen);
        return ret;
    }
    private void getActiveListener(out BaseScreenListener listener, out bool hasCanvas)
    {
        listener = null;
        hasCanvas = false;

        MenuCamera currCam = getMenuCamera(currentScreenIndex);
        if (currCam != null && currCam.camera != null)
        {
            // The listener comes from the screen camera itself, so a screen without a camera or
            // component gets none.
            listener = currCam.camera.GetComponent<BaseScreenListener>();
            hasCanvas = currCam.camera.GetComponentsInChildren<Canvas>(true).Length > 0;
        }
    }

    private void disableAllMenuCameras()
    {
        foreach ( MenuCamera cam in menuCameras )
        {
            if( cam.camera != null )
                cam.camera.gameObject.SetActive(false);
        }
    }


    void startMusic()
    {
        OffworldInterfaces.AudioTypeT audioType = APP.infos().getType<OffworldInterfaces.AudioTypeT>("AUDIO_MAIN_MENU_MUSIC");
        APP.AudioManager.PlayMusic(APP.AudioManager.GetAudioClip(APP.infos().audio(audioType).mzAsset, false));
    }

    /// <summary>
    /// Hands off to the game: Update waits until the music has faded, then loads the main game
    /// scene.
    /// </summary>
    public void transitionToGame()
    {
        goToGame = true;
        APP.AudioManager.startMusicFading();
    }

    // MAIN GUI stuff -------------------------------------------
    public void OnPersonaStateChanged(PersonaStateChange_t stateChange)
    {
        if (currentListener != null)
            currentListener.OnPersonaStateChanged(stateChange);
    }

    public void OnLobbyChatMessage(MLobbyChatMessage lobbyChatMessage)
    {
        if (currentListener != null)
            currentListener.OnLobbyChatMessage(lobbyChatMessage);
    }

    public void OnLobbyChatUpdate(MLobbyChatUpdate lobbyChatUpdate)
    {
        if (currentListener != null)
            currentListener.OnLobbyChatUpdate(lobbyChatUpdate);
    }

    public void OnLobbyCreated()
    {
        if (currentListener != null)
            currentListener.OnLobbyCreated();
    }

    public void OnLobbyEntered(bool result)
    {
        if (currentListener != null)
            currentListener.OnLobbyEntered(result);
    }

    public void OnGetLobbyList(List<MLobbyEntry> lobbyList)
    {
        if (currentListener != null)
            currentListener.OnGetLobbyList(lobbyList);
    }

    public void OnLobbyDataUpdate(LobbyDataUpdate_t result)
    {
        if (currentListener != null)
            currentListener.OnLobbyDataUpdate(result);
    }

    public void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t request)
    {
        if (currentListener != null)
            currentListener.OnGameLobbyJoinRequested(request);
    }

    public void OnFriendLobbyInvite(LobbyInvite_t request)
    {
        if (currentListener != null)
            currentListener.OnFriendLobbyInvite(request);
    }

    /// <summary>
    /// GUI events arrive from the GuiEventHandler that Start registered with, and each is passed on
    /// only when a screen listener is active.
    /// </summary>
    public void onGuiLoaded()
    {
        if (currentListener != null)
            currentListener.onGuiLoaded();
    }

    public void onGuiReloaded()
    {
        if (currentListener != null)
            currentListener.onGuiReloaded();
    }

    public void onButtonClick(int userData1, int userData2, int userData3)
    {
        if (currentListener != null)
            currentListener.onButtonClick(userData1, userData2, userData3);
    }

    public void onButtonRightClick(int userData1, int userData2, int userData3)
    {
        if (currentListener != null)
            currentListener.onButtonRightClick(userData1, userData2, userData3);
    }

    public void onHover(int userData1, int userData2, int userData3)
    {
        if (currentListener != null)
            currentListener.onHover(userData1, userData2, userData3);
    }

    public void onSubmitText(string text)
    {
        if (currentListener != null)
            currentListener.onSubmitText(text);
    }

    public void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text)
    {
        if (currentListener != null)
            currentListener.onSubmitTextwithMetaData(userData1, userData2, userData3, text);
    }

    public void ShowPopup(string title, string body, string button)
    {
        if (currentListener != null)
        {
            currentListener.ShowPopup(title, body, button);
        }
    }

    public void setCursorState(string cursorState)
    {
        if (currentListener != null)
            currentListener.setCursorState(cursorState);
    }

    public void onInviteFriends(int index)
    {
        if (currentListener != null)
            currentListener.onInviteFriends(index);
    }



    /// <summary>
    /// Static flag read and cleared by Update outside the game transition.
    /// </summary>
    public static bool checkReviewOTCPopup = false;

}
