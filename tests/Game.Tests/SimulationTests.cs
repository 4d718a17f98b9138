using System;
using System.IO;
using System.Linq;
using Host;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using Xunit;

// The simulation as AppMain runs it, in one process on the shipped data: the MainGame scene's AppMain makes the
// default skirmish (CreateGameServer -> GameServer.init); then AppMain.Update's game part, testUpdate (which writes
// the dirty game through MNetwork into the client it makes) and the client's update, with the game clock moved on.
// The player acts through GameAction.send*, as the HUD does.
public class SimulationTests
{
	static GameServer Server { get { return (GameServer)AppMain.gApp.gameServer(); } }
	static IGameClient Client { get { return AppMain.gApp.gameClient(); } }
	static PlayerType Me { get { return AppMain.gApp.getActivePlayer(); } }
	static IPlayerServer MyServer { get { return Server.playerServer(Me); } }
	static IPlayerClient MyClient { get { return Client.playerClient(Me); } }

	static int sTicks;

	static void StartSkirmish()
	{
		EngineLoop.Reset();
		SteamStandIn.HubFolder = null;
		SteamStandIn.SetAppOwnedForTest(480, true);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "sim-tests-" + Environment.ProcessId);
		if (Directory.Exists(GameFileIO.UserDataPath)) Directory.Delete(GameFileIO.UserDataPath, true);
		Directory.CreateDirectory(GameFileIO.UserDataPath);
		Program.Start(new[] { "--data", GameFileIO.UserDataPath, "--scene", "MainGame" });
		for (int i = 0; i < 60 && (AppMain.gApp == null || AppMain.gApp.gameServer() == null); i++) EngineLoop.RunFrame();
		Tick(1);
		Assert.NotNull(Client);
	}

	// AppMain.Update's game part, n times, the clock 0.95 s on each time (19 updates of 50 ticks).
	static void Tick(int n)
	{
		for (int i = 0; i < n; i++)
		{
			sTicks += 950;
			Server.SetGameTickOffset(sTicks);
			Server.testUpdate();
			Client.update();
		}
	}

	static bool TickUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i++) Tick(1);
		return done();
	}

	static bool AIsBuilt()
	{
		return Server.getPlayerServerAll().Where(p => !p.isHuman()).All(p => p.isHQFounded() && ((PlayerClient)p).getNumBuildings() > 0);
	}

	static void FoundMyHQ()
	{
		ITileClient tile = null;
		HQType hq = HQType.NONE;
		for (HQType loop = 0; loop < Client.infos().HQsNum() && tile == null; loop++)
		{
			hq = loop;
			tile = Client.tileClientAll().FirstOrDefault(t => MyClient.canFound(t, loop));
		}
		Assert.NotNull(tile);
		GameAction.sendFound(tile, hq);
		Assert.Equal(hq, MyServer.getHQ());
		Assert.Equal(Me, Server.tileClient(tile.getID()).hqClient().getOwner());
		Tick(1);
	}

	[Fact]
	public void SkirmishAIsFoundBuildAndTradeAndTheClientMirrorsTheServer()
	{
		StartSkirmish();
		Assert.True((int)Server.getNumPlayers() > 2 && Server.getNumTeams() > 1);
		Assert.True(Server.tileServerAll().Any(t => t.usable()) && Server.tileServerAll().Any(t => !t.usable()));

		// the AIs found, build and buy or sell on the market (the money of their trades)
		Func<int> traded = () => Server.getPlayerServerAll().Sum(p => Client.infos().resources().Sum(r => Server.statsClient().getStat(StatsType.RESOURCE, (int)ResourceStatType.TRADE_PURCHASE, p.getPlayer(), r.miType) + Server.statsClient().getStat(StatsType.RESOURCE, (int)ResourceStatType.TRADE_SOLD, p.getPlayer(), r.miType)));
		Assert.True(TickUntil(() => AIsBuilt() && traded() > 0, 800));
		Assert.True(Server.getTurnCount() > 0);

		// the client rebuilt from the dirty updates holds the server's state
		Assert.Equal(Server.getTurnCount(), Client.getTurnCount());
		foreach (IPlayerServer player in Server.getPlayerServerAll())
		{
			IPlayerClient mirror = Client.playerClient(player.getPlayer());
			Assert.Equal(player.getMoney(), mirror.getMoney());
			Assert.Equal(player.getDebt(), mirror.getDebt());
			Assert.Equal(player.getHQ(), mirror.getHQ());
			Assert.Equal(((PlayerClient)player).getNumBuildings(), ((PlayerClient)mirror).getNumBuildings());
		}
		Assert.Equal(Server.tileServerAll().Select(t => t.getOwner()), Client.tileClientAll().Select(t => t.getOwner()));
		Assert.Equal(Server.getBuildingDictionary().OrderBy(b => b.Key).Select(b => b.Key + ":" + b.Value.getType() + ":" + b.Value.getTileID()),
			Client.getBuildingDictionary().OrderBy(b => b.Key).Select(b => b.Key + ":" + b.Value.getType() + ":" + b.Value.getTileID()));
		Assert.Equal(Client.infos().resources().Select(r => Server.marketClient().getPrice(r.meType)), Client.infos().resources().Select(r => Client.marketClient().getPrice(r.meType)));
	}

	[Fact]
	public void ActionsChangeTheServerAsHandleActionSaysAndRefusalsChangeNothing()
	{
		StartSkirmish();
		Tick(2);
		ResourceType water = Client.infos().resources()[0].meType;
		PlayerType rival = Server.getPlayerServerAll().First(p => !p.isHuman()).getPlayer();

		// no HQ yet, so no money: the trade and the share purchase are refused and change nothing
		Assert.Equal(0, MyServer.getMoney());
		int price = Server.marketClient().getPrice(water);
		Assert.True(MyClient.canBuyShares(rival, false) && !MyClient.canBuyShares(rival, true));
		GameAction.sendTrade(water, 10);
		GameAction.sendStock(rival, 1);
		Assert.Equal(0, MyServer.getMoney());
		Assert.Equal(0, MyServer.getWholeResourceStockpile(water, false));
		Assert.Equal(0, MyServer.getSharesOwned(rival));
		Assert.Equal(price, Server.marketClient().getPrice(water));

		// scans come before the HQ: the tiles in the inner range turn visible
		ITileClient scanned = Client.tileClientAll().First(t => MyClient.canScan(t));
		int scans = MyServer.getScans();
		GameAction.sendScan(scanned);
		Assert.Equal(scans - 1, MyServer.getScans());
		Assert.All(Server.tileClientRangeIterator(scanned, Server.innerScanRange()), t => Assert.Equal(VisibilityType.VISIBLE, t.getVisibility(Me)));

		FoundMyHQ();
		Assert.True(TickUntil(() => Client.playerClient(rival).isHQFounded(), 200));

		// a purchase costs what the market quoted and raises the price
		int money = MyServer.getMoney();
		int stock = MyServer.getWholeResourceStockpile(water, false);
		int cost = Server.marketClient().calculateBuyCost(water, 10);
		price = Server.marketClient().getPrice(water);
		GameAction.sendTrade(water, 10);
		Assert.Equal(money - cost, MyServer.getMoney());
		Assert.Equal(stock + 10, MyServer.getWholeResourceStockpile(water, false));
		Assert.True(Server.marketClient().getPrice(water) > price);

		money = MyServer.getMoney();
		int sharePrice = ((PlayerClient)MyServer).getBuySharePrice(rival);
		Assert.True(MyClient.canBuyShares(rival, true));
		GameAction.sendStock(rival, 1);
		Assert.Equal(1, MyServer.getSharesOwned(rival));
		Assert.Equal(money - sharePrice, MyServer.getMoney());

		Tick(1);
		BuildingType building = BuildingType.NONE;
		ITileClient site = null;
		foreach (InfoBuilding info in Client.infos().buildings())
		{
			site = Client.tileClientAll().FirstOrDefault(t => MyClient.canConstruct(t, info.meType, true, true, true));
			if (site != null) { building = info.meType; break; }
		}
		Assert.NotNull(site);
		// a constructor sets off from the HQ; on arrival the tile is ours and the building goes up
		ITileServer tile = Server.tileServer(site.getID());
		GameAction.sendConstruct(site, building);
		Assert.Equal(1, tile.getUnitMissionCount(Me, MissionType.CLAIM_CONSTRUCT) + tile.getUnitMissionCount(Me, MissionType.CONSTRUCT));
		Assert.True(TickUntil(() => tile.isConstruction() || tile.isBuilding(), 100));
		Assert.Equal(Me, tile.getOwner());
		Assert.Equal(building, tile.isBuilding() ? tile.getBuildingType() : tile.constructionClient().getType());
	}

	[Fact]
	public void ASaveWrittenMidGameLoadsBackTheSameGameAndPlaysOn()
	{
		StartSkirmish();
		Assert.True(TickUntil(AIsBuilt, 400));
		byte[] before = Snapshot(Server);

		AppMain.gApp.SaveGame(false, 0);
		GameServer saved = Server;
		Tick(30);
		Assert.NotEqual(before, Snapshot(Server));
		Assert.True(AppMain.gApp.LoadGame(false, 0));

		Assert.NotSame(saved, Server);
		Assert.Equal(before, Snapshot(Server));
		Assert.Equal(Server.getTurnCount(), Client.getTurnCount());
		Assert.Equal(Server.getBuildingDictionary().Count, Client.getBuildingDictionary().Count);
		int turn = Server.getTurnCount();
		Tick(5);
		Assert.True(Server.getTurnCount() > turn);
		Assert.Equal(Server.getTurnCount(), Client.getTurnCount());
	}

	// Everything a save holds of the server but its clock.
	static byte[] Snapshot(GameServer server)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				server.writeClientValues(writer, true, false);
			}
			return stream.ToArray();
		}
	}

	// The colony's modules take their demand off the market every market turn; the price must settle where the
	// drift back to base takes off what the demand adds (not compound into the millions), and come back there after
	// a burst of buys.
	[Fact]
	public void TheColonysDemandSettlesThePriceAndItDriftsBackAfterABurstOfBuys()
	{
		StartSkirmish();
		IMarketServer market = Server.marketServer();
		InfoResource[] demanded = Client.infos().resources().Where(r => Client.infos().modules().Any(m => Server.getModuleCount(m.meType) > 0 && m.maiResourceDemand[r.miType] > 0)).ToArray();
		Assert.NotEmpty(demanded);
		Func<int[]> prices = () => demanded.Select(r => market.getWholePrice(r.meType)).ToArray();

		for (int i = 0; i < 300; i++) market.doTurn();
		int[] settled = prices();
		market.doTurn();
		Assert.Equal(settled, prices());
		// above base, within the range the AI trades in (its top sell tier is five times the base price)
		Assert.All(demanded, r => Assert.InRange(market.getWholePrice(r.meType), r.miMarketPrice + 1, r.miMarketPrice * 5));

		foreach (InfoResource r in demanded) market.changeSupply(r.meType, -100 * 1000);
		Assert.All(demanded.Select((r, i) => market.getWholePrice(r.meType) - settled[i]), rise => Assert.True(rise > 0));
		for (int i = 0; i < 100; i++) market.doTurn();
		Assert.All(demanded.Select((r, i) => market.getWholePrice(r.meType) - settled[i]), gap => Assert.InRange(gap, -1, 1));
	}

	[Fact]
	public void BuyingOutEveryRivalEndsTheGameWithUsAsWinner()
	{
		StartSkirmish();
		FoundMyHQ();
		Assert.True(TickUntil(AIsBuilt, 400));
		((PlayerServer)MyServer).changeMoney(100000000);

		foreach (IPlayerServer rival in Server.getPlayerServerAll().Where(p => p.getTeam() != MyServer.getTeam()).ToList())
		{
			Assert.False(Server.isGameOver());
			Assert.True(TickUntil(() => MyClient.canBuyout(rival.getPlayer(), true), 100));
			GameAction.sendBuyout(rival.getPlayer());
			Assert.False(rival.isAlive());
		}

		// the buyout delay holds the game a moment before the winner is tested
		Assert.True(TickUntil(() => Server.isGameOver(), 10));
		Assert.Equal(MyServer.getTeam(), Server.getWinningTeam());
		Assert.True(Client.isGameOver());
		Assert.Equal(MyServer.getTeam(), Client.getWinningTeam());
		int turn = Server.getTurnCount();
		Tick(3);
		Assert.Equal(turn, Server.getTurnCount());
	}
}
