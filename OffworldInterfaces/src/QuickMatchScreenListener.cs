/*
 * Runs the quick-match waiting screen, which polls the matchmaker each frame and moves it along.
 * Init sets APP and builds the status text and three buttons, so it must run before the first
 * Update, which reads APP. Each frame, Update reads TachyonManager.MatchStatus, refreshes the
 * status line and locks the buttons while a match is being put together. It accepts a forming
 * match automatically, publishes the host's connection details once a match is found, and on a
 * ready match configures networking through SetupQuickMatch before switching to the game-starting
 * screen. The buttons start or resume a local skirmish, or cancel matchmaking and return to the
 * multiplayer menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;
using System.Collections.Generic;

public class QuickMatchScreenListener : GameSetupScreenListener
{
    private const float MATCH_FOUND_TIME_OUT_PERIOD = 30.0f;

    /// <summary>
    /// Each value is stored as data1 of a button's GuiActionInfo in BuildLayout and cast back in
    /// OnClick; NUM_ITEMS only counts the entries.
    /// </summary>
    private enum QuickMatchUIItem
    {
        START_SKIRMISH,
        RESUME_SKIRMISH,
        CANCEL,
        NUM_ITEMS
    };
    public Text screenTitle;
    public Text statusText;
    public Text desc;
    public GameObject buttonStack;
    public TextButton startSkirmishButton;
    public TextButton resumeSkirmishButton;
    public TextButton cancelButton;
    public override void Begin(MainScreenListener parent)
    {
        mParent = parent;
    }

    public override void Init()
    {
        APP = AppMain.gApp;
        BuildLayout();
    }

    private void BuildLayout()
    {
        screenTitle.text = TEXT("TEXT_MULTIPLAYER_QUICK_MATCH");
        statusText.text = null;
        desc.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_DESC");

        // Replaces the null set just above so the status line matches the matchmaker before the
        // first Update runs.
        UpdatePopupTitle(APP.TachyonManager.MatchStatus);

        startSkirmishButton.SetData(this, TEXT("TEXT_MULTIPLAYER_QUICKMATCH_PLAY_SKIRMISH"), new GuiActionInfo((int)QuickMatchUIItem.START_SKIRMISH, 0, 0), true);
        IxretecUI.assignDefaultSounds(startSkirmishButton);

        // The resume button starts enabled only when canResumeSkirmish reports a saved skirmish at
        // build time.
        resumeSkirmishButton.SetData(this, TEXT("TEXT_MULTIPLAYER_QUICKMATCH_RESUME_SKIRMISH"), new GuiActionInfo((int)QuickMatchUIItem.RESUME_SKIRMISH, 0, 0), SinglePlayerScreenListener.canResumeSkirmish());
        IxretecUI.assignDefaultSounds(resumeSkirmishButton);

        cancelButton.SetData(this, TEXT("TEXT_MULTIPLAYER_QUICKMATCH_CANCEL"), new GuiActionInfo((int)QuickMatchUIItem.CANCEL, 0, 0), true);
        IxretecUI.assignDefaultSounds(cancelButton);
    }

    public void Update()
    {
        TachyonManager.MatchmakerStatus status = APP.TachyonManager.MatchStatus;
        UpdatePopupTitle(status);

        // Buttons are locked only in the four statuses where a match is being assembled; for
        // example Searching leaves them enabled, while MatchFound disables them.
        bool interactable = (status != TachyonManager.MatchmakerStatus.FormingTeam) &&
                            (status != TachyonManager.MatchmakerStatus.MatchAccepted) &&
                            (status != TachyonManager.MatchmakerStatus.MatchFound) &&
                            (status != TachyonManager.MatchmakerStatus.MatchReady);
        startSkirmishButton.SetInteractable(interactable);
        resumeSkirmishButton.SetInteractable(interactable);
        cancelButton.SetInteractable(interactable);

        switch (status)
        {
            // AcceptMatch is called on every frame that still reports MatchForming, not just once.
            case TachyonManager.MatchmakerStatus.MatchForming:
                AppMain.gApp.TachyonManager.AcceptMatch();
                break;
            case TachyonManager.MatchmakerStatus.MatchFound:
                // Only the hosting side sends its Steam ID, cast to ulong, as the match connection
                // information.
                if (APP.TachyonManager.IsServer)
                {
                    AppMain.gApp.TachyonManager.SetMatchConnectionInformation((ulong)APP.SteamManager.GetSteamID);
                }
                break;
            case TachyonManager.MatchmakerStatus.MatchReady:
                Debug.Log("Setting up quick match");
                // If SetupQuickMatch returns false, nothing changes here, so the next frame that
                // still reports MatchReady tries again.
                if (SetupQuickMatch())
                {
                    Debug.Log("Switching to game starting screen");
                    PlayMatchStartingSound();
                    mParent.SwitchScreens(MainScreenListener.MenuScreen.GameStarting);
                   // The seeking flag is cleared only after the screen switch has been requested.
                   APP.setSeekingQuickmatch(false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Several statuses share one text key: None, Searching and MatchFound all show the searching
    /// text, and the three forming states share the forming text; any status not listed falls back
    /// to the unknown text.
    /// </summary>
    private void UpdatePopupTitle(TachyonManager.MatchmakerStatus status)
    {
        switch (status)
        {
            case TachyonManager.MatchmakerStatus.None:
            case TachyonManager.MatchmakerStatus.Searching:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_SEARCHING");
                break;
            case TachyonManager.MatchmakerStatus.FormingTeam:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_FORMING");
                break;
            case TachyonManager.MatchmakerStatus.MatchForming:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_FORMING");
                break;
            case TachyonManager.MatchmakerStatus.MatchAccepted:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_FORMING");
                break;
            case TachyonManager.MatchmakerStatus.MatchFound:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_SEARCHING");
                break;
            case TachyonManager.MatchmakerStatus.MatchReady:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_READY");
                break;
            case TachyonManager.MatchmakerStatus.Error:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_ERROR");
                break;
            default:
                statusText.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_UNKNOWN");
                break;
        }
    }

    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        // data1 carries the QuickMatchUIItem value given to each button in BuildLayout.
        QuickMatchUIItem item = (QuickMatchUIItem)actionInfo.data1;
        switch (item)
        {
            case QuickMatchUIItem.START_SKIRMISH:
                // Sets the seeking flag before leaving for a local skirmish; this screen clears it
                // only on Cancel or when a ready match starts.
                APP.setSeekingQuickmatch(true);
                StartSkirmish();
                break;
            case QuickMatchUIItem.RESUME_SKIRMISH:
                APP.setSeekingQuickmatch(true);
                ResumeSkirmish();
                break;
            case QuickMatchUIItem.CANCEL:
                // Cancels the outstanding matchmaker request before clearing the flag and leaving
                // the screen.
                APP.TachyonManager.CancelMatchRequest();
                APP.setSeekingQuickmatch(false);
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Multiplayer);
                break;
            default:
                break;
        }
    }

    public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    /// <summary>
    /// Returns false, changing nothing, when the member list is null, does not hold exactly two
    /// members, or does not contain the local player. Otherwise it marks the app as in a Tachyon
    /// match and copies the local member's settings. The owner then hosts; the other side resets
    /// its lobby settings and points itself at the owner.
    /// </summary>
    private bool SetupQuickMatch()
    {
        List<MLobbyMember> lobbyMembers = AppMain.gApp.TachyonManager.LobbyMembers;
        if (lobbyMembers == null)
        {
            Debug.Log("No on in the match list");
            return false;
        }
        else if (lobbyMembers.Count != 2)
        {
            Debug.Log("Not enough players in the match list");
            return false;
        }

        // The local player is found by comparing each member's ID with the local Steam ID.
        MLobbyMember meInfo = lobbyMembers.Find(m => m.ID == AppMain.gApp.SteamManager.GetSteamID);
        if (meInfo == null)
        {
            Debug.Log("Can't find myself int the list of match players");
            return false;
        }

        AppMain.gApp.IsTachyonMatch = true;
        AppMain.gApp.SteamManager.lobbyMemberSettings.CopyValues(meInfo);

        // A two-slot lobby of the quick-match kind, used for both host and client setup.
        MLobbyEntry newLobby = new MLobbyEntry((sbyte)2, MLobbyEntry.LobbyDefaultType.QUICK_MATCH);

        if (meInfo.IsOwner)
        {
            // The host passes no bot types or handicaps, so only the two matched players take
            // part.
            AppMain.gApp.NetworkP2P.SetupServer(newLobby, lobbyMembers, null, null, GameModeType.MULTIPLAYER);
        }
        else
        {
            // Reset network lobby settings
            AppMain.gApp.NetworkP2P.GetLobbySettings().CopyValues(newLobby);
            // Find returns the first member flagged as owner; a list with no owner aborts the
            // setup.
            MLobbyMember server = lobbyMembers.Find(m => m.IsOwner == true);
            if (server == null)
            {
                Debug.LogError("No owner found for 1v1 match");
                return false;
            }
            // The client records the owner's PlayerID as its server, marks a message as received
            // and clears the server-ended flag before taking on multiplayer mode.
            AppMain.gApp.SteamManager.SetServer(server.PlayerID);
            AppMain.gApp.SteamManager.ReceivedMessageFromServer();
            AppMain.gApp.SteamManager.SetServerEndedTheGame(false);
            AppMain.gApp.GameMode = GameModeType.MULTIPLAYER;
        }

        // "NONE" means no mod is active; otherwise the mod is cleared and the info data reloaded
        // before the match starts.
        if (ModPath.ModName != "NONE")
        {
            ModPath.ClearMod();
            AppMain.gApp.infos().LoadInfo();
        }

        return true;
    }

    /// <summary>
    /// Builds a local lobby in which the player is the ready owner on team 0, fills every remaining
    /// slot with a bot, and hosts it as a skirmish.
    /// </summary>
    private void StartSkirmish()
    {
        
        MLobbyEntry newLobby = new MLobbyEntry();
        List<MLobbyMember> lobbyMembers = new List<MLobbyMember>();

        MLobbyMember meInfo = new MLobbyMember();
        meInfo.Name = APP.SteamManager.GetUserName;
        meInfo.Gender = (sbyte)APP.GameOptions.playerGender;
        meInfo.IsOwner = true;
        meInfo.Handicap = (sbyte)APP.GameOptions.QuickMatchSkirmishHandicap;
        meInfo.ID = APP.SteamManager.GetSteamID;
        meInfo.IsReady = true;
        meInfo.TeamNumber = 0;

        lobbyMembers.Add(meInfo);

        List<sbyte> botTypes = new List<sbyte>();
        List<sbyte> botHandicaps = new List<sbyte>();
        // Runs MaxPlayers - 1 times, one bot for each slot after the player's; a lobby with
        // MaxPlayers of 1 or less gets no bots.
        for (sbyte bot = 1; bot < newLobby.MaxPlayers; ++bot)
        {
            sbyte team;
            // Picks the lowest team number that the player and earlier bots have not used. With
            // the player on team 0, bot 1 skips 0 and gets 1, and bot 2 skips 0 and 1 and gets 2.
            for (team = 0; meInfo.TeamNumber == team || botTypes.Contains(team); ++team) { }
            botTypes.Add(team);
            // Each bot gets the global DEFAULT_HANDICAP, while the player uses
            // QuickMatchSkirmishHandicap.
            botHandicaps.Add((sbyte)APP.infos().Globals.DEFAULT_HANDICAP);
        }

        APP.NetworkP2P.SetupServer(newLobby, lobbyMembers, botTypes, botHandicaps, GameModeType.SKIRMISH);
        mParent.transitionToGame();
    }

    /// <summary>
    /// Does nothing when no saved skirmish can be resumed; otherwise it switches to skirmish mode
    /// and asks the app to load the save on start.
    /// </summary>
    private void ResumeSkirmish()
    {
        if (SinglePlayerScreenListener.canResumeSkirmish())
        {
            APP.GameMode = GameModeType.SKIRMISH;
            bool is1v1 = false;
            AppMain.gApp.SetToLoadOnStart(is1v1, 0);
            mParent.transitionToGame();
        }
    }

    /// <summary>
    /// Looks up the launching sound's audio type by key, loads the clip from that type's asset, and
    /// plays it.
    /// </summary>
    private void PlayMatchStartingSound()
    {
        AudioTypeT aTypeLaunching = APP.infos().getType<AudioTypeT>("AUDIO_INTERFACE_QUICKMATCH_LAUNCHING");
        AudioClip audioLaunching = APP.AudioManager.GetAudioClip(APP.infos().audio(aTypeLaunching).mzAsset, false);
        APP.AudioManager.Play(audioLaunching, true, 0.0f);
    }
}
