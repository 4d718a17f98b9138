using System;
using System.IO;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;
using Item = OptionsScreenCommon.OptionsScreenUIItem;

// Jobs reached from the menus and the HUD (options, the loss and post-game screens, the review prompt, a HUD click
// reaching the server as a game action), driven through the screens' own controls.
public class MenuJobTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.Reset();
		File.Delete(OptionsFile);	// the options these tests changed; the next start writes the defaults
		MainScreenListener.screenIndex = MenuScreen.Splash;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		RendererStandIn.TakeFactory();
	}

	static string OptionsFile { get { return GameFileIO.UserDataPath + "/OptionsSave.xml"; } }

	static ToggleControl Toggle(OptionsScreenListener screen, Item item)
	{
		return screen.scrollablePanel.GetComponentsInChildren<ToggleControl>(true).First(c => c.actionInfo.data1 == (int)item);
	}

	// a dropdown's choice on its list, which sends the option's action to the screen
	static void Pick(OptionsScreenListener screen, Item item, string label)
	{
		DropdownControl dropdown = screen.scrollablePanel.GetComponentsInChildren<DropdownControl>(true).First(c => c.getOptions()[0].actionInfo.data1 == (int)item);
		((IPointerClickHandler)dropdown).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
		Menus.Click(DropdownList.getDropdownList().GetComponentsInChildren<TextButton>().Last(b => b.label.text == label));	// last: the entries it replaced go at the frame's end
	}

	static TextButton Button(Component screen, string text)
	{
		return screen.GetComponentsInChildren<TextButton>(true).Single(b => b.label.text == AppMain.TEXT(text));
	}

	[Fact]
	public void OptionsOkSavesTheChangedFieldsAndCancelDropsThem()
	{
		string assets = Path.Combine(Path.GetTempPath(), "menu-jobs-" + Environment.ProcessId);
		Application.streamingAssetsPath = assets;	// the install's mods folder (none ships with the build)
		Directory.CreateDirectory(assets + "/Mods");
		Directory.CreateDirectory(GameFileIO.UserDataPath + "/Mods/TestMod/Data");
		File.WriteAllText(GameFileIO.UserDataPath + "/Mods/TestMod/Data/texts.xml",
			"<Root><Entry><zType>TEXT_OPTIONSSCREEN_TITLE</zType><Entries><English>Modded</English></Entries></Entry></Root>");
		MainScreenListener main = Menus.Start();
		bool bloom = AppMain.gApp.GameOptions.graphicsSettings.bloomEnabled;
		OptionsScreenListener screen = Menus.Open<OptionsScreenListener>(main, MenuScreen.Options);
		try
		{
			Toggle(screen, Item.BLOOM).isOn = !bloom;
			Pick(screen, Item.GENDER, OptionsScreenCommon.GetGenderString(GenderType.FEMALE));
			Pick(screen, Item.MODS, "TestMod");
			Assert.Equal("Modded", AppMain.TEXT("TEXT_OPTIONSSCREEN_TITLE"));
			Menus.Click(Button(screen, "TEXT_OPTIONSSCREEN_CREDITS"));
			Assert.Contains(PopupManager.getPopupManager().GetComponentsInChildren<PopupDefault>(), p => p.title.text == AppMain.TEXT("TEXT_OPTIONSSCREEN_CREDITS") && p.description.text.Length > 0);
			Menus.Click(Button(screen, "TEXT_OPTIONSSCREEN_OK"));

			string saved = File.ReadAllText(OptionsFile);
			Assert.Contains("<bloomEnabled>" + (!bloom).ToString().ToLower() + "</bloomEnabled>", saved);
			Assert.Contains("<playerGender>FEMALE</playerGender>", saved);
			Assert.Contains("<mod_v2>TestMod</mod_v2>", saved);
			Assert.Equal(MenuScreen.Start, MainScreenListener.screenIndex);

			screen = Menus.Open<OptionsScreenListener>(main, MenuScreen.Options);
			Toggle(screen, Item.BLOOM).isOn = bloom;
			Pick(screen, Item.MODS, OptionsScreenCommon.GetModString(ModPath.NoMod));
			Menus.Click(Button(screen, "TEXT_OPTIONSSCREEN_CANCEL"));

			Assert.Equal(saved, File.ReadAllText(OptionsFile));
			Assert.Equal(!bloom, AppMain.gApp.GameOptions.graphicsSettings.bloomEnabled);
			Assert.Equal("TestMod", AppMain.gApp.GameOptions.Mod);
			Assert.Equal("Modded", AppMain.TEXT("TEXT_OPTIONSSCREEN_TITLE"));	// the game's data back with the mod
			Assert.Equal(MenuScreen.Start, MainScreenListener.screenIndex);
		}
		finally
		{
			Directory.Delete(assets, true);
			Directory.Delete(GameFileIO.UserDataPath + "/Mods", true);
			Application.streamingAssetsPath = null;
			ModPath.SetMod(ModPath.NoMod);
		}
	}

	// A skirmish on the new HUD (chosen among the player options of an empty user folder): the found panel's first HQ
	// toggle, then a click on the map, found the HQ.
	static void FoundOnTheNewHud()
	{
		HostTests.BehindTheChecks();
		HostTests.Start(false);
		File.WriteAllText(OptionsFile, "<OptionsSave><playerOptions><boolean>false</boolean><boolean>false</boolean><boolean>false</boolean><boolean>true</boolean></playerOptions></OptionsSave>");
		HostTests.Start(true, "--scene", "MainGame");
		Assert.True(HostTests.RunUntil(() => HostTests.Client != null && UnityEngine.Object.FindObjectOfType<HUDDirector>() != null, 600));

		ToggleControl found = UnityEngine.Object.FindObjectOfType<HUDHQFound>().GetComponentInChildren<ToggleControl>();
		Assert.True(HostTests.RunUntil(() => Utils.isGameReady(), 60));
		foreach (IPointerClickHandler part in found.GetComponents<IPointerClickHandler>())
			part.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
		IPlayerClient me = AppMain.gApp.activePlayerClient();
		HQType hq = UnityEngine.Object.FindObjectOfType<MainGameScreen>().GetSelectionManager().getFoundHQ();
		ClickJobTests.ClickTile(t => me.canFound(t, hq));
		Assert.True(HostTests.RunUntil(() => me.getHQ() == hq, 600));
	}

	[Fact]
	public void NewHudFoundsByAClickThenShowsItsLossScreenAndLeavingLandsOnTheMenuTheMatchCameFrom()
	{
		FoundOnTheNewHud();

		// a hotkey works on the press: Ctrl+M kept held does not toggle the sound again on the frames after
		bool muted = MAudioManager.IsMuted;
		try
		{
			Input.PressKey(KeyCode.LeftControl);
			Input.PressKey(KeyCode.M);
			EngineLoop.RunFrame();
			bool pressed = MAudioManager.IsMuted;
			Assert.False(HostTests.RunUntil(() => MAudioManager.IsMuted != pressed, 4));
			Input.ReleaseKey(KeyCode.M);
			Input.ReleaseKey(KeyCode.LeftControl);
		}
		finally
		{
			MAudioManager.IsMuted = muted;
		}

		MainScreenListener.screenIndex = MenuScreen.Skirmish;
		HUDDirector hud = UnityEngine.Object.FindObjectOfType<HUDDirector>();

		AppMain.gApp.HUDListener.Concede();
		Assert.True(HostTests.RunUntil(() => hud.loseGameScreen.gameObject.activeSelf, 600));
		// its Continue opens CHARTS_AND_GRAPHS, which no screen fills, and it hides the main screen's menu button:
		// the match is left as the game menu's exit leaves it
		AppMain.gApp.setExitCurrentGame(true);
		Assert.True(HostTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<SkirmishScreenListener>() != null, 600));
	}

	// Left with a save after the founding and resumed: the new HUD is made again while the founders' shares are owned,
	// not available, and a hundred frames go by with no exception logged.
	[Fact]
	public void NewHudResumedAfterFoundingRunsClean()
	{
		FoundOnTheNewHud();
		HostTests.LeaveGame(HostTests.Client);
		HostTests.Start(true, "--scene", "MainGame", "--quick-launch");
		Assert.True(HostTests.RunUntil(() => HostTests.Client != null && UnityEngine.Object.FindObjectOfType<HUDDirector>() != null, 600));

		int resumed = Time.frameCount;
		HostTests.RunUntil(() => Time.frameCount >= resumed + 100, 100);
		Assert.DoesNotContain("[Exception]", File.ReadAllText(GameFileIO.UserDataPath + "/Logs/output.txt"));
	}

	// the top popup's button, as the player clicks it
	static void Answer(string title, string button)
	{
		PopupDefault popup = PopupManager.getPopupManager().GetComponentsInChildren<PopupDefault>().Last();
		Assert.Equal(AppMain.TEXT(title), popup.title.text);
		Menus.Click(Button(popup.buttonGroup.transform, button));
	}

	[Fact]
	public void ReviewPromptAfterTenHoursPlayedAsksAndALaterAnswerPutsTheNextAskTenHoursOn()
	{
		long replay;
		IGameClient client = HostTests.PlaySkirmish(0, out replay);
		AppMain.gApp.GameOptions.playedGameTime = ReviewOffworldHelper.REVIEW_ASK_TIME;	// ten hours of earlier play
		HostTests.LeaveGame(client);
		Assert.True(HostTests.RunUntil(() => PopupManager.getPopupManager() != null && PopupManager.getPopupManager().GetComponentInChildren<PopupOneLineQuestion>() != null, 600));

		Answer("TEXT_REVIEW_SUBMIT_TITLE", "TEXT_REVIEW_NO");
		Answer("TEXT_REVIEW_PROVIDE_FEEDBACK_TITLE", "TEXT_PROVIDE_FEEDBACK_NO");
		Assert.Contains("<reviewCheckTime>" + 2 * ReviewOffworldHelper.REVIEW_ASK_TIME + "</reviewCheckTime>", File.ReadAllText(OptionsFile));
	}

	[Fact]
	public void HudClickReachesTheServerAsAGameAction()
	{
		long replay;
		IGameClient client = HostTests.PlaySkirmish(0, out replay);
		IPlayerClient me = client.playerClient(AppMain.gApp.getActivePlayer());
		ResourceType water = AppMain.gApp.infos().getType<ResourceType>("RESOURCE_WATER");
		bool held = me.isHoldResource(water);

		HostTests.HudClick(ItemType.TOGGLE_HOLD_RESOURCE, (int)water, 0);

		Assert.Equal(!held, AppMain.gApp.gameServer().playerServer(AppMain.gApp.getActivePlayer()).isHoldResource(water));
		Assert.True(HostTests.RunUntil(() => me.isHoldResource(water) != held, 60));
	}
}
