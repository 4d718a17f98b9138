using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using TachyonNET.Tests;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The quick match through the online service and the stand-alone servers, started as HostTests starts the
// program. The online service keeps its state where this test's tachyon.cfg (under streamingAssets) says: a folder of
// its own, so no other run on this machine meets these players. The direct transport dials RakNetManagerP2P.ServerAddress
// (no raknet.cfg here: this machine's loopback address).
public class MatchJobTests : IDisposable
{
	const ulong OTHER_PLAYER = 76561197960287932;

	readonly string mAssets = Path.Combine(Path.GetTempPath(), "match-tests-" + Guid.NewGuid().ToString("N"));
	readonly string mCfg;
	readonly List<PeerHandle> mPeers = new List<PeerHandle>();

	public MatchJobTests()
	{
		Directory.CreateDirectory(mAssets);
		mCfg = Path.Combine(mAssets, "tachyon.cfg");
		File.WriteAllText(mCfg, "StateDir=" + mAssets + "\n");
		Application.streamingAssetsPath = mAssets;
	}

	public void Dispose()
	{
		new HostTests().Dispose();	// the program ends (AppMain.OnDestroy shuts the service down) and the checks are back
		foreach (PeerHandle peer in mPeers) peer.Call("Stop");
		Application.streamingAssetsPath = null;
		Directory.Delete(mAssets, true);
	}

	// a button of the screen on show (the other menu cameras are off) that takes clicks
	static TextButton Button(string textKey)
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<TextButton>(), b => b.label.text == AppMain.TEXT(textKey) &&
			(b.GetComponent<UnityEngine.UI.Button>() == null || b.GetComponent<UnityEngine.UI.Button>().interactable));
	}

	static void Click(string textKey)
	{
		((IPointerClickHandler)Button(textKey)).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
	}

	// Behind the checks, signed in to the service, on the Multiplayer screen: clicks `item` there.
	static TachyonManager ClickOnMultiplayerScreen(string item)
	{
		HostTests.BehindTheChecks();
		HostTests.Start(false);
		Assert.True(HostTests.RunUntil(() => Button("TEXT_STARTSCREEN_MULTIPLAYER") != null && AppMain.gApp.TachyonManager.IsAuthenticatedOnTachyon, 600));
		Click("TEXT_STARTSCREEN_MULTIPLAYER");
		Assert.True(HostTests.RunUntil(() => Button(item) != null, 60));
		Click(item);
		TachyonManager tachyon = AppMain.gApp.TachyonManager;
		Assert.True(HostTests.RunUntil(() => tachyon.MatchStatus == TachyonManager.MatchmakerStatus.Searching, 60));
		return tachyon;
	}

	// Another client of the service (a load context of its own, tests/TachyonNET.Tests), started on this test's settings.
	PeerHandle Peer(int index)
	{
		PeerHandle peer = new PeerHandle(index);
		Assert.Equal("OK", peer.Call("Start", mCfg));
		mPeers.Add(peer);
		return peer;
	}

	// Another player, signed in with its Steam ticket, asking for the match the game asks for (1v1, this version).
	PeerHandle Player(int index, ulong steamId, string host)
	{
		PeerHandle peer = Peer(index);
		peer.Call("SignIn", steamId, "STUB-EAT1 480 " + steamId + " 01020304");
		Assert.Equal("OK", peer.Call("Filter", "version", Version.VersionString));
		Assert.Equal("OK", peer.Call("RequestMatch", host));
		return peer;
	}

	// The player's events so far; it accepts the match the service proposes. True once accepted.
	static bool Accepted(PeerHandle player)
	{
		player.Pump();
		if (player.Last("status MatchNotification") != null && player.Last("accepted") == null)
		{
			player.Seen.Add("accepted " + player.Call("Accept"));
		}
		return player.Last("accepted") != null;
	}

	[Fact]
	public void QuickMatchPairsTheGameWithAnotherPlayerAndStartsIt()
	{
		TachyonManager tachyon = ClickOnMultiplayerScreen("TEXT_MULTIPLAYER_QUICK_MATCH");
		PeerHandle other = Player(1, OTHER_PLAYER, null);

		Assert.True(HostTests.RunUntil(() => Accepted(other) && MainScreenListener.screenIndex == MainScreenListener.MenuScreen.GameStarting, 600));
		ulong me = AppMain.gApp.SteamManager.GetSteamID.m_SteamID;
		Assert.Equal("accepted OK", other.Last("accepted"));
		Assert.StartsWith("status MatchFound host=False", other.Last("status MatchFound"));
		Assert.Equal("status MatchReady 0.0.0.0:0 " + me, other.Last("status MatchReady"));
		Assert.True(tachyon.IsServer);
		Assert.True(AppMain.gApp.IsTachyonMatch);
		Assert.Equal(GameModeType.MULTIPLAYER, AppMain.gApp.GameMode);
		Assert.Equal(new[] { me, OTHER_PLAYER }, tachyon.LobbyMembers.ConvertAll(m => m.ID.m_SteamID).ToArray());
	}

	// Seeking while playing a skirmish: the match found in the game ends it five seconds later (the skirmish saved), and
	// the quick-match screen it returns to starts the match.
	[Fact]
	public void SkirmishWhileSeekingLeavesForTheMatchFound()
	{
		TachyonManager tachyon = ClickOnMultiplayerScreen("TEXT_MULTIPLAYER_QUICK_MATCH");
		Click("TEXT_MULTIPLAYER_QUICKMATCH_PLAY_SKIRMISH");
		Assert.True(HostTests.RunUntil(() => AppMain.gApp.gameClient() != null, 600));
		PeerHandle other = Player(1, OTHER_PLAYER, null);

		Assert.True(HostTests.RunUntil(() => Accepted(other) && tachyon.MatchStatus == TachyonManager.MatchmakerStatus.MatchFound, 600));
		float found = Time.unscaledTime;
		Assert.True(HostTests.RunUntil(() => AppMain.gApp.gameClient() == null, 600));
		Assert.True(Time.unscaledTime - found >= 5.0f);
		Assert.True(AppMain.gApp.ValidSaveGame(false, 0));
		Assert.True(HostTests.RunUntil(() => { other.Pump(); return MainScreenListener.screenIndex == MainScreenListener.MenuScreen.GameStarting; }, 600));
		Assert.Equal("status MatchReady 0.0.0.0:0 " + AppMain.gApp.SteamManager.GetSteamID.m_SteamID, other.Last("status MatchReady"));
	}

	// The hosted quick match: a dedicated server of the service (played here) hosts it and names its address; the game
	// connects there over the direct transport and says it joins.
	[Fact]
	public void HostedQuickMatchJoinsTheServerTheServiceNames()
	{
		PeerHandle server = Peer(2);
		server.Call("Register");
		PeerHandle.WaitFor("register", server);
		ClickOnMultiplayerScreen("TEXT_MULTIPLAYER_HOSTED_QUICK_MATCH");
		RakNetManagerP2P listener = new GameObject("HostedServer").AddComponent<RakNetManagerP2P>();
		Assert.True(listener.CreateServer(0));
		PeerHandle other = Player(1, OTHER_PLAYER, "trusted");

		Assert.True(HostTests.RunUntil(() => { server.Pump(); return Accepted(other) && server.Last("server Match") != null; }, 600));
		Assert.Equal("OK", server.Call("Host", server.Last("server Match").Split(' ')[2]));
		PeerHandle.WaitFor("status MatchFound", server);
		Assert.Equal("OK", server.Call("AnnounceAddress", listener.GetIPaddressString(), listener.GetPort()));

		byte[] message = null;
		CombinedID from;
		Assert.True(HostTests.RunUntil(() => { Thread.Sleep(1); return listener.ReadMessage(out message, out from); }, 600));	// frames outrun the socket
		Assert.Equal((byte)ClientGameMessages.ClientMesageList.JoiningGame, message[0]);
		Assert.False(AppMain.gApp.TachyonManager.IsServer);
	}

	[Fact]
	public void RakNetServerRunsTheGameALobbyOwnerStartsWithNoLocalClient()
	{
		HostTests.Start(false, "--scene", "ServerScreen");	// the direct-connection listener, the default
		Assert.True(HostTests.RunUntil(() => RakNetManagerP2P.instance.IsPlayerServer(), 10));

		// the lobby owner, as LobbyScreenListener.PassGameOverToStandAloneServer sends the start: a client of the transport
		RakNetManagerP2P owner = new GameObject("LobbyOwner").AddComponent<RakNetManagerP2P>();
		owner.ConnectToServer(RakNetManagerP2P.ServerAddress, 25001);
		Assert.True(SpinWait.SpinUntil(() => owner.ConnetcedToServer, 5000));	// the socket's time, not the frames'

		MLobbyMember member = new MLobbyMember { Name = "Owner", IsOwner = true, IsReady = true, TeamNumber = 0 };
		member.PlayerID = new CombinedID(owner.GetIPaddressString(), owner.GetPort());
		owner.SendStartStandAloneServer(new MLobbyEntry(), new List<MLobbyMember> { member }, new List<sbyte> { 1 }, null);

		// the owner's game, a client of the server, keeps its connection alive as clients do
		Assert.True(HostTests.RunUntil(() => { owner.KeepClientAlive(); return AppMain.gApp.gameServer() != null && AppMain.gApp.gameServer().getTurnCount() > 1; }, 20000));
		Assert.Null(AppMain.gApp.gameClient());
		Assert.Equal(GameModeType.STAND_ALONE_SERVER, AppMain.gApp.GameMode);
	}

	// The service's dedicated server: it registers, hosts the match the service gives it, listens where it says and
	// waits for both players.
	[Fact]
	public void TachyonServerHostsTheMatchTheServiceGivesIt()
	{
		HostTests.Start(false, "--scene", "ServerScreen", "--server-listener", "tachyon");
		Assert.True(HostTests.RunUntil(() => AppMain.gApp != null && AppMain.gApp.TachyonManager.ServerHasBeenRegistered, 60));
		PeerHandle a = Player(1, OTHER_PLAYER, "trusted"), b = Player(2, OTHER_PLAYER + 1, "trusted");

		Assert.True(HostTests.RunUntil(() => Accepted(a) & Accepted(b) && a.Last("status MatchReady") != null && b.Last("status MatchReady") != null &&
			AppMain.gApp.NetworkP2P.ConnectionData.NumActiveOrPendingPlayers == 2, 600));
		RakNetManagerP2P transport = RakNetManagerP2P.instance;
		Assert.Equal("status MatchReady " + transport.GetIPaddressString() + ":" + transport.GetPort() + " 0", b.Last("status MatchReady"));
		Assert.Equal(TachyonManager.ServerStatus.Running, AppMain.gApp.TachyonManager.ServerState);
		Assert.Null(AppMain.gApp.gameServer());
	}
}
