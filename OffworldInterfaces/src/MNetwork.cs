/*
 * Carries game traffic between server and clients as binary messages whose first byte is a
 * MessageType. On the server, writeDirtyGame packs every dirty piece of game state into one
 * UPDATE_MESSAGE as a run of short DirtyType tags, each followed by its payload, and clears the
 * dirty flags as it goes. SendUpdateToTheClients then appends the -1 terminator, applies the
 * message locally unless this is a stand-alone server, and broadcasts it. On clients,
 * ReadGameMessages drains the incoming queue, and ProcessUpdateMessage applies each block in the
 * order it was written, creating the game client and per-ID objects the first time they appear.
 * Actions go from clients to the server's handleAction, and chat is broadcast to every peer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;
using Steamworks;

public class MNetwork
{
	public MNetwork() {}

	#region Read Direct Messages
	/// <summary>
	/// The role is chosen by whether a game server exists here. Each loop reads until the P2P layer
	/// returns null, so one call handles every message queued so far.
	/// </summary>
	public static void ReadGameMessages() 
	{
		if(AppMain.gApp.gameServer() != null) // Reading message on the server
		{
	        byte[] message;
	        while ((message = AppMain.gApp.NetworkP2P.ReadGameMessageFromClients()) != null) 
	        {
				ProcessMessageFromClient(message);
			}
		}
		else // Reading message on a client
		{
	        byte[] message;
	        while ((message = AppMain.gApp.NetworkP2P.ReadGameMessageFromServer()) != null) 
	        {
				ProcessMessageFromServer(message);
			}
		}
	}
	#endregion

	#region Processing Messages from a Client
	/// <summary>
	/// Only ACTION and CHAT_MESSAGE have handlers; COMMAND and REQUEST are accepted and dropped.
	/// Unknown types are logged using message[0], which is the type byte just read. An empty array
	/// makes ReadByte throw EndOfStreamException, which is not caught here.
	/// </summary>
	private static void ProcessMessageFromClient(byte[] message)
	{
		using(MemoryStream memoryStream = new MemoryStream(message))
		{
			using(BinaryReader reader = new BinaryReader(memoryStream)) 
			{
				byte messageType = reader.ReadByte();
				switch(messageType) 
				{
				case (byte)MessageType.ACTION:
					ProcessAction(reader);
					break;
				case (byte)MessageType.COMMAND:
					break;
				case (byte)MessageType.REQUEST:
					break;
				case (byte)MessageType.CHAT_MESSAGE:
					ProcessChatMessage(reader);
					break;
				default:
					Debug.Log("ProcessMessageFromClient: Received invalid message type from client: " + message[0]);
					break;
				}
			}
		}
	}
	#endregion

	#region Processing Messages from a Server
	/// <summary>
	/// The first pass is quiet. If it reports failure, the same bytes are parsed again with debug
	/// set, so the error log lists each DirtyType block up to the point where parsing stopped. The
	/// replay file is written only on the first pass.
	/// </summary>
	private static void ProcessMessageFromServer(byte[] message)
	{
		if(!ProcessMessageFromServer(message, false))
			ProcessMessageFromServer(message, true);
	}

	/// <summary>
	/// Returns false only when an update handler fails; every other message type counts as
	/// processed.
	/// </summary>
	private static bool ProcessMessageFromServer(byte[] message, bool debug)
	{
		bool processed = true;
		using(MemoryStream memoryStream = new MemoryStream(message))
		{
			using(BinaryReader reader = new BinaryReader(memoryStream)) 
			{
		        byte messageType = reader.ReadByte();

				// Save message to replay file if this is not a debug message
				if(!debug && (messageType == (byte)MessageType.UPDATE_MESSAGE || 
				              messageType == (byte)MessageType.COMPRESSED_UPDATE_MESSAGE)) 
				{
					// Update messages are saved as received, compressed or not, before they are
					// applied. A message that fails to apply is therefore still in the replay.
					AppMain.gApp.NetworkP2P.WriteToReplayFile(message);
				}

		        switch(messageType) 
				{
				case (byte)MessageType.SERVER_COMMAND:
					break;
				case (byte)MessageType.UPDATE_MESSAGE:
					processed = ProcessUpdateMessage(reader, debug);
					break;
				case (byte)MessageType.COMPRESSED_UPDATE_MESSAGE:
					// The whole message array is passed, including the type byte, because
					// decompression works on the full message rather than on the reader's
					// remaining bytes.
					processed = ProcessCompressedUpdateMessage(message, debug);
					break;
				case (byte)MessageType.CHAT_MESSAGE:
					ProcessChatMessage(reader);
					break;
				case (byte)MessageType.FAIL_OVER:
					ProcessFailOverMessage(reader);
					break;
				case (byte)MessageType.SERVER_SWITCH:
					ProcessServerSwitch(reader);
					break;
				default:
					Debug.Log("ProcessMessageFromServer: Received invalid message type from server while in the game: " + message[0]);
					break;
				}
			}
		}
		return processed;
	}

	/// <summary>
	/// The payload carries client connection data followed by the server's game state. The reads
	/// must stay in this order to match it. The server ID is fetched before SetMeAsServer runs, so
	/// the connection torn down is the one in effect before the switch. Without a SteamManager the
	/// message is ignored and its payload left unread.
	/// </summary>
	private static void ProcessFailOverMessage(BinaryReader reader)
	{
		if(AppMain.gApp.SteamManager != null) 
		{
			// Read in client connection data
			AppMain.gApp.NetworkP2P.ConnectionData.ReadClientConnectionData(reader);

			// reset connection data timers
			AppMain.gApp.NetworkP2P.ConnectionData.ResetClientConnectionDataTimeouts();

			// update AI server's game state
			AppMain.gApp.DeserializeServer(reader);

			// shut off old server network connections
			AppMain.gApp.NetworkP2P.ConnectionData.SwitchCurrentServerToAI(AppMain.gApp.NetworkP2P.GetServerID());

			AppMain.gApp.SteamManager.SetMeAsServer();
		}
	}

	private static void ProcessServerSwitch(BinaryReader reader)
	{
		if(AppMain.gApp.SteamManager != null) 
		{
			// The current server is deactivated first; SetServer then reads the new server's
			// details from the rest of the payload.
			AppMain.gApp.NetworkP2P.ConnectionData.DeactivateServer(AppMain.gApp.NetworkP2P.GetServerID());

			AppMain.gApp.SteamManager.SetServer(reader);
		}
	}

	private static bool ProcessCompressedUpdateMessage(byte[] message, bool debug)
	{
		// The decompressed bytes begin with a type byte of their own, which is skipped before the
		// update blocks are parsed.
		byte[] decompressed = RLE.DecompressMessage(message);
		bool processed = false;
		using(MemoryStream memoryStream = new MemoryStream(decompressed))
		{
			using(BinaryReader reader = new BinaryReader(memoryStream)) 
			{
				// skip the message type
				reader.ReadByte();
				processed = ProcessUpdateMessage(reader, debug);
			}
		}
		return processed;
	}

	/// <summary>
	/// Reads short tags until -1. Each case consumes exactly the payload that writeDirtyGame wrote
	/// for that tag, so reads must mirror writes in type and order. gameClient is captured at the
	/// start and may stay null until a GAME_SETTINGS block creates it. An unknown tag returns false
	/// at once, since the remaining bytes can no longer be parsed. Any exception, including reading
	/// past a missing terminator, is logged and returns false, which triggers the debug re-run.
	/// </summary>
	private static bool ProcessUpdateMessage(BinaryReader reader, bool debug)
	{
		using(new UnityProfileScope("Network::ProcessUpdateMessage"))
		{
			IGameClient gameClient = AppMain.gApp.gameClient();
			try
			{
				bool createdClient = false;
				short dirtyValue;
				while((dirtyValue = reader.ReadInt16()) != -1)
				{
					DirtyType dirtyType = (DirtyType)dirtyValue;
					switch(dirtyType)
					{
					case DirtyType.GAME_SETTINGS:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing GAME_SETTINGS");
						// Settings are always read to keep the stream aligned. When a client
						// already exists, they are discarded.
						GameSettings settings = null;
						GameSettings.Serialize(reader, ref settings);
						if(AppMain.gApp.gameClient() == null)
						{
							gameClient = AppMain.gApp.CreateGameClient(settings);
							// The renderer is not built here but after the loop, so it sees the
							// state from every block in this message.
							createdClient = true;
						}
						break;
					}
					case DirtyType.GAME:
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing GAME");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						((GameClient)gameClient).readClientValues(reader, false, false);
						break;
					case DirtyType.MARKET:
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing MARKET");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						((MarketClient)gameClient.marketClient()).readClientValues(reader, false);
						break;
					case DirtyType.GAME_EVENTS:
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing GAME_EVENTS");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						((GameEventsClient)gameClient.gameEventsClient()).readValues(reader, gameClient, false);
						break;
					case DirtyType.STATS:
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing STATS");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						((StatsClient)gameClient.statsClient()).readClientValues(reader, false);
						break;
					case DirtyType.CONDITION_MANAGER:
						if(debug)
							Debug.LogError("ProcessingUpdateMessage: Processing CONDITION_MANAGER");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						((ConditionManagerClient)gameClient.conditionManagerClient()).Serialize(reader, false);
						break;
					case DirtyType.QUARTERLY_REPORT:
						if(debug)
							Debug.LogError("ProcessingUpdateMessage: Processing QUARTERLY_REPORT");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						((QuarterlyReportClient)gameClient.quarterlyReportClient()).readValues(reader);
						break;
					case DirtyType.PLAYER:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing PLAYER");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						// The player index travels as a short and is cast straight to PlayerType,
						// matching the writer's (short)i.
						short playerIndex = reader.ReadInt16();
						PlayerClient player = gameClient.playerClient((PlayerType)playerIndex) as PlayerClient;
						player.readClientValues(reader, false);
						break;
					}
					case DirtyType.TILE:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing TILE");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						short tileID;
						// TILE holds its own -1-terminated list of tile IDs, each followed by that
						// tile's values. This inner terminator must be consumed before the outer
						// loop reads the next tag.
						while((tileID = reader.ReadInt16()) != -1)
						{
							((TileClient)gameClient.tileClient(tileID)).readClientValues(reader, false);
						}
						break;
					}
					case DirtyType.MODULE:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing MODULE");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						// IDs travel as 16-bit shorts and are widened back to int for the
						// dictionary lookup. An ID not yet known gets a new ModuleClient,
						// registered before its values are read, so later updates with the same ID
						// modify that object. HQ, construction, building and unit blocks below
						// follow the same pattern.
						int moduleID = reader.ReadInt16();
						ModuleClient module;
						if(gameClient.getModuleDictionary().ContainsKey(moduleID))
						{
							module = (ModuleClient)gameClient.getModuleDictionary()[moduleID];
						}
						else
						{
							module = new ModuleClient(gameClient);
							gameClient.getModuleDictionary()[moduleID] = module;
						}
						module.readClientValues(reader, false);
						break;
					}
					case DirtyType.HQ:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing HQ");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						int hqID = reader.ReadInt16();
						HQClient hq;
						if(gameClient.getHQDictionary().ContainsKey(hqID))
						{
							hq = (HQClient)gameClient.getHQDictionary()[hqID];
						}
						else
						{
							hq = new HQClient(gameClient);
							gameClient.getHQDictionary()[hqID] = hq;
						}
						hq.readClientValues(reader, false);
						break;
					}
					case DirtyType.CONSTRUCTION:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing CONSTRUCTION");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						int constructionID = reader.ReadInt16();
						ConstructionClient construction;
						if(gameClient.getConstructionDictionary().ContainsKey(constructionID))
						{
							construction = (ConstructionClient)gameClient.getConstructionDictionary()[constructionID];
						}
						else
						{
							construction = new ConstructionClient(gameClient);
							gameClient.getConstructionDictionary()[constructionID] = construction;
						}
						construction.readClientValues(reader, false);
						break;
					}
					case DirtyType.BUILDING:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing BUILDING");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						int buildingID = reader.ReadInt16();
						BuildingClient building;
						if(gameClient.getBuildingDictionary().ContainsKey(buildingID))
						{
							building = (BuildingClient)gameClient.getBuildingDictionary()[buildingID];
						}
						else
						{
							building = new BuildingClient(gameClient);
							gameClient.getBuildingDictionary()[buildingID] = building;
						}
						building.readClientValues(reader, false);
						break;
					}
					case DirtyType.UNIT:
					{
						if(debug)
							Debug.LogError("ProcessUpdateMessage: Processing UNIT");
						MAssert.NotNull(gameClient, "ProcessUpdateMessage: Client not loaded");
						int unitID = reader.ReadInt16();
						UnitClient unit;
						if(gameClient.getUnitDictionary().ContainsKey(unitID))
						{
							unit = (UnitClient)gameClient.getUnitDictionary()[unitID];
						}
						else
						{
							unit = new UnitClient(gameClient);
							gameClient.getUnitDictionary()[unitID] = unit;
						}
						unit.readClientValues(reader, false);
						break;
					}
					default:
						Debug.LogError("ProcessUpdateMessage: Invalid DirtyType: " + dirtyType);
						return false;
					}
				}

				// Runs only when this message created the client. The flag is local, so later
				// messages with GAME_SETTINGS do not rebuild the renderer.
				if(createdClient)
					AppMain.gApp.CreateGameRenderer();

				// Stats are refreshed after every successfully parsed message that has a client,
				// whether or not it carried a STATS block.
				if(gameClient != null)
					gameClient.statsClient().Update();
			}
			catch(Exception e)
			{
				Debug.LogError("ProcessUpdateMessage: exception occured while processing a message: " + e);
				return false;
			}
			return true;
		}
	}

	#endregion

	#region Updating Clients
	/// <summary>
	/// The caller's stream already holds the type byte and the dirty blocks, so the -1 is appended
	/// after the last block. Disposing the writer also disposes m. ToArray is taken before that
	/// happens.
	/// </summary>
	public static void SendUpdateToTheClients(MemoryStream m) 
	{
		using(new UnityProfileScope("Network::SendUpdateToTheClients"))
		{
			using(BinaryWriter writer = new BinaryWriter(m)) 
			{
				writer.Write((short)-1);

				byte[] message = m.ToArray();

				// A host that also plays runs its own update through the client path, which
				// applies it locally and records it in the replay file, before sending it to
				// remote clients.
				if(AppMain.gApp.GameMode != GameModeType.STAND_ALONE_SERVER) {
					ProcessMessageFromServer(message);
				}

				AppMain.gApp.NetworkP2P.BoardcastUpdateToClients(message);
			}
		}
	}
	#endregion

	#region Actions
	/// <summary>
	/// Reads the action from the rest of the message and hands it to the server. This path is
	/// reached only when a game server exists, either from the server-side read loop or from
	/// sendAction on the host.
	/// </summary>
	private static void ProcessAction(BinaryReader reader)
	{
		GameAction action = new GameAction();
		action.readVector(reader);
		((GameServer)AppMain.gApp.gameServer()).handleAction(action);
	}

	/// <summary>
	/// Observers send nothing. On the host, the encoded action is looped back through
	/// ProcessMessageFromClient, so local and remote actions share one decoding path. A client
	/// sends it to the server over reliable P2P.
	/// </summary>
	public static void sendAction(GameAction pAction)
	{
		if(AppMain.gApp.IsObserver)
			return;

		using(MemoryStream memoryStream = new MemoryStream())
		{
			using(BinaryWriter writer = new BinaryWriter(memoryStream)) 
			{
				writer.Write((byte)MessageType.ACTION);
				pAction.writeVector(writer);

				byte[] msg = memoryStream.ToArray();

				if(AppMain.gApp.gameServer() != null)
				{
					ProcessMessageFromClient(msg);
				}
				else
				{
					AppMain.gApp.NetworkP2P.SendServerMessage(msg, EP2PSend.k_EP2PSendReliable);
				}
			}
		}
	}
	#endregion

	#region Chat Messages
	/// <summary>
	/// The message is always deserialized, consuming its bytes. It is shown and its sound played
	/// only when the app and HUD listener exist.
	/// </summary>
	private static void ProcessChatMessage(BinaryReader reader)
	{
		ChatMessage message = new ChatMessage();
		message.Serialize(reader);
		AppMain appMain = AppMain.gApp;
		if(appMain != null && appMain.HUDListener != null) 
		{
			appMain.HUDListener.addChatMessage((PlayerType)message.mPlayer, message.mMessage);
			appMain.HUDListener.GetHUDAudio().PlayChatSound((PlayerType)message.mPlayer);
		}
	}

	/// <summary>
	/// The message uses the same CHAT_MESSAGE framing that both ProcessMessageFromClient and
	/// ProcessMessageFromServer dispatch on. It is sent reliably to every peer at once rather than
	/// routed through the server.
	/// </summary>
	public static void SendChatMessage(PlayerType fromMe, string chatMessage) 
	{
		ChatMessage message = new ChatMessage(fromMe, chatMessage);

		using(MemoryStream memoryStream = new MemoryStream())
		{
			using(BinaryWriter writer = new BinaryWriter(memoryStream)) 
			{
				writer.Write((byte)MessageType.CHAT_MESSAGE);
				message.Serialize(writer);

				byte[] msg = memoryStream.ToArray();

				AppMain.gApp.NetworkP2P.BroadcastMessageToEveryone(
					msg, false, EP2PSend.k_EP2PSendReliable);
			}
		}
	}
	#endregion

	#region Write Dirty Game
	/// <summary>
	/// Writes blocks in this order: settings, game, market, stats, condition manager, quarterly
	/// report, players, tiles, modules, HQs, constructions, buildings, units, game events. Each
	/// block's dirty flags are cleared right after it is written, so the next call sends only newer
	/// changes. The -1 terminator is left to SendUpdateToTheClients.
	/// </summary>
	public static void writeDirtyGame(GameServer pGame) 
	{
		using(new UnityProfileScope("Network::writeDirtyGame"))
		{
			using(MemoryStream memoryStream = new MemoryStream()) 
			{
				using(BinaryWriter writer = new BinaryWriter(memoryStream)) 
				{
					writer.Write((byte)MessageType.UPDATE_MESSAGE);
					if(pGame.isSettingsDirty()) 
					{
						writer.Write((short)DirtyType.GAME_SETTINGS);
						GameSettings gameSettings = pGame.gameSettings();
						GameSettings.Serialize(writer, ref gameSettings);
						pGame.clearSettingsDirty();
					}
					if(pGame.isAnyDirty()) 
					{
						writer.Write((short)DirtyType.GAME);
						pGame.writeClientValues(writer, false, false);
						pGame.clearDirty();
					}
					if(((MarketServer)pGame.marketServer()).isAnyDirty()) 
					{
						writer.Write((short)DirtyType.MARKET);
						((MarketServer)pGame.marketServer()).writeClientValues(writer, false);
						((MarketServer)pGame.marketServer()).clearDirty();
					}
					if(((StatsServer)pGame.statsServer()).isAnyDirty()) 
					{
						writer.Write((short)DirtyType.STATS);
						((StatsServer)pGame.statsServer()).writeClientValues(writer, false);
						((StatsServer)pGame.statsServer()).clearDirty();
					}
					if(((ConditionManagerServer)pGame.conditionManagerServer()).isAnyDirty()) 
					{
						writer.Write((short)DirtyType.CONDITION_MANAGER);
						((ConditionManagerServer)pGame.conditionManagerServer()).Serialize(writer, false);	
						((ConditionManagerServer)pGame.conditionManagerServer()).clearDirty();
					}
					if(((QuarterlyReportServer)pGame.quarterlyReportServer()).isDirty()) 
					{
						writer.Write((short)DirtyType.QUARTERLY_REPORT);
						((QuarterlyReportServer)pGame.quarterlyReportServer()).writeValues(writer);
						((QuarterlyReportServer)pGame.quarterlyReportServer()).clearDirty();
					}
					// Each dirty player is written as its own PLAYER block, tag then index, so one
					// message can hold several PLAYER blocks.
					for(PlayerType i = 0; i < pGame.getNumPlayers(); i++) 
					{
						PlayerServer player = pGame.playerServer(i) as PlayerServer;
						if(player.isAnyDirty()) 
						{
							writer.Write((short)DirtyType.PLAYER);
							writer.Write((short)i);
							player.writeClientValues(writer, false);
							player.clearDirty();
						}
					}
					// The map-level flag gates the whole TILE block, and each tile's own flag then
					// decides whether it is listed. A TILE block can therefore be sent with an
					// empty list, just a tag and -1.
					if(pGame.mapClient().tilesAreDirty()) {
						writer.Write((short)DirtyType.TILE);
						foreach(TileClient tile in pGame.tileClientAll()) 
						{
							if(tile.isAnyDirty()) 
							{
								writer.Write((short)tile.getID());
								tile.writeClientValues(writer, false);
								tile.clearDirty();
							}
						}
						short terminator = -1;
						writer.Write(terminator);
					}
					foreach(KeyValuePair<int, IModuleClient> item in pGame.getModuleDictionary()) 
					{
						ModuleServer module = (ModuleServer)item.Value;
						if(module.isAnyDirty())
							writeDirtyModule(module, writer);
					}
					foreach(KeyValuePair<int, IHQClient> item in pGame.getHQDictionary()) 
					{
						HQServer HQ = (HQServer)item.Value;
						if(HQ.isAnyDirty())
							writeDirtyHQ(HQ, writer);
					}
					foreach(KeyValuePair<int, IConstructionClient> item in pGame.getConstructionDictionary()) 
					{
						ConstructionServer construction = (ConstructionServer)item.Value;
						if(construction.isAnyDirty())
							writeDirtyConstruction(construction, writer);
					}
					foreach(KeyValuePair<int, IBuildingClient> item in pGame.getBuildingDictionary()) 
					{
						BuildingServer building = (BuildingServer)item.Value;
						if(building.isAnyDirty())
							writeDirtyBuilding(building, writer);
					}
					foreach(KeyValuePair<int, IUnitClient> item in pGame.getUnitDictionary()) 
					{
						UnitServer unit = (UnitServer)item.Value;
						if(unit.isAnyDirty())
							writeDirtyUnit(unit, writer);
					}
					if(((GameEventsServer)pGame.gameEventsServer()).isAnyDirty()) 
					{
						writer.Write((short)DirtyType.GAME_EVENTS);
						((GameEventsServer)pGame.gameEventsServer()).writeValues(writer, false);
						((GameEventsServer)pGame.gameEventsServer()).clearDirty();
					}
					// A length of 1 means only the type byte was written. For example, when
					// nothing is dirty the stream is exactly one byte long, and a ping is
					// broadcast instead of an update.
					if(memoryStream.Length > 1)
					{
						SendUpdateToTheClients(memoryStream);
					}
					else 
					{	
						AppMain.gApp.NetworkP2P.BroadcastPingToClients(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each of these helpers writes tag, ID as a short and values, then clears the object's dirty
	/// flags, matching the create-or-update reads in ProcessUpdateMessage.
	/// </summary>
	public static void writeDirtyModule(ModuleServer pModule, BinaryWriter writer) 
	{
		writer.Write((short)DirtyType.MODULE);
		writer.Write((short)pModule.getID());
		pModule.writeClientValues(writer, false);
		pModule.clearDirty();
	}

	public static void writeDirtyHQ(HQServer pHQ, BinaryWriter writer) 
	{
		writer.Write((short)DirtyType.HQ);
		writer.Write((short)pHQ.getID());
		pHQ.writeClientValues(writer, false);
		pHQ.clearDirty();
	}

	public static void writeDirtyConstruction(ConstructionServer pConstruction, BinaryWriter writer) 
	{
		writer.Write((short)DirtyType.CONSTRUCTION);
		writer.Write((short)pConstruction.getID());
		pConstruction.writeClientValues(writer, false);
		pConstruction.clearDirty();
	}

	public static void writeDirtyBuilding(BuildingServer pBuilding, BinaryWriter writer) 
	{
		writer.Write((short)DirtyType.BUILDING);
		writer.Write((short)pBuilding.getID());
		pBuilding.writeClientValues(writer, false);
		pBuilding.clearDirty();
	}

	public static void writeDirtyUnit(UnitServer pUnit, BinaryWriter writer) 
	{
		writer.Write((short)DirtyType.UNIT);
		writer.Write((short)pUnit.getID());
		pUnit.writeClientValues(writer, false);
		pUnit.clearDirty();
	}
	#endregion

	#region Update Clients
	/// <summary>
	/// On the server, each client reported as timed out has its player concede, and the result is
	/// always false. On a client, a keep-alive is sent first. It then returns false once the game
	/// is over for this player, and otherwise whether the server is considered dead.
	/// </summary>
	public static bool CheckForLostConnections()
	{
		if(AppMain.gApp.gameServer() != null) 
		{
			IGameServer server = AppMain.gApp.gameServer();

			// The timed-out entries are cast to int and then used as player indices, so a client's
			// entry here must equal its PlayerType value.
			List<int> timedOut = AppMain.gApp.NetworkP2P.ConnectionData.TimedOutClients(
							AppMain.gApp.NetworkP2P.GetServerID()).Cast<int>().ToList();

			foreach(int disconnect in timedOut)
			{
				server.playerServer((PlayerType)disconnect).makeConcede();
			}
			return false;
		}
		else
		{
			AppMain.gApp.NetworkP2P.KeepClientAlive();

			if(AppMain.gApp.gameClient() != null && AppMain.gApp.gameOverForPlayer()) return false;

			return AppMain.gApp.NetworkP2P.IsServerDead();
		}
	}
	#endregion

	#region Debug Methods
	public static void DisplayNetworkDataMonitorValues() 
	{
	}
	#endregion
};
