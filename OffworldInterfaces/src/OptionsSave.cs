/*
 * Holds the player's saved options and moves them between an XML file in the user data folder and
 * the running game. XmlSerializer reads and writes the public fields, while the XmlIgnore
 * properties wrap some of them and add side effects, such as applying the frame limit or settling
 * the mod name. Deserialize is the entry point: it loads the file or falls back to defaults,
 * pushes every option into the engine through ApplyOptions, and writes the file straight back.
 * GraphicsSettings holds a quality level plus effect flags with named presets, and Pair is a small
 * two-value holder compared by content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using OffworldInterfaces;

[Serializable]
public class OptionsSave
{
	#region static
	/// <summary>
	/// The leading slash is there because the name is appended directly to the user data path.
	/// </summary>
	private static string OptionsFileName = "/OptionsSave.xml";
	#endregion

	public bool edgeScrolling = true;
	public bool muteAudio;
	public bool muteMusic;
	public bool onlyStateBasedMusic;
	/// <summary>
	/// Copies the high preset rather than referencing it, so later edits never alter the shared
	/// preset object.
	/// </summary>
	public GraphicsSettings graphicsSettings = new GraphicsSettings(GraphicsSettings.PRESET_HIGH);
	/// <summary>
	/// Initializers run when XmlSerializer constructs the object, so any element missing from the
	/// file keeps these defaults, here the current screen size and mode.
	/// </summary>
	public int resolutionWidth = Screen.width;
	public int resolutionHeight = Screen.height;
	public bool fullscreen = Screen.fullScreen;
	public FrameLimit frameLimit;
	public string mod_v2 = "NONE";
	/// <summary>
	/// Comma-separated integer lists, read and written through OldChanges and NewChanges.
	/// </summary>
	public string oldChanges = string.Empty;
	public string newChanges = string.Empty;
	public int playedGameTime;
	/// <summary>
	/// Volumes are in tenths: ApplyOptions divides by ten, so the default 10 becomes 1.0 and 7
	/// becomes 0.7.
	/// </summary>
	public int musicVolume = 10;
	public int fxVolume = 10;
	public string playersSteamName = string.Empty;
	public List<bool> playerOptions = new List<bool>();
	/// <summary>
	/// -1 means unset, and the property then returns the global default handicap.
	/// </summary>
	public int quickMatchSkirmishHandicap = -1;
	public string defaultXMLVersion = string.Empty;
	public int reviewCheckTime = 36000;	//10 hours
	public LanguageType language;
	public GenderType playerGender;

	[XmlIgnore]
	public FrameLimit FrameLimiter
	{
		get { return frameLimit; }
		// Assigning also pushes the limit to Unity at once, which is why ApplyOptions assigns the
		// property to itself.
		set
		{
			frameLimit = value;
			ApplyFrameLimit(frameLimit);
		}
	}

	[XmlIgnore]
	public string Mod
	{
		get
		{
			return mod_v2;
		}
		set
		{
			// SetMod runs first and the field keeps the name ModPath settles on, so reading Mod
			// back can differ from what was assigned.
			ModPath.SetMod(value);
			mod_v2 = ModPath.ModName;
		}
	}

	[XmlIgnore]
	public List<int> OldChanges
	{
		// Each read parses a fresh list, so editing the returned list changes nothing until it is
		// assigned back.
		get { return StringToList(oldChanges); }
		set { oldChanges = ListToString(value); }
	}

	[XmlIgnore]
	public List<int> NewChanges
	{
		get { return StringToList(newChanges); }
		set { newChanges = ListToString(value); }
	}
	
	[XmlIgnore]
	public HandicapType QuickMatchSkirmishHandicap
	{
		
		get
		{
			// Any stored value other than -1 is cast straight back to HandicapType.
			return (quickMatchSkirmishHandicap == -1 ? AppMain.gApp.infos().Globals.DEFAULT_HANDICAP : (HandicapType)(quickMatchSkirmishHandicap));
		}
		set 
		{
			quickMatchSkirmishHandicap = (int)value;
		}
	}

	private static string OptionsFilePath { get { return GameFileIO.UserDataPath + OptionsFileName; } }

	/// <summary>
	/// The OS language is only a starting value; a saved language element overrides it on load.
	/// </summary>
	public OptionsSave()
	{
		language = GetLanguageTypeFromOS();
	}

	public void ApplyOptions()
	{
		playerOptions.Resize(4, false);

		graphicsSettings.Apply();

		MAudioManager.IsMuted = muteAudio;
		FrameLimiter = FrameLimiter;

		//this beauty sets the mod within ModPath (no matter what)
		Mod = Mod;

		MAudioManager.SetMusicVolume(musicVolume / 10.0f);
		MAudioManager.SetFXVolume(fxVolume / 10.0f);

		TextManager.CurrentLanguage = language;

		// Resolution is applied only once a window manager exists, so calls made before then skip
		// it.
		if (AppMain.gApp.WindowManager != null)
			AppMain.gApp.WindowManager.SetResolution (resolutionWidth, resolutionHeight, fullscreen);
	}

	private static void ApplyFrameLimit(FrameLimit frameLimit)
	{
		switch (frameLimit)
		{
			case FrameLimit.LIMIT_100FPS:
				Application.targetFrameRate = 100;
				QualitySettings.vSyncCount = 0;
				break;
			case FrameLimit.LIMIT_60FPS:
				Application.targetFrameRate = 60;
				QualitySettings.vSyncCount = 0;
				break;
			case FrameLimit.LIMIT_30FPS:
				Application.targetFrameRate = 30;
				QualitySettings.vSyncCount = 0;
				break;
			// With vSyncCount above zero Unity ignores targetFrameRate and paces frames to every
			// first or second screen refresh instead.
			case FrameLimit.LIMIT_V_SYNC_1:
				Application.targetFrameRate = 100;
				QualitySettings.vSyncCount = 1;
				break;
			case FrameLimit.LIMIT_V_SYNC_2:
				Application.targetFrameRate = 100;
				QualitySettings.vSyncCount = 2;
				break;
			// Any other value hits MAssert.Unimplemented and leaves the current frame settings
			// untouched.
			default:
				MAssert.Unimplemented();
				break;
		}
	}

	private static LanguageType GetLanguageTypeFromOS()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.English:
				return LanguageType.ENGLISH;
			case SystemLanguage.German:
				return LanguageType.GERMAN;
			case SystemLanguage.Russian:
				return LanguageType.RUSSIAN;
			case SystemLanguage.French:
				return LanguageType.FRENCH;
			case SystemLanguage.Spanish:
				return LanguageType.SPANISH;
			case SystemLanguage.Korean:
				return LanguageType.KOREAN;
			case SystemLanguage.Polish:
				return LanguageType.POLISH;
			// Portuguese maps to Brazilian and all three Chinese variants share one type; any
			// unlisted language falls back to English.
			case SystemLanguage.Portuguese:
				return LanguageType.BRAZILIAN;
			case SystemLanguage.Chinese:
				return LanguageType.CHINESE;
			case SystemLanguage.ChineseSimplified:
				return LanguageType.CHINESE;
			case SystemLanguage.ChineseTraditional:
				return LanguageType.CHINESE;
			default:
				return LanguageType.ENGLISH;
		}
	}
	
	/// <summary>
	/// Saves OptionsSave to OptionsSave.xml
	/// </summary>
	public void Serialize()
	{
		Debug.Log("Saving OptionsSave: " + OptionsFilePath);
		try
		{
			// FileMode.Create replaces an existing file. Any exception is logged and swallowed, so
			// the caller gets no sign that a save failed.
			using (FileStream writer = new FileStream(OptionsFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				XmlWriterSettings ws = new XmlWriterSettings();
				ws.Indent = true;
				XmlWriter xw = XmlWriter.Create(writer, ws);
				XmlSerializer serializer = new XmlSerializer(typeof(OptionsSave));
				serializer.Serialize(xw, this);
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
	
	/// <summary>
	/// Tries to load the OptionsSave.xml, creates one if it doesn't find one
	/// </summary>
	public static OptionsSave Deserialize()
	{
		Debug.Log("Loading OptionsSave: " + OptionsFilePath);
		OptionsSave optionsSave = null;
		
		try
		{
			if (File.Exists(OptionsFilePath))
			{
				using (FileStream reader = new FileStream(OptionsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					XmlReaderSettings rs = new XmlReaderSettings();
					// With no resolver, external references inside the file are not fetched while
					// reading.
					rs.XmlResolver = null;
					XmlReader xr = XmlReader.Create(reader, rs);
					XmlSerializer serializer = new XmlSerializer(typeof(OptionsSave));
					optionsSave = (OptionsSave)serializer.Deserialize(xr);
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		// A missing, unreadable or malformed file all end here with defaults.
		if (optionsSave == null)
		{
			optionsSave = new OptionsSave();
		}
		optionsSave.ApplyOptions();
		// Writing back at once means a missing or corrupt file is replaced with the current values
		// on every load.
		optionsSave.Serialize();
		
		return optionsSave;
	}

	private static List<int> StringToList(string value)
	{
		// Parses comma-separated text: "3,5,9" gives [3, 5, 9], and blank or null gives an empty
		// list. A single bad entry such as "3,x" is logged and discards the whole list.
		if (value == null || value.Trim().Length == 0)
		{
			return new List<int>();
		}

		try
		{
			return value.Split(',').Select(s =>
			{
				return Convert.ToInt32(s);
			}).ToList();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			return new List<int>();
		}
	}

	private static string ListToString(List<int> value)
	{
		// Inverse of StringToList: [3, 5, 9] becomes "3,5,9", and an empty list becomes an empty
		// string.
		string[] strings = value.Select(i => i.ToString()).ToArray();
		return string.Join(",", strings);
	}
}

/// <summary>
/// A quality level plus six effect flags, compared by value so that the presets can be recognized.
/// </summary>
[Serializable]
public class GraphicsSettings
{
	public UnityQualityLevel unityQualityLevel = UnityQualityLevel.HIGH;
	public bool bloomEnabled = true;
	public bool ssaoEnabled = true;
	public bool antialiasingEnabled = true;
	public bool vignettingEnabled = true;
	public bool motionBlurEnabled = true;
	public bool depthOfFieldEnabled = true;
	
	
	/// <summary>
	/// Shared preset instances; copy them through the copy constructor or AdoptSettings rather than
	/// editing them.
	/// </summary>
	public static readonly GraphicsSettings PRESET_HIGH = new GraphicsSettings(UnityQualityLevel.HIGH, true,  true,  true,  true,  true,  true);
	public static readonly GraphicsSettings PRESET_MEDIUM = new GraphicsSettings(UnityQualityLevel.MEDIUM, true, false, true, false, true, true);
	public static readonly GraphicsSettings PRESET_LOW = new GraphicsSettings(UnityQualityLevel.LOW, false, false, false, false, false, false);

	[XmlIgnore]
	public UnityQualityLevel QualityLevel { get { return unityQualityLevel; } }

	[XmlIgnore]
	public GraphicsPreset CurrentPreset
	{
		get
		{
			// Compares field by field with each preset in turn; any mix matching none of them
			// reports CUSTOM.
			if (Equals(PRESET_HIGH))
			{
				return GraphicsPreset.HIGH;
			}
			else if (Equals(PRESET_MEDIUM))
			{
				return GraphicsPreset.MEDIUM;
			}
			else if (Equals(PRESET_LOW))
			{
				return GraphicsPreset.LOW;
			}
			else
			{
				return GraphicsPreset.CUSTOM;
			}
		}
		set
		{
			// CUSTOM leaves the fields as they are, but Apply still runs for every value.
			switch (value)
			{
				case GraphicsPreset.LOW:
					AdoptSettings(PRESET_LOW);
					break;
				case GraphicsPreset.MEDIUM:
					AdoptSettings(PRESET_MEDIUM);
					break;
				case GraphicsPreset.HIGH:
					AdoptSettings(PRESET_HIGH);
					break;
			}
			Apply();
		}
	}

	public GraphicsSettings() { }
	public GraphicsSettings(GraphicsSettings copySettings)
	{
		AdoptSettings(copySettings);
	}
	public GraphicsSettings(UnityQualityLevel qualityLevel, bool bloomBool, bool ssaoBool, bool antialiasingBool,
							bool vignettingBool, bool motionBlurBool, bool dofBool)
	{
		this.unityQualityLevel = qualityLevel;
		this.bloomEnabled = bloomBool;
		this.ssaoEnabled = ssaoBool;
		this.antialiasingEnabled = antialiasingBool;
		this.vignettingEnabled = vignettingBool;
		this.motionBlurEnabled = motionBlurBool;
		this.depthOfFieldEnabled = dofBool;
	}

	/// <summary>
	/// Equal only to another GraphicsSettings whose seven fields all match; null or any other type
	/// gives false.
	/// </summary>
	public override bool Equals(object obj)
	{
		GraphicsSettings otherSettings = obj as GraphicsSettings;
		return otherSettings != null &&
		unityQualityLevel == otherSettings.unityQualityLevel &&
		bloomEnabled == otherSettings.bloomEnabled &&
		ssaoEnabled == otherSettings.ssaoEnabled &&
		antialiasingEnabled == otherSettings.antialiasingEnabled &&
		vignettingEnabled == otherSettings.vignettingEnabled &&
		motionBlurEnabled == otherSettings.motionBlurEnabled &&
		depthOfFieldEnabled == otherSettings.depthOfFieldEnabled;
	}

	public override int GetHashCode()
	{
		// The quality level plus one fills the low bits, and each flag toggles its own bit from 4
		// to 9, so equal settings hash alike. With all flags off, as in the low preset, the hash
		// is just the quality value plus one.
		int negrize = (int)unityQualityLevel + 1;
		negrize ^= bloomEnabled ? 1 << 4 : 0;
		negrize ^= ssaoEnabled ? 1 << 5 : 0;
		negrize ^= antialiasingEnabled ? 1 << 6 : 0;
		negrize ^= vignettingEnabled ? 1 << 7 : 0;
		negrize ^= motionBlurEnabled ? 1 << 8 : 0;
		negrize ^= depthOfFieldEnabled ? 1 << 9 : 0;

		return negrize;
	}

	/// <summary>
	/// Copies every field, so this object stays independent of the instance it copied from.
	/// </summary>
	public void AdoptSettings(GraphicsSettings newSettings)
	{
		this.unityQualityLevel = newSettings.unityQualityLevel;
		this.bloomEnabled = newSettings.bloomEnabled;
		this.ssaoEnabled = newSettings.ssaoEnabled;
		this.antialiasingEnabled = newSettings.antialiasingEnabled;
		this.vignettingEnabled = newSettings.vignettingEnabled;
		this.motionBlurEnabled = newSettings.motionBlurEnabled;
		this.depthOfFieldEnabled = newSettings.depthOfFieldEnabled;
	}

	public bool GetBool(GraphicsSettingsBool eField)
	{
		switch (eField)
		{
			case GraphicsSettingsBool.BLOOM:
				return bloomEnabled;
			case GraphicsSettingsBool.SSAO:
				return ssaoEnabled;
			case GraphicsSettingsBool.ANTIALIASING:
				return antialiasingEnabled;
			case GraphicsSettingsBool.VIGNETTING:
				return vignettingEnabled;
			case GraphicsSettingsBool.MOTION_BLUR:
				return motionBlurEnabled;
			case GraphicsSettingsBool.DEPTH_OF_FIELD:
				return depthOfFieldEnabled;
		}

		// Reached only for an enum value the switch does not list.
		MAssert.Unimplemented();
		return false;
	}

	/// <summary>
	/// Only the quality level is handed to Unity here; the effect flags are exposed through
	/// GetBool.
	/// </summary>
	public void Apply()
	{
		QualitySettings.SetQualityLevel((int)unityQualityLevel);
	}
}

/// <summary>
/// Two settable values compared by content.
/// </summary>
public class Pair<T, U>
{
	public Pair()
	{

	}
	public Pair(T first, U second)
	{
		First = first;
		Second = second;
	}
	public T First { get; set; }
	public U Second { get; set; }

	public override bool Equals(object obj)
	{
		Pair<T, U> other = obj as Pair<T, U>;
		// object.Equals copes with null members, so two pairs holding null in the same slot
		// compare equal.
		return other != null && object.Equals(First, other.First) && object.Equals(Second, other.Second);
	}

	public override int GetHashCode()
	{
		int hash = First != null ? First.GetHashCode() : 0;
		int hash2 = Second != null ? Second.GetHashCode() : 0;
		// XOR makes the hash symmetric: when both types match, a pair and its swap hash alike, and
		// two equal members hash to zero.
		return hash ^ hash2;
	}
}

public static class Pair
{
	/// <summary>
	/// Lets the compiler infer T and U from the arguments.
	/// </summary>
	public static Pair<T, U> Create<T, U>(T first, U second)
	{
		return new Pair<T, U>(first, second);
	}
}
