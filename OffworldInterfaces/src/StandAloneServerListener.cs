/*
 * Runs the same stand-alone server state machine as the RakNet listener, but reads start messages
 * and joins through the Steam manager, and can either quit or go back to the main menu.
 * FixedUpdate does nothing until the Steam manager exists, has initialized and is logged in,
 * retrying initialization on a two-second timer. NewGameStarting hands the first StartGame message
 * to ProcessStartGameMessage, which sets up the P2P server from it. OnGUI shows the state and
 * player names and sets exitServer, which FixedUpdate handles at its next step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class StandAloneServerListener : MonoBehaviour
{
	enum ServerState
	{
		WaitingForGame,
		WaitingForEveryoneToJoin,
		StartingUpTheServer,
		PlayingGame,
		WaitingForGameToEndToStartAnother,
		WaitingForGameToEndToExitServer,
	}

	ServerState serverState;
	bool exitServer;
	/// <summary>
	/// Button text chosen in Start to match what exiting will do.
	/// </summary>
	string exitWhere;
	bool runningAsStandAloneApp;

	AppMain APP;

	/// <summary>
	/// Unscaled time of the last Steam initialization attempt, used to space retries.
	/// </summary>
	float mTime = 0.0f;
	
	// Use this for initialization
	void Start()
	{
		Time.timeScale = 1.0f;
		APP = AppMain.gApp;
		APP.GameMode = GameModeType.STAND_ALONE_SERVER;
		serverState = ServerState.WaitingForGame;
		exitServer = false;

		mTime = Time.unscaledTime;

		// A build holding only this scene runs as its own app and quits on exit; otherwise exiting
		// loads the start menu.
		if (Application.levelCount == 1)
		{
			exitWhere = "Exit Stand Alone Server";
			runningAsStandAloneApp = true;
		}
		else
		{
			exitWhere = "Return to main menu";
			runningAsStandAloneApp = false;
		}
	}

	public void FixedUpdate()
	{
		if (APP.SteamManager == null)
		{
			// not using STEAM not critical for the WebPlayer
			// result will be there is no ability to join games other than the local lobby
			return;
		}

		if (!APP.SteamManager.Initialized())
		{
			// Unscaled time keeps the timer running whatever the time scale; an attempt at 10.0 s
			// allows the next only after 12.0 s.
			if (Time.unscaledTime - mTime > 2.0f)
			{
				// keep trying to to initialize STEAM on a timer until it is correctly setup
	            APP.SteamManager.InitializeSteam();
				mTime = Time.unscaledTime;
			}
			return;
		}

		if (!APP.SteamManager.LoggedIntoSteam)
		{
			// wait until we are logged in to save frame time
			return;
		}

		switch (serverState)
		{
		case ServerState.WaitingForGame:
			if (exitServer) 
			{
				if (runningAsStandAloneApp)
				{
					Application.Quit ();
				}
				else
				{
					APP.GameMode = GameModeType.NONE;
	                MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.Start);
				}
			}
			else
			{
				if (NewGameStarting ()) 
				{
					serverState = ServerState.WaitingForEveryoneToJoin;
				}
			}
			break;

		case ServerState.WaitingForEveryoneToJoin:
			// Unlike the RakNet listener, the state is not changed here, so this branch runs again
			// on each later step while exitServer stays set.
			if (exitServer) 
			{
				APP.GameMode = GameModeType.NONE;
				APP.SteamManager.LeaveJoiningGame();
			}
			else
			{
				if (APP.SteamManager.AllPlayersHaveJoinedStandAloneServer ()) 
				{
					// Net effect is StartingUpTheServer, which moves to PlayingGame once the game
					// server object exists.
					serverState = ServerState.PlayingGame;
					Debug.Log ("Everyone has joined the server. Starting the game.");
					APP.CreateGameServer ();
					serverState = ServerState.StartingUpTheServer;
				} 
				else 
				{
					// Timed-out clients are dropped first, so an empty lobby falls back to waiting
					// for a new start message.
					APP.NetworkP2P.ConnectionData.CheckForTimedOutClients (APP.NetworkP2P.GetServerID ());
					if (APP.NetworkP2P.ConnectionData.NumActivePlayers == 0) 
					{
						serverState = ServerState.WaitingForGame;
						Debug.Log ("Lost communications to everyone");
					}
				}
			}
			break;

		case ServerState.StartingUpTheServer:
			if (APP.gameServer () != null) 
			{
				serverState = ServerState.PlayingGame;
			}
			break;
		
		case ServerState.PlayingGame:
			if (exitServer) 
			{
				APP.setExitCurrentGame (true);
				serverState = ServerState.WaitingForGameToEndToExitServer;
			} 
			else 
			{
				// A missing server, a finished game or no active players ends the round; exit is
				// requested only if a server object exists.
				if (APP.gameServer () == null || APP.gameServer ().isGameOver () || APP.NetworkP2P.ConnectionData.NumActivePlayers == 0) 
				{
					if (APP.gameServer () != null) 
					{
						APP.setExitCurrentGame (true);
					}
					serverState = ServerState.WaitingForGameToEndToStartAnother;
				}
			}
			break;

		case ServerState.WaitingForGameToEndToStartAnother:
			if (APP.gameServer () == null) 
			{
				// Leftover messages are cleared before waiting again, so stale traffic from the
				// last game is not read as a new start request.
				APP.SteamManager.ClearMessagesBuffer();
				serverState = ServerState.WaitingForGame;
			}
			break;

		case ServerState.WaitingForGameToEndToExitServer:
			if (APP.gameServer() == null) 
			{
				if (runningAsStandAloneApp)
				{
					Application.Quit ();
				}
				else
				{
					// When returning to the menu the buffer is cleared and the game mode reset,
					// leaving no stand-alone state behind.
					APP.SteamManager.ClearMessagesBuffer();
					APP.GameMode = GameModeType.NONE;
	                MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.Start);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns true on the first StartGame message the Steam manager yields, false once none
	/// remain.
	/// </summary>
	bool NewGameStarting()
	{
		byte[] message;
		CombinedID fromWho;
		while ((message = AppMain.gApp.SteamManager.ReadGameStartMessages(out fromWho)) != null)
		{
			if (message != null)
			{
				ProcessStartGameMessage(message, fromWho);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same layout as the RakNet version: type byte, lobby, member count and members, board-area
	/// count and pairs of signed bytes. Server setup happens only after a full read, so a bad type
	/// or read exception changes nothing.
	/// </summary>
	void ProcessStartGameMessage(byte[] message, CombinedID fromWho)
	{
		MLobbyEntry lobby = new MLobbyEntry ();
		List<MLobbyMember> members = new List<MLobbyMember>();
		// Info about board passed as lists
		List<sbyte> boardSizes = new List<sbyte>();
		List<sbyte> humanSpots = new List<sbyte> ();

		try 
		{
			using (MemoryStream aStream = new MemoryStream (message))
			{
				using (BinaryReader reader = new BinaryReader (aStream))
				{
					byte type = reader.ReadByte ();
					if (type != (byte)MessageType.StartGame)
					{
						Debug.Log("ProcessStartGameMessage: Recevied invalid message type: " + type);
						return;
					}

					lobby.Serialize (reader);
					lobby.WantReplayFile = false; // WantReplayFile is not currently serialized

					byte numMembers = reader.ReadByte();
					for (int i = 0; i < numMembers; ++i)
					{
						MLobbyMember member = new MLobbyMember();
						member.Serialize(reader);
						members.Add(member);
					}

					byte numBoardAreas = reader.ReadByte();
					for (int i = 0; i < numBoardAreas; ++i)
					{
						SByte aBoardSize = reader.ReadSByte ();
						boardSizes.Add (aBoardSize);

						sbyte wallSquares = reader.ReadSByte ();
						humanSpots.Add (wallSquares);
					}
				}
			}

			APP.NetworkP2P.SetupServer (lobby, members, boardSizes, humanSpots, GameModeType.NONE);
			// The sender is marked as joined, so only the other clients remain listed as pending.
			APP.NetworkP2P.ConnectionData.SetClientNotPending (fromWho);
		} 
		catch
		{
			Debug.LogError(" ProcessStartGameMessage: Recevied invalid game start message");
		}
	}

	public void OnGUI()
	{
		// Current stand alone info
		var titleStyle = new GUIStyle(GUI.skin.label);
		titleStyle.fontSize = 32;
		titleStyle.alignment = TextAnchor.UpperCenter;
		GUI.Label(new Rect(Screen.width / 2 - 150, 20, 300, 50), "Stand Alone Server", titleStyle);

		var moveableInfoStyle = new GUIStyle(GUI.skin.label);
		moveableInfoStyle.fontSize = 22;
		GUILayout.BeginArea(new Rect(100, 100, 900, 900));

		switch (serverState)
		{
		case ServerState.WaitingForGame:
			GUILayout.Label("Waiting for a game...", moveableInfoStyle);
			break;
			
		case ServerState.WaitingForEveryoneToJoin:
			GUILayout.Label("Players that have joined:", moveableInfoStyle);
			int i = 1;
			foreach (string p in APP.NetworkP2P.ConnectionData.ActiveReadyClientNames) 
			{
				GUILayout.Label(i.ToString() + ") " + p);
				++i;
			}

			GUILayout.Space(24);

			GUILayout.Label("Waiting on:", moveableInfoStyle);
			i = 1;
			foreach (string p in APP.NetworkP2P.ConnectionData.ActivePendingClients) 
			{
				GUILayout.Label(i.ToString() + ") " + p);
				++i;
			}
			break;
		case ServerState.StartingUpTheServer:
			GUILayout.Label("Starting server...", moveableInfoStyle);
			break;
			
		case ServerState.PlayingGame:
			GUILayout.Label("Game in progress...", moveableInfoStyle);

			GUILayout.Space(24);
			
			GUILayout.Label ("Human players:", moveableInfoStyle);
			i = 1;
			foreach (string p in APP.NetworkP2P.ConnectionData.ActiveReadyClientNames) 
			{
				GUILayout.Label(i.ToString() + ") " + p);
				++i;
			}
			break;
		
		case ServerState.WaitingForGameToEndToStartAnother:
			GUILayout.Label("Waiting for game to die before waiting for another game to start.", moveableInfoStyle);
			break;

		case ServerState.WaitingForGameToEndToExitServer:
			GUILayout.Label("Waiting for game to die before exiting server.", moveableInfoStyle);
			break;
		}

		GUILayout.Space(24);

		// The button's label is the exitWhere text chosen in Start; clicking it only sets the flag
		// that FixedUpdate handles.
		if (GUILayout.Button (exitWhere, GUILayout.Width (200), GUILayout.Height (30)))
		{
			exitServer = true;
		}

		GUILayout.EndArea();
	}
}
