using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// Multiplayer lobbies as the menus drive them (creating and joining a lobby, chat, ready, kick, the command-line and
// invite joins): the game's Steam lobby and P2P against a scripted player (SteamPeer) who speaks the other game's
// messages.
public class LobbyJobTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
		MainScreenListener.screenIndex = MenuScreen.Splash;
		SteamStandIn.SetAppOwnedForTest(480, false);
		RendererStandIn.TakeFactory();
		JoinLobbyDialog.displayDialog = false;
	}

	internal static SteamPeer Player(string name)
	{
		SteamPeer peer = new SteamPeer(name, 480);
		peer.SetAppOwnedForTest(480, true);
		return peer;
	}

	internal static void PeerSend(SteamPeer peer, CSteamID to, params byte[] msg)
	{
		peer.Run(() => SteamNetworking.SendP2PPacket(to, msg, (uint)msg.Length, EP2PSend.k_EP2PSendReliable));
	}

	// an action as the other game sends it (MNetwork.sendAction): the message type, then GameAction's fields
	internal static byte[] Action(PlayerType player, GameAction.ItemType item, params int[] values)
	{
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
		using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
		{
			writer.Write((byte)MessageType.ACTION);
			List<int> list = values.ToList();
			SimplifyIO.Data(writer, ref player, "Player");
			SimplifyIO.Data(writer, ref item, "Item");
			SimplifyIO.Data(writer, ref list, "Values");
			return stream.ToArray();
		}
	}

	internal static List<byte[]> PeerRead(SteamPeer peer)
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

	// The lobby browser's search, as the other game runs it: public lobbies of this version.
	static CSteamID FindLobby(SteamPeer peer)
	{
		return peer.Run(() =>
		{
			SteamMatchmaking.AddRequestLobbyListStringFilter("marsGame", ModPath.VersionPlusModOnly, ELobbyComparison.k_ELobbyComparisonEqual);
			SteamMatchmaking.RequestLobbyList();
			return SteamMatchmaking.GetLobbyByIndex(0);
		});
	}

	static string[] Chat(LobbyScreenListener lobby)
	{
		return lobby.chatControl.messageContainer.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}

	// the page the screen opened has loaded: its guiLoaded played
	static void PageLoaded(string page)
	{
		LansaNixView view = UnityEngine.Object.FindObjectOfType<LansaNixView>();
		Assert.True(Menus.RunUntil(() => view.View.GetLastLoadedPath() == "coui://uiresources/MarsGameUI/" + page, 60));
		Assert.Equal(1, RendererStandIn.CallBound(view.View.GetId(), "guiLoaded", "[]"));
	}

	// A lobby the other game made, of the given size: it carries this version under the browser's filter key.
	internal static CSteamID HostLobby(SteamPeer peer, string version = null, int maxPlayers = 4)
	{
		CSteamID lobby = CSteamID.Nil;
		peer.Run(() =>
		{
			Callback<LobbyEnter_t>.Create(e => lobby = new CSteamID(e.m_ulSteamIDLobby));
			SteamMatchmaking.CreateLobby(ELobbyType.k_ELobbyTypePublic, maxPlayers);
		});
		peer.RunCallbacks();
		peer.Run(() => SteamMatchmaking.SetLobbyData(lobby, "marsGame", version ?? ModPath.VersionPlusModOnly));
		return lobby;
	}

	// A new process started as "<program> +connect_lobby <id>": the runtime's copy of the command line, and the start
	// screen's once-per-process look at it.
	internal static void LaunchArguments(params string[] args)
	{
		typeof(Environment).GetField("s_commandLineArgs", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, args);
		typeof(StartScreenListener).GetField("mFirstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
	}

	[Fact]
	public void CreatedLobbyTakesAPlayerWhoChatsAndReadiesThenBothReachTheGame()
	{
		MainScreenListener main = Menus.Start();
		using (SteamPeer bob = Player("Bob"))
		{
			uint page = Menus.OpenPage(main, MenuScreen.CreateLobby, "createlobby.html");
			Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"1,2,0\"]"));	// MAX_PLAYERS 2
			Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"3,0,0\"]"));	// CREATE_LOBBY
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 60));
			LobbyScreenListener lobby = UnityEngine.Object.FindObjectOfType<LobbyScreenListener>();
			CSteamID me = AppMain.gApp.SteamManager.GetSteamID;

			CSteamID lobbyId = FindLobby(bob);
			Assert.True(lobbyId.IsValid());
			bob.Run(() => SteamMatchmaking.JoinLobby(lobbyId));
			bob.RunCallbacks();
			PeerSend(bob, me, 69, 0, 1, 1, 0);	// LobbyData: handicap, ready, team, gender
			Assert.True(Menus.RunUntil(() => lobby.buttonStartGame.GetComponent<Button>().interactable, 120));
			Assert.Contains(Chat(lobby), t => t.Contains("Bob"));	// joined
			byte[] hello = Encoding.Unicode.GetBytes("hello");
			bob.Run(() => SteamMatchmaking.SendLobbyChatMsg(lobbyId, hello, hello.Length));
			Assert.True(Menus.RunUntil(() => Chat(lobby).Any(t => t.Contains("hello")), 60));

			Menus.Click(lobby.buttonStartGame);
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<GameStartingScreenListener>() != null, 60));
			PageLoaded("gameStarting.html");
			Assert.Equal(128, PeerRead(bob).Last(p => p[0] != 130)[0]);	// GameStarting

			// Bob joins until the server runs the game, then its updates come
			List<byte[]> got = new List<byte[]>();
			Assert.True(Menus.RunUntil(() => { PeerSend(bob, me, 64, 0); got.AddRange(PeerRead(bob)); return got.Any(p => p[0] == 134); }, 600));
			Assert.True(Menus.RunUntil(() => AppMain.gApp.gameClient() != null, 600));
			Assert.True(Menus.RunUntil(() => { got.AddRange(PeerRead(bob)); return got.Any(p => p[0] == 132 || p[0] == 133); }, 600));
			Assert.Equal(GameModeType.MULTIPLAYER, AppMain.gApp.GameMode);
			Assert.Equal(2, AppMain.gApp.NetworkP2P.ConnectionData.NumActivePlayers);

			// each founds: I by a click on the map, Bob by the action his click sends; then the turns count
			IGameClient game = AppMain.gApp.gameClient();
			ClickJobTests.HudLoaded();
			ClickJobTests.FoundByClick();
			IPlayerClient mine = AppMain.gApp.activePlayerClient();
			IPlayerClient bobs = game.playerClient((PlayerType)(1 - (int)mine.getPlayer()));
			HQType hq = mine.getHQ();
			ITileClient bobsSite = game.tileClientAll().First(t => bobs.canFound(t, hq));
			PeerSend(bob, me, Action(bobs.getPlayer(), GameAction.ItemType.FOUND, bobsSite.getID(), (int)hq));
			Assert.True(Menus.RunUntil(() => bobs.getHQ() == hq && game.getTurnCount() > 1, 600));
		}
	}

	[Fact]
	public void CommandLineJoinsTheFriendsLobbyAndTheJoinPromptsYesJoinsAnother()
	{
		string[] args = Environment.GetCommandLineArgs();
		SteamStandIn.HubFolder = null;
		using (SteamPeer bob = Player("Bob"))
		using (SteamPeer carol = Player("Carol"))
		{
			try
			{
				CSteamID lobbyId = HostLobby(bob);
				LaunchArguments(args[0], "+connect_lobby", lobbyId.m_SteamID.ToString());
				Menus.Start();
				Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 120));
				Assert.True(AppMain.gApp.SteamManager.IsCurrentLobby(lobbyId));
				Assert.Equal(2, bob.Run(() => SteamMatchmaking.GetNumLobbyMembers(lobbyId)));

				// "Join game" on Bob in the overlay: already there, so no prompt
				Assert.True(SteamStandIn.JoinFriendFromOverlay(bob.SteamID));
				EngineLoop.RunFrame();
				Assert.False(JoinLobbyDialog.displayDialog);

				// the owner kicks: out of the lobby, back to the browser, which lists the lobby again; Join goes back in
				PeerSend(bob, AppMain.gApp.SteamManager.GetSteamID, 131);
				Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<FindLobbyScreenListener>() != null, 60));
				Assert.Equal(1, bob.Run(() => SteamMatchmaking.GetNumLobbyMembers(lobbyId)));
				FindLobbyScreenListener browser = UnityEngine.Object.FindObjectOfType<FindLobbyScreenListener>();
				Assert.True(Menus.RunUntil(() => browser.serverListStack.GetComponentsInChildren<FindLobbyListing>().Length == 1, 60));
				EngineLoop.RunFrame();
				Menus.Click(browser.buttonJoin);
				Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 60));
				Assert.True(AppMain.gApp.SteamManager.IsCurrentLobby(lobbyId));

				// on Carol, in another lobby: the prompt, whose Yes (drawn 80 to 100 pixels below the screen's middle) joins hers
				CSteamID other = HostLobby(carol);
				Assert.True(SteamStandIn.JoinFriendFromOverlay(carol.SteamID));
				EngineLoop.RunFrame();
				Assert.True(JoinLobbyDialog.displayDialog);
				Input.SetMousePosition(new Vector3(Screen.width * 0.5f - 180f, Screen.height * 0.5f - 90f, 0f));
				Input.PressMouseButton(0);
				EngineLoop.RunFrame();
				Input.ReleaseMouseButton(0);
				Assert.True(Menus.RunUntil(() => AppMain.gApp.SteamManager.IsCurrentLobby(other), 60));
				Assert.False(JoinLobbyDialog.displayDialog);
			}
			finally
			{
				LaunchArguments(args);
			}
		}
	}

	[Fact]
	public void CommandLineLobbyOfAnotherVersionIsLeftWithAWarning()
	{
		string[] args = Environment.GetCommandLineArgs();
		SteamStandIn.HubFolder = null;
		using (SteamPeer bob = Player("Bob"))
		{
			try
			{
				CSteamID lobbyId = HostLobby(bob, "0.0.0");
				LaunchArguments(args[0], "+connect_lobby", lobbyId.m_SteamID.ToString());
				Menus.Start();
				Assert.True(Menus.RunUntil(() => PopupManager.getPopupManager().GetComponentsInChildren<PopupDefault>().Any(p => p.title.text == AppMain.TEXT("TEXT_STARTSCREEN_MESSAGE_DIFFERENT_VERSION_TITLE")), 120));
				Assert.Equal(1, bob.Run(() => SteamMatchmaking.GetNumLobbyMembers(lobbyId)));
				Assert.False(AppMain.gApp.SteamManager.IsCurrentLobby(lobbyId));
				Assert.Equal(MenuScreen.Start, MainScreenListener.screenIndex);
			}
			finally
			{
				LaunchArguments(args);
			}
		}
	}

	// a row's control clicked, then the entry of the list it opens
	static void Pick(Component control, string label)
	{
		((IPointerClickHandler)control).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
		Menus.Click(DropdownList.getDropdownList().GetComponentsInChildren<TextButton>().Last(b => b.label.text == label));
	}

	// The owner's row: team and handicap picked on its dropdowns. The owner's kick (the player's row, its menu, then
	// Yes): the player is told to leave, and told again each time he comes back.
	[Fact]
	public void OwnersRowSetsTeamAndHandicapAndKickedPlayerIsKickedAgainOnComingBack()
	{
		MainScreenListener main = Menus.Start();
		using (SteamPeer bob = Player("Bob"))
		{
			uint page = Menus.OpenPage(main, MenuScreen.CreateLobby, "createlobby.html");
			Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"3,0,0\"]"));	// CREATE_LOBBY
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 60));
			LobbyScreenListener lobby = UnityEngine.Object.FindObjectOfType<LobbyScreenListener>();
			CSteamID lobbyId = FindLobby(bob);
			bob.Run(() => SteamMatchmaking.JoinLobby(lobbyId));
			PeerSend(bob, AppMain.gApp.SteamManager.GetSteamID, 69, 0, 0, 1, 0);
			Assert.True(Menus.RunUntil(() => Chat(lobby).Any(t => t.Contains("Bob")), 60));
			EngineLoop.RunFrame();

			LobbyPlayerListing[] rows = lobby.stackPlayers.GetComponentsInChildren<LobbyPlayerListing>();
			Pick(rows[0].dropdownTeam, "3");
			Pick(rows[0].dropdownDifficulty, AppMain.TEXT(AppMain.gApp.infos().handicaps()[1].meName));
			Assert.Equal(2, AppMain.gApp.SteamManager.lobbyMemberSettings.TeamNumber);
			Assert.Equal(1, AppMain.gApp.SteamManager.lobbyMemberSettings.Handicap);

			Pick(rows.Single(r => r.SteamID == bob.SteamID.m_SteamID), AppMain.TEXT("TEXT_LOBBYSCREEN_CONTEXT_MENU_KICK"));
			TextButton yes = PopupManager.getPopupManager().GetComponentsInChildren<PopupDefault>().Last().buttonGroup.GetComponentsInChildren<TextButton>()[0];
			Menus.Click(yes);
			Assert.Equal(new byte[] { 131 }, PeerRead(bob).Single(p => p[0] != 130));

			bob.Run(() => SteamMatchmaking.LeaveLobby(lobbyId));
			bob.Run(() => SteamMatchmaking.JoinLobby(lobbyId));
			List<byte[]> got = new List<byte[]>();
			Assert.True(Menus.RunUntil(() => { got.AddRange(PeerRead(bob)); return got.Any(p => p[0] == 131); }, 60));
		}
	}
}
