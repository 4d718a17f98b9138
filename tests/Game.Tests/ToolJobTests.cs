using System;
using System.IO;
using System.Linq;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// The daily challenge, the stats screen, screenshots, the map editor and the micro-benchmarks, each through the
// program's own code.
public class ToolJobTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
		MainScreenListener.screenIndex = MenuScreen.Splash;
		SteamStandIn.SetAppOwnedForTest(480, false);
		SteamStandIn.SetServerTimeForTest(DateTime.UtcNow);
		RendererStandIn.TakeFactory();
	}

	static IGameClient Client { get { return AppMain.gApp == null ? null : AppMain.gApp.gameClient(); } }

	// The single-player screen's daily button at the given server time; returns the client of the game it starts.
	static IGameClient PlayDaily(DateTime serverTime)
	{
		MainScreenListener.screenIndex = MenuScreen.Splash;	// the menu a new process opens on
		MainScreenListener main = Menus.Start();
		SteamStandIn.SetServerTimeForTest(serverTime);
		SinglePlayerScreenListener screen = Menus.Open<SinglePlayerScreenListener>(main, MenuScreen.SinglePlayer);
		Menus.Click(screen.GetComponentsInChildren<TextButton>(true).Single(b => b.label.text == AppMain.TEXT("TEXT_SINGLEPLAYER_DAILY_GAME")));
		Assert.True(Menus.RunUntil(() => Client != null, 600));
		return Client;
	}

	static string Map(IGameClient game)
	{
		IMapClient map = game.mapClient();
		return string.Concat(Enumerable.Range(0, map.numTiles()).Select(i => game.tileClient(i).getTerrain() + "/" + game.tileClient(i).getHeight() + ";"));
	}

	[Fact]
	public void DailyChallengeGivesTheSameSeedAndMapAllDay()
	{
		IGameClient morning = PlayDaily(new DateTime(2026, 3, 5, 1, 0, 0, DateTimeKind.Utc));
		Assert.Equal(GameModeType.DAILY_CHALLENGE, AppMain.gApp.GameMode);
		Assert.Equal((int)(new DateTimeOffset(2026, 3, 5, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds() / 86400), morning.getSeed());
		Assert.Equal(morning.infos().Globals.CHALLENGE_HANDICAP, morning.playerClient(AppMain.gApp.getActivePlayer()).getHandicap());
		string map = Map(morning);

		IGameClient evening = PlayDaily(new DateTime(2026, 3, 5, 23, 0, 0, DateTimeKind.Utc));
		Assert.Equal(morning.getSeed(), evening.getSeed());
		Assert.Equal(map, Map(evening));

		Assert.NotEqual(morning.getSeed(), PlayDaily(new DateTime(2026, 3, 6, 1, 0, 0, DateTimeKind.Utc)).getSeed());
	}

	// The stats screen's chain (stats board, its players, my stats) run to the end; returns the stats it shows.
	static SteamStatsData StatsScreen()
	{
		MainScreenListener.screenIndex = MenuScreen.Splash;
		return MultiplayerJobTests.StatsScreen(Menus.Start());
	}

	[Fact]
	public void AGameLostGoesUpInTheStatsScreen()
	{
		SteamStatsData before = StatsScreen();

		IGameClient game = PlayDaily(DateTime.UtcNow);
		LansaNixView hud = Camera.main.GetComponent<LansaNixView>();
		Assert.True(Menus.RunUntil(() => hud.View != null, 60));
		RendererStandIn.CallBound(hud.View.GetId(), "guiLoaded", "[]");	// the HUD page's part; HUDListener's first update then registers the stats
		IPlayerClient me = AppMain.gApp.activePlayerClient();
		HQType hq = Enumerable.Range(0, (int)game.infos().HQsNum()).Select(h => (HQType)h).First(h => game.tileClientAll().Any(t => me.canFound(t, h)));
		GameAction.sendFound(game.tileClientAll().First(t => me.canFound(t, hq)), hq);
		Assert.True(Menus.RunUntil(() => me.getHQ() == hq, 600));
		GameAction.sendConcede();
		Assert.True(Menus.RunUntil(() => me.isConcede(), 600));
		EngineLoop.RunFrame();

		SteamStatsData after = StatsScreen();
		Assert.Equal(before.totalSinglePlayerGamesLost + 1, after.totalSinglePlayerGamesLost);
		Assert.Equal(before.numSinglePlayerGamesLostAs[(int)hq] + 1, after.numSinglePlayerGamesLostAs[(int)hq]);
	}

	[Fact]
	public void CtrlPrintSavesAScreenshotAndSaysWhere()
	{
		Menus.Start();
		string folder = GameFileIO.UserDataPath + "/Screenshots";
		if (Directory.Exists(folder)) Directory.Delete(folder, true);

		Input.PressKey(KeyCode.LeftControl);
		Input.PressKey(KeyCode.Print);
		EngineLoop.RunFrame();
		Input.ReleaseKey(KeyCode.Print);
		EngineLoop.RunFrame();	// AppMain updates before the renderer's system, so its menu sees the key a frame later
		Input.ReleaseKey(KeyCode.LeftControl);

		byte[] png = File.ReadAllBytes(Directory.GetFiles(folder, "*.png").Single());
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		Assert.Equal(Camera.main.pixelWidth * 2, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
		System.Collections.IList shown = (System.Collections.IList)typeof(MDebugUtils).GetField("mMessages", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(AppMain.gApp.DebugUtils);
		Assert.Equal("2X screenshot saved to " + folder, (string)shown[0].GetType().GetField("text").GetValue(shown[0]));
	}

	// the heights of the editor's tile objects (their y)
	static float[] Grid()
	{
		return GameObject.Find("TilesParent").GetComponentsInChildren<Transform>().Where(t => t.name != "TilesParent").Select(t => t.position.y).ToArray();
	}

	[Fact]
	public void MapEditorBrushesResizeAndGenerateTheGrid()
	{
		// the editor's own scene, as the start opens it
		HostTests.Start(false, "--scene", "MapEditor");
		EngineLoop.RunFrame();
		MapEditor editor = UnityEngine.Object.FindObjectOfType<MapEditor>();
		Assert.Equal(56 * 56, Grid().Length);	// the terrain grid rims the 48 x 48 tiles
		float flat = Grid()[0];

		// a raise stroke on the middle tile
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Input.PressMouseButton(0);
		EngineLoop.RunFrame();
		Input.ReleaseMouseButton(0);
		EngineLoop.RunFrame();
		Assert.Single(Grid(), y => y > flat);

		editor.SetMapSize(32, 40);
		EngineLoop.RunFrame();
		Assert.Equal(40 * 48, Grid().Length);
		Assert.Single(Grid(), y => y > flat);

		editor.UseMapGenerator();
		Assert.True(Grid().Distinct().Count() > 1);
	}

	[Fact]
	public void MicroBenchmarksLogTheirCostPerIteration()
	{
		System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		Application.LogCallback listen = (text, stack, type) => log.Add(text);
		Application.logMessageReceived += listen;
		try
		{
			HostTests.Start(false, "--scene", "PerformanceTest");
			EngineLoop.RunFrame();
		}
		finally
		{
			Application.logMessageReceived -= listen;
		}

		Assert.Equal("overheadPerIteration", log[0].Split(':')[0]);
		Assert.Equal("dynamic-pred", log[log.Count - 1].Split(':')[0]);	// the last of the runs
		Assert.All(log, line => Assert.Matches(@"^[^:]+: (< 1|[0-9,]+)ns$", line));
		Assert.Equal(log.Count, log.Select(line => line.Split(':')[0]).Distinct().Count());
	}
}
