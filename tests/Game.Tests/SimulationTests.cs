using System;
using System.IO;
using System.Linq;
using Host;
using OffworldInterfaces;
using Steamworks;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SimulationTests
{
	readonly ITestOutputHelper mOut;
	public SimulationTests(ITestOutputHelper output) { mOut = output; }

	static GameServer Server { get { return (GameServer)AppMain.gApp.gameServer(); } }
	static IGameClient Client { get { return AppMain.gApp.gameClient(); } }

	static void StartSkirmish()
	{
		EngineLoop.Reset();
		SteamStandIn.HubFolder = null;
		SteamStandIn.SetAppOwnedForTest(480, true);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "sim-tests-" + Environment.ProcessId);
		if (Directory.Exists(GameFileIO.UserDataPath)) Directory.Delete(GameFileIO.UserDataPath, true);
		Directory.CreateDirectory(GameFileIO.UserDataPath);
		Program.Start(new[] { "--data", GameFileIO.UserDataPath, "--scene", "MainGame" });
		for (int i = 0; i < 600 && (AppMain.gApp == null || AppMain.gApp.gameServer() == null); i++) EngineLoop.RunFrame();
		Assert.NotNull(Server);
		Tick(1);
		Assert.NotNull(Client);
	}

	static int sOffset;
	// AppMain.Update's game part, the clock moved on by 0.95 s each time (19 updates of 50 ticks).
	static void Tick(int n)
	{
		for (int i = 0; i < n; i++)
		{
			sOffset += 950;
			Server.SetGameTickOffset(sOffset);
			Server.testUpdate();
			if (Client != null) Client.update();
		}
	}

	[Fact]
	public void Explore()
	{
		StartSkirmish();
		GameServer server = Server;
		mOut.WriteLine("players " + server.getNumPlayers() + " teams " + server.getNumTeams() + " map " + server.getMapWidth() + "x" + server.getMapHeight());
		for (int i = 0; i < 400 && !EngineLoop.HasQuit; i++)
		{
			Tick(1);
			if (i % 50 == 0)
			{
				mOut.WriteLine("frame " + i + " turn " + server.getTurnCount() + " hqs " + server.getNumHQs() + " buildings " + server.getBuildingDictionary().Count + " constructions " + server.getConstructionDictionary().Count + " units " + server.getUnitDictionary().Count + " client turn " + Client.getTurnCount());
				foreach (IPlayerServer p in server.getPlayerServerAll())
					mOut.WriteLine("  " + p.getPlayer() + " human " + p.isHuman() + " money " + p.getMoney() + " debt " + p.getDebt() + " hq " + p.getHQ() + " tiles " + ((PlayerClient)p).getNumTiles());
			}
		}
	}
}
