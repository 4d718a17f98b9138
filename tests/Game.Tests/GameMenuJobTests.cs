using System;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// The old HUD's game menu (OptionScreen), opened and answered through the HUD page's own calls.
public class GameMenuJobTests : IDisposable
{
	public void Dispose() { new HostTests().Dispose(); }

	// the menu's button as the HUD page's script sends it ("data1,data2,data3"), after the HUD's menu button opened it
	static uint MenuChoice(OptionScreen.Choices choice)
	{
		HostTests.HudClick(ItemType.MENU, 0, 0);
		HostTests.HudClick(ItemType.POPUP_CHOICE, (int)choice, 0);
		return Camera.main.GetComponent<LansaNixView>().View.GetId();
	}

	[Fact]
	public void SaveAndExitThenResumeSkirmishPlaysOn()
	{
		long replay;
		HostTests.PlaySkirmish(1, out replay);
		MenuChoice(OptionScreen.Choices.EXIT_GAME);
		Assert.True(HostTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<SinglePlayerScreenListener>() != null, 600));

		TextButton resume = UnityEngine.Object.FindObjectsOfType<TextButton>().Single(b => b.label.text == AppMain.TEXT("TEXT_SINGLEPLAYER_RESUME_SKIRMISH"));
		((IPointerClickHandler)resume).OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
		Assert.True(HostTests.RunUntil(() => HostTests.Client != null, 600));
		int turn = HostTests.Client.getTurnCount();
		Assert.True(HostTests.RunUntil(() => HostTests.Client.getTurnCount() > turn, 20000));
	}

	[Fact]
	public void ConcedeShowsTheLossThenThePostGameWhoseExitLandsOnTheMenuTheMatchCameFrom()
	{
		long replay;
		HostTests.PlaySkirmish(1, out replay);
		MainScreenListener.screenIndex = MenuScreen.Skirmish;	// the menu the match was started from
		uint page = MenuChoice(OptionScreen.Choices.CONCEDE);
		Assert.True(HostTests.RunUntil(() => RendererStandIn.LastEvent(page, "showLoseScreen") != null, 600));

		// the loss screen's Continue, taken once its second has passed
		Assert.True(HostTests.RunUntil(() => RendererStandIn.CallBound(page, "buttonClick", "[\"0,0,0\"]") == 1 && RendererStandIn.LastEvent(page, "showPostGameScreen") != null, 600));
		Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"" + (int)PostGameScreen.PostGameScreenItemTypes.EXIT_GAME + ",0,0\"]"));
		Assert.True(HostTests.RunUntil(() => UnityEngine.Object.FindObjectOfType<SkirmishScreenListener>() != null, 600));
	}
}
