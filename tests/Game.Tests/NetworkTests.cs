/*
 * Runs the game's two peer-to-peer transports end to end through NetworkP2P. Helper methods build
 * typed messages, write an eight-slot connection table, send and drain packets as a scripted Steam
 * peer, and decode an action message back into a GameAction. The Steam test feeds lobby messages
 * into SteamManager and checks the server, slots and readiness they set, then that actions go out
 * and only the server's updates come back. The RakNet tests connect components over loopback,
 * where traffic arrives asynchronously, so WaitFor polls with a time limit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using Xunit;

// The game's transports: SteamManager against a scripted Steam peer, and two RakNetManagerP2P ends
// on this machine's loopback.
public class NetworkTests
{
	/// <summary>
	/// Builds a message with the type byte first and then whatever the body delegate writes,
	/// returning every byte written.
	/// </summary>
	static byte[] Message(byte type, Action<BinaryWriter> body)
	{
		using (MemoryStream stream = new MemoryStream())
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(type);
			body(writer);
			return stream.ToArray();
		}
	}

	/// <summary>
	/// Always writes eight slots so the reader sees a full table; only slots 0 and 1 are active,
	/// the host in 0 and the client in 1. That is why the client is later found at index 1, and it
	/// is pending only when clientPending is true.
	/// </summary>
	static void WriteSlots(BinaryWriter writer, CSteamID host, CSteamID client, bool clientPending)
	{
		for (int i = 0; i < 8; i++)
		{
			ClientConnectionData slot = new ClientConnectionData();
			if (i < 2)
			{
				slot.active = true;
				slot.pending = (i == 1) && clientPending;
				slot.playerID = new CombinedID(i == 0 ? host : client);
				slot.clientName = (i == 0) ? "Bob" : "Me";
			}
			slot.Serialize(writer);
		}
	}

	/// <summary>
	/// The send is made inside peer.Run, so the static SteamNetworking call goes out as that peer
	/// and not as the game.
	/// </summary>
	static void PeerSend(SteamPeer peer, CSteamID to, byte[] msg)
	{
		peer.Run(() => SteamNetworking.SendP2PPacket(to, msg, (uint)msg.Length, EP2PSend.k_EP2PSendReliable));
	}

	/// <summary>
	/// Drains every packet waiting for the peer, sizing each buffer from IsP2PPacketAvailable;
	/// senders are dropped, so callers check only content and count, and Single() fails on anything
	/// but one packet.
	/// </summary>
	static List<byte[]> PeerRead(SteamPeer peer)
	{
		List<byte[]> packets = new List<byte[]>();
		peer.Run(() =>
		{
			uint size;
			while (SteamNetworking.IsP2PPacketAvailable(out size))
			{
				byte[] data = new byte[size];
				CSteamID from;
				SteamNetworking.ReadP2PPacket(data, size, out size, out from);
				packets.Add(data);
			}
		});
		return packets;
	}

	/// <summary>
	/// The reader starts at offset 1, so readVector never sees the type byte that was checked
	/// first.
	/// </summary>
	static GameAction ReadAction(byte[] msg)
	{
		Assert.Equal((byte)MessageType.ACTION, msg[0]);
		GameAction action = new GameAction();
		using (BinaryReader reader = new BinaryReader(new MemoryStream(msg, 1, msg.Length - 1)))
			action.readVector(reader);
		return action;
	}

	// An update the size of a real one: long runs, so RLE shortens it.
	static byte[] LargeUpdate()
	{
		// 6000 bytes, with index 0 holding the type byte.
		byte[] update = new byte[6000];
		update[0] = (byte)MessageType.UPDATE_MESSAGE;
		for (int i = 1; i < update.Length; i++)
			update[i] = (byte)(i / 50 % 7);
		return update;
	}

	/// <summary>
	/// Checks the condition before the timeout, so a condition that is already true returns without
	/// sleeping; otherwise it polls every 5 ms and fails after 5000 ms.
	/// </summary>
	static void WaitFor(Func<bool> condition)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition())
		{
			Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
			System.Threading.Thread.Sleep(5);
		}
	}

	/// <summary>
	/// The game as a Steam client of a scripted host, with a second peer that is not the server;
	/// both peers own the app for the length of the test.
	/// </summary>
	[Fact]
	public void SteamStartHandshakeActionAndUpdateWithScriptedHost()
	{
		AppMain app = ManagersTests.BootApp();
		SteamManager steam = app.SteamManager;
		app.NetworkP2P.AssignP2PObject(steam);
		Assert.True(steam.Initialized());
		CSteamID me = steam.GetSteamID;
		using (SteamPeer bob = new SteamPeer("Bob", 480))
		using (SteamPeer carol = new SteamPeer("Carol", 480))
		{
			try
			{
				bob.SetAppOwnedForTest(480, true);
				carol.SetAppOwnedForTest(480, true);

				// Bob's lobby starts the game: GameStarting names him the server, me pending
				PeerSend(bob, me, Message(128, w => { new CombinedID(bob.SteamID).Serialize(w); WriteSlots(w, bob.SteamID, me, true); }));
				// The packet the peer sent is only seen after Update, so Update must come before
				// ReadLobbyMessages.
				steam.Update();
				bool started, kicked;
				steam.ReadLobbyMessages(out started, out kicked);
				Assert.True(started);
				Assert.True(app.NetworkP2P.IsServerID(new CombinedID(bob.SteamID)));
				Assert.Equal(1, app.NetworkP2P.ConnectionData.FindClientsIndex(new CombinedID(me)));
				// Taking the start answer leaves the game sending exactly one packet back to the
				// server peer.
				Assert.Equal((byte)64, PeerRead(bob).Single()[0]);

				// waiting to start: joining every call until the server's RunGame
				Assert.False(app.NetworkP2P.GameReadyToStart());
				PeerSend(bob, me, Message(134, w => WriteSlots(w, bob.SteamID, me, false)));
				Assert.True(app.NetworkP2P.GameReadyToStart());
				Assert.All(PeerRead(bob), p => Assert.Equal((byte)64, p[0]));

				// The action goes straight to the server peer with no Update call, and its values
				// come back in order: resource 2, then amount 5.
				GameAction.sendTrade((ResourceType)2, 5);
				GameAction action = ReadAction(PeerRead(bob).Single());
				Assert.Equal(GameAction.ItemType.TRADE, action.getItem());
				Assert.Equal(app.getActivePlayer(), action.getPlayer());
				Assert.Equal(2, action.removeFirstValue());
				Assert.Equal(5, action.removeFirstValue());

				// an update from someone who is not the server is dropped; the server's is read back
				byte[] update = LargeUpdate();
				byte[] compressed = null;
				Assert.True(RLE.CompressMessage(update, ref compressed));
				compressed[0] = (byte)MessageType.COMPRESSED_UPDATE_MESSAGE;
				Assert.True(compressed.Length < update.Length);
				// The same bytes arrive from the non-server peer first. Only the server's copy is
				// returned, and the queue is then empty.
				PeerSend(carol, me, compressed);
				PeerSend(bob, me, compressed);
				steam.Update();
				byte[] got = app.NetworkP2P.ReadGameMessageFromServer();
				// The message is handed back still compressed; decompressing is left to the
				// caller.
				Assert.Equal(compressed, got);
				Assert.Equal(update.Skip(1), RLE.DecompressMessage(got).Skip(1));
				Assert.Null(app.NetworkP2P.ReadGameMessageFromServer());

				// Leaving sends the server one packet and clears the server setup.
				app.NetworkP2P.LeaveGame();
				Assert.Equal((byte)67, PeerRead(bob).Single()[0]);
				Assert.True(app.NetworkP2P.NoServerSetup());
			}
			finally
			{
				// Ownership set on the peers above outlives the test, so it is cleared here for
				// later tests.
				SteamStandIn.SetAppOwnedForTest(480, false);
			}
		}
	}

	[Fact]
	public void RakNetQuickMatchStartActionAndUpdateOnLoopback()
	{
		AppMain app = ManagersTests.BootApp();
		RakNetManagerP2P server = app.RakNetManager;
		// A second component on its own GameObject acts as the client; the finally block destroys
		// it.
		RakNetManagerP2P client = new GameObject("RakNet client").AddComponent<RakNetManagerP2P>();
		try
		{
			Assert.True(server.CreateServer(0));
			// The port is read back from the server, not assumed from the 0 passed to
			// CreateServer.
			int port = server.GetPort();
			Assert.True(client.ConnectToServer(RakNetManagerP2P.ServerAddress, port));
			// Both ends must see the connection before the match is set up.
			WaitFor(() => client.ConnetcedToServer && server.NumConnections() == 1);

			// the server sets up the match; the client is the roster's entry at its address
			app.NetworkP2P.AssignP2PObject(server);
			MLobbyMember player = new MLobbyMember();
			player.Name = "Player";
			// The roster entry uses the client's own address and port, so the server can match the
			// incoming connection to this slot.
			player.PlayerID = new CombinedID(client.GetIPaddressString(), client.GetPort());
			app.NetworkP2P.SetupServer(new MLobbyEntry(2, MLobbyEntry.LobbyDefaultType.QUICK_MATCH), new List<MLobbyMember> { player }, null, null, GameModeType.STAND_ALONE_SERVER);
			Assert.True(app.NetworkP2P.IsServer());
			Assert.False(app.NetworkP2P.ConnectionData.IsEveryoneReady());

			// the hosted quick match: the client joins every frame until the server runs the game
			WaitFor(() => { client.SendServerJoiningMessage(); return app.NetworkP2P.GameReadyToStart(); });
			WaitFor(() => client.GotGameRunMessage());
			// The client must be told its server before it sends actions.
			client.SetServer(new CombinedID(RakNetManagerP2P.ServerAddress, port));

			// sendTrade uses whichever transport is assigned, so the client is swapped in to send
			// and the server swapped back to read.
			app.NetworkP2P.AssignP2PObject(client);
			GameAction.sendTrade((ResourceType)1, -3);
			app.NetworkP2P.AssignP2PObject(server);
			byte[] msg = null;
			WaitFor(() => (msg = app.NetworkP2P.ReadGameMessageFromClients()) != null);
			GameAction action = ReadAction(msg);
			Assert.Equal(GameAction.ItemType.TRADE, action.getItem());
			Assert.Equal(1, action.removeFirstValue());
			Assert.Equal(-3, action.removeFirstValue());

			// a large update goes compressed, a small one as it is
			byte[] update = LargeUpdate();
			byte[] small = update.Take(1000).ToArray();
			// The 6000-byte update is expected compressed and the 1000-byte prefix unchanged, in
			// sending order.
			app.NetworkP2P.BoardcastUpdateToClients(update);
			app.NetworkP2P.BoardcastUpdateToClients(small);
			List<byte[]> received = new List<byte[]>();
			WaitFor(() =>
			{
				byte[] m;
				CombinedID from;
				while (client.ReadMessage(out m, out from))
				{
					Assert.True(client.IsServerID(from));
					// Messages of type 130 also arrive from the server and are skipped, so the
					// count reaches 2 only on the two updates.
					if (m[0] != 130)
						received.Add(m);
				}
				return received.Count == 2;
			});
			Assert.Equal((byte)MessageType.COMPRESSED_UPDATE_MESSAGE, received[0][0]);
			Assert.True(received[0].Length < update.Length);
			Assert.Equal(update.Skip(1), RLE.DecompressMessage(received[0]).Skip(1));
			Assert.Equal(small, received[1]);

			// the client leaves: its slot goes inactive and it hangs up
			client.LeaveGame();
			WaitFor(() => (msg = app.NetworkP2P.ReadGameMessageFromClients()) != null);
			Assert.Equal((byte)67, msg[0]);
			// Once the leave message is read, no player slot is active.
			Assert.Equal(0, app.NetworkP2P.ConnectionData.NumActivePlayers);
			WaitFor(() => server.NumConnections() == 0);
		}
		finally
		{
			// Restores the shared app: the server disconnected, SteamManager reassigned and the
			// game mode set to NONE, so later tests see the booted state.
			server.DisconnectServer();
			UnityEngine.Object.Destroy(client.gameObject);
			app.NetworkP2P.AssignP2PObject(app.SteamManager);
			app.GameMode = GameModeType.NONE;
			SteamStandIn.SetAppOwnedForTest(480, false);
		}
	}

	[Fact]
	public void RakNetClientLosesAServerItCannotReachAndFindsTheStandAloneServerAtTheSetting()
	{
		AppMain app = ManagersTests.BootApp();
		SteamStandIn.SetAppOwnedForTest(480, false);
		RakNetManagerP2P client = new GameObject("RakNet client").AddComponent<RakNetManagerP2P>();
		try
		{
			// Binding to port 0 and stopping again yields a loopback port with nothing listening
			// on it.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();

			// The connect call still returns true; the failure only shows later through
			// LostConnect.
			Assert.True(client.ConnectToServer(RakNetManagerP2P.ServerAddress, port));
			client.SetServer(new CombinedID(RakNetManagerP2P.ServerAddress, port));
			WaitFor(() => client.LostConnect());
			Assert.False(client.ConnetcedToServer);
			Assert.True(client.NoServerSetup());

			// the lobby's stand-alone server: the configured address, on the port it was given
			client.SetServer(new CombinedID("elsewhere.invalid", 25001));
			Assert.Equal(new CombinedID(RakNetManagerP2P.ServerAddress, 25001), client.GetStandAloneServerID());
		}
		finally
		{
			UnityEngine.Object.Destroy(client.gameObject);
		}
	}
}
