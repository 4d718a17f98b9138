using System;
using System.Collections.Generic;
using System.IO;
using OffworldInterfaces;
using UnityEngine;
using Xunit;

// The managers AppMain.Awake builds: the options and hotkeys files and the log file.
public class ManagersTests
{
	// A fresh start of the application as AppMain.Awake builds it (the user-data folder stays the
	// one GameFileIO fixed at its first use in this process). The Steam account owns the app, by
	// the test's own call, so SteamManager gets past its start check.
	internal static AppMain BootApp()
	{
		EngineLoop.Reset();
		Steamworks.SteamStandIn.HubFolder = null;
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, true);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		new GameObject("AppMain").AddComponent<AppMain>();
		return AppMain.gApp;
	}

	static string ReadShared(string path)
	{
		using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		using (StreamReader reader = new StreamReader(stream))
			return reader.ReadToEnd();
	}

	[Fact]
	public void OptionsFileKeepsAChangeAndFallsBackToDefaults()
	{
		AppMain app = BootApp();
		string file = GameFileIO.UserDataPath + "/OptionsSave.xml";
		try
		{
			File.Delete(file);
			OptionsSave options = OptionsSave.Deserialize();
			Assert.Equal(10, options.musicVolume);
			Assert.True(File.Exists(file));

			options.musicVolume = 3;
			options.muteAudio = true;
			options.Serialize();
			OptionsSave loaded = OptionsSave.Deserialize();
			Assert.Equal(3, loaded.musicVolume);
			Assert.True(loaded.muteAudio);
			Assert.Equal(0.3f, MAudioManager.getMusicVolume(), 3);
			Assert.True(MAudioManager.IsMuted);

			// a broken file gives the defaults, and is written over with them
			File.WriteAllText(file, "<OptionsSave><musicVolume>");
			Assert.Equal(10, OptionsSave.Deserialize().musicVolume);
			Assert.Contains("<musicVolume>10</musicVolume>", File.ReadAllText(file));
		}
		finally
		{
			app.GameOptions.ApplyOptions();
			app.GameOptions.Serialize();
			Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		}
	}

	[Fact]
	public void ChangedHotkeyIsSavedAndReadBack()
	{
		AppMain app = BootApp();
		MKeyBindingManager manager = app.KeyBindingManager;
		KeyBindingType pause = app.infos().getType<KeyBindingType>("KEYBINDING_PAUSE");
		try
		{
			List<InfoKeyBinding> edited = ClassUtilities.DeepClone(manager.KeyBindings);
			edited[(int)pause].mcKeyCodes.Clear();
			edited[(int)pause].mcKeyCodes.Add(new KeyCombo(new[] { KeyCode.LeftControl, KeyCode.P }));
			manager.UpdateCurrentHotkeys(edited);

			Assert.Contains("KEYBINDING_PAUSE=LeftControl+P", File.ReadAllText(GameFileIO.UserDataPath + "/Hotkeys.xml"));
			Assert.Equal("LeftControl+P", HotkeysSave.ReadXML()[app.GameOptions.Mod]["KEYBINDING_PAUSE"]);

			// a new manager (the next start) applies the saved binding over the defaults
			KeyCombo combo = new MKeyBindingManager().KeyBinding(pause).mcKeyCodes[0];
			Assert.Equal(new[] { KeyCode.LeftControl, KeyCode.P }, combo.ToArray());
		}
		finally
		{
			manager.RestoreDefaultKeyBindings();
			Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		}
		Assert.Contains("KEYBINDING_PAUSE=Space,Pause", File.ReadAllText(GameFileIO.UserDataPath + "/Hotkeys.xml"));
	}

	[Fact]
	public void ModSoundComesFromTheModFolderAndWorldSoundsFollowTheirObject()
	{
		AppMain app = BootApp();
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		MAudioManager audio = app.AudioManager;
		string mod = Path.Combine(GameFileIO.UserDataPath, "ModAudio");
		Directory.CreateDirectory(mod + "/Audio");
		// a WAVE header: mono, 8000 Hz, 16 bits, 16000 bytes of samples (1 s)
		using (BinaryWriter wav = new BinaryWriter(File.Create(mod + "/Audio/beep.wav")))
		{
			wav.Write("RIFF".ToCharArray()); wav.Write(36 + 16000); wav.Write("WAVEfmt ".ToCharArray()); wav.Write(16);
			wav.Write((short)1); wav.Write((short)1); wav.Write(8000); wav.Write(16000); wav.Write((short)2); wav.Write((short)16);
			wav.Write("data".ToCharArray()); wav.Write(16000);
		}
		try
		{
			audio.SetLoadLocalFiles(true, mod);
			AudioClip beep = audio.GetAudioClip("Audio/beep");
			Assert.Equal(1.0f, beep.length, 3);

			GameObject building = new GameObject("building");
			audio.AddWorld(audio, building, "Audio/beep", true, new List<string> { "" }, "");
			AudioSource source = building.GetComponent<AudioSource>();
			Assert.Same(beep, source.clip);
			Assert.True(source.isPlaying && source.loop);
			audio.RemoveWorld(building);
			Assert.False(source.isPlaying);
		}
		finally
		{
			audio.SetLoadLocalFiles(false, string.Empty);
		}
	}

	[Fact]
	public void LogFileGetsEngineLinesAndAssertsOnce()
	{
		BootApp();
		Steamworks.SteamStandIn.SetAppOwnedForTest(480, false);
		string file = GameFileIO.UserDataPath + "/Logs/output.txt";
		string line = "log line " + Guid.NewGuid().ToString("N");
		Debug.Log(line);
		Assert.Contains("[Log] " + line, ReadShared(file));

		// MAssert keeps the engine's copy out and writes its own, with the trace
		string assert = "assert " + Guid.NewGuid().ToString("N");
		MAssert.IsTrue(false, assert);
		string text = ReadShared(file);
		Assert.Equal(text.IndexOf(assert), text.LastIndexOf(assert));
		Assert.Contains("[Error] Assertion failed: " + assert, text);
		Assert.False(MLog.IgnoreUnityOutput);
	}
}
