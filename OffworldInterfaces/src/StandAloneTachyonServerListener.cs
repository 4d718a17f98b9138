/*
 * Runs a stand-alone match server as a Unity component. Each FixedUpdate reads the Tachyon
 * manager's ServerState to register the server, send heartbeats, and drive a local match state
 * machine in RunServer. That machine moves from waiting for a match, to waiting for players to
 * join, to creating the game server, to playing, and back to waiting, reporting each match end to
 * Tachyon. Any exit request sets mExitServer. ShutDownServer then steps the state back to
 * WaitingForGame over later ticks, and only from there shuts down RakNet, unregisters and quits.
 * OnGUI shows the current states and provides the exit button.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System;

public class StandAloneTachyonServerListener : MonoBehaviour
{
    /// <summary>
    /// The port is reduced modulo this value, so the per-port part of the offset in
    /// CalculateServerOffset has ten steps: 0, 5, … 45.
    /// </summary>
    const int OFFSET_MOD_VALUE_FOR_TIME_OFFSET = 10;

    enum ServerGameState
    {
        WaitingForGame,
        WaitingForEveryoneToJoin,
        StartingUpTheServer,
        PlayingGame,
        WaitingForGameToEndToStartAnother,
        WaitingForGameToEndToExitServer,
    }

    /// <summary>
    /// Local match state. RunServer advances it and ShutDownServer winds it down. It is separate
    /// from the Tachyon ServerState switched on in FixedUpdate.
    /// </summary>
    ServerGameState mServerGameState;
    /// <summary>
    /// Makes CreateRakNetServer create the server only once, and lets ShutdownRakNetServer
    /// disconnect only after a successful creation.
    /// </summary>
    bool mRakNetServerIsSetup;
    AppMain APP;

    /// <summary>
    /// Set when connection information for a found match has been sent, so NewGameStarting does not
    /// resend it on later ticks. It is cleared when the match reaches MatchReady.
    /// </summary>
    bool mSetMatchConnectionInformation;
    /// <summary>
    /// Once true, FixedUpdate calls ShutDownServer every tick instead of the Tachyon status switch.
    /// No code here resets it.
    /// </summary>
    bool mExitServer;

    /// <summary>
    /// When false, NewGameStarting replaces the advertised IP with the local
    /// Network.player.ipAddress, and RakNetManagerP2P.UserInternalIP is set true.
    /// </summary>
    public bool HostOnVM = true;

    void Start()
    {
        Time.timeScale = 1.0f;
        APP = AppMain.gApp;
        APP.GameMode = GameModeType.STAND_ALONE_SERVER;
        mServerGameState = ServerGameState.WaitingForGame;
        mRakNetServerIsSetup = false;
        mSetMatchConnectionInformation = false;
        mExitServer = false;
    }

    public void FixedUpdate()
    {   
        if (APP.NetworkP2P == null)
        {
            return;
        }
        
        // Reapplied on every tick before the Tachyon check, so a change to HostOnVM takes effect
        // on the next tick.
        RakNetManagerP2P.UserInternalIP = !HostOnVM;
        APP.NetworkP2P.AssignP2PObject(APP.RakNetManager);

        if (!APP.TachyonManager.TachyonInitialized)
        {
            return;
        }

        if (mExitServer)
        {
            ShutDownServer();
        }
        else
        {
            switch (APP.TachyonManager.ServerState)
            {
                case TachyonManager.ServerStatus.RegisterServer:
                    // A failed registration sends the server straight onto the exit path.
                    if (!APP.TachyonManager.RegisterStandAloneServer(HostOnVM))
                    {
                        //something happened and we cannot register our server
                        mExitServer = true;
                    }
                    break;

                case TachyonManager.ServerStatus.WaitForAServerNotificationMessage:
                    // Only heartbeats are sent in this status; RunServer and the match state
                    // machine run only in Running or LostCommunications.
                    APP.TachyonManager.SendHeartBeat();
                    break;

                case TachyonManager.ServerStatus.Running:
                    APP.TachyonManager.SendHeartBeat();
                    RunServer();
                    break;

                case TachyonManager.ServerStatus.LostCommunications:
                    //something is not right with tachyon
                    //if we're in the middle of a game, keep going otherwise exit server
                    if (mServerGameState == ServerGameState.WaitingForEveryoneToJoin || 
                         mServerGameState == ServerGameState.StartingUpTheServer || 
                         mServerGameState == ServerGameState.PlayingGame)
                    {
                        RunServer();
                    }
                    else
                    {
                        mExitServer = true;
                    }
                    break;

                case TachyonManager.ServerStatus.ShutDown:
                    //something happened and tachyon says to shutdown the server. game may not be in a valid state so end match
                    if (APP.TachyonManager.HostingAMatch)
                    {
                        APP.TachyonManager.EndOfHostedGame("Match completed prematurely. Agent requested host shutdown");
                    }
                    mExitServer = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Run logic while server is in a valid state
    /// </summary>
    void RunServer()
    {
        //don't do anything until we've actually registered with Tachyon
        if (!APP.TachyonManager.ServerHasBeenRegistered)
        {
            return;
        }

        // Each call makes at most one state transition, so a full match takes several ticks to
        // move from WaitingForGame to PlayingGame.
        switch (mServerGameState)
        {
            case ServerGameState.WaitingForGame:
                if (NewGameStarting())
                {
                    mServerGameState = ServerGameState.WaitingForEveryoneToJoin;
                }
                break;

            case ServerGameState.WaitingForEveryoneToJoin:
                if (AllPlayersHaveJoinedStandAloneServer())
                {
                    Debug.Log("Everyone has joined the server. Starting the game.");

                    // CreateGameServer is called once. StartingUpTheServer then polls gameServer()
                    // for a non-null result before it counts the game as started.
                    APP.CreateGameServer();

                    int timeOffSet = CalculateServerOffset();
                    Debug.Log("Server time offset: " + timeOffSet);
                    APP.gameServer().SetGameTickOffset(timeOffSet);

                    mServerGameState = ServerGameState.StartingUpTheServer;
                }
                else
                {
                    // Clients that have timed out are dropped first, so the count below reflects
                    // them. If nobody is active or pending, the match is reported as ended and the
                    // server waits for a new one.
                    APP.NetworkP2P.ConnectionData.CheckForTimedOutClients(APP.NetworkP2P.GetServerID());
                    if (APP.NetworkP2P.ConnectionData.NumActiveOrPendingPlayers == 0)
                    {
                        Debug.Log("Lost communications to everyone");
                        APP.TachyonManager.EndOfHostedGame("Match completed prematurely. No clients are connected.");
                        mServerGameState = ServerGameState.WaitingForGame;
                    }
                }
                break;

            case ServerGameState.StartingUpTheServer:
                if (APP.gameServer() != null)
                {
                    Debug.Log("Server created, starting game.");
                    mServerGameState = ServerGameState.PlayingGame;
                }
                break;

            case ServerGameState.PlayingGame:
                // A match ends when the game server is gone, reports game over, or has no active
                // players left.
                if (APP.gameServer() == null || APP.gameServer().isGameOver() || APP.NetworkP2P.ConnectionData.NumActivePlayers == 0)
                {
                    if (APP.gameServer() != null)
                    {
                        APP.setExitCurrentGame(true);
                    }

                    // Only a game server that reports game over is recorded as a success. A
                    // missing server, or an empty server whose game is not over, is reported as a
                    // premature end.
                    if (APP.gameServer() != null && APP.gameServer().isGameOver())
                    {
                        APP.TachyonManager.EndOfHostedGame("Match completed successfully.");
                    }
                    else
                    {
                        APP.TachyonManager.EndOfHostedGame("Match completed prematurely. No clients are connected.");
                    }
                    mServerGameState = ServerGameState.WaitingForGame;
                }
                break;

            case ServerGameState.WaitingForGameToEndToStartAnother:
                if (APP.gameServer() == null)
                {
                    mServerGameState = ServerGameState.WaitingForGame;
                }
                break;
        }
    }

    /// <summary>
    /// Builds a tick offset in 0..49 from the current UTC milliseconds, the port and a small random
    /// value. For example, 1237 ms past the second and port 7777 give 1237 % 50 = 37 and 5 × (7777
    /// % 10) = 35. With r1 = 1 the sum is 73, and 73 % 50 = 23.
    /// </summary>
    private int CalculateServerOffset()
    {
        // Milliseconds since the Unix epoch in UTC; only the remainder modulo 50 is used.
        long utcMilliseconds = (long) DateTime.Now.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        long offSetTime = utcMilliseconds % 50;

		int offSetPerPort = 5;
		int offSet = offSetPerPort * (Network.player.port % OFFSET_MOD_VALUE_FOR_TIME_OFFSET);

        // Seeded from the current millisecond. Because offSetPerPort >> 1 is 2, Next returns only
        // 0 or 1.
        System.Random r = new System.Random(DateTime.Now.Millisecond);
        int r1 = r.Next(offSetPerPort >> 1);

        int tickOffset = (int)((offSetTime + offSet + r1) % 50);
        return tickOffset;
    }

    /// <summary>
    /// Returns true both on a fresh creation and when the server already exists; only a failed
    /// creation returns false.
    /// </summary>
    bool CreateRakNetServer()
    {
        if (!mRakNetServerIsSetup)
        {
            if (APP.RakNetManager.CreateServer(APP.TachyonManager.StandAloneServersPort))
            {
                Debug.Log("CreateRakNetServer: RakNet server created");
                mRakNetServerIsSetup = true;
            }
            else
            {
                Debug.Log("CreateRakNetServer: Failed to create RakNet server");
                return false;
            }
        }

        return true;
    }

    void ShutdownRakNetServer()
    {
        if ((mRakNetServerIsSetup) && (APP.RakNetManager != null))
        {
            Debug.Log("Disconnecting RakNet server");
            // Any exception is logged and the flag is still cleared, so later calls do not try to
            // disconnect again.
            try
            {
				APP.RakNetManager.DisconnectServer();
            }
            catch (Exception e)
            {
                Debug.Log("ShutdownRakNetServer: Error shutting down the RakNet server" + e);
            }

            mRakNetServerIsSetup = false;
        }
    }

    /// <summary>
    /// Runs on component destruction, whatever the match state, so RakNet is disconnected and the
    /// server unregistered even without passing through ShutDownServer.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("OnDestroy: shutting things down");
		ShutdownRakNetServer();

        if (APP.TachyonManager != null)
        {
            APP.TachyonManager.UnregisterStandAloneServer();
        }
    }

    /// <summary>
    /// Called on every tick once mExitServer is set, and moves at most one step toward
    /// WaitingForGame. Teardown and quit happen only in that state. From PlayingGame, one tick
    /// requests the game exit and enters WaitingForGameToEndToExitServer. Later ticks wait for
    /// gameServer() to become null, then move to WaitingForGame, and the tick after that quits.
    /// </summary>
    void ShutDownServer()
    {
        switch (mServerGameState)
        {
            case ServerGameState.WaitingForGame:
                ShutdownRakNetServer();
                APP.TachyonManager.UnregisterStandAloneServer();
                Application.Quit();
                break;

            case ServerGameState.WaitingForEveryoneToJoin:
                // Joining clients are told the game is ending before the server abandons the
                // match.
                APP.RakNetManager.BroadcastEndingGameMessageToClients();
                mServerGameState = ServerGameState.WaitingForGame;
                break;

            case ServerGameState.StartingUpTheServer:
                mServerGameState = ServerGameState.WaitingForGame;
                break;

            case ServerGameState.PlayingGame:
                APP.setExitCurrentGame(true);
                mServerGameState = ServerGameState.WaitingForGameToEndToExitServer;
                break;

            case ServerGameState.WaitingForGameToEndToStartAnother:
                if (APP.gameServer() == null)
                {
                    mServerGameState = ServerGameState.WaitingForGame;
                }
                break;

            case ServerGameState.WaitingForGameToEndToExitServer:
                if (APP.gameServer() == null)
                {
                    mServerGameState = ServerGameState.WaitingForGame;
                }
                break;
        }
    }

    /// <summary>
    /// Returns true only on the tick the matchmaker reports MatchReady. MatchFound only sends
    /// connection information, and only on its first tick.
    /// </summary>
    bool NewGameStarting()
    {
        switch (APP.TachyonManager.MatchStatus)
        {
            case TachyonManager.MatchmakerStatus.MatchFound:
                if (!mSetMatchConnectionInformation)
                {
                    // The flag is set before the checks, so a failed check is not retried while
                    // the status stays MatchFound.
                    mSetMatchConnectionInformation = true;
                    if (!APP.TachyonManager.IsServer)
                    {
                        Debug.Log("The server is not designated as the server by the match maker");
                        return false;
                    }

                    if (!CreateRakNetServer())
                    {
                        return false;
                    }

                    if (!HostOnVM)
                    {
                        APP.TachyonManager.StandAloneServersIP = IPAddress.Parse(Network.player.ipAddress);
                    }

                    Debug.Log("Sending match connection information for IP address: " + APP.TachyonManager.StandAloneServersIP + ":" + APP.TachyonManager.StandAloneServersPort);
                    // The IP address bytes are packed into a 32-bit value with BitConverter, in
                    // the machine's byte order, and sent with the port.
                    APP.TachyonManager.SetMatchConnectionInformation((UInt32)BitConverter.ToInt32(APP.TachyonManager.StandAloneServersIP.GetAddressBytes(), 0), (UInt16)APP.TachyonManager.StandAloneServersPort);
                }
                break;

            case TachyonManager.MatchmakerStatus.MatchReady:      
                // The game server is set up before the flag is cleared, so the next MatchFound
                // sends connection information again.
                SetupGameServer();
                mSetMatchConnectionInformation = false;
                return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a quick-match lobby entry sized to the Tachyon lobby member count, with no replay
    /// file. It passes the entry and members to the P2P layer, then resets Tachyon's match state.
    /// </summary>
    void SetupGameServer()
    {
        APP.IsTachyonMatch = true;
        List<MLobbyMember> lobbyMembers = APP.TachyonManager.LobbyMembers;

        MLobbyEntry entry = new MLobbyEntry(lobbyMembers.Count, MLobbyEntry.LobbyDefaultType.QUICK_MATCH);
        entry.WantReplayFile = false;

        APP.NetworkP2P.SetupServer(entry, lobbyMembers, null, null, GameModeType.STAND_ALONE_SERVER);
        APP.TachyonManager.ResetMatchState();
    }

    bool AllPlayersHaveJoinedStandAloneServer()
    {
        // Pending join and leave messages are read first, so the readiness check sees clients that
        // have just arrived.
        APP.RakNetManager.ReadJoiningOrLeavingMessagesFromClients();
        if (APP.NetworkP2P.ConnectionData.IsEveryoneReady())
        {
            APP.RakNetManager.BroadcastRunGameMessageToClients();
            return true;
        }

        // While anyone is not ready, clients are pinged each tick; the run-game message is
        // broadcast only once everyone is ready.
        APP.NetworkP2P.BroadcastPingToClients(true);
        return false;
    }

    public void OnGUI()
    {
        GUIStyle style;
        // Status labels are stacked from y = 20: the title takes 40 pixels and each later line
        // takes 23.
        float y = 20;
        int i;

        GUIStyle titleStyle = new GUIStyle(GUI.skin.label);
        titleStyle.fontSize = 32;
        titleStyle.alignment = TextAnchor.UpperCenter;
        GUI.Label(new Rect(Screen.width / 2 - 150, y, 300, 50), "Stand Alone Server", titleStyle);
        y += 40;

		titleStyle.fontSize = 18;
        GUI.Label(new Rect(Screen.width / 2 - 300, y, 600, 50), ModPath.VersionPlusModOnly, titleStyle);
        y += 23;

        if (Network.player.ipAddress != null)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, y, 600, 50), "Internal IP: " + Network.player.ipAddress + " :" + Network.player.port, titleStyle);
            y += 23;
        }

        if (Network.player.externalIP != null)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, y, 600, 50), "External IP: " + Network.player.externalIP + " :" + APP.TachyonManager.StandAloneServersPort, titleStyle);
            y += 23;
        }

        if (APP.TachyonManager != null)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, y, 600, 50), "Tachyon server state: " + APP.TachyonManager.ServerState, titleStyle);
            y += 23;
        }

        GUI.Label(new Rect(Screen.width / 2 - 300, y, 600, 50), "Game server state: " + mServerGameState, titleStyle);
        y += 23;

        style = new GUIStyle (GUI.skin.label);
        style.fontSize = 22;

        // The state-specific lists and the exit button use GUILayout inside a fixed area. Their
        // placement does not depend on the y used for the labels above.
        GUILayout.BeginArea(new Rect(100, 100, 900, 900));
        
        switch(mServerGameState)
        {
            case ServerGameState.WaitingForGame:
                GUILayout.Label("Waiting for a game...", style);
                break;
            
            case ServerGameState.WaitingForEveryoneToJoin:
                GUILayout.Label("Players that have joined:", style);
                i = 1;
                foreach (string player in APP.NetworkP2P.ConnectionData.ActiveReadyClientNames)
                {                   
                    GUILayout.Label(i + ") " + player);
                    ++i;
                }

                GUILayout.Space(24);

                GUILayout.Label("Waiting on:", style);
                i = 1;
                foreach (string player in APP.NetworkP2P.ConnectionData.ActivePendingClients)
                {
                    GUILayout.Label(i + ") " + player);
                    ++i;
                }
                break;
            
            case ServerGameState.StartingUpTheServer:
                GUILayout.Label("Starting server...", style);
                break;
            
            case ServerGameState.PlayingGame:
                GUILayout.Label("Game in progress...", style);
                GUILayout.Space(24);
                GUILayout.Label("Human players:", style);
                i = 1;
                foreach (string player in APP.NetworkP2P.ConnectionData.ActiveReadyClientNames)
                {
                    GUILayout.Label(i + ") " + player);
                    ++i;
                }
                break;
            
            case ServerGameState.WaitingForGameToEndToStartAnother:
                GUILayout.Label("Waiting for game to die before start another game.", style);
                break;

            case ServerGameState.WaitingForGameToEndToExitServer:
                GUILayout.Label("Waiting for game to die before exiting server.", style);
                break;
        }
        GUILayout.Space(24);

        // The button only sets the flag. The staged shutdown runs from FixedUpdate on later ticks.
        if (GUILayout.Button("Exit Stand Alone Server", GUILayout.Width(200), GUILayout.Height(30)))
        {
            mExitServer = true;
        }

        GUILayout.EndArea();
    }
}
