using UnityEngine;
using Steamworks;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// I am currently passing the IGameClient into this and parsing all of the data that I need through it. 
/// It may be more correct to pass the GameWorld into this class instead because the way the game data code works the Client isn't an
/// almost identical copy of the GameWorld.
/// </summary>
public class SteamStats: GameEventAdapter
{
	private	    	IGameClient mGame;
    private         SteamManager mSteam = null;
    private         bool mSinglePlayer = true;

    /// <summary>
    /// The constructor for a game that begins, whose mode is known.
    /// </summary>
    /// <param name="game"></param>
    /// <param name="singlePlayer"></param>
    public SteamStats(IGameClient game, bool singlePlayer)
    {
        mGame = game;
        mSteam = AppMain.gApp.SteamManager;
        mSinglePlayer = singlePlayer;
    }

    /// <summary>
    /// The constructor used in the GameActions class
    /// </summary>
    /// <param name="pGame">IGameClient object</param>
    /// <param name="pSteam">Steammanager class</param>
	public SteamStats(IGameClient pGame, SteamManager pSteam)
	{
		mGame = pGame;
		mSteam = pSteam;
        // Stays true unless readValues loads a saved value, so a game counts as single player by
        // default.
        mSinglePlayer = true;//initial setting to true. Will mark the game as multiplayer as soon as we know we have one.
    }

    private IInfos infos()
    {
        return AppMain.gApp.infos();
    }

    /// <summary>
    /// Saves the relevant stat trackers
    /// </summary>
    public void MarkStartOfGame()
    {
        if (mSinglePlayer)
        {
            PlayerStartSinglePlayer();
        }
        else
        {
            PlayerStartMultiPlayer();
        }
    
        // Make sure we track tutorials for stats too
        if ( AppMain.gApp.GameMode == GameModeType.TUTORIAL )
        {
            TutorialStarted();
        }
    }

    /// <summary>
    /// Passes the serialization call over to the internal serialization call.
    /// </summary>
    /// <param name="writer"> Standard serialization class</param>
    public void writeValues(BinaryWriter writer)
    {
        // The mode flag is saved and restored so a reloaded game keeps recording to the right
        // mode's stats.
        SimplifyIO.Data(writer, ref mSinglePlayer, "SinglePlayer");
    
    }

    /// <summary>
    /// Passes the deserilization call over to reading class. 
    /// </summary>
    /// <param name="reader"> Standard serialization class</param>
    public void readValues(BinaryReader reader)
    {
        SimplifyIO.Data(reader, ref mSinglePlayer, "SinglePlayer");
    }

    /// <summary>
    /// Increments the relevant stats
    /// </summary>
    public void PlayerStartSinglePlayer( )
    {
        if ( mSteam != null )
        {
            mSteam.IncrementStatAndSave("NumSinglePlayerGamesStarted");
        }
    }

    /// <summary>
    /// Increments the relevant stats
    /// </summary>
    public void PlayerStartMultiPlayer( )
    {
        if ( mSteam != null )
        {
            mSteam.IncrementStatAndSave("NumMultiPlayerGamesStarted");
        }
    }

    /// <summary>
    /// Switches through the scenario enum and returns you the steam stats appropiate name for it
    /// </summary>
    /// <param name="i"> Index of the tutorial in the scenario enum</param>
    /// <returns>Name of the tutorial in the scenario enum with no spaces</returns> 
    string GetSteamTutorialName(int i)
    {
        for ( ScenarioType j = 0; j < AppMain.gApp.infos().scenariosNum(); j++ )
        {
            if (AppMain.gApp.infos().scenario(j).meType != ScenarioType.NONE)
            {
                if (AppMain.gApp.infos().scenario(j).mbTutorial)
                {
                    if ( (int) j == i)
                    {
                        return "Tutorial" + GetTutorialStatName( j );
                    }
                }
            }  
        }
        return string.Empty;

    }
    
    /// <summary>
    /// Increments the relevant stats that should be incremented at the start of a tutorial
    /// </summary>
    public void TutorialStarted()
    {
        if ( mSteam != null)
        {
            string steamTutorialName = GetSteamTutorialName( TutorialScreenListener.lastTutorialPlayed ) + "Started";
            mSteam.IncrementStatAndSave(steamTutorialName);
        }
    }

    /// <summary>
    /// Sends the player's end of game stats to steam.
    /// </summary>
    public void EndOfGameUpdate(bool winner)
    {
        // Replays end with the same win/lose events, and returning here keeps them from counting
        // twice.
        if (mSteam == null || mSteam.PlayingBackReplayFile( ) )
        {
            return;
        }

        PlayerType player = AppMain.gApp.getActivePlayer();
        HQType hq = AppMain.gApp.activePlayerClient().getHQ();
        IStatsClient client = mGame.statsClient();

        
        // W-L
        if ( hq != HQType.NONE )
        {
            string name = mSinglePlayer  ? "numSinglePlayerGames" : "numMultiPlayerGames";

            name += winner               ? "WonAs" : "LostAs";
            name += SteamStats.GetHQStatName( hq );
            mSteam.IncrementStat(name);
        }

        // Tutorial Won Or Lost
        if ( AppMain.gApp.GameMode == GameModeType.TUTORIAL )
        {
            string name = GetSteamTutorialName(TutorialScreenListener.lastTutorialPlayed);
            name += winner ? "Won" : "Lost";
            mSteam.IncrementStat(name);
        }
        
        // Update the single player stats 
        if ( mSinglePlayer )
        {
            // Money Made From
            int i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "SingleMoneyMadeFrom" + SteamStats.GetStatName( res.meName );
                // Money made is received plus sold plus granted, e.g. 100 + 250 + 50 = 400,
                // recorded as an average rate rather than added to a running total.
                int val = client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_RECEIVED, player, i) +
                          client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_SOLD,player,  i) + 
                          client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_GRANTED, player,  i);
                mSteam.SetAvgrate(name,val);
                i++;
            }

            // Money Spent On
            i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "SingleMoneySpentOn" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_SPENT, player,  i) +
                          client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_PURCHASED, player, i);    
                mSteam.SetAvgrate(name,val);
                i++;
            }

            // Shorted
            i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "SingleShorted" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE, (int) RESOURCE.TIMES_SHORT, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            // Surplussed
            i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "SingleSurplussed" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE,(int) RESOURCE.TIMES_SURPLUS, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            // Upgraded
            i = 0;
            foreach (InfoTechnology tech in infos().technologies())
            {
                string name = "SingleUpgraded" + SteamStats.GetStatName( tech.meName );
                int val = client.getStat(StatsType.TECHNOLOGY, (int) TECHNOLOGY.FINISHED, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            //Built
            i = 0;
            foreach (InfoBuilding building in infos().buildings())
            {
                string name = "SingleBuilt" + SteamStats.GetStatName(building.meName);
                name = name.Replace("(", string.Empty);
                name = name.Replace(")", string.Empty);
                int val = client.getStat(StatsType.BUILDING, (int) BUILDING.BUILT, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }
            
            //Purchased Sabotages
            i = 0;
            foreach (InfoSabotage sabotage in infos().sabotages())
            {
                string name = "SinglePurchased" + SteamStats.GetStatName(sabotage.meName);
                int val = client.getStat(StatsType.BLACK_MARKET, (int) SABOTAGE.FINISHED, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            // Purchased Patents
            i = 0;
            foreach (InfoPatent patent in infos().patents())
            {
                string name = "SinglePurchased" + SteamStats.GetStatName(patent.meName);
                int val = client.getStat(StatsType.PATENT, (int) PATENT.FINISHED, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }
        }
        else // Update the multiplayer stats 
        {
            // Money Made From
            int i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "moneyMadeFrom" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_RECEIVED, player, i) +
                          client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_SOLD,player,  i) + 
                          client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_GRANTED, player,  i);
                mSteam.SetAvgrate(name,val);
                i++;
            }

            // Money Spent On
            i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "moneySpentOn" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_SPENT, player,  i) +
                          client.getStat(StatsType.RESOURCE, (int) RESOURCE.VALUE_PURCHASED, player, i);    
                mSteam.SetAvgrate(name,val);
                i++;
            }

            // Shorted
            i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "shorted" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE, (int) RESOURCE.TIMES_SHORT, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            // Surplussed
            i = 0;
            foreach (InfoResource res in infos().resources())
            {
                string name = "surplussed" + SteamStats.GetStatName( res.meName );
                int val = client.getStat(StatsType.RESOURCE,(int) RESOURCE.TIMES_SURPLUS, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            // Upgraded
            i = 0;
            foreach (InfoTechnology tech in infos().technologies())
            {
                string name = "Upgraded" + SteamStats.GetStatName( tech.meName );
                int val = client.getStat(StatsType.TECHNOLOGY, (int) TECHNOLOGY.FINISHED, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            //Built
            i = 0;
            foreach (InfoBuilding building in infos().buildings())
            {
                string name = "Built" + SteamStats.GetStatName(building.meName);
                name = name.Replace("(", string.Empty);
                name = name.Replace(")", string.Empty);
                int val = client.getStat(StatsType.BUILDING, (int) BUILDING.BUILT, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }
            
            //Purchased Sabotages
            i = 0;
            foreach (InfoSabotage sabotage in infos().sabotages())
            {
                string name = "Purchased" + SteamStats.GetStatName( sabotage.meName );
                int val = client.getStat(StatsType.BLACK_MARKET, (int) SABOTAGE.FINISHED, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }

            // Purchased Patents
            i = 0;
            foreach (InfoPatent patent in infos().patents())
            {
                string name = "Purchased" + SteamStats.GetStatName(patent.meName);
                int val = client.getStat(StatsType.PATENT, (int) PATENT.FINISHED, player, i );
                mSteam.AddToStat(name,val);
                i++;
            }
        }

        // IncrementStat and AddToStat above only change the stats locally; this single store
        // persists them all, unlike the start-of-game calls which save immediately.
        mSteam.StoreStats();
        UpdateLeaderBoard();
    }

    /// <summary>
    /// Updates the leader board stat after the end of a game.
    /// </summary>
    void UpdateLeaderBoard( )
    {
        int totalMultiplayerGames;
        mSteam.GetStat("NumMultiPlayerGamesStarted", out totalMultiplayerGames);
        // The leaderboard score and its single detail value are both the number of multiplayer
        // games started.
        int[] details = new int[]{totalMultiplayerGames};
        mSteam.UploadLeaderBoardScore( totalMultiplayerGames, details);
    }

    /// <summary>
    /// Gets a steam stat name from a textType enum
    /// </summary>
    /// <param name="textType">This is the enum that you want to extract a name from.</param>
    /// <returns>It returns the name stripped of spaces saved into steam stats</returns>
    public static string GetStatName( TextType textType)
    {
        // Always uses the first text entry, so stat names do not depend on any other entries;
        // spaces are removed, e.g. "Solar Panel" gives "SolarPanel".
        int obsolete = 0;
        return AppMain.gApp.infos().text(textType).mazEntries[obsolete].Replace(" ", string.Empty);
    }

    /// <summary>
    /// Gets a steam stat name from a Senario enum
    /// </summary>
    /// <param name="type">This is the enum that you want to extract a name from.</param>
    /// <returns>It returns the name stripped of spaces</returns>
    public static string GetTutorialStatName( ScenarioType type )
    {
        return GetStatName(AppMain.gApp.infos().scenario( type ).meName);
    }

    /// <summary>
    /// Gets a steam stat name from an HQ enum
    /// </summary>
    /// <param name="type">This is the enum that you want to extract a name from.</param>
    /// <returns>It returns the name stripped of spaces</returns>
    public static string GetHQStatName( HQType type )
    {
        return GetStatName(AppMain.gApp.infos().HQ( type ).meName);
    }

    /// <summary>
    /// Wires the player winning to the method that sends the end of game stats
    /// </summary>
    /// <param name="winLoseEvent"> Object that gets passed the actual event.</param>
    public override void onPlayerWinLoseEvent( GameEventPlayerWinLose winLoseEvent)
    {
        // Other players' win or lose events are ignored so only the local player's result is
        // recorded.
        if (AppMain.gApp.getActivePlayer() == winLoseEvent.mePlayer)
            EndOfGameUpdate(winLoseEvent.mbHasWon);
    } 
}
