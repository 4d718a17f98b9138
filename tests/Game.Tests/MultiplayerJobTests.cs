/*
 * Drives two-player Steam jobs end to end: each test scripts the other player as a SteamPeer made
 * by LobbyJobTests, steps the engine with Menus.RunUntil or HostTests.RunUntil, and reads the
 * result off the screens, the lobby state or the statistics. Dispose ends the program after every
 * test, so each test starts its own. Tests that host lobbies clear SteamStandIn.HubFolder first.
 * The statistics test plays two games through PlayUntilOneConcedes with a Restart between them,
 * then compares StatsScreen readings with the leaderboard that a third peer downloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// Two players meeting through the Steam stand-in: the lobby browser's filters, the statistics of a multiplayer game,
// a start into a friend's lobby, a kick; the other player is scripted (SteamPeer).
public class MultiplayerJobTests : IDisposable
{
	/// <summary>
	/// xUnit calls this after each test; a new HostTests disposed at once does that class's
	/// teardown, ending the program this test left running.
	/// </summary>
	public void Dispose() { new HostTests().Dispose(); }

	/// <summary>
	/// Counts the listing rows now under the browser's list; the waits poll this until the lobby
	/// search results have been drawn.
	/// </summary>
	static int Listed(FindLobbyScreenListener browser)
	{
		return browser.serverListStack.GetComponentsInChildren<FindLobbyListing>().Length;
	}

	[Fact]
	public void MaxPlayersFilterNarrowsTheBrowsersList()
	{
		SteamStandIn.HubFolder = null;
		using (SteamPeer bob = LobbyJobTests.Player("Bob"))
		using (SteamPeer carol = LobbyJobTests.Player("Carol"))
		{
			LobbyJobTests.HostLobby(bob);
			// Carol's lobby is capped at two players and Bob's uses HostLobby's default, so the
			// "2" filter leaves only Carol's.
			LobbyJobTests.HostLobby(carol, maxPlayers: 2);
			FindLobbyScreenListener browser = Menus.Open<FindLobbyScreenListener>(Menus.Start(), MenuScreen.FindLobby);
			// Both lobbies must be listed before filtering; otherwise a count of one could just be
			// a search still filling in.
			Assert.True(Menus.RunUntil(() => Listed(browser) == 2, 120));

			// the filter panel's "max players" dropdown, its choice "2"
			DropdownControl maxPlayers = browser.filterOptionsGrid.GetComponentsInChildren<DropdownControl>().First();
			((IPointerClickHandler)maxPlayers).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
			// Last, because entries the list replaced are only removed at the end of the frame.
			Menus.Click(DropdownList.getDropdownList().GetComponentsInChildren<TextButton>().Last(b => b.label.text == "2"));

			Assert.True(Menus.RunUntil(() => Listed(browser) == 1, 180));
			// "1 / 2" is Carol alone in her two-player lobby, which confirms the listing left is
			// hers.
			Assert.Equal("1 / 2", browser.serverListStack.GetComponentInChildren<FindLobbyListing>().serverPlayersText.text);
		}
	}

	static PopupDefault[] Popups()
	{
		// Passing true includes inactive popups, so Assert.Empty below also catches hidden ones.
		return PopupManager.getPopupManager().GetComponentsInChildren<PopupDefault>(true);
	}

	[Fact]
	public void FirstStartIntoAFriendsLobbyEndsOnTheLobbyWithOnlyTheWelcomeToClose()
	{
		// Kept so the finally block can put the real arguments back; otherwise later starts would
		// still carry +connect_lobby.
		string[] args = Environment.GetCommandLineArgs();
		SteamStandIn.HubFolder = null;
		using (SteamPeer bob = LobbyJobTests.Player("Bob"))
		{
			try
			{
				CSteamID lobbyId = LobbyJobTests.HostLobby(bob);
				// The process path, then +connect_lobby and the lobby id, so the start below heads
				// into Bob's lobby.
				LobbyJobTests.LaunchArguments(args[0], "+connect_lobby", lobbyId.m_SteamID.ToString());
				HostTests.BehindTheChecks();
				HostTests.Start(false);	// an empty user folder: the first start, which welcomes the player
				Assert.True(HostTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 600));
				// One more frame, so that popups raised when the lobby screen appeared exist
				// before they are counted.
				EngineLoop.RunFrame();

				// Single fails on zero popups or on more than one, so the welcome must be the only
				// popup.
				PopupDefault welcome = Popups().Single();
				Assert.Equal(AppMain.TEXT("TEXT_STARTSCREEN_WELCOME_TITLE"), welcome.title.text);
				Menus.Click(welcome.buttonGroup.GetComponentInChildren<TextButton>());
				EngineLoop.RunFrame();
				Assert.Empty(Popups());
				Assert.True(AppMain.gApp.SteamManager.IsCurrentLobby(lobbyId));
			}
			finally
			{
				LobbyJobTests.LaunchArguments(args);
			}
		}
	}

	// The owner kicks a player, and kicks him again as soon as he comes back in.
	[Fact]
	public void KickedPlayerWhoJoinsAgainIsKickedAgain()
	{
		SteamStandIn.HubFolder = null;
		using (SteamPeer bob = LobbyJobTests.Player("Bob"))
		{
			CSteamID lobbyId = LobbyJobTests.HostLobby(bob);
			bool entered = false;
			// Runs on Bob's side; entered turns true on any member entering, and |= keeps it true
			// through later updates until the test clears it.
			bob.Run(() => Callback<LobbyChatUpdate_t>.Create(u => entered |= u.m_rgfChatMemberStateChange == (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered));
			FindLobbyScreenListener browser = Menus.Open<FindLobbyScreenListener>(Menus.Start(), MenuScreen.FindLobby);
			Assert.True(Menus.RunUntil(() => Listed(browser) == 1, 120));
			EngineLoop.RunFrame();
			Menus.Click(browser.buttonJoin);
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 60));
			CSteamID me = AppMain.gApp.SteamManager.GetSteamID;

			LobbyJobTests.PeerSend(bob, me, 131);
			// The assignment inside the lambda points browser at the listener now in the scene,
			// which the next wait and click use.
			Assert.True(Menus.RunUntil(() => (browser = UnityEngine.Object.FindObjectOfType<FindLobbyScreenListener>()) != null, 60));
			Assert.True(Menus.RunUntil(() => Listed(browser) == 1, 120));
			EngineLoop.RunFrame();
			bob.RunCallbacks();
			// Cleared after Bob's pending callbacks have run, so that only the rejoin can set it.
			entered = false;
			Menus.Click(browser.buttonJoin);
			bob.RunCallbacks();	// the owner sees him enter and kicks him again before his game has seen the lobby
			Assert.True(entered);
			LobbyJobTests.PeerSend(bob, me, 131);

			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 60));
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<FindLobbyScreenListener>() != null, 120));
			// The game briefly reached the lobby screen again but ends outside the lobby.
			Assert.False(AppMain.gApp.SteamManager.IsCurrentLobby(lobbyId));
		}
	}

	// The statistics screen's chain (stats board, its players, my stats) run to the end; the stats it shows.
	internal static SteamStatsData StatsScreen(MainScreenListener main)
	{
		SteamStatsScreenListener screen = Menus.Open<SteamStatsScreenListener>(main, MenuScreen.SteamStats);
		// statsData is a private instance field read by reflection; renaming it breaks this
		// helper.
		FieldInfo shown = typeof(SteamStatsScreenListener).GetField("statsData", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Menus.RunUntil(() => shown.GetValue(screen) != null, 60));
		return (SteamStatsData)shown.GetValue(screen);
	}

	// The "stats3" board as another player downloads it: each ranked player's score.
	static Dictionary<CSteamID, int> StatsBoard(SteamPeer peer)
	{
		Dictionary<CSteamID, int> scores = new Dictionary<CSteamID, int>();
		CallResult<LeaderboardScoresDownloaded_t> downloaded = null;
		// Runs as the peer, so the SteamUserStats calls act for that account.
		peer.Run(() =>
		{
			CallResult<LeaderboardFindResult_t> found = CallResult<LeaderboardFindResult_t>.Create((board, failed) =>
			{
				downloaded = CallResult<LeaderboardScoresDownloaded_t>.Create((list, failed2) =>
				{
					// The request asks for global ranks 1 to 100; an entry for a Steam id already
					// seen overwrites its score.
					for (int i = 0; i < list.m_cEntryCount; i++)
					{
						LeaderboardEntry_t entry;
						SteamUserStats.GetDownloadedLeaderboardEntry(list.m_hSteamLeaderboardEntries, i, out entry, new int[1], 1);
						scores[entry.m_steamIDUser] = entry.m_nScore;
					}
				});
				downloaded.Set(SteamUserStats.DownloadLeaderboardEntries(board.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 100));
			});
			found.Set(SteamUserStats.FindOrCreateLeaderboard("stats3", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
			// Two callback passes: the first delivers the find result, which starts the download;
			// the second delivers the downloaded entries.
			peer.RunCallbacks();
			peer.RunCallbacks();
		});
		return scores;
	}

	// A lobby of two made here, the other's part scripted; both found, then one concedes: the other by his message,
	// or this player through the game menu. Played until the game is over.
	static void PlayUntilOneConcedes(MainScreenListener main, SteamPeer other, bool iConcede)
	{
		uint page = Menus.OpenPage(main, MenuScreen.CreateLobby, "createlobby.html");
		Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"1,2,0\"]"));	// MAX_PLAYERS 2
		Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"3,0,0\"]"));	// CREATE_LOBBY
		Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<LobbyScreenListener>() != null, 60));
		LobbyScreenListener lobby = UnityEngine.Object.FindObjectOfType<LobbyScreenListener>();
		CSteamID me = AppMain.gApp.SteamManager.GetSteamID;
		other.Run(() =>
		{
			SteamMatchmaking.AddRequestLobbyListStringFilter("marsGame", ModPath.VersionPlusModOnly, ELobbyComparison.k_ELobbyComparisonEqual);
			SteamMatchmaking.RequestLobbyList();
			// Searches the first ten lobby indices for the one this player owns; First throws if
			// none matches.
			SteamMatchmaking.JoinLobby(Enumerable.Range(0, 10).Select(SteamMatchmaking.GetLobbyByIndex).First(l => SteamMatchmaking.GetLobbyOwner(l) == me));
		});
		LobbyJobTests.PeerSend(other, me, 69, 0, 1, 1, 0);	// LobbyData: handicap, ready, team, gender
		Assert.True(Menus.RunUntil(() => lobby.buttonStartGame.GetComponent<UnityEngine.UI.Button>().interactable, 120));
		Menus.Click(lobby.buttonStartGame);
		// The message is sent again on every poll until a packet the peer reads has 134 as its
		// first byte.
		Assert.True(HostTests.RunUntil(() => { LobbyJobTests.PeerSend(other, me, 64, 0); return LobbyJobTests.PeerRead(other).Any(p => p[0] == 134); }, 600));
		ClickJobTests.HudLoaded();
		IGameClient game = HostTests.Client;
		ClickJobTests.FoundByClick();

		if (iConcede)
		{
			HostTests.HudClick(ItemType.MENU, 0, 0);
			HostTests.HudClick(ItemType.POPUP_CHOICE, (int)OptionScreen.Choices.CONCEDE, 0);
		}
		else
		{
			// His player index is looked up from his Steam id in the connection data, so the
			// concede action is issued in his name.
			PlayerType his = (PlayerType)AppMain.gApp.NetworkP2P.ConnectionData.FindPlayerIndex(new CombinedID(other.SteamID));
			LobbyJobTests.PeerSend(other, me, LobbyJobTests.Action(his, GameAction.ItemType.CONCEDE));
		}
		Assert.True(HostTests.RunUntil(() => game.isGameOver(), 600));
		// One more frame after the game is over, so that the end is handled before the caller goes
		// on.
		EngineLoop.RunFrame();
	}

	static MainScreenListener Restart()
	{
		// Reset so that Menus.Start behaves as a fresh start of the program.
		MainScreenListener.screenIndex = MenuScreen.Splash;	// the menu a new process opens on
		return Menus.Start();
	}

	[Fact]
	public void MultiplayerWinAndLossCountInTheStatisticsUnderTheMultiplayerNamesAndTheStatsBoardRanksThePlayer()
	{
		MainScreenListener main = Menus.Start();
		SteamStatsData before = StatsScreen(main);
		using (SteamPeer bob = LobbyJobTests.Player("Bob"))
			PlayUntilOneConcedes(main, bob, false);
		using (SteamPeer carol = LobbyJobTests.Player("Carol"))
			PlayUntilOneConcedes(Restart(), carol, true);

		SteamStatsData after = StatsScreen(Restart());
		// Both games count as started; Bob's concession gives one win and this player's concession
		// gives one loss.
		Assert.Equal(before.NumMultiPlayerGamesStarted + 2, after.NumMultiPlayerGamesStarted);
		Assert.Equal(before.totalMultiPlayerGamesWon + 1, after.totalMultiPlayerGamesWon);
		Assert.Equal(before.totalMultiPlayerGamesLost + 1, after.totalMultiPlayerGamesLost);
		Assert.Equal(before.NumSinglePlayerGamesStarted, after.NumSinglePlayerGamesStarted);
		// Single-player starts are compared exactly, but won and lost only as a sum, so the check
		// holds however single-player results are split between them.
		Assert.Equal(before.totalSinglePlayerGamesWon + before.totalSinglePlayerGamesLost, after.totalSinglePlayerGamesWon + after.totalSinglePlayerGamesLost);
		using (SteamPeer dave = LobbyJobTests.Player("Dave"))
			Assert.Equal(after.NumMultiPlayerGamesStarted, StatsBoard(dave)[AppMain.gApp.SteamManager.GetSteamID]);
	}
}
