/*
 * Carries the setup values of one game and moves them through a binary stream. Both static
 * Serialize overloads hand off to SerializeFields, which passes every field by ref, with a label,
 * to SimplifyIO.Data. Writing and reading therefore run the same calls in the same order, and that
 * order is the layout of the data. The reader overload creates the settings when given null; the
 * writer overload needs an existing instance.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// The settings a game is started with, built by the host and sent to every client. The
	/// per-player lists are indexed by player; a handicap of -2 marks an observer.
	/// </summary>
	public class GameSettings
	{
		public int miSeed;
		public int miWidth;
		public int miHeight;
		public int miNumPlayers;
		public int miNumObservers;
		public int miNumHumans;
		public int miNumUniqueTeams;
		public bool mbSkipWin;
		public string mzMap = string.Empty;
		public GameSpeedType meGameSpeed = GameSpeedType.NONE;
		public MapSizeType meMapSize = MapSizeType.NONE;
		public TerrainClassType meTerrainClass = TerrainClassType.NONE;
		public LatitudeType meLatitude = LatitudeType.NONE;
		public ResourceMinimumType meResourceMinimum = ResourceMinimumType.NONE;
		public ResourcePresenceType meResourcePresence = ResourcePresenceType.NONE;
		public GameSetupType meGameSetupType = GameSetupType.NONE;
		public RulesSetType meRulesSetType = RulesSetType.NONE;
		public LevelType meLevelType = LevelType.NONE;
		public List<bool> mabGameOptions = new List<bool>();
		public List<string> mastrPlayerNames = new List<string>();
		public List<sbyte> playerTeams = new List<sbyte>();
		public List<sbyte> playerHandicaps = new List<sbyte>();
		public List<sbyte> playerGender = new List<sbyte>();

		/// <summary>
		/// settings is dereferenced at once, so it must not be null; unlike the reader overload,
		/// this one creates nothing.
		/// </summary>
		public static void Serialize(BinaryWriter stream, ref GameSettings settings)
		{
			settings.SerializeFields(stream);
		}

		/// <summary>
		/// Reading into a null reference creates the settings.
		/// </summary>
		public static void Serialize(BinaryReader stream, ref GameSettings settings)
		{
			if (settings == null)
			{
				settings = new GameSettings();
			}
			settings.SerializeFields(stream);
		}

		/// <summary>
		/// stream is typed object so that one call list serves both the BinaryWriter and the
		/// BinaryReader overload. A new field needs one call here, and its position in the list
		/// sets its place in the stream for both ends, so the writer and the reader must run the
		/// same list.
		/// </summary>
		private void SerializeFields(object stream)
		{
			SimplifyIO.Data(stream, ref miSeed, "Seed");
			SimplifyIO.Data(stream, ref miWidth, "Width");
			SimplifyIO.Data(stream, ref miHeight, "Height");
			SimplifyIO.Data(stream, ref miNumPlayers, "NumPlayers");
			SimplifyIO.Data(stream, ref miNumObservers, "NumObservers");
			SimplifyIO.Data(stream, ref miNumHumans, "NumHumans");
			SimplifyIO.Data(stream, ref miNumUniqueTeams, "NumUniqueTeams");
			SimplifyIO.Data(stream, ref mbSkipWin, "SkipWin");
			SimplifyIO.Data(stream, ref mzMap, "Map");
			SimplifyIO.Data(stream, ref meGameSpeed, "GameSpeed");
			SimplifyIO.Data(stream, ref meMapSize, "MapSize");
			SimplifyIO.Data(stream, ref meTerrainClass, "TerrainClass");
			SimplifyIO.Data(stream, ref meLatitude, "Latitude");
			SimplifyIO.Data(stream, ref meResourceMinimum, "ResourceMinimum");
			SimplifyIO.Data(stream, ref meResourcePresence, "ResourcePresence");
			SimplifyIO.Data(stream, ref meGameSetupType, "GameSetup");
			SimplifyIO.Data(stream, ref meRulesSetType, "RulesSet");
			SimplifyIO.Data(stream, ref meLevelType, "Level");
			// Lists go by ref like the scalars, so the reader side may leave a different list
			// instance in the field than the one created with the object.
			SimplifyIO.Data(stream, ref mabGameOptions, "GameOptions");
			SimplifyIO.Data(stream, ref mastrPlayerNames, "PlayerNames");
			SimplifyIO.Data(stream, ref playerTeams, "PlayerTeams");
			SimplifyIO.Data(stream, ref playerHandicaps, "PlayerHandicaps");
			SimplifyIO.Data(stream, ref playerGender, "PlayerGender");
		}
	}
}
