/*
 * Bootstraps and drives the whole application through one persistent Unity object, reached
 * everywhere as the static gApp. Awake builds every manager once and picks Steam or RakNet as the
 * peer-to-peer transport; Update then ticks those managers each frame and, while a match runs, the
 * network, game server, game client and renderer in that order. A match is set up by
 * CreateGameServer from lobby and connection data, or by LoadGame from a save file;
 * CreateGameClient and CreateGameRenderer follow. ExitGame tears the match down, saves or settles
 * it depending on the game mode, and moves back to a menu, restarts or quits.
 */
using UnityEngine;
using System.IO;
using OffworldInterfaces;
using Steamworks;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Linq;
using System.Threading;
using System;
using System.Security.Cryptography;

public class AppMain : MonoBehaviour
{
	// Bytes per message field in the hand-built network messages.
	public const int SIZE_OF_BYTE = sizeof(byte);
	// data1 of a special-building queue button: the main HUD handler's CONSTRUCT item (data2 the
	// building).
	public const int OPEN_FLYOUT_BUILDING_INFO = (int)ItemType.CONSTRUCT;

	/// <summary>
	/// Singleton setup. The first instance claims gApp and survives scene loads; a later instance
	/// is destroyed, yet the code below still runs for it, so its own inspector flags (mCreateGame,
	/// mQuickLaunch) act on gApp.
	/// </summary>
	void Awake()
	{
		// Logging is opened only by the first client instance, before gApp is set, so duplicates
		// do not reopen the log.
		if (!Version.IsStandAloneServer && gApp == null)
		{
			MLog.Init(GameFileIO.UserDataPath + "/Logs/output.txt", 3);
			RenderUtilities.LogSystemInfo();
		}

		Debug.Log ("AppMain::Awake()");
		Time.timeScale = 1;

		//Make sure we're not pirating the game
		if(Application.genuineCheckAvailable && !Application.genuine)
		{
			Debug.LogError("Not a genuine application");
		}

		if(gApp != null)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
			gApp = this;

			mPoolManager = new PoolManager();
			mDebugUtils = new MDebugUtils();
			mDebugMenu = new DebugMenu();
			mRenderingStatistics = new RenderingStatistics();
			mGameOptions = OptionsSave.Deserialize();
			mWindowManager = new WindowManager();
			mUIManager = new UIManager();
			mAppEventManager = new AppEventManager();
			mInfos = new Infos();
			
			// TextManager takes mInfos, so Infos must be built first.
			mTextManager = new TextManager(mInfos);
			mRenderManager = new MRenderManager();
			mNetworkP2P = new MNetworkP2P();

			if (!Version.IsStandAloneServer)
			{
				mSteamManager = new SteamManager();
			}

			// The standalone server sends over RakNet; every other build sends over Steam, which
			// is not created on a server.
			mRakNetManagerP2P = RakNetManagerP2P.instance;

			if(Version.IsStandAloneServer)
			{
				mNetworkP2P.AssignP2PObject(mRakNetManagerP2P);
			}
			else
			{
				mNetworkP2P.AssignP2PObject(mSteamManager);
			}

			mTachyonManager = new TachyonManager();
			// Registering the Tachyon manager lets it receive application events raised through
			// mAppEventManager.
			mAppEventManager.AddListener(mTachyonManager);

			if (!Version.IsStandAloneServer) {
				mAudioManager = CreateAudioManager (mInfos, mDebugUtils);
			}
			mKeyBindingManager = new MKeyBindingManager();
			mScenariosData = new ScenariosSave();
			mPlayerColors = new PlayerColors();
			mResourceColors = new ResourceColors();
			mUserScriptManager = new UserScriptManager();

			Debug.Log ("AppMain Started...");

			// Only the surviving first instance may open a public lobby, and only when Steam
			// exists.
			if(mShouldCreateLobby && gApp.mSteamManager != null)
			{
				gApp.mSteamManager.SetDefaultLobbyName();
				gApp.mSteamManager.CreateNewLobby(ELobbyType.k_ELobbyTypePublic);
			}
		}

		// The new-game screen is added on top of the current scene only when the player option
		// asks for it.
		if(mCreateGame && GameOptions != null && GameOptions.playerOptions [ (int)PlayerOptionType.NewGameScreen ])
		{
			Application.LoadLevelAdditive("NewGameScreen");
		}
		
		// Starting a match straight from a scene (not during replay playback). A quick launch
		// marks a valid single-player save in slot 0 for loading, which also makes this peer the
		// server so the IsServer branch below loads it.
		if(mCreateGame)
		{
			if(gApp.NetworkP2P != null &&
			   !gApp.NetworkP2P.PlayingBackReplayFile())
			{
				if(gApp.NetworkP2P.NoServerSetup() && mQuickLaunch && gApp.ValidSaveGame(false, 0))
				{
					Debug.LogWarning("QuickLaunching!!!");
					gApp.SetToLoadOnStart(false, 0);
				}

				// With nobody connected yet, the match falls back to a one-player skirmish built
				// from the lobby settings.
				if(gApp.NetworkP2P.ConnectionData.NumActivePlayers == 0 &&
				   gApp.NetworkP2P.ConnectionData.NumActiveObservers == 0)
				{
					gApp.GameMode = GameModeType.SKIRMISH;

					gApp.NetworkP2P.ConnectionData.SetupSinglePlayerGame(gApp.NetworkP2P.GetLobbyMemberSettings(), gApp.NetworkP2P.GetLobbySettings());
				}
				
				if(gApp.NetworkP2P.IsServer())
				{
					// The flag is cleared before loading so a failed load is not retried; on
					// failure a fresh game is created instead.
					if(LoadGameOnStart)
					{
						LoadGameOnStart = false;
						
						if(!gApp.CreateGameFromLoad())
						{
							Debug.LogError("Failed to Load Saved Game!");
							
							gApp.CreateGameServer();
						}
					}
					else
					{
						gApp.CreateGameServer();
					}
				}
			}
		}
	}

	public void OnDestroy()
	{
		Debug.Log ("AppMain::OnDestroy()");

		// Only the singleton shuts down shared services and clears gApp; a destroyed duplicate
		// leaves them alone.
		if(this == gApp)
		{
			if(mTachyonManager != null)
			{
				mTachyonManager.Shutdown();
			}
			if(mSteamManager != null)
			{
				mSteamManager.Shutdown();
			}

			mDebugUtils = null;
			mDebugMenu = null;
			mRenderingStatistics = null;
			mInfos = null;
			mRenderManager = null;
			mSteamManager = null;
			mAudioManager = null;
			mKeyBindingManager = null;
			mGameServer = null;
			mGameClient = null;
			mGameRenderer = null;
			mPlayerColors = null;
			mResourceColors = null;
			mHUDListener = null;
			mHUDDirector = null;

			gApp = null;

			MLog.Close();
		}
	}

	public void ReloadGameOptions()
	{
		mGameOptions = OptionsSave.Deserialize();
	}

	/// <summary>
	/// Builds GameSettings from the lobby and connection data, then starts a new GameServer with
	/// it. Per-player lists are laid out as humans, then AI, then observers, then padding up to
	/// INT_MAX_PLAYERS_IN_GAME, and every list must keep that order so index i means the same
	/// player everywhere. Always returns true.
	/// </summary>
	public bool CreateGameServer()
	{
		Debug.Log("Created New Game");

		GameSettings settings = new GameSettings();

		int numPlayers = gApp.NetworkP2P.ConnectionData.NumActivePlayers;
		
		int numObservers = gApp.NetworkP2P.ConnectionData.NumActiveObservers;

		int numAIPlayers = 0;

		MLobbyEntry lobby = mNetworkP2P.GetLobbySettings();

		// AI fill the seats left by humans and observers: MaxPlayers 4 with 1 human and 1 observer
		// gives 2 AI.
		if(lobby.WantAIplayers)
		{
			numAIPlayers = lobby.MaxPlayers - (numPlayers + numObservers);
		}

		// Win checks are skipped for a lone human with no AI opponents.
		settings.mbSkipWin = (numPlayers == 1 && numAIPlayers == 0);

		settings.miNumPlayers = numPlayers + numAIPlayers;
		settings.miNumObservers = numObservers;
		settings.miNumHumans = numPlayers;
		
		// The daily challenge gives everyone the same seed for the day; lobby seed 0 means pick
		// one from the clock, and Ticks % int.MaxValue keeps it a non-negative int.
		if(lobby.GameOptions((int)GameOptionType.DAILY_CHALLENGE))
		{
			settings.miSeed = getDailyChallengeSeed();
		}
		else if(lobby.Seed == 0)
		{
			settings.miSeed = (int)(DateTime.Now.Ticks % int.MaxValue);
		}
		else
		{
			settings.miSeed = lobby.Seed;
		}
		
		// Random choices below come from this generator, so the same seed always picks the same
		// terrain class and latitude.
		System.Random seedStepper = new System.Random(settings.miSeed);
		
		Debug.Log("Seed: " + settings.miSeed);
		
		settings.meGameSpeed = lobby.GameSpeedIndex;
		
		// A terrain index equal to the number of terrain classes means "random".
		if(lobby.TerrainClassIndex == infos().terrainClassesNum())
		{
			settings.meTerrainClass = (TerrainClassType)seedStepper.Next((int)mInfos.terrainClassesNum());
		}
		else
		{
			settings.meTerrainClass = lobby.TerrainClassIndex;
		}
		
		settings.meResourceMinimum = lobby.ResourceMinimum;
		settings.meResourcePresence = lobby.ResourcePresence;
		settings.meGameSetupType = lobby.GameSetup;
		settings.meRulesSetType = lobby.RulesSet;
		settings.meLevelType = lobby.Level;
		
		// A named map takes its size, latitude and dimensions from its XML, with the mod's copy
		// preferred over the default one. The stored width and height are the XML values less 8.
		if(lobby.MapName.Length > 0)
		{
			settings.mzMap = "Maps/" + lobby.MapName;
			
			XmlDocument doc = ModPath.openModdedXML(settings.mzMap);

			if(doc == null)
			{
				doc = ModPath.openDefaultXML(settings.mzMap);
			}

			XmlNodeList nodeList = doc.SelectNodes("Root/Entry");
			XmlNode node = nodeList.Item(0);
			
			settings.meMapSize = infos().readType<MapSizeType>(node, "MapSize");
			settings.meLatitude = infos().readType<LatitudeType>(node, "MapLatitude");
			infos().readInt(node, "iWidth", ref settings.miWidth);
			infos().readInt(node, "iHeight", ref settings.miHeight);

			settings.miWidth -= 8;
			settings.miHeight -= 8;
		}
		else
		{
			settings.mzMap = string.Empty;
			settings.meMapSize = lobby.MapSizeIndex;
			int mapWidth = infos().mapSize(settings.meMapSize).miWidth;
			int mapHeight = infos().mapSize(settings.meMapSize).miHeight;
			
			// The terrain size modifier is a percent offset: width 100 with modifier -20 gives
			// 100*80/100 = 80. Math.Max clamps a modifier below -100 to a size of 0.
			mapWidth *= Math.Max(0, (infos().terrainClass(settings.meTerrainClass).miSizeModifier + 100));
			mapWidth /= 100;
			
			mapHeight *= Math.Max(0, (infos().terrainClass(settings.meTerrainClass).miSizeModifier + 100));
			mapHeight /= 100;
			
			settings.miWidth = mapWidth;
			settings.miHeight = mapHeight;
			
			// As with terrain, a latitude index equal to the number of latitudes means "random".
			if(lobby.Latitude == gApp.infos().latitudesNum())
			{
				settings.meLatitude = (LatitudeType)seedStepper.Next((int)mInfos.latitudesNum());
			}
			else
			{
				settings.meLatitude = lobby.Latitude;
			}
		}
		
		for(int i = 0; i < (int)GameOptionType.NUM_TYPES; i++)
		{
			settings.mabGameOptions.Add(lobby.GameOptions(i));
		}
		
		//Set up the Names
		foreach(string eachReadyPlayerName in gApp.NetworkP2P.ConnectionData.ActiveReadyPlayerNames)
		{
			settings.mastrPlayerNames.Add(eachReadyPlayerName);
		}
		
		// AI players get empty names, placed right after the human names.
		for(int i = 1; i <= numAIPlayers; i++)
		{
			string random = string.Empty;
			
			settings.mastrPlayerNames.Add(random);
		}
		
		foreach(string eachReadyObserverName in gApp.NetworkP2P.ConnectionData.ActiveReadyObserverNames)
		{
			settings.mastrPlayerNames.Add(eachReadyObserverName);
		}
		
		// Names are padded with empty strings to the maximum player count.
		for(int i = settings.mastrPlayerNames.Count; i < (int)gApp.infos().Globals.INT_MAX_PLAYERS_IN_GAME; i++)
		{
			string random = string.Empty;
			
			settings.mastrPlayerNames.Add(random);
		}
		
		//Set Up Teams
		List<sbyte> teams = new List<sbyte>();
		
		// Requested team numbers are remapped to dense indices in order of first appearance.
		// Humans asking for teams 3, 1, 3 get 0, 1, 0, and an AI asking for 5 then gets 2, so
		// miNumUniqueTeams is 3.
		foreach(sbyte eachTeamNumber in gApp.NetworkP2P.ConnectionData.ActivePlayerTeamNumber)
		{
			sbyte requestedTeamNumber = eachTeamNumber;
			int foundIndex = teams.FindIndex(m => m == requestedTeamNumber);

			if(foundIndex == -1)
			{
				teams.Add(requestedTeamNumber);
				foundIndex = teams.Count - 1;
			}

			settings.playerTeams.Add((sbyte)foundIndex);
		}
		
		int numAdded = 0;
		
		// Only the first numAIPlayers AI team entries are used; any further entries are ignored.
		foreach(sbyte eachTeamNumber in gApp.NetworkP2P.ConnectionData.AIPlayerTeamNumber)
		{
			sbyte requestedTeamNumber = eachTeamNumber;
			
			if(numAdded < numAIPlayers)
			{
				int foundIndex = teams.FindIndex(m => m == requestedTeamNumber);
				
				if(foundIndex == -1)
				{
					teams.Add(requestedTeamNumber);		
					foundIndex = teams.Count - 1;
				}

				settings.playerTeams.Add((sbyte)foundIndex);
				
				numAdded++;
			}
		}
		
		settings.miNumUniqueTeams = teams.Count;
		
		// Padding slots all go to team 0 but do not count toward miNumUniqueTeams.
		for(int i = settings.playerTeams.Count; i < (int)gApp.infos().Globals.INT_MAX_PLAYERS_IN_GAME; i++)
		{
			settings.playerTeams.Add(0);
		}

		sbyte aiDefaultHandicap = (sbyte)infos().Globals.DEFAULT_HANDICAP;		

		//Set up the Handicaps and the number of spectators
		foreach(sbyte eachPlayerHandicap in gApp.NetworkP2P.ConnectionData.ActivePlayerHandicap)
		{
			settings.playerHandicaps.Add(eachPlayerHandicap);
		}
		
		for(int i = 1; i <= numAIPlayers; i++)
		{
			settings.playerHandicaps.Add(aiDefaultHandicap);
		}
	
		// Handicap -2 marks an observer; LoadGame and CreateGameClient test for this value to make
		// the local player a spectator.
		for(int i = 0; i < numObservers; i++)
		{
			settings.playerHandicaps.Add((sbyte)(-2));
		}
		
		for(int i = settings.playerHandicaps.Count; i < (int)gApp.infos().Globals.INT_MAX_PLAYERS_IN_GAME; i++)
		{
			settings.playerHandicaps.Add(aiDefaultHandicap);
		}

		// Everyone but the AI's get a true/false
		foreach(sbyte eachPlayerGender in gApp.NetworkP2P.ConnectionData.ActivePlayerGender)
		{
			settings.playerGender.Add(eachPlayerGender);
		}

		// AI and padding slots all get gender 0; observers add no entry of their own here, so the
		// list holds humans, then AI, then padding.
		sbyte defaultAIGender = 0;

		for(int i = 1; i <= numAIPlayers; i++)
		{
			settings.playerGender.Add(defaultAIGender);
		}

		// Everyone else is defaulted as male
		for(int i = settings.playerGender.Count; i < (int)gApp.infos().Globals.INT_MAX_PLAYERS_IN_GAME; i++)
		{
			settings.playerGender.Add(defaultAIGender);
		}
		
		this.mGameServer = new GameServer();
		this.mGameServer.init(this.mInfos, settings);

		return true;
	}

	/// <summary>
	/// Loads the slot and save type chosen earlier through SetToLoadOnStart.
	/// </summary>
	public bool CreateGameFromLoad()
	{
		Debug.Log("Loading a Game");
		
		bool Success = LoadGame(LoadCampaignGame, LoadGameSlot);
		
		return Success;
	}
	
	/// <summary>
	/// Saves to the default slot, as a campaign save when the running server says it is a campaign
	/// game. Does nothing without a server.
	/// </summary>
	public void SaveGame()
	{
		if(mGameServer != null)
		{
			bool campaignGame = gameServer().isCampaign();
			
			SaveGame(campaignGame, DefaultSlot);
		}
	}

	/// <summary>
	/// Writes a save file: version-plus-mod string, game mode as an sbyte, connection data, server
	/// values, then client values. LoadGame reads back in exactly this order. Nothing is written
	/// unless Steam, a server and a client all exist; File.Create replaces any earlier save in that
	/// file, and any exception is logged and swallowed.
	/// </summary>
	public void SaveGame(bool campaignGame, int slot)
	{
		try
		{
			if ( this.mSteamManager == null )
				return;

			if ( this.mGameServer == null )
				return;

			if ( this.mGameClient == null )
				return;

			string fileName = BuildFileName(campaignGame, slot);
			using(FileStream fileStream = File.Create (fileName)) 
			{
				BinaryWriter writer = new BinaryWriter(fileStream);

				writer.Write(ModPath.VersionPlusModOnly);
				
				writer.Write((sbyte)gApp.GameMode);

				gApp.NetworkP2P.ConnectionData.WriteClientConnectionData (writer);

				((GameServer)this.mGameServer).writeServerValues(writer);
				((GameClient)this.mGameClient).writeClientValues(writer, true, false);
			}
		}
		catch(Exception e)
		{
			Debug.LogWarning("Failed to save the game with error:"+e.ToString());
		}
	}
	
	/// <summary>
	/// Reloads the default slot of the current game type, and the HUD is reset only if the load
	/// worked.
	/// </summary>
	public void LoadGame()
	{
		if(mGameServer != null)
		{
			bool campaignGame = gameServer().isCampaign();
			
			if(LoadGame(campaignGame, DefaultSlot) && mHUDListener != null)
			{
				mHUDListener.ResetFromLoad();
			}
		}
	}

	/// <summary>
	/// Reads a save written by SaveGame. A missing file, a version string that differs from the
	/// current version-plus-mod, or any exception returns false. On success it rebuilds the server
	/// and client, works out the local player again from its network ID, and builds a fresh
	/// renderer.
	/// </summary>
	public bool LoadGame(bool campaignGame, int slot)
	{
		string filename = BuildFileName(campaignGame, slot);

		if(File.Exists (filename)) 
		{
			try
			{
				string saveVersion = string.Empty;

				using(FileStream fileStream = File.OpenRead(filename))
				{
					BinaryReader reader = new BinaryReader(fileStream);

					saveVersion = reader.ReadString();
					
					if(saveVersion == null || saveVersion != ModPath.VersionPlusModOnly)
					{
						Debug.LogWarning("Failed to load old save file");
						return false;
					}
					
					sbyte gameMode = reader.ReadSByte();
					
					gApp.GameMode = ((GameModeType)gameMode);

					if(gApp.NetworkP2P != null)
					{
						gApp.NetworkP2P.ConnectionData.ReadClientConnectionData (reader);
					}

					DeserializeServer (reader);
					DeserializeClient (reader);

					meActivePlayer = (OffworldInterfaces.PlayerType)
						gApp.NetworkP2P.ConnectionData.FindPlayerIndex(gApp.NetworkP2P.GetMyID());

					// The player index comes from the connection data that was just read, so it
					// must follow ReadClientConnectionData. A slot with handicap -2 makes this
					// peer an observer watching through PLAYER_1.
					if(meActivePlayer != PlayerType.NONE && 
					   mGameServer.gameSettings().playerHandicaps[(int)meActivePlayer] == -2)
					{	// observer
						meActivePlayer = PlayerType.PLAYER_1;
						mbObserver = true;
						mbPlayback = false;
					}

					gApp.SteamManager.lobbySettings.WantReplayFile = false;
					
					this.CreateGameRenderer();

					return true;
				}
			}
			catch(Exception e)
			{
				Debug.Log("Failed to load the game with error: " + e.ToString());

				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks only that the file exists and starts with the current version-plus-mod string; the
	/// rest of the file is not read.
	/// </summary>
	public bool ValidSaveGame(bool campaignGame, int slot = 0)
	{
		string filename = BuildFileName(campaignGame, slot);
		
		if(File.Exists (filename)) 
		{
			try
			{
				using(FileStream fileStream = File.OpenRead(filename))		
				{
					BinaryReader reader = new BinaryReader(fileStream);

					string saveVersion = string.Empty;

					saveVersion = reader.ReadString();

					if(saveVersion != null && saveVersion == ModPath.VersionPlusModOnly)
					{
						return true;
					}
				}
			}
			catch(Exception e)
			{
				Debug.LogWarning("Failed to verify save file version number:"+e.ToString());
			}
		}

		return false;
	}

	static string SaveSinglePlayerGameFileName = "/SaveSinglePlayerGame";
	static string SaveCampaignGameFileName = "/SaveCampaignGame.bin";

	/// <summary>
	/// Campaign saves use one file and ignore the slot. Single-player saves add the slot: slot 2
	/// gives UserDataPath + "/SaveSinglePlayerGame2.bin".
	/// </summary>
	string BuildFileName(bool campaignGame, int slot)
	{
		string savedGame;

		if(campaignGame)
		{
			savedGame = GameFileIO.UserDataPath + SaveCampaignGameFileName;
		}
		else
		{
			savedGame = GameFileIO.UserDataPath + SaveSinglePlayerGameFileName + slot.ToString() + ".bin";
		}

		return savedGame;
	}

	/// <summary>
	/// Each read replaces the current server or client with a new object filled from the stream, so
	/// calls must follow the write order in SaveGame.
	/// </summary>
	public void DeserializeServer(BinaryReader reader)
	{
		this.mGameServer = new GameServer();
		((GameServer)this.mGameServer).readServerValues(reader);
		//Any old time calls need to be reset on Load. Just trying to keep replays in sync.
		this.mGameServer.SetGameTickToNow();
	}

	public void DeserializeClient(BinaryReader reader)
	{
		this.mGameClient = new GameClient();
		((GameClient)this.mGameClient).readClientValues(reader, true, false);
	}
	
	/// <summary>
	/// Creates the local game client and decides whether this peer plays or watches. An observer
	/// slot (handicap -2) or replay playback makes it an observer viewing PLAYER_1; only a real
	/// player marks the start of the game for Steam stats. GameBegin is raised last, after the
	/// client is stored.
	/// </summary>
	public IGameClient CreateGameClient(OffworldInterfaces.GameSettings pGameSettings)
	{
		this.mGameClient = new GameClient();
		this.mGameClient.initClient(this.mInfos, pGameSettings);
		
		this.meActivePlayer = (OffworldInterfaces.PlayerType)
			gApp.NetworkP2P.ConnectionData.FindPlayerIndex(gApp.NetworkP2P.GetMyID());
		
		if(meActivePlayer != PlayerType.NONE && pGameSettings.playerHandicaps[(int)meActivePlayer] == -2 ||
		   mSteamManager.PlayingBackReplayFile())
		{	// observer
			meActivePlayer = PlayerType.PLAYER_1;
			mbObserver = true;
			mbPlayback = mSteamManager.PlayingBackReplayFile();
		}
		else
		{
			((GameClient)this.mGameClient).steamStats().MarkStartOfGame();
		}

		AppEventManager.GameBegin();
		
		return this.mGameClient;
	}
	
	/// <summary>
	/// Any previous renderer's world is destroyed first so two worlds never exist at once. Needs
	/// the game client to be set already.
	/// </summary>
	public void CreateGameRenderer()
	{
		if(this.mGameRenderer != null)
		{
			this.mGameRenderer.DestroyWorld();
		}
		this.mGameRenderer = new MGameRenderer();
		
		this.mGameRenderer.init(this.mInfos, this.gameClient(), mRenderManager);
	}
	
	/// <summary>
	/// Replaces the server with one rebuilt from the client's state.
	/// </summary>
	public void RebuildGameFromClient()
	{
		this.mGameServer = this.mGameClient.rebuildGame();
	}
	
	/// <summary>
	/// Per-frame driver. An unfocused window sleeps 20 ms each frame to lower the load. Managers
	/// tick every frame; the match itself only ticks in the MainGame scene, or on ServerScreen once
	/// a server exists.
	/// </summary>
	public void Update()
	{
		if(!mApplicationFocused)
		{
			System.Threading.Thread.Sleep(20);
		}

		if( mPoolManager != null )
		{
			mPoolManager.Update();
		}
		
		if(mDebugUtils != null)
		{
			mDebugUtils.Update();
		}

		if(mDebugMenu != null)
		{
			mDebugMenu.Update();
		}
		
		if(mRenderingStatistics != null)
		{
			mRenderingStatistics.Update();
		}
		
		if(mRenderManager != null)
		{
			mRenderManager.Update();
		}

		if(mSteamManager != null)
		{
			mSteamManager.Update();
		}
		
		if(mAudioManager != null)
		{
			mAudioManager.Update();
		}

		if(mWindowManager != null)
		{
			mWindowManager.Update();
		}
		
		if(mUIManager != null)
		{
			mUIManager.Update();
		}
		
		if(mTachyonManager != null)
		{
			mTachyonManager.Update();
		}
		
		if(mUserScriptManager != null)
		{
			mUserScriptManager.Update();
		}
		
		if(Application.loadedLevelName == "MainGame" || 
		   ( Application.loadedLevelName == "ServerScreen" && mGameServer != null ) )
		{
			// Incoming game messages are read before the server and client update, so this frame's
			// simulation sees them.
			MNetwork.ReadGameMessages();
			
			if(mGameServer != null)
			{
				mGameServer.testUpdate();
			}
			
			if(mGameClient != null)
			{
				mGameClient.update();
			}
			
			if(mGameRenderer != null)
			{
				mGameRenderer.Update();
			}
			
			if(mKeyBindingManager != null)
			{
				mKeyBindingManager.Update();
			}
			
			// A lost connection or a pending exit, shutdown or resign-exit request ends the match
			// through ExitGame, after this frame's updates.
			if(MNetwork.CheckForLostConnections())
			{
				Debug.Log("Lost connection or server ended the game, going back to the main menu");
				
				ExitGame();
			}
			else if(mbExitCurrentGame ||
			        mbShutdown)
			{
				ExitGame();
			}
		}
	}

	/// <summary>
	/// Ends the current match. Play time is added to options, a pending mod change is applied, and
	/// mode-specific saving, winner picking or fail-over happens before leaving the network game.
	/// Match state is then cleared and the app quits, reloads MainGame for a restart, or returns to
	/// the last menu screen.
	/// </summary>
	void ExitGame()
	{
		if (mGameClient != null)
		{
			GameOptions.playedGameTime += Mathf.RoundToInt(mGameClient.getElapsedGameplayTime());
			GameOptions.Serialize();
		}

		// A mod chosen in options takes effect here unless a restart is pending, and the infos are
		// reloaded for it.
		if(!mbRestart && ModPath.ModName != GameOptions.Mod)
		{
			ModPath.SetMod(GameOptions.Mod);
			infos().LoadInfo();
		}

		if(gameServer() != null)
		{
			if (mGameMode != GameModeType.STAND_ALONE_SERVER)
			{
				MainScreenListener.checkReviewOTCPopup = gameServer().getWinningTeam() == getActiveTeam();
				MainScreenListener.checkReviewOTCPopup = true;
			}

			switch (mGameMode)
			{
			// An unfinished campaign match that was not a replay is either settled by PickAWinner
			// (on resign) or saved as both campaign and game, which sends the player to the
			// single-player screen rather than the campaign screen.
			case GameModeType.CAMPAIGN:
			{
				bool saveGame = true;
				//if not a playback or normal game ending
				if(!mSteamManager.PlayingBackReplayFile() &&
				   !gameServer().isGameOver() &&
				   gameServer().getWinningTeam() == TeamType.NONE)
				{
					if(mbResigned)
					{ 
						PickAWinner();
					}
					else
					{ 
						//Same as SaveAndQuit
						bool inGame = true;
						SaveCampaign(inGame);
						bool campaignGame = true;
						SaveGame(campaignGame, DefaultSlot);
						saveGame = false;
					}
				}
				
				mNetworkP2P.LeaveGame();

				//Going back to the campaign screen
				if (saveGame)
				{ 
					MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.Campaign);
				}
				else
				{
					MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.SinglePlayer);
				}
				break;
			}
			case GameModeType.SCENARIOS:
			{
				if(Version.IsInternalBuild && ( gameServer().getWinningTeam() == getActiveTeam() ) )
				{
					InfoScenario pInfoScenario = infos().scenario(this.meActiveScenario);
					
					ScenariosData.UpdateScenarioData("NONE",pInfoScenario.mzType,100);
					
				}
				
				mNetworkP2P.LeaveGame();
				
				if(!mbRestart)
				{
					MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.Scenarios);
				}
				break;
			}
			case GameModeType.TUTORIAL:
			{
				PlayerType pWinningPlayer = GameHelpers.GetFirstWinningPlayer();
				
				//if not a playback or normal game ending
				if(!mNetworkP2P.PlayingBackReplayFile() &&
				   gameServer().getWinningTeam() != TeamType.NONE &&
				   gameServer().playerServer(pWinningPlayer).isHuman())
				{
					TutorialScreenListener.CompletedTutorial();
				}
				
				mNetworkP2P.LeaveGame();
				break;
			}
			case GameModeType.STAND_ALONE_SERVER:
			{
				mNetworkP2P.LeaveGame();
				break;
			}
			// Leaving an unfinished live multiplayer match calls FailOver instead of LeaveGame.
			case GameModeType.MULTIPLAYER:
			{
				if(mbResigned)
				{
					MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.Multiplayer);
				}

				//if not a playback or normal game ending
				if(!mNetworkP2P.PlayingBackReplayFile() &&
				   !gameServer().isGameOver())
				{
					mSteamManager.FailOver();
				}
				else
				{
					mNetworkP2P.LeaveGame();
				}
				break;
			}
			// Skirmish and other modes: leaving an unfinished, unresigned live match saves it to
			// the default slot and returns to single-player, or to quick match while seeking one.
			default:
			{
				//if not a playback or normal game ending

				if(!mNetworkP2P.PlayingBackReplayFile() &&
				   !gameServer().isGameOver() && 
				   !mbResigned)
				{
					bool campaignGame = false;
					SaveGame(campaignGame, DefaultSlot);

					MainScreenListener.MenuScreen backScreen = MainScreenListener.MenuScreen.SinglePlayer;

					if(IsSeekingQuickmatch)
					{
						backScreen = MainScreenListener.MenuScreen.QuickMatch;
					}

					MainScreenListener.SwitchScreensAndLoad(backScreen);
				}
				
				mNetworkP2P.LeaveGame();
				break;
			}
			}
		}
		else
		{
			mNetworkP2P.LeaveGame();
		}

		this.AppEventManager.GameEnd ();

		//Transition back to the correct multiplayer screen
		if(GameMode != GameModeType.STAND_ALONE_SERVER)
		{
			if(gApp.IsTachyonMatch && !IsSeekingQuickmatch)
			{
				gApp.IsTachyonMatch = false;
				MainScreenListener.SwitchScreensAndLoad(MainScreenListener.MenuScreen.Multiplayer);
			}
			
			// Outside the standalone server, Steam is set as the transport again for the next
			// match.
			mNetworkP2P.AssignP2PObject(mSteamManager);
		}

		mbExitCurrentGame = false;
		mbResigned = false;
		mbObserver = false;
		mbPlayback = false;
		meActiveScenario = ScenarioType.NONE;

		mGameServer = null;
		mGameClient = null;
		mGameRenderer = null;

		// Shutdown wins over restart; GameMode is reset to NONE only on the return-to-menu path,
		// after it is read for the server check.
		if(mbShutdown)
		{
			if(mAudioManager != null)
			{
				mAudioManager.StopMusic();
			}
			
			Application.Quit();
		}
		else if(mbRestart)
		{
			mbRestart = false;
			LoadMainGameScene();
		}
		else
		{
			Cursor.visible = true;
			Cursor.SetCursor(null, new Vector2(0, 0), CursorMode.Auto);

			//Transition back to the correct matchmaking screen
			if(GameMode != GameModeType.STAND_ALONE_SERVER)
			{
				MainScreenListener.SwitchAndLoadLastScreen();
			}

			GameMode = GameModeType.NONE;
		}
	}
	
	/// <summary>
	/// Used when a campaign match is resigned with no winner. Among living non-human players that have
	/// not conceded (a conceding human is no longer human), each
	/// stock value is scaled by a random 50–149%, and the highest wins. With value 1000 and a roll
	/// of 30, the score is 1000*80/100 = 800. If every score is 0 or below, no winner is set.
	/// </summary>
	void PickAWinner()
	{
		TeamType winner = gameServer().getWinningTeam();
		
		if(winner == TeamType.NONE)
		{
			int maxStockValue = 0;
			
			foreach(IPlayerServer eachPlayerServer in gameServer().getPlayerServerAliveAll())
			{
				if(!eachPlayerServer.isHuman() && !eachPlayerServer.isConcede())
				{
					int stockValue = eachPlayerServer.calculateTotalStockValue(0);
					
					stockValue *= 50 + gameServer().random().Next(100);
					stockValue /= 100;
					
					if(stockValue > maxStockValue)
					{
						winner = eachPlayerServer.getTeam();
						maxStockValue = stockValue;
					}
				}
			}
		}
		
		if(winner != TeamType.NONE)
		{
			gameServer().makeWinningTeam(winner);
		}
	}

	public MDebugUtils DebugUtils
	{
		get { return mDebugUtils; }
	}

	public RenderingStatistics RenderingStatistics
	{
		get { return mRenderingStatistics; }
	}

	public PoolManager PoolManager
	{
		get { return mPoolManager; }
	}

	public TextManager TextManager
	{
		get { return mTextManager; }
	}

	public MRenderManager RenderManager
	{
		get { return mRenderManager; }
	}

	public MNetworkP2P NetworkP2P
	{
		get { return mNetworkP2P; }
	}

	public SteamManager SteamManager
	{
		get { return mSteamManager; }
	}

	public RakNetManagerP2P RakNetManager
	{
		get { return mRakNetManagerP2P; }
	}

	public TachyonManager TachyonManager
	{
		get { return mTachyonManager; }
	}

	public MAudioManager AudioManager
	{
		get { return mAudioManager; }
	}

	public WindowManager WindowManager
	{
		get { return mWindowManager; }
	}

	public UIManager UIManager
	{
		get { return mUIManager; }
	}

	public MKeyBindingManager KeyBindingManager
	{
		get { return mKeyBindingManager; }
	}

	public OptionsSave GameOptions
	{
		get { return mGameOptions; }
	}

	public ScenariosSave ScenariosData
	{
		get { return mScenariosData; }
	}
	
	public AppEventManager AppEventManager
	{
		get { return mAppEventManager; }
	}

	public MGameRenderer GameRenderer
	{
		get { return mGameRenderer; }
	}

	public bool IsObserver	// see game renderer/addinterface
	{
		get { return mbObserver; }
		set { mbObserver = value; }
	}

	public GameModeType GameMode
	{
		get { return mGameMode; }
		set { mGameMode = value; }
	}

	public bool IsTachyonMatch
	{
		get { return mTachyonMatch; }
		set { mTachyonMatch = value; }
	}

	/// <summary>
	/// True only while in the SEEKING state set by setSeekingQuickmatch.
	/// </summary>
	public bool IsSeekingQuickmatch
	{
		get { return mQuickMatchState == QuickMatchState.SEEKING; }
	}

	public bool IsPlayback
	{
		get { return mbPlayback; }
	}
	
	/// <summary>
	/// Keeps Update's unfocused sleep in step with focus and lets the window manager check the
	/// resolution again.
	/// </summary>
	public void OnApplicationFocus(bool focusStatus)
	{
		mApplicationFocused = focusStatus;

		if(mWindowManager != null)
		{
			mWindowManager.UpdateResolution();
		}
	}

	/// <summary>
	/// Quitting mid-game in a live multiplayer match (not on the standalone server, not in
	/// playback) calls FailOver.
	/// </summary>
	public void OnApplicationQuit()
	{
		if(!mNetworkP2P.PlayingBackReplayFile() &&
		   isMultiplayer() &&
		   mGameServer != null &&
		   !mGameServer.isGameOver() &&
		   GameMode != GameModeType.STAND_ALONE_SERVER)
		{
			mSteamManager.FailOver();
		}
	}

	/// <summary>
	/// The debug menu draws always; the other debug, renderer and game-client overlays draw only
	/// while UIVisible is set.
	/// </summary>
	public void OnGUI()
	{
		GUI.Label(new Rect(400, -20, 100, 20), "bubba");
			
		if(mDebugMenu != null)
		{
			mDebugMenu.OnGUI();
		}
		
		if(mUIVisible)
		{
			if(mDebugUtils != null)
			{
				mDebugUtils.OnGUI();
			}
			
			if(mRenderingStatistics != null)
			{
				mRenderingStatistics.OnGUI();
			}
			
			if(mGameRenderer != null)
			{
				mGameRenderer.OnGUI();
			}
			
			if (gameClient() != null)
			{
				GameClientOnGUI();
			}
		}
	}

	/// <summary>
	/// Immediate-mode match overlay. Labels stack down from y = 150 at 20% of the screen width, and
	/// each label adds 20 to yPos, so the order of blocks sets their place on screen.
	/// </summary>
	void GameClientOnGUI()
	{
		float xPos = 0.2f * Screen.width;
		float yPos = 150;
		
		if(gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			//Colony Cap
			GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_GAME_MAXIMUM_COLONY_SIZE", gameClient().getColonyCap().ToText()));
			yPos += 20;

			//Jobs
			bool capped = gameClient().getPopulation() >= gameClient().getLabor() &&
				gameClient().getLabor() < gameClient().getColonyCap();
			GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_GAME_JOBS", gameClient().getLabor().ToText(), capped.ToText()));
			yPos += 20;
			
			//HousingLimit
			capped = gameClient().getPopulation() >= gameClient().getMaxPopulation() &&
				gameClient().getMaxPopulation() < gameClient().getColonyCap();
			GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_GAME_HOUSING", gameClient().getMaxPopulation().ToText(), capped.ToText()));
			yPos += 20;
			
			//Population
			GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_GAME_POPULATION", gameClient().getPopulation().ToText(), 
			                                              (gameClient().getGrowthProgress() != 0).ToText(),
			                                              gameClient().getGrowthProgress().ToText(), TextExtensions.ToText(1000)));
			yPos += 20;
			
			//Growth
			int growth = gameClient().getGrowthRate();
			GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_GAME_GROWTH", (growth > 0).ToText(), gameClient().getGrowthRate().ToText()));
			yPos += 20;
			
			//Resource growth price messaging
			foreach(InfoResource eachInfoResource in mInfos.resources())
			{
				if(eachInfoResource.miGrowthPrice > 0)
				{
					// Integer division: whole price 250 with growth price 100 shows multiplier 2;
					// a price below the growth price gives 0 and no label.
					int resourceMultiplier = gameClient().marketClient().getWholePrice(eachInfoResource.meType) / eachInfoResource.miGrowthPrice;
					
					if(resourceMultiplier > 0)
					{
						GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_GAME_RESOURCE_TOO_EXPENSIVE", eachInfoResource.meName.ToText(), resourceMultiplier.ToText()));
						yPos += 20;
					}
				}
			}
		}
		
		// During playback the replay's state (finished, paused or its speed) is shown; otherwise
		// the network data monitor is drawn.
		if(IsPlayback &&
		   gApp != null &&
		   gApp.SteamManager != null)
		{
			if(ReplayFile.EndOfFile)
			{
				GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_PLAYBACK_FINISHED"));
			}
			else
			{
				GameSpeedType speed = ReplayFile.GetPlaybackSpeed();
				
				if(speed == GameSpeedType.NONE)
				{
					GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_PLAYBACK_PAUSED"));
				}
				else
				{
					GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_PLAYBACK_SPEED", infos().gameSpeed(speed).meName.ToText()));
				}
			}
			yPos += 20;
		}
		else
		{
			MNetwork.DisplayNetworkDataMonitorValues();
		}
		
		if(gameClient().isCampaign())
		{
			EventLevelType eventLevel = Campaign.getLevelEvent(gameClient().getLevel());
			if (eventLevel != EventLevelType.NONE)
			{
				GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT(infos().eventLevel(eventLevel).meName));
				yPos += 20;
			}
			
			PerkType levelPerk = Campaign.getLevelPerk(gameClient().getLevel());
			if (levelPerk != PerkType.NONE)
			{
				// A perk with miLevelTime 0 is shown without a time.
				if (infos().perk(levelPerk).miLevelTime == 0)
				{
					GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_CAMPAIGN_PERK", infos().perk(levelPerk).meName.ToText()));
				}
				else
				{
					GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_CAMPAIGN_PERK_TIME", infos().perk(levelPerk).meName.ToText(), infos().perk(levelPerk).miLevelTime.ToText()));
				}
				yPos += 20;
			}
			
			if(Campaign.getCampaignState() != CampaignState.FINAL_ROUND)
			{
				GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT("TEXT_CAMPAIGN_ESTIMATED_INCOME", Utils.makeMoney(gameClient().estimateLevelIncome(getActivePlayer()), true).ToText()));
				yPos += 20;
			}
		}
		else
		{
			// Outside campaigns, the active event is shown; only when none is active does the
			// upcoming event appear.
			EventStateType eventState = gameClient().getEventStateActive();
			if (eventState != EventStateType.NONE)
			{
				GUI.Label(new Rect(xPos, yPos, 300, 20), TEXT(infos().eventState(eventState).meName));
				yPos += 20;
			}
			else
			{
				eventState = gameClient().getEventState();
				if (eventState != EventStateType.NONE)
				{
					GUI.Label(new Rect(xPos, yPos, 300, 20), "COMING: " + TEXT(infos().eventState(eventState).meName));
					yPos += 20;
				}
			}
		}
		
		if(gameClient().isCheating())
		{
			PlayerType whichPlayerIsCheating = gameClient().getCheatingPlayer();
			
			GUIStyle cheatingGuiStyle = new GUIStyle(GUI.skin.label);
			cheatingGuiStyle.fontSize = 20;
			cheatingGuiStyle.alignment = TextAnchor.MiddleCenter;
			
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), gameClient().playerClient(whichPlayerIsCheating).getNameText().Evaluate(TextManager.CurrentLanguage) + " is way totally cheating!!", cheatingGuiStyle);
		}
	}

	public IInfos infos()
	{
		return mInfos;
	}
	
	/// <summary>
	/// Starts a new campaign under a fixed default name, replaced by the Steam user name when Steam
	/// is initialized and logged in.
	/// </summary>
	public void NewCampaign()
	{
		this.mCampaign = new MCampaign();
		
		string playerName = "Mr Snappy";
		
		if(this.SteamManager.Initialized() && this.SteamManager.LoggedIntoSteam)
		{
			playerName = this.SteamManager.GetUserName;
		}
		
		this.mCampaign.init(playerName);
	}
	
	/// <summary>
	/// Needs NewCampaign or the Campaign setter to have run first.
	/// </summary>
	public void SaveCampaign(bool inGame = false)
	{
		this.mCampaign.Serialize(inGame);
	}
	
	public MCampaign Campaign
	{
		set { mCampaign = value; }
		get { return mCampaign; }
	}

	public HUDListener HUDListener
	{
		set { mHUDListener = value; }
		get { return mHUDListener; }
	}

	public HUDDirector HUDDirector
	{
		set { mHUDDirector = value; }
		get { return mHUDDirector; }
	}

	public IGameServer gameServer()
	{
		return this.mGameServer;
	}
	
	public IGameClient gameClient()
	{
		return this.mGameClient;
	}

	public PlayerColors playerColors()
	{
		return this.mPlayerColors;
	}
	
	public ResourceColors resourceColors()
	{
		return this.mResourceColors;
	}
	
	public PlayerType getActivePlayer()
	{
		return this.meActivePlayer;
	}
	
	public IPlayerClient activePlayerClient()
	{
		return this.gameClient().playerClient(this.getActivePlayer());
	}
	
	public TeamType getActiveTeam()
	{
		return this.activePlayerClient().getTeam();
	}
	
	/// <summary>
	/// True when the match is over or the active player is dead or has conceded.
	/// </summary>
	public bool gameOverForPlayer()
	{
		return this.gameClient().isGameOver() || !this.activePlayerClient().isAlive() || this.activePlayerClient().isConcede();
	}
	
	public ScenarioType Scenario
	{
		set { meActiveScenario = value; }
		get { return meActiveScenario; }
	}
	
	/// <summary>
	/// The renderer is told only on a real change, and it must exist at that point.
	/// </summary>
	public void setActivePlayer(PlayerType eNewValue)
	{
		if(getActivePlayer() != eNewValue)
		{
			meActivePlayer = eNewValue;

			GameRenderer.OnActivePlayerChanged();
		}
	}
	
	public void setExitCurrentGame(bool bExitCurrentGame)
	{
		this.mbExitCurrentGame = bExitCurrentGame;
	}
	
	public void ResignCurrentGame()
	{
		mbResigned = true;
	}
	
	public bool HasResigned()
	{
		return mbResigned;
	}

	public void setShutdown(bool bShutdown)
	{
		this.mbShutdown = bShutdown;
	}
	
	public void setRestart(bool bRestart)
	{
		this.mbRestart = bRestart;
	}
	
	/// <summary>
	/// False without Steam or during replay playback; any client counts as multiplayer; a server
	/// counts only with more than one active human player.
	/// </summary>
	public bool isMultiplayer()
	{
		if(this.mSteamManager != null)
		{
			if(gApp.NetworkP2P.PlayingBackReplayFile())
			{
				return false;
			}
			
			if(!gApp.NetworkP2P.IsServer())
			{
				return true;
			}
			
			return (gApp.NetworkP2P.ConnectionData.NumActivePlayers > 1);
		}
		
		return false;
	}
	
	/// <summary>
	/// Needs a running server; a peer without one always gets false.
	/// </summary>
	public bool canChangeSpeed()
	{
		if(this.gameServer() != null && this.gameServer().isGameOption(GameOptionType.CHANGE_SPEED))
		{
			return true;
		}
		
		return false;
	}

	public bool UIVisible
	{
		set { mUIVisible = value; }
		get { return mUIVisible; }
	}

	/// <summary>
	/// Marks a save to load on the next Awake and makes this peer the server, since only the server
	/// path in Awake loads.
	/// </summary>
	public void SetToLoadOnStart(bool campaignMode, int slot = 0)
	{
		LoadCampaignGame = campaignMode;
		LoadGameSlot = slot;
		LoadGameOnStart = true;
		
		gApp.mNetworkP2P.SetMeAsServer();
	}

	/// <summary>
	/// These three properties read and write the singleton's fields, not this instance's, so a
	/// duplicate object's Awake sees what was set earlier.
	/// </summary>
	public bool LoadGameOnStart
	{
		get { return gApp.loadGameOnStart; }
		set { gApp.loadGameOnStart = value; }
	}
	
	public int LoadGameSlot
	{
		get { return gApp.loadGameSlot; }
		set { gApp.loadGameSlot = value; }
	}
	
	public bool LoadCampaignGame
	{
		get { return gApp.loadCampaignGame; }
		set { gApp.loadCampaignGame = value; }
	}

	/// <summary>
	/// Only moves between the two states; asking for the current state does nothing.
	/// </summary>
	public void setSeekingQuickmatch(bool value)
	{
		if(value)
		{
			if(mQuickMatchState == QuickMatchState.NOT_INTERESTED)
			{
				mQuickMatchState = QuickMatchState.SEEKING;
			}
		}
		else
		{
			if(mQuickMatchState == QuickMatchState.SEEKING)
			{
				mQuickMatchState = QuickMatchState.NOT_INTERESTED;
			}
		}
	}
	
	public void LoadMainGameScene()
	{
		Application.LoadLevel("MainGame");
	}

	private enum QuickMatchState
	{
		NOT_INTERESTED,
		SEEKING
	}

	/// <summary>
	/// The settings lambda runs once now and again each time the infos notify their listeners, so a
	/// reload of the infos (for example after a mod change) updates the audio flags. Local audio
	/// files are used only when the global flag is nonzero and a mod is set.
	/// </summary>
	private static MAudioManager CreateAudioManager(IInfos infos, MDebugUtils debugUtils)
	{
		MAudioManager audioManager = new MAudioManager(debugUtils);
		
		Action a = () =>
		{
			audioManager.PrintAudioRequests(infos.Globals.PRINT_AUDIO_REQUESTS != 0);

			if (infos.Globals.USE_LOCAL_AUDIO_FILES != 0 && ModPath.IsModSet) 
				audioManager.SetLoadLocalFiles(true, ModPath.ModdedPath);
			else
				audioManager.SetLoadLocalFiles(false, String.Empty);
		};

		infos.AddListener(new InfosListenerAdapter(a));
		a();
		
		return audioManager;
	}

	public static string TEXT(string key)
	{
		return gApp.TextManager.GetText(key);
	}
	
	public static string TEXT(OffworldInterfaces.TextType type)
	{
		return gApp.TextManager.GetText(type);
	}
	
	/// <summary>
	/// The formatting overloads build into a pooled scratch builder and return a new string from
	/// it, so callers never keep the pooled builder.
	/// </summary>
	public static string TEXT(string key, params ITextVariable[] arguments)
	{
		StringBuilder scratchStringBuilder = gApp.PoolManager.AcquireScratchStringBuilder();
		
		return gApp.TextManager.GetText(scratchStringBuilder, key, arguments).ToString();
	}
	
	public static string TEXT(OffworldInterfaces.TextType type, params ITextVariable[] arguments)
	{
		StringBuilder scratchStringBuilder = gApp.PoolManager.AcquireScratchStringBuilder();
		
		return gApp.TextManager.GetText(scratchStringBuilder, type, arguments).ToString();
	}
	
	/// <summary>
	/// Divides the server time by 60*60*24, so if that time counts seconds, every call in the same
	/// day-sized step gets the same seed.
	/// </summary>
	public static int getDailyChallengeSeed()
	{
		return Convert.ToInt32(gApp.SteamManager.GetServerRealTime() / (60 * 60 * 24));
	}

    // Front-door variables
    public static AppMain gApp;

	MDebugUtils mDebugUtils;
	DebugMenu mDebugMenu;
	RenderingStatistics mRenderingStatistics;
	IInfos mInfos;
	UserScriptManager mUserScriptManager;
	PoolManager mPoolManager;
	TextManager mTextManager;
	MRenderManager mRenderManager;
	MNetworkP2P mNetworkP2P;
	SteamManager mSteamManager;
	RakNetManagerP2P mRakNetManagerP2P;
	TachyonManager mTachyonManager;
	MAudioManager mAudioManager;
	WindowManager mWindowManager;
	UIManager mUIManager;
	AppEventManager mAppEventManager;
	MKeyBindingManager mKeyBindingManager;
	PlayerColors mPlayerColors;
	ResourceColors mResourceColors;
	MCampaign mCampaign;
	HUDListener mHUDListener;
	HUDDirector mHUDDirector;

	OptionsSave mGameOptions;
	ScenariosSave mScenariosData;

	bool mUIVisible = true;
	bool mbObserver = false;
	bool mbPlayback = false;

	bool mApplicationFocused = true;

	/// <summary>
	/// Starts NOT_INTERESTED; IsSeekingQuickmatch reads this state.
	/// </summary>
	QuickMatchState mQuickMatchState = QuickMatchState.NOT_INTERESTED;

	/// <summary>
	/// NONE until a client is created or a save is loaded.
	/// </summary>
	PlayerType meActivePlayer = PlayerType.NONE;
	ScenarioType meActiveScenario = ScenarioType.NONE;
	
	IGameServer mGameServer;
	IGameClient mGameClient;
	MGameRenderer mGameRenderer;
	
	bool mbShutdown;
	bool mbRestart;
	bool mbExitCurrentGame;
	bool mbResigned = false;
	
	GameModeType mGameMode = GameModeType.NONE;

	/// <summary>
	/// Public fields, settable per scene object in the Unity inspector and read in Awake.
	/// </summary>
	public bool mShouldCreateLobby = false;

	public bool mCreateGame = false;
	public bool mTachyonMatch = false;
	public bool mQuickLaunch = false;
	
	/// <summary>
	/// Slot used by the parameterless SaveGame and LoadGame and by ExitGame's saves.
	/// </summary>
	static int DefaultSlot = 0;
	
	bool loadGameOnStart = false;
	int  loadGameSlot = 0;
	/// <summary>
	/// Only meaningful once SetToLoadOnStart has set all three load fields.
	/// </summary>
	bool loadCampaignGame = true;
}
