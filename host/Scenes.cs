// The scene table: what each scene name the code loads holds, as the engine would load it from the scene file (none
// ship). One method per scene builds its objects and the project's components with their inspector values; no art.
// The menu cameras come before MainScreenListener, so their listeners' Start runs (making their widgets) before
// MainScreenListener.Start turns every camera off; it then turns on the one of the current screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MenuScreen = MainScreenListener.MenuScreen;

namespace Host
{
	/// <summary>
	/// Static scene builders. Program.Start sets QuickLaunch and ServerListener before Register,
	/// and the builders read them only when their scene loads, so the values from the options apply
	/// to every later load of MainGame or ServerScreen in the run.
	/// </summary>
	public static class Scenes
	{
		public const string START_SCREEN = "StartScreen";
		/// <summary>
		/// Given to the LansaNixView on the StartScreen's main camera; the MainGame camera's view
		/// gets HUD_PAGE instead.
		/// </summary>
		const string MENU_PAGE = "coui://uiresources/MarsGameUI/mainmenu.html";
		const string HUD_PAGE = "coui://uiresources/MarsGameUI/hud.html";

		// set by the host's options
		public static bool QuickLaunch;
		/// <summary>
		/// ServerScreen picks its listener from this string: "steam" and "tachyon" get their own
		/// listeners, and any other value, "raknet" or an unknown word alike, falls to the default
		/// StandAloneRNServerListener.
		/// </summary>
		public static string ServerListener;

		/// <summary>
		/// Each name is the one the game passes to Application.LoadLevel. EngineLoop calls the
		/// paired method when that scene loads. "NewGameScreen" is built by HudScene.Build rather
		/// than by a method of this class.
		/// </summary>
		public static void Register()
		{
			EngineLoop.RegisterScene(START_SCREEN, StartScreen);
			EngineLoop.RegisterScene("MenuScreens", MenuScreens);
			EngineLoop.RegisterScene("MainGame", MainGame);
			EngineLoop.RegisterScene("NewGameScreen", HudScene.Build);
			EngineLoop.RegisterScene("ServerScreen", ServerScreen);
			// the tools' scenes, which the engine's editor opens
			EngineLoop.RegisterScene("MapEditor", MapEditorScene);
			EngineLoop.RegisterScene("PerformanceTest", PerformanceTestScene);
		}

		static void StartScreen()
		{
			// createGame false: this scene's AppMain gets mCreateGame false, unlike MainGame's.
			AddAppMain(false);
			// the main camera: UILoadStartScreen waits for its view; the menus' listeners and screens use it
			GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
			mainCamera.AddComponent<LansaNixView>().Page = MENU_PAGE;
			mainCamera.AddComponent<GuiEventHandler>();
			new GameObject("LansaNixSystem").AddComponent<LansaNixSystem>();
			// UILoadStartScreen sits on an object of its own; its planetObject is a bare object
			// with only a transform.
			UILoadStartScreen loader = new GameObject("UILoadStartScreen").AddComponent<UILoadStartScreen>();
			loader.planetObject = new GameObject("Planet");
		}

		/// <summary>
		/// Built in a fixed order: the popup manager, then one camera per screen, then
		/// MainScreenListener last. The cameras list keeps the build order, and that order becomes
		/// main.menuCameras.
		/// </summary>
		static void MenuScreens()
		{
			AddPopupManager();

			List<MainScreenListener.MenuCamera> cameras = new List<MainScreenListener.MenuCamera>();

			SplashScreenListener splash = MenuCamera<SplashScreenListener>(cameras, MenuScreen.Splash);
			// The splash screen gets no canvas here, only its fadeTime of 1.0.
			splash.fadeTime = 1.0f;

			StartScreenListener start = MenuCamera<StartScreenListener>(cameras, MenuScreen.Start);
			GameObject canvas = Canvas(start);
			start.buttonStack = Add(canvas, "ButtonStack");
			start.versionText = Add<IxretecText>(canvas, "Version");
			start.buzzwordText = Add<IxretecText>(canvas, "Buzzword");

			SinglePlayerScreenListener singlePlayer = MenuCamera<SinglePlayerScreenListener>(cameras, MenuScreen.SinglePlayer);
			canvas = Canvas(singlePlayer);
			singlePlayer.buttonStack = Add(canvas, "ButtonStack");
			singlePlayer.screenTitle = Add<IxretecText>(canvas, "Title");

			MultiplayerScreenListener multiplayer = MenuCamera<MultiplayerScreenListener>(cameras, MenuScreen.Multiplayer);
			canvas = Canvas(multiplayer);
			multiplayer.buttonStack = Add(canvas, "ButtonStack");
			multiplayer.screenTitle = Add<IxretecText>(canvas, "Title");
			multiplayer.winLossText = Add<IxretecText>(canvas, "WinLoss");

			// Tutorials, like CreateLobby, GameStarting, CampaignStart, Campaign and SteamStats
			// below, gets a camera and listener but no canvas.
			MenuCamera<TutorialScreenListener>(cameras, MenuScreen.Tutorials);

			FindLobbyScreenListener findLobby = MenuCamera<FindLobbyScreenListener>(cameras, MenuScreen.FindLobby);
			canvas = Canvas(findLobby);
			findLobby.textScreenTitle = Add<Text>(canvas, "Title");
			findLobby.textNumberOfServers = Add<Text>(canvas, "NumberOfServers");
			findLobby.serverScrollRect = Add<ScrollRect>(canvas, "ServerScroll");
			// The list sits inside the scroll rect. Its cast to RectTransform holds because Add
			// gives every object under the canvas chain a RectTransform: Canvas, then
			// ServerScroll, then ServerList.
			findLobby.serverListStack = Add<ToggleGroup>(findLobby.serverScrollRect.gameObject, "ServerList");
			// The scroll rect moves this content object, so the listing rows the listener adds to
			// serverListStack scroll with it.
			findLobby.serverScrollRect.content = (RectTransform)findLobby.serverListStack.transform;
			findLobby.serverScrollRect.verticalScrollbar = Add<Scrollbar>(findLobby.serverScrollRect.gameObject, "Scrollbar");
			findLobby.filterButtonPanel = Add(canvas, "FilterButtons");
			findLobby.filterOptionsPanel = Add(canvas, "FilterOptions");
			findLobby.filterOptionsGrid = Add<GridLayoutGroup>(findLobby.filterOptionsPanel, "FilterGrid");
			findLobby.buttonBack = Button(canvas, "Back");
			findLobby.buttonCreate = Button(canvas, "Create");
			findLobby.buttonJoin = Button(canvas, "Join");
			findLobby.buttonRefresh = Button(canvas, "Refresh");

			MenuCamera<CreateLobbyScreenListener>(cameras, MenuScreen.CreateLobby);

			LobbyScreenListener lobby = MenuCamera<LobbyScreenListener>(cameras, MenuScreen.Lobby);
			canvas = Canvas(lobby);
			lobby.screenTitle = Add<Text>(canvas, "Title");
			lobby.textLobbyReadyStatus = Add<Text>(canvas, "ReadyStatus");
			lobby.stackGameOptions = Add(canvas, "GameOptions");
			lobby.stackPlayers = Add(canvas, "Players");
			lobby.stackButtons = Add(canvas, "Buttons");
			// Both templates are made with CreatePrefab and are not parented under the canvas.
			// They keep their back-reference to this lobby listener.
			lobby.lobbyPlayerTemplate = PlayerListing("LobbyPlayer", lobby);
			lobby.emptySlotTemplate = PlayerListing("EmptySlot", lobby);
			// The sprites and the state infos are blank objects. No art is loaded, but the fields
			// are never left null.
			lobby.avatarAISprite = new Sprite();
			lobby.playerStateNone = new LobbyPlayerStateInfo();
			lobby.playerStateReady = new LobbyPlayerStateInfo();
			lobby.playerStateNotReady = new LobbyPlayerStateInfo();
			lobby.playerStateHost = new LobbyPlayerStateInfo();
			lobby.playerStateAI = new LobbyPlayerStateInfo();
			lobby.playerStateObserver = new LobbyPlayerStateInfo();
			lobby.toggleReady = Add<ToggleControl>(canvas, "Ready");
			lobby.toggleReady.toggle = Add<Toggle>(lobby.toggleReady.gameObject, "Toggle");
			lobby.toggleReady.label = Add<IxretecText>(lobby.toggleReady.gameObject, "Label");
			lobby.chatControl = Chat(canvas);
			// These two fields reuse the chat control's own input field and message container, so
			// the lobby and the chat control work on the same objects.
			lobby.inputChat = lobby.chatControl.inputMessageField;
			lobby.stackChatMessages = lobby.chatControl.messageContainer;
			lobby.screenControlsLayout = Add(canvas, "ScreenControls");
			lobby.playReadyLayout = Add(canvas, "PlayReady");
			lobby.backSprite = new Sprite();
			lobby.inviteFriendsSprite = new Sprite();
			// StartGame is parented under playReadyLayout, not directly under the canvas.
			lobby.buttonStartGame = Button(lobby.playReadyLayout, "StartGame");

			MenuCamera<GameStartingScreenListener>(cameras, MenuScreen.GameStarting);

			SkirmishScreenListener skirmish = MenuCamera<SkirmishScreenListener>(cameras, MenuScreen.Skirmish);
			canvas = Canvas(skirmish);
			skirmish.screenTitle = Add<Text>(canvas, "Title");
			skirmish.gameOptionsStack = Add(canvas, "GameOptions");
			skirmish.buttonStack = Add(canvas, "ButtonStack");
			skirmish.playerListStack = Add(canvas, "PlayerList");
			skirmish.backSprite = new Sprite();

			OptionsScreenListener options = MenuCamera<OptionsScreenListener>(cameras, MenuScreen.Options);
			canvas = Canvas(options);
			options.screenTitle = Add<IxretecText>(canvas, "Title");
			options.tabToggleGroup = Add<ToggleGroup>(canvas, "Tabs");
			options.buttonStack = Add(canvas, "ButtonStack");
			options.tabSystemPanel = Add(canvas, "TabSystem");
			options.scrollRect = Add<ScrollRect>(options.tabSystemPanel, "Scroll");
			options.scrollablePanel = Add(options.scrollRect.gameObject, "ScrollablePanel");
			options.scrollRect.content = (RectTransform)options.scrollablePanel.transform;
			options.scrollRect.verticalScrollbar = Add<Scrollbar>(options.tabSystemPanel, "Scrollbar");

			MenuCamera<CampaignStartScreenListener>(cameras, MenuScreen.CampaignStart);
			MenuCamera<CampaignScreenListener>(cameras, MenuScreen.Campaign);
			MenuCamera<SteamStatsScreenListener>(cameras, MenuScreen.SteamStats);

			QuickMatchScreenListener quickMatch = MenuCamera<QuickMatchScreenListener>(cameras, MenuScreen.QuickMatch);
			canvas = Canvas(quickMatch);
			quickMatch.screenTitle = Add<Text>(canvas, "Title");
			quickMatch.statusText = Add<Text>(canvas, "Status");
			quickMatch.desc = Add<Text>(canvas, "Description");
			quickMatch.buttonStack = Add(canvas, "ButtonStack");
			quickMatch.startSkirmishButton = Button(quickMatch.buttonStack, "StartSkirmish");
			quickMatch.resumeSkirmishButton = Button(quickMatch.buttonStack, "ResumeSkirmish");
			quickMatch.cancelButton = Button(quickMatch.buttonStack, "Cancel");

			HostedQuickMatchScreenListener hosted = MenuCamera<HostedQuickMatchScreenListener>(cameras, MenuScreen.HostedQuickMatch);
			canvas = Canvas(hosted);
			hosted.screenTitle = Add<Text>(canvas, "Title");
			hosted.statusText = Add<Text>(canvas, "Status");
			hosted.desc = Add<Text>(canvas, "Description");
			hosted.buttonStack = Add(canvas, "ButtonStack");
			hosted.startSkirmishButton = Button(hosted.buttonStack, "StartSkirmish");
			hosted.resumeSkirmishButton = Button(hosted.buttonStack, "ResumeSkirmish");
			hosted.cancelButton = Button(hosted.buttonStack, "Cancel");

			ScenarioPreviewScreenListener preview = MenuCamera<ScenarioPreviewScreenListener>(cameras, MenuScreen.ScenarioPreview);
			canvas = Canvas(preview);
			preview.buttonStack = Add(canvas, "ButtonStack");
			preview.startButton = Button(preview.buttonStack, "Start");
			preview.backButton = Button(preview.buttonStack, "Back");
			preview.screenTitle = Add<IxretecText>(canvas, "Title");
			preview.description = Add<IxretecText>(canvas, "Description");

			ScenariosScreenListener scenarios = MenuCamera<ScenariosScreenListener>(cameras, MenuScreen.Scenarios);
			canvas = Canvas(scenarios);
			scenarios.buttonStack = Add(canvas, "ButtonStack");
			scenarios.screenTitle = Add<IxretecText>(canvas, "Title");
			// The scenarios screen holds a reference to the preview listener, so the preview must
			// be built before this line.
			scenarios.previewScreenListener = preview;

			MainScreenListener main = new GameObject("MainScreenListener").AddComponent<MainScreenListener>();
			// An empty transitions array rather than null.
			main.screenTransitions = new MainScreenListener.ScreenTransition[0];
			main.cursorCollection = new CursorCollection();
			// MainScreenListener gets one entry per MenuCamera call above, in build order.
			main.menuCameras = cameras.ToArray();
		}

		static void MainGame()
		{
			// createGame true: the only scene here whose AppMain gets it. The --quick-launch
			// option reaches AppMain through mQuickLaunch.
			AppMain app = AddAppMain(true);
			app.mQuickLaunch = QuickLaunch;
			// the renderer's system first: the page's clicks reach the HUD before HUDListener updates
			new GameObject("LansaNixSystem").AddComponent<LansaNixSystem>();
			GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
			// above the map's centre, looking down on it (MMainCamera takes its look-at and zoom from this)
			mainCamera.transform.position = new Vector3(0f, 150f, -150f);
			mainCamera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
			mainCamera.AddComponent<LansaNixView>().Page = HUD_PAGE;
			// The main camera carries the HUD event handler, camera, fade and HUDListener as well
			// as the view, so they all share one object.
			mainCamera.AddComponent<HUDEventHandler>();
			mainCamera.AddComponent<MMainCamera>();
			mainCamera.AddComponent<MCameraFade>();
			mainCamera.AddComponent<HUDListener>().mCursorCollection = new CursorCollection();
			// Added after the camera, as in MenuScreens, where it comes first.
			AddPopupManager();
		}

		static void ServerScreen()
		{
			AddAppMain(false);
			GameObject server = new GameObject("ServerListener");
			// Exactly one listener component is added. A null ServerListener also takes the
			// default branch.
			switch (ServerListener)
			{
				case "steam": server.AddComponent<StandAloneServerListener>(); break;
				case "tachyon": server.AddComponent<StandAloneTachyonServerListener>(); break;
				default: server.AddComponent<StandAloneRNServerListener>(); break;
			}
		}

		// The map editor: a camera over the map's middle, looking down; the editor, its listener with the cursor's
		// coordinates on a canvas, and its cursor. The editor lays out Terrain/EdgedHex (WorldPrefabs) per tile.
		static void MapEditorScene()
		{
			GameObject camera = new GameObject("Main Camera", typeof(Camera));
			// Pitch 90° points the camera straight down, so from height 100 it looks at the
			// origin.
			camera.transform.position = new Vector3(0, 100, 0);
			camera.transform.rotation = Quaternion.Euler(90, 0, 0);
			new GameObject("EventSystem").AddComponent<EventSystem>();
			GameObject editorObject = new GameObject("MapEditor");
			MapEditorListener listener = editorObject.AddComponent<MapEditorListener>();
			GameObject canvas = new GameObject("Canvas");
			// The canvas gets its RectTransform before Add runs, so CursorCoords gets one too.
			canvas.AddComponent<RectTransform>();
			canvas.AddComponent<Canvas>();
			listener.textCursorCoords = Add<Text>(canvas, "CursorCoords");
			MapEditor editor = editorObject.AddComponent<MapEditor>();
			// The cursor object has a mesh filter and renderer but no mesh set here.
			editor.cursorThing = new GameObject("Cursor", typeof(MeshFilter), typeof(MeshRenderer));
			// the tiles' colours by terrain (GetTypeColor): normal, rocky, crack, crater, sand, volcanic, ice,
			// lake and river beds, slope, canyon, hills; each fades to a darker shade
			Color[] colors = { new Color(0.8f, 0.5f, 0.3f), new Color(0.6f, 0.4f, 0.3f), new Color(0.3f, 0.2f, 0.2f),
				new Color(0.7f, 0.4f, 0.2f), new Color(0.9f, 0.7f, 0.4f), new Color(0.4f, 0.1f, 0.1f), Color.white,
				new Color(0.5f, 0.5f, 0.6f), new Color(0.5f, 0.3f, 0.2f), new Color(0.2f, 0.1f, 0.1f), new Color(0.7f, 0.6f, 0.3f) };
			// Both arrays take their length from colors, 11 entries, one per terrain listed above.
			editor.typeColors = new Color32[colors.Length];
			editor.typeFades = new Color32[colors.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				editor.typeColors[i] = colors[i];
				// Lerp at 0.5 toward black halves each channel and keeps alpha at 1. For example,
				// (0.8, 0.5, 0.3) fades to (0.4, 0.25, 0.15). Each Color is stored as a Color32 of
				// 0–255 bytes.
				editor.typeFades[i] = Color.Lerp(colors[i], Color.black, 0.5f);
			}
		}

		// the micro-benchmarks: they run and log in the runner's Start
		static void PerformanceTestScene()
		{
			new GameObject("PerformanceTestRunner").AddComponent<PerformanceTestRunner>();
		}

		// parts

		// AppMain on an object of its own: a second AppMain destroys its object, so nothing else may sit on it
		static AppMain AddAppMain(bool createGame)
		{
			// The object is named "AppMain" and holds nothing but this component. mCreateGame is
			// the only field set here.
			AppMain app = new GameObject("AppMain").AddComponent<AppMain>();
			app.mCreateGame = createGame;
			return app;
		}

		static void AddPopupManager()
		{
			PopupManager popups = new GameObject("PopupManager").AddComponent<PopupManager>();
			// Only the prefab's GameObject is stored, not the PopupDefault component.
			popups.popupDefaultPrefab = Popup<PopupDefault>("PopupDefault").gameObject;
			PopupEditHotkey hotkey = Popup<PopupEditHotkey>("PopupEditHotkey");
			hotkey.warning = Add<Text>(hotkey.gameObject, "Warning");
			// The hotkey popup's primary button goes into the buttonGroup that Popup created, so
			// Popup must run first.
			hotkey.primaryButton = Button(hotkey.buttonGroup, "Primary");
			popups.popupEditHotkeyPrefab = hotkey.gameObject;
		}

		static T Popup<T>(string name) where T : PopupDefault
		{
			// Each call makes a fresh prefab object for its name, then adds the title, description
			// and button group children.
			T popup = EngineLoop.CreatePrefab(name).AddComponent<T>();
			popup.title = Add<IxretecText>(popup.gameObject, "Title");
			popup.description = Add<IxretecText>(popup.gameObject, "Description");
			popup.buttonGroup = Add(popup.gameObject, "Buttons");
			return popup;
		}

		static T MenuCamera<T>(List<MainScreenListener.MenuCamera> cameras, MenuScreen screen) where T : BaseScreenListener
		{
			// The object is named from the enum value, for example "SplashCamera". The Camera and
			// the listener share it, and the list entry pairs that camera with its screen.
			GameObject go = new GameObject(screen + "Camera");
			cameras.Add(new MainScreenListener.MenuCamera { camera = go.AddComponent<Camera>(), screen = screen });
			// Returned so the caller can wire the listener's inspector fields.
			return go.AddComponent<T>();
		}

		// a screen of Unity UI widgets: its camera holds a canvas (MainScreenListener then turns the HTML view off)
		static GameObject Canvas(Component listener)
		{
			// The listener's object is a camera with a plain Transform, so Add gives the canvas
			// none. The RectTransform is added on the next line, before any widget is added under
			// it.
			GameObject canvas = Add(listener.gameObject, "Canvas");
			canvas.AddComponent<RectTransform>();
			// The Canvas component is added after the RectTransform, and its object is returned as
			// the parent for the screen's widgets.
			return canvas.AddComponent<Canvas>().gameObject;
		}

		static LobbyPlayerListing PlayerListing(string name, LobbyScreenListener lobby)
		{
			// a row of the players' list, under its canvas: a RectTransform, as are its controls
			GameObject row = EngineLoop.CreatePrefab(name);
			// Added before the children so each Add below gives them RectTransforms too.
			row.AddComponent<RectTransform>();
			LobbyPlayerListing listing = row.AddComponent<LobbyPlayerListing>();
			listing.listener = lobby;
			listing.imageSteamAvatar = Add<Image>(listing.gameObject, "Avatar");
			listing.imageStatusIcon = Add<Image>(listing.gameObject, "Status");
			listing.imageStatusIcon2 = Add<Image>(listing.gameObject, "Status2");
			listing.textPlayerName = Add<IxretecText>(listing.gameObject, "Name");
			listing.textReadyStatus = Add<IxretecText>(listing.gameObject, "Ready");
			listing.textTeam = Add<IxretecText>(listing.gameObject, "Team");
			listing.textDifficulty = Add<IxretecText>(listing.gameObject, "Difficulty");
			listing.dropdownTeam = Add<DropdownControl>(listing.gameObject, "TeamDropdown");
			listing.dropdownDifficulty = Add<DropdownControl>(listing.gameObject, "DifficultyDropdown");
			return listing;
		}

		internal static ChatControl Chat(GameObject parent)
		{
			// The chat object and its input, blocker and container get RectTransforms only when
			// parent has one.
			ChatControl chat = Add<ChatControl>(parent, "Chat");
			chat.inputMessageField = Add<InputField>(chat.gameObject, "Input");
			chat.inputBlocker = Add<Image>(chat.gameObject, "InputBlocker");
			chat.messageContainer = Add(chat.gameObject, "Messages");
			// The message prefab is a separate object made by CreatePrefab and not parented under
			// the chat. It holds only an IxretecText.
			chat.messagePrefab = EngineLoop.CreatePrefab("ChatMessage");
			chat.messagePrefab.AddComponent<IxretecText>();
			return chat;
		}

		internal static TextButton Button(GameObject parent, string name)
		{
			// Only the TextButton and its Label child are added; unlike UIPrefabs.Button, no Image
			// or UI Button is added here.
			TextButton button = Add<TextButton>(parent, name);
			button.label = Add<IxretecText>(button.gameObject, "Label");
			return button;
		}

		internal static T Add<T>(GameObject parent, string name) where T : Component
		{
			return Add(parent, name).AddComponent<T>();
		}

		// an object under a canvas has a RectTransform, as the editor makes it there
		internal static GameObject Add(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			// worldPositionStays false keeps the child's local position, rotation and scale as
			// they are under the new parent.
			go.transform.SetParent(parent.transform, false);
			// The RectTransform follows the parent. Under a camera or a plain object the child
			// keeps a plain Transform, so a canvas must have its RectTransform before children are
			// added.
			if (parent.transform is RectTransform) go.AddComponent<RectTransform>();
			return go;
		}
	}
}
