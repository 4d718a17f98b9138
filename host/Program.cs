// The start: plays the engine's part for the game. It gives the engine stand-in a user-data folder, fills the
// scene table (Scenes), loads the first scene and runs the player loop until Application.Quit or a frame limit.
// Options (README, "Start"); every other argument is left to the game, which reads them itself
// (Environment.GetCommandLineArgs: +server, +connect_lobby <id>).
//   --data <folder>          user data (Application.persistentDataPath): Logs/output.txt, OptionsSave.xml, saves, replay.bin
//   --scene <name>           first scene, as the engine's editor allows (default StartScreen)
//   --frames <n>             frame limit (default: none)
//   --quick-launch           MainGame's AppMain resumes the single-player save (mQuickLaunch)
//   --server-listener <kind> the stand-alone server listener ServerScreen holds: raknet (default), steam, tachyon
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frameLimit = Start(args);
			int frames = EngineLoop.Run(frameLimit);
			Console.WriteLine(EngineLoop.HasQuit ? "host: Application.Quit after " + frames + " frame(s)" : "host: frame limit reached (" + frames + " frames)");
			return 0;
		}

		// A fresh engine with the scene table filled and the first scene asked for; returns the frame limit.
		public static int Start(string[] args)
		{
			string firstScene = Scenes.START_SCREEN;
			int frameLimit = int.MaxValue;
			Scenes.QuickLaunch = false;
			Scenes.ServerListener = "raknet";
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data": Application.persistentDataPath = args[++i]; break;
					case "--scene": firstScene = args[++i]; break;
					case "--frames": frameLimit = int.Parse(args[++i]); break;
					case "--quick-launch": Scenes.QuickLaunch = true; break;
					case "--server-listener": Scenes.ServerListener = args[++i]; break;
				}
			}
			EngineLoop.Reset();
			Scenes.Register();
			UIPrefabs.Build();
			WorldPrefabs.Build();
			Application.LoadLevel(firstScene);
			return frameLimit;
		}
	}
}
