/*
 * Wraps one P2PObject transport and forwards most calls to it unchanged, so AssignP2PObject must
 * run before any of them because each one uses the stored object. The three read loops are the
 * exception. Each drains the transport's queue, skips empty packets and dispatches on the first
 * byte. The lobby read only updates per-client records. The in-game reads swallow housekeeping
 * messages and return the first gameplay message, leaving the rest queued for the next call.
 * Per-client state (last-data time, pending, active, handicap) lives in the MConnectionData
 * instance, which SetupServer fills from the lobby before the host announces the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class MNetworkP2P {
	/// <summary>
	/// Created by the constructor and replaceable through ConnectionData; the in-game reads look
	/// senders up here by their CombinedID.
	/// </summary>
	private MConnectionData mConnectionData;
	/// <summary>
	/// Transport that does the actual sending and receiving; null until AssignP2PObject is called.
	/// </summary>
	private P2PObject P2Pobject;

	
	
	
	public MNetworkP2P()
	{
		this.mConnectionData = new MConnectionData();
	}
	
	public MConnectionData ConnectionData
	{
		get	{ return mConnectionData; }
		set	{ mConnectionData = value; }
	}
	
	public void AssignP2PObject( P2PObject p2pobject )
	{
		P2Pobject = p2pobject;
	}

	/// <summary>
	/// Reference comparison: true only when the assigned transport is the very instance the app
	/// holds as its RakNet manager.
	/// </summary>
	public bool UsingRakNet()
	{
		return P2Pobject == AppMain.gApp.RakNetManager;
	}
	
	public CombinedID GetMyID()
	{
		return P2Pobject.GetMyID();
	}
	
	public string GetMyName()
	{
		return P2Pobject.GetMyName();
	}
	
	public void SetServer( CombinedID newServerID )
	{
		P2Pobject.SetServer(newServerID);
	}
	
	public bool IsServerID( CombinedID id )
	{
		return P2Pobject.IsServerID(id);
	}
	
	public CombinedID GetServerID()
	{
		return P2Pobject.GetServerID();
	}
	
	public bool PlayingBackReplayFile()
	{
		return P2Pobject.PlayingBackReplayFile();
	}
	
	//Use to read messages during the lobby phase to see if clients are connected
	public void ReadMessagesFromClients()
	{
		byte[] data;
		CombinedID id;
		// One call empties the queue. Messages from senders with no client record are discarded.
		// The last-data time is stamped before the type is checked, so even an unknown type counts
		// as a sign of life.
		while( P2Pobject.ReadMessage( out data, out id) )
		{
			if(data == null || data.Length == 0)
			{
				continue;
			}
			ClientConnectionData connectionData = AppMain.gApp.NetworkP2P.ConnectionData.FindClientConnectionData(id);
			if(connectionData != null)
			{
				connectionData.tickCountLastData = Time.unscaledTime;
				switch(data[0])
				{
				    //Client is joining the game
				case (byte)ClientGameMessages.ClientMesageList.JoiningGame:
					// A join message is two bytes, type then handicap, and the second byte is cast
					// to sbyte, so 255 becomes handicap -1; a one-byte join is logged and ignored,
					// leaving the client pending.
					if(data.Length < 2)
					{
						Debug.Log("ReadMessagesFromClients: Received incomplete join message from client");
						break;
					}
					connectionData.pending = false;
					connectionData.handicap = (sbyte)data[1];
					break;
				    //Client letting us know that it has left
				case (byte)ClientGameMessages.ClientMesageList.LeavingGame:
					// Only marks the record inactive; unlike the in-game read, no concede is
					// issued here.
					connectionData.active = false;
					break;
				    //Unkonw message
				default:
					Debug.Log("ReadMessagesFromClients: Received invalid message type from client: " + data[0] );
					break;
				}
			}
			
		}
	}
	
	//Read messages from the clients while the game is running
	public byte[] ReadGameMessageFromClients()
	{
		// Null is returned both when the transport is not initialized and when the queue empties
		// without a message worth passing up.
		if(P2Pobject.Initialized() == false)
		{
			return null;
		}
		
		byte[] data;
		CombinedID id;
		while( P2Pobject.ReadMessage( out data, out id ) )
		{
			if(data == null || data.Length == 0)
			{
				continue;
			}
			ClientConnectionData connectionData = mConnectionData.FindClientConnectionData(id);
			// Records already marked inactive are skipped, so anything a client sends after
			// leaving is dropped without touching its timestamp.
			if(connectionData != null && connectionData.active)
			{
				connectionData.tickCountLastData = Time.unscaledTime;
				switch(data[0])
				{
				case (byte)(ClientGameMessages.ClientMesageList.JoiningGame):
					if(data.Length < 2)
					{
						Debug.Log(" ReadGameMessageFromClients: Received incomplete join message from client");
						break;
					}
					connectionData.pending = false;
					connectionData.handicap = (sbyte)data[1];
					break;
				// Ping replies, like join messages, are consumed here and the loop keeps reading.
				case (byte)(ClientGameMessages.ClientMesageList.Ping):
					//Response message					
					connectionData.pending = false;
					break;
				case (byte)(ClientGameMessages.ClientMesageList.LeavingGame):
					
					connectionData.active = false;
					// A leave concedes for the player only when a game server exists and the
					// sender's slot has a real handicap; observers and NONE slots leave without
					// conceding. The client index is cast straight to PlayerType, so slot order
					// must match player order.
					if(AppMain.gApp.gameServer() != null)
					{
						//if an observer/replay-watcher dies, we dont want this to count as an action that can concede later on
						int playerIdx = mConnectionData.FindClientsIndex(id);
						if (playerIdx != -1)
						{
							OffworldInterfaces.HandicapType playerType = mConnectionData.GetPlayersHandicap(playerIdx);
							if ((playerType != OffworldInterfaces.HandicapType.OBSERVER) && (playerType != OffworldInterfaces.HandicapType.NONE)) 
							{
								AppMain.gApp.gameServer().playerServer((OffworldInterfaces.PlayerType)playerIdx).makeConcede();
							}
						}
					}
					// The leave message is still returned so the caller can react to it too.
					return data;
				case (byte)(ClientGameMessages.ClientMesageList.Action):
					return data;
				// These types, including the server update values, pass upward undecoded for the
				// caller to handle.
				case (byte)(ServerGameMessages.ServerMessageList.Update):
				case (byte)(ServerGameMessages.ServerMessageList.CompressedUpdate):
				case (byte)ClientGameMessages.ClientMesageList.ChatMsg:
					return data;
				case (byte)ClientGameMessages.ClientMesageList.StartGame:
					return data;
				default:
					Debug.Log(" ReadGameMessageFromClients: Received invalid message type from client: " + data[0] );
					break;
				}
			}
			
		}
		return null;
	}
	
	public byte[] ReadGameMessageFromServer()
	{
		// Replay playback takes priority and is read even when the network transport is not
		// initialized.
		if(P2Pobject.PlayingBackReplayFile())
		{
			return P2Pobject.ReadPlayback();
		}
		
		if(P2Pobject.Initialized() == false)
		{
			return null;
		}
		byte[] data;
		CombinedID id;
		while( P2Pobject.ReadMessage( out data, out id ) )
		{
			if(data == null || data.Length == 0)
			{
				continue;
			}
			if(P2Pobject.IsServerID(id))
			{
				// Every packet from the server, pings included, refreshes the server's liveness
				// before its type is examined.
				ReceivedMessageFromServer();
				switch(data[0])
				{
				// Start, run and ping messages carry nothing for the caller and are swallowed.
				case (byte)ServerGameMessages.ServerMessageList.GameStarting:
				case (byte)ServerGameMessages.ServerMessageList.RunGame:
					break;
				case (byte)ServerGameMessages.ServerMessageList.Ping:
					break;
				case (byte)ServerGameMessages.ServerMessageList.EndGame:					
					// The end-of-game flag is set unless this machine runs a game client whose
					// player is already out; the message is returned either way.
					if(AppMain.gApp.gameClient() == null || !AppMain.gApp.gameOverForPlayer())
					{
						Debug.Log("Server has sent the end game message");
						P2Pobject.SetServerEndedTheGame(true);
					}
					return data;
				case (byte)ServerGameMessages.ServerMessageList.Update:
				case (byte)ServerGameMessages.ServerMessageList.CompressedUpdate:
				case (byte)ClientGameMessages.ClientMesageList.ChatMsg:
					return data;			
				case (byte)ServerGameMessages.ServerMessageList.YourTheNewServer:
				case (byte)ServerGameMessages.ServerMessageList.YourNewServerIs:
					return data;
				default:
					Debug.Log("ReadGameMessageFromServer: Received invalid message type from server while in the game: " + data[0] );
					break;
				}			
			}
			else
			if(mConnectionData.FindClientsIndex(id) != -1)
			{
				switch(data[0])
				{
				case (byte)(ClientGameMessages.ClientMesageList.ChatMsg):
					return data;
				}
			}
		}
		return null;
	}
	
	public void WriteToReplayFile(byte[] data)
	{
		P2Pobject.WriteToReplayFile(data);
	}
	
	
	public void SendServerMessage( byte[] msg, Steamworks.EP2PSend type )
	{
		P2Pobject.SendServerMessage(msg, type);
	}
	
	public void BoardcastUpdateToClients(byte[] msg)
    {
        //Every update frame we send a compressed message to the client
		byte[] compressedData = null;
		// CompressMessage fills compressedData by reference; on success its first byte is
		// overwritten with the CompressedUpdate type so receivers know to decompress it. The
		// result goes out reliably, with false for the send-to-pending argument.
		if(RLE.CompressMessage(msg, ref compressedData))
        {
            compressedData[0] = (byte)(ServerGameMessages.ServerMessageList.CompressedUpdate);
		}

		P2Pobject.BroadcastMessageToClients(compressedData, false, Steamworks.EP2PSend.k_EP2PSendReliable);
	}
	
	public void BroadcastPingToClients(bool SendToPendningClients)
    {
		// Pings go unreliable and unbuffered, and the caller decides whether pending clients
		// receive them too.
		P2Pobject.BroadcastMessageToClients(ServerGameMessages.serverPingMSg,
			                                SendToPendningClients,
			                                Steamworks.EP2PSend.k_EP2PSendUnreliableNoDelay);
	}
	
	public void BroadcastGameStaringMessageToClients()
    {
		P2Pobject.BroadcastGameStaringMessageToClients();
	}

	public void BroadcastMessageToEveryone(byte[] msg, bool sendToPendingClients, Steamworks.EP2PSend type )
	{
		P2Pobject.BroadcastMessageToEveryone(msg, sendToPendingClients, type);
	}
	
	
	public void BroadcastMessageToClients(byte[] msg, bool sendToPendingClients, Steamworks.EP2PSend type )
	{
		P2Pobject.BroadcastMessageToClients(msg, sendToPendingClients, type);
	}
	
	public void ReceivedMessageFromServer()
	{
		P2Pobject.ReceivedMessageFromServer();
	}
	
	public void KeepClientAlive()
	{
		P2Pobject.KeepClientAlive();			
	}
	
	public bool IsServerDead()
	{
		return P2Pobject.IsServerDead();
	}
	
	public void SetMeAsServer()
	{
		P2Pobject.SetMeAsServer();
	}
	
	public bool NoServerSetup()
	{	
		return P2Pobject.NoServerSetup();
	}
	
	public bool IsServer()
	{
		return P2Pobject.IsPlayerServer();
	}
	
	public MLobbyEntry GetLobbySettings()
	{
		return P2Pobject.GetLobbySettings();
	}
	
	public MLobbyMember GetLobbyMemberSettings()
	{
		return P2Pobject.GetLobbyMemberSettings();
	}
		
	public void SetupServer( MLobbyEntry fromLobbySettings, List<MLobbyMember> lobbyMembers, List<sbyte> AIplayersTeam, List<sbyte> AIplayersHandicap, GameModeType gameMode)
	{
		// NONE keeps the current game mode.
		if (gameMode != GameModeType.NONE)
			AppMain.gApp.GameMode = gameMode;
		// The order is fixed: copy the lobby values into the host's own settings, mark this
		// machine as server, build the per-client records from the lobby lists, and only then
		// broadcast the game-starting message.
		GetLobbySettings().CopyValues(fromLobbySettings);
		P2Pobject.SetMeAsServer();
		mConnectionData.FillInConnectionDataFromLobby(fromLobbySettings, lobbyMembers, AIplayersTeam, AIplayersHandicap);
		P2Pobject.BroadcastGameStaringMessageToClients();
	}
	
	public void LeaveGame()
	{
		P2Pobject.LeaveGame();
	}
	
	public CombinedID GetStandAloneServerID()
	{
		return P2Pobject.GetStandAloneServerID();
	}
	
	public bool GameReadyToStart()
	{
		return P2Pobject.GameReadyToStart();		
	}
	
	public bool LostConnect()
	{
		return P2Pobject.LostConnect();
	}
	
	public void LeaveJoiningGame()
	{
		P2Pobject.LeaveJoiningGame();
	}
}
