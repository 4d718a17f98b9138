/*
 * Loads every game data list from XML and serves the entries by typed index and by name. The
 * constructor registers the lists through AddList, which fixes their order in mLists, and then
 * runs LoadInfo once; LoadInfo can be called again to reload. Name lookups (getType, the read
 * helpers and the three global getters) go through dictionaries that the lists fill while loading.
 * The info classes call those helpers back from their ReadData while fields are read. The
 * accessors at the end index each list's Items by enum value and return counts as the enum type.
 */
namespace OffworldInterfaces
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Xml;

	using UnityEngine;

	/// <summary>
	/// The game data. Each list is read from the XML file Data/&lt;list&gt; (Root/Entry elements, through
	/// ModPath): the shipped file, then the set mod's file of that name over it, whose entries replace
	/// the shipped entries of the same zType and add the others. Loading runs in two passes: first the
	/// names (zType) of every list, which gives each entry its index and fills one name table shared
	/// by all lists, then each entry's fields, so an entry may name entries of any list and size its
	/// per-type tables by any list's count.
	/// A per-type table is an element holding one child per set value, for example
	/// &lt;ResourceCost&gt;&lt;Pair&gt;&lt;zIndex&gt;RESOURCE_ENERGY&lt;/zIndex&gt;&lt;iValue&gt;5&lt;/iValue&gt;&lt;/Pair&gt;&lt;/ResourceCost&gt;
	/// (bValue for flags, zValue for types); a list of strings or type names is an element whose
	/// children hold one value each. Flags read "1" or "true" as true.
	/// </summary>
	public class Infos : IInfos
	{
		/// <summary>
		/// Maps the name of each entry in every non-globals list to that entry's index within its
		/// own list. getType, readType and the by-type table readers resolve names through it, and
		/// it keeps no record of which list a name came from.
		/// </summary>
		private readonly Dictionary<string, int> mTypes = new Dictionary<string, int>();
		// The globals are named after what they hold (KEYBINDING_PAUSE holds the key binding
		// KEYBINDING_PAUSE), so their names live apart from the shared table.
		private readonly Dictionary<string, int> mGlobalsIntTypes = new Dictionary<string, int>();
		/// <summary>
		/// The three globals tables are also kept apart from each other, so one name may appear in
		/// the int, string and type globals lists at once. Each getter looks only in its own table.
		/// </summary>
		private readonly Dictionary<string, int> mGlobalsStringTypes = new Dictionary<string, int>();
		private readonly Dictionary<string, int> mGlobalsTypeTypes = new Dictionary<string, int>();
		/// <summary>
		/// Holds every registered list in registration order. Both LoadInfo passes walk it in that
		/// order and pair position i with entries[i] and addedEntries[i], so the order in which
		/// lists are added is the order in which they are read.
		/// </summary>
		private readonly List<XmlDataListItemBase> mLists = new List<XmlDataListItemBase>();
		/// <summary>
		/// Notified at the end of each LoadInfo, in the order they were added. The first load runs
		/// inside the constructor, before any listener can be added, so that load notifies nobody.
		/// </summary>
		private readonly List<IInfosListener> mListeners = new List<IInfosListener>();
		/// <summary>
		/// The constructor's load replaces the initializer's object, so Globals only ever returns
		/// an InfoGlobals built by ReadData from loaded lists. Each reload swaps in a new one.
		/// </summary>
		private InfoGlobals mGlobals = new InfoGlobals();

		/// <summary>
		/// One field per data file, each assigned once in the constructor. The accessors at the end
		/// read these fields, while loading goes through mLists.
		/// </summary>
		private readonly XmlDataList<InfoAdjacencyBonus> mAdjacencyBonuses;
		private readonly XmlDataList<InfoAudio> mAudios;
		private readonly XmlDataList<InfoBlackMarket> mBlackMarkets;
		private readonly XmlDataList<InfoBlackMarketClass> mBlackMarketClasses;
		private readonly XmlDataList<InfoBond> mBonds;
		private readonly XmlDataList<InfoBuilding> mBuildings;
		private readonly XmlDataList<InfoBuildingClass> mBuildingClasses;
		private readonly XmlDataList<InfoBuildingSuffix> mBuildingSuffixes;
		private readonly XmlDataList<InfoCondition> mConditions;
		private readonly XmlDataList<InfoCorporation> mCorporations;
		private readonly XmlDataList<InfoDirection> mDirections;
		private readonly XmlDataList<InfoEspionage> mEspionages;
		private readonly XmlDataList<InfoEventGame> mEventGames;
		private readonly XmlDataList<InfoEventLevel> mEventLevels;
		private readonly XmlDataList<InfoEventState> mEventStates;
		private readonly XmlDataList<InfoEventTurn> mEventTurns;
		private readonly XmlDataList<InfoEventTurnOption> mEventTurnOptions;
		private readonly XmlDataList<InfoExecutive> mExecutives;
		private readonly XmlDataList<InfoGameOption> mGameOptions;
		private readonly XmlDataList<InfoGamePhase> mGamePhases;
		private readonly XmlDataList<InfoGameSetup> mGameSetups;
		private readonly XmlDataList<InfoGameSpeed> mGameSpeeds;
		/// <summary>
		/// Its names go to mGlobalsIntTypes rather than mTypes, and the next two lists likewise use
		/// their own tables. These entries are therefore reached through getGlobalInt and its
		/// siblings, not through getType.
		/// </summary>
		private readonly XmlDataList<InfoGlobalsInt> mGlobalsInts;
		private readonly XmlDataList<InfoGlobalsString> mGlobalsStrings;
		private readonly XmlDataList<InfoGlobalsType> mGlobalsTypes;
		private readonly XmlDataList<InfoHandicap> mHandicaps;
		private readonly XmlDataList<InfoHeight> mHeights;
		private readonly XmlDataList<InfoHour> mHours;
		private readonly XmlDataList<InfoHQ> mHQs;
		private readonly XmlDataList<InfoHQLevel> mHQLevels;
		private readonly XmlDataList<InfoIce> mIces;
		private readonly XmlDataList<InfoKeyBinding> mKeyBindings;
		private readonly XmlDataList<InfoKeyBindingClass> mKeyBindingClasses;
		private readonly XmlDataList<InfoLanguage> mLanguages;
		private readonly XmlDataList<InfoLatitude> mLatitudes;
		private readonly XmlDataList<InfoLevel> mLevels;
		private readonly XmlDataList<InfoMapSize> mMapSizes;
		private readonly XmlDataList<InfoModule> mModules;
		private readonly XmlDataList<InfoOrder> mOrders;
		private readonly XmlDataList<InfoOrdinal> mOrdinals;
		private readonly XmlDataList<InfoPatent> mPatents;
		private readonly XmlDataList<InfoPerk> mPerks;
		private readonly XmlDataList<InfoPersonality> mPersonalities;
		private readonly XmlDataList<InfoPlayerOption> mPlayerOptions;
		private readonly XmlDataList<InfoResource> mResources;
		private readonly XmlDataList<InfoResourceLevel> mResourceLevels;
		private readonly XmlDataList<InfoResourceMinimum> mResourceMinimums;
		private readonly XmlDataList<InfoResourcePresence> mResourcePresences;
		private readonly XmlDataList<InfoRulesSet> mRulesSets;
		private readonly XmlDataList<InfoSabotage> mSabotages;
		private readonly XmlDataList<InfoScenario> mScenarios;
		private readonly XmlDataList<InfoTechnology> mTechnologies;
		private readonly XmlDataList<InfoTechnologyLevel> mTechnologyLevels;
		private readonly XmlDataList<InfoTerrain> mTerrains;
		private readonly XmlDataList<InfoTerrainClass> mTerrainClasses;
		private readonly XmlDataList<InfoText> mTexts;
		private readonly XmlDataList<InfoUnit> mUnits;
		private readonly XmlDataList<InfoWind> mWinds;
		private readonly XmlDataList<InfoWorldAudio> mWorldAudios;

		public Infos()
		{
			// The order of these calls is the order of mLists, and so the reading order.
			// Cross-list references don't depend on it: units name world-audio entries from a list
			// registered later, which works because all names are read before any fields. Adding a
			// list takes an AddList call here and a field above.
			mAdjacencyBonuses = AddList<InfoAdjacencyBonus>("adjacencyBonuses", mTypes);
			mAudios = AddList<InfoAudio>("audios", mTypes);
			mBlackMarkets = AddList<InfoBlackMarket>("blackMarkets", mTypes);
			mBlackMarketClasses = AddList<InfoBlackMarketClass>("blackMarketClasses", mTypes);
			mBonds = AddList<InfoBond>("bonds", mTypes);
			mBuildings = AddList<InfoBuilding>("buildings", mTypes);
			mBuildingClasses = AddList<InfoBuildingClass>("buildingClasses", mTypes);
			mBuildingSuffixes = AddList<InfoBuildingSuffix>("buildingSuffixes", mTypes);
			mConditions = AddList<InfoCondition>("conditions", mTypes);
			mCorporations = AddList<InfoCorporation>("corporations", mTypes);
			mDirections = AddList<InfoDirection>("directions", mTypes);
			mEspionages = AddList<InfoEspionage>("espionages", mTypes);
			mEventGames = AddList<InfoEventGame>("eventGames", mTypes);
			mEventLevels = AddList<InfoEventLevel>("eventLevels", mTypes);
			mEventStates = AddList<InfoEventState>("eventStates", mTypes);
			mEventTurns = AddList<InfoEventTurn>("eventTurns", mTypes);
			mEventTurnOptions = AddList<InfoEventTurnOption>("eventTurnOptions", mTypes);
			mExecutives = AddList<InfoExecutive>("executives", mTypes);
			mGameOptions = AddList<InfoGameOption>("gameOptions", mTypes);
			mGamePhases = AddList<InfoGamePhase>("gamePhases", mTypes);
			mGameSetups = AddList<InfoGameSetup>("gameSetups", mTypes);
			mGameSpeeds = AddList<InfoGameSpeed>("gameSpeeds", mTypes);
			// Because the globals lists use separate tables, a globals name passed to getType is
			// not found and an error is logged.
			mGlobalsInts = AddList<InfoGlobalsInt>("globalsInts", mGlobalsIntTypes);
			mGlobalsStrings = AddList<InfoGlobalsString>("globalsStrings", mGlobalsStringTypes);
			mGlobalsTypes = AddList<InfoGlobalsType>("globalsTypes", mGlobalsTypeTypes);
			mHandicaps = AddList<InfoHandicap>("handicaps", mTypes);
			mHeights = AddList<InfoHeight>("heights", mTypes);
			mHours = AddList<InfoHour>("hours", mTypes);
			mHQs = AddList<InfoHQ>("HQs", mTypes);
			mHQLevels = AddList<InfoHQLevel>("HQLevels", mTypes);
			mIces = AddList<InfoIce>("ices", mTypes);
			mKeyBindings = AddList<InfoKeyBinding>("keyBindings", mTypes);
			mKeyBindingClasses = AddList<InfoKeyBindingClass>("keyBindingClasses", mTypes);
			mLanguages = AddList<InfoLanguage>("languages", mTypes);
			mLatitudes = AddList<InfoLatitude>("latitudes", mTypes);
			mLevels = AddList<InfoLevel>("levels", mTypes);
			mMapSizes = AddList<InfoMapSize>("mapSizes", mTypes);
			mModules = AddList<InfoModule>("modules", mTypes);
			mOrders = AddList<InfoOrder>("orders", mTypes);
			mOrdinals = AddList<InfoOrdinal>("ordinals", mTypes);
			mPatents = AddList<InfoPatent>("patents", mTypes);
			mPerks = AddList<InfoPerk>("perks", mTypes);
			mPersonalities = AddList<InfoPersonality>("personalities", mTypes);
			mPlayerOptions = AddList<InfoPlayerOption>("playerOptions", mTypes);
			mResources = AddList<InfoResource>("resources", mTypes);
			mResourceLevels = AddList<InfoResourceLevel>("resourceLevels", mTypes);
			mResourceMinimums = AddList<InfoResourceMinimum>("resourceMinimums", mTypes);
			mResourcePresences = AddList<InfoResourcePresence>("resourcePresences", mTypes);
			mRulesSets = AddList<InfoRulesSet>("rulesSets", mTypes);
			mSabotages = AddList<InfoSabotage>("sabotages", mTypes);
			mScenarios = AddList<InfoScenario>("scenarios", mTypes);
			mTechnologies = AddList<InfoTechnology>("technologies", mTypes);
			mTechnologyLevels = AddList<InfoTechnologyLevel>("technologyLevels", mTypes);
			mTerrains = AddList<InfoTerrain>("terrains", mTypes);
			mTerrainClasses = AddList<InfoTerrainClass>("terrainClasses", mTypes);
			mTexts = AddList<InfoText>("texts", mTypes);
			mUnits = AddList<InfoUnit>("units", mTypes);
			mWinds = AddList<InfoWind>("winds", mTypes);
			mWorldAudios = AddList<InfoWorldAudio>("worldAudios", mTypes);

			// Loading here means a new Infos is ready once it is constructed, with names, fields
			// and Globals all filled.
			LoadInfo();
		}

		/// <summary>
		/// Creates a list tied to its file name under Data/ and to the name table its entry names
		/// go into. It appends the list to mLists for LoadInfo and returns it for the typed field.
		/// </summary>
		private XmlDataList<T> AddList<T>(string zFileName, Dictionary<string, int> types) where T : InfoBase, new()
		{
			XmlDataList<T> list = new XmlDataList<T>(zFileName, types);
			mLists.Add(list);
			return list;
		}

		public InfoGlobals Globals
		{
			get { return mGlobals; }
		}

		/// <summary>
		/// There is no duplicate check: a listener added twice gets OnInfosLoaded twice per load.
		/// This class also offers no way to remove a listener.
		/// </summary>
		public void AddListener(IInfosListener listener)
		{
			mListeners.Add(listener);
		}

		/// <summary>
		/// Rebuilds all data from disk. The steps must stay in this order: clear names, read every
		/// list's names, read every list's fields, build globals, notify. Reading fields before all
		/// names are in would turn references to later lists into logged errors and -1 values.
		/// </summary>
		public void LoadInfo()
		{
			// One set serves the whole load and is passed to every ReadTypes and ReadData call,
			// shipped and mod alike. Whatever the names pass records in it is therefore visible to
			// the fields pass. A new set per load means nothing carries over between reloads.
			HashSet<string> removedTypes = new HashSet<string>();
			// Keeps each list's shipped nodes at that list's position in mLists, so the fields
			// pass reuses them without opening the files again.
			List<XmlNodeList> entries = new List<XmlNodeList>();

			// Cleared before the names pass so that a reload can't keep names the current files no
			// longer define. The lists refill these tables as they read names.
			mTypes.Clear();
			mGlobalsIntTypes.Clear();
			mGlobalsStringTypes.Clear();
			mGlobalsTypeTypes.Clear();
			// Runs parallel to entries, with null at the position of any list that has no mod
			// file.
			List<XmlNodeList> addedEntries = new List<XmlNodeList>();
			foreach (XmlDataListItemBase list in mLists)
			{
				// Only Entry elements directly under Root count; any other elements in the file
				// are ignored.
				XmlNodeList nodes = ModPath.openDefaultXML("Data/" + list.GetFileName()).SelectNodes("Root/Entry");
				XmlDocument modded = ModPath.openModdedXML("Data/" + list.GetFileName());
				// A mod file is optional. When openModdedXML returns null, the list loads only the
				// shipped entries.
				XmlNodeList addedNodes = (modded != null) ? modded.SelectNodes("Root/Entry") : null;
				// Each list drops the names from the previous load, then reads the shipped names
				// before the mod's, so mod entries are applied over the shipped ones.
				list.ClearTypes();
				list.ReadTypes(nodes, false, removedTypes);
				if (addedNodes != null)
				{
					// The true flag marks these nodes as the mod's; the shipped call above passes
					// false.
					list.ReadTypes(addedNodes, true, removedTypes);
				}
				// Added for every list, null or not, so both node lists stay aligned with mLists
				// by index.
				entries.Add(nodes);
				addedEntries.Add(addedNodes);
			}
			// This is a separate loop rather than field reading inside the loop above. InfoUnit
			// reads a WorldAudio name, and worldAudios is registered after units. Reading the
			// units' fields before the worldAudios names exist would log an unknown type and store
			// -1.
			for (int i = 0; i < mLists.Count; i++)
			{
				mLists[i].ReadData(entries[i], this, false, removedTypes);
				if (addedEntries[i] != null)
				{
					// The mod's fields are read after the shipped ones for the same list, so the
					// mod's are the last values applied.
					mLists[i].ReadData(addedEntries[i], this, true, removedTypes);
				}
			}

			// Built only after every list is read, so InfoGlobals.ReadData can look values up
			// through this object. A new instance is made on each load.
			mGlobals = new InfoGlobals();
			mGlobals.ReadData(this);

			foreach (IInfosListener listener in mListeners)
			{
				// Called last, so listeners see the complete lists and the new Globals.
				listener.OnInfosLoaded();
			}
		}

		/// <summary>
		/// Returns the mod's whole document when openModdedXML finds one, and the shipped document
		/// otherwise. Unlike LoadInfo, this never merges the two files, so a mod file here stands
		/// on its own.
		/// </summary>
		public XmlDocument openModdableXML(string filename)
		{
			return ModPath.openModdedXML(filename) ?? ModPath.openDefaultXML(filename);
		}

		/// <summary>
		/// Turns an index into T. For an enum T, Enum.ToObject gives the enum value with that
		/// number; for example, 3 becomes the TechnologyType numbered 3, even if no member is
		/// defined for it. For any other T the boxed int is cast to T. That works for int, as
		/// readType&lt;int&gt; uses it, and throws InvalidCastException for a T that can't unbox an
		/// int.
		/// </summary>
		private static T ToType<T>(int iIndex)
		{
			return typeof(T).IsEnum ? (T) Enum.ToObject(typeof(T), iIndex) : (T) (object) iIndex;
		}

		/// <summary>
		/// Logs an error for unknown names.
		/// </summary>
		public T getType<T>(string zType)
		{
			return getType<T>(zType, true);
		}

		/// <summary>
		/// Looks only in mTypes, so globals names and misspellings both miss. A miss returns -1 as
		/// T and is logged unless showError is false. A caller that passes that value to an
		/// accessor such as text() indexes Items with -1 and gets ArgumentOutOfRangeException.
		/// </summary>
		public T getType<T>(string zType, bool showError)
		{
			int iIndex;
			if (mTypes.TryGetValue(zType, out iIndex))
			{
				return ToType<T>(iIndex);
			}
			if (showError)
			{
				Debug.LogError("Unknown game data type: " + zType);
			}
			return ToType<T>(-1);
		}

		/// <summary>
		/// Shared by the three global getters. Unlike getType, it always logs a miss, and -1 tells
		/// the caller to fall back to its own default.
		/// </summary>
		private static int getGlobalIndex(Dictionary<string, int> types, string zType)
		{
			int iIndex;
			if (types.TryGetValue(zType, out iIndex))
			{
				return iIndex;
			}
			Debug.LogError("Unknown game data global: " + zType);
			return -1;
		}

		/// <summary>
		/// Unknown names give 0; for example, a misspelled global logs an error and returns 0
		/// instead of throwing.
		/// </summary>
		public int getGlobalInt(string zType)
		{
			int iIndex = getGlobalIndex(mGlobalsIntTypes, zType);
			return (iIndex >= 0) ? mGlobalsInts.Items[iIndex].miValue : 0;
		}

		/// <summary>
		/// Unknown names give string.Empty after the logged error.
		/// </summary>
		public string getGlobalString(string zType)
		{
			int iIndex = getGlobalIndex(mGlobalsStringTypes, zType);
			return (iIndex >= 0) ? mGlobalsStrings.Items[iIndex].mzValue : string.Empty;
		}

		/// <summary>
		/// meValue is passed to ToType as an int, the same way getType converts its results. An
		/// unknown name gives -1 as T.
		/// </summary>
		public T getGlobalType<T>(string zType)
		{
			int iIndex = getGlobalIndex(mGlobalsTypeTypes, zType);
			return ToType<T>((iIndex >= 0) ? mGlobalsTypes.Items[iIndex].meValue : -1);
		}

		/// <summary>
		/// node[zName] takes the first child element with that name. With no such element, zValue
		/// is left as passed, which is how every reader below keeps a field's default. An element
		/// that is present but empty sets zValue to the empty string.
		/// </summary>
		public void readString(XmlNode node, string zName, ref string zValue)
		{
			XmlElement element = node[zName];
			if (element != null)
			{
				zValue = element.InnerText;
			}
		}

		/// <summary>
		/// Gives the empty string for both a missing element and an empty one; the readers below
		/// treat both as not set.
		/// </summary>
		public string readString(XmlNode node, string zName)
		{
			string zValue = string.Empty;
			readString(node, zName, ref zValue);
			return zValue;
		}

		/// <summary>
		/// Parsed with the invariant culture, so the result doesn't depend on the machine's locale.
		/// Text that isn't a whole number, such as "2.5", makes int.Parse throw FormatException,
		/// and values beyond int's range throw OverflowException.
		/// </summary>
		public void readInt(XmlNode node, string zName, ref int iValue)
		{
			string zValue = readString(node, zName);
			if (zValue.Length > 0)
			{
				iValue = int.Parse(zValue, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// With the invariant culture, '.' is always the decimal point, so "0.5" reads as 0.5 on
		/// every machine.
		/// </summary>
		public void readSingle(XmlNode node, string zName, ref float fValue)
		{
			string zValue = readString(node, zName);
			if (zValue.Length > 0)
			{
				fValue = float.Parse(zValue, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Only "1" or "true", in any letter case, gives true. Any other non-empty text, such as
		/// "yes" or "2", gives false, so an element that is present always overwrites the default.
		/// </summary>
		public void readBool(XmlNode node, string zName, ref bool bValue)
		{
			string zValue = readString(node, zName);
			if (zValue.Length > 0)
			{
				bValue = (zValue == "1" || zValue.Equals("true", StringComparison.OrdinalIgnoreCase));
			}
		}

		/// <summary>
		/// A missing or empty element keeps value. Any other text is looked up with logging, so an
		/// unknown name overwrites value with -1 as T.
		/// </summary>
		public void readType<T>(XmlNode node, string zName, ref T value)
		{
			string zValue = readString(node, zName);
			if (zValue.Length > 0)
			{
				value = getType<T>(zValue);
			}
		}

		/// <summary>
		/// Starts from -1 as T, so a missing element also yields -1, but without a log entry.
		/// </summary>
		public T readType<T>(XmlNode node, string zName)
		{
			T value = ToType<T>(-1);
			readType(node, zName, ref value);
			return value;
		}

		/// <summary>
		/// Only the first character is kept; for example, "Tab" gives 'T'. A missing or empty
		/// element gives '\0'.
		/// </summary>
		public char readChar(XmlNode node, string zName)
		{
			string zValue = readString(node, zName);
			return (zValue.Length > 0) ? zValue[0] : '\0';
		}

		/// <summary>
		/// Resets the list to iCount zeros, then, for each child element, stores its iValue at the
		/// index its zIndex names. For example, iCount 3 and one child naming the entry at index 1
		/// with iValue 5 give [0, 5, 0]. zIndex resolves through the shared table without checking
		/// which list the name belongs to, so a name from another list lands at that entry's index
		/// here. A repeated zIndex overwrites the earlier value, and a missing iValue stores 0. A
		/// missing or unknown zIndex gives -1, and that or any index of iCount or more throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void readIntsByType(List<int> maiValues, int iCount, XmlNode node, string zText)
		{
			maiValues.Clear();
			maiValues.AddRange(Enumerable.Repeat(0, iCount));
			XmlElement element = node[zText];
			if (element != null)
			{
				foreach (XmlElement pair in element.ChildNodes.OfType<XmlElement>())
				{
					int iValue = 0;
					readInt(pair, "iValue", ref iValue);
					maiValues[readType<int>(pair, "zIndex")] = iValue;
				}
			}
		}

		/// <summary>
		/// Walks the children the same way as readIntsByType, but unset slots hold -1 as T and each
		/// child's zValue is resolved as a name. A child without zValue stores -1.
		/// </summary>
		public void readTypesByType<T>(List<T> maeValues, int iCount, XmlNode node, string zText)
		{
			maeValues.Clear();
			maeValues.AddRange(Enumerable.Repeat(ToType<T>(-1), iCount));
			XmlElement element = node[zText];
			if (element != null)
			{
				foreach (XmlElement pair in element.ChildNodes.OfType<XmlElement>())
				{
					maeValues[readType<int>(pair, "zIndex")] = readType<T>(pair, "zValue");
				}
			}
		}

		/// <summary>
		/// Walks the children the same way, with false in unset slots. A child whose bValue is
		/// missing or not a true text stores false.
		/// </summary>
		public void readBoolsByType(List<bool> mabValues, int iCount, XmlNode node, string zText)
		{
			mabValues.Clear();
			mabValues.AddRange(Enumerable.Repeat(false, iCount));
			XmlElement element = node[zText];
			if (element != null)
			{
				foreach (XmlElement pair in element.ChildNodes.OfType<XmlElement>())
				{
					bool bValue = false;
					readBool(pair, "bValue", ref bValue);
					mabValues[readType<int>(pair, "zIndex")] = bValue;
				}
			}
		}

		/// <summary>
		/// Always assigns a new list, which is empty when the element is missing. Each child
		/// element's InnerText is taken in document order, and OfType skips comments and text
		/// between the children.
		/// </summary>
		public void readStrings(out List<string> aOutput, XmlNode node, string zText)
		{
			aOutput = new List<string>();
			XmlElement element = node[zText];
			if (element != null)
			{
				aOutput.AddRange(element.ChildNodes.OfType<XmlElement>().Select(value => value.InnerText));
			}
		}

		/// <summary>
		/// Each name goes through getType, so an unknown one is logged and kept as -1 at its
		/// position instead of being dropped. The result has one value per child element.
		/// </summary>
		public void readTypeStrings<T>(out List<T> aOutput, XmlNode node, string zText)
		{
			List<string> azNames;
			readStrings(out azNames, node, zText);
			aOutput = azNames.Select(zName => getType<T>(zName)).ToList();
		}

		/// <summary>
		/// Hotkey text lists combos separated by commas, each a chord of key IDs joined by plus
		/// signs, for example "A+B,C".
		/// </summary>
		public void readHotkeys(KeyBinding mHotkeys, string zHotkeyString)
		{
			// Cleared first, so a null or empty string leaves the binding with no combos.
			mHotkeys.Clear();
			if (string.IsNullOrEmpty(zHotkeyString))
			{
				return;
			}
			// Commas split combos and plus signs split keys within one combo, and each key text is
			// trimmed. So " X + Y ,Z" gives a chord of keys X and Y plus a single key Z, each
			// looked up in KeycodeDictionary.keyCodes.
			foreach (string zCombo in zHotkeyString.Split(','))
			{
				mHotkeys.Add(new KeyCombo(zCombo.Split('+').Select(zKey => KeycodeDictionary.keyCodes[zKey.Trim()])));
			}
		}

		/// <summary>
		/// Each list has the same three accessors: the list's Items, one entry found by casting the
		/// enum to its index, and the count cast to the enum, which is one past the last valid
		/// value. An index of -1 from an unknown name, or any value at or past the count, throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public List<InfoAdjacencyBonus> adjacencyBonuses() { return mAdjacencyBonuses.Items; }
		public InfoAdjacencyBonus adjacencyBonus(AdjacencyBonusType eIndex) { return mAdjacencyBonuses.Items[(int) eIndex]; }
		public AdjacencyBonusType adjacencyBonusesNum() { return (AdjacencyBonusType) mAdjacencyBonuses.Items.Count; }

		public List<InfoAudio> audios() { return mAudios.Items; }
		public InfoAudio audio(AudioTypeT eIndex) { return mAudios.Items[(int) eIndex]; }
		public AudioTypeT audiosNum() { return (AudioTypeT) mAudios.Items.Count; }

		public List<InfoBlackMarket> blackMarkets() { return mBlackMarkets.Items; }
		public InfoBlackMarket blackMarket(BlackMarketType eIndex) { return mBlackMarkets.Items[(int) eIndex]; }
		public BlackMarketType blackMarketsNum() { return (BlackMarketType) mBlackMarkets.Items.Count; }

		public List<InfoBlackMarketClass> blackMarketClasses() { return mBlackMarketClasses.Items; }
		public InfoBlackMarketClass blackMarketClass(BlackMarketClassType eIndex) { return mBlackMarketClasses.Items[(int) eIndex]; }
		public BlackMarketClassType blackMarketClassesNum() { return (BlackMarketClassType) mBlackMarketClasses.Items.Count; }

		public List<InfoBond> bonds() { return mBonds.Items; }
		public InfoBond bond(BondType eIndex) { return mBonds.Items[(int) eIndex]; }
		public BondType bondsNum() { return (BondType) mBonds.Items.Count; }

		public List<InfoBuilding> buildings() { return mBuildings.Items; }
		public InfoBuilding building(BuildingType eIndex) { return mBuildings.Items[(int) eIndex]; }
		public BuildingType buildingsNum() { return (BuildingType) mBuildings.Items.Count; }

		public List<InfoBuildingClass> buildingClasses() { return mBuildingClasses.Items; }
		public InfoBuildingClass buildingClass(BuildingClassType eIndex) { return mBuildingClasses.Items[(int) eIndex]; }
		public BuildingClassType buildingClassesNum() { return (BuildingClassType) mBuildingClasses.Items.Count; }

		public List<InfoBuildingSuffix> buildingSuffixes() { return mBuildingSuffixes.Items; }
		public InfoBuildingSuffix buildingSuffix(BuildingSuffixType eIndex) { return mBuildingSuffixes.Items[(int) eIndex]; }
		public BuildingSuffixType buildingSuffixesNum() { return (BuildingSuffixType) mBuildingSuffixes.Items.Count; }

		public List<InfoCondition> conditions() { return mConditions.Items; }
		public InfoCondition condition(ConditionType eIndex) { return mConditions.Items[(int) eIndex]; }
		public ConditionType conditionsNum() { return (ConditionType) mConditions.Items.Count; }

		public List<InfoCorporation> corporations() { return mCorporations.Items; }
		public InfoCorporation corporation(CorporationType eIndex) { return mCorporations.Items[(int) eIndex]; }
		public CorporationType corporationsNum() { return (CorporationType) mCorporations.Items.Count; }

		public List<InfoDirection> directions() { return mDirections.Items; }
		/// <summary>
		/// Directions, game options, orders and player options are counted through their lists, for
		/// example directions().Count.
		/// </summary>
		public InfoDirection direction(DirectionType eIndex) { return mDirections.Items[(int) eIndex]; }

		public List<InfoEspionage> espionages() { return mEspionages.Items; }
		public InfoEspionage espionage(EspionageType eIndex) { return mEspionages.Items[(int) eIndex]; }
		public EspionageType espionagesNum() { return (EspionageType) mEspionages.Items.Count; }

		public List<InfoEventGame> eventGames() { return mEventGames.Items; }
		public InfoEventGame eventGame(EventGameType eIndex) { return mEventGames.Items[(int) eIndex]; }
		public EventGameType eventGamesNum() { return (EventGameType) mEventGames.Items.Count; }

		public List<InfoEventLevel> eventLevels() { return mEventLevels.Items; }
		public InfoEventLevel eventLevel(EventLevelType eIndex) { return mEventLevels.Items[(int) eIndex]; }
		public EventLevelType eventLevelsNum() { return (EventLevelType) mEventLevels.Items.Count; }

		public List<InfoEventState> eventStates() { return mEventStates.Items; }
		public InfoEventState eventState(EventStateType eIndex) { return mEventStates.Items[(int) eIndex]; }
		public EventStateType eventStatesNum() { return (EventStateType) mEventStates.Items.Count; }

		public List<InfoEventTurn> eventTurns() { return mEventTurns.Items; }
		public InfoEventTurn eventTurn(EventTurnType eIndex) { return mEventTurns.Items[(int) eIndex]; }
		public EventTurnType eventTurnsNum() { return (EventTurnType) mEventTurns.Items.Count; }

		public List<InfoEventTurnOption> eventTurnOptions() { return mEventTurnOptions.Items; }
		public InfoEventTurnOption eventTurnOption(EventTurnOptionType eIndex) { return mEventTurnOptions.Items[(int) eIndex]; }
		public EventTurnOptionType eventTurnOptionsNum() { return (EventTurnOptionType) mEventTurnOptions.Items.Count; }

		public List<InfoExecutive> executives() { return mExecutives.Items; }
		public InfoExecutive executive(ExecutiveType eIndex) { return mExecutives.Items[(int) eIndex]; }
		public ExecutiveType executivesNum() { return (ExecutiveType) mExecutives.Items.Count; }

		public List<InfoGameOption> gameOptions() { return mGameOptions.Items; }
		public InfoGameOption gameOption(GameOptionType eIndex) { return mGameOptions.Items[(int) eIndex]; }

		public List<InfoGamePhase> gamePhases() { return mGamePhases.Items; }
		public InfoGamePhase gamePhase(GamePhaseType eIndex) { return mGamePhases.Items[(int) eIndex]; }
		public GamePhaseType gamePhasesNum() { return (GamePhaseType) mGamePhases.Items.Count; }

		public List<InfoGameSetup> gameSetups() { return mGameSetups.Items; }
		public InfoGameSetup gameSetup(GameSetupType eIndex) { return mGameSetups.Items[(int) eIndex]; }
		public GameSetupType gameSetupsNum() { return (GameSetupType) mGameSetups.Items.Count; }

		public List<InfoGameSpeed> gameSpeeds() { return mGameSpeeds.Items; }
		public InfoGameSpeed gameSpeed(GameSpeedType eIndex) { return mGameSpeeds.Items[(int) eIndex]; }
		public GameSpeedType gameSpeedsNum() { return (GameSpeedType) mGameSpeeds.Items.Count; }

		/// <summary>
		/// These index the globals lists by their own types. Name lookup for them goes through
		/// getGlobalInt, getGlobalString and getGlobalType, not getType.
		/// </summary>
		public List<InfoGlobalsInt> globalsInts() { return mGlobalsInts.Items; }
		public InfoGlobalsInt globalsInt(GlobalsIntType eIndex) { return mGlobalsInts.Items[(int) eIndex]; }
		public GlobalsIntType globalsIntsNum() { return (GlobalsIntType) mGlobalsInts.Items.Count; }

		public List<InfoGlobalsString> globalsStrings() { return mGlobalsStrings.Items; }
		public InfoGlobalsString globalsString(GlobalsStringType eIndex) { return mGlobalsStrings.Items[(int) eIndex]; }
		public GlobalsStringType globalsStringsNum() { return (GlobalsStringType) mGlobalsStrings.Items.Count; }

		public List<InfoGlobalsType> globalsTypes() { return mGlobalsTypes.Items; }
		public InfoGlobalsType globalsType(GlobalsTypeType eIndex) { return mGlobalsTypes.Items[(int) eIndex]; }
		public GlobalsTypeType globalsTypesNum() { return (GlobalsTypeType) mGlobalsTypes.Items.Count; }

		public List<InfoHandicap> handicaps() { return mHandicaps.Items; }
		public InfoHandicap handicap(HandicapType eIndex) { return mHandicaps.Items[(int) eIndex]; }
		public HandicapType handicapsNum() { return (HandicapType) mHandicaps.Items.Count; }

		public List<InfoHeight> heights() { return mHeights.Items; }
		public InfoHeight height(HeightType eIndex) { return mHeights.Items[(int) eIndex]; }
		public HeightType heightsNum() { return (HeightType) mHeights.Items.Count; }

		public List<InfoHour> hours() { return mHours.Items; }
		public InfoHour hour(HourType eIndex) { return mHours.Items[(int) eIndex]; }
		public HourType hoursNum() { return (HourType) mHours.Items.Count; }

		public List<InfoHQ> HQs() { return mHQs.Items; }
		public InfoHQ HQ(HQType eIndex) { return mHQs.Items[(int) eIndex]; }
		public HQType HQsNum() { return (HQType) mHQs.Items.Count; }

		public List<InfoHQLevel> HQLevels() { return mHQLevels.Items; }
		public InfoHQLevel HQLevel(HQLevelType eIndex) { return mHQLevels.Items[(int) eIndex]; }
		public HQLevelType HQLevelsNum() { return (HQLevelType) mHQLevels.Items.Count; }

		public List<InfoIce> ices() { return mIces.Items; }
		public InfoIce ice(IceType eIndex) { return mIces.Items[(int) eIndex]; }
		public IceType icesNum() { return (IceType) mIces.Items.Count; }

		public List<InfoKeyBinding> keyBindings() { return mKeyBindings.Items; }
		public InfoKeyBinding keyBinding(KeyBindingType eIndex) { return mKeyBindings.Items[(int) eIndex]; }
		public KeyBindingType keyBindingsNum() { return (KeyBindingType) mKeyBindings.Items.Count; }

		public List<InfoKeyBindingClass> keyBindingClasses() { return mKeyBindingClasses.Items; }
		public InfoKeyBindingClass keyBindingClass(KeyBindingClassType eIndex) { return mKeyBindingClasses.Items[(int) eIndex]; }
		public KeyBindingClassType keyBindingClassesNum() { return (KeyBindingClassType) mKeyBindingClasses.Items.Count; }

		public List<InfoLanguage> languages() { return mLanguages.Items; }
		public InfoLanguage language(LanguageType eIndex) { return mLanguages.Items[(int) eIndex]; }
		public LanguageType languagesNum() { return (LanguageType) mLanguages.Items.Count; }

		public List<InfoLatitude> latitudes() { return mLatitudes.Items; }
		public InfoLatitude latitude(LatitudeType eIndex) { return mLatitudes.Items[(int) eIndex]; }
		public LatitudeType latitudesNum() { return (LatitudeType) mLatitudes.Items.Count; }

		public List<InfoLevel> levels() { return mLevels.Items; }
		public InfoLevel level(LevelType eIndex) { return mLevels.Items[(int) eIndex]; }
		public LevelType levelsNum() { return (LevelType) mLevels.Items.Count; }

		public List<InfoMapSize> mapSizes() { return mMapSizes.Items; }
		public InfoMapSize mapSize(MapSizeType eIndex) { return mMapSizes.Items[(int) eIndex]; }
		public MapSizeType mapSizesNum() { return (MapSizeType) mMapSizes.Items.Count; }

		public List<InfoModule> modules() { return mModules.Items; }
		public InfoModule module(ModuleType eIndex) { return mModules.Items[(int) eIndex]; }
		public ModuleType modulesNum() { return (ModuleType) mModules.Items.Count; }

		public List<InfoOrder> orders() { return mOrders.Items; }
		public InfoOrder order(OrderType eIndex) { return mOrders.Items[(int) eIndex]; }

		public List<InfoOrdinal> ordinals() { return mOrdinals.Items; }
		public InfoOrdinal ordinal(OrdinalType eIndex) { return mOrdinals.Items[(int) eIndex]; }
		public OrdinalType ordinalNum() { return (OrdinalType) mOrdinals.Items.Count; }

		public List<InfoPatent> patents() { return mPatents.Items; }
		public InfoPatent patent(PatentType eIndex) { return mPatents.Items[(int) eIndex]; }
		public PatentType patentsNum() { return (PatentType) mPatents.Items.Count; }

		public List<InfoPerk> perks() { return mPerks.Items; }
		public InfoPerk perk(PerkType eIndex) { return mPerks.Items[(int) eIndex]; }
		public PerkType perksNum() { return (PerkType) mPerks.Items.Count; }

		public List<InfoPersonality> personalities() { return mPersonalities.Items; }
		public InfoPersonality personality(PersonalityType eIndex) { return mPersonalities.Items[(int) eIndex]; }
		public PersonalityType personalitiesNum() { return (PersonalityType) mPersonalities.Items.Count; }

		public List<InfoPlayerOption> playerOptions() { return mPlayerOptions.Items; }
		public InfoPlayerOption playerOption(PlayerOptionType eIndex) { return mPlayerOptions.Items[(int) eIndex]; }

		/// <summary>
		/// This list's count sizes per-resource tables such as InfoTechnology's. Those tables are
		/// indexed by ResourceType, so their slots line up with these entries.
		/// </summary>
		public List<InfoResource> resources() { return mResources.Items; }
		public InfoResource resource(ResourceType eIndex) { return mResources.Items[(int) eIndex]; }
		public ResourceType resourcesNum() { return (ResourceType) mResources.Items.Count; }

		public List<InfoResourceLevel> resourceLevels() { return mResourceLevels.Items; }
		public InfoResourceLevel resourceLevel(ResourceLevelType eIndex) { return mResourceLevels.Items[(int) eIndex]; }
		public ResourceLevelType resourceLevelsNum() { return (ResourceLevelType) mResourceLevels.Items.Count; }

		public List<InfoResourceMinimum> resourceMinimums() { return mResourceMinimums.Items; }
		public InfoResourceMinimum resourceMinimum(ResourceMinimumType eIndex) { return mResourceMinimums.Items[(int) eIndex]; }
		public ResourceMinimumType resourceMinimumsNum() { return (ResourceMinimumType) mResourceMinimums.Items.Count; }

		public List<InfoResourcePresence> resourcePresences() { return mResourcePresences.Items; }
		public InfoResourcePresence resourcePresence(ResourcePresenceType eIndex) { return mResourcePresences.Items[(int) eIndex]; }
		public ResourcePresenceType resourcePresencesNum() { return (ResourcePresenceType) mResourcePresences.Items.Count; }

		public List<InfoRulesSet> rulesSets() { return mRulesSets.Items; }
		public InfoRulesSet rulesSet(RulesSetType eIndex) { return mRulesSets.Items[(int) eIndex]; }
		public RulesSetType rulesSetsNum() { return (RulesSetType) mRulesSets.Items.Count; }

		public List<InfoSabotage> sabotages() { return mSabotages.Items; }
		public InfoSabotage sabotage(SabotageType eIndex) { return mSabotages.Items[(int) eIndex]; }
		public SabotageType sabotagesNum() { return (SabotageType) mSabotages.Items.Count; }

		public List<InfoScenario> scenarios() { return mScenarios.Items; }
		public InfoScenario scenario(ScenarioType eIndex) { return mScenarios.Items[(int) eIndex]; }
		public ScenarioType scenariosNum() { return (ScenarioType) mScenarios.Items.Count; }

		public List<InfoTechnology> technologies() { return mTechnologies.Items; }
		public InfoTechnology technology(TechnologyType eIndex) { return mTechnologies.Items[(int) eIndex]; }
		public TechnologyType technologiesNum() { return (TechnologyType) mTechnologies.Items.Count; }

		public List<InfoTechnologyLevel> technologyLevels() { return mTechnologyLevels.Items; }
		public InfoTechnologyLevel technologyLevel(TechnologyLevelType eIndex) { return mTechnologyLevels.Items[(int) eIndex]; }
		public TechnologyLevelType technologyLevelsNum() { return (TechnologyLevelType) mTechnologyLevels.Items.Count; }

		public List<InfoTerrain> terrains() { return mTerrains.Items; }
		public InfoTerrain terrain(TerrainType eIndex) { return mTerrains.Items[(int) eIndex]; }
		public TerrainType terrainsNum() { return (TerrainType) mTerrains.Items.Count; }

		public List<InfoTerrainClass> terrainClasses() { return mTerrainClasses.Items; }
		public InfoTerrainClass terrainClass(TerrainClassType eIndex) { return mTerrainClasses.Items[(int) eIndex]; }
		public TerrainClassType terrainClassesNum() { return (TerrainClassType) mTerrainClasses.Items.Count; }

		public List<InfoText> texts() { return mTexts.Items; }
		public InfoText text(TextType eIndex) { return mTexts.Items[(int) eIndex]; }
		public TextType textsNum() { return (TextType) mTexts.Items.Count; }

		public List<InfoUnit> units() { return mUnits.Items; }
		public InfoUnit unit(UnitType eIndex) { return mUnits.Items[(int) eIndex]; }
		public UnitType unitsNum() { return (UnitType) mUnits.Items.Count; }

		public List<InfoWind> winds() { return mWinds.Items; }
		public InfoWind wind(WindType eIndex) { return mWinds.Items[(int) eIndex]; }
		public WindType windsNum() { return (WindType) mWinds.Items.Count; }

		public List<InfoWorldAudio> worldAudios() { return mWorldAudios.Items; }
		public InfoWorldAudio worldAudio(WorldAudioType eIndex) { return mWorldAudios.Items[(int) eIndex]; }
		public WorldAudioType worldAudioNum() { return (WorldAudioType) mWorldAudios.Items.Count; }
	}
}
