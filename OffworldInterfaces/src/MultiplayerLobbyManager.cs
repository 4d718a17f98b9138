/*
 * Holds the settings of a multiplayer lobby, the records of its members and chat, the filters used
 * to search for lobbies, and the static state for choosing a mod. MLobbyEntry takes its defaults
 * from the game infos, and its Serialize method both reads and writes, depending on whether it is
 * given a BinaryReader or a BinaryWriter. MLobbyMember sets a dirty flag whenever a property
 * actually changes, so callers can poll IsDirty and clear it once they have synced. ModPath keeps
 * the mod name, an XML cache and a running CRC as shared static state. SetMod clears the cache and
 * the CRC, and each mod file newly loaded by openModdedXML folds its CRC into VersionPlusModOnly.
 * That string becomes the SteamVersionKey of lobby entries and filters when they are constructed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using OffworldInterfaces;
using Steamworks;
using UnityEngine.SceneManagement;

/// <summary>
/// A snapshot of one lobby's settings; gameOptions is indexed by each option's miType.
/// </summary>
public class MLobbyEntry
{
    /// <summary>
    /// NUM_TYPES follows the last real kind, so it equals the number of kinds.
    /// </summary>
    public enum LobbyKind
    {
        Unknown = 0,
        Public = 1,
        Friends = 2,
        NUM_TYPES
    }

    /// <summary>
    /// LobbyID, KindOfLobby, Name and Password are not in Serialize; they only travel through
    /// CopyValues or direct assignment.
    /// </summary>
    public CSteamID LobbyID;
    public LobbyKind KindOfLobby;
    public string Name;
    public string Password;

    public int MaxPlayers;
    public int NumPlayersInLobby;
    public bool WantAIplayers;

    public MapSizeType MapSizeIndex;
    public TerrainClassType TerrainClassIndex;
    public GameSpeedType GameSpeedIndex;
    public string MapName;
    public bool WantReplayFile;
    public bool AllowObserver;
    public int Seed;

    public LatitudeType Latitude;
    public ResourceMinimumType ResourceMinimum;
    public ResourcePresenceType ResourcePresence;
    
    public GameSetupType GameSetup;
    public RulesSetType RulesSet;
    public LevelType Level;

    /// <summary>
    /// Compared in ImportantEquals, so two entries built under different versions, mods or mod CRCs
    /// never count as equal.
    /// </summary>
    public string SteamVersionKey;

    /// <summary>
    /// One flag per game option, or null when no app existed at construction.
    /// </summary>
    bool[] gameOptions;

    /// <summary>
    /// The parameterless constructor uses this with single-player defaults.
    /// </summary>
    public const int cDEFAULT_MAX_PLAYERS = 4;

    /// <summary>
    /// Chooses which default column (SP, MP or QM) fills gameOptions.
    /// </summary>
    public enum LobbyDefaultType
    { SINGLE_PLAYER, MULTIPLAYER, QUICK_MATCH };

    public MLobbyEntry()
        :
        this(cDEFAULT_MAX_PLAYERS, LobbyDefaultType.SINGLE_PLAYER)
    { }

    /// <summary>
    /// Example: (8, MULTIPLAYER) gives MaxPlayers 8, WantAIplayers false and every option set from
    /// mbDefaultValueMP.
    /// </summary>
    public MLobbyEntry(int iMaxPlayers, LobbyDefaultType lobbyType)
    {
        LobbyID = new CSteamID();
        
        MaxPlayers = iMaxPlayers;
        // Starts at one player, the creator.
        NumPlayersInLobby = 1;
        KindOfLobby = LobbyKind.Unknown;
        Name = string.Empty;
        Password = string.Empty;
        WantAIplayers = (lobbyType == LobbyDefaultType.SINGLE_PLAYER);
        MapSizeIndex = AppMain.gApp.infos().Globals.DEFAULT_MAPSIZE;
        // Set to the number of terrain classes rather than to a class index.
        TerrainClassIndex = AppMain.gApp.infos().terrainClassesNum();
        GameSpeedIndex = AppMain.gApp.infos().Globals.DEFAULT_GAMESPEED;
        MapName = string.Empty;
        WantReplayFile = true;
        AllowObserver = false;
        Seed = 0;
        // Set to the latitude count; areDefaultSettings checks Latitude against this same value.
        Latitude = AppMain.gApp.infos().latitudesNum();
        ResourceMinimum = AppMain.gApp.infos().Globals.DEFAULT_RESOURCEMINIMUM;
        ResourcePresence = AppMain.gApp.infos().Globals.DEFAULT_RESOURCEPRESENCE;
        GameSetup = AppMain.gApp.infos().Globals.DEFAULT_GAMESETUP;
        RulesSet = AppMain.gApp.infos().Globals.DEFAULT_RULESSET;
        Level = LevelType.NONE;
        // Read once here, so a later SetMod or mod XML load does not change existing entries.
        SteamVersionKey = ModPath.VersionPlusModOnly;

        if (AppMain.gApp != null)
        {
            // Sized by the option count and filled below, which requires every miType to lie in
            // 0..count-1.
            gameOptions = Enumerable.Repeat(false, AppMain.gApp.infos().gameOptions().Count()).ToArray();

            foreach (var option in AppMain.gApp.infos().gameOptions())
            {

                switch (lobbyType)
                {
                    case LobbyDefaultType.SINGLE_PLAYER:
                        gameOptions[option.miType] = option.mbDefaultValueSP;
                        break;
                    case LobbyDefaultType.MULTIPLAYER:
                        gameOptions[option.miType] = option.mbDefaultValueMP;
                        break;
                    case LobbyDefaultType.QUICK_MATCH:
                        gameOptions[option.miType] = option.mbDefaultValueQM;
                        break;

                }
            }
        }
        else
        {
            gameOptions = null;
        }

    }

    /// <summary>
    /// Reports 0 when there is no option array.
    /// </summary>
    public int NumGameOptions { get { if (gameOptions != null) return gameOptions.Length; else return 0; } }
    /// <summary>
    /// With no array the getter reports every option as on, and the setter does nothing.
    /// </summary>
    public bool GameOptions(int index) { if (gameOptions != null) return gameOptions[index]; else return true; }
    public void GameOptions(int index, bool value) { if (gameOptions != null) gameOptions[index] = value; }

    /// <summary>
    /// Copies every field; the option array is copied element by element, so later edits to either
    /// entry stay separate. If the source has no array, this entry keeps its own.
    /// </summary>
    public void CopyValues(MLobbyEntry source)
    {
        LobbyID = source.LobbyID;
        MaxPlayers = source.MaxPlayers;
        NumPlayersInLobby = source.NumPlayersInLobby;
        KindOfLobby = source.KindOfLobby;
        Name = source.Name;
        Password = source.Password;
        WantAIplayers = source.WantAIplayers;
        MapSizeIndex = source.MapSizeIndex;
        TerrainClassIndex = source.TerrainClassIndex;
        GameSpeedIndex = source.GameSpeedIndex;
        MapName = source.MapName;
        WantReplayFile = source.WantReplayFile;
        AllowObserver = source.AllowObserver;
        Seed = source.Seed;
        Latitude = source.Latitude;
        ResourceMinimum = source.ResourceMinimum;
        ResourcePresence = source.ResourcePresence;
        GameSetup = source.GameSetup;
        RulesSet = source.RulesSet;
        Level = source.Level;

        if (source.gameOptions != null)
        {
            gameOptions = new bool[source.gameOptions.Length];
            for (int i = 0; i < source.gameOptions.Length; i++)
            {
                gameOptions[i] = source.gameOptions[i];
            }
        }

        SteamVersionKey = source.SteamVersionKey;
    }

    /// <summary>
    /// Adds the player count to ImportantEquals, so an entry changed only by a join or leave is
    /// ImportantEquals but not StrictEquals.
    /// </summary>
    public bool StrictEquals(MLobbyEntry otherLobby)
    {
        if (otherLobby == null)
        {
            return false;
        }
        if (!ImportantEquals(otherLobby))
        {
            return false;
        }

        if (NumPlayersInLobby != otherLobby.NumPlayersInLobby)
            return false;

        return true;
    }

    /// <summary>
    /// otherLobby must not be null here; StrictEquals checks for null before it calls this.
    /// </summary>
    public bool ImportantEquals(MLobbyEntry otherLobby)
    {
        // Check to make sure that they're the same lobby
        if (LobbyID != otherLobby.LobbyID ||
            MaxPlayers != otherLobby.MaxPlayers ||
            KindOfLobby != otherLobby.KindOfLobby ||
            Name != otherLobby.Name ||
            Password != otherLobby.Password ||
            WantAIplayers != otherLobby.WantAIplayers ||
            MapSizeIndex != otherLobby.MapSizeIndex ||
            TerrainClassIndex != otherLobby.TerrainClassIndex ||
            GameSpeedIndex != otherLobby.GameSpeedIndex ||
            MapName != otherLobby.MapName ||
            WantReplayFile != otherLobby.WantReplayFile ||
            AllowObserver != otherLobby.AllowObserver ||
            Seed != otherLobby.Seed ||
            Latitude != otherLobby.Latitude ||
            ResourceMinimum != otherLobby.ResourceMinimum ||
            ResourcePresence != otherLobby.ResourcePresence ||
            GameSetup != otherLobby.GameSetup ||
            RulesSet != otherLobby.RulesSet ||
            Level != otherLobby.Level ||
            SteamVersionKey != otherLobby.SteamVersionKey)
        {
            return false;
        }

        // Two null option arrays match, one null array does not, and otherwise the lengths and
        // each flag must match.
        if (gameOptions == null && otherLobby.gameOptions == null)
            return true;

        if (gameOptions == null)
            return false;

        if (otherLobby.gameOptions == null)
            return false;

        if (gameOptions.Length != otherLobby.gameOptions.Length)
            return false;

        for (int i = 0; i < gameOptions.Length; i++)
        {

            if (gameOptions[i] != otherLobby.gameOptions[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks the options against MP or SP defaults (never QM), plus game speed, resource settings
    /// and latitude. Map size, terrain, setup and rules are not checked. Returns true when there is
    /// no app.
    /// </summary>
    public bool areDefaultSettings(bool isMultiplayer)
    {
        if (AppMain.gApp != null)
        {
            IInfos info = AppMain.gApp.infos();
            foreach (var option in info.gameOptions())
            {
                bool defaultValue = isMultiplayer ? option.mbDefaultValueMP : option.mbDefaultValueSP;
                if (gameOptions[option.miType] != defaultValue)
                {
                    return false;
                }
            }
            if (GameSpeedIndex != info.Globals.DEFAULT_GAMESPEED)
            {
                return false;
            }
            if (ResourceMinimum != info.Globals.DEFAULT_RESOURCEMINIMUM)
            {
                return false;
            }
            if (ResourcePresence != info.Globals.DEFAULT_RESOURCEPRESENCE)
            {
                return false;
            }
            if (Latitude != info.latitudesNum())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// One method handles both directions: SimplifyIO.Data fills or emits each field by ref, so the
    /// field order here is the wire format and must stay the same for reader and writer.
    /// </summary>
    public void Serialize(object stream)
    {
        // Important lobby settings

        SimplifyIO.Data(stream, ref MaxPlayers, "MaxPlayers");
        SimplifyIO.Data(stream, ref NumPlayersInLobby, "NumPlayersInLobby");
        SimplifyIO.Data(stream, ref WantAIplayers, "WantAIplayers");
        SimplifyIO.Data(stream, ref MapSizeIndex, "MapSizeIndex");
        SimplifyIO.Data(stream, ref TerrainClassIndex, "TerrainClassIndex");
        SimplifyIO.Data(stream, ref GameSpeedIndex, "GameSpeedIndex");

        SimplifyIO.Data(stream, ref MapName, "MapName");
        SimplifyIO.Data(stream, ref WantReplayFile, "WantReplayFile");
        SimplifyIO.Data(stream, ref AllowObserver, "AllowObserver");
        SimplifyIO.Data(stream, ref Seed, "Seed");

        SimplifyIO.Data(stream, ref Latitude, "Latitude");
        SimplifyIO.Data(stream, ref ResourceMinimum, "ResourceMinimum");
        SimplifyIO.Data(stream, ref ResourcePresence, "ResourcePresence");

        SimplifyIO.Data(stream, ref Latitude, "Latitude");
        SimplifyIO.Data(stream, ref GameSetup, "GameSetup");
        SimplifyIO.Data(stream, ref RulesSet, "RulesSetup");
        SimplifyIO.Data(stream, ref Level, "Level");

        SimplifyIO.Data(stream, ref SteamVersionKey, "SteamVersionKey");

        // Options are stored as a count followed by one flag per option.
        int _NumGameOptions = 0;

        if (stream is BinaryWriter)
        {
            // Writing needs a non-null option array.
            _NumGameOptions = gameOptions.Length;
            SimplifyIO.Data(stream, ref _NumGameOptions, "NumGameOptions");
            for (int i = 0; i < _NumGameOptions; i++)
            {
                bool _gameOption = GameOptions(i);
                SimplifyIO.Data(stream, ref _gameOption, string.Empty);
            }
        }
        else if (stream is BinaryReader)
        {
            SimplifyIO.Data(stream, ref _NumGameOptions, "NumGameOptions");
            Stream baseStream = ((BinaryReader)stream).BaseStream;
            // Rejects a negative count, or on a seekable stream a count larger than the bytes
            // left, treating each flag as at least one byte. Example: a count of 40 with 12 bytes
            // left throws before anything is allocated.
            if (_NumGameOptions < 0 ||
                (baseStream.CanSeek && _NumGameOptions > baseStream.Length - baseStream.Position))
            {
                throw new IOException("Invalid game option count: " + _NumGameOptions);
            }
            // A fresh array replaces the old one, so NumGameOptions in the loop equals the count
            // just read.
            gameOptions = new bool[_NumGameOptions];

            for (int i = 0; i < NumGameOptions; i++)
            {
                SimplifyIO.Data(stream, ref gameOptions[i], string.Empty);
            }
        }
    }
};

/// <summary>
/// A player's lobby record; the avatar and dirty flag stay local and are not serialized.
/// </summary>
public class MLobbyMember
{
    string name;
    sbyte gender;
    bool isOwner;
    sbyte handicap;
    bool isReady;
    CombinedID playerID;
	sbyte teamNumber;

    bool isDirty;
    Texture2D avatar;

    /// <summary>
    /// A team number of -1 starts the member with no team assigned.
    /// </summary>
    public MLobbyMember()
    {
        name = string.Empty;
        gender = 0;
        isOwner = false;
        handicap = (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP;
        isReady = false;
        isDirty = false;
        playerID = new CombinedID(0);
        avatar = null;
		teamNumber = -1;
    }

    public MLobbyMember(MLobbyMember copy)
    {
        CopyValues(copy);
    }

    /// <summary>
    /// Set directly with no change check; callers reset it to false after handling the changes.
    /// </summary>
    public bool IsDirty
    {
        set
        {
            isDirty = value;
        }

        get
        {
            return isDirty;
        }
    }

    public string Name
    {
        set
        {
            if (name != value)
            {
                isDirty = true;
                name = value;
            }
        }

        get
        {
            return name;
        }
    }
    public sbyte Gender
    {
        set
        {
            if (gender != value)
            {
                isDirty = true;
                gender = value;
            }
        }

        get
        {
            return gender;
        }
    }

    public bool IsOwner
    {
        set
        {
            if (isOwner != value)
            {
                isDirty = true;
                isOwner = value;
            }
        }

        get
        {
            return isOwner;
        }
    }

    public sbyte Handicap
    {
        set
        {
            if (handicap != value)
            {
                isDirty = true;
                handicap = value;
            }
        }
        get
        {
            return handicap;
        }
    }


    public bool IsReady
    {
        set
        {
            if (isReady != value)
            {
                isDirty = true;
                isReady = value;
            }
        }

        get
        {
            return isReady;
        }
    }

    /// <summary>
    /// Unlike the other setters, this marks the member dirty even when the value is unchanged.
    /// </summary>
    public CombinedID PlayerID
    {
        set
        {
            isDirty = true;
            playerID = value;
        }

        get
        {
            return playerID;
        }
    }

    /// <summary>
    /// ID, IPaddress and Port each edit one part of playerID and mark dirty only on a real change.
    /// </summary>
    public CSteamID ID
    {
        set
        {
            if (playerID.steamID != value)
            {
                isDirty = true;
                playerID.steamID = value;
            }
        }

        get
        {
            return playerID.steamID;
        }
    }

    public string IPaddress
    {
        set
        {
            if (playerID.IPaddress != value)
            {
                isDirty = true;
                playerID.IPaddress = value;
            }
        }

        get
        {
            return playerID.IPaddress;
        }
    }

    public int Port
    {
        set
        {
            if (playerID.port != value)
            {
                isDirty = true;
                playerID.port = value;
            }
        }

        get
        {
            return playerID.port;
        }
    }

    public Texture2D Avatar
    {
        set
        {
            if (avatar != value)
            {
                isDirty = true;
                avatar = value;
            }
        }

        get
        {
            return avatar;
        }
    }

    // The avatar as a sprite for the uGUI lobby (null without an avatar).
    public Sprite getSteamSprite()
    {
        if (avatar == null)
        {
            return null;
        }
        // Each call makes a new Sprite covering the whole texture with a centred pivot.
        return Sprite.Create(avatar, new Rect(0, 0, avatar.width, avatar.height), new Vector2(0.5f, 0.5f));
    }

    public sbyte TeamNumber
    {
        get
        {
            return teamNumber;
        }

        set
        {
            if (teamNumber != value)
            {
                isDirty = true;
                teamNumber = value;
            }
        }
    }
    #region SERIALIZING & VERSIONING
    /// <summary>
    /// The dirty flag is copied before TeamNumber, which goes through its setter, so a differing
    /// team number leaves the copy dirty even when the source was clean. The avatar is copied only
    /// when the source has one.
    /// </summary>
    public void CopyValues(MLobbyMember source)
    {
        name = source.Name;
        gender = source.gender;
        isOwner = source.IsOwner;
        handicap = source.handicap;
        isReady = source.IsReady;
        isDirty = source.IsDirty;
        playerID.steamID = new CSteamID(source.ID.m_SteamID);
        playerID.IPaddress = string.Copy(source.IPaddress);
        playerID.port = source.Port;
        if (source.Avatar != null)
            avatar = source.Avatar;
        TeamNumber = source.TeamNumber;
    }
    
    /// <summary>
    /// Field order is the wire format. The Steam ID travels as its raw ulong and is rewrapped in a
    /// CSteamID when reading.
    /// </summary>
    public void Serialize(object stream)
    {
        SimplifyIO.Data(stream, ref name, "Name");
        SimplifyIO.Data(stream, ref gender, "Gender");
        SimplifyIO.Data(stream, ref isOwner, "IsOwner");
        SimplifyIO.Data(stream, ref handicap, "Handicap");
        SimplifyIO.Data(stream, ref isReady, "IsReady");
        ulong _ID = playerID.steamID.m_SteamID;
        SimplifyIO.Data(stream, ref _ID, "SteanID");
        if (stream is BinaryReader)
        {
            playerID.steamID = new CSteamID(_ID);
        }
        SimplifyIO.Data(stream, ref playerID.IPaddress, "IPaddress");
        SimplifyIO.Data(stream, ref playerID.port, "Port");
		SimplifyIO.Data(stream, ref teamNumber, "TeamNumber");
    }
#endregion
}

/// <summary>
/// Holds one chat line: the sender's raw Steam ID, their name and the text.
/// </summary>
public class MLobbyChatMessage
{
    ulong steamID;
    string userName;
    string message;

    public MLobbyChatMessage(ulong steamID, string userName, string message)
    {
        this.steamID = steamID;
        this.userName = userName;
        this.message = message;
    }

    public ulong GetSteamID()
    {
        return steamID;
    }

    public string GetUserName()
    {
        return userName;
    }

    public string GetMessage()
    {
        return message;
    }
}

/// <summary>
/// Holds a user name and the raw state-change bits of a lobby membership change.
/// </summary>
public class MLobbyChatUpdate
{
    string userName;
    uint stateChange;

    public MLobbyChatUpdate(string userName, uint stateChange)
    {
        this.userName = userName;
        this.stateChange = stateChange;
    }

    public string GetUserName()
    {
        return userName;
    }

    public uint GetStateChange()
    {
        return stateChange;
    }
}

/// <summary>
/// One int per search criterion, where FILTER_ANY (0) places no restriction; gameOptions holds one
/// entry per game option.
/// </summary>
public class LobbyFilter
{
    public static int FILTER_ANY = 0;

    public int maxPlayers;
    public int wantAIPlayers;
    /// <summary>
    /// These three are not set in the constructor, so they start at 0, which equals FILTER_ANY.
    /// </summary>
    public int wantAuctions;
    public int wantBlackMarket;
    public int wantMasquerade;
    public int mapSize;
    public int terrainClass;
    public int gameSpeed;
    public int resourceMinimum;
    public int resourcePresence;
    public int latitude;
    public int lobbyType;
    public int[] gameOptions;
    public string SteamVersionKey;

    public LobbyFilter()
    {
        // Setup
        maxPlayers = FILTER_ANY;
        wantAIPlayers = FILTER_ANY;
        mapSize = FILTER_ANY;
        terrainClass = FILTER_ANY;
        gameSpeed = FILTER_ANY;
        resourceMinimum = FILTER_ANY;
        resourcePresence = FILTER_ANY;
        latitude = FILTER_ANY;
        lobbyType = FILTER_ANY;
        // Creates one FILTER_ANY entry for each game option.
        gameOptions = AppMain.gApp.infos().gameOptions().Select(info => FILTER_ANY).ToArray();
        SteamVersionKey = ModPath.VersionPlusModOnly;
    }

    /// <summary>
    /// Compares the option entries over this filter's length, then the scalar criteria;
    /// wantAuctions, wantBlackMarket and wantMasquerade are not compared.
    /// </summary>
    public bool Equals(LobbyFilter other)
    {
        if (other == null)
            return false;

        if (object.ReferenceEquals(this, other))
            return true;

        for (int i = 0; i < gameOptions.Length; ++i)
        {

            if (gameOptions[i] != other.gameOptions[i])
            {
                return false;
            }
        }

        return other.maxPlayers == maxPlayers &&
        other.wantAIPlayers == wantAIPlayers &&
        other.mapSize == mapSize &&
        other.terrainClass == terrainClass &&
        other.gameSpeed == gameSpeed &&
        other.resourceMinimum == resourceMinimum &&
        other.resourcePresence == resourcePresence &&
        other.latitude == latitude &&
        other.lobbyType == lobbyType &&
        other.SteamVersionKey == SteamVersionKey;
    }
}

/// <summary>
/// Static mod selection, XML loading and caching, and the version key that includes mod identity.
/// </summary>
public class ModPath
{
    /// <summary>
    /// User-installed mods live under the user data folder; bundled mods live under streaming
    /// assets.
    /// </summary>
    private static string ModRoot = GameFileIO.UserDataPath + "/Mods";
    private static string mModName = NoMod;
    public const string NoMod = "NONE";
    /// <summary>
    /// The XOR of the CRC32 of each mod XML loaded since the last ResetCache.
    /// </summary>
    private static int mCRC = 0;

    

    /// <summary>
    /// One cache for both kinds of file: defaults are keyed by resource name, and mod files by full
    /// path.
    /// </summary>
    private static Dictionary<string, System.Xml.XmlDocument> fileCache = new Dictionary<string, System.Xml.XmlDocument>();

    /// <summary>
    /// Returns the current Mod name, or NoMod if no mod.
    /// </summary>
    public static string ModName { get { return mModName; } }

    /// <summary>
    /// Returns the modded path to look for moddable files at.
    /// </summary>
    public static string ModdedPath { get { return ModRoot + "/" + ModName; } }

    /// <summary>
    /// Returns the original path to look for moddable files at.
    /// </summary>
    public static string InternalPath { get { return Application.streamingAssetsPath + "/Mods/" + ModName; } }

    public static bool IsModSet { get { return ModName != NoMod; } }

    public static string VersionPlusMod
    {
        get
        {
            return AppMain.TEXT("TEXT_STARTSCREEN_VERSION") + ": " + Version.VersionString +
                (IsModSet ? " (" + ModName + " " + mCRC.ToString() + ")" : "");
        }
    }

    /// <summary>
    /// Has no separators, so the key is the version followed directly by the mod name and CRC, or
    /// just the version when no mod is set.
    /// </summary>
    public static string VersionPlusModOnly
    {
        get
        {
            return Version.VersionString +
                (IsModSet ? ModName + mCRC.ToString() : "");
        }
    }

    /// <summary>
    /// Puts NoMod first, then user folders, then bundled folders, skipping any named "hidden" in
    /// any case. A name found in both places appears twice, and any exception leaves only NoMod.
    /// </summary>
    public static string[] AvailableMods()
    {
        try
        {
            //This function returns a list of the names of all mods which can be applied.
            string[] a = Directory.GetDirectories(ModRoot);
            string[] b = Directory.GetDirectories(Application.streamingAssetsPath + "/Mods");
            List<string> mods = new List<string>();
            mods.Add(NoMod);

            for (int i = 0; i < a.Length; ++i)
            {
                string dirname = Path.GetFileName(a[i]);

                if (dirname.ToLower() != "hidden")
                {
                    mods.Add(dirname);
                }
            }

            for (int i = 0; i < b.Length; ++i)
            {
                string dirname = Path.GetFileName(b[i]);

                if (dirname.ToLower() != "hidden")
                {
                    mods.Add(dirname);
                }
            }
            return mods.ToArray();
        }
        catch
        {
            return new string[] { NoMod };
        }
    }

    /// <summary>
    /// Falls back to NoMod when neither the user nor the bundled folder exists, and always clears
    /// the cache and the CRC.
    /// </summary>
    public static void SetMod(string path)
    {
        UnityEngine.Debug.Log("Setting ModPath: " + path);
        mModName = path;
        if (mModName != NoMod && !Directory.Exists(ModdedPath) && !Directory.Exists(InternalPath))
        {
            Debug.LogWarning("ModPath \"" + path + "\" doesn't exist!  Disabling mod.");
            mModName = NoMod;
        }
        ResetCache();
    }

    public static void ClearMod()
    {
        SetMod(NoMod);
    }

    public static void ResetCache()
    {
        fileCache.Clear();
        mCRC = 0;
    }

    /// <summary>
    /// Each default resource is parsed once and then served from the cache until ResetCache.
    /// </summary>
    public static System.Xml.XmlDocument openDefaultXML(string resourceName)
    {
        if (!fileCache.ContainsKey(resourceName))
        {
            //Load up the original file.
            TextAsset asset = Resources.Load<TextAsset>(resourceName);
            MAssert.NotNull(asset, "Failed to load default resource: " + resourceName);
            System.Xml.XmlDocument result = new System.Xml.XmlDocument();
            result.LoadXml(asset.text);
            fileCache[resourceName] = result;
        }
        return fileCache[resourceName];
    }

    /// <summary>
    /// Tries the user folder before the bundled folder, and returns null when no mod is set, no
    /// file is found or loading throws.
    /// </summary>
    public static System.Xml.XmlDocument openModdedXML(string resourceName)
    {
        using (new UnityProfileScope("ModPath::openModdedXML"))
        {
            if (IsModSet)
            {
                try
                {
                    //Look in user directory first, then original directory for potential mod file
                    string[] possibilities = new string[]{
						ModdedPath + "/" + resourceName + ".xml", 
						InternalPath + "/" + resourceName + ".xml"
					};

                    foreach (string filepath in possibilities)
                    {
                        // A cached hit returns without touching mCRC, so each file adds to the CRC
                        // once per reset; XOR-ing the same content twice would cancel it out.
                        if (fileCache.ContainsKey(filepath))
                        {
                            return fileCache[filepath];
                        }
                        else if (File.Exists(filepath))
                        {
                            //If the mod exists, then load it up. 
                            System.IO.Stream stream = File.Open(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);

                            using (StreamReader reader = new StreamReader(stream))
                            {
                                string filecontents = reader.ReadToEnd();
                                stream.Seek(0, SeekOrigin.Begin);

                                if (filecontents == null)
                                {
                                    Debug.LogError("Failed to load mod resource: " + resourceName);
                                }
                                else
                                {
                                    System.Xml.XmlDocument result = new System.Xml.XmlDocument();
                                    // A null resolver stops the parser from fetching external DTDs
                                    // or entities.
                                    result.XmlResolver = null;
                                    result.LoadXml(filecontents);
                                    fileCache[filepath] = result;
                                    mCRC ^= CRC32.Compute(filecontents);
                                    return result;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Error: " + e + " while trying to load mod resource: " + resourceName);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// File.WriteAllText does not create folders, so the target folder under Hidden/Default must
    /// already exist, for example through CreateDefaultXMLDirectory.
    /// </summary>
    public static void CreateDefaultXML(string filename)
    {
        TextAsset taTechTreeData = Resources.Load<TextAsset>(filename);
        string defaultPath = ModRoot + "/Hidden/Default/" + filename + ".xml";
        File.WriteAllText(defaultPath, taTechTreeData.text);
    }

    public static void CreateDefaultXMLDirectory()
    {
        Directory.CreateDirectory(ModRoot + "/Hidden/Default/Data");
    }

    /// <summary>
    /// Recursively deletes the Default folder directly under the mod root, which is a different
    /// location from Hidden/Default.
    /// </summary>
    public static void DeleteOldDefaultXMLDirectory()
    {
        string oldDefaultModPath = ModRoot + "/Default";
        if (Directory.Exists(oldDefaultModPath))
            Directory.Delete(oldDefaultModPath, true);
    }
}
