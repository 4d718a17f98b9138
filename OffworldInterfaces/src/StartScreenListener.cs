/*
 * Drives the game's start menu: Start builds the buttons, Begin reads command-line launch flags
 * once per process and registers the parent as a lobby listener, and Update polls the Steam
 * manager every frame. The first frame where Steam reports a login does one of three things: it
 * shows a quit-only popup to a player who doesn't own the game, loads the server scene, or joins
 * the lobby named on the command line. The result of that join arrives later through
 * OnLobbyEntered. The first Update also shows either a welcome popup or the changelog, tracked
 * through NewChanges and OldChanges in the saved game options, and End removes the listener that
 * Begin added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Steamworks;

public class StartScreenListener : BaseScreenListener {
	/// <summary>
	/// One of these two filters is passed to every change-list query, chosen by
	/// Version.IsInternalBuild.
	/// </summary>
	const string CHANGE_LIST_FILTER_INTERNAL = "";
	const string CHANGE_LIST_FILTER_PUBLIC = "[PUBLIC]";

	// Reference the buttons created in the editor here.
	public GameObject buttonStack;
	public IxretecText versionText;
	public IxretecText buzzwordText;

	/// <summary>
	/// Each value is the data1/userData1 of its button's action info, and MULTIPLAYER, REPLAY and
	/// STATS are also used as indexes into buttons, so the Add calls in Start must follow this
	/// order up to STATS.
	/// </summary>
	enum StartScreenUIItem
	{
		NONE = -1,
		SINGLE_PLAYER,
		MULTIPLAYER,
		REPLAY,
		STATS,
		OPTIONS,
		STAND_ALONE_SERVER,
		EXIT,

		NUM_ITEMS,
	}

	private AppMain APP; 
	/// <summary>
	/// Unscaled time of the last Steam init attempt, or of Begin; Update retries init once more
	/// than 2 seconds have passed since it.
	/// </summary>
	private float mTime;
	/// <summary>
	/// Goes true on the first frame Steam reports a login and is not cleared in this class, so the
	/// ownership check and lobby join run once.
	/// </summary>
	private bool isLoggedIntoSteam=false;
	private bool showingNeedToOwnTheGamePopup=false;

	private CSteamID		lobbyID;
	/// <summary>
	/// Set by a "+connect_lobby" argument; together with isTryingToJoin it is reset when the join
	/// fails or the lobby version doesn't match.
	/// </summary>
	private bool			launchIntoLobby = false;
	/// <summary>
	/// Keeps Update from sending JoinLobby more than once while a join is pending.
	/// </summary>
	private bool			isTryingToJoin = false;
	private PopupDefault	mJoiningLobbyPopup;
	/// <summary>
	/// Set by a "+server" argument; Update then loads the server scene after login and ownership
	/// pass.
	/// </summary>
	private bool			standAloneServer = false;

	ChangeLists changeLists;
	/// <summary>
	/// Chooses between the full filtered changelog and only the entries in NewChanges; the popup's
	/// show more/less button flips it.
	/// </summary>
	bool verboseChangelog = false;

	protected Jalmetro.TachyonNET.CallResult<Jalmetro.TachyonNET.AuthenticationResponse_t> mAuthenticateReceived;
	protected Jalmetro.TachyonNET.CallResult<Jalmetro.TachyonNET.ProfileResponse_t> mProfileReceived;
	protected Jalmetro.TachyonNET.Callback<Jalmetro.TachyonNET.AlertNotification_t> mAlertReceived;
	protected Jalmetro.TachyonNET.Callback<Jalmetro.TachyonNET.Matchmaking.StatusNotification_t> mMatchmakingStatusNotification;

	private List<TextButton> buttons = new List<TextButton>();
	private bool firstUpdate = true;

	/// <summary>
	/// Static, so the command line is parsed only on the first Begin in the process, not each time
	/// this screen opens again.
	/// </summary>
	private static bool mFirstTime = true;

    void Start()
    {
		APP = AppMain.gApp;

		// Tell the event handler to make the page's buttons.
		buttons.Add(IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL,this,TEXT("TEXT_STARTSCREEN_SINGLE_PLAYER"),new GuiActionInfo((int)StartScreenUIItem.SINGLE_PLAYER,0,0),buttonStack,true));
		// isLoggedIntoSteam is still false here, so MULTIPLAYER and STATS start disabled until
		// UpdateButtonStatus refreshes them.
		buttons.Add(IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL,this,TEXT("TEXT_STARTSCREEN_MULTIPLAYER"),new GuiActionInfo((int)StartScreenUIItem.MULTIPLAYER,0,0),buttonStack,isLoggedIntoSteam));
		buttons.Add(IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL,this,TEXT("TEXT_STARTSCREEN_REPLAY"),new GuiActionInfo((int)StartScreenUIItem.REPLAY,0,0),buttonStack,canShowReplay()));
        buttons.Add(IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL,this,TEXT("TEXT_STARTSCREEN_STATISTICS"),new GuiActionInfo((int)StartScreenUIItem.STATS,0,0),buttonStack,isLoggedIntoSteam));
		buttons.Add(IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL,this,TEXT("TEXT_STARTSCREEN_OPTIONS"),new GuiActionInfo((int)StartScreenUIItem.OPTIONS,0,0),buttonStack,true));
		buttons.Add(IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL,this,TEXT("TEXT_STARTSCREEN_EXIT"),new GuiActionInfo((int)StartScreenUIItem.EXIT,0,0),buttonStack,true));

		versionText.text = ModPath.VersionPlusMod + "\n" + RenderUtilities.GetRendererName();
		buzzwordText.text = Version.Buzzword;
    }

    public override void Begin(MainScreenListener parent)
    {
		mParent = parent;
		versionText.text = ModPath.VersionPlusMod + "\n" + RenderUtilities.GetRendererName();
		// Starts the 2-second wait before Update's first Steam re-init attempt.
		mTime = Time.unscaledTime;
		// check to see if this game was started by joining a friends game/lobby
		if (mFirstTime)
		{
			string[] cmdLineArgs = System.Environment.GetCommandLineArgs();

			for (int i = 0; i < cmdLineArgs.Length; i++)
			{
				if (cmdLineArgs[i].Contains("+connect_lobby"))
				{
					// The lobby id must be the next argument; after it is found, the break means
					// any later "+server" argument is not seen.
					if( i+1 < cmdLineArgs.Length && cmdLineArgs[i+1] != string.Empty)
					{
						ulong id = System.Convert.ToUInt64(cmdLineArgs[i + 1]);
						UnityEngine.Debug.Log("Connection request to lobby: " + id);
						lobbyID = new CSteamID(id);
						launchIntoLobby = true;
						break;
					}
				}
				else if( cmdLineArgs[i].Contains("+server") )
				{
					standAloneServer = true;
				}
			}
		}
		mFirstTime = false;
		changeLists = Version.LoadChangeListFile();
		// Paired with the RemoveLobbyListener call in End, under the same null checks.
		if( AppMain.gApp != null && AppMain.gApp.SteamManager != null && mParent != null )
		{
			AppMain.gApp.SteamManager.AddLobbyListener(mParent);
		}
    }
    
	/// <summary>
	/// Called every frame from Update, so the buttons track login and replay availability without
	/// any events.
	/// </summary>
	void UpdateButtonStatus()
	{
		buttons[(int)StartScreenUIItem.MULTIPLAYER].SetInteractable(isLoggedIntoSteam);
		buttons[(int)StartScreenUIItem.STATS].SetInteractable(isLoggedIntoSteam);
		buttons[(int)StartScreenUIItem.REPLAY].SetInteractable(canShowReplay());
    }

    public void Update()
    {
		if (APP.SteamManager != null)
		{
			// Example: Begin at t=10s with Steam down; frames up to t=12s do nothing, the first
			// frame after that calls InitializeSteam and resets mTime, so retries come about every
			// 2 seconds.
			if (!APP.SteamManager.Initialized() &&
				(Time.unscaledTime - mTime) > 2.0)
			{
				// App loststeam connection so try to reboot it.
				APP.SteamManager.InitializeSteam();
				mTime = Time.unscaledTime;
			}
			else if( APP.SteamManager.LoggedIntoSteam && !isLoggedIntoSteam )
			{
				isLoggedIntoSteam = true;
				if(!APP.SteamManager.OwnsTheGame()) {
					if (!showingNeedToOwnTheGamePopup) {
						showDontOwnTheGamePopup();
						showingNeedToOwnTheGamePopup = true;
					}
				}
                else
                {
                    if (standAloneServer)
                    {
                        Application.LoadLevel("ServerScreen");
                    }
                    else if (launchIntoLobby && !isTryingToJoin && lobbyID.IsValid())
                    {
						showJoiningLobbyPopup();
                        // Resets this player's lobby settings to the default handicap and team -1,
                        // and marks them dirty before the join request goes out.
                        APP.SteamManager.lobbyMemberSettings.Handicap = (sbyte)APP.infos().Globals.DEFAULT_HANDICAP;
				        APP.SteamManager.lobbyMemberSettings.TeamNumber = -1;
						APP.SteamManager.lobbyMemberSettings.IsDirty = true;

						UnityEngine.Debug.Log( "Sending request to join a friends lobby" );
						APP.SteamManager.JoinLobby(lobbyID);
						isTryingToJoin = true;
					}
				}

				// Saves the Steam name only when none is stored yet.
				if (APP.GameOptions.playersSteamName == string.Empty)
				{
					APP.GameOptions.playersSteamName = APP.SteamManager.GetUserName;
					APP.GameOptions.Serialize();
				}
            }
		}

		// The popup check waits for the first Update; by then Begin has loaded changeLists.
		if (firstUpdate) {
			checkBeginGamePopup();
			firstUpdate = false;
		}

		UpdateButtonStatus();
	}

   public override void End()
	{
		if (AppMain.gApp != null && AppMain.gApp.SteamManager != null && mParent != null )
		{
			AppMain.gApp.SteamManager.RemoveLobbyListener(mParent);
		}
    }

    /// <summary>
    /// Handles the same enum as onButtonClick, with two differences: MULTIPLAYER opens the
    /// Multiplayer screen here and FindLobby there, and only this handler acts on
    /// STAND_ALONE_SERVER.
    /// </summary>
    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
	{
		switch ((StartScreenUIItem)actionInfo.data1)
		{
		case StartScreenUIItem.SINGLE_PLAYER:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
			break;

		case StartScreenUIItem.MULTIPLAYER:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.Multiplayer);
			break;
			
		case StartScreenUIItem.REPLAY:
			// Loads the game scene only when replay playback actually started.
			if ( APP.SteamManager.StartReplayFilePlayback() )
			{
				APP.LoadMainGameScene();
			}
			break;
			
		case StartScreenUIItem.STATS:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.SteamStats);
			break;
			
		case StartScreenUIItem.OPTIONS:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.Options);
			break;

		case StartScreenUIItem.STAND_ALONE_SERVER:
			Application.LoadLevel("ServerScreen");
			break;

		case StartScreenUIItem.EXIT:
			Application.Quit();
			break;
		default:
			break;
		}
	}

	public override void onButtonClick( int userData1, int userData2, int userData3 )
	{
		StartScreenUIItem item = (StartScreenUIItem)userData1;
		switch ( item )
		{
		case StartScreenUIItem.SINGLE_PLAYER:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
			break;

		case StartScreenUIItem.MULTIPLAYER:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.FindLobby);
			break;
			
		case StartScreenUIItem.REPLAY:
			if ( APP.SteamManager.StartReplayFilePlayback() )
			{
				APP.LoadMainGameScene();
			}
			break;
			
		case StartScreenUIItem.STATS:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.SteamStats);
			break;
			
		case StartScreenUIItem.OPTIONS:
			mParent.SwitchScreens(MainScreenListener.MenuScreen.Options);
			break;

		case StartScreenUIItem.EXIT:
			Application.Quit();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Tooltips appear only while the button is disabled, to say why.
	/// </summary>
	public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
	{
		switch ((StartScreenUIItem)actionInfo.data1)
		{
			case StartScreenUIItem.MULTIPLAYER:
				if (!isLoggedIntoSteam)
					TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_STARTSCREEN_MULTIPLAYER_NOT_LOGGED_IN")));
				break;
			case StartScreenUIItem.STATS:
				if (!isLoggedIntoSteam)
					TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_STARTSCREEN_STATS_NOT_LOGGED_IN")));
				break;
			case StartScreenUIItem.REPLAY:
				if (!canShowReplay())
					TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_STARTSCREEN_REPLAY_NOT_AVAILABLE")));
				break;
		}
	}

	void closeChangelogPopup()
    {
        eventHandler.ClosePopup(ScreenType.MAIN);
    }

	void checkBeginGamePopup()
	{
		// An empty NewChanges takes the welcome path. It records the current change lists for the
		// build's filter and saves them, so a later launch goes to checkNewChanges instead.
		if( APP.GameOptions.NewChanges.Count == 0 )
		{
			APP.GameOptions.NewChanges = changeLists.GetChangeLists(APP.GameOptions.OldChanges,
				(Version.IsInternalBuild?CHANGE_LIST_FILTER_INTERNAL:CHANGE_LIST_FILTER_PUBLIC));
			APP.GameOptions.Serialize();

			showWelcome();
			
		}
		else if( checkNewChanges() )
		{
			showChangelog(true);
		}
    }

    /// <summary>
    /// Duplicates are kept, because Concat doesn't merge them. Example: {5,3} and {4,3} with
    /// maxCount 3 become {5,4,3,3} after sorting, then {5,4,3}.
    /// </summary>
    List<int> mergeChangeLists(List<int> list1, List<int> list2, int maxCount)
	{
		return (from i in list1.Concat(list2).OrderByDescending(i => i) select i).Take(maxCount).ToList();
	}

    private void showWelcome()
    {
        // Make a welcome message.
        string title = TEXT("TEXT_STARTSCREEN_WELCOME_TITLE");
        string symbol = TextManager.ConvertMarkupToUnityUI(TEXT("TEXT_STARTSCREEN_WELCOME_MESSAGE"));
        List<string> buttons = new List<string>()
        {
			TEXT("TEXT_STARTSCREEN_WELCOME_CLOSE"),
        };
		// The single close button only removes this popup.
		List<PopupDefault.OnClickCallback> onClicks = new List<PopupDefault.OnClickCallback>()
		{
			PopupManager.removeTopPopup
		};

		PopupManager.addPopup(title, symbol, buttons, onClicks);
    }

    private void showDontOwnTheGamePopup()
    {
        string title = TEXT("TEXT_STARTSCREEN_DONT_OWN_THE_GAME_TITLE");
        string desc = TEXT("TEXT_STARTSCREEN_DONT_OWN_THE_GAME_DESC"); 

        List<string> buttons = new List<string>()
        {
            TEXT("TEXT_STARTSCREEN_DONT_OWN_THE_GAME_BUTTON_TITLE")
        };

        // The only button quits the application, so the player cannot get past this popup.
        List<PopupDefault.OnClickCallback> actions = new List<PopupDefault.OnClickCallback>()
        {
            Application.Quit
        };
        PopupManager.addPopup(title, desc, buttons, actions);
    }

    private void showJoiningLobbyPopup()
    {
		string title = TEXT("TEXT_STARTSCREEN_MESSAGE_JOINING_LOBBY_TITLE");
		string desc = TEXT("TEXT_STARTSCREEN_MESSAGE_JOINING_LOBBY_DESC");
		// No buttons; OnLobbyEntered removes it.
		mJoiningLobbyPopup = PopupManager.addPopup(title, desc, null, null);
    }

    public void showChangelog(bool isAutomatic)
    {
        List<string> changelogLines = getChangelogLines();
        System.String changelogString = System.String.Join(System.Environment.NewLine, changelogLines.ToArray());

        string title = (isAutomatic) ? TEXT("TEXT_STARTSCREEN_CHANGE_LOG_POPUP") : TEXT("TEXT_STARTSCREEN_CHANGE_LOG");
        List<string> buttons = new List<string>();
        List<PopupDefault.OnClickCallback> onClicks = new List<PopupDefault.OnClickCallback>();

        // An automatic popup with more than 4 lines gets the TEXT_STARTSCREEN_CHANGE_LOG_WOW
        // label; every other case gets the plain close label.
        buttons.Add((isAutomatic && changelogLines.Count > 4) ? 
            TEXT("TEXT_STARTSCREEN_CHANGE_LOG_WOW") : TEXT("TEXT_STARTSCREEN_CLOSE_CHANGE_LOG"));
        onClicks.Add(PopupManager.removeTopPopup);

        // The second button always toggles verbosity, and its label names the view it will switch
        // to.
        buttons.Add(verboseChangelog ? 
            TEXT("TEXT_STARTSCREEN_SHOW_LESS_CHANGE_LOG") : TEXT("TEXT_STARTSCREEN_SHOW_MORE_CHANGE_LOG"));
        onClicks.Add(flipVerbosityAndShowPopup);

        if (Version.IsInternalBuild)
        {
            buttons.Add(TEXT("TEXT_STARTSCREEN_PRINT_CHANGE_LOG"));
            onClicks.Add(printChangelog);
        }

        // Truncate if too many characters
        if (changelogString.Length > 10000)
        {
            // Example: a 12,000-character log keeps its first 10,000 characters, followed by a
            // truncation marker line.
            changelogString = changelogString.Substring(0, 10000);
            changelogString += "\n<List Truncated...>";
        }

		PopupManager.addPopup(title, changelogString, buttons, onClicks);
    }
    
    /// <summary>
    /// Closes the current popup first so the rebuilt one replaces it instead of stacking; the
    /// reopened popup is always non-automatic.
    /// </summary>
    void flipVerbosityAndShowPopup()
    {
        PopupManager.removeTopPopup();
        verboseChangelog = !verboseChangelog;
        showChangelog(false);
    }
    
    /// <summary>
    /// Uses the same lines as the popup, joined with newlines and sent to the Unity log, plus a
    /// 5-second green on-screen notice.
    /// </summary>
    void printChangelog()
    {
        List<string> changelogLines = getChangelogLines();
        System.String changelogString = System.String.Join("\n", changelogLines.ToArray());

        UnityEngine.Debug.Log(changelogString);
        APP.DebugUtils.AddMessage(TEXT("TEXT_STARTSCREEN_CHANGE_LOG_TO_OUTPUT"), 5.0f, Color.green);
    }

    List<string> getChangelogLines()
    {
        List<string> changelogLines;
        // The verbose view passes an empty list instead of the saved history, while the short view
        // describes only NewChanges.
        if (verboseChangelog)
        {
            string filter = Version.IsInternalBuild ? CHANGE_LIST_FILTER_INTERNAL : CHANGE_LIST_FILTER_PUBLIC;
            List<int> allChangelists = changeLists.GetChangeLists(new List<int>(), filter);
            changelogLines = changeLists.GetChangeListDescriptions(allChangelists, filter, Version.IsInternalBuild);
        }
        else
        {
            changelogLines = changeLists.GetChangeListDescriptions(APP.GameOptions.NewChanges, 
                (Version.IsInternalBuild ? CHANGE_LIST_FILTER_INTERNAL : CHANGE_LIST_FILTER_PUBLIC), Version.IsInternalBuild);
        }

        return changelogLines;
    }

	bool checkNewChanges()
	{
		// Keeps at most twice the number of loaded change lists, highest ids first, so the stored
		// history stays bounded.
		List<int> mergedChanges = mergeChangeLists(APP.GameOptions.OldChanges, APP.GameOptions.NewChanges, 2*changeLists.Count);
		List<int> newLogs = changeLists.GetChangeLists(mergedChanges, (Version.IsInternalBuild?CHANGE_LIST_FILTER_INTERNAL:CHANGE_LIST_FILTER_PUBLIC));

		// When nothing new is found, the options are left unchanged and no changelog is shown.
		if (newLogs.Count == 0)
		{
			return false;
		}

		APP.GameOptions.OldChanges = mergedChanges;
		APP.GameOptions.NewChanges = newLogs;
		APP.GameOptions.Serialize();

		return true;
	}

	public override void OnLobbyEntered(bool result)
	{
		// surpress the Entering Lobby popup if the game was launched from the command line
		if ((launchIntoLobby || isTryingToJoin) && mJoiningLobbyPopup != null)
		{
            PopupManager.getPopupManager().RemovePopup(mJoiningLobbyPopup.gameObject);
        }

        if ( result )
		{
			// Command-line joins compare the lobby's version string with ours; on a mismatch the
			// lobby is left and both flags are reset so a later join can start clean.
			if( launchIntoLobby )
			{
				string versionNumber = AppMain.gApp.SteamManager.GetLobbyVersionNumber(lobbyID);
				UnityEngine.Debug.Log("Version number of the friends lobby: " + versionNumber);
				if (versionNumber == ModPath.VersionPlusModOnly)
				{
					UnityEngine.Debug.Log("Lobby version numbers match our version number");
					mParent.SwitchScreens(MainScreenListener.MenuScreen.Lobby);
				}
				else
				{
					UnityEngine.Debug.Log("Lobby version: " + versionNumber + " doesn't match our version number: " + ModPath.VersionPlusModOnly );
					PopupManager.addWarning(TEXT("TEXT_STARTSCREEN_MESSAGE_DIFFERENT_VERSION_TITLE"), TEXT("TEXT_STARTSCREEN_MESSAGE_DIFFERENT_VERSION_DESC"));
					APP.SteamManager.LeaveActiveLobby();
					launchIntoLobby = false;
					isTryingToJoin = false;
				}
			}
			else
			{
				// Other joins go straight to the lobby screen with no version check here.
				mParent.SwitchScreens(MainScreenListener.MenuScreen.Lobby);
			}
		}
		else
		{
			PopupManager.addWarning(TEXT("TEXT_STARTSCREEN_MESSAGE_LOBBY_JOIN_FAIL_TITLE"), TEXT("TEXT_STARTSCREEN_MESSAGE_LOBBY_JOIN_DESC") );
			launchIntoLobby = false;
			isTryingToJoin = false;
		}
	}

	public override void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t request)
	{
		// Another lobby request is ignored while a command-line join is in progress; otherwise it
		// is handed to JoinLobbyDialog through its static fields.
		if( !launchIntoLobby ) // UI is already in transition to the specified lobby - ignore the request
		{
			JoinLobbyDialog.friendID = request.m_steamIDFriend;
			JoinLobbyDialog.lobbyID = request.m_steamIDLobby;
			JoinLobbyDialog.displayDialog = true;
		}
	}

	public override void OnFriendLobbyInvite(LobbyInvite_t request)
	{
		UnityEngine.Debug.Log("Got a friend request to join lobb: " + request.m_ulSteamIDLobby + " by: " + APP.SteamManager.GetPlayersName(new CSteamID(request.m_ulSteamIDUser)));
		JoinLobbyDialog.friendID = new CSteamID(request.m_ulSteamIDUser);
		JoinLobbyDialog.lobbyID = new CSteamID(request.m_ulSteamIDLobby);
		JoinLobbyDialog.displayDialog = true;
	}
}
