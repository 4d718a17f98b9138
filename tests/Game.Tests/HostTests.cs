using System;
using System.IO;
using System.Linq;
using Host;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The start (host/) as the README runs it: the host's options and scene table, then the player loop. Each test is a
// fresh start in this process (EngineLoop.Reset) on the one user-data folder GameFileIO keeps for the process.
public class HostTests : IDisposable
{
	const uint APP_ID = 480;	// the app SteamManager names

	// what a new process starts with, for the tests that come after
	public void Dispose()
	{
		EngineLoop.Reset();
		MainScreenListener.screenIndex = MainScreenListener.MenuScreen.Splash;
		SteamStandIn.SetAppOwnedForTest(APP_ID, false);
		RendererStandIn.TakeFactory();
	}

	static string UserData(string file) { return Path.Combine(GameFileIO.UserDataPath, file); }

	static void EmptyUserData()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "host-tests-" + Environment.ProcessId);
		if (Directory.Exists(GameFileIO.UserDataPath)) Directory.Delete(GameFileIO.UserDataPath, true);
		Directory.CreateDirectory(GameFileIO.UserDataPath);
	}

	// A fresh start as a new process would make it; the user-data folder emptied unless the test carries on from the last start.
	internal static int Start(bool keepUserData, params string[] options)
	{
		EngineLoop.Reset();
		SteamStandIn.HubFolder = null;
		MainScreenListener.screenIndex = MainScreenListener.MenuScreen.Splash;	// the menu a new process opens on
		if (!keepUserData) EmptyUserData();
		string[] args = new string[options.Length + 2];
		args[0] = "--data";
		args[1] = GameFileIO.UserDataPath;
		options.CopyTo(args, 2);
		return Program.Start(args);
	}

	// Behind the checks: this test's own account owns the app, and the renderer has a factory from the stand-in's test entry.
	internal static void BehindTheChecks()
	{
		SteamStandIn.SetAppOwnedForTest(APP_ID, true);
		RendererStandIn.GiveFactory();
	}

	// Frames until done; the main camera's page plays its part (the stand-in runs no page script): guiLoaded once loaded.
	internal static bool RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !EngineLoop.HasQuit; i++)
		{
			if (done()) return true;
			EngineLoop.RunFrame();
			LansaNixView page = Camera.main == null ? null : Camera.main.GetComponent<LansaNixView>();
			if (page != null && page.View != null && page.View.GetId() != sLoadedPage)
			{
				sLoadedPage = page.View.GetId();
				RendererStandIn.CallBound(sLoadedPage, "guiLoaded", "[]");
			}
		}
		return done();
	}

	static uint sLoadedPage;

	internal static IGameClient Client { get { return AppMain.gApp == null ? null : AppMain.gApp.gameClient(); } }

	// A default skirmish from the MainGame scene, run until its turn has advanced past `turns`; `replay` is the size of
	// replay.bin when the client began.
	internal static IGameClient PlaySkirmish(int turns, out long replay)
	{
		BehindTheChecks();
		Start(false, "--scene", "MainGame");
		Assert.True(RunUntil(() => Client != null, 600));
		Assert.NotNull(AppMain.gApp.gameServer());
		replay = new FileInfo(UserData("replay.bin")).Length;
		IGameClient client = Client;
		Assert.True(RunUntil(() => client.getTurnCount() > turns, 20000));
		return client;
	}

	// Leaving mid-way, as the game menu's exit does; returns the turn the save was written at.
	internal static int LeaveGame(IGameClient client)
	{
		AppMain.gApp.setExitCurrentGame(true);
		Assert.True(RunUntil(() => Client == null, 60));
		return client.getTurnCount();
	}

	[Fact]
	public void PlainStartBootsAndQuitsAtTheSteamCheck()
	{
		SteamStandIn.SetAppOwnedForTest(APP_ID, false);
		RendererStandIn.TakeFactory();
		EngineLoop.Reset();
		EmptyUserData();

		Assert.Equal(0, Program.Main(new[] { "--data", GameFileIO.UserDataPath, "--frames", "600" }));

		Assert.True(EngineLoop.HasQuit);
		Assert.Equal(1, Time.frameCount);
		Assert.Null(AppMain.gApp);
		string log = File.ReadAllText(UserData("Logs/output.txt"));
		Assert.Contains("AppMain Started...", log);
		Assert.Contains("LansaNix: the renderer was not initialised (License key refused)", log);
		Assert.True(File.Exists(UserData("OptionsSave.xml")));
	}

	[Fact]
	public void MainMenuIsReachedBehindTheChecks()
	{
		BehindTheChecks();
		Start(false);

		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<StartScreenListener>() != null, 600));
		StartScreenListener menu = UnityEngine.Object.FindObjectOfType<StartScreenListener>();
		Assert.Equal(6, menu.buttonStack.GetComponentsInChildren<TextButton>().Length);
		Assert.True(AppMain.gApp.SteamManager.Initialized());
		Assert.False(EngineLoop.IsQuitting);
	}

	[Fact]
	public void DefaultSkirmishRunsRecordsAndSavesWhenLeft()
	{
		long replay;
		IGameClient client = PlaySkirmish(2, out replay);
		Assert.False(AppMain.gApp.ValidSaveGame(false, 0));

		LeaveGame(client);

		Assert.True(new FileInfo(UserData("replay.bin")).Length > replay);
		Assert.True(AppMain.gApp.ValidSaveGame(false, 0));
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<SinglePlayerScreenListener>() != null, 600));
	}

	// the HUD page's click as its script sends it ("data1,data2,data3")
	internal static void HudClick(ItemType item, int data2, int data3)
	{
		Assert.Equal(1, RendererStandIn.CallBound(Camera.main.GetComponent<LansaNixView>().View.GetId(), "buttonClick", "[\"" + (int)item + "," + data2 + "," + data3 + "\"]"));
	}

	// The player founds with the HUD's button and a click of the scripted mouse on the map, then orders a building from
	// the HUD; the AIs build too. Two thousand frames go by, no exception logged, then the game menu's "Save and
	// exit" writes the save and the menu comes back.
	[Fact]
	public void SkirmishWithConstructionsRunsCleanThenSaveAndExitReturnsToTheMenu()
	{
		long replay;
		IGameClient client = PlaySkirmish(0, out replay);
		IPlayerClient me = AppMain.gApp.activePlayerClient();
		HudClick(ItemType.FOUND, 0, 0);
		ClickJobTests.ClickTile(t => me.canFound(t, 0));
		Assert.True(RunUntil(() => me.getHQ() != HQType.NONE, 600));
		HudClick(ItemType.CONSTRUCT, 0, 0);
		ClickJobTests.ClickTile(t => me.canConstruct(t, 0, true, true, true));

		int ordered = Time.frameCount;
		RunUntil(() => Time.frameCount >= ordered + 2000, 2000);
		Assert.Contains(client.tileClientAll(), t => (t.isConstruction() || t.isBuilding()) && t.getOwner() == me.getPlayer());
		Assert.Contains(client.tileClientAll(), t => (t.isConstruction() || t.isBuilding()) && t.getOwner() != me.getPlayer());
		Assert.DoesNotContain("[Exception]", File.ReadAllText(UserData("Logs/output.txt")));

		HudClick(ItemType.MENU, 0, 0);
		HudClick(ItemType.POPUP_CHOICE, (int)OptionScreen.Choices.EXIT_GAME, 0);
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<SinglePlayerScreenListener>() != null, 600));
		Assert.True(AppMain.gApp.ValidSaveGame(false, 0));
	}

	[Fact]
	public void QuickLaunchResumesTheSaveAtItsTurn()
	{
		long recorded;
		int saved = LeaveGame(PlaySkirmish(2, out recorded));

		Start(true, "--scene", "MainGame", "--quick-launch");
		Assert.True(RunUntil(() => Client != null, 600));

		Assert.Equal(saved, Client.getTurnCount());
		Assert.NotNull(AppMain.gApp.gameServer());
	}

	[Fact]
	public void RecordedReplayPlaysBackFromTheMenu()
	{
		long recorded;
		int turn = LeaveGame(PlaySkirmish(2, out recorded));
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<SinglePlayerScreenListener>() != null, 600));

		TextButton replay = Array.Find(UnityEngine.Object.FindObjectsOfType<TextButton>(), b => b.label.text == AppMain.TEXT("TEXT_SINGLEPLAYER_REPLAY"));
		((IPointerClickHandler)replay).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
		Assert.True(RunUntil(() => Client != null, 600));

		Assert.True(AppMain.gApp.IsPlayback);
		Assert.Null(AppMain.gApp.gameServer());
		Assert.True(RunUntil(() => Client.getTurnCount() >= turn, 20000));
	}
}
