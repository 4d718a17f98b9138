/*
 * Connects the game to the Tachyon service for authentication, 1v1 matchmaking, leaderboard
 * win/loss lookup, end-of-match reporting and stand-alone server hosting. The constructor
 * initializes the library and binds the response handlers. Update must then be polled so Tachyon
 * callbacks are pumped. Once Steam is logged in, Update requests an encrypted app ticket, and its
 * response triggers Tachyon authentication followed by a profile fetch. Matchmaking notifications
 * move mMatchStatus forward and store the player list, match token and match ID, which later feed
 * the lobby member list, connection-info sending and result reporting. The server path registers
 * with the service, sends periodic heartbeats and calls HostMatch when the service hands it a
 * match.
 */
using System;
using System.Linq;
using System.Net;
using Jalmetro.TachyonNET;
using static Jalmetro.TachyonNET.Leaderboard;
using static Jalmetro.TachyonNET.Matchmaking;
using static Jalmetro.TachyonNET.Server;
using UnityEngine;

/// <summary>
/// Receives game events through the adapter base, where only win/lose is overridden, and
/// encrypted-ticket responses from the Steam manager; one instance holds both client and server
/// matchmaking state.
/// </summary>
public class TachyonManager : OffworldInterfaces.GameEventAdapter, AppEventListener, MSteamTicketListener
{
  #region enums
  /// <summary>
  /// Selects the "host" filter value added by Request1v1Match; NONE adds no host filter at all.
  /// </summary>
  public enum MatchHostType
  {
    NONE = 0,
    HOSTED,
    HOSTED_DEBUG
  }

  /// <summary>
  /// Client matchmaking progress, written by OnMatchMakerStatus and AcceptMatch: typically None,
  /// then Searching when the queue starts, MatchForming, MatchAccepted, MatchFound, and MatchReady
  /// once connection data has arrived.
  /// </summary>
  public enum MatchmakerStatus
  {
    None = 0,
    Error,
    FormingTeam,
    MatchForming,
    MatchAccepted,
    Searching,
    MatchFound,
    MatchReady
  }

  /// <summary>
  /// Stand-alone server lifecycle: WaitForAServerNotificationMessage after a registration call is
  /// issued and after each reported match end, Running once a hosted match is handed over, and
  /// LostCommunications or ShutDown from service notifications.
  /// </summary>
  public enum ServerStatus
  {
    RegisterServer = 0,
    WaitForAServerNotificationMessage,
    Running,
    LostCommunications,
    ShutDown
  }
  #endregion enums

  #region private variables
  // Application id assigned by the Tachyon service
  private const uint TACHYON_APP_ID = 0;

  /// <summary>
  /// Refreshed from AppMain.gApp on every Update, since the app may not exist yet when the
  /// constructor runs.
  /// </summary>
  private AppMain APP;
  /// <summary>
  /// Cleared after the first Steam ticket request, so authentication is started only once per
  /// instance.
  /// </summary>
  private bool mRequestTachyonRegistration = true;
  /// <summary>
  /// Read through MatchStatus by callers polling matchmaking progress.
  /// </summary>
  private MatchmakerStatus mMatchStatus;
  /// <summary>
  /// Rebuilt on MatchReady and replaced with a new list by ResetMatchState, so a reference obtained
  /// earlier from LobbyMembers keeps the old contents.
  /// </summary>
  private System.Collections.Generic.List<MLobbyMember> mLobbyMembers;

  /// <summary>
  /// Stays false if initialization fails, and Update, RequestMyWinLossInfo and Shutdown then skip
  /// all library calls.
  /// </summary>
  private bool mTachyonInitialized;
  /// <summary>
  /// Set only by a successful authentication response (or the public setter); gates Request1v1Match
  /// and EndOfGameUpdate.
  /// </summary>
  private bool mTachyonAuthenticated;

  // Matchmake Task Callbacks
  protected CallResult<AuthenticationResponse_t> mAuthenticateReceived;
  /// <summary>
  /// Each CallResult is created once and re-pointed at a pending API call with Set whenever a
  /// request is issued.
  /// </summary>
  protected CallResult<ProfileResponse_t> mProfileReceived;
  protected CallResult<LeaderboardPageResponse_t> mLeaderboardPageResponse;
  protected CallResult<MatchResultRankingResponse_t> mLeaderboardMatchRankingResponse;

  /// <summary>
  /// Callbacks fire for unsolicited service messages rather than for a specific request.
  /// </summary>
  protected Callback<AlertNotification_t> mAlertReceived;
  protected Callback<Jalmetro.TachyonNET.Matchmaking.StatusNotification_t> mMatchmakingStatusNotification;

  // Server Task Callbacks
  protected CallResult<RegisterServerResponse_t> mServerRegisterServerResponse;
  /// <summary>
  /// Server registration and match hand-over messages arrive here.
  /// </summary>
  protected Callback<ServerNotification_t> mServerNotification;

  /// <summary>
  /// Players from the latest MatchFound notification; EndOfGameUpdate clears it after transmitting,
  /// so results are reported at most once per match.
  /// </summary>
  private System.Collections.Generic.List<Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MatchFoundData_t.Player_t> mTachyonPlayers;
  /// <summary>
  /// Token from MatchFound, passed to MatchReporting.SetToken when results are sent.
  /// </summary>
  private string mMatchToken;
  /// <summary>
  /// Non-empty while a match is known; drives HostingAMatch and the connection-info guard, and is
  /// cleared by EndOfHostedGame.
  /// </summary>
  private Guid mMatchID = Guid.Empty;
  /// <summary>
  /// Match ID whose connection info was already sent, so either overload of
  /// SetMatchConnectionInformation sends at most once per match ID.
  /// </summary>
  private Guid mSetMatchConnectionInfo = Guid.Empty;
  private string mGameType = "default";
  /// <summary>
  /// Attribute name under which each player's PlayerResult is reported.
  /// </summary>
  private string mResult = "result";
  /// <summary>
  /// -1 means no leaderboard data has been received yet; GetMyWinLossInfo hands this out unchanged.
  /// </summary>
  private int mWins = -1;
  private int mLosses = -1;

  // Match send game results variables
  private enum PlayerResult
  {
    Loss = -1,
    Tie = 0,
    Win = 1
  }

  // Server variables
  private ServerStatus mServerState;
  /// <summary>
  /// Set only when OnServerRegisterResponse completes with a port; gates heartbeats and
  /// unregistering.
  /// </summary>
  private bool mServerRegistered;
  /// <summary>
  /// Filled from the MatchReady notification's server endpoint; empty between matches.
  /// </summary>
  private string mServerIPaddress = string.Empty;
  private int mServerPort;
  /// <summary>
  /// Server's Steam provider ID from MatchReady; also used to mark the lobby owner.
  /// </summary>
  private ulong mServerSteamID;
  /// <summary>
  /// Set from MatchFoundData.IsHost, so one of the matched clients acts as the game server.
  /// </summary>
  private bool mIsServer;
  /// <summary>
  /// Filled from the registration response; the property setter also lets callers overwrite it.
  /// </summary>
  private IPAddress mStandAloneServersIP;
  private int mStandAloneServerPort;
  /// <summary>
  /// True selects the UDP port from the registration response; false uses the fixed port.
  /// </summary>
  private bool mVMhost = true;
  /// <summary>
  /// Zero until registration succeeds, and SendHeartBeat does nothing while it is zero.
  /// </summary>
  private TimeSpan mHeartBeatPeriod;
  /// <summary>
  /// Uses unscaled time so pausing or time scaling does not delay heartbeats.
  /// </summary>
  private float mTimeLastSentHeartBeat;
  #endregion private variables

  #region public methods
  /// <summary>
  /// Whether or not initialization succeeds, the match fields below are set, so the object is
  /// usable but inert when the library is absent.
  /// </summary>
  public TachyonManager()
  {
    try
    {
      Debug.Log("Initializing Tachyon with version number:" + ModPath.VersionPlusModOnly);

      // Configuration is read from tachyon.cfg in the streaming assets folder.
      TResult tachyonLoadResult = Tachyon.Initialize(TACHYON_APP_ID, "Northwind Studio", "Offworld Trading Company", Version.VersionString, Application.streamingAssetsPath + "/tachyon.cfg");
      if (tachyonLoadResult != TResult.OK)
      {
        Debug.LogError("Tachyon failed to initialize with result: " + tachyonLoadResult.ToString());
      }
      else
      {
        mTachyonInitialized = true;

        // Client-side call backs   
        mAuthenticateReceived = CallResult<AuthenticationResponse_t>.Create(OnAuthenticateReceived);
        mProfileReceived = CallResult<ProfileResponse_t>.Create(OnProfileReceived);
        mAlertReceived = Callback<AlertNotification_t>.Create(OnAlert);
        mMatchmakingStatusNotification = Callback<Jalmetro.TachyonNET.Matchmaking.StatusNotification_t>.Create(OnMatchMakerStatus);
        mLeaderboardPageResponse = CallResult<LeaderboardPageResponse_t>.Create(OnLeaderboardPageResponse);
        mLeaderboardMatchRankingResponse = CallResult<MatchResultRankingResponse_t>.Create(OnLeaderboardMatchResultRankingResponse);

        // Server-side callbacks
        mServerNotification = Callback<ServerNotification_t>.Create(OnServerNotification);

        // Alerts received after this request are logged by OnAlert.
        Tachyon.RequestAlerts();
      }
    }
    catch (DllNotFoundException e)
    {
      // The native library failing to load leaves mTachyonInitialized false instead of crashing
      // startup.
      Debug.LogError("Tachyon could not load tachyon_api.dll. It's likely not in the correct location. Exception: " + e);
    }

    APP = AppMain.gApp;
    mServerState = ServerStatus.RegisterServer;
    mMatchStatus = MatchmakerStatus.None;
    mTachyonPlayers = null;
    mLobbyMembers = new System.Collections.Generic.List<MLobbyMember>();
  }
    
  public MatchmakerStatus MatchStatus { get{ return mMatchStatus; } }
  public System.Collections.Generic.List<MLobbyMember> LobbyMembers { get{ return mLobbyMembers; } }

  public bool TachyonInitialized
  {
    get { return mTachyonInitialized; }
  }
  public bool IsAuthenticatedOnTachyon
  {
    get { return mTachyonAuthenticated; }
    set { mTachyonAuthenticated = value; }
  }
  /// <summary>
  /// True from MatchFound until EndOfHostedGame clears the match ID.
  /// </summary>
  public bool HostingAMatch { get { return mMatchID != Guid.Empty; } }
  public ServerStatus ServerState { get { return mServerState; } }
  public bool ServerHasBeenRegistered { get { return mServerRegistered; } }
  public string ServerIPaddress
  {
    get { return mServerIPaddress;  }
  }
  public int ServerPort
  {
    get { return mServerPort; }
  }
  public ulong ServerSteamID { get { return mServerSteamID; } }
  public bool IsServer { get { return mIsServer; } }
  public IPAddress StandAloneServersIP
  {
    get{ return mStandAloneServersIP; }
    set{ mStandAloneServersIP = value; }
  }
  public int StandAloneServersPort { get { return mStandAloneServerPort; } }
  public TimeSpan HeartBeatPeriod { get { return mHeartBeatPeriod; } }

  /// <summary>
  /// Returns true only when the registration call was issued; the real outcome arrives later in
  /// OnServerRegisterResponse, which sets ServerHasBeenRegistered and the port.
  /// </summary>
  public bool RegisterStandAloneServer(bool VMhost)
  {
    mVMhost = VMhost;
    Debug.Log("[Tachyon.NET] Registering server");
    var apiCall = Server.RegisterServer(VMhost);
    if (apiCall != TachyonAPICall_t.Invalid)
    {
      Debug.Log("[Tachyon.NET] Registering callback");
      mServerRegisterServerResponse = CallResult<RegisterServerResponse_t>.Create(OnServerRegisterResponse);
      mServerRegisterServerResponse.Set(apiCall);
      // The state advances before the response arrives, so it no longer reads RegisterServer while
      // the call is pending.
      mServerState = ServerStatus.WaitForAServerNotificationMessage;
      return true;
    }
    else
    {
      Debug.Log("[Tachyon.NET] Got an invalid return from RegisterServer");
      return false;
    }
  }
  /// <summary>
  /// Does nothing unless registration completed, so calling it twice or before registering is
  /// harmless.
  /// </summary>
  public void UnregisterStandAloneServer()
  {
    if (mServerRegistered)
    {
      Debug.Log("Unregistering server");
      Server.UnregisterServer();
      mServerRegistered = false;
    }
  }
  /// <summary>
  /// Meant to be polled. Example: a 30 s period with the last send at 100 s sends again once
  /// unscaledTime reaches 130. The current match ID is sent, which is Guid.Empty between matches.
  /// </summary>
  public void SendHeartBeat()
  {
    if (!mServerRegistered || (mHeartBeatPeriod.TotalSeconds == 0))
    {
      return;
    }

    if (Time.unscaledTime >= (mTimeLastSentHeartBeat + mHeartBeatPeriod.TotalSeconds))
    {
      mTimeLastSentHeartBeat = Time.unscaledTime;
      Server.SendHeartbeat(mMatchID);
    }
  }

  /// <summary>
  /// Must be called regularly: each call pumps pending Tachyon callbacks, and the one-time Steam
  /// ticket request waits until Steam reports a login.
  /// </summary>
  public void Update()
  {
    if (mTachyonInitialized)
    {
      Tachyon.RunCallbacks();

      APP = AppMain.gApp;
      if ((APP != null) && (APP.SteamManager != null) && APP.SteamManager.LoggedIntoSteam)
      {
        if (mRequestTachyonRegistration)
        {
          // The listener is added before the request so the response reaches
          // OnEncryptedAppTicketResponse.
          APP.SteamManager.AddTicketListener(this);
          APP.SteamManager.RequestEncryptedAppTicket();
          mRequestTachyonRegistration = false;
        }
      }
    }
  }

  /// <summary>
  /// Removes the ticket listener and shuts the library down only if it was initialized, then drops
  /// two of the callback references.
  /// </summary>
  public void Shutdown()
  {
    if (APP.SteamManager != null)
      APP.SteamManager.RemoveTicketListener(this);

    if (mTachyonInitialized)
      Tachyon.Shutdown();

    mMatchmakingStatusNotification = null;
    mLeaderboardPageResponse = null;
  }

  /// <summary>
  /// Clears only lobby and connection state; mMatchID, mMatchToken and mTachyonPlayers survive, so
  /// hosting and end-of-game reporting are not affected.
  /// </summary>
  public void ResetMatchState()
  {
    mLobbyMembers = new System.Collections.Generic.List<MLobbyMember>();
    mServerIPaddress = string.Empty;
    mServerPort = 0;
    mIsServer = false;
    mServerSteamID = 0;
    mMatchStatus = MatchmakerStatus.None;
  }

  /// <summary>
  /// Resets first, so the status reads None even when it returns false. It then adds the optional
  /// host filter plus type and version filters, so only clients on the same version string are
  /// matched. It returns false at the first failing step.
  /// </summary>
  public bool Request1v1Match(MatchHostType hostType)
  {
    ResetMatchState();

    if (mTachyonAuthenticated == false)
      return false;

    // NONE matches neither case, so no host filter is added.
    switch (hostType)
    {
    case MatchHostType.HOSTED:
      {
        var result = Matchmaking.AddFilter("host", "trusted");
        if (result != TResult.OK)
        {
          Debug.LogError("Unable to add matchmaking filter: host");
          return false;
        }
      }
      break;
    case MatchHostType.HOSTED_DEBUG:
      {
        var result = Matchmaking.AddFilter("host", "trusteddebug");
        if (result != TResult.OK)
        {
          Debug.LogError("Unable to add matchmaking filter: host");
          return false;
        }
      }
      break;
    }

    {
      var filterResult = Matchmaking.AddFilter("type", "1v1");
      if (filterResult != TResult.OK)
      {
        Debug.LogError("Unable to add matchmaking filter: type");
        return false;
      }
    }

    {
      var filterResult = Matchmaking.AddFilter("version", Version.VersionString);
      if (filterResult != TResult.OK)
      {
        Debug.LogError("Unable to add matchmaking filter: version");
        return false;
      }
    }

    {
      // Success only means the request was queued; progress arrives through OnMatchMakerStatus.
      TResult requestResult = Matchmaking.RequestMatch(mGameType, 2, 1);
      if (requestResult != TResult.OK)
      {
        // Sequence of events:  Request match -> NoticationResponse to ask if we're ready for a match
        Debug.LogError("Unable to request a match with error code: " + requestResult.ToString());   
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Local state is reset before the service call, so the status is None even if the cancel has not
  /// yet reached the service.
  /// </summary>
  public void CancelMatchRequest()
  {
    ResetMatchState();
    Matchmaking.CancelMatchRequest();
  }

  /// <summary>
  /// Acts only from MatchForming. The status moves to MatchAccepted even when the call fails, so a
  /// second call does not accept again.
  /// </summary>
  public void AcceptMatch()
  {
    if (mMatchStatus == MatchmakerStatus.MatchForming)
    {
      Debug.Log("Accepting match");
      if (Matchmaking.AcceptMatch() != TResult.OK)
      {
        Debug.Log("Tachyon AcceptMatch: Accept match failed");
      }
      
      mMatchStatus = MatchmakerStatus.MatchAccepted;
    }
  }

  /// <summary>
  /// Host-side: publishes this host's IP and port for the current match, once per match ID; it does
  /// nothing before MatchFound has set an ID.
  /// </summary>
  public void SetMatchConnectionInformation(UInt32 hostIp, UInt16 hostPort)
  {
    if ((mMatchID != Guid.Empty) && (mMatchID != mSetMatchConnectionInfo))
    {
      Debug.Log("I'm the server - Sending connection information to clients");
      if (Matchmaking.SetMatchConnectionInformation(hostIp, hostPort) != TResult.OK)
      {
        Debug.Log("Tachyon SetMatchConnectionInformation: Set match connection information failed");
      }
      mSetMatchConnectionInfo = mMatchID;
    }
  }
  /// <summary>
  /// Same once-per-match guard, but publishes a Steam ID instead of an address.
  /// </summary>
  public void SetMatchConnectionInformation(ulong steamID)
  {
    if ((mMatchID != Guid.Empty) && (mMatchID != mSetMatchConnectionInfo))
    {
      Debug.Log("I'm the server - Sending connection information to clients");
      if (Matchmaking.SetMatchConnectionInformation(steamID) != TResult.OK)
      {
        Debug.Log("Tachyon SetMatchConnectionInformation: Set match connection information failed");
      }
      mSetMatchConnectionInfo = mMatchID;
    }
  }

  // This can only be called once per match after a player either has won or lost
  public void EndOfGameUpdate(bool winner)
  {
    // Returns early if not authenticated or no MatchFound player list is pending, including after
    // results were already sent.
    if ((mTachyonAuthenticated == false) || (mTachyonPlayers == null))
      return;
    
    Debug.Log("Tell Tachyon that we " + (winner ? "won" : "lost"));

    // Each reporting step only logs on failure and the sequence continues, so a partial report may
    // still be transmitted.
    if (MatchReporting.SetToken(mMatchToken) != TResult.OK)
    {
      Debug.Log("Tachyon EndOfGameUpdate: Failed to set Tachyon Token");
    }

    if (MatchReporting.SetStatus(Jalmetro.TachyonNET.MatchStatus.Complete) != TResult.OK)
    {
      Debug.Log("Tachyon EndOfGameUpdate: Failed to set Tachyon match status");
    }

    if (MatchReporting.AddAttributeString("type", "standard") != TResult.OK)
    {
      Debug.Log("Tachyon EndOfGameUpdate: Failed to set Tachyon match attribute");
    }

    // Reports the first two players. Example: winner is true and player 0 has the local Steam ID,
    // so player 0 gets Win (1) and player 1 gets Loss (-1); with winner false the roles swap.
    // Invalid Steam IDs are skipped.
    for (int i = 0; i < 2; ++i)
    {
      var cSteamID = new Steamworks.CSteamID(mTachyonPlayers[i].ProviderId);
      if (cSteamID.IsValid())
      {
        PlayerResult playerResult;
        if (winner)
        {
          if (cSteamID == APP.SteamManager.GetSteamID)
          {
            playerResult = PlayerResult.Win;
          }
          else
          {
            playerResult = PlayerResult.Loss;
          }
        }
        else
        {
          if (cSteamID != APP.SteamManager.GetSteamID)
          {
            playerResult = PlayerResult.Win;
          }
          else
          {
            playerResult = PlayerResult.Loss;
          }
        }

        if (MatchReporting.SetPlayerStatus(mTachyonPlayers[i].PersonaId, PlayerStatus.Complete) != TResult.OK)
        {
          Debug.Log("Failed to set Tachyon player status");
        }

        if (MatchReporting.AddPlayerAttributeInt(mTachyonPlayers[i].PersonaId, mResult, (long)playerResult) != TResult.OK)
        {
          Debug.Log("Failed to set Tachyon player attribute");
        }
      }
    }

    MatchReporting.Transmit();

    // Clearing the list makes any later call for this match return at the guard.
    mTachyonPlayers = null;
  }

  // This can only be called once per match after a player either has won or lost
  public void EndOfHostedGame(string reason)
  {
    Debug.Log("ReportMatchComplete with reason: " + reason);
    // Reports to the server API under the current match ID, so this runs before the ID is cleared
    // below.
    if (Server.ReportMatchComplete(mMatchID, reason) != TResult.OK)
    {
      Debug.Log("ReportMatchComplete failed");
    }
    else
    {
      if (mServerState == ServerStatus.Running)   // If Tachyon is gone, don't revert it back to a valid state
        mServerState = ServerStatus.WaitForAServerNotificationMessage;
    }
    
    // Cleared even when reporting fails, so HostingAMatch turns false and the next match ID can
    // have its connection info sent.
    mMatchID = Guid.Empty;
  }

  /// <summary>
  /// The answer arrives in OnLeaderboardPageResponse, which updates the values GetMyWinLossInfo
  /// returns.
  /// </summary>
  public void RequestMyWinLossInfo()
  {
    if (mTachyonInitialized == true)
    {
      var callback = Leaderboard.GetMyCurrentLeaderboardPage("default", "standard", 0, 1);
      if (callback != TachyonAPICall_t.Invalid)
      {
        mLeaderboardPageResponse.Set(callback);
      }
    }
  }

  /// <summary>
  /// Returns the cached values, which are -1 each until a leaderboard response with SRP data
  /// arrives.
  /// </summary>
  public void GetMyWinLossInfo(out int wins, out int losses)
  {
    wins = mWins;
    losses = mLosses;
  }
  #endregion public methods
    
  #region event method overrides
  /// <summary>
  /// Reads the ticket into a 2048-byte buffer with its actual length in eait. Authentication is
  /// requested only for a non-empty ticket, and the response goes to OnAuthenticateReceived.
  /// </summary>
  public void OnEncryptedAppTicketResponse(Steamworks.EncryptedAppTicketResponse_t result)
  {
    if (result.m_eResult == Steamworks.EResult.k_EResultOK)
    {
      var eapt = new byte[2048];
      uint eait = 0;
      if (APP.SteamManager.GetEncryptedAppTicket(eapt, eapt.Length, out eait))
      {
        if (eait != 0)
        {
          Debug.Log("[Tachyon.NET] Requesting Tachyon Authentication.");
          var callback = Tachyon.SteamAuthenticate((ulong) (APP.SteamManager.GetSteamID), eapt, eait);
          if (callback != TachyonAPICall_t.Invalid)
          {
            mAuthenticateReceived.Set(callback);
          }
        }
      }
    }
    else
    {
      Debug.Log("[Tachyon.NET] Unable to get Steam EAP.");
    }
  }
  #endregion event method overrides

  #region private methods
  /// <summary>
  /// On a failed call or non-OK result nothing changes and authentication stays false. On success
  /// the profile fetch is chained, and its response goes to OnProfileReceived.
  /// </summary>
  private void OnAuthenticateReceived(AuthenticationResponse_t response, bool failure)
  {
    Debug.Log("[Tachyon.NET] Tachyon Authentication received.");
    if (failure)
    {
      return;
    }

    if (response.result == TResult.OK)
    {
      Debug.Log("[Tachyon.NET] Authentication Success.");
      mTachyonAuthenticated = true;
      // Get the player profile (required)
      var callback = Tachyon.GetMyProfile();
      if (callback != TachyonAPICall_t.Invalid)
      {
        mProfileReceived.Set(callback);
      }
    }
  }

  /// <summary>
  /// Only logs whether the email UI is suppressed; failures are ignored.
  /// </summary>
  private void OnProfileReceived(ProfileResponse_t response, bool failure)
  {
    if (failure)
    {
      return;
    }

    if (response.result == TResult.OK)
    {
      if (response.isEmailUISuppressed)
      {
        Debug.Log("[Tachyon.NET] Email UI is suppressed.");
      }
    }
  }

  private void OnAlert(AlertNotification_t param)
  {
    // Formats the alert's title and body text into a single log line.
    string msg = string.Format("[Tachyon.NET] '{0}' - '{1}'", param.title, param.bodytext);
    Debug.Log(msg);
  }

  /// <summary>
  /// Any non-OK notification sets Error. Otherwise the message type chooses the transition: queue
  /// start, forming with possible auto-accept, found with player and match data stored, or ready
  /// with server endpoint and lobby list.
  /// </summary>
  private void OnMatchMakerStatus(Jalmetro.TachyonNET.Matchmaking.StatusNotification_t matchNotification)
  {
    Debug.Log("[Tachyon.NET] Tachyon Match response.");
    if (matchNotification.Result != TResult.OK)
    {
      Debug.Log("OnMatchMakerStatus: Notification result has an error");
      mMatchStatus = MatchmakerStatus.Error;
      return;
    }

    switch (matchNotification.StatusType)
    {
    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.Error:
      Debug.Log("OnMatchMakerStatus: Notification status type is error: " + matchNotification.ErrorMessage);
      // An error arriving after MatchReady does not undo a ready match.
      if (mMatchStatus == MatchmakerStatus.MatchReady)
      {
        Debug.Log("Ignoring the error because I've already received a status message of ready");
      }
      else
      {
        mMatchStatus = MatchmakerStatus.Error;
      }
      break;

    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.QueueUpdate:
      {
        // Only Started and Max change the status; other queue updates leave it as is.
        switch (matchNotification.UpdateData.Status)
        {
        case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus.Canceled:
          break;
        case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus.Ended:
          break;
        case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus.Started:
          mMatchStatus = MatchmakerStatus.Searching;
          break;
        case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus.Restarted:
          break;
        case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus.Unknown:
          break;
        case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus.Max:
          Debug.Log("OnMatchMakerStatus: Invalid match status returned from Tachyon");
          mMatchStatus = MatchmakerStatus.Error;
          break;
        }
      }
      break;

    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.MatchNotification:
      // Set before AcceptMatch, which only acts from MatchForming.
      mMatchStatus = MatchmakerStatus.MatchForming;

      // In the main menu a forming match is accepted automatically, and so it is in a game played
      // while seeking one (HUDListener leaves that game once the match is found). Anywhere else
      // AcceptMatch must be called explicitly.
      if (APP.GameMode == GameModeType.NONE || APP.IsSeekingQuickmatch)
      {
        AcceptMatch();
      }
      break;

    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.MatchFound:
      {
        // Step 1 - Called by server (automatically converted to a client) and all clients
        Debug.Log("Tachyon Match found");
        mIsServer = matchNotification.MatchFoundData.IsHost;
        Debug.Log("Is " + (mIsServer ? "server" : "client"));
        Debug.Log("Player count: " + matchNotification.MatchFoundData.PlayerCount);

        // Copied into a list that BuildLobbyMemberList and EndOfGameUpdate read later.
        mTachyonPlayers = matchNotification.MatchFoundData.Players.ToList();
        {
          int i = 1;
          foreach (var player in mTachyonPlayers)
          {
            Debug.Log("Player #" + i + " Name: " + player.Name);
            i++;
          }
        }

        mMatchToken = matchNotification.MatchFoundData.Token;
        mMatchID = matchNotification.MatchFoundData.MatchId;

        // The token and match ID are kept either way, but with fewer than two players the status
        // is not advanced.
        if (matchNotification.MatchFoundData.PlayerCount < 2)
        {
          Debug.Log("Not enough players in the match.  Not switching to match found state");
        }
        else
        {
          mMatchStatus = MatchmakerStatus.MatchFound;
        }
      }
      break;

    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.MatchReady:
      {
        // Step 2 - Called by clients
        Debug.Log("Tachyon Match Ready");
        mServerIPaddress = matchNotification.MatchReadyData.ServerEndPoint.Address.ToString();
        mServerPort = matchNotification.MatchReadyData.ServerEndPoint.Port;
        mServerSteamID = matchNotification.MatchReadyData.ProviderServerId;   // Only used in steam mode (should be 0 otherwise)
        
        // Must run after the server Steam ID is stored, because it uses it to choose the lobby
        // owner.
        BuildLobbyMemberList();

        // Server already knows their IP address (VM version only)
        if (mIsServer && (mServerIPaddress != "0.0.0.0"))
        {
          FillInServersIPaddress();
        }
      
        // SendLobbyStateMessage calls in LobbyGUI depend on the state being set last (as it becomes valid to call for clients).  Please call near the end of the method
        mMatchStatus = MatchmakerStatus.MatchReady;
      }
      break;
    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.MatchTeamCancel:
      Debug.Log("Tachyon Match Team Cancel");
      break;
    case Jalmetro.TachyonNET.Matchmaking.StatusNotification_t.MessageType.MatchPlayerLeft:
      Debug.Log("Tachyon Match Player Left");
      break;
    }
  }

  /// <summary>
  /// Each player becomes a ready member with the default handicap and its own team number. Example:
  /// two players get teams 0 and 1. A member is owner only if its non-zero provider ID equals the
  /// server's Steam ID.
  /// </summary>
  private void BuildLobbyMemberList()
  {
    mLobbyMembers = new System.Collections.Generic.List<MLobbyMember>();

    // Tachyon sets up and sends the IP address of the server but no one else
    int index = 0;
    foreach (var player in mTachyonPlayers)
    {
      var player2 = new MLobbyMember();
      player2.Name = player.Name;
      player2.PlayerID = new CombinedID(new Steamworks.CSteamID(player.ProviderId));
      player2.IsOwner = ((player.ProviderId != 0) && (player.ProviderId == mServerSteamID));   // mTachyonPlayers[0].ProviderId == 0 is a bug in tachyon (steam mode)
      if (player2.IsOwner == true)
        Debug.Log("Server Player #" + (index + 1) + " Name: " + player2.Name);
      else
        Debug.Log("Client Player #" + (index + 1) + " Name: " + player2.Name);
      player2.Handicap = (sbyte)APP.infos().Globals.DEFAULT_HANDICAP;
      player2.IsReady = true;
      player2.TeamNumber = (sbyte)index;
      ++index;
      mLobbyMembers.Add(player2);
    }

    // A list shorter than two is kept; the problem is only logged.
    if (mLobbyMembers.Count < 2)
    {
      Debug.LogError("Not enough players in the match list");
      return;
    }
  }

  /// <summary>
  /// Replaces the local player's lobby entry, matched by Steam ID, with one that combines the
  /// server's Steam ID, IP and port; it does nothing without a Steam manager.
  /// </summary>
  private void FillInServersIPaddress()
  {
    if (AppMain.gApp.SteamManager != null)
    {
      foreach (var member in mLobbyMembers)
      {
        if (member.ID == AppMain.gApp.SteamManager.GetSteamID)
        {
          member.PlayerID = new CombinedID(mServerSteamID, mServerIPaddress, mServerPort);
          break;
        }
      }
    }
  }

  // This function is called only by the lobby server
  public void FillInClientsAddress(CombinedID playerID)
  {
    if ((IsServer == false) && (mLobbyMembers != null))
      return;

    // The first member whose Steam ID matches gets an ID built from the reported IP address and
    // port only.
    foreach (var member in mLobbyMembers)
    {
      if (member.PlayerID.steamID == playerID.steamID)
      {
        member.PlayerID = new CombinedID(playerID.IPaddress, playerID.port);
        break;
      }
    }
  }

  /// <summary>
  /// Finds the local persona in the returned rankings and copies its SRP wins and losses. A null
  /// SRP leaves the previous values, and failures change nothing.
  /// </summary>
  private void OnLeaderboardPageResponse(LeaderboardPageResponse_t response, bool failure)
  {
    Debug.Log("[Tachyon.NET] Tachyon leader board page response.");
    if (failure || (response.Result != TResult.OK))
    {
      return;
    }

    for (int i = 0; i < response.Rankings.Count; ++i)
    {
      if (response.Rankings[i].PersonaId == Tachyon.GetPersonaId().m_PersonaID)
      {
        if (response.Rankings[i].Data.SRP != null)
        {
          mWins = response.Rankings[i].Data.SRP.Wins;
          mLosses = response.Rankings[i].Data.SRP.Losses;
        }
        break;
      }
    }
  }

  private void OnLeaderboardMatchResultRankingResponse(MatchResultRankingResponse_t response, bool failure)
  {
    // No one calls this
  }

  /// <summary>
  /// Stores the IP and picks a port: the fixed one, or with a VM host the first UDP port in the
  /// response. With no UDP port it returns before the heartbeat period and the registered flag are
  /// set, so heartbeats stay off.
  /// </summary>
  private void OnServerRegisterResponse(RegisterServerResponse_t response, bool failure)
  {
    Debug.Log("[Tachyon.NET] Tachyon server register response.");
    if (failure || (response.Result != TResult.OK))
    {
      Debug.Log("[Tachyon.NET] Tachyon server registration failed.");
      return;
    }

    mStandAloneServersIP = response.IPAddress;
    Debug.Log("[Tachyon.NET] Tachyon server IP: " + mStandAloneServersIP.ToString());
    if (!mVMhost)
    {
      mStandAloneServerPort = 25001;   // Hard coded value - don't change
    }
    else
    {
      bool found = false;
      foreach (var hostPort in response.Ports)
      {
        if (hostPort.Protocol == RegisterServerResponse_t.HostPort_t.ProtocolType.UDP)
        {
          mStandAloneServerPort = hostPort.Port;
          found = true;
          break;
        }
      }
      if (!found)
      {
        Debug.Log("[Tachyon.NET] Unable to find a UDP port for the stand alone server");
        return;
      }
    }
    Debug.Log("[Tachyon.NET] Tachyon server port: " + mStandAloneServerPort.ToString());
    mHeartBeatPeriod = response.HeartbeatPeriod;
    // Starting the timer now makes the first heartbeat go out one full period after registration.
    mTimeLastSentHeartBeat = Time.unscaledTime;
    Debug.Log("[Tachyon.NET] Heart beat rate: " + mHeartBeatPeriod.TotalSeconds);
    mServerRegistered = true;
  }

  /// <summary>
  /// Non-OK notifications are ignored and leave the state unchanged. A match notification hosts the
  /// match with its token and sets Running even if HostMatch fails.
  /// </summary>
  private void OnServerNotification(ServerNotification_t notification)
  {
    Debug.Log("[Tachyon.NET] Tachyon server notification.");
    if (notification.Result != TResult.OK)
    {
      return;
    }

    switch (notification.StatusType)
    {
    case ServerNotification_t.MessageType.Shutdown:
      Debug.Log("[Tachyon.NET] Notification shutdown");
      mServerState = ServerStatus.ShutDown;
      break;
    case ServerNotification_t.MessageType.MatchNotification:
      Debug.Log("[Tachyon.NET] Notification looking for match. Calling HostMatch.");
      if (Matchmaking.HostMatch(notification.MatchData.Token) != TResult.OK)
      {
        Debug.Log("[Tachyon.NET] HostMatch call failed");
      }
      mServerState = ServerStatus.Running;
      break;
    case ServerNotification_t.MessageType.AgentConnectionFailed:
      Debug.Log("[Tachyon.NET] Notification agent connection failed");
      mServerState = ServerStatus.LostCommunications;
      break;
    }
  }

  /// <summary>
  /// Reports results only for the local active player in a Tachyon match, so a win/lose event for
  /// another player sends nothing.
  /// </summary>
  public override void onPlayerWinLoseEvent(OffworldInterfaces.GameEventPlayerWinLose winLoseEvent)
  {
    if (APP.IsTachyonMatch)
    {
      if (winLoseEvent.mePlayer == APP.getActivePlayer())
      {
        EndOfGameUpdate(winLoseEvent.mbHasWon);
      }
    }
  }

  /// <summary>
  /// Registers the app's TachyonManager with the game's event client for Tachyon matches, so
  /// win/lose events reach onPlayerWinLoseEvent.
  /// </summary>
  public void OnGameBegin()
  {
    if (APP.IsTachyonMatch)
    {
      APP.gameClient().gameEventsClient().addGameEventListener(APP.TachyonManager);
    }
  }

  public void OnGameEnd()
  {
  }

  #endregion private methods
}
