/*
 * Runs a stand-alone game server over RakNet as a Unity component whose state machine advances
 * once per physics step. FixedUpdate waits until the shared AppMain has a NetworkP2P object,
 * creates the RakNet server on serverPort, and only then runs the states in order: wait for a
 * start message, wait for players, start the game server, play, then tear down. NewGameStarting
 * pulls queued messages through ReadGameStartMessages and decodes the first StartGame one with
 * ProcessStartGameMessage into the connection data that AllPlayersHaveJoinedStandAloneServer later
 * checks. OnGUI displays the state and player names, and its button only sets exitServer, which
 * FixedUpdate acts on at its next step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class StandAloneRNServerListener : MonoBehaviour
{
	/// <summary>
	/// Although PlayingGame is assigned when everyone has joined, the same step overwrites it with
	/// StartingUpTheServer, so PlayingGame is only entered once the game server object exists.
	/// </summary>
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
	/// Cleared after the server is disconnected, so the top of FixedUpdate creates a fresh RakNet
	/// server before the next game.
	/// </summary>
	bool RakNetServerIsSetup;

	int serverPort = 25001;

	AppMain APP;
	
	// Use this for initialization
	void Start()
	{
		// FixedUpdate, which drives everything here, is not called by Unity while the time scale
		// is zero.
		Time.timeScale = 1.0f;
		APP = AppMain.gApp;
		APP.GameMode = GameModeType.STAND_ALONE_SERVER;
		serverState = ServerState.WaitingForGame;

		RakNetServerIsSetup = false;
		exitServer = false;
	}

	public void FixedUpdate()
	{
		if (APP.NetworkP2P == null)
		{
			return;
		}

		// Reassigned on every step, before any RakNet call below uses it.
		APP.NetworkP2P.AssignP2PObject (APP.RakNetManager);

		if (!RakNetServerIsSetup) 
		{
			// On failure this step returns before the switch and the creation is retried at the
			// next physics step, so no state advances until a server exists.
			if (APP.RakNetManager.CreateServer (serverPort)) 
			{
				Debug.Log ("RakNet server created");
				RakNetServerIsSetup = true;
			} else 
			{
				return;
			}
		}

		switch (serverState)
		{
		case ServerState.WaitingForGame:
			if (exitServer) 
			{
				if (RakNetServerIsSetup) 
				{
					APP.RakNetManager.DisconnectClients();
					RakNetServerIsSetup = false;
				}
				Application.Quit ();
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
			// Going back to WaitingForGame with exitServer still set means the next step takes the
			// quit branch there.
			if (exitServer) 
			{
				APP.GameMode = GameModeType.NONE;
				APP.RakNetManager.LeaveGame();
				serverState = ServerState.WaitingForGame;
			}
			else
			{
				if (AllPlayersHaveJoinedStandAloneServer ()) 
				{
					// Net effect of these assignments is StartingUpTheServer, which waits for
					// CreateGameServer's result to become non-null.
					serverState = ServerState.PlayingGame;
					Debug.Log ("Everyone has joined the server. Starting the game.");
					APP.CreateGameServer ();
					serverState = ServerState.StartingUpTheServer;
				} 
				else 
				{
					// Clients that time out are dropped first, so a lobby everyone has left falls
					// back to waiting for a new start message.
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
				// A missing server, a finished game or zero active players all end the round; exit
				// is only requested when a server object exists to receive it.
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
				APP.RakNetManager.DisconnectServer();
				RakNetServerIsSetup = false;
				serverState = ServerState.WaitingForGame;
			}
			break;

		case ServerState.WaitingForGameToEndToExitServer:
			if (APP.gameServer() == null) 
			{
				Application.Quit ();
			}
			break;
		}
	}

	/// <summary>
	/// Returns true on the first StartGame message, leaving any later queued messages for the next
	/// call; false once the queue is empty.
	/// </summary>
	bool NewGameStarting()
	{
		byte[] message;
		CombinedID fromWho;
		while ((message = ReadGameStartMessages(out fromWho)) != null)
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
	/// Reads until a StartGame message turns up; every other known lobby type, and any unknown type
	/// after logging, is discarded and the loop moves to the next message. When the queue runs dry,
	/// fromWho is set to an invalid ID and null is returned.
	/// </summary>
	byte[] ReadGameStartMessages(out CombinedID fromWho)
	{
		byte[] message;
		while (APP.RakNetManager.ReadMessage(out message, out fromWho))
		{
			switch (message[0])
			{
			case (byte)MessageType.StartGame:
				Debug.Log(" Got start game message");
				return message;

				// All these messages could be recevied by the server if a late game start or rejoin message was recevied by server
			case (byte)MessageType.PendingJoinLobbyReady:
			case (byte)MessageType.WaitingOnClientsForStart:
			case (byte)MessageType.LoadingGame:
			case (byte)MessageType.RejoinGameInProgress:
			case (byte)MessageType.ChangingOptions:
				// Just ignore
				break;

			default:
				Debug.LogError(" ReadGameStartMessages: Recevied invalid message type from client: " + message[0]);
				break;
			}
		}
		fromWho = CombinedID.CreateInvalidID ();
		return null;
	}

	/// <summary>
	/// Expected layout: type byte, lobby entry, member count byte (0 to 255) and that many members,
	/// board-area count byte, then one pair of signed bytes per area. Nothing is applied until the
	/// whole message is read, so a wrong type or a read exception leaves the lobby settings and
	/// connection data untouched.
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

			APP.NetworkP2P.GetLobbySettings().CopyValues (lobby); 
			APP.NetworkP2P.ConnectionData.FillInConnectionDataFromLobby (lobby, members, boardSizes, humanSpots) ;
			// The sender is marked as joined, so the waiting list shows only the other clients.
			APP.NetworkP2P.ConnectionData.SetClientNotPending (fromWho);
		} 
		catch
		{
			Debug.LogError(" ProcessStartGameMessage: Recevied invalid game start message");
		}
	}

	/// <summary>
	/// Join and leave messages are read first so IsEveryoneReady sees the latest membership; when
	/// ready, the run-game message goes out, otherwise clients are pinged to keep their connections
	/// from timing out.
	/// </summary>
	bool AllPlayersHaveJoinedStandAloneServer()
	{
		APP.RakNetManager.ReadJoiningOrLeavingMessagesFromClients ();

		// See if clients have joined
		if (APP.NetworkP2P.ConnectionData.IsEveryoneReady ()) 
		{
			// Everyone has joined
			APP.RakNetManager.BroadcastRunGameMessageToClients ();
			return true;
		}

		APP.NetworkP2P.BroadcastPingToClients (true);

		return false;
	}

	/// <summary>
	/// Rebuilt on every IMGUI event; the title is centred by offsetting half its 300-pixel width,
	/// e.g. a 1920-wide screen puts it at x = 810.
	/// </summary>
	public void OnGUI()
	{
		// Current stand alone info
		var titleStyle = new GUIStyle(GUI.skin.label);
		titleStyle.fontSize = 32;
		titleStyle.alignment = TextAnchor.UpperCenter;
		GUI.Label(new Rect(Screen.width / 2 - 150, 20, 300, 50), "Stand Alone Server", titleStyle);

		titleStyle.fontSize = 18;
		GUI.Label(new Rect(Screen.width / 2 - 180, 60, 360, 50), "Internal IP: " + Network.player.ipAddress + " :" + Network.player.port, titleStyle);
		GUI.Label(new Rect(Screen.width / 2 - 180, 83, 360, 50), "External IP: " + Network.player.externalIP + " :" + Network.player.externalPort, titleStyle);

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
			// Declared in this switch section but in scope for the later ones, which is why
			// PlayingGame reassigns it without declaring it.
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

		if (GUILayout.Button ("Exit Stand Alone Server", GUILayout.Width (200), GUILayout.Height (30)))
		{
			// Only raises the flag; the actual disconnect, exit-game request or quit happens in
			// FixedUpdate according to the current state.
			exitServer = true;
		}

		GUILayout.EndArea();
	}
}
