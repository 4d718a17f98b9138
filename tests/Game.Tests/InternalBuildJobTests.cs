/*
 * Switches the game into an internal build for each test and back after it. The constructor and
 * Dispose call SetInternalBuild, which rewrites the internalBuild flag in the build's Version.xml
 * and drops the values already read from it, so the next read sees the new flag. One test drives
 * the menus into the shipped scenario, wins it with the win key and checks the scenarios save. The
 * other test plays a skirmish, uses F11 and F5, and follows the HUD into the loaded game. Dispose
 * also restores the engine loop, the menu index, Steam ownership and the renderer factory for the
 * next test class.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OffworldInterfaces;
using UnityEngine;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// Jobs offered only in an internal build (the scenarios, F11 and F5): InternalData/Version is flipped in the build's
// output for these tests alone and put back after.
public class InternalBuildJobTests : IDisposable
{
	static readonly string VersionFile = Path.Combine(AppContext.BaseDirectory, "Resources/InternalData/Version.xml");

	static void SetInternalBuild(bool internalBuild)
	{
		// Only the opposite value is replaced: SetInternalBuild(true) turns "<internalBuild>false"
		// into "<internalBuild>true". If the file already holds the wanted value, nothing matches
		// and the file is written back unchanged.
		File.WriteAllText(VersionFile, File.ReadAllText(VersionFile).Replace("<internalBuild>" + (!internalBuild).ToString().ToLower(), "<internalBuild>" + internalBuild.ToString().ToLower()));
		UnityEngine.Object.DestroyImmediate(Resources.Load<TextAsset>("InternalData/Version"));	// read again
		// Version's private static versionData and FindLobbyScreenListener's lobbyFilter are
		// nulled through reflection, because both were filled from the version read before the
		// flip.
		typeof(Version).GetField("versionData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(FindLobbyScreenListener).GetField("lobbyFilter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);	// its SteamVersionKey was the version's
	}

	/// <summary>
	/// xUnit makes a new instance for each test, so every test runs with the flag set and Dispose
	/// clears it after that test.
	/// </summary>
	public InternalBuildJobTests() { SetInternalBuild(true); }

	public void Dispose()
	{
		SetInternalBuild(false);
		EngineLoop.Reset();
		MainScreenListener.screenIndex = MenuScreen.Splash;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		RendererStandIn.TakeFactory();
	}

	/// <summary>
	/// All keys go down in one frame and up in the next, so a chord such as LeftControl with W is
	/// seen with both keys held in the same frame.
	/// </summary>
	static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys) Input.PressKey(key);
		EngineLoop.RunFrame();
		foreach (KeyCode key in keys) Input.ReleaseKey(key);
		EngineLoop.RunFrame();
	}

	static TextButton Button(GameObject stack, string label)
	{
		// Single throws if no button, or more than one, carries the label.
		return stack.GetComponentsInChildren<TextButton>().Single(b => b.label.text == label);
	}

	[Fact]
	public void ShippedScenarioPlaysFromItsPreviewAndAWinIsSavedAndChecked()
	{
		string assets = Path.Combine(Path.GetTempPath(), "internal-build-" + Environment.ProcessId);
		// The streaming-assets folder is per process and holds an empty Mods folder.
		Directory.CreateDirectory(assets + "/Mods");	// as the shipped build has it
		Application.streamingAssetsPath = assets;
		try
		{
			HostTests.BehindTheChecks();
			// This first start empties the user-data folder. The second start keeps it, so the
			// game boots on the ScenariosSave.bin written between them.
			HostTests.Start(false);
			// an earlier score in a file with one entry the game cannot read: the win's save keeps that file beside it
			File.WriteAllText(GameFileIO.UserDataPath + "/ScenariosSave.bin", "<ScenariosSave><Mod><ModName>NONE</ModName><Completed><Scenario><Name>SCENARIO_EARLIER</Name><Score>3</Score></Scenario></Completed></Mod><Mod><ModName>Broken</ModName></Mod></ScenariosSave>");
			HostTests.Start(true);
			Assert.True(HostTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<StartScreenListener>() != null, 600));
			SinglePlayerScreenListener single = Menus.Open<SinglePlayerScreenListener>(UnityEngine.Object.FindObjectOfType<MainScreenListener>(), MenuScreen.SinglePlayer);
			Menus.Click(Button(single.buttonStack, AppMain.TEXT("TEXT_SINGLEPLAYER_SCENARIOS")));
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<ScenariosScreenListener>() != null, 60));
			ScenariosScreenListener list = UnityEngine.Object.FindObjectOfType<ScenariosScreenListener>();
			Assert.Equal(new[] { "First Claim", "Back" }, list.buttonStack.GetComponentsInChildren<TextButton>().Select(b => b.label.text));

			Menus.Click(Button(list.buttonStack, "First Claim"));
			// Picking a scenario from the list sets no mod.
			Assert.False(ModPath.IsModSet);
			Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<ScenarioPreviewScreenListener>() != null, 60));
			ScenarioPreviewScreenListener preview = UnityEngine.Object.FindObjectOfType<ScenarioPreviewScreenListener>();
			Assert.StartsWith(AppMain.TEXT("TEXT_SCENARIO_FIRST_CLAIM_DESC"), preview.description.text);
			Menus.Click(preview.startButton);
			Assert.True(HostTests.RunUntil(() => HostTests.Client != null && HostTests.Client.getTurnCount() > 2, 20000));
			Assert.Equal(GameModeType.SCENARIOS, AppMain.gApp.GameMode);

			uint page = Camera.main.GetComponent<LansaNixView>().View.GetId();
			Keys(KeyCode.LeftControl, KeyCode.W);	// the internal build's win key
			Assert.True(HostTests.RunUntil(() => RendererStandIn.LastEvent(page, "showWinScreen") != null, 600));
			// Space is pressed again on every frame until the page has been sent
			// showPostGameScreen, which takes the game past the win screen.
			Assert.True(HostTests.RunUntil(() => { Keys(KeyCode.Space); return RendererStandIn.LastEvent(page, "showPostGameScreen") != null; }, 600));
			Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"" + (int)PostGameScreen.PostGameScreenItemTypes.EXIT_GAME + ",0,0\"]"));

			Assert.True(HostTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<ScenariosScreenListener>() != null, 600));
			Assert.Contains("SCENARIO_FIRST_CLAIM", File.ReadAllText(GameFileIO.UserDataPath + "/ScenariosSave.bin"));
			Assert.True(AppMain.gApp.ScenariosData.IsScenarioComplete("SCENARIO_FIRST_CLAIM"));
			// The earlier score survives in the .unreadable copy, while the new win is written to
			// ScenariosSave.bin.
			Assert.Contains("SCENARIO_EARLIER", File.ReadAllText(GameFileIO.UserDataPath + "/ScenariosSave.bin.unreadable"));
		}
		finally
		{
			// These steps undo the streaming path, the folder and any mod, so later tests never
			// see them.
			Application.streamingAssetsPath = null;
			Directory.Delete(assets, true);
			ModPath.ClearMod();
		}
	}

	[Fact]
	public void AfterF11AndF5TheHudFollowsTheLoadedGameAndItsWin()
	{
		long replay;
		IGameClient saved = HostTests.PlaySkirmish(2, out replay);
		uint page = Camera.main.GetComponent<LansaNixView>().View.GetId();
		Keys(KeyCode.F11);
		Keys(KeyCode.RightBracket);	// the internal build's money key: the running game now differs from the save
		Keys(KeyCode.F5);

		IGameClient loaded = HostTests.Client;
		Assert.NotSame(saved, loaded);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == "Terrain"));
		// The funds shown on the HUD must equal the loaded client's money as Utils.makeMoney
		// formats it, so the HUD follows the new client and not the saved one.
		Assert.True(HostTests.RunUntil(() => RendererStandIn.LastEvent(page, "updateGameData").Contains("\"funds\":\"" + Utils.makeMoney(loaded.playerClient(AppMain.gApp.getActivePlayer()).getMoney(), false, false) + "\""), 60));

		Keys(KeyCode.LeftControl, KeyCode.W);
		// The same page id still receives showWinScreen after the load.
		Assert.True(HostTests.RunUntil(() => RendererStandIn.LastEvent(page, "showWinScreen") != null, 600));
	}
}
