using System;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// A player's click as the engine hands it on: the tile under the scripted mouse (the ray against the terrain's
// colliders) and the immediate-mode buttons.
public class ClickJobTests : IDisposable
{
	public void Dispose() { new HostTests().Dispose(); }

	// The mouse brought onto the map (off the screen's edges, where the camera scrolls) until the game's smoothed mouse
	// and the camera have settled, then kept over a tile on screen that `which` takes until the game shows it as the
	// tile under the mouse, and the left button pressed and released there if `which` still takes it (meanwhile a
	// higher neighbour in front may hide it, or another player found beside it; then the next); returns that tile.
	internal static ITileClient ClickTile(Func<ITileClient, bool> which)
	{
		Input.SetMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		for (int i = 0; i < 30; i++) EngineLoop.RunFrame();
		MMainCamera view = Camera.main.GetComponent<MMainCamera>();
		foreach (ITileClient tile in AppMain.gApp.gameClient().tileClientAll().Where(t => which(t) && OnScreen(Camera.main.WorldToScreenPoint(t.getWorldPosition()))).ToList())
		{
			for (int i = 0; i < 20; i++)
			{
				Input.SetMousePosition(Camera.main.WorldToScreenPoint(tile.getWorldPosition()));
				EngineLoop.RunFrame();
			}
			if (view.GetMouseOverTile() != tile || !which(tile)) continue;
			Input.PressMouseButton(0);
			EngineLoop.RunFrame();
			Input.ReleaseMouseButton(0);
			EngineLoop.RunFrame();
			return tile;
		}
		Assert.Fail("no tile that can be clicked is in view");
		return null;
	}

	static bool OnScreen(Vector3 point)
	{
		return point.z > 0f && point.x > 100f && point.x < Screen.width - 100f && point.y > 100f && point.y < Screen.height - 100f;
	}

	// the old HUD once the game is ready and its page has loaded (its guiLoaded played)
	internal static void HudLoaded()
	{
		LansaNixView hud = null;
		Assert.True(Menus.RunUntil(() => Utils.isGameReady() && (hud = Camera.main.GetComponent<LansaNixView>()).View != null, 600));
		RendererStandIn.CallBound(hud.View.GetId(), "guiLoaded", "[]");
		EngineLoop.RunFrame();
	}

	// The HUD's found button for the first HQ type the player can found, then a click on the map; the tile clicked, once
	// the HQ stands.
	internal static ITileClient FoundByClick()
	{
		IGameClient game = AppMain.gApp.gameClient();
		IPlayerClient me = AppMain.gApp.activePlayerClient();
		HQType hq = Enumerable.Range(0, (int)game.infos().HQsNum()).Select(h => (HQType)h).First(h => game.tileClientAll().Any(t => me.canFound(t, h)));
		HostTests.HudClick(ItemType.FOUND, (int)hq, 0);
		ITileClient site = ClickTile(t => me.canFound(t, hq));
		Assert.True(Menus.RunUntil(() => me.getHQ() == hq, 600));
		return site;
	}

	[Fact]
	public void AClickOnTheMapFoundsTheHQAndPlacesABuilding()
	{
		MainScreenListener main = Menus.Start();
		SkirmishScreenListener skirmish = Menus.Open<SkirmishScreenListener>(main, MenuScreen.Skirmish);
		Menus.Click(skirmish.GetComponentsInChildren<TextButton>(true).Single(b => b.label.text == AppMain.TEXT("TEXT_SKIRMISH_PLAY_GAME")));
		HudLoaded();
		IGameClient game = HostTests.Client;
		IPlayerClient me = AppMain.gApp.activePlayerClient();
		ITileClient site = FoundByClick();
		Assert.Equal(me.getPlayer(), game.tileClient(site.getID()).getOwner());

		BuildingType building = Enumerable.Range(0, (int)game.infos().buildingsNum()).Select(b => (BuildingType)b).First(b => game.tileClientAll().Any(t => me.canConstruct(t, b, true, true, true)));
		HostTests.HudClick(ItemType.CONSTRUCT, (int)building, 0);
		ITileClient plot = ClickTile(t => me.canConstruct(t, building, true, true, true));
		// the constructor sets off from the HQ; the building goes up when it arrives
		ITileServer plotOnServer = AppMain.gApp.gameServer().tileServer(plot.getID());
		Assert.Equal(1, plotOnServer.getUnitMissionCount(me.getPlayer(), MissionType.CLAIM_CONSTRUCT) + plotOnServer.getUnitMissionCount(me.getPlayer(), MissionType.CONSTRUCT));
	}

	// the left button pressed and released at a point of the screen (y from the bottom), a frame each
	static void ClickAt(float x, float y)
	{
		Input.SetMousePosition(new Vector3(x, y, 0f));
		Input.PressMouseButton(0);
		EngineLoop.RunFrame();
		Input.ReleaseMouseButton(0);
		EngineLoop.RunFrame();
	}

	[Fact]
	public void TheStatisticsScreensPagesTurnOneAClickAndBackReturnsToTheMainMenu()
	{
		MainScreenListener main = Menus.Start();
		MultiplayerJobTests.StatsScreen(main);
		SteamStatsScreenListener screen = UnityEngine.Object.FindObjectOfType<SteamStatsScreenListener>();
		System.Reflection.FieldInfo page = typeof(SteamStatsScreenListener).GetField("mPage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		// Next and Previous are drawn 630 to 650 pixels from the top, at 530 and 350 from the left
		ClickAt(600f, Screen.height - 640f);
		Assert.Equal(1, page.GetValue(screen));
		ClickAt(420f, Screen.height - 640f);
		Assert.Equal(0, page.GetValue(screen));

		ClickAt(125f, 70f);	// above Back (drawn 40 to 60 pixels from the bottom): nothing
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<SteamStatsScreenListener>());
		ClickAt(125f, 50f);
		Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<StartScreenListener>() != null, 60));
	}
}
