/*
 * Runs a quick-match screen that follows the matchmaker's status and walks the client through
 * joining a matched game, with buttons to start or resume a local skirmish or cancel. Begin resets
 * the per-visit state, and Init fetches APP and builds the layout, so Init has to run before
 * Update reads the matchmaker. Update polls TachyonManager.MatchStatus and refreshes the status
 * text and button states. It also accepts forming matches, and in the ready status it steps
 * startupState from CONNECTING through WAITING_FOR_CONNECTIONS to WAITING_FOR_EXTI as the RakNet
 * connection comes up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using OffworldInterfaces;

public class HostedQuickMatchScreenListener : GameSetupScreenListener
{
    private const float MATCH_FOUND_TIME_OUT_PERIOD = 10f;
    /// <summary>
    /// These values double as the action IDs stored in each button's GuiActionInfo and read back in
    /// OnClick.
    /// </summary>
    enum QuickMatchUIItem
    {
        START_SKIRMISH,
        RESUME_SKIRMISH,
        CANCEL,
        NUM_ITEMS
    }

    /// <summary>
    /// Tracks the client's join progress; Update moves it forward only while the status is
    /// MatchReady.
    /// </summary>
    enum StartupState
    {
        CONNECTING,
        WAITING_FOR_CONNECTIONS,
        STARTING_GAME,
        WAITING_FOR_EXTI,
    }

    #region INSPECTOR VARIABLES
    public Text screenTitle;
    public Text statusText;
    public Text desc;
    public GameObject buttonStack;

    // Options
    public TextButton startSkirmishButton;
    public TextButton resumeSkirmishButton;
    public TextButton cancelButton;
    #endregion

    public bool sentMatchConnectionInformation = false;

    public float matchFoundTimeOut = -1f;
    // ----------------------------------------
    StartupState startupState;

    #region Screen Creation

    // ----------------------------------------
    public override void Begin(MainScreenListener parent)
    {
        mParent = parent;

        sentMatchConnectionInformation = false;
        matchFoundTimeOut = -1.0f;

        // Resetting to CONNECTING makes each new visit start the join sequence from the beginning.
        startupState = StartupState.CONNECTING;
    }

    public override void Init()
    {
        APP = AppMain.gApp;

        BuildLayout();
    }

    private void BuildLayout()
    {
        screenTitle.text = TEXT("TEXT_MULTIPLAYER_HOSTED_QUICK_MATCH");

        // Cleared here and filled right away by UpdatePopupTitle from the current matchmaker
        // status.
        statusText.text = null;

        desc.text = TEXT("TEXT_MULTIPLAYER_QUICKMATCH_DESC");


        UpdatePopupTitle(APP.TachyonManager.MatchStatus);
        // ----------------------------------------
        startSkirmishButton.SetData(this, TEXT("TEXT_MULTIPLAYER_QUICKMATCH_PLAY_SKIRMISH"), new GuiActionInfo((int)QuickMatchUIItem.START_SKIRMISH, 0, 0), true);
        IxretecUI.assignDefaultSounds(startSkirmishButton);

        // The resume button's enabled state reflects whether a saved skirmish could be resumed
        // when the layout was built.
        resumeSkirmishButton.SetData(this, TEXT("TEXT_MULTIPLAYER_QUICKMATCH_RESUME_SKIRMISH"), new GuiActionInfo((int)QuickMatchUIItem.RESUME_SKIRMISH, 0, 0), SinglePlayerScreenListener.canResumeSkirmish());
        IxretecUI.assignDefaultSounds(resumeSkirmishButton);

        cancelButton.SetData(this, TEXT("TEXT_MULTIPLAYER_QUICKMATCH_CANCEL"), new GuiActionInfo((int)QuickMatchUIItem.CANCEL, 0, 0), true);
        IxretecUI.assignDefaultSounds(cancelButton);
    }
    #endregion

    public void Update()
    {
        TachyonManager.MatchmakerStatus tachyonStatus = APP.TachyonManager.MatchStatus;

        UpdatePopupTitle(tachyonStatus);

        // The skirmish buttons lock while a match is found or ready, so a local game cannot start
        // over a join in progress; cancel stays usable until the match is ready.
        bool interactable = (tachyonStatus != TachyonManager.MatchmakerStatus.MatchFound) && (tachyonStatus != TachyonManager.MatchmakerStatus.MatchReady);
        startSkirmishButton.SetInteractable(interactable);
        resumeSkirmishButton.SetInteractable(interactable);
        cancelButton.SetInteractable(tachyonStatus != TachyonManager.MatchmakerStatus.MatchReady);
        switch (tachyonStatus)
        {
            case TachyonManager.MatchmakerStatus.None:
            case TachyonManager.MatchmakerStatus.Searching:
            case TachyonManager.MatchmakerStatus.FormingTeam:
                break;
            case TachyonManager.MatchmakerStatus.MatchForming:
                // The match is accepted on every poll that still sees the forming status.
                AppMain.gApp.TachyonManager.AcceptMatch();
                break;
            case TachyonManager.MatchmakerStatus.MatchFound:
                AppMain.gApp.NetworkP2P.AssignP2PObject(AppMain.gApp.RakNetManager);
                switch (startupState)
                {
                    // In this status only the server check runs. A server instance logs and
                    // returns from Update without changing state, and a client just waits for
                    // MatchReady.
                    case StartupState.CONNECTING:
                        // If The server is the only person to get here then don't start up the game
                        if (APP.TachyonManager.IsServer)
                        {
                            Debug.Log("The client should not be designated at the server ");
                            return;
                        }

                        break;

                }
                break;
            case TachyonManager.MatchmakerStatus.MatchReady:
                switch (startupState)
                {
                    // The first ready poll on a client connects to the matchmaker's server address
                    // and port and advances the state, so the connect call is made once. A server
                    // instance logs and leaves Update on every poll.
                    case StartupState.CONNECTING:
                        // If The server is the only person to get here then don't start up the game
                        if (APP.TachyonManager.IsServer)
                        {
                            Debug.Log("The client should not be designated at the server ");
                            return;
                        }

                        ConnectToRakNetServer();
                        startupState = StartupState.WAITING_FOR_CONNECTIONS;

                        break;
                    case StartupState.WAITING_FOR_CONNECTIONS:

                        // Waits until exactly one connection exists, then sends the joining
                        // message on every poll until the game run message has arrived.
                        if (AppMain.gApp.RakNetManager.NumConnections() == 1)
                        {
                            if (APP.TachyonManager.IsServer)
                            {
                                Debug.Log("The client should not be designated at the server ");
                                return;
                            }

                            AppMain.gApp.RakNetManager.SendServerJoiningMessage();

                            if (AppMain.gApp.RakNetManager.GotGameRunMessage())
                            {
                                // Once the run message has arrived, the client applies the
                                // quick-match settings and enters the game. It then clears the
                                // seeking flag and parks in WAITING_FOR_EXTI, which does nothing
                                // further.
                                SetupGameClient();
                                mParent.transitionToGame();
                                APP.setSeekingQuickmatch(false);
                                startupState = StartupState.WAITING_FOR_EXTI;
                            }
                        }

                        break;
                    case StartupState.WAITING_FOR_EXTI:
                        break;
                }
                break;
            case TachyonManager.MatchmakerStatus.Error:
            default:
                break;
        }

    }



    /// <summary>
    /// FormingTeam, MatchForming and MatchAccepted share the forming text, MatchFound still shows
    /// the searching text, and any unlisted status shows the unknown text.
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


    //------------------------------------
    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnClick(actionInfo, rect);
        // data1 holds the QuickMatchUIItem value given to each button in BuildLayout.
        QuickMatchUIItem uiItem = (QuickMatchUIItem)actionInfo.data1;
        switch (uiItem)
        {
            case QuickMatchUIItem.START_SKIRMISH:
                // The seeking flag is set before leaving for a skirmish. CANCEL withdraws the
                // match request, clears the flag and returns to the multiplayer menu.
                APP.setSeekingQuickmatch(true);
                StartSkirmish();
                break;
            case QuickMatchUIItem.RESUME_SKIRMISH:
                APP.setSeekingQuickmatch(true);
                ResumeSkirmish();
                break;
            case QuickMatchUIItem.CANCEL:
                APP.TachyonManager.CancelMatchRequest();
                APP.setSeekingQuickmatch(false);
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Multiplayer);
                break;
            default:
                break;
        }
    }

    private void ConnectToRakNetServer()
    {
        AppMain.gApp.RakNetManager.ConnectToServer(APP.TachyonManager.ServerIPaddress, APP.TachyonManager.ServerPort);
    }

    private void SetupGameClient()
    {
        // When ModName is anything but "NONE", the mod is cleared and the game data reloaded
        // before the match settings are applied.
        if (ModPath.ModName != "NONE")
        {
            ModPath.ClearMod();

            AppMain.gApp.infos().LoadInfo();
        }

        AppMain.gApp.IsTachyonMatch = true;
        MLobbyEntry settings = new MLobbyEntry(2, MLobbyEntry.LobbyDefaultType.QUICK_MATCH);
        // The NetworkP2P lobby settings receive the values of a fresh quick-match entry. The
        // server is then set to the same address and port used by ConnectToRakNetServer.
        AppMain.gApp.NetworkP2P.GetLobbySettings().CopyValues(settings);

        AppMain.gApp.NetworkP2P.SetServer(new CombinedID(AppMain.gApp.TachyonManager.ServerIPaddress, AppMain.gApp.TachyonManager.ServerPort));
        AppMain.gApp.GameMode = GameModeType.MULTIPLAYER;

        // The match state is reset last, after its server address and port have been read.
        AppMain.gApp.TachyonManager.ResetMatchState();
    }

    /// <summary>
    /// Builds a local skirmish with the local player as the ready owner on team 0, at the handicap
    /// chosen for quick-match skirmishes in the game options.
    /// </summary>
    private void StartSkirmish()
    {
        MLobbyEntry settings = new MLobbyEntry();

        List<MLobbyMember> players = new List<MLobbyMember>();

        //Determine the local player's PlayerInfo data
        MLobbyMember playerInfo = new MLobbyMember();
        playerInfo.Name = APP.SteamManager.GetUserName;
        playerInfo.Gender = (sbyte)APP.GameOptions.playerGender;
        playerInfo.IsOwner = true;
        playerInfo.Handicap = (sbyte)APP.GameOptions.QuickMatchSkirmishHandicap;
        playerInfo.ID = APP.SteamManager.GetSteamID;
        playerInfo.IsReady = true;
        playerInfo.TeamNumber = 0;
        players.Add(playerInfo);

        List<sbyte> teamNumbers = new List<sbyte>();
        List<sbyte> aiDifficulties = new List<sbyte>();

        // Fill in AI's for all the remaining slots
        int skirmishPlayers = settings.MaxPlayers;
        skirmishPlayers--; // Take local player out of the mix here
        // Adds one AI per remaining slot at the default handicap, each on the lowest team number
        // not used by the player or an earlier AI. With MaxPlayers 4, skirmishPlayers is 3 and the
        // AIs get teams 1, 2 and 3; with MaxPlayers of 1 or less no AI is added.
        while (skirmishPlayers > teamNumbers.Count)
        {
            sbyte firstAvailableTeamNumber = 0;
            while (playerInfo.TeamNumber == firstAvailableTeamNumber || teamNumbers.Contains(firstAvailableTeamNumber))
            {
                firstAvailableTeamNumber++;
            }

            teamNumbers.Add(firstAvailableTeamNumber);
            aiDifficulties.Add((SByte)APP.infos().Globals.DEFAULT_HANDICAP);
        }

        // Set the server
        APP.NetworkP2P.SetupServer(settings, players, teamNumbers, aiDifficulties, GameModeType.SKIRMISH);

        // Let us go!!
        mParent.transitionToGame();
    }

    private void ResumeSkirmish()
    {
        // The check is repeated because the button's enabled state was set only when the layout
        // was built; if no skirmish can be resumed, the click does nothing.
        if (SinglePlayerScreenListener.canResumeSkirmish())
        {
            APP.GameMode = GameModeType.SKIRMISH;

            bool isLoadingReplay = false;
            AppMain.gApp.SetToLoadOnStart(isLoadingReplay, 0);

            mParent.transitionToGame();
        }
    }
}
