/*
 * Drives the menus through their own listeners, one engine frame at a time. Menus.Start boots the
 * program with app ownership and the renderer factory in place, waits for the start screen and
 * returns the main listener. Open and OpenPage switch screens and wait for the listener or the
 * loaded page, Click sends a left click straight to a button's handler, and RunUntil steps frames
 * up to a limit. Each UiTests test begins with Start, and Dispose resets the static screen index,
 * ownership and factory, since these outlive a test.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// The menus as the start (host/) builds them, behind the Steam and licence checks: the screens' listeners, their
// uGUI controls from the UI prefabs, PopupManager, and the HTML pages' part played through the renderer stand-in.
internal static class Menus
{
	public static MainScreenListener Start()
	{
		Steamworks.SteamStandIn.HubFolder = null;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, true);
		RendererStandIn.GiveFactory();
		// Set before Program.Start, so each test process keeps its user data in its own temp
		// folder.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Program.Start(new[] { "--data", GameFileIO.UserDataPath });
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<StartScreenListener>() != null, 600));
		EngineLoop.RunFrame();	// the start screen's first update (its welcome or changelog popup)
		return UnityEngine.Object.FindObjectOfType<MainScreenListener>();
	}

	// a uGUI screen: its listener once its camera is on
	public static T Open<T>(MainScreenListener main, MenuScreen screen) where T : BaseScreenListener
	{
		// The new listener appears only in a later frame, so this waits up to 60 frames for it.
		main.SwitchScreens(screen);
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 60));
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// an HTML screen: its page loaded and its guiLoaded played; returns the view's id
	public static uint OpenPage(MainScreenListener main, MenuScreen screen, string page)
	{
		main.SwitchScreens(screen);
		// Assumes a view already exists right after the switch; the wait that follows is on the
		// page path it loads, not on the view.
		LansaNixView view = UnityEngine.Object.FindObjectOfType<LansaNixView>();
		Assert.True(RunUntil(() => view.View.GetLastLoadedPath() == "coui://uiresources/MarsGameUI/" + page, 60));
		// Exactly one guiLoaded handler must be bound, and the extra frame lets the screen react
		// before its events are read.
		Assert.Equal(1, RendererStandIn.CallBound(view.View.GetId(), "guiLoaded", "[]"));
		EngineLoop.RunFrame();
		return view.View.GetId();
	}

	/// <summary>
	/// Calls the handler directly instead of raycasting, so the button's position and visibility
	/// play no part.
	/// </summary>
	public static void Click(TextButton button)
	{
		((IPointerClickHandler)button).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
	}

	/// <summary>
	/// Stops on the first frame where done is true and tests done once more at the end, so a
	/// condition met on the last frame still counts; with 0 frames it only tests once.
	/// </summary>
	public static bool RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) EngineLoop.RunFrame();
		return done();
	}
}

public class UiTests : IDisposable
{
	public void Dispose()
	{
		MainScreenListener.screenIndex = MenuScreen.Splash;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		RendererStandIn.TakeFactory();
	}

	/// <summary>
	/// Only active buttons are collected, in hierarchy order.
	/// </summary>
	static string[] Labels(GameObject stack)
	{
		return stack.GetComponentsInChildren<TextButton>().Select(b => b.label.text).ToArray();
	}

	[Fact]
	public void MultiplayerScreenIsBuiltWithItsButtonsAndAClickReachesItsHandler()
	{
		MainScreenListener main = Menus.Start();
		MultiplayerScreenListener screen = Menus.Open<MultiplayerScreenListener>(main, MenuScreen.Multiplayer);

		// The order matters, because the click below picks index 1, Create Lobby.
		Assert.Equal(new[] { "Find Lobby", "Create Lobby", "Quick Match", "Hosted Quick Match", "Back" }, Labels(screen.buttonStack));
		Menus.Click(screen.buttonStack.GetComponentsInChildren<TextButton>()[1]);
		// The screen index changes at once, but the new listener only arrives in a later frame,
		// and the old one is then gone.
		Assert.Equal(MenuScreen.CreateLobby, MainScreenListener.screenIndex);
		Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<CreateLobbyScreenListener>() != null, 60));
		Assert.Null(UnityEngine.Object.FindObjectOfType<MultiplayerScreenListener>());
	}

	[Fact]
	public void HotkeysTabListsTheBindingsAndAKeyPressedInTheEditPopupIsSavedOnOk()
	{
		MainScreenListener main = Menus.Start();
		OptionsScreenListener options = Menus.Open<OptionsScreenListener>(main, MenuScreen.Options);
		MKeyBindingManager hotkeys = AppMain.gApp.KeyBindingManager;
		HotkeyListing[] listings = options.GetComponentsInChildren<HotkeyListing>(true);
		// Inactive listings are included, so there is one listing for each binding.
		Assert.Equal(hotkeys.KeyBindings.Count, listings.Length);
		KeyBindingType pause = AppMain.gApp.infos().getType<KeyBindingType>("KEYBINDING_PAUSE");
		TextButton button = listings.Single(l => l.buttonListing.actionInfo.data2 == (int)pause).buttonListing;
		Assert.Equal(MKeyBindingManager.KeyCombosToString(hotkeys.KeyBinding(pause)), button.label.text);
		try
		{
			Menus.Click(button);	// the edit popup takes the keys held next
			Input.PressKey(KeyCode.F8);
			EngineLoop.RunFrame();
			Input.ReleaseKey(KeyCode.F8);
			PopupEditHotkey popup = UnityEngine.Object.FindObjectOfType<PopupEditHotkey>();
			Menus.Click(popup.buttonGroup.GetComponentsInChildren<TextButton>().Single(b => b.label.text == AppMain.TEXT("TEXT_OPTIONSSCREEN_EDIT_HOTKEY_OK")));
			// StartsWith because the label can list more combos after F8.
			Assert.StartsWith("F8", button.label.text);

			// Clear after pressing a key another binding uses (Tab cycles the HQs) leaves the edited binding with none
			TextButton hide = listings.Single(l => l.buttonListing.actionInfo.data2 == (int)AppMain.gApp.infos().getType<KeyBindingType>("KEYBINDING_HIDE_BUILDINGS")).buttonListing;
			EngineLoop.RunFrame();	// F8's release goes by first
			Menus.Click(hide);
			Input.PressKey(KeyCode.Tab);
			EngineLoop.RunFrame();
			Input.ReleaseKey(KeyCode.Tab);
			popup = UnityEngine.Object.FindObjectOfType<PopupEditHotkey>();
			Menus.Click(popup.buttonGroup.GetComponentsInChildren<TextButton>().Single(b => b.label.text == AppMain.TEXT("TEXT_OPTIONSSCREEN_EDIT_HOTKEY_CLEAR")));
			// The edited binding is left with no key at all rather than taking Tab.
			Assert.Contains(AppMain.TEXT("TEXT_OPTIONSSCREEN_NO_HOTKEY"), hide.label.text);

			Menus.Click(options.buttonStack.GetComponentsInChildren<TextButton>()[0]);	// the screen's OK
			// The file is only written when the screen's OK is clicked.
			Assert.Contains("KEYBINDING_PAUSE=F8,Pause", File.ReadAllText(GameFileIO.UserDataPath + "/Hotkeys.xml"));
		}
		finally
		{
			// The binding manager lives in the shared app, so the defaults are restored even when
			// an assertion fails.
			hotkeys.RestoreDefaultKeyBindings();
		}
	}

	[Fact]
	public void PopupShowsItsTextItsButtonRunsItsActionAndOnlyTheTopOneIsShown()
	{
		Menus.Start();
		bool answered = false;
		PopupManager.addPopup("Title", "Body", new System.Collections.Generic.List<string> { "Answer" },
			new System.Collections.Generic.List<PopupDefault.OnClickCallback> { () => answered = true });
		PopupManager.addWarning("Warning", "Careful");
		PopupDefault[] popups = PopupManager.getPopupManager().GetComponentsInChildren<PopupDefault>(true);
		// The last two popups are the ones just added, and only the topmost is active.
		PopupDefault first = popups[popups.Length - 2], warning = popups[popups.Length - 1];

		Assert.Equal(new[] { "Title", "Body" }, new[] { first.title.text, first.description.text });
		Assert.False(first.gameObject.activeSelf);
		Assert.True(warning.gameObject.activeSelf);
		Assert.Equal(new[] { AppMain.TEXT("TEXT_GENERIC_OK") }, Labels(warning.buttonGroup));

		Menus.Click(warning.buttonGroup.GetComponentInChildren<TextButton>());
		EngineLoop.RunFrame();
		// Unity's equality treats a destroyed object as null.
		Assert.True(warning == null);	// destroyed
		// Closing the top popup shows the one beneath it.
		Assert.True(first.gameObject.activeSelf);

		Menus.Click(first.buttonGroup.GetComponentInChildren<TextButton>());
		Assert.True(answered);
	}

	[Fact]
	public void CompletedTutorialIsSavedAndMarkedDoneOnTheTutorialsScreen()
	{
		MainScreenListener main = Menus.Start();
		// Removing the save means no tutorial starts out completed.
		File.Delete(GameFileIO.UserDataPath + "/TutorialSave.bin");
		ScenarioType tutorial = AppMain.gApp.infos().scenarios().First(s => s.mbTutorial).meType;
		uint page = Menus.OpenPage(main, MenuScreen.Tutorials, "tutorials.html");
		string shown = RendererStandIn.LastEvent(page, "updateScreenData");
		Assert.Contains("The Basics", shown);
		Assert.DoesNotContain("completed", shown);

		// CompletedTutorial marks whichever tutorial lastTutorialPlayed names.
		TutorialScreenListener.lastTutorialPlayed = (int)tutorial;
		TutorialScreenListener.CompletedTutorial();
		Assert.True(TutorialSave.Deserialize().completedTutorials[(int)tutorial]);

		// Replaying guiLoaded makes the screen send its data again, now with the completed state.
		Assert.Equal(1, RendererStandIn.CallBound(page, "guiLoaded", "[]"));
		EngineLoop.RunFrame();
		Assert.Contains("\"state\":\"completed\"", RendererStandIn.LastEvent(page, "updateScreenData"));

		// A button click with this argument string switches to the single-player screen.
		Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"1,0,0\"]"));
		Assert.Equal(MenuScreen.SinglePlayer, MainScreenListener.screenIndex);
	}
}
