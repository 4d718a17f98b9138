// Stand-in for the Unity engine's UnityEngine.Application: a Linux player that is playing, not an editor.
// Paths are settable by the start (host): persistentDataPath (user data), dataPath, streamingAssetsPath.
// Levels go through EngineLoop's scene table. genuineCheckAvailable is true and genuine false: this build
// is never reported as genuine (a check that stays in force).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		// Debug.Log* deliver every message here as well as to the console
		public static event LogCallback logMessageReceived;

		internal static bool HasLogListeners { get { return logMessageReceived != null; } }

		internal static void DeliverLog(string condition, string stackTrace, LogType type)
		{
			LogCallback callback = logMessageReceived;
			if (callback != null) callback(condition, stackTrace, type);
		}

		static string sPersistentDataPath;
		static string sDataPath;
		static string sStreamingAssetsPath;

		static string Slashed(string path) { return path.Replace('\\', '/').TrimEnd('/'); }

		/// <summary>
		/// Settable here but read-only in Unity, whose Linux player keeps user data under the
		/// user's home configuration folder, not beside the program.
		/// </summary>
		public static string persistentDataPath
		{
			get { return sPersistentDataPath ?? Slashed(Path.Combine(AppContext.BaseDirectory, "UserData")); }
			set { sPersistentDataPath = value == null ? null : Slashed(value); }
		}

		public static string dataPath
		{
			get { return sDataPath ?? Slashed(AppContext.BaseDirectory); }
			set { sDataPath = value == null ? null : Slashed(value); }
		}

		public static string streamingAssetsPath
		{
			get { return sStreamingAssetsPath ?? dataPath + "/StreamingAssets"; }
			set { sStreamingAssetsPath = value == null ? null : Slashed(value); }
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool genuineCheckAvailable { get { return true; } }
		public static bool genuine { get { return false; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				switch (culture.TwoLetterISOLanguageName)
				{
					case "en": case "iv": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "pl": return SystemLanguage.Polish;
					case "ko": return SystemLanguage.Korean;
					case "zh":
						string n = culture.Name;
						if (n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO")) return SystemLanguage.ChineseTraditional;
						return SystemLanguage.ChineseSimplified;
					// Languages not listed, such as Italian or Japanese, give Unknown here, where
					// Unity reports them by name.
					default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>
		/// Does nothing here; Unity hands the URL to the system to open.
		/// </summary>
		public static void OpenURL(string url) { }

		public static void Quit() { EngineLoop.RequestQuit(); }

		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static void LoadLevel(int index) { EngineLoop.RequestLoad(index, false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestLoad(name, true); }
		public static void LoadLevelAdditive(int index) { EngineLoop.RequestLoad(index, true); }
		public static string loadedLevelName { get { return EngineLoop.sLoadedLevelName; } }
		public static int levelCount { get { return EngineLoop.SceneCount; } }
	}
}
