/*
 * Builds a scene by hand and checks the HTML view layer without running the whole game. OpenView
 * resets the engine loop and adds a LansaNixSystem with a licence key. It then adds a main camera
 * holding a LansaNixView on PAGE and a GuiEventHandler, and runs three frames.
 * RendererStandIn.GiveFactory or TakeFactory decides whether the renderer can start. CallBound
 * plays a page's call into the bound handlers: the tests expect it to return 1 while the view is
 * live and 0 once it is destroyed. LastEvent returns what the game last sent under a given event
 * name. The last test boots Program itself and reaches a menu page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The HTML views of the game: LansaNixSystem (the licence check, the view context and its pump) and LansaNixView on a
// camera with the game's GuiEventHandler; the page's part is played through the renderer stand-in's test entries.
public class LansaNixViewTests
{
	const string PAGE = "coui://uiresources/MarsGameUI/createlobby.html";

	/// <summary>
	/// This listener logs only the loaded, reloaded and click calls as strings and ignores the
	/// others, so a test can compare the exact list.
	/// </summary>
	class Recorder : IGuiListener
	{
		public readonly List<string> told = new List<string>();
		public void onGuiLoaded() { told.Add("loaded"); }
		public void onGuiReloaded() { told.Add("reloaded"); }
		public void onButtonClick(int userData1, int userData2, int userData3) { told.Add("click " + userData1 + "," + userData2 + "," + userData3); }
		public void onButtonRightClick(int userData1, int userData2, int userData3) { }
		public void onHover(int userData1, int userData2, int userData3) { }
		public void onSubmitText(string text) { }
		public void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text) { }
		public void setCursorState(string cursorState) { }
	}

	// A scene's LansaNixSystem and its main camera with the view of PAGE and the event handler, run a few frames.
	static LansaNixView OpenView(string licenseKey = "")
	{
		EngineLoop.Reset();
		new GameObject("LansaNixSystem").AddComponent<LansaNixSystem>().mzLicenseKey = licenseKey;
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		LansaNixView view = camera.AddComponent<LansaNixView>();
		view.Page = PAGE;
		camera.AddComponent<GuiEventHandler>();
		// The frames let the components' startup and the view's creation run before the caller
		// reads View.
		for (int i = 0; i < 3; i++) EngineLoop.RunFrame();
		return view;
	}

	static Recorder Listen(LansaNixView view)
	{
		Recorder recorder = new Recorder();
		view.GetComponent<GuiEventHandler>().addListener(recorder);
		return recorder;
	}

	[Fact]
	public void KeyIsRefusedAndTheGameGoesOnWithoutViews()
	{
		// With no factory, the key passed below is refused. Errors are gathered through the log
		// callback, which is removed in finally so later logs never reach this list.
		RendererStandIn.TakeFactory();
		List<string> errors = new List<string>();
		Application.LogCallback log = (text, stackTrace, type) => { if (type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		LansaNixView view;
		try
		{
			view = OpenView("XXXX-XXXX-XXXX-XXXX");
		}
		finally
		{
			Application.logMessageReceived -= log;
		}

		Assert.Contains(errors, e => e.Contains("License key refused"));
		// After the refusal the view has no View, and the system reports itself as not
		// initialised.
		Assert.Null(view.View);
		Assert.False(BaseScreenListener.IsLansaNixInitialized());
	}

	[Fact]
	public void ViewIsMadeAndLoadsItsPageBehindTheCheck()
	{
		RendererStandIn.GiveFactory();
		LansaNixView view = OpenView();

		Assert.True(BaseScreenListener.IsLansaNixInitialized());
		Assert.Equal(PAGE, view.View.GetLastLoadedPath());
		Assert.True(view.View.SupportsClickThrough());	// set by GuiEventHandler.Start, before the view was asked for
	}

	[Fact]
	public void PageCallsReachTheHandlerAndItsEventsReachThePage()
	{
		RendererStandIn.GiveFactory();
		LansaNixView view = OpenView();
		GuiEventHandler handler = view.GetComponent<GuiEventHandler>();
		Recorder recorder = Listen(view);
		uint id = view.View.GetId();

		// The argument is a JSON array holding one string. The handler splits it into the three
		// values 1, -1 and 7, which the recorder shows as "click 1,-1,7".
		Assert.Equal(1, RendererStandIn.CallBound(id, "buttonClick", "[\"1,-1,7\"]"));
		Assert.Equal(1, RendererStandIn.CallBound(id, "updateIsMouseOnGUI", "[true]"));
		handler.setText("title", "Mars");

		Assert.Equal(new[] { "click 1,-1,7" }, recorder.told);
		Assert.True(handler.isMouseOnUI());
		// setText reaches the page as a JSON array of objects, each with an ID and a message.
		Assert.Equal("[{\"ID\":\"title\",\"message\":\"Mars\"}]", RendererStandIn.LastEvent(id, "setText"));
	}

	[Fact]
	public void EveryPageLoadIsBoundAgain()
	{
		RendererStandIn.GiveFactory();
		LansaNixView view = OpenView();
		Recorder recorder = Listen(view);
		uint id = view.View.GetId();

		// Changing Page and then calling Reload(true) keep the same view id. The guiLoaded after
		// the new page is reported as loaded, and the one after the reload as reloaded.
		view.Page = "coui://uiresources/MarsGameUI/gameStarting.html";
		EngineLoop.RunFrame();
		Assert.Equal(1, RendererStandIn.CallBound(id, "guiLoaded", "[]"));
		view.Reload(true);
		EngineLoop.RunFrame();
		Assert.Equal(1, RendererStandIn.CallBound(id, "guiLoaded", "[]"));

		Assert.Equal(new[] { "loaded", "reloaded" }, recorder.told);
	}

	[Fact]
	public void DisablingKeepsTheViewAndDestroyingEndsIt()
	{
		RendererStandIn.GiveFactory();
		LansaNixView view = OpenView();
		uint id = view.View.GetId();

		// A disabled view keeps its bindings, so CallBound still returns 1. Destroying the view
		// ends them, so it returns 0.
		view.enabled = false;
		EngineLoop.RunFrame();
		Assert.True(BaseScreenListener.IsLansaNixInitialized());
		Assert.Equal(1, RendererStandIn.CallBound(id, "guiLoaded", "[]"));

		UnityEngine.Object.Destroy(view.gameObject);
		EngineLoop.RunFrame();
		Assert.Equal(0, RendererStandIn.CallBound(id, "guiLoaded", "[]"));
	}

	[Fact]
	public void MenuScreenGetsGuiLoadedFromItsPageAndSendsItsFirstUpdate()
	{
		Steamworks.SteamStandIn.HubFolder = null;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, true);
		RendererStandIn.GiveFactory();
		// The user-data folder is per process. Steam ownership and the factory are set first so
		// the start passes both checks.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Program.Start(new[] { "--data", GameFileIO.UserDataPath });
		try
		{
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<StartScreenListener>() != null, 600));
			UnityEngine.Object.FindObjectOfType<MainScreenListener>().SwitchScreens(MainScreenListener.MenuScreen.CampaignStart);
			LansaNixView view = UnityEngine.Object.FindObjectOfType<LansaNixView>();
			Assert.True(RunUntil(() => view.View.GetLastLoadedPath() == "coui://uiresources/MarsGameUI/ceo-selection.html", 60));
			uint id = view.View.GetId();

			// One frame after guiLoaded, the start screen has sent its first
			// updateStartScreenData.
			Assert.Equal(1, RendererStandIn.CallBound(id, "guiLoaded", "[]"));
			EngineLoop.RunFrame();

			Assert.Contains("\"stringTitle\":", RendererStandIn.LastEvent(id, "updateStartScreenData"));
		}
		finally
		{
			// Only the menu index is put back, so the next start opens on Splash.
			MainScreenListener.screenIndex = MainScreenListener.MenuScreen.Splash;
		}
	}

	/// <summary>
	/// This loop checks done before each frame. Unlike HostTests.RunUntil, it neither stops on quit
	/// nor plays guiLoaded for the page.
	/// </summary>
	static bool RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) EngineLoop.RunFrame();
		return done();
	}
}
