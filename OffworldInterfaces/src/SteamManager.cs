/*
 * Connects the game to Steam. It starts the Steamworks API, registers callbacks, and forwards each
 * asynchronous result to lobby, ticket and leaderboard listeners. Those handlers only run when
 * Update pumps SteamAPI.RunCallbacks. Lobby settings and per-player data are stored as Steam lobby
 * key/value strings. Per-player keys are the player's Steam ID text followed by a suffix. Game
 * traffic is a set of peer-to-peer packets whose first byte names the message type: lobby data and
 * pings, start and kick, join and run, keep-alive pings, end game, fail-over and compressed input.
 * Two fields drive most decisions: serverID, which equals our own ID while hosting and is invalid
 * when there is no session, and activeLobbyID, which most lobby setters check before writing.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using OffworldInterfaces;

/// <summary>
/// Steam implementation of P2PObject. StartupClient can hand NetworkP2P over to RakNetManager when
/// the start message names a server reachable only by IP address.
/// </summary>
public class SteamManager : P2PObject
{ 
    /// <summary>
    /// Caps how many filtered lobbies OnGetLobbyListResult passes to listeners. Lobbies beyond the
    /// cap are read and then dropped.
    /// </summary>
    private const int maxLobbiesInList = 10;
    /// <summary>
    /// Seconds of unscaled time without any packet from the server before IsServerDead reports a
    /// timeout. Example: last server packet at 100.0 and now 130.5 gives 30.5 &gt; 30, so the
    /// server is dead.
    /// </summary>
    private const float TIME_OUT_PERIOD = 30f;
    /// <summary>
    /// KeepClientAlive sends a ping once more than this many seconds have passed since
    /// SendServerMessage last ran. Any outgoing client message therefore postpones the next ping.
    /// </summary>
    private const float PING_TIME = 2f;

    /// <summary>
    /// Passed to RestartAppIfNecessary and BIsSubscribedApp. Compared against game IDs in the stats
    /// callbacks and against friends' running game in the lobby list.
    /// </summary>
    private const uint STEAM_APP_ID = 480u;
    /// <summary>
    /// Becomes our own ID whenever Steam is not initialized. GetPlayersName and GetPlayerState
    /// treat this ID as the local player.
    /// </summary>
    private const ulong OFFLINE_STEAM_ID = 100;
    /// <summary>
    /// Handle value meaning "no leaderboard known". The upload and download methods refuse to run
    /// with it.
    /// </summary>
    private const ulong INVALID_STATS_BOARD_ID = 0;
    /// <summary>
    /// Handicap value that marks a lobby member as a replay recorder. Such members count as ready
    /// and are left out of team numbering.
    /// </summary>
    private const sbyte REPLAY_FILE_RECORDER_ID = -2;

    // message type identifiers, first byte of every packet
    private const byte MSG_CLIENT_JOIN_GAME = 64;
    /// <summary>
    /// Sent to a lobby owner by SendLobbyPing. The owner answers with MSG_SERVER_PING, which
    /// CheckForPingResponse times.
    /// </summary>
    private const byte MSG_CLIENT_PING = 68;
    /// <summary>
    /// Five-byte packet built by SendServerLobbyDataMessage: type, handicap, ready flag (0 or 1),
    /// team number, gender.
    /// </summary>
    private const byte MSG_CLIENT_LOBBY_DATA = 69;
    private const byte MSG_CLIENT_UPDATE = 70;
    /// <summary>
    /// The one message ReadGameStartMessages hands back to its caller; all other types it reads are
    /// dropped.
    /// </summary>
    private const byte MSG_USS_SEED_AND_LIMITS = 71;
    /// <summary>
    /// Layout: type byte, serialized serverID, client connection data. Clients receive it in the
    /// lobby and again while joining.
    /// </summary>
    private const byte MSG_START_GAME = 128;
    private const byte MSG_SERVER_PING = 130;
    private const byte MSG_KICK = 131;
    private const byte MSG_GAME_FRAME = 132;
    /// <summary>
    /// BoardcastUpdateToClients writes this over the first byte of a compressed update so receivers
    /// can tell it apart from MSG_CLIENT_UPDATE.
    /// </summary>
    private const byte MSG_RLE_INPUT = 133;
    private const byte MSG_RUN_GAME = 134;
    private const byte MSG_END_GAME = 135;
    /// <summary>
    /// Sent by FailOver to the chosen player only. Carries client connection data followed by the
    /// server's game values.
    /// </summary>
    private const byte MSG_FAIL_OVER = 136;
    /// <summary>
    /// Broadcast by BroadcastWhoIsTheNewServer: type byte followed by the new server's 64-bit Steam
    /// ID.
    /// </summary>
    private const byte MSG_SERVER_FAIL_OVER = 137;

    // Lobby information
    private const string LOBBY_FILTER_KEY = "marsGame";
    /// <summary>
    /// Lobby-wide keys from here down are written by SetGameParametersForLobby and the Set*
    /// helpers, and read back by GetLobbyInfo and GetGameParametersFromLobby.
    /// </summary>
    private const string LOBBY_NAME_KEY = "name";
    private const string LOBBY_PASSWORD_KEY = "password";
    private const string LOBBY_MAP_SIZE_KEY = "mapSize";
    private const string LOBBY_TERRAIN_CLASS_KEY = "terrainClass";
    private const string LOBBY_MAP_NAME_KEY = "mapName";
    private const string LOBBY_GAME_SPEED_KEY = "speed";
    private const string LOBBY_AI_PLAYERS_KEY = "AIplayers";
    private const string LOBBY_ALLOW_OBSERVER_KEY = "observer";
    private const string LOBBY_RESOURCE_MINIMUM_KEY = "resourceMinimum";
    private const string LOBBY_RESOURCE_PRESENCE_KEY = "resourcePresence";
    private const string LOBBY_LATITUDE_KEY = "latitude";
    private const string LOBBY_GAME_OPTIONS_KEY = "gameOptions";
    /// <summary>
    /// This key and the three below are per-player suffixes: the full key is the player's Steam ID
    /// text followed by the suffix.
    /// </summary>
    private const string LOBBY_READY_KEY = "ready";
    private const string LOBBY_HANDICAP_KEY = "handicap";
    /// <summary>
    /// Also used with the prefix "AIPlayer" and an index for AI team numbers, for example AI index
    /// 2 uses "AIPlayer2" plus this suffix.
    /// </summary>
    private const string LOBBY_TEAM_NUMBER_KEY = "teamNumber";
    private const string LOBBY_GENDER_KEY = "gender";

    /// <summary>
    /// Cached from AppMain.gApp and set to null in Shutdown. Methods that read APP must not be
    /// called after Shutdown.
    /// </summary>
    private AppMain APP;

    private AppId_t myAppID;
    /// <summary>
    /// Single leaderboard listener; SetLeaderBoardListener replaces any previous one. Null means
    /// the leaderboard callbacks only log.
    /// </summary>
    private MLeaderboardListener leaderboardListener;
    /// <summary>
    /// Set by OnLeaderboardFound only when the found board's name equals SteamStatsBoard. The
    /// two-argument UploadLeaderBoardScore uses it.
    /// </summary>
    private SteamLeaderboard_t steamStatsLeaderboardHandle;

    /// <summary>
    /// Wraps OFFLINE_STEAM_ID. GetSteamID returns its Steam part while Steam is not initialized.
    /// </summary>
    private CombinedID offlineID;
    /// <summary>
    /// Shared "nothing" value: ReadMessage returns it for no sender, and serverID is reset to it
    /// whenever a session ends.
    /// </summary>
    private CombinedID invalidID;
    /// <summary>
    /// Central session state. It equals GetMyID() while hosting, holds the host's ID on a client,
    /// and is invalid when no game is set up. It can also carry an IP address and port for a
    /// standalone server.
    /// </summary>
    private CombinedID serverID;
    /// <summary>
    /// Unscaled time of the last packet from the server, updated by ReceivedMessageFromServer.
    /// IsServerDead measures the timeout against it.
    /// </summary>
    private float TimeStampOfLastMessageFromServer;
    /// <summary>
    /// Unscaled time of the last SendServerMessage call. KeepClientAlive measures PING_TIME against
    /// it.
    /// </summary>
    private float TimeStampOfLastMessageSentFromClient;
    /// <summary>
    /// Set when an end-game message arrives. IsServerDead keeps returning true until StartupClient
    /// or SetServerEndedTheGame clears it.
    /// </summary>
    private bool ServerEndedTheGame;

    /// <summary>
    /// While true, IsServerDead returns false, KeepClientAlive sends nothing and LeaveGame sends no
    /// network messages.
    /// </summary>
    private bool playingBackReplayFile;
    private ReplayFile replayFile;

    /// <summary>
    /// Kept in a field so the delegate handed to SteamClient.SetWarningMessageHook stays referenced
    /// for as long as Steam may call it.
    /// </summary>
    private SteamAPIWarningMessageHook_t mSteamAPIWarningMessageHook;
    /// <summary>
    /// Callback fields receive broadcast Steam events. CallResult fields only fire for the specific
    /// call handle given to their Set method. All of them are created in SetupSteamCallbacks.
    /// </summary>
    protected Callback<LobbyChatMsg_t> mLobbyChatMsg;
    protected Callback<LobbyChatUpdate_t> mLobbyChatUpdate;
    protected CallResult<LobbyCreated_t> mLobbyCreatedResult;
    protected CallResult<LobbyEnter_t> mLobbyEnterResult;
    protected CallResult<LobbyMatchList_t> mLobbyMatchListResult;
    protected Callback<LobbyDataUpdate_t> mLobbyDataUpdate;
    protected Callback<GameLobbyJoinRequested_t> mGameLobbyJoinRequested;
    protected Callback<PersonaStateChange_t> mPersonaStateChange;
    protected Callback<LobbyInvite_t> mLobbyFriendInvite;
    protected Callback<P2PSessionRequest_t> mP2PSessionRequest;
    protected Callback<P2PSessionConnectFail_t> mP2PSessionConnectFail;
    protected CallResult<LeaderboardFindResult_t> mLeaderboardFindResult;
    protected CallResult<LeaderboardScoreUploaded_t> mLeaderboardScoreUploadedResult;
    protected CallResult<LeaderboardScoresDownloaded_t> mLeaderboardScoresDownloadedResult;
    protected CallResult<EncryptedAppTicketResponse_t> mEncryptedAppTicketResponse;
    protected Callback<UserStatsReceived_t> mUserStatsReceived;
    protected Callback<UserStatsStored_t> mUserStatsStored;
    protected Callback<GameOverlayActivated_t> mGameOverlayActivated;

    /// <summary>
    /// Lobby we are in. It is set on lobby creation or entry and cleared by LeaveActiveLobby. The
    /// lobby setters do nothing while it is invalid.
    /// </summary>
    private CSteamID activeLobbyID;
    /// <summary>
    /// Raw 64-bit IDs of players kicked from the lobby we created. OnLobbyChatUpdate kicks them
    /// again if they re-enter. CreateNewLobby empties the list.
    /// </summary>
    private List<ulong> kickList;
    /// <summary>
    /// Compared against each lobby by CheckFilter; SetLobbyFilter replaces the reference.
    /// </summary>
    private LobbyFilter lobbyFilter;
    /// <summary>
    /// Game parameters. They are written to a new lobby in OnLobbyCreatedResult and refreshed from
    /// lobby data on entry and just before the host starts the game.
    /// </summary>
    public MLobbyEntry lobbySettings;
    /// <summary>
    /// Local player's lobby entry. Its IsDirty flag makes UpdateLobbyData publish changes once and
    /// then clear the flag.
    /// </summary>
    public MLobbyMember lobbyMemberSettings;
    /// <summary>
    /// Notified in the order listeners were added. The handlers walk this list with foreach, so
    /// adding or removing a listener from inside a callback throws InvalidOperationException.
    /// </summary>
    private List<MSteamLobbyListener> lobbyListeners = new List<MSteamLobbyListener>();
    private List<MSteamTicketListener> ticketListeners = new List<MSteamTicketListener>();
    /// <summary>
    /// Leaderboard looked up at start-up. Its handle becomes steamStatsLeaderboardHandle when
    /// found.
    /// </summary>
    private string SteamStatsBoard = "stats3";

    /// <summary>
    /// Static, so the flag is shared by every instance. It is set from SteamAPI.Init and cleared by
    /// Shutdown.
    /// </summary>
    private static bool mbInitialized = false;

    // Application ticket, may be used by server to authticate a user
    private static byte[] unencryptedTicket = { 1, 2, 3, 4 };

    /// <summary>
    /// Checked before most Steam calls. When false, the class falls back to the offline ID and
    /// local player name.
    /// </summary>
    public bool Initialized() 
    {
        return mbInitialized; 
    }

    /// <summary>
    /// Pulls one queued peer-to-peer packet. It returns false with a null buffer and invalidID when
    /// Steam is not initialized or nothing is queued. Callers loop on it until it returns false to
    /// drain the queue.
    /// </summary>
    public bool ReadMessage(out byte[] msgRecvBuffer, out CombinedID id)
    {
        msgRecvBuffer = null;
        id = invalidID;
        uint msgSize;
        CSteamID remoteID;
        if (!Initialized() || !SteamNetworking.IsP2PPacketAvailable(out msgSize))
            return false;
        // Sized from IsP2PPacketAvailable. ReadP2PPacket then overwrites msgSize with the byte
        // count actually read, and the copy below trims the result to that count.
        byte[] buffer = new byte[msgSize];
        if (!SteamNetworking.ReadP2PPacket(buffer, msgSize, out msgSize, out remoteID))
            return false;
        msgRecvBuffer = new byte[msgSize];
        Array.Copy(buffer, msgRecvBuffer, msgSize);
        // Wraps the sender's Steam ID so callers can compare it directly with serverID.
        id = new CombinedID(remoteID);
        return true;
    }

    public int MaxLobbiesInList
    {
        get { return maxLobbiesInList; }
    }

    /// <summary>
    /// Order matters here. myAppID must exist before InitializeSteam uses it. The default lobby
    /// name depends on whether Steam came up, so it is built after InitializeSteam.
    /// </summary>
    public SteamManager()
    {
        APP = AppMain.gApp;
        // Must precede InitializeSteam, which passes this ID to RestartAppIfNecessary.
        myAppID = new AppId_t(STEAM_APP_ID);
        offlineID = new CombinedID(OFFLINE_STEAM_ID);
        invalidID = CombinedID.CreateInvalidID();
        activeLobbyID = invalidID.steamID;
        serverID = invalidID;

        // start up steam and set all callbacks
        InitializeSteam();

        //create a replay file object to write to when desired and to read from when playing a replay
        replayFile = new ReplayFile();

        // create and initialize the lobby member and game parameters
        lobbySettings = new MLobbyEntry();
        // GetDefaultLobbyName uses the Steam persona name only when initialization succeeded.
        lobbySettings.Name = GetDefaultLobbyName();
        lobbyMemberSettings = new MLobbyMember();

        // list of steam players to kick out of the lobby
        kickList = new List<ulong>();

        lobbyFilter = new LobbyFilter();

        // Assigning this after InitializeSteam does not discard the board found during start-up.
        // OnLeaderboardFound only runs later, from Update's RunCallbacks.
        steamStatsLeaderboardHandle = new SteamLeaderboard_t(INVALID_STATS_BOARD_ID);
    }
 
    public void SetServerEndedTheGame(bool value)
    {
        ServerEndedTheGame = value;
    }

    public bool PlayingBackReplayFile()
    {
        return playingBackReplayFile;
    }

    /// <summary>
    /// Runs the Steamworks start-up checks in order and returns at the first failure, leaving
    /// mbInitialized false. In that state the rest of the class works offline. Exceptions are
    /// swallowed so the constructor always finishes.
    /// </summary>
    public void InitializeSteam()
    {
        try
        {       
            // Both checks run before SteamAPI.Init. A mismatched wrapper or native library returns
            // here without initializing.
            if (!Packsize.Test())
            {
                Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.");
                return;
            }
            
            if (!DllCheck.Test())
            {
                Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.");
                return;
            }

            try
            {
                // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
                // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.

                if (SteamAPI.RestartAppIfNecessary(myAppID))
                {
                    // Steam will relaunch the game through its client, so this instance quits
                    // instead of continuing.
                    Application.Quit();
                    return;
                }
            }
            catch (System.DllNotFoundException)
            {
                // We catch this exception here, as it will be the first occurrence of it.
                Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n");
                // The native Steam library could not be loaded, so the game quits rather than
                // running without it.
                Application.Quit();
                return;
            }

            // Initializes the Steamworks API.
            mbInitialized = SteamAPI.Init();
            // The hook, callbacks and first requests are only set up when Init succeeded.
            if (mbInitialized)
            {
                // The null check keeps a second InitializeSteam call from registering the hook
                // twice.
                if (mSteamAPIWarningMessageHook == null)
                {
                    // Set up our callback to receive warning messages from Steam.
                    // You must launch with "-debug_steamapi" in the launch args to receive warnings.
                    mSteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
                    SteamClient.SetWarningMessageHook(mSteamAPIWarningMessageHook);
                }
                
                // Must run before FindSteamStatsList, which calls Set on mLeaderboardFindResult
                // and would fail if that CallResult had not been created yet.
                SetupSteamCallbacks();
                // Stats can be read or set only once Steam has sent them, and scores go up to the stats board by its handle.
                GetCurrentStats();
                FindSteamStatsList();
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Closes lobby peer sessions and leaves the lobby before SteamAPI.Shutdown, because those
    /// calls need a running API. Then it resets serverID and the flag. APP is cleared even when
    /// Steam never started.
    /// </summary>
    public void Shutdown()
    {
        if (mbInitialized)
        {
            // CloseConnectionsWithLobbyMembers needs activeLobbyID, so it must run before
            // LeaveActiveLobby clears it.
            if (activeLobbyID.IsValid())
            {
                CloseConnectionsWithLobbyMembers();
                LeaveActiveLobby();
            }

            SteamAPI.Shutdown();
            serverID = invalidID;
            mbInitialized = false;
        }

        APP = null;
    }

    /// <summary>
    /// Asks Steam whether the current user is subscribed to myAppID.
    /// </summary>
    public bool OwnsTheGame()
    {
        return SteamApps.BIsSubscribedApp(myAppID);
    }

    /// <summary>
    /// Creates every Steam handler used by this class. CallResult handlers only fire after a
    /// request method passes them a call handle, as SearchForLobbies, CreateNewLobby, JoinLobby,
    /// FindLeaderBoard, StartDownloadLeaderBoardEntries and RequestEncryptedAppTicket do.
    /// </summary>
    private void SetupSteamCallbacks()
    {
        mLobbyChatMsg = Callback<LobbyChatMsg_t>.Create(OnLobbyChatMsg);
        mLobbyChatUpdate = Callback<LobbyChatUpdate_t>.Create(OnLobbyChatUpdate);
        mLobbyCreatedResult = CallResult<LobbyCreated_t>.Create(OnLobbyCreatedResult);
        mLobbyEnterResult = CallResult<LobbyEnter_t>.Create(OnLobbyEnterResult);
        mLobbyMatchListResult = CallResult<LobbyMatchList_t>.Create(OnGetLobbyListResult);
        mLobbyDataUpdate = Callback<LobbyDataUpdate_t>.Create(OnLobbyDataUpdate);
        mGameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
        mLobbyFriendInvite = Callback<LobbyInvite_t>.Create(OnFriendLobbyInvite);
        mPersonaStateChange = Callback<PersonaStateChange_t>.Create(OnPersonaStateChanged);
        mEncryptedAppTicketResponse = CallResult<EncryptedAppTicketResponse_t>.Create(OnEncryptedAppTicketResponse);

        mP2PSessionRequest = Callback<P2PSessionRequest_t>.Create(OnAcceptP2PSessionWithUser);
        mP2PSessionConnectFail = Callback<P2PSessionConnectFail_t>.Create(OnP2PSessionConnectFail);


        // The Callback delegate type takes one argument, so this binds to the one-argument
        // OnUserStatsReceived overload.
        mUserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        mUserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        mLeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
        mLeaderboardScoreUploadedResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
        mLeaderboardScoresDownloadedResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardEntriesDownloaded);
        mGameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OverlayToggle);
    }

    /// <summary>
    /// Returns 0 when Steam is offline or the user is not logged on; callers should read 0 as "time
    /// unknown".
    /// </summary>
    public uint GetServerRealTime()
    {
        if (LoggedIntoSteam)
        {
            // # of current seconds since midnight of January 1st, 1970
            return SteamUtils.GetServerRealTime();
        }
        return 0;
    }

    //*****************************************
    // Setup up, receive and verified control messages
    //*****************************************

    public bool IsServer
    {
        // True after SetMeAsServer, and false once serverID is reset or set to another player.
        get { return (serverID.steamID == GetSteamID); }
    }

    public bool IsPlayerServer()
    {
        return (serverID.steamID == GetSteamID);
    }

    /// <summary>
    /// Compares whole CombinedID values, not just their Steam part.
    /// </summary>
    public bool IsServerID(CombinedID id)
    {
        return (serverID == id);
    }

    public void SetMeAsServer()
    {
        serverID = GetMyID();
    }

    public void SetServer(CombinedID newServerID)
    {
        serverID = newServerID;
    }

    /// <summary>
    /// Reads the 8-byte Steam ID that BroadcastWhoIsTheNewServer writes after its type byte. The
    /// caller must already have consumed the type byte.
    /// </summary>
    public void SetServer(BinaryReader reader)
    {
        ulong id = reader.ReadUInt64();
        serverID = new CombinedID(id);
    }

    // if we havn't been told who the server was then there
    // is no need to manage communications
    public bool NoServerSetup()
    {
        // Checks only the Steam part, so a server known only by IP address also counts as "no
        // server".
        return (!serverID.ValidSteamID());
    }

    // if I am the server I will determine when the game should start
    // if I am a client I will trust the server
    public bool GameReadyToStart()
    {
        // Meant to be polled. The host drains client messages and pings until everyone is ready. A
        // client resends its join message on every poll and drains server packets until the
        // run-game message arrives.
        if (IsServer)
            return AllPlayersHaveJoinedTheGame();
        else
            return GotStartMessageFromServer();
    }

    /// <summary>
    /// Used to back out before the game runs. The host warns clients before closing sessions,
    /// because packets cannot be sent once the sessions are closed. A client only tells the server
    /// it is leaving.
    /// </summary>
    public void LeaveJoiningGame()
    {
        if (IsServer)
        {
			BroadcastEndingGameMessageToClients();
            CloseConnectionsWithLobbyMembers();
            LeaveActiveLobby();
        }
        else
            SendServerLeavingGameMessage();

        // Reset on both paths, so IsServer and NoServerSetup report no session afterwards.
        serverID = invalidID;
    }

    /// <summary>
    /// Ends an in-game session. The replay file is closed and recording turned off whether the game
    /// was live or a playback.
    /// </summary>
    public void LeaveGame()
    {
        replayFile.Close();
        lobbySettings.WantReplayFile = false;

        // A playback has no live peers, so only the flag is cleared and no messages are sent.
        if (playingBackReplayFile)
            playingBackReplayFile = false;
        
        else
        {
            if (IsServer)
            {
                // The host only notifies clients in multiplayer mode; in other modes it sends
                // nothing.
                if (APP.GameMode == GameModeType.MULTIPLAYER)
                {
                    BroadcastEndingGameMessageToClients();  
                }
            }
            else
                SendServerLeavingGameMessage();
        }

        serverID = invalidID;
    }

    /// <summary>
    /// This client will broadcast out that they have hosted the game 
    /// so that all others players will be able to take over the game if this client has a loss of connect with the server.
    /// </summary>
	public void FailOver() 
    {

        // Hands hosting to the player ConnectionData picks as fail-over for the current server.
        // That player receives the full state directly; the others are told who the new server is.
        CSteamID failOverClient = AppMain.gApp.NetworkP2P.ConnectionData.GetFailOverPlayerID(AppMain.gApp.NetworkP2P.GetServerID()).steamID;
        if (failOverClient.IsValid())
        {
            Debug.Log("Migrating host to a new client");

            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The receiver must read in this order: type byte, client connection data, then
                // server values.
                writer.Write(MSG_FAIL_OVER);
                //write all the client's information
                AppMain.gApp.NetworkP2P.ConnectionData.WriteClientConnectionData(writer);
                //send all the server information
                GameServer server = (GameServer)AppMain.gApp.gameServer();
                // The cast assumes gameServer() returns a GameServer; any other type throws
                // InvalidCastException here.
                server.writeServerValues(writer);
                byte[] msg = stream.ToArray();

                // Reliable send straight to the fail-over player, outside the broadcast loop.
                SendClientMessage(msg, failOverClient, EP2PSend.k_EP2PSendReliable);
            }
        }

        // Runs whether or not a fail-over player was found. The broadcast skips both the current
        // server and the fail-over player.
        BroadcastWhoIsTheNewServer(failOverClient);
        // This machine stops hosting, so its replay recording ends here.
        replayFile.Close();
    }
	
    // once the game has ended the server broadcasts
    // to all other players the end game message
    private void BroadcastEndingGameMessageToClients()
    {
        // Reliable, and skips clients still marked pending.
        BroadcastMessageToClients(ServerGameMessages.endGameMSg, false, EP2PSend.k_EP2PSendReliable);
    }

    /// <summary>
    /// Values are narrowed to bytes and read back as sbyte by ReadLobbyMessagesFromClient. Example:
    /// handicap -2 (replay recorder) is sent as 254 and read back as -2, and team -1 becomes 255
    /// and back to -1.
    /// </summary>
    private void SendServerLobbyDataMessage(int handicap, bool isReady, sbyte teamNumber)
    {
        byte[] data = new byte[5];     
        data[0] = MSG_CLIENT_LOBBY_DATA;
        data[1] = (byte)handicap;
        data[2] = (byte)((isReady) ? 1 : 0);
        data[3] = (byte)teamNumber;
        // Gender comes from the game options, not from lobbyMemberSettings.
        data[4] = (byte)AppMain.gApp.GameOptions.playerGender;
        SendServerMessage(data, EP2PSend.k_EP2PSendReliable);
    }
    
    private void SendServerLeavingGameMessage()
    {
        SendServerMessage(ClientGameMessages.clientLeavingMSg, EP2PSend.k_EP2PSendReliable);
    }

    /// <summary>
    /// Sent unreliably with no delay; a lost ping is simply replaced by the next one from
    /// KeepClientAlive.
    /// </summary>
    private void SendServerPingMessage()
    {
        SendServerMessage(ClientGameMessages.clientPingMSg, EP2PSend.k_EP2PSendUnreliableNoDelay);
    }

    /// <summary>
    /// The host never reports its own loss of connection; it sweeps ConnectionData for clients that
    /// have timed out. A client reports true when IsServerDead says so, and resets serverID at that
    /// point.
    /// </summary>
    public bool LostConnect()
    {
        if (IsServer)
        {
            AppMain.gApp.NetworkP2P.ConnectionData.CheckForTimedOutClients(serverID);
            return false;
        }

        if (IsServerDead())
        {
            serverID = invalidID;
            return true;
        }

        return false;
    }

    //*****************************************
    // Server Controls
    //*****************************************

    // this function checks to see if all the clients
    // have 'started up' and are ready to start the game
    // if they are not then it broadcasts out a ping and
    // waits until they are ready - since ping can take a variable
    // amount of time this assures that we don't start until all
    // communication is established
    private bool AllPlayersHaveJoinedTheGame()
    {
        // Reading client messages first lets ConnectionData update each client's readiness before
        // it is checked.
        AppMain.gApp.NetworkP2P.ReadMessagesFromClients();

        if (AppMain.gApp.NetworkP2P.ConnectionData.IsEveryoneReady())
        {
            // Must run before LeaveActiveLobby, because GetGameParametersFromLobby returns early
            // once activeLobbyID is cleared.
            GetGameParametersFromLobby();
            LeaveActiveLobby();
            BroadcastRunGameMessageToClients();
            return true;
        }

        // Pending clients are pinged as well, so their server timeout keeps resetting while they
        // finish connecting.
        BroadcastPingToClients(true);
        return false;
    }

    //*****************************************
    // Client Joining Controls
    //*****************************************

    // once the client is past the lobby stage and is heading to the game
    // it broadcasts a message to the server that it is here
    // and then waits for confirmation from the server before continuing on
    // to the game
    private bool GotStartMessageFromServer()
    {
        // The join message is sent unreliably on every poll; repeating it covers packets that get
        // lost.
        SendServerJoiningMessage();
        return ReadMessagesFromServerWhileWaitingToStart();
    }

    // very first thing a client does is clear out any
    // data from the host no matter when it was sent
    // this can happen is muliple lobbies are created rapidly
    // the number of messages is capped at 1000 to make sure
    // we're safe from an endless loop
    public void ClearMessagesBuffer()
    {
        // Discards packets from any sender. JoinLobby calls it before joining.
        byte[] message;
        CombinedID fromWho;
        for (int i = 0; i < 1000; i++)
        {
            if (!ReadMessage(out message, out fromWho))
                break;
        }
    }

    /// <summary>
    /// Uses unscaled time so pausing or changing Time.timeScale does not affect the server timeout.
    /// </summary>
    public void ReceivedMessageFromServer()
    {
        TimeStampOfLastMessageFromServer = Time.unscaledTime;
    }

    /// <summary>
    /// Drains the queue while waiting to start. Packets from anyone other than serverID are dropped
    /// unread. Returns true on the run-game message and false on end-game or when the queue is
    /// empty.
    /// </summary>
    private bool ReadMessagesFromServerWhileWaitingToStart()
    {
        byte[] message;
        CombinedID fromWho;
        while (ReadMessage(out message, out fromWho))
        {
            if (fromWho == serverID)
            {
                ReceivedMessageFromServer();
                switch (message[0])
                {
                    case MSG_START_GAME: // confirms a player received this packet 
                        // May replace serverID with the sender's view of it, so later packets in
                        // this loop are compared against the new value.
                        ReadGameStartingMessage(message);        
                        break;
                    case MSG_SERVER_PING: // ignore this message
                        break;
                    case MSG_RUN_GAME: // comes down from the server telling every one to run this game
                        ReadRunGameMessage(message);
                        // Returns right away, so packets queued after the run message stay for the
                        // in-game reader.
                        return true;
                    case MSG_END_GAME:
                        Debug.Log("Server has sent the end game message");
                        ServerEndedTheGame = true;
                        // The caller then sees false; IsServerDead reports true through
                        // ServerEndedTheGame.
                        return false;
                    default:
                        //bad message, ignore
						Debug.Log("ReadMessagesFromServerWhileWaitingToStart: Received invalid message type from server while waiting for game to start: " + message[0]);
                        break;
                }
            }
        }
        return false;
    }

    // read the packagets from the replay file to the client file.
    // when reading the replay file, time passes as the time that the game started + the offset in the replay file 
    // to simmulate the real time that the replay was go. 
    public byte[] ReadPlayback()
    {
        // Replays recorded packets against the current unscaled time. It returns the first frame,
        // input, update or end-game packet that is due, or null when nothing is due yet. Lobby and
        // joining messages in the file are skipped.
        byte[] message;

        while ((message = replayFile.ReadPlayback(Time.unscaledTime)) != null)
        {
            switch (message[0])
            {
                case MSG_START_GAME: // ignored
                    break;
                case MSG_SERVER_PING: // ignore this message
                    break;
                case MSG_RUN_GAME: // ignored
                    break;
                case MSG_END_GAME:
                    // The flag is only set while there is no game client or the player's own game
                    // is not already over.
                    if (APP.gameClient() == null || !APP.gameOverForPlayer())
                    {
                        Debug.Log("Server has sent the end game message");
                        ServerEndedTheGame = true;
                    }
                    return message;
                case MSG_GAME_FRAME:
                case MSG_RLE_INPUT: 
                case MSG_CLIENT_UPDATE: 
                    return message;
                default:
                    //bad message, ignore
                    Debug.Log("ReadPlayback: Received invalid message type from server while in the game: " + message[0]);
                    break;
            }
        }

        // Reached only when the replay has nothing more due, so message is null here.
        return message;
    }

    /// <summary>
    /// Layout matches BroadcastRunGameMessageToClients: type byte followed by client connection
    /// data.
    /// </summary>
    private void ReadRunGameMessage(byte[] message)
    {
        using (MemoryStream stream = new MemoryStream(message))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            reader.ReadByte(); // read byte indicating what kind of message this is

            // the server may be telling this client that they should be the new server
            AppMain.gApp.NetworkP2P.ConnectionData.ReadClientConnectionData(reader);
        }
    }

    /// <summary>
    /// Layout matches BroadcastGameStaringMessageToClients: type byte, serverID, then client
    /// connection data.
    /// </summary>
    private void ReadGameStartingMessage(byte[] message)
    {
        using (MemoryStream stream = new MemoryStream(message))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            reader.ReadByte(); // read byte indicating what kind of message this is
            // Reads the host's serverID from the stream into this field.
            serverID.Serialize(reader);
            // the server may be telling this client that they should be the new server
            AppMain.gApp.NetworkP2P.ConnectionData.ReadClientConnectionData(reader);
        }
    }

    /// <summary>
    /// Two bytes: the join type and the local handicap narrowed to a byte.
    /// </summary>
    private void SendServerJoiningMessage()
    {
        byte[] data = new byte[AppMain.SIZE_OF_BYTE + AppMain.SIZE_OF_BYTE];     // one byte for handicap, one byte to identify this as a join game messge
        data[0] = MSG_CLIENT_JOIN_GAME;
        data[1] = (byte)lobbyMemberSettings.Handicap;
        SendServerMessage(data, EP2PSend.k_EP2PSendUnreliable);
    }

    //*****************************************
    // Ping Control
    //*****************************************
    public void KeepClientAlive()
    {
        // Example: last send at 10.0 and now 12.1 gives 2.1 > 2, so a ping goes out. Sending it
        // goes through SendServerMessage and restamps the time, so the next ping waits another two
        // seconds.
        if ((Time.unscaledTime - TimeStampOfLastMessageSentFromClient > PING_TIME) && !playingBackReplayFile)
            SendServerPingMessage();
    }

	/// <summary>
	/// Checks in a fixed order: playback is never dead, an explicit end is always dead, otherwise
	/// it falls back to the timeout.
	/// </summary>
	public bool IsServerDead()
    {
        if (playingBackReplayFile)
            return false;

        if (ServerEndedTheGame)
            return true;

        bool serverDead = (Time.unscaledTime - TimeStampOfLastMessageFromServer > TIME_OUT_PERIOD);
        if (serverDead)
            Debug.Log("IsServerDead: Server has timed out");

        return serverDead;
    }

    //*****************************************
    // Lower level Message Passing Support
    //*****************************************

    public void BroadcastPingToClients(bool SendToPendningClients)
    {
        BroadcastMessageToClients(ServerGameMessages.serverPingMSg, SendToPendningClients, EP2PSend.k_EP2PSendUnreliableNoDelay);
    }

    /// <summary>
    /// This message is sent from the server, where the server tells each client who the new server will be.
    /// </summary>
    public void BroadcastWhoIsTheNewServer(CSteamID failOverClient)
    {
        // Layout: type byte plus the 64-bit Steam ID, which SetServer(BinaryReader) reads after
        // the type byte.
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(MSG_SERVER_FAIL_OVER);
            writer.Write((ulong)failOverClient);

            byte[] msg = stream.ToArray();

            // Skips pending clients, the current server and the new server itself; FailOver has
            // already sent the new server its own message.
            BroadcastMessageToClients(failOverClient, msg, false, EP2PSend.k_EP2PSendReliable);
        }
    }
    
    private void BroadcastRunGameMessageToClients()
    {
        // Same connection data as the start message but without serverID, matching
        // ReadRunGameMessage.
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(MSG_RUN_GAME);

            // the server may be telling this client that they should be the new server
            AppMain.gApp.NetworkP2P.ConnectionData.WriteClientConnectionData(writer);

            byte[] msg = stream.ToArray();
            // Not sent to pending clients.
            BroadcastMessageToClients(msg, false, EP2PSend.k_EP2PSendReliable);
        }
    }

    /// <summary>
    /// Returns the app ID Steam reports for the running process.
    /// </summary>
    public AppId_t GetAppID()
    {
        return SteamUtils.GetAppID();
    }

    /// <summary>
    /// Two-phase ping to a lobby owner. The first call only opens the session with an unreliable
    /// ping and records nothing. Later calls stamp the send time and clear pingReceived so
    /// CheckForPingResponse can time the reply.
    /// </summary>
    public void SendLobbyPing(MFindLobbyEntry lobby)
    {
        if (!lobby.LobbyID.IsValid())
            return;

        CSteamID owner = GetLobbyOwner(lobby.LobbyID);
        if (!owner.IsValid())
            return;

        if (lobby.initialPing)
        {
            // send an initial ping out to intialize communications
            lobby.initialPing = false;
            SendClientMessage(ClientGameMessages.clientPingMSg, owner, EP2PSend.k_EP2PSendUnreliable);
        }
        else
        {
            // after the initial connect up send a bunch of little pings so we can get a good 
            // estimate of the transmision time
            lobby.pingSentTime = Time.unscaledTime;
						// CheckForPingResponse sets this back to true when the owner's reply
						// arrives.
						lobby.pingReceived = false;
            SendClientMessage(ClientGameMessages.clientPingMSg, owner, EP2PSend.k_EP2PSendUnreliableNoDelay);
        }
    }

    /// <summary>
    /// The lobby owner's reply to a client's lobby ping.
    /// </summary>
    public void SendLobbyOwnerResponsePing(CSteamID id)
    {
        if (!id.IsValid())
            return;

        SendClientMessage(ServerGameMessages.serverPingMSg, id, EP2PSend.k_EP2PSendUnreliable);
    }

    /// <summary>
    /// Closes the peer session with every lobby member except ourselves. It needs activeLobbyID, so
    /// it must run before LeaveActiveLobby.
    /// </summary>
    public void CloseConnectionsWithLobbyMembers()
    {
        if (!activeLobbyID.IsValid())
            return;

        // go through the clients and clean up connections the have been established
        int numMembersInLobby = SteamMatchmaking.GetNumLobbyMembers(activeLobbyID);
        CSteamID me = GetSteamID;
        for (int memberIndex = 0; memberIndex < numMembersInLobby; memberIndex++)
        {
            CSteamID friend = SteamMatchmaking.GetLobbyMemberByIndex(activeLobbyID, memberIndex);
            if (friend != me)
            {
                SteamNetworking.CloseP2PSessionWithUser(friend);
            }
        }
    }

    //*****************************************
    // Lobby Controls
    //*****************************************

    /// <summary>
    /// Checks to see if the connection is setup. If the server left the lobby and started the game,
    /// then the client might not know yet. This timer will update the client that the game is starting. 
    /// </summary>
    public void ReadLobbyMessages(out bool gameStarted, out bool kicked)
    {
        // The owner only serves client messages, so gameStarted and kicked stay false for it.
        // Other members read the owner's start and kick messages.
        if (IsLobbyOwner())
        {
            gameStarted = kicked = false;
            ReadLobbyMessagesFromClient();
        }
        else
        {
            ReadLobbyMessagesFromServer(out gameStarted, out kicked);
        }
    }

    /// <summary>
    /// Drains every queued packet. When no lobby is active, packets are accepted from any sender. A
    /// kick does not stop the loop, so a later start message in the same batch is still processed.
    /// </summary>
    private void ReadLobbyMessagesFromServer(out bool gameStarted, out bool kicked)
    {
        gameStarted = kicked = false;
        byte[] message;
        CombinedID fromWho;
        while (ReadMessage(out message, out fromWho))
        {
            // in a lobby, only its owner may start the game or kick players
            if (activeLobbyID.IsValid() && !IsLobbyOwner(fromWho.steamID))
                continue;

            switch (message[0])
            {
                // Switches this client into the joining phase. See StartupClient.
                case MSG_START_GAME:
                    StartupClient(message, fromWho);
                    gameStarted = true;
                    break;
                case MSG_KICK:
                    kicked = true;
                    break;

                default:
                    //bad message, ignore
                    Debug.Log("ReadLobbyMessagesFromServer: Received invalid message type from server while in the lobby: " + message[0]);
                    break;
            }
        }
    }

    /// <summary>
    /// Lobby owner side: applies each member's lobby-data packet to the Steam lobby and answers
    /// pings. Empty packets are skipped before the type byte is read.
    /// </summary>
    private void ReadLobbyMessagesFromClient()
    {
        if (!Initialized())
            return;

        byte[] message;
        CombinedID fromWho;
        while (ReadMessage(out message, out fromWho))
        {
            if (message == null || message.Length == 0)
                continue;

            switch (message[0])
            {
                case MSG_CLIENT_LOBBY_DATA:
                    // Packets shorter than the five-byte layout are logged and dropped.
                    if (message.Length < 5)
                    {
                        Debug.Log("ReadLobbyMessagesFromClient: Received lobby data message with invalid length: " + message.Length);
                        break;
                    }
                    // Bytes are reinterpreted as signed values: 254 becomes -2 (replay recorder)
                    // and 255 becomes -1 (no team).
                    sbyte handicap = (sbyte)message[1];
                    // Any byte other than exactly 1 counts as not ready.
                    bool isReady = (message[2] == 1);
                    sbyte teamNumber = (sbyte)message[3];
                    sbyte gender = (sbyte)message[4];
                    UpdateLobbyData(fromWho.steamID, handicap, isReady, teamNumber, gender);
                    break;

                case MSG_CLIENT_PING:
                    // This reply is what lets lobby browsers measure ping in CheckForPingResponse.
                    SendLobbyOwnerResponsePing(fromWho.steamID);
                    break;

                default:
                    //bad message, ignore
                    Debug.Log("ReadLobbyMessagesFromClient: Received invalid message type from client while in the lobby: " + message[0]);
                    break;
            }
        }
    }

    /// <summary>
    /// Handles the owner's start message. It reads the server and client lists, resets the server
    /// timeout and clears any earlier end-game flag. Then it either switches to a standalone server
    /// reached by IP or announces itself to the Steam host and leaves the lobby.
    /// </summary>
    private void StartupClient(byte[] message, CombinedID messageFromID)
    {
        ReadGameStartingMessage(message);
        ReceivedMessageFromServer();
        ServerEndedTheGame = false;

        // A server with an IP address but no Steam ID is reached through RakNetManager instead of
        // Steam.
        if (!serverID.ValidSteamID() && serverID.ValidIP())
        {
            // someone has launched a standalone server and is playing on the net with us
            MLobbyEntry settings = APP.NetworkP2P.GetLobbySettings();

            // before we change the service, save off the settings that came down with the
            // steam start up message
            APP.RakNetManager.GetLobbySettings().CopyValues(settings);

            // Happens after the lobby settings are copied across, so the new network object starts
            // with the settings sent in the start message.
            APP.NetworkP2P.AssignP2PObject(APP.RakNetManager);
            // serverID is only handed to RakNetManager when the connection attempt succeeds.
            if (AppMain.gApp.RakNetManager.ConnectToServer(serverID.IPaddress, serverID.port))
            {
                AppMain.gApp.RakNetManager.SetServer(serverID);
            }
            else
            {
                Debug.LogError("StartupClient: Failed to connectect to stand alone server");
            }
        }
        else
        {
            // From here the client keeps talking to the host over peer-to-peer packets, so the
            // Steam lobby is no longer needed.
            SendServerJoiningMessage();
            LeaveActiveLobby();
       }
    }

    //*****************************************
    // Utilities
    //*****************************************
    public string GetPlayersName(CSteamID id)
    {
        // Offline, or for the offline ID, the locally configured player name is returned.
        if (!Initialized() || id == offlineID.steamID)
            return APP.GameOptions.playersSteamName;

        // It's possible we don't have a name yet if the players hasn't been seen yet because they haven't shown up in a lobby or something.
        // In that case Steam will start to fetch the name and send us a PersonaStateChanged_t callback which will trigger a lobby data/list refresh.
        return SteamFriends.GetFriendPersonaName(id);
    }

    /// <summary>
    /// k_EPersonaStateMax serves as "no state" when Steam is unavailable.
    /// </summary>
    public EPersonaState GetPlayerState(CSteamID id)
    {
        if (!Initialized() || id == offlineID.steamID)
            return EPersonaState.k_EPersonaStateMax;

        return SteamFriends.GetFriendPersonaState(id);
    }

    public string GetUserName
    {
        get { return GetPlayersName(GetSteamID); }
    }

    public string GetMyName()
    {
        return GetPlayersName(GetSteamID);
    }

    /// <summary>
    /// Falls back to the offline ID, so IsServer and SetMeAsServer still work without Steam.
    /// </summary>
    public CSteamID GetSteamID
    {
        get 
        {
            if (Initialized())
                return SteamUser.GetSteamID();

            return offlineID.steamID;
        }
    }

    public CombinedID GetMyID()
    {
        return new CombinedID(GetSteamID);
    }

    public CombinedID GetServerID()
    {
        return serverID;
    }

    /// <summary>
    /// False whenever Steam is not initialized, before BLoggedOn is even asked.
    /// </summary>
    public bool LoggedIntoSteam
    {
        get
        {
            if (!Initialized())
                return false;
            return (SteamUser.BLoggedOn());
        }
    }

    //*******************************************
    // steam stuff
    //*******************************************
    public void Update()
    {
        // Must be called regularly, for example each frame. Every handler in this class runs only
        // inside RunCallbacks, on the thread that calls Update.
        if (mbInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }
   
    // once the game has started the server starts broadcasting
    // to all other player the start game messages with
    // the list of participants and clean up its networking data 
    public void BroadcastGameStaringMessageToClients()
    {
        // Host side. Sent to pending clients too, since the clients being started are still
        // joining. Receivers read it with ReadGameStartingMessage, in the lobby or while joining.
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(MSG_START_GAME);
            serverID.Serialize(writer);

            // list all the other client's that this server knows about
            AppMain.gApp.NetworkP2P.ConnectionData.WriteClientConnectionData(writer);

            byte[] msg = stream.ToArray();
            BroadcastMessageToClients(msg, true, EP2PSend.k_EP2PSendReliable);
        }
    }

    /// <summary>
    /// Records only when WantReplayFile is set, stamping each packet with unscaled time;
    /// ReadPlayback later replays against that same clock. LeaveGame turns WantReplayFile off.
    /// </summary>
    public void WriteToReplayFile(byte[] data)
    {
        if (lobbySettings.WantReplayFile)
        replayFile.Write(data, Time.unscaledTime);
    }

   /// <summary>
   /// Times replies from lobby owners for the lobby browser. A reply only yields a sample when
   /// SendLobbyPing stamped a send time. The first timed sample is discarded. After that, each
   /// sample is averaged with the running value: 0.10 and a new 0.06 give 0.08.
   /// </summary>
   public void CheckForPingResponse(List<MFindLobbyEntry> list)
    {
        CombinedID messageFromID;
        byte[] message;

        while (ReadMessage(out message, out messageFromID))
        {
            switch (message[0])
            {
                case MSG_SERVER_PING:
                    if (list != null)
                    {
                        // Matches the reply to a list entry by comparing each lobby's owner with
                        // the sender.
                        MFindLobbyEntry entry = list.Find(m => GetLobbyOwner(m.LobbyID) == messageFromID.steamID);
                        if (entry != null)
                        {
                            // A zero send time means only the initial session-opening ping went
                            // out, so nothing is timed.
                            if (entry.pingSentTime != 0)
                            {
                                float pingTime = Time.unscaledTime - entry.pingSentTime;
                                if (entry.firstPing)
                                {
                                    entry.firstPing = false;
                                }
                                else
                                {
                                    // A zero average is read as "no sample yet", so the first kept
                                    // sample is taken as is.
                                    if (entry.averagePingTime == 0)
                                        entry.averagePingTime = pingTime;
                                    else
                                        entry.averagePingTime = (entry.averagePingTime + pingTime) * 0.5f;
                                }
                            }
                            entry.pingReceived = true;
                        }
                    }
                    break;

                default:
                    //bad message, ignore
                    Debug.Log("CheckForPingResponse: Received invalid message type from while in lobby: " + message[0]);
                    break;
            }
        }
    }
    
    /// <summary>
    /// Names come back in the same order as the IDs.
    /// </summary>
    public List<string> ConvertIDlistToNameList(List<CSteamID> IDlist)
    {
        List<string> nameList = new List<string>();
        foreach (CSteamID id in IDlist)
            nameList.Add(GetPlayersName(id));

        return nameList;
    }

    /// <summary>
    /// Playback time starts now. The flag reflects whether the replay file could be opened.
    /// </summary>
    public bool StartReplayFilePlayback()
    {
        playingBackReplayFile = replayFile.OpenForPlayback(Time.unscaledTime);
        return playingBackReplayFile;
    }

    //*******************************
    // Encrypted Tickets
    //*******************************

    public void RequestEncryptedAppTicket()
    {
        // Asynchronous: the response comes to OnEncryptedAppTicketResponse, after which listeners
        // can fetch the ticket with GetEncryptedAppTicket.
        SteamAPICall_t hSteamAPICall = SteamUser.RequestEncryptedAppTicket(unencryptedTicket, unencryptedTicket.Length);
        mEncryptedAppTicketResponse.Set(hSteamAPICall);
    }

    public void AddTicketListener(MSteamTicketListener listener)
    {
        ticketListeners.Add(listener);
    }

    /// <summary>
    /// List.Remove takes out one occurrence, so a listener added twice needs removing twice.
    /// </summary>
    public void RemoveTicketListener(MSteamTicketListener listener)
    {
        if (ticketListeners.Contains(listener))
        {
            ticketListeners.Remove(listener);
        }
    }

    //*******************************
    // Call backs 
    //*******************************
 
    private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
    {
        // Every Steam warning is logged at warning level, whatever its severity.
        Debug.LogWarning(pchDebugText);
    }

    /// <summary>
    /// Reads the chat entry into a zero-filled 4096-byte buffer and decodes it as UTF-16, matching
    /// SendLobbyChat. The unused tail decodes to null characters, which the Trim removes. Example:
    /// "hi" fills 4 bytes and the rest is trimmed away.
    /// </summary>
    private void OnLobbyChatMsg(LobbyChatMsg_t pCallback)
    {
        CSteamID from;
        const int maxData = 4096;
        byte[] data = new byte[maxData];
        EChatEntryType type;
        int size = SteamMatchmaking.GetLobbyChatEntry(new CSteamID(pCallback.m_ulSteamIDLobby), (int)pCallback.m_iChatID, out from, data, maxData, out type);
        if (size > 0)
        {
            char[] trimChars = {'\0'};
            ulong id = from.m_SteamID;
            string message = Encoding.Unicode.GetString(data).Trim(trimChars);
            string name = GetPlayersName(from);
            MLobbyChatMessage chatMessage = new MLobbyChatMessage(id, name, message);
            foreach (MSteamLobbyListener listener in lobbyListeners)
            {
                listener.OnLobbyChatMessage(chatMessage);
            }
        }
    }

    /// <summary>
    /// When the owner sees a kicked player enter, it kicks them again. Every listener then receives
    /// the changed player's name and the raw state-change flags.
    /// </summary>
    private void OnLobbyChatUpdate(LobbyChatUpdate_t pCallback)
    {
        CSteamID who = new CSteamID(pCallback.m_ulSteamIDUserChanged);

        // Only an exact "entered" state triggers the re-kick.
        if (IsLobbyOwner() && pCallback.m_rgfChatMemberStateChange == (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered &&
                                kickList.Contains(pCallback.m_ulSteamIDUserChanged))
        {
            // anytime someone enters and they should have been kicked call out to kick them again
            KickPlayerFromLobby(who);
        }

        string name = GetPlayersName(who);
        uint state = pCallback.m_rgfChatMemberStateChange;
        MLobbyChatUpdate update = new MLobbyChatUpdate(name, state);

        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            listener.OnLobbyChatUpdate(update);
        }
    }

    /// <summary>
    /// On success, SetGameParametersForLobby sets activeLobbyID and writes every setting before
    /// listeners hear of the new lobby.
    /// </summary>
    private void OnLobbyCreatedResult(LobbyCreated_t pCallback, bool ioFailure)
    {
        if (ioFailure)
        {
            Debug.LogError("OnLobbyCreated() ioFailure");
            return;
        }

        if (pCallback.m_eResult != EResult.k_EResultOK)
        {
            Debug.LogError("OnLobbyCreated() failed: " + pCallback.m_eResult);
            return;
        }

        SetGameParametersForLobby(pCallback.m_ulSteamIDLobby, lobbySettings);
        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            listener.OnLobbyCreated();
        }
    }

    /// <summary>
    /// On failure, listeners are told false and activeLobbyID is left unchanged. On success, the
    /// new lobby becomes active and its parameters are copied into lobbySettings before listeners
    /// are told.
    /// </summary>
    private void OnLobbyEnterResult(LobbyEnter_t pCallback, bool ioFailure)
    {
        if (ioFailure)
        {
            Debug.LogError("OnLobbyEnterResult() ioFailure");
            return;
        }

        if (pCallback.m_EChatRoomEnterResponse != (int)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
        {
            foreach (MSteamLobbyListener listener in lobbyListeners)
            {
                listener.OnLobbyEntered(false);
            }
        }
        else
        {
            // LeaveActiveLobby acts on activeLobbyID, so the old lobby must be left before the ID
            // is replaced.
            if (activeLobbyID.IsValid() && (ulong)activeLobbyID != pCallback.m_ulSteamIDLobby)
            {
                // we were in one lobby, got invited to another, and accepted that one vie the overlay or something
                Debug.Log("Already in a lobby just not this not this one");
                LeaveActiveLobby(); // need to leave this active lobby so we don't have a stale copy of hte current clients data
            }
            
            activeLobbyID = new CSteamID(pCallback.m_ulSteamIDLobby);
            // Pulls the host's parameters into lobbySettings for the newly entered lobby.
            GetGameParametersFromLobby();
            
            foreach (MSteamLobbyListener listener in lobbyListeners)
            {
                listener.OnLobbyEntered(true);
            }
        }
    }

    /// <summary>
    /// Builds the browser list from Steam's results: duplicates dropped, each lobby filtered, at
    /// most maxLobbiesInList kept. It then requests data for friends' lobbies that did not make the
    /// list. Their updates come through OnLobbyDataUpdate rather than this list.
    /// </summary>
    private void OnGetLobbyListResult(LobbyMatchList_t pCallback, bool ioFailure)
    {
        if (ioFailure)
        {
            Debug.LogError("OnGetLobbyList() ioFailure");
            return;
        }

        List<MLobbyEntry> lobbyList = new List<MLobbyEntry>();
        // The lobby count is unsigned, so both sides are compared as long.
        for (int i = 0; i < (long)pCallback.m_nLobbiesMatching; i++)
        {
            CSteamID lobbyID = SteamMatchmaking.GetLobbyByIndex(i);

            // steam seems to return some doubles, let's check if we found this lobby yet
            bool alreadyFound = false;
            // Linear scan; the list never holds more than maxLobbiesInList entries.
            foreach (MLobbyEntry lobby in lobbyList)
            {
                if (lobby.LobbyID == lobbyID)
                {
                    alreadyFound = true;
                    break;
                }
            }

            if (!alreadyFound)
            {
                MLobbyEntry lobby = GetLobbyInfoAndFilter(lobbyID);
                // The cap is checked after filtering, so the kept lobbies are the first ones that
                // pass the filter.
                if (lobby != null && lobbyList.Count < maxLobbiesInList)
                {
                    lobbyList.Add(lobby);
                }
            }
        }

        // looking for the friends that are playing that did not make it through the filter
        // and see if they are still in the lobby

        int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
        // Only immediate friends whose current game reports a valid lobby for this app are
        // considered.
        for (int index = 0; index < friendCount; ++index)
        {
            CSteamID friendID = SteamFriends.GetFriendByIndex(index, EFriendFlags.k_EFriendFlagImmediate);
            FriendGameInfo_t friendGameInfo;
            if (SteamFriends.GetFriendGamePlayed(friendID, out friendGameInfo) && friendGameInfo.m_steamIDLobby.IsValid())
            {
                if (friendGameInfo.m_gameID.AppID() == myAppID)
                {
                    bool alreadyAdded = false;
                    foreach (MLobbyEntry entry in lobbyList)
                    {
                        if (entry.LobbyID == friendGameInfo.m_steamIDLobby)
                        {
                            alreadyAdded = true;
                            break;
                        }
                    }

                    //need to request the data about a friends lobby that is filtered out so we get that lobby's status update
                    if (!alreadyAdded)
                        SteamMatchmaking.RequestLobbyData(friendGameInfo.m_steamIDLobby);
                }
            }
        }

        // notify all the listeners that we've gotten the lobby list
        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            // Listeners receive the list even when it is empty.
            listener.OnGetLobbyList(lobbyList);
        }
    }

    private void OnLobbyDataUpdate(LobbyDataUpdate_t pCallback)
    {
        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            listener.OnLobbyDataUpdate(pCallback);
        }
    }

    private void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t pCallback)
    {
        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            listener.OnGameLobbyJoinRequested(pCallback);
        }
    }

    private void OnFriendLobbyInvite(LobbyInvite_t pCallback)
    {
        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            listener.OnFriendLobbyInvite(pCallback);
        }
    }

    private void OnPersonaStateChanged(PersonaStateChange_t pCallback)
    {
        foreach (MSteamLobbyListener listener in lobbyListeners)
        {
            listener.OnPersonaStateChanged(pCallback);
        }
    }

    //we want to get all connections from our members in the lobby
    private void OnAcceptP2PSessionWithUser(P2PSessionRequest_t pCallback)
    {
        SteamNetworking.AcceptP2PSessionWithUser(pCallback.m_steamIDRemote);

    }

    /// <summary>
    /// Only logs the failure with a reason; no session state is changed.
    /// </summary>
    private void OnP2PSessionConnectFail(P2PSessionConnectFail_t pCallback)
    {
        string completeText = "Error connecting to " + GetPlayersName(pCallback.m_steamIDRemote);

        switch ((EP2PSessionError)pCallback.m_eP2PSessionError)
        {
            case EP2PSessionError.k_EP2PSessionErrorNotRunningApp:
                completeText += " they aren't running the same game";
                break;
            case EP2PSessionError.k_EP2PSessionErrorNoRightsToApp:
                completeText += " they don't own the game";
                break;
            case EP2PSessionError.k_EP2PSessionErrorDestinationNotLoggedIn:
                completeText += " they aren't logged int";
                break;
            case EP2PSessionError.k_EP2PSessionErrorTimeout:
                completeText += ", not getting a communication response back";
                break;
            default:
                completeText += " (unknown error)";
                break;
        }
        
        Debug.Log(completeText);
    }

    //*******************************
    // Leader Board Call backs 
    //*******************************

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        // Returns early unless Steam is running, then ignores results for other games.
        // OnUserStatsStored also calls it directly with a synthesized success result.
        if (APP.SteamManager == null)
            return;

        if (!APP.SteamManager.Initialized())
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)myAppID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK != pCallback.m_eResult)
            {
                Debug.LogError("Failed to download your stats from Steam");
                return;
            }

            if (leaderboardListener != null)
            {
                leaderboardListener.OnStatsReceived();
            }
        }
    }

    /// <summary>
    /// Same checks as the one-argument overload, plus an I/O failure check first.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallback, bool ioFailure)
    {
        if (APP.SteamManager == null)
            return;

        if (!APP.SteamManager.Initialized())
            return;

        if (ioFailure)
        {
            Debug.LogWarning("Failed to download user's stats from Steam");
            return;
        }

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)myAppID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK != pCallback.m_eResult)
            {
                Debug.LogError("Failed to download user's stats from Steam");
                return;
            }

            if (leaderboardListener != null)
            {
                leaderboardListener.OnStatsReceived();
            }
        }
    }

    /// <summary>
    /// Only results for this app are handled. An invalid-parameter result means Steam reverted the
    /// stats, so a synthesized success is fed back to make the listener reread them.
    /// </summary>
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)myAppID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Stats successfully saved to Steam");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted, and we should re-iterate the values now to keep in sync.
                Debug.Log("Saving stats failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                // Setting the game ID to myAppID lets the synthesized result pass the app check in
                // OnUserStatsReceived.
                callback.m_nGameID = (ulong)myAppID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("Failed to save stats to Steam:" + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Logs and stops if the board was not found or the call failed. Otherwise the handle is kept
    /// as the stats board when the names match. The listener receives every found board, including
    /// the one looked up at start-up.
    /// </summary>
    private void OnLeaderboardFound(LeaderboardFindResult_t pCallback, bool ioFailure)
    {
        if (pCallback.m_bLeaderboardFound != 1 || ioFailure)
        {
            Debug.LogWarning("Failed to find leaderboard");
            return;
        }

        // this achieve board has all the achievements that we are tracking via steam stats.
        // this is a workaround for Architecturally, steam does not track what achieves the player receives
        // by index and that is our planet type indicies who's values are able to change thru-out development.
        // we are use steam stats as watch dogs for user that are constantly cheating to get achievements
        if (SteamUserStats.GetLeaderboardName(pCallback.m_hSteamLeaderboard) == SteamStatsBoard)
        {
            steamStatsLeaderboardHandle = pCallback.m_hSteamLeaderboard;
        }

        if (leaderboardListener != null)
        {
            leaderboardListener.OnFindLeaderBoard(pCallback.m_hSteamLeaderboard);
        }
    }

    private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool ioFailure)
    {
        if (pCallback.m_bSuccess != 1 || ioFailure)
        {
            Debug.LogWarning("Failed to upload values to the leader board");
        }
    }

    /// <summary>
    /// Passes on only the user ID of each downloaded entry, in Steam's order. Scores and details
    /// are not forwarded.
    /// </summary>
    private void OnLeaderboardEntriesDownloaded(LeaderboardScoresDownloaded_t pCallback, bool ioFailure)
    {
        if (ioFailure)
        {
            Debug.LogWarning("Failed to download leader board values");
            return;
        }

        List<CSteamID> entries = new List<CSteamID>();

        // Room for one detail value per entry; it is read and then discarded.
        int[] details = new int[1];
        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            LeaderboardEntry_t entry;
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out entry, details, 1);
            entries.Add(entry.m_steamIDUser);
        }

        //Inform any leaderboard viewers that we have the entries they wanted
        if (leaderboardListener != null)
        {
            leaderboardListener.OnDownloadLeaderBoardEntries(entries);
        }
    }

    private void OverlayToggle(GameOverlayActivated_t pCallback)
    {
        if (pCallback.m_bActive == 1)
            Debug.Log("Overlay shown");
        else
            Debug.Log("Overlay closed");
    }

    /// <summary>
    /// On failure the listeners are not notified at all.
    /// </summary>
    private void OnEncryptedAppTicketResponse(EncryptedAppTicketResponse_t result, bool failure)
    {
        //Was there a error, just return
        if (failure)
            return;

        foreach (MSteamTicketListener listener in ticketListeners)
        {
            listener.OnEncryptedAppTicketResponse(result);
        }
    }

    /// <summary>
    /// Copies the ticket Steam holds into the caller's buffer of maxLength bytes and reports its
    /// real length.
    /// </summary>
    public bool GetEncryptedAppTicket(byte[] ticket, int maxLength, out uint ticketLength)
    {
        return SteamUser.GetEncryptedAppTicket(ticket, maxLength, out ticketLength);
    }

    //*********************************
    // Friends
    //*********************************
    enum SteamAvatarSize
    {
        /// <summary>
        /// Declaration order is the order GetAvatar tries: largest first, with NUM ending the loop.
        /// </summary>
        LARGE = 0,
        MEDIUM,
        SMALL,
        NUM
    }

    // invites every steam friend that is not already in the current lobby
    public void InviteFriends()
    {
        // Invites each immediate friend unless Steam reports them inside our active lobby,
        // including friends not running any game. Does nothing offline or without a lobby.
        if (Initialized())
        {
            if (activeLobbyID.IsValid())
            {
                int friendCount = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
                for (int index = 0; index < friendCount; ++index)
                {
                    FriendGameInfo_t friendGameInfo;
                    CSteamID friendID = SteamFriends.GetFriendByIndex(index, EFriendFlags.k_EFriendFlagImmediate);
                    if (!SteamFriends.GetFriendGamePlayed(friendID, out friendGameInfo) || friendGameInfo.m_steamIDLobby != activeLobbyID)
                    {
                        SteamMatchmaking.InviteUserToLobby(activeLobbyID, friendID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both the lobby and the friend ID must be valid, otherwise nothing is sent.
    /// </summary>
    public void InviteFriend(CSteamID steamIDFriend)
    {
        if (Initialized())
        {
            if (activeLobbyID.IsValid() && steamIDFriend.IsValid())
            {
                SteamMatchmaking.InviteUserToLobby(activeLobbyID, steamIDFriend);
            }
        }
    }

    // check if this steam id is friends with us or not
    public bool IsFriend(CSteamID friendID)
    {
        // Used by GetLobbyInfo to mark lobbies owned by friends.
        return (SteamFriends.GetFriendRelationship(friendID) == EFriendRelationship.k_EFriendRelationshipFriend);
    }

    // gets an entire list of steam ids for this player's steam friends list
    public List<CSteamID> GetFriendsID()
    {
        List<CSteamID> list = new List<CSteamID>();
        if (Initialized())
        {
            FriendGameInfo_t friendGameInfo;
            int numFriends = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            for (int index = 0; index < numFriends; ++index)
            {
                CSteamID friendID = SteamFriends.GetFriendByIndex(index, EFriendFlags.k_EFriendFlagImmediate);
                if (activeLobbyID.IsValid())
                {
                    list.Add(friendID);
                }
                else if (!SteamFriends.GetFriendGamePlayed(friendID, out friendGameInfo) || friendGameInfo.m_steamIDLobby != activeLobbyID)
                {
                    list.Add(friendID);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Friends whose reported lobby equals ours. It relies on the game info Steam has for each
    /// friend.
    /// </summary>
    public List<CSteamID> GetListFriendsInLobby()
    {
        List<CSteamID> list = new List<CSteamID>();
        
        if (Initialized())
        {
            if (activeLobbyID.IsValid())
            {
                FriendGameInfo_t friendGameInfo;
                int numFriends = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
                for (int index = 0; index < numFriends; ++index)
                {
                    CSteamID friendID = SteamFriends.GetFriendByIndex(index, EFriendFlags.k_EFriendFlagImmediate);
                    if (SteamFriends.GetFriendGamePlayed(friendID, out friendGameInfo) && friendGameInfo.m_steamIDLobby == activeLobbyID)
                    {
                        list.Add(friendID);
                    }
                }
            }
        }
        
        return list;
    }

    // asks steam
    public void FindSteamStatsList()
    {
        // Asynchronous; OnLeaderboardFound stores the handle when it arrives.
        FindLeaderBoard(SteamStatsBoard);
    }

    // asks steam for a specific leader board handle from the app ID generated on steam
    public void FindLeaderBoard(string name)
    {
        // Creates the board as descending and numeric if it does not exist yet. The result goes to
        // OnLeaderboardFound.
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindOrCreateLeaderboard(name, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        mLeaderboardFindResult.Set(hSteamAPICall);
    }

    // downloads values for a specific leader board handle 
    public bool StartDownloadLeaderBoardEntries(int startRange, int EndRange, SteamLeaderboard_t boardHandle)
    {
        // Returns false without requesting when offline or with the invalid handle. Otherwise the
        // request covers the global range given, and the result arrives in
        // OnLeaderboardEntriesDownloaded.
        if (!Initialized() || (ulong)boardHandle == INVALID_STATS_BOARD_ID)
            return false;

        SteamAPICall_t request = SteamUserStats.DownloadLeaderboardEntries(boardHandle, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, startRange, EndRange);
        mLeaderboardScoresDownloadedResult.Set(request);
        return true;
    }

    // sends up a single score with optional additional detail data for a particular achievement leader board 
    public bool UploadLeaderBoardScore(int value, int[] detail)
    {
        // True only means the upload was requested; OnLeaderboardScoreUploaded logs failures. With
        // KeepBest on a descending board, a lower score does not replace a higher one. detail must
        // not be null, since its Length is read.
        if (!Initialized() || (ulong)steamStatsLeaderboardHandle == INVALID_STATS_BOARD_ID)
            return false;

        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(steamStatsLeaderboardHandle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, value, detail, detail.Length);
        mLeaderboardScoreUploadedResult.Set(hSteamAPICall);
        return true;
    }

    /// <summary>
    /// Same upload to a caller-chosen board, but its call handle is not tracked, so the outcome is
    /// never reported.
    /// </summary>
    public bool UploadLeaderBoardScore(int value, int[] detail, SteamLeaderboard_t handle)
    {
        if (!Initialized() || (ulong)handle == INVALID_STATS_BOARD_ID)
            return false;

        SteamUserStats.UploadLeaderboardScore(handle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, value, detail, detail.Length);
        return true;
    }

    // pass in the object creating leader boards and histograms that depend on this data
    public void SetLeaderBoardListener(MLeaderboardListener listener)
    {
        leaderboardListener = listener;
    }

    //*******************************
    // Lobby Betweeness
    //*******************************
    public MLobbyEntry GetLobbySettings()
    {
        return lobbySettings;
    }

    public MLobbyMember GetLobbyMemberSettings()
    {
        return lobbyMemberSettings;
    }

    /// <summary>
    /// Refills the local member entry from Steam identity and leaves the team unassigned (-1).
    /// Handicap must already be set, since a replay recorder counts as ready. The owner and
    /// recorders are ready; anyone else restores the ready value stored under their ID in the
    /// active lobby.
    /// </summary>
    public void InitializeLobbyMemberSettings()
    {
        lobbyMemberSettings.Name = GetUserName;
        lobbyMemberSettings.Gender = (sbyte)AppMain.gApp.GameOptions.playerGender;
        lobbyMemberSettings.IsOwner = IsLobbyOwner();
        lobbyMemberSettings.ID = GetSteamID;
        lobbyMemberSettings.TeamNumber = -1;

        if (lobbyMemberSettings.IsOwner || lobbyMemberSettings.Handicap == REPLAY_FILE_RECORDER_ID)
        {
            // if I am the lobby owner then I am automatically ready
            // if I am recording a replay then I am automatically ready
            lobbyMemberSettings.IsReady = true;
        }
        else
        {
            if (activeLobbyID.IsValid())
            {
                // The key is the Steam ID text followed by the ready suffix. Convert.ToBoolean
                // reads the "True"/"False" text written by UpdateLobbyData.
                string value = SteamMatchmaking.GetLobbyData(activeLobbyID, lobbyMemberSettings.ID.ToString() + LOBBY_READY_KEY);
                if (value != null && value != string.Empty)
     	            lobbyMemberSettings.IsReady = Convert.ToBoolean(value);
                else
                    lobbyMemberSettings.IsReady = false;
            }
            else
            {
                lobbyMemberSettings.IsReady = false;
            }
        }
    }

    public void AddLobbyListener(MSteamLobbyListener listener)
    {
        lobbyListeners.Add(listener);
    }

    public void RemoveLobbyListener(MSteamLobbyListener listener)
    {
        if (lobbyListeners.Contains(listener))
        {
            lobbyListeners.Remove(listener);
        }
    }

    /// <summary>
    /// The filter applies to the next RequestLobbyList, so it is added right before it. Only
    /// lobbies whose version/mod value equals ours, as written by SetGameParametersForLobby, come
    /// back.
    /// </summary>
    public void SearchForLobbies() 
    {
        SteamMatchmaking.AddRequestLobbyListStringFilter(LOBBY_FILTER_KEY, ModPath.VersionPlusModOnly, ELobbyComparison.k_ELobbyComparisonEqual);
        SteamAPICall_t hSteamAPICall = SteamMatchmaking.RequestLobbyList();
        mLobbyMatchListResult.Set(hSteamAPICall);
    }

    /// <summary>
    /// For each valid entry it requests fresh lobby data, which arrives through OnLobbyDataUpdate,
    /// and sends a ping whose reply CheckForPingResponse measures.
    /// </summary>
    public void RefreshLobbyData(List<MFindLobbyEntry> list)
    {
        foreach (MFindLobbyEntry entry in list)
        {
            if (entry.LobbyID.IsValid())
            {
                SteamMatchmaking.RequestLobbyData(entry.LobbyID);
                SendLobbyPing(entry);
            }
        }
    }

    public void CreateNewLobby(ELobbyType type)
    {
        // clear out kicked people once we start a new loddy
        kickList.Clear();

        // The member limit comes from lobbySettings. The result goes to OnLobbyCreatedResult.
        SteamAPICall_t hSteamAPICall = SteamMatchmaking.CreateLobby(type, lobbySettings.MaxPlayers);
        mLobbyCreatedResult.Set(hSteamAPICall);
    }

    public void SetActiveLobbyJoinable(bool joinable)
    {
        if (activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyJoinable(activeLobbyID, joinable);
        }
    }

    public void JoinLobby(CSteamID lobbyID)
    {
        // what is queued now is from before this lobby; what its owner sends once we are in (a kick) is kept
        ClearMessagesBuffer();
        // The outcome arrives in OnLobbyEnterResult, which sets activeLobbyID.
        SteamAPICall_t hSteamAPICall = SteamMatchmaking.JoinLobby(lobbyID);
        mLobbyEnterResult.Set(hSteamAPICall);
    }

    public void LeaveActiveLobby()
    {
        if (activeLobbyID.IsValid())
        {
            SteamMatchmaking.LeaveLobby(activeLobbyID);
            // Clearing the ID makes a second call do nothing and turns the lobby setters into
            // no-ops.
            activeLobbyID.Clear();
        }
    }

    public bool IsCurrentLobby(CSteamID id)
    {
        return (id == activeLobbyID);
    }

    public void SetWantReplayFile(bool wantReplayFile)
    {
        lobbySettings.WantReplayFile = wantReplayFile;
    }

    public void SetDefaultLobbyName()
    {
        lobbySettings.Name = GetDefaultLobbyName();
    }

    public string GetDefaultLobbyName()
    {
        // Online: persona name plus a localized suffix. Offline: a localized default name.
        return Initialized() ? SteamFriends.GetPersonaName() + " " + AppMain.TEXT("TEXT_CREATELOBBY_LOBBY") : AppMain.TEXT("TEXT_CREATELOBBY_DEFAULT_LOBBY_NAME");
    }

    /// <summary>
    /// Records the ID so OnLobbyChatUpdate can kick the player again, then sends them the kick
    /// packet directly and reliably. Their lobby membership is not changed here; it depends on the
    /// kicked client acting on the kicked flag from ReadLobbyMessagesFromServer.
    /// </summary>
    public void KickPlayerFromLobby(CSteamID id)
    {
        // keep track of who we've kicked from the lobby so if they try to get back in
        // we can kick them again
        if (!kickList.Contains((ulong)id))
            kickList.Add((ulong)id);

        // let the user being kicked know, that they should leave the game
        SendClientMessage(ServerGameMessages.kickMSg, id, EP2PSend.k_EP2PSendReliable);
    }

    /// <summary>
    /// Compares the active lobby's owner with our own ID.
    /// </summary>
    public bool IsLobbyOwner()
    {
        return (SteamMatchmaking.GetLobbyOwner(activeLobbyID) == GetSteamID);
    }

    private bool IsLobbyOwner(CSteamID id)
    {
        return (SteamMatchmaking.GetLobbyOwner(activeLobbyID) == id);
    }

    public CSteamID GetLobbyOwner(CSteamID lobbyID)
    {
        return SteamMatchmaking.GetLobbyOwner(lobbyID);
    }

    /// <summary>
    /// Empty text is not sent. Text is encoded as UTF-16, which OnLobbyChatMsg decodes.
    /// </summary>
    public void SendLobbyChat(string text)
    {
        if (text.Length > 0)
        {
            byte[] pvMsgBody = Encoding.Unicode.GetBytes(text);
            SteamMatchmaking.SendLobbyChatMsg(activeLobbyID, pvMsgBody, pvMsgBody.Length);
        }
    }

    public void SetLobbyFilter(LobbyFilter filter) { lobbyFilter = filter; }
    /// <summary>
    /// Returns null when the lobby fails the current filter.
    /// </summary>
    public MLobbyEntry GetLobbyInfoAndFilter(CSteamID lobbyID)
    {
        MLobbyEntry entry = GetLobbyInfo(lobbyID);
        if (CheckFilter(entry))
            return entry;
        else
            return null;
    }

    /// <summary>
    /// The version key must match exactly. Each other criterion is skipped when it equals
    /// FILTER_ANY. A lobby of unknown kind is never excluded by type.
    /// </summary>
    private bool CheckFilter(MLobbyEntry entry)
    {
        //set slop rules up here, some are filtered as list is compiled and some as it is displayed.
        if (entry.SteamVersionKey != lobbyFilter.SteamVersionKey) return false;
        // Filter values are offset from lobby values. Here a maxPlayers filter of 3 matches
        // lobbies whose member limit is 4.
        if (lobbyFilter.maxPlayers != LobbyFilter.FILTER_ANY && entry.MaxPlayers != (lobbyFilter.maxPlayers + 1)) return false;
        // For yes/no filters, 2 means "want true"; any other non-ANY value means "want false".
        if (lobbyFilter.wantAIPlayers != LobbyFilter.FILTER_ANY && entry.WantAIplayers != (lobbyFilter.wantAIPlayers == 2)) return false;
        // Index filters are stored as index + 1. Example: a mapSize filter of 3 matches
        // MapSizeIndex 2. The lines below follow the same rule.
        if (lobbyFilter.mapSize != LobbyFilter.FILTER_ANY && (int)entry.MapSizeIndex != (lobbyFilter.mapSize - 1)) return false;
        if (lobbyFilter.terrainClass != LobbyFilter.FILTER_ANY && (int)entry.TerrainClassIndex != (lobbyFilter.terrainClass - 1)) return false;
        if (lobbyFilter.resourceMinimum != LobbyFilter.FILTER_ANY && (int)entry.ResourceMinimum != (lobbyFilter.resourceMinimum - 1)) return false;
        if (lobbyFilter.resourcePresence != LobbyFilter.FILTER_ANY && (int)entry.ResourcePresence != (lobbyFilter.resourcePresence - 1)) return false;
        if (lobbyFilter.latitude != LobbyFilter.FILTER_ANY && (int)entry.Latitude != (lobbyFilter.latitude - 1)) return false;
        if (lobbyFilter.gameSpeed != LobbyFilter.FILTER_ANY && (int)entry.GameSpeedIndex != (lobbyFilter.gameSpeed - 1)) return false;

        //set game options filters
        for (int i = 0; i < lobbyFilter.gameOptions.Length; i++)
            if (lobbyFilter.gameOptions[i] != LobbyFilter.FILTER_ANY && entry.GameOptions(i) != (lobbyFilter.gameOptions[i] == 2)) return false;


        //filter whether we want to exclude, include, or don't care about, the match's starting lobby type. 
        //MLobbyEntry.LobbyKind.Unknown means that somehow the host is no longer online, and we don't know who is in-lobby, so never filter it out by type.
        if (lobbyFilter.lobbyType != LobbyFilter.FILTER_ANY && entry.KindOfLobby != MLobbyEntry.LobbyKind.Unknown && (int)entry.KindOfLobby != lobbyFilter.lobbyType) return false;


        // Every criterion passed or was set to FILTER_ANY.
        return true;
    }


    /// <summary>
    /// Changing the map size also clears the map name. SetGameParametersForLobby calls SetMapName
    /// after this to put the name back.
    /// </summary>
    public void SetMapSize(int mapIndex)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
           SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_MAP_SIZE_KEY, mapIndex.ToString());
           SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_MAP_NAME_KEY, string.Empty);
        }
    }

    public void SetMapName(string name)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_MAP_NAME_KEY, name);
        }
    }

    /// <summary>
    /// The numeric setters store decimal text, which the readers parse back with Convert.ToInt32.
    /// </summary>
    public void SetGameSpeed(int gameSpeedIndex)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_GAME_SPEED_KEY, gameSpeedIndex.ToString());
        }
    }

    public void SetTerrainClass(int terrainClassIndex)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_TERRAIN_CLASS_KEY, terrainClassIndex.ToString());
        }
    }

    public void SetResourceMinimum(int resourceMinimum)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_RESOURCE_MINIMUM_KEY, resourceMinimum.ToString());
        }
    }

    public void SetResourcePresence(int resourcePresence)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_RESOURCE_PRESENCE_KEY, resourcePresence.ToString());
        }
    }

    public void SetLatitude(int latitude)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_LATITUDE_KEY, latitude.ToString());
        }
    }

    public void SetWantAIplayers(bool wantAIplayers)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            // bool.ToString writes "True" or "False", which Convert.ToBoolean reads back.
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_AI_PLAYERS_KEY, wantAIplayers.ToString());
        }
    }

    public void SetGameOption(int i, bool value)
    {
        if (Initialized() && activeLobbyID.IsValid())
        {
            // One key per option: the option key followed by its index, for example index 3 gives
            // "gameOptions3".
            SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_GAME_OPTIONS_KEY + i.ToString(), value.ToString());
        }
    }

    /// <summary>
    /// Copies the active lobby's settings into lobbySettings. Missing or empty keys leave the
    /// previous value. Non-numeric text would make Convert.ToInt32 throw FormatException. The
    /// member limit is refreshed at the end.
    /// </summary>
    private void GetGameParametersFromLobby()
    {
        if (!activeLobbyID.IsValid())
            return;

        string value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_MAP_SIZE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.MapSizeIndex = (MapSizeType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_TERRAIN_CLASS_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.TerrainClassIndex = (TerrainClassType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_RESOURCE_MINIMUM_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.ResourceMinimum = (ResourceMinimumType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_RESOURCE_PRESENCE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.ResourcePresence = (ResourcePresenceType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_LATITUDE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.Latitude = (LatitudeType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_MAP_NAME_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.MapName = value;
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_GAME_SPEED_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.GameSpeedIndex = (GameSpeedType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_AI_PLAYERS_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobbySettings.WantAIplayers = Convert.ToBoolean(value);
        }

        // Reads as many options as lobbySettings itself holds.
        for (int i = 0 ; i < lobbySettings.NumGameOptions ; i ++)
        {
            value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_GAME_OPTIONS_KEY + i.ToString());
            if (!string.IsNullOrEmpty(value))
            {
                lobbySettings.GameOptions(i, Convert.ToBoolean(value));
            }
        }

        // this may have changed if we started the game as we were in the creating stage
        lobbySettings.MaxPlayers =    SteamMatchmaking.GetLobbyMemberLimit(activeLobbyID);
    }

    /// <summary>
    /// Null when no lobby is active.
    /// </summary>
    public MLobbyEntry GetLobbyInfo()
    {
        if (!activeLobbyID.IsValid())
            return null;
        return GetLobbyInfo(activeLobbyID);
    }

    /// <summary>
    /// activeLobbyID is set first because the Set* helpers only write while it is valid and Steam
    /// is initialized. The name, password, version key and observer flag are written directly.
    /// </summary>
    public void SetGameParametersForLobby(ulong lobbyID, MLobbyEntry settings)
    {
        activeLobbyID = new CSteamID(lobbyID);
        SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_NAME_KEY, settings.Name);
        SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_PASSWORD_KEY, settings.Password);
        SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_FILTER_KEY, ModPath.VersionPlusModOnly);
        SteamMatchmaking.SetLobbyData(activeLobbyID, LOBBY_ALLOW_OBSERVER_KEY, settings.AllowObserver.ToString());
        // SetMapSize clears the map name, so SetMapName must stay after it.
        SetMapSize((int) settings.MapSizeIndex);
        SetTerrainClass((int) settings.TerrainClassIndex);
        SetResourceMinimum((int) settings.ResourceMinimum);
        SetResourcePresence((int) settings.ResourcePresence);
        SetLatitude((int) settings.Latitude);
        SetMapName(settings.MapName);
        SetGameSpeed((int)settings.GameSpeedIndex);
        SetWantAIplayers(settings.WantAIplayers);
        for (int i = 0 ; i < settings.NumGameOptions ; i ++)
            SetGameOption(i, settings.GameOptions(i));
    }

    /// <summary>
    /// Builds an entry for any lobby Steam has data for, either from a list request or from
    /// RequestLobbyData. Name, password and map name only need a non-null value. Numeric and yes/no
    /// fields need non-empty text, otherwise they keep MLobbyEntry's defaults.
    /// </summary>
    public MLobbyEntry GetLobbyInfo(CSteamID lobbyID)
    {
        MLobbyEntry entry = new MLobbyEntry();
        entry.LobbyID = lobbyID;
        entry.MaxPlayers = SteamMatchmaking.GetLobbyMemberLimit(lobbyID);

        string value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_NAME_KEY);
        if (value != null)
        {
            entry.Name = value;
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_PASSWORD_KEY);
        if (value != null)
        {
            entry.Password = value;
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_MAP_SIZE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.MapSizeIndex = (MapSizeType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_TERRAIN_CLASS_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.TerrainClassIndex = (TerrainClassType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_RESOURCE_MINIMUM_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.ResourceMinimum = (ResourceMinimumType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_RESOURCE_PRESENCE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.ResourcePresence = (ResourcePresenceType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_LATITUDE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.Latitude = (LatitudeType) Convert.ToInt32(value);
        }

        entry.NumPlayersInLobby = SteamMatchmaking.GetNumLobbyMembers(lobbyID);
        // An invalid owner marks the lobby kind Unknown, which CheckFilter never excludes by type.
        CSteamID owner = GetLobbyOwner(lobbyID);
        if (!owner.IsValid())
        {
            entry.KindOfLobby = MLobbyEntry.LobbyKind.Unknown;
        }
        else
        {
            entry.KindOfLobby = IsFriend(owner) ? MLobbyEntry.LobbyKind.Friends : MLobbyEntry.LobbyKind.Public;
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_MAP_NAME_KEY);
        if (value != null)
        {
            entry.MapName = value;
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_GAME_SPEED_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.GameSpeedIndex = (GameSpeedType) Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_AI_PLAYERS_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.WantAIplayers = Convert.ToBoolean(value);
        }

        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_ALLOW_OBSERVER_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            entry.AllowObserver = Convert.ToBoolean(value);
        }

        // The option count comes from our own lobbySettings, not from the lobby being read.
        for (int i = 0 ; i < lobbySettings.NumGameOptions ; i ++)
        {
            value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_GAME_OPTIONS_KEY + i.ToString());
            if (!string.IsNullOrEmpty(value))
            {
                entry.GameOptions(i, Convert.ToBoolean(value));
            }
        }
        
        // we need to know who's game this lobby is running
        // so that we may filter on it
        value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_FILTER_KEY);
        // A lobby without a version key gets an empty one, which only matches a filter whose key
        // is also empty.
        if (!string.IsNullOrEmpty(value))
        {
            entry.SteamVersionKey = value;
        }
        else
        {
            entry.SteamVersionKey = "";
        }

        return entry;
    }

    /// <summary>
    /// Refreshes the given entry from the active lobby's data, whatever lobby the entry itself
    /// describes. Fields with missing keys are left unchanged.
    /// </summary>
    public void GetLatestLobbyData(ref MLobbyEntry lobby)
    {
	string value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_MAP_SIZE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.MapSizeIndex = (MapSizeType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_TERRAIN_CLASS_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.TerrainClassIndex = (TerrainClassType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_RESOURCE_MINIMUM_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.ResourceMinimum = (ResourceMinimumType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_RESOURCE_PRESENCE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.ResourcePresence = (ResourcePresenceType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_LATITUDE_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.Latitude = (LatitudeType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_MAP_NAME_KEY);
        if (value != null)
        {
            lobby.MapName = value;
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_GAME_SPEED_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.GameSpeedIndex = (GameSpeedType)Convert.ToInt32(value);
        }

        value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_AI_PLAYERS_KEY);
        if (!string.IsNullOrEmpty(value))
        {
            lobby.WantAIplayers = Convert.ToBoolean(value);
        }

        for (int i = 0; i < lobbySettings.NumGameOptions; i++)
        {
            value = SteamMatchmaking.GetLobbyData(activeLobbyID, LOBBY_GAME_OPTIONS_KEY + i.ToString());
            if (!string.IsNullOrEmpty(value))
            {
                lobby.GameOptions(i, Convert.ToBoolean(value));
            }
        }
    }

    /// <summary>
    /// Reads the same version key that lobby filtering uses; it is empty when missing.
    /// </summary>
    public string GetLobbyVersionNumber(CSteamID lobbyID)
    {
        string value = SteamMatchmaking.GetLobbyData(lobbyID, LOBBY_FILTER_KEY);
        if (value == null)
            value = String.Empty;
        Debug.Log("Version number from lobby: " + value);
        return value;
    }

    /// <summary>
    /// Returns -1 when the ID or lobby is invalid or no handicap is stored. -1 is the marker
    /// GetLobbyDataForPlayer treats as "not a lobby player yet".
    /// </summary>
    private sbyte GetHandicapFromLobby(CSteamID id)
    {
        if (!id.IsValid() || !activeLobbyID.IsValid())
            return -1;

        // Convert.ToSByte also reads negative values such as the replay recorder's "-2".
        string value = SteamMatchmaking.GetLobbyData(activeLobbyID, id.ToString() + LOBBY_HANDICAP_KEY);
        if (value != null && value != string.Empty)
            return Convert.ToSByte(value);
        
        return -1;
    }

    /// <summary>
    /// Defaults to 0 when nothing is stored.
    /// </summary>
    private sbyte GetGenderFromLobby(CSteamID id)
    {
        if (!id.IsValid() || !activeLobbyID.IsValid())
            return 0;

        string value = SteamMatchmaking.GetLobbyData(activeLobbyID, id.ToString() + LOBBY_GENDER_KEY);
        if (value != null && value != string.Empty)
            return Convert.ToSByte(value);
        
        return 0;
    }

    /// <summary>
    /// Missing text, TeamType.NONE's name and "255" all count as unassigned and return -1.
    /// </summary>
    private sbyte GetTeamNumberFromLobby(CSteamID id)
    {
        if (!id.IsValid() || !activeLobbyID.IsValid())
            return -1;

        string value = SteamMatchmaking.GetLobbyData(activeLobbyID, id.ToString() + LOBBY_TEAM_NUMBER_KEY);
        if (value != null && value != string.Empty && value != TeamType.NONE.ToString() && value != "255" )
            return Convert.ToSByte(value);
        
        return -1;
    }

    public sbyte GetAITeamNumberFromLobby(int AIplayerIndex)
    {
        if (!activeLobbyID.IsValid())
            return -1;

        // AI team keys use the "AIPlayer" prefix and index instead of a Steam ID.
        string value = SteamMatchmaking.GetLobbyData(activeLobbyID, "AIPlayer" + AIplayerIndex.ToString() + LOBBY_TEAM_NUMBER_KEY);
        if (value != null && value != string.Empty && value != TeamType.NONE.ToString() && value != "255" )
            return Convert.ToSByte(value);
        
        return -1;
    }

    private bool GetReadyStateFromLobby(CSteamID id)
    {
        if (!id.IsValid() || !activeLobbyID.IsValid())
            return false;

        string value = SteamMatchmaking.GetLobbyData(activeLobbyID, id.ToString() + LOBBY_READY_KEY);
        if (value != null && value != string.Empty)
            return Convert.ToBoolean(value);
        
        return false;
    }

    /// <summary>
    /// Owners and replay recorders count as ready no matter what the stored flag says.
    /// </summary>
    private bool IsReady(CSteamID id, sbyte handicap)
    {
        bool recordingReplayFile = (handicap == REPLAY_FILE_RECORDER_ID);
        if (IsLobbyOwner(id) || recordingReplayFile)  // either the user is the game owner or they are recording
            return true;

        return GetReadyStateFromLobby(id);
    }

    /// <summary>
    /// Tries the large, medium, then small avatar and uses the first nonzero image handle. It
    /// converts that image to a Unity texture, and returns null when no usable image is available.
    /// </summary>
    public Texture2D GetAvatar(CSteamID id)
    {
        if (!id.IsValid())
            return null;

        int hAvatarImage = 0;
        for (SteamAvatarSize avatarSize = SteamAvatarSize.LARGE; avatarSize < SteamAvatarSize.NUM; ++avatarSize)
        {
            switch (avatarSize)
            {
                case SteamAvatarSize.LARGE: hAvatarImage = SteamFriends.GetLargeFriendAvatar(id); break;
                case SteamAvatarSize.MEDIUM: hAvatarImage = SteamFriends.GetMediumFriendAvatar(id); break;
                case SteamAvatarSize.SMALL: hAvatarImage = SteamFriends.GetSmallFriendAvatar(id); break;
            }

            if (hAvatarImage != 0)
            {
                break;
            }
        }

        // If the avatar is valid then turn it into a texture
        if (hAvatarImage == 0)
            return null;

        uint width, height;
        if (SteamUtils.GetImageSize(hAvatarImage, out width, out height))
        {
            // Example: a 64 by 64 avatar has 4096 pixels, so it needs 16384 bytes of RGBA.
            int rgbArraySize = (int)(width * height);
            const int bytesPerPixel = 4;
            int imageSize = rgbArraySize * bytesPerPixel;

            if (rgbArraySize > 0)
            {
                byte[] image = new byte[imageSize];

                if (SteamUtils.GetImageRGBA(hAvatarImage, image, imageSize))
                {
                    // rgb needs to be ints for Color32()
                    Color32[] pixels = new Color32[rgbArraySize];
                    // Walks Steam's buffer from its first byte while writing rows from the bottom
                    // up, because Steam's rows run top-down and Unity's pixel rows start at the
                    // bottom.
                    int arrayRGBAIndex = 0;
                    // SteamUtils is flipped vertically it needs to be flip back before applying it to the texture.
                    for (int imageRow = (int)height-1; imageRow >= 0; imageRow--)
                    {
                        for (int pixelIndex = 0; pixelIndex < width; pixelIndex++)
                        {
                            // row and pixel are calculated back into an absolute pixel location
                            int pixelRGBAArrayIndex = (imageRow * (int)width) + pixelIndex;

                            // Example: with width 64, the source pixel at offset 5 of the first
                            // row lands at index 63 * 64 + 5 = 4037.
                            pixels[pixelRGBAArrayIndex].r = image[arrayRGBAIndex++];
                            pixels[pixelRGBAArrayIndex].g = image[arrayRGBAIndex++];
                            pixels[pixelRGBAArrayIndex].b = image[arrayRGBAIndex++];
                            pixels[pixelRGBAArrayIndex].a = image[arrayRGBAIndex++];
                        }
                    }

                    // Created with no mip chain; Apply uploads the pixels to the GPU.
                    Texture2D texture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, false);
                    texture.SetPixels32(pixels);
                    texture.Apply();
                    return texture;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for a player with no stored handicap, so players who have not published lobby
    /// data are left out. The avatar is loaded here as well.
    /// </summary>
    private MLobbyMember GetLobbyDataForPlayer(CSteamID id)
    {
        if (!id.IsValid())
            return null;

        sbyte handicap = GetHandicapFromLobby(id);
        if (handicap != -1)
        {
            return new MLobbyMember 
            {
                ID = id,
                Handicap = handicap,
                TeamNumber = GetTeamNumberFromLobby(id),
                Name = GetPlayersName(id),
                Gender = GetGenderFromLobby(id),
                Avatar = GetAvatar(id),
                IsOwner = IsLobbyOwner(id),
                IsReady = IsReady(id, handicap)
            };
        }
        return null;
    }

    /// <summary>
    /// Builds the full member list. The lobby owner numbers teams 0, 1, 2 in lobby order and
    /// publishes each number. Replay recorders are listed without a number. Non-owners only list
    /// members who already have a team. Example: owner A, recorder R, player B gives A team 0 and B
    /// team 1, with R listed unchanged.
    /// </summary>
    public List<MLobbyMember> GetAllLobbyPlayers()
    {
        List<MLobbyMember> list = new List<MLobbyMember>();
        int numInLobby = SteamMatchmaking.GetNumLobbyMembers(activeLobbyID);
        sbyte teamNumber = 0;
        for (int i = 0 ; i < numInLobby ; i ++)
         {
            CSteamID id = SteamMatchmaking.GetLobbyMemberByIndex(activeLobbyID, i);
            MLobbyMember member = GetLobbyDataForPlayer(id);
            if (member != null)
            {
                if (member.Handicap == REPLAY_FILE_RECORDER_ID)
                {
                    // this is a replay file recorder, let's add it in so we can show him in the new values list
                    list.Add(member);
                }
                else
                {
                    // this showing the lobby creator, we'll try to pick some number that works
                    if (APP.SteamManager.IsLobbyOwner())
                    {
                        member.TeamNumber = teamNumber++;
                        APP.SteamManager.UpdateTeamNumber(member.ID, member.TeamNumber);
                        list.Add(member);
                    }
                    else if (member.TeamNumber != -1)
                    {
                        //everyone not the lobby owner
                        list.Add(member);
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Refreshes a known member from the lobby only when a handicap is stored. A missing team keeps
    /// the member's current team. The avatar is retried if it is still missing.
    /// </summary>
    private void UpdateLobbyDataForPlayer(MLobbyMember member)
    {
        sbyte handicap = GetHandicapFromLobby(member.ID);
        if (handicap != -1)
        {
            member.Handicap = handicap;
            sbyte teamNumber = GetTeamNumberFromLobby(member.ID);
            if (teamNumber != -1)
                member.TeamNumber = teamNumber;
            member.IsOwner = IsLobbyOwner(member.ID);
            member.IsReady = IsReady(member.ID, member.Handicap);
            member.Gender = GetGenderFromLobby(member.ID);
        }

        // if the avatar failed to load the first time try again
        if (member.Avatar == null)
            member.Avatar = APP.SteamManager.GetAvatar(member.ID);
    }

    /// <summary>
    /// Rebuilds the member list in lobby order and consumes currentList: known members are moved
    /// out of it as they are found. Whoever is left over has gone, and their per-player lobby keys
    /// are deleted. New members start unassigned when we own the lobby, and stay hidden on other
    /// clients until they have a team.
    /// </summary>
    public List<MLobbyMember> UpdateLobbyPlayerList(List<MLobbyMember> currentList)
    {
        List<MLobbyMember> list = new List<MLobbyMember>();
        int numInLobby = SteamMatchmaking.GetNumLobbyMembers(activeLobbyID);
        for (int i = 0 ; i < numInLobby ; i ++)
        {
            CSteamID id = SteamMatchmaking.GetLobbyMemberByIndex(activeLobbyID, i);

            MLobbyMember member;
            // Matched by Steam ID.
            int removeIndex = currentList.FindIndex(m => m.ID == id);
            if (removeIndex != -1)
            {
                member= currentList[removeIndex];
                // we know about this id already, remove it from the current list and add it to the new list
                // so when we are done, the current list will represent those player who have left the game  
                currentList.RemoveAt(removeIndex);
                UpdateLobbyDataForPlayer(member);
            }
            else
            {
                member = GetLobbyDataForPlayer(id);
                // New replay recorders skip the team handling and are added as they are.
                if(member != null && member.Handicap != REPLAY_FILE_RECORDER_ID)
                {
                    // we think that if we are the lobby owner that we haven't yet decided the team number for the new guy
                    // so all the new guys start as unassigned and get sorted into whatever teams they should get
                    // but if we're not the lobby owner, go ahead and use the team number that the lobby owner picked out for us
                    if (IsLobbyOwner())
                    {
                        member.TeamNumber = -1; // we could take this out if we're sure this is unnecessary but it's nice to know that if we're the lobby owner that we've explicitly set this up
                    }
                    else if (member.TeamNumber == -1)
                    {
                        // do not show this member unless we know what team we are
                        member = null;
                    }
                }
            }
            
            if (member != null)
                list.Add(member);
        }

        // whoever we haven't seen must have left and thus can be deleted from the steam lobby list
        foreach (MLobbyMember member in currentList)
        {
            RemoveLobbyData(member.ID);
        }
        
        // list should now reflect who is in the lobby currently
        return list;
    }

    //*******************************
    // Publishers
    //*******************************

    public void UpdateLobbyData()
    {
        // Publishes the local member's settings only when they changed. The owner writes them
        // straight into lobby data. Other members send them to the current lobby owner, whose
        // ReadLobbyMessagesFromClient writes them.
        if (IsLobbyOwner())
        {
            // the game owner tells the team and everyone is ready
            lobbyMemberSettings.IsReady = true;
            if (lobbyMemberSettings.IsDirty)
            {
                UpdateLobbyData(GetSteamID, lobbyMemberSettings.Handicap, lobbyMemberSettings.IsReady, lobbyMemberSettings.TeamNumber, lobbyMemberSettings.Gender);
                lobbyMemberSettings.IsDirty = false;
            }
        }
        else
        {
            if (lobbyMemberSettings.IsDirty)
            {
                //get the new owner's steam id
                serverID.steamID = SteamMatchmaking.GetLobbyOwner(activeLobbyID);
                // serverID was just pointed at the current lobby owner, so the packet follows
                // ownership changes.
                SendServerLobbyDataMessage(lobbyMemberSettings.Handicap, lobbyMemberSettings.IsReady, lobbyMemberSettings.TeamNumber);
                lobbyMemberSettings.IsDirty = false;
            }
        }
    }

    /// <summary>
    /// Writes the per-player keys. A team of -1 is not written, so an unassigned member does not
    /// erase the team the owner picked.
    /// </summary>
    private void UpdateLobbyData(CSteamID id, sbyte handicap, bool isReady, sbyte teamNumber, sbyte gender)
    {
        if (activeLobbyID.IsValid() && id.IsValid())
        {
            SteamMatchmaking.SetLobbyData(activeLobbyID, id.ToString() + LOBBY_HANDICAP_KEY, handicap.ToString());
            SteamMatchmaking.SetLobbyData(activeLobbyID, id.ToString() + LOBBY_READY_KEY, isReady.ToString());
            if (teamNumber != -1)
                SteamMatchmaking.SetLobbyData(activeLobbyID, id.ToString() + LOBBY_TEAM_NUMBER_KEY, teamNumber.ToString());
            SteamMatchmaking.SetLobbyData(activeLobbyID, id.ToString() + LOBBY_GENDER_KEY, gender.ToString());
        }
    }

    /// <summary>
    /// Deletes all four per-player keys for someone who left.
    /// </summary>
    private void RemoveLobbyData(CSteamID id)
    {
        if (activeLobbyID.IsValid() && id.IsValid())
        {
            SteamMatchmaking.DeleteLobbyData(activeLobbyID, id.ToString() + LOBBY_HANDICAP_KEY);
            SteamMatchmaking.DeleteLobbyData(activeLobbyID, id.ToString() + LOBBY_READY_KEY);
            SteamMatchmaking.DeleteLobbyData(activeLobbyID, id.ToString() + LOBBY_TEAM_NUMBER_KEY);
            SteamMatchmaking.DeleteLobbyData(activeLobbyID, id.ToString() + LOBBY_GENDER_KEY);
        }
    }

    /// <summary>
    /// Only the lobby owner changes teams. A team of -1 deletes the key so readers see the member
    /// as unassigned.
    /// </summary>
    public void UpdateTeamNumber(CSteamID id, sbyte teamNumber)
    {
        if (activeLobbyID.IsValid() && IsLobbyOwner())
        {
            if (teamNumber == -1)
            {
                SteamMatchmaking.DeleteLobbyData(activeLobbyID, id.ToString() + LOBBY_TEAM_NUMBER_KEY);
            }
            else
            {
               SteamMatchmaking.SetLobbyData(activeLobbyID, id.ToString() + LOBBY_TEAM_NUMBER_KEY, teamNumber.ToString());
            }
        }
    }

    /// <summary>
    /// Same rule as UpdateTeamNumber, using the AI key format.
    /// </summary>
    public void UpdateAIteamNumber(int AIplayerIndex, sbyte teamNumber)
    {
        if (activeLobbyID.IsValid() && IsLobbyOwner())
        {
            if (teamNumber == -1)
            {
                SteamMatchmaking.DeleteLobbyData(activeLobbyID, "AIPlayer" + AIplayerIndex.ToString() + LOBBY_TEAM_NUMBER_KEY);
            }
            else
            {
               SteamMatchmaking.SetLobbyData(activeLobbyID, "AIPlayer" + AIplayerIndex.ToString() + LOBBY_TEAM_NUMBER_KEY, teamNumber.ToString());
            }
        }
    }

    //**********************************
    // low level messaging functions
    //**********************************
   
    public void SendServerMessage(byte[] msg, EP2PSend type)
    {
        // Stamping here means any message to the server postpones KeepClientAlive's next ping.
        TimeStampOfLastMessageSentFromClient = Time.unscaledTime;
        SteamNetworking.SendP2PPacket(serverID.steamID, msg, (uint)msg.Length, type);
    }

    private void SendClientMessage(byte[] msg, CSteamID id, EP2PSend type)
    {
        SteamNetworking.SendP2PPacket(id, msg, (uint)msg.Length, type);
    }

    /// <summary>
    /// When RLE.CompressMessage reports success, the first byte is replaced with MSG_RLE_INPUT so
    /// receivers know the packet is compressed. The result goes reliably to every non-pending
    /// client except the server.
    /// </summary>
    public void BoardcastUpdateToClients(byte[] msg)
    {
        byte[] rleData = null;
        if (RLE.CompressMessage(msg, ref rleData))
            rleData[0] = MSG_RLE_INPUT;

        AppMain.gApp.SteamManager.BroadcastMessageToClients(rleData, false, EP2PSend.k_EP2PSendReliable);
    }

    /// <summary>
    /// Skips pending clients unless asked, the current server, and exceptMe.
    /// </summary>
    public void BroadcastMessageToClients(CSteamID exceptMe, byte[] msg, bool sendToPendingClients, EP2PSend type)
    {
        foreach (ClientConnectionData client in AppMain.gApp.NetworkP2P.ConnectionData.ActiveClients)
        {
            if (!sendToPendingClients)
            {
                if (client.pending)
                    continue;
            }

            if (client.playerID != serverID && client.playerID.steamID != exceptMe)
            {
                SteamNetworking.SendP2PPacket(client.playerID.steamID, msg, (uint)msg.Length, type);
            }
        }
    }

    /// <summary>
    /// Skips pending clients unless asked, and the current server, so the host never sends to
    /// itself.
    /// </summary>
    public void BroadcastMessageToClients(byte[] msg, bool sendToPendingClients, EP2PSend type)
    {
        foreach (ClientConnectionData client in AppMain.gApp.NetworkP2P.ConnectionData.ActiveClients)
        {
            if (!sendToPendingClients)
            {
                if (client.pending)
                    continue;
            }
            // no accidentally sending this msg to us
            if (client.playerID != serverID)
            {
                SteamNetworking.SendP2PPacket(client.playerID.steamID, msg, (uint)msg.Length, type);
            }
        }
    }

    /// <summary>
    /// Skips only our own ID rather than the server. A non-host can therefore reach every peer, the
    /// server included.
    /// </summary>
    public void BroadcastMessageToEveryone(byte[] msg, bool sendToPendingClients, EP2PSend type)
    {
        CSteamID me = GetSteamID;
        foreach (ClientConnectionData client in AppMain.gApp.NetworkP2P.ConnectionData.ActiveClients)
        {
            if (!sendToPendingClients)
            {
                if (client.pending)
                    continue;
            }

            if (client.playerID.steamID != me)
            {
                SteamNetworking.SendP2PPacket(client.playerID.steamID, msg, (uint)msg.Length, type);
            }
        }
    }

    /// <summary>
    /// Closes the session with each active client except the server entry.
    /// </summary>
    public void CloseSessionsWithClient()
    {
        foreach (ClientConnectionData client in AppMain.gApp.NetworkP2P.ConnectionData.ActiveClients)
        {
            // no accidentally closing the session with us
            if (client.playerID != serverID)
            {
                SteamNetworking.CloseP2PSessionWithUser(client.playerID.steamID);
            }
        }
    }

    /// <summary>
    /// Only acts when the server has a Steam ID; an IP-only server is left alone.
    /// </summary>
    public void CloseSessionWithServer()
    {
        if (serverID.ValidSteamID())
        {
            SteamNetworking.CloseP2PSessionWithUser(serverID.steamID);
        }
    }

    //**********************************
    // Customized USS dedicated server probing
    //**********************************

    public bool AllPlayersHaveJoinedStandAloneServer()
    {
        // Same readiness loop as AllPlayersHaveJoinedTheGame, but with no lobby to read or leave.
        AppMain.gApp.NetworkP2P.ReadMessagesFromClients();

        if (AppMain.gApp.NetworkP2P.ConnectionData.IsEveryoneReady())
        {
            BroadcastRunGameMessageToClients();
            return true;
        }

        BroadcastPingToClients(true);
        return false;
    }

    /// <summary>
    /// Returns the first seed-and-limits packet together with its sender. Every packet read before
    /// it is discarded, and unknown types are logged. Offline or with an empty queue, it returns
    /// null and an invalid sender.
    /// </summary>
    public byte[] ReadGameStartMessages(out CombinedID fromWho)
    {
        if (Initialized())
        {
            byte[] message;
            while (ReadMessage(out message, out fromWho))
            {
                switch (message[0])
                {
                    case MSG_USS_SEED_AND_LIMITS:
                        return message;

                    case 66: //ignoring
                    case 67:
                    case MSG_CLIENT_PING:
                    case MSG_CLIENT_UPDATE:
                        break; // ignore these messages

                    default:
                        Debug.LogError(" ReadGameStartMessages: Recevied invalid message type from client: " + message[0]);
                        break;
                }
            }
        }
        fromWho = CombinedID.CreateInvalidID();
        return null;
    }

     // anytime the client wants to be able to see if the server is running.
    // If it is not then it can start the server
    public CombinedID GetStandAloneServerID()
    {
        // Finds the first immediate friend whose persona name equals the fixed probe host name.
        // Returns invalidID when none matches or Steam is offline.
        if (Initialized())
        {
            int numFriends = SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagImmediate);
            for (int index = 0; index < numFriends; ++index)
            {
                CSteamID friendID = SteamFriends.GetFriendByIndex(index, EFriendFlags.k_EFriendFlagImmediate);
                if (friendID.IsValid() && GetPlayersName(friendID) == "Standalone Probe Host")
                {
                    return new CombinedID(friendID);
                }
            }
        }
        return invalidID;
    }

    //**********************************
    // Stat operations 
    //**********************************

    public bool GetCurrentStats()
    {
        // Asynchronous: true only means the request was sent. Stat reads work after
        // OnUserStatsReceived reports success.
        if (!Initialized())
            return false;

        SteamUserStats.RequestCurrentStats();
        return true;
    }

    public bool GetPlayersStats(CSteamID player)
    {
        if (!Initialized())
            return false;

        SteamUserStats.RequestUserStats(player);
        return true;
    }

    /// <summary>
    /// value is 0 whenever the method returns false.
    /// </summary>
    public bool GetStat(string name, out int value)
    {
        value = 0;

        if (!Initialized())
            return false;

        if (!SteamUserStats.GetStat(name, out value))
        {
            Debug.Log("Failed to read stat for: " + name);
            return false;
        }
        return true;
    }

    public bool GetPlayerStat(CSteamID player, string name, out int value)
    {
        value = 0;

        if (!Initialized())
            return false;

       if (!SteamUserStats.GetUserStat(player, name, out value))
        {
            Debug.Log("Failed to read stat for: " + name);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads a float stat and rounds it to the nearest int by adding 0.5 and truncating. Example:
    /// 2.5 gives 3 and 2.4 gives 2.
    /// </summary>
    public bool GetPlayerAvrgate(CSteamID player, string name, out int value)
    {
        value = 0;

        if (!Initialized())
            return false;

        float x;
       if (!SteamUserStats.GetUserStat(player, name, out x))
        {
            Debug.Log("Failed to read stat: " + name);
            return false;
        }
        value = (int)(x + 0.5f);
        return true;
    }

    public bool SetStats(string name, int value)
    {
        if (!Initialized())
            return false;

        if (!SteamUserStats.SetStat(name, value))
        {
            Debug.Log("Failed to write stat: " + name);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Passes a session length of 1, so value is counted as the amount for one unit.
    /// </summary>
    public bool SetAvgrate(string name, float value)
    {
        if (!Initialized())
            return false;

        if (!SteamUserStats.UpdateAvgRateStat(name, value, 1))
        {
            Debug.Log("Failed to write avgrate stat:" + name);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Read-modify-write on Steam's local stat cache. Nothing is uploaded until StoreStats.
    /// </summary>
    public bool IncrementStat(string name)
    {
        int value;
        if (GetStat(name,out value))
        {
            value++;
            return SetStats(name, value); 
        }
        else
            return false;
    }

    /// <summary>
    /// Uploads with StoreStats only when the increment succeeded, and then returns the upload
    /// result.
    /// </summary>
    public bool IncrementStatAndSave(string name)
    {
        if (IncrementStat(name))
            return StoreStats();
        else
            return true;
    }
 
    /// <summary>
    /// Same read-modify-write as IncrementStat with any amount. Results still need StoreStats to be
    /// uploaded.
    /// </summary>
    public bool AddToStat(string name, int amount)
    {
        int value;
        if (GetStat(name, out value))
        {
            value += amount;
            return SetStats(name, value);
        }
        else
            return false;
    }

    /// <summary>
    /// Uploads the cached stats. The outcome arrives in OnUserStatsStored.
    /// </summary>
    public bool StoreStats()
    {
        if (!Initialized())
            return false;

        return SteamUserStats.StoreStats();
    }

    public bool ClearCurrentStats()
    {
        if (!Initialized())
            return false;

        // Passing false resets stats but leaves achievements untouched.
        return SteamUserStats.ResetAllStats(false);
    }
}
