/*
 * Drives the campaign two ways: by calling MCampaign directly on an app from
 * ManagersTests.BootApp, or by sending the campaign pages' buttonClick calls through
 * RendererStandIn after Menus.Start. It then checks money, perks, level states and the save under
 * UserDataPath. NewCampaign starts a campaign with the globals' defaults. PlayMission records one
 * result on the human's level and ends the turn. Most tests chain several of these rounds. Statics
 * are left changed by each test: the menu screen index, the owned flag for app 480 and the
 * renderer factory. Dispose resets them, and the assembly runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;
using Xunit;
using MenuScreen = MainScreenListener.MenuScreen;

// The campaign (MCampaign) with the shipped campaign data: started from its screen as the player does, then its
// turns, perks, results and save as the campaign screen and the game server drive them.
public class CampaignTests : IDisposable
{
	/// <summary>
	/// The save file the tests delete, read, truncate and check. It is built from UserDataPath on
	/// each read, so it follows wherever the game keeps user data.
	/// </summary>
	static string SaveFile { get { return GameFileIO.UserDataPath + "/CampaignSave.bin"; } }

	/// <summary>
	/// xUnit disposes the instance after each test. Resetting the menu index to Splash and the
	/// owned flag lets the next Menus.Start begin from the first screen.
	/// </summary>
	public void Dispose()
	{
		MainScreenListener.screenIndex = MenuScreen.Splash;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		RendererStandIn.TakeFactory();
	}

	/// <summary>
	/// Starts with the globals' default human executive and campaign handicap, the same values the
	/// first test expects after START. The returned campaign is AppMain.gApp.Campaign, which some
	/// tests null out to force a load from the file.
	/// </summary>
	static MCampaign NewCampaign()
	{
		AppMain app = ManagersTests.BootApp();
		app.NewCampaign();
		app.Campaign.start(app.infos().Globals.DEFAULT_EXECUTIVE_HUMAN, app.infos().Globals.CAMPAIGN_HANDICAP);
		return app.Campaign;
	}

	// The human's mission on an open level, won or lost, recorded as the game server records it at game over.
	static LevelType PlayMission(MCampaign campaign, bool humanWins)
	{
		// Takes the first level, in infos order, that the human may start.
		LevelType level = AppMain.gApp.infos().levels().First(l => campaign.canStartMission(l.meType, CorporationType.HUMAN, true)).meType;
		campaign.getHuman().meCurrentLevel = level;
		// The player list is read only after fillLevels. It therefore holds whichever corporations
		// share the human's level at that point.
		campaign.fillLevels();
		List<CorporationType> players = campaign.getCorporations().Where(c => c.meCurrentLevel == level).Select(c => c.meID).ToList();
		// On a loss the winner is the first other corporation on the level. If none is there,
		// First throws.
		CorporationType winner = humanWins ? CorporationType.HUMAN : players.First(c => c != CorporationType.HUMAN);
		// The winner holds 3 shares and each other player 1, so the total is players + 2. For
		// example, four players give 3+1+1+1 = 6.
		List<int> shares = players.Select(c => c == winner ? 3 : 1).ToList();
		List<int> zeros = players.Select(c => 0).ToList();
		// The other per-player lists are zeros, and the last two lists are empty; only the winner
		// and the shares vary between calls.
		campaign.addResult(new MCampaign.LevelResult(level, winner, 100, players, shares, zeros, zeros, zeros, zeros, new List<int>(), new List<int>()));
		// Each call ends exactly one turn, so a caller's loop advances the campaign one mission at
		// a time.
		campaign.doTurn();
		return level;
	}

	/// <summary>
	/// Follows the player's path: START on the CEO page, a perk bought on the campaign page, one
	/// mission won, then the campaign dropped and reloaded from the file.
	/// </summary>
	[Fact]
	public void CampaignStartedFromItsScreenPlaysATurnBuysAPerkAndResumesFromItsSave()
	{
		MainScreenListener main = Menus.Start();
		// The save is deleted after the menus start, so its presence after START shows that START
		// wrote it.
		File.Delete(SaveFile);
		uint page = Menus.OpenPage(main, MenuScreen.CampaignStart, "ceo-selection.html");
		// The argument is "item,data,0". CallBound returning 1 is what every click here expects.
		Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"2,0,0\"]"));	// START
		MCampaign campaign = AppMain.gApp.Campaign;
		Corporation human = campaign.getHuman();
		Assert.Equal(AppMain.gApp.infos().Globals.DEFAULT_EXECUTIVE_HUMAN, human.meExecutive);
		Assert.Equal(AppMain.gApp.infos().Globals.CAMPAIGN_HANDICAP, campaign.getHandicap());
		Assert.Equal(CampaignState.GROWTH_ROUND, campaign.getCampaignState());
		Assert.True(File.Exists(SaveFile));

		page = Menus.OpenPage(main, MenuScreen.Campaign, "campaign.html");
		Assert.Contains("\"corps\":", RendererStandIn.LastEvent(page, "updateScreenData"));
		CampaignScreenListener screen = UnityEngine.Object.FindObjectOfType<CampaignScreenListener>();
		// The button's data is the index into the screen's perk list, not the PerkType. So the
		// index is found first and the perk read from it.
		int index = screen.mPurchasablePerks.FindIndex(p => campaign.canBuyPerk(CorporationType.HUMAN, p.mPerk, false));
		PerkType perk = screen.mPurchasablePerks[index].mPerk;
		int money = human.miMoney, count = human.getPerkCount(perk);
		Assert.Equal(1, RendererStandIn.CallBound(page, "buttonClick", "[\"4," + index + ",0\"]"));	// PURCHASE_PERK
		Assert.Equal(money - campaign.getPerkCost(perk), human.miMoney);
		Assert.Equal(count + 1, human.getPerkCount(perk));

		// Money is re-read after the purchase, so the check below covers one turn's income alone.
		money = human.miMoney;
		LevelType level = PlayMission(campaign, true);
		// One mission makes turn 1 and moves the campaign from the growth round into the
		// elimination round.
		Assert.Equal(1, campaign.getTurn());
		Assert.Equal(CampaignState.ELIMINATION_ROUND, campaign.getCampaignState());
		Assert.Equal(LevelState.CLOSED, campaign.getLevelState(level));
		Assert.Equal(CorporationType.HUMAN, campaign.getLevelWinner(level));
		int players = campaign.getTurnResult(0).mLevelResults.Single(r => r.meLevel == level).maePlayerIDs.Count;
		int total = campaign.getCorporations().Sum(c => campaign.getLevelCorporationIncome(level, c.meID));
		// Worked example with four players: 6 shares, so the human gets 100*1000*3/6 = 50000. Each
		// income is divided down, so the sum may fall short of the level's income, but by less
		// than 10.
		Assert.Equal(100 * 1000 * 3 / (players + 2), campaign.getLevelCorporationIncome(level, CorporationType.HUMAN));	// 3 shares of players + 2
		Assert.True(total <= campaign.getLevelIncome(level) && total > campaign.getLevelIncome(level) - 10);
		Assert.Equal(money + campaign.calculateIncome(CorporationType.HUMAN), human.miMoney);
		Assert.Equal(count, human.getPerkCount(perk));	// hired for the one mission

		// With no live campaign, ValidSaveGame must read the file. On success it leaves the loaded
		// campaign in AppMain.gApp.Campaign, which the next line takes.
		AppMain.gApp.Campaign = null;
		Assert.True(MCampaign.ValidSaveGame());
		MCampaign resumed = AppMain.gApp.Campaign;
		Assert.Equal(1, resumed.getTurn());
		Assert.Equal(human.miMoney, resumed.getHuman().miMoney);
		Assert.Equal(CorporationType.HUMAN, resumed.getLevelWinner(level));
		Assert.Equal(level, resumed.getTurnResult(0).mLevelResults.Single(r => r.meWinner == CorporationType.HUMAN).meLevel);
	}

	/// <summary>
	/// Covers the funds check, buying with true (which sets meHiringPerk) versus false, the pool
	/// limit, and that returns give back exactly what was paid.
	/// </summary>
	[Fact]
	public void PerksAreBoughtWithinThePoolAndTheFundsAndReturnedForWhatTheyCost()
	{
		MCampaign campaign = NewCampaign();
		Corporation human = campaign.getHuman();
		PerkType perk = AppMain.gApp.infos().perks().First(p => campaign.getPerksAvailable(p.meType) > 0).meType;
		// The share value is taken before any buy so it can be compared once the pool is used up.
		int money = human.miMoney, value = campaign.calculateShareValue(human);

		// One below the cost is refused. The money is restored before anything is bought.
		human.miMoney = campaign.getPerkCost(perk) - 1;
		Assert.False(campaign.canBuyPerk(CorporationType.HUMAN, perk, false));
		human.miMoney = money;

		campaign.buyPerk(CorporationType.HUMAN, perk, true);
		Assert.Equal(money - campaign.getPerkCost(perk, true), human.miMoney);
		Assert.Equal(perk, human.meHiringPerk);
		PerkType other = AppMain.gApp.infos().perks().First(p => p.meType != perk && campaign.getPerksAvailable(p.meType) > 0).meType;
		Assert.False(campaign.canBuyPerk(CorporationType.HUMAN, other, true));	// one hire for good a turn

		while (campaign.canBuyPerk(CorporationType.HUMAN, perk, false)) campaign.buyPerk(CorporationType.HUMAN, perk, false);
		Assert.Equal(campaign.getPerksAvailable(perk), campaign.getPerksBought(perk));
		// After the buys, the share value differs from the start by exactly the hire price minus
		// the ordinary price.
		Assert.Equal(value, campaign.calculateShareValue(human) + (campaign.getPerkCost(perk, true) - campaign.getPerkCost(perk)));

		// The hire is returned with true, then each bought copy with false. With all returned, the
		// money is back at the start.
		campaign.returnPerk(CorporationType.HUMAN, perk, true);
		while (campaign.getPerksBought(perk) > 0) campaign.returnPerk(CorporationType.HUMAN, perk, false);
		Assert.Equal(money, human.miMoney);
		Assert.Equal(PerkType.NONE, human.meHiringPerk);
		// With nothing bought, the perk count falls back to the executive's own count.
		Assert.Equal(AppMain.gApp.infos().executive(human.meExecutive).maiPerkCount[(int)perk], human.getPerkCount(perk));
		// A return with none bought leaves the money unchanged.
		campaign.returnPerk(CorporationType.HUMAN, perk, false);
		Assert.Equal(money, human.miMoney);
	}

	/// <summary>
	/// The human wins every mission with money that never runs short. Each elimination round must
	/// remove one corporation, and every other round none.
	/// </summary>
	[Fact]
	public void TheLastIsEliminatedEachRoundUntilTheFinalDecidesAndAnEndedCampaignIsNotResumed()
	{
		MCampaign campaign = NewCampaign();
		campaign.getHuman().miMoney = 100000000;
		// The loop ends at any state from LOST onward. The assertion after it shows WON is among
		// them.
		while (campaign.getCampaignState() < CampaignState.LOST)
		{
			CampaignState state = campaign.getCampaignState();
			int alive = campaign.getCorporations().Count(c => !c.mbDead);
			PlayMission(campaign, true);
			Assert.Equal(state == CampaignState.ELIMINATION_ROUND ? alive - 1 : alive, campaign.getCorporations().Count(c => !c.mbDead));
		}
		Assert.Equal(CampaignState.WON, campaign.getCampaignState());
		Assert.Equal(4, campaign.getTurn());
		Assert.Equal(2, campaign.getCorporations().Count(c => c.mbDead));
		AppMain.gApp.Campaign = null;
		// The save of a won campaign is refused.
		Assert.False(MCampaign.ValidSaveGame());

		campaign = NewCampaign();
		PlayMission(campaign, true);
		// One mission is won first, then the debt is set and a mission lost. The human dies, so
		// the campaign is LOST.
		campaign.getHuman().miDebt = -100000000;
		PlayMission(campaign, false);
		Assert.True(campaign.getHuman().mbDead);
		Assert.Equal(CampaignState.LOST, campaign.getCampaignState());
	}

	/// <summary>
	/// Truncated, foreign and absent files are each refused and leave no campaign loaded. The
	/// untouched bytes then load again, which shows the refusals came from the file's content.
	/// </summary>
	[Fact]
	public void AShortOrForeignSaveIsNotResumed()
	{
		NewCampaign();
		byte[] save = File.ReadAllBytes(SaveFile);
		AppMain.gApp.Campaign = null;

		File.WriteAllBytes(SaveFile, save.Take(save.Length / 2).ToArray());
		Assert.False(MCampaign.ValidSaveGame());
		File.WriteAllBytes(SaveFile, new byte[] { 3, (byte)'b', (byte)'a', (byte)'d' });
		Assert.False(MCampaign.ValidSaveGame());
		File.Delete(SaveFile);
		Assert.False(MCampaign.ValidSaveGame());
		Assert.Null(AppMain.gApp.Campaign);

		File.WriteAllBytes(SaveFile, save);
		Assert.True(MCampaign.ValidSaveGame());
	}

	// a menu page once loaded, its guiLoaded played
	static uint Page(string page)
	{
		// Runs frames until the view's last loaded path is the given page, for up to 600. It then
		// plays guiLoaded and one more frame, so the page's listener has run before the test
		// clicks.
		LansaNixView view = null;
		Assert.True(Menus.RunUntil(() => (view = UnityEngine.Object.FindObjectOfType<LansaNixView>()) != null && view.View != null && view.View.GetLastLoadedPath() == "coui://uiresources/MarsGameUI/" + page, 600));
		Assert.Equal(1, RendererStandIn.CallBound(view.View.GetId(), "guiLoaded", "[]"));
		EngineLoop.RunFrame();
		return view.View.GetId();
	}

	// a page's button as its script sends it: ItemType, data ("data1,data2,data3")
	static int Click(uint page, object item, int data = 0) { return RendererStandIn.CallBound(page, "buttonClick", "[\"" + (int)item + "," + data + ",0\"]"); }

	/// <summary>
	/// Read anew on each use, so it follows whichever view the main camera holds at that moment.
	/// </summary>
	static uint Hud { get { return Camera.main.GetComponent<LansaNixView>().View.GetId(); } }

	// Each mission: a site picked on the campaign screen, the HQ founded by a click on the map, turns played, then the
	// game menu's Concede, the loss and post-game screens' Exit; the campaign screen shows the next turn with an AI as
	// the site's winner, until the campaign has ended and the Single Player screen no longer offers to resume it.
	[Fact]
	public void MissionsFoundedByClickEndByConcedeTheCampaignGoesOnToItsEndAndIsNotResumed()
	{
		MainScreenListener main = Menus.Start();
		// The save is deleted after the menus start, so the campaign begun here starts fresh.
		File.Delete(SaveFile);
		Click(Menus.OpenPage(main, MenuScreen.CampaignStart, "ceo-selection.html"), CampaignUIStartItem.START);
		MCampaign campaign = AppMain.gApp.Campaign;
		uint page = Menus.OpenPage(main, MenuScreen.Campaign, "campaign.html");
		while (campaign.getCampaignState() < CampaignState.LOST)
		{
			int turn = campaign.getTurn();
			CampaignScreenListener screen = UnityEngine.Object.FindObjectOfType<CampaignScreenListener>();
			// ROTATE_RIGHT moves the screen's selection onto a site. The level is read afterwards,
			// so START plays that one.
			Click(page, CampaignUIItem.ROTATE_RIGHT);	// a site selected
			LevelType level = screen.getSelection();
			Click(page, CampaignUIItem.START);
			// the HUD up, and paused while it shows the campaign's intro (first mission only)
			Assert.True(HostTests.RunUntil(() => HostTests.Client != null && Camera.main.GetComponent<LansaNixView>().View != null && RendererStandIn.LastEvent(Hud, "initGameData") != null &&
				HostTests.Client.isPaused() == (RendererStandIn.LastEvent(Hud, "openPopup") != null), 600));
			IGameClient game = HostTests.Client;
			IPlayerClient human = AppMain.gApp.activePlayerClient();
			// The intro popup shows on the first mission only. Closing it unpauses, which the next
			// wait checks.
			if (game.isPaused()) Click(Hud, ItemType.CLOSE_POPUP);
			Assert.True(HostTests.RunUntil(() => !game.isPaused(), 60));
			// The first HQ type the human can found; ClickTile then looks for an on-screen tile
			// that takes it.
			HQType hq = AppMain.gApp.infos().HQs().First(h => human.canFound(h.meType)).meType;
			Click(Hud, ItemType.FOUND, (int)hq);
			ClickJobTests.ClickTile(t => human.canFound(t, hq));
			Assert.True(HostTests.RunUntil(() => human.isHQFounded(), 60));
			// The longest wait here: another founder and more than five game turns must both
			// happen.
			Assert.True(HostTests.RunUntil(() => game.getPlayerClientAll().Count(p => p.isHQFounded()) > 1 && game.getTurnCount() > 5, 5000));	// an AI founds too

			Click(Hud, ItemType.MENU);
			Click(Hud, ItemType.POPUP_CHOICE, (int)OptionScreen.Choices.CONCEDE);
			// A 1 from the Continue click is not enough; the wait also needs showPostGameScreen to
			// have been sent, so the click is retried until both hold.
			Assert.True(HostTests.RunUntil(() => Click(Hud, 0) == 1 && RendererStandIn.LastEvent(Hud, "showPostGameScreen") != null, 600));	// the loss screen's Continue
			Click(Hud, PostGameScreen.PostGameScreenItemTypes.EXIT_GAME);
			// The campaign page is loaded again after each mission, so its id is taken anew.
			page = Page("campaign.html");
			Assert.Equal(turn + 1, campaign.getTurn());
			Assert.Equal(LevelState.CLOSED, campaign.getLevelState(level));
			// The conceded site goes to an AI, and the next turn has begun.
			Assert.NotEqual(CorporationType.HUMAN, campaign.getLevelWinner(level));
		}
		Click(page, CampaignUIItem.EXIT);
		Assert.True(Menus.RunUntil(() => UnityEngine.Object.FindObjectOfType<SinglePlayerScreenListener>() != null, 60));
		// After the last mission, EXIT reaches the Single Player screen. There the resume button
		// is present but not interactable, in line with an ended campaign's save being refused.
		TextButton resume = UnityEngine.Object.FindObjectsOfType<TextButton>().Single(b => b.label.text == AppMain.TEXT("TEXT_SINGLEPLAYER_RESUME_CAMPAIGN"));
		Assert.False(resume.GetComponent<UnityEngine.UI.Button>().interactable);
	}
}
