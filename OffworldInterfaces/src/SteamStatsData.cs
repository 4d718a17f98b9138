/*
 * Builds a per-player snapshot of Steam stats by reading back the stat names that SteamStats
 * writes at game end, rebuilding each name from the same prefixes and game text. The CSteamID
 * constructor fills every field at once; each list holds one value per entry of an info
 * collection, in that collection's order. Instances can be summed with the + operator, which pairs
 * entries by index. AverageMoney then divides the money lists in place by the game counts taken
 * from the per-HQ win and loss lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Steamworks;
using OffworldInterfaces;

public class SteamStatsData
{
    /// <summary>
    /// Both stay null in an instance made by the parameterless constructor, including the result of
    /// the + operator, so the Get methods only work in an instance made by the CSteamID
    /// constructor.
    /// </summary>
    SteamManager mSteam             = null;
    IInfos      mInfo              = null;
    /// <summary>
    /// The player whose stats are read; every GetPlayerStat and GetPlayerAvrgate call passes it.
    /// </summary>
    CSteamID    mPlayerID           = new CSteamID();
    /// <summary>
    /// new int() is 0, so these counters start at zero until the Steam reads overwrite them.
    /// </summary>
    public int NumSinglePlayerGamesStarted      = new int();
    /// <summary>
    /// Computed here as the sum of the matching per-HQ list, not read as a stat of its own.
    /// </summary>
    public int totalSinglePlayerGamesWon        = new int();
    public int totalSinglePlayerGamesLost       = new int();
    /// <summary>
    /// One entry per HQ in mInfo.HQs() order; the four won and lost lists share that order and
    /// length, which AverageMoney and the + operator rely on.
    /// </summary>
    public List<int> numSinglePlayerGamesWonAs;
    public List<int> numSinglePlayerGamesLostAs;

    public int NumMultiPlayerGamesStarted       = new int();
    public int totalMultiPlayerGamesWon         = new int();
    public int totalMultiPlayerGamesLost        = new int();
    public List<int> numMultiPlayerGamesWonAs;
    public List<int> numMultiPlayerGamesLostAs;

    /// <summary>
    /// Multiplayer lists: the money, shorted and surplussed lists have one entry per resource, and
    /// the other four have one entry per building, technology, sabotage or patent, in info order.
    /// </summary>
    public List<int> moneyMadeFrom;
    public List<int> moneySpentOn;
    public List<int> shorted;
    public List<int> surplussed;
    public List<int> built;
    public List<int> upgraded;
    public List<int> sabotaged;
    public List<int> patented;

    /// <summary>
    /// Single-player versions of the lists above, built from the same collections so their lengths
    /// and order match the multiplayer lists.
    /// </summary>
    public List<int> singleMoneyMadeFrom;
    public List<int> singleMoneySpentOn;
    public List<int> singleShorted;
    public List<int> singleSurplussed;
    public List<int> singleBuilt;
    public List<int> singleUpgraded;
    public List<int> singleSabotaged;
    public List<int> singlePatented;

    /// <summary>
    /// Entries exist only for scenarios flagged as tutorials, so an index counts tutorials in order
    /// and is not the ScenarioType value.
    /// </summary>
    public List<int> tutorialStarted;
    public List<int> tutorialWon;
    public List<int> tutorialLost;

    /// <summary>
    /// Leaves every list null and every counter at zero; the + operator uses it and assigns all the
    /// lists itself.
    /// </summary>
    public SteamStatsData()
    {}

    /// <summary>
    /// Creates a compiled copy of the player steam stats by pulling the data from the server
    /// </summary>
    /// <param name="id">SteamID of the player</param>
    public SteamStatsData(CSteamID id)
    {
        // Must be set before the Get calls below, because each of them reads mSteam and mInfo.
        mSteam = AppMain.gApp.SteamManager;
        mInfo  = AppMain.gApp.infos();

        mPlayerID = id;
        // Each Get method fills its own fields only, so the order of these calls does not change
        // the result.
        GetWinLossStats();
        GetResoureceStats();
        GetConstructionStats();
        GetUpgradeStats();
        GetBlackMarketStats();
        GetPatentStats();

        GetSinglePlayerResoureceStats();
        GetSinglePlayerConstructionStats();
        GetSinglePlayerUpgradeStats();
        GetSinglePlayerBlackMarketStats();
        GetSinglePlayerPatentStats();

        GetTutorialStats();
    }

    /// <summary>
    /// Gets the player's W-L stats based on game mode and HQ used
    /// </summary>
    void GetWinLossStats()
    {               
        // Generic names of stats
        string SINGLE   = "numSinglePlayerGames";
        string MULTI    = "numMultiPlayerGames";
        string WON      = "WonAs";
        string LOST     = "LostAs";
       
        // Player started games stats
        mSteam.GetPlayerStat(mPlayerID, "NumSinglePlayerGamesStarted", out NumSinglePlayerGamesStarted);
        // These two are read directly under the same names that SteamStats increments when a game
        // starts.
        mSteam.GetPlayerStat(mPlayerID, "NumMultiPlayerGamesStarted",  out NumMultiPlayerGamesStarted);

        // 1 player won stats
        totalSinglePlayerGamesWon = 0;
        // A new list is made on each call, so a repeat call does not append to old values.
        numSinglePlayerGamesWonAs = new List<int>();
        foreach (InfoHQ hq in mInfo.HQs())
        {
            // The name is prefix, outcome and HQ text with spaces removed; an HQ whose text is "Xy
            // Z" reads numSinglePlayerGamesWonAsXyZ.
            string name = SINGLE + WON + SteamStats.GetHQStatName( hq.meType );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);

            // The per-HQ value is kept, and the running total feeds totalSinglePlayerGamesWon.
            numSinglePlayerGamesWonAs.Add(value);
            totalSinglePlayerGamesWon += value;
        }

        // 1 player lost stats
        totalSinglePlayerGamesLost = 0;
        numSinglePlayerGamesLostAs = new List<int>();
        foreach (InfoHQ hq in mInfo.HQs())
        {
            string name = SINGLE + LOST + SteamStats.GetHQStatName(hq.meType);
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            
            numSinglePlayerGamesLostAs.Add(value);
            totalSinglePlayerGamesLost += value;
        }

        // 2 player won stats
        totalMultiPlayerGamesWon = 0;
        numMultiPlayerGamesWonAs = new List<int>();
        foreach (InfoHQ hq in mInfo.HQs())
        {
            string name = MULTI + WON + SteamStats.GetHQStatName(hq.meType);
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);

            numMultiPlayerGamesWonAs.Add(value);
            totalMultiPlayerGamesWon += value;
        }

        // 2 player won lost
        totalMultiPlayerGamesLost = 0;
        numMultiPlayerGamesLostAs = new List<int>();
        foreach (InfoHQ hq in mInfo.HQs())
        {
            string name = MULTI + LOST + SteamStats.GetHQStatName(hq.meType);
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);

            numMultiPlayerGamesLostAs.Add(value);
            totalMultiPlayerGamesLost += value;
        }
    }

    /// <summary>
    /// Gets the player's ressource data in multi player games
    /// </summary>
    void GetResoureceStats()
    {
            moneyMadeFrom   = new List<int>();
            moneySpentOn    = new List<int>();
            shorted         = new List<int>();
            surplussed      = new List<int>();

            // Walks resources once and fills all four lists, so index i of each list refers to the
            // same resource.
            foreach ( InfoResource res in mInfo.resources())
            {
                // Get multiplayer stat
                string name = "moneyMadeFrom" + SteamStats.GetStatName( res.meName );
                int value;
                // Money values are read as average-rate stats, to match SteamStats setting them
                // with SetAvgrate, while shorted and surplussed below are plain counters.
                mSteam.GetPlayerAvrgate(mPlayerID, name, out value);
                moneyMadeFrom.Add(value);

                // Get multiplayer stat
                name = "moneySpentOn" + SteamStats.GetStatName( res.meName );
                mSteam.GetPlayerAvrgate(mPlayerID, name, out value);
                moneySpentOn.Add(value);

                // Get multiplayer stat
                name = "shorted" + SteamStats.GetStatName( res.meName );
                // One value variable is reused for every read, and each result is added to its
                // list before the next read overwrites it.
                mSteam.GetPlayerStat(mPlayerID, name, out value);
                shorted.Add(value);

                // Get multiplayer stat
                name = "surplussed" + SteamStats.GetStatName( res.meName );
                mSteam.GetPlayerStat(mPlayerID, name, out value);
                surplussed.Add(value);
            }
        }

        /// <summary>
        /// Gets the player's ressource data in single player games
        /// </summary>

        void GetSinglePlayerResoureceStats()
        {
            // Mirrors GetResoureceStats with the "Single" prefixes, giving lists of the same
            // length as the multiplayer ones.
            singleMoneyMadeFrom    = new List<int>();
            singleMoneySpentOn     = new List<int>();
            singleShorted          = new List<int>();
            singleSurplussed       = new List<int>();

            foreach ( InfoResource res in mInfo.resources())
            {
                // Get singleplayer stat
                string name = "SingleMoneyMadeFrom" + SteamStats.GetStatName( res.meName );
                int value;
                mSteam.GetPlayerAvrgate(mPlayerID, name, out value);
                singleMoneyMadeFrom.Add(value);

                // Get singleplayer stat
                name = "SingleMoneySpentOn" + SteamStats.GetStatName( res.meName );
                mSteam.GetPlayerAvrgate(mPlayerID, name, out value);
                singleMoneySpentOn.Add(value);

                // Get singleplayer stat
                name = "SingleShorted" + SteamStats.GetStatName( res.meName );
                mSteam.GetPlayerStat(mPlayerID, name, out value);
                singleShorted.Add(value);

                // Get singleplayer stat
                name = "SingleSurplussed" + SteamStats.GetStatName( res.meName );
                mSteam.GetPlayerStat(mPlayerID, name, out value);
                singleSurplussed.Add(value);
            }
    }

    /// <summary>
    /// Gets the player's building stats
    /// </summary>
    void GetConstructionStats()
    {
        // Filled one entry per building, in mInfo.buildings() order.
        built = new List<int>();
 
        foreach ( InfoBuilding building in mInfo.buildings())
        {                                     
            // Get multiplayer stat
            string name = "Built" + SteamStats.GetStatName( building.meName );
            // Parentheses are stripped after spaces, as SteamStats does when writing, so a text of
            // "Ab (C)" reads BuiltAbC.
            name = name.Replace("(", string.Empty);
            name = name.Replace(")", string.Empty);
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            built.Add(value);
        }
    }

    /// <summary>
    /// Gets the player's building stats in single player games
    /// </summary>
    void GetSinglePlayerConstructionStats()
    {
        singleBuilt = new List<int>();
    
        foreach ( InfoBuilding building in mInfo.buildings())
        {
            // Get singleplayer stat
            string name = "SingleBuilt" + SteamStats.GetStatName( building.meName );
            name = name.Replace("(", string.Empty);
            name = name.Replace(")", string.Empty);
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            singleBuilt.Add(value);
        }

    }

    /// <summary>
    /// Gets the players upgrade stats
    /// </summary>
    void GetUpgradeStats()
    {
        // One entry per technology, read under the "Upgraded" prefix that SteamStats uses for
        // finished technologies.
        upgraded = new List<int>();          
        foreach ( InfoTechnology tech in mInfo.technologies())
        {
            // Get multiplayer stat
            string name = "Upgraded" + SteamStats.GetStatName( tech.meName );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            upgraded.Add(value);
        }
    }

    /// <summary>
    /// Gets the Player's upgrade stats in single player games
    /// </summary>
    void GetSinglePlayerUpgradeStats()
    {
        singleUpgraded = new List<int>();
        foreach ( InfoTechnology tech in mInfo.technologies())
        {
            // Get singleplayer stat
            string name = "SingleUpgraded" + SteamStats.GetStatName( tech.meName );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            singleUpgraded.Add(value);
        }
    }

    /// <summary>
    /// Gets the players sabotage stats
    /// </summary>
    void GetBlackMarketStats()
    {
        // Sabotages use the plain "Purchased" prefix, the same one patents use, so only the name
        // text tells the two kinds of stat apart.
        sabotaged = new List<int>();
 
        foreach ( InfoSabotage sab in mInfo.sabotages())
        {
            // Get multiplayer stat
            string name = "Purchased" + SteamStats.GetStatName( sab.meName );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            sabotaged.Add(value);
        }
    }

    /// <summary>
    /// Gets the player's sabotage stats in single player games
    /// </summary>
    void GetSinglePlayerBlackMarketStats()
    {
        singleSabotaged = new List<int>();
    
        foreach ( InfoSabotage sab in mInfo.sabotages())
        {
            // Get singleplayer stat
            string name = "SinglePurchased" + SteamStats.GetStatName( sab.meName );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            singleSabotaged.Add(value);
        }
    }

    /// <summary>
    /// Gets the players patent stats
    /// </summary>
    void GetPatentStats()
    {
        // Patent entries share the "Purchased" prefix with sabotages, as SteamStats writes them.
        patented = new List<int>();          
        foreach ( InfoPatent pate in mInfo.patents())
        {
            // Get multiplayer stat
            string name = "Purchased" + SteamStats.GetStatName( pate.meName );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            patented.Add(value);
        }
    }

    /// <summary>
    /// Gets the player's patent stats in single player games
    /// </summary>
    void GetSinglePlayerPatentStats()
    {
        // Single-player patents use the "SinglePurchased" prefix, which single-player sabotages
        // share.
        singlePatented = new List<int>();
        foreach ( InfoPatent pate in mInfo.patents())
        {
            // Get singleplayer stat
            string name = "SinglePurchased" + SteamStats.GetStatName( pate.meName );
            int value;
            mSteam.GetPlayerStat(mPlayerID, name, out value);
            singlePatented.Add(value);
        }
    }

    /// <summary>
    /// Gets the player's tutorial stats
    /// </summary>
    void GetTutorialStats()
    {
        tutorialStarted = new List<int>();         
        tutorialWon     = new List<int>();
        tutorialLost    = new List<int>();

        // ScenarioType is used as a counter from 0 up to scenariosNum(), so every scenario index
        // is checked.
        for (ScenarioType i = 0; i < mInfo.scenariosNum(); i++) 
		{
            // Only mbTutorial is checked here, so each of the three lists gains one entry per
            // tutorial scenario.
            if ( mInfo.scenario(i).mbTutorial)
            {
            	// Gives the base name, such as TutorialAbc; the three suffixes below match the
            	// Started, Won and Lost names that SteamStats writes.
            	string name = "Tutorial" + SteamStats.GetTutorialStatName( i );
                int started, won, lost;
            	mSteam.GetPlayerStat(mPlayerID, name + "Started", out started);
            	mSteam.GetPlayerStat(mPlayerID, name + "Won",     out won);
            	mSteam.GetPlayerStat(mPlayerID, name + "Lost",    out lost);

                tutorialStarted.Add(started);
                tutorialWon.Add(won);
                tutorialLost.Add(lost);
            }
        }
    }

    /// <summary>
    /// Averages the amount of money received and spent
    /// </summary>
    public void AverageMoney()
    {
        // Game counts come from the per-HQ won and lost lists, not from the started counters, so a
        // game with no recorded result does not count.
        int singleGames = 0, multiGames = 0;

        // Bounded by numSinglePlayerGamesWonAs.Count; the other three HQ lists have the same
        // length when all four come from the same HQ loop or from the + operator.
        for (int i = 0; i < numSinglePlayerGamesWonAs.Count; i++)
        {
            singleGames += numSinglePlayerGamesWonAs[i];
            singleGames += numSinglePlayerGamesLostAs[i];
            multiGames  += numMultiPlayerGamesWonAs[i];
            multiGames  += numMultiPlayerGamesLostAs[i];     
        }

        // One index runs over both the multiplayer and single-player money lists, which works
        // because both come from the same resource list.
        for (int i = 0; i < moneyMadeFrom.Count; i++)
        {
            // The guard avoids division by zero; with no finished games the values are set to 0.
            if (multiGames > 0)
            {
                // Integer division in place: 1000 over 3 multiplayer games stores 333. The list is
                // changed, so a second call divides the already divided values again.
                moneyMadeFrom[i] /= multiGames;
                moneySpentOn[i]  /= multiGames;
            }
            else
            {
                // With multiGames at 0, the multiplayer money values are set to 0 and not kept.
                moneyMadeFrom[i] = 0;
                moneySpentOn[i]  = 0;
            }

            if (singleGames > 0)
            {
                singleMoneyMadeFrom[i] /= singleGames;
                singleMoneySpentOn[i]  /= singleGames;
            }
            else
            {
                singleMoneyMadeFrom[i] = 0;
                singleMoneySpentOn[i]  = 0;
            }
        }
    }

    /// <summary>
    /// Overrides the + operator so the stats classes can be added together
    /// </summary>
    /// <param name="left">SteamStatsData Object</param>
    /// <param name="right">SteamStatsData Object</param>
    /// <returns>Sum of the two by index</returns>
    public static SteamStatsData operator+(SteamStatsData left, SteamStatsData right)
    {
        // The result has no mSteam, mInfo or player ID, so it holds only numbers and cannot read
        // from Steam.
        SteamStatsData added            = new SteamStatsData();
        // Each counter is a plain int sum; the totals are summed directly and are not recomputed
        // from the per-HQ lists.
        added.NumSinglePlayerGamesStarted       = left.NumSinglePlayerGamesStarted      + right.NumSinglePlayerGamesStarted;
        added.totalSinglePlayerGamesWon         = left.totalSinglePlayerGamesWon        + right.totalSinglePlayerGamesWon;
        added.totalSinglePlayerGamesLost        = left.totalSinglePlayerGamesLost       + right.totalSinglePlayerGamesLost;
        added.NumMultiPlayerGamesStarted        = left.NumMultiPlayerGamesStarted       + right.NumMultiPlayerGamesStarted;
        added.totalMultiPlayerGamesWon          = left.totalMultiPlayerGamesWon         + right.totalMultiPlayerGamesWon;
        added.totalMultiPlayerGamesLost         = left.totalMultiPlayerGamesLost        + right.totalMultiPlayerGamesLost;

        added.numSinglePlayerGamesWonAs  = new List<int>();
        added.numSinglePlayerGamesLostAs = new List<int>();
        added.numMultiPlayerGamesWonAs   = new List<int>();
        added.numMultiPlayerGamesLostAs  = new List<int>();

        // The loop length is taken from left, so right must have at least as many HQ entries or
        // indexing throws; extra right entries are dropped.
        for (int i = 0; i < left.numSinglePlayerGamesWonAs.Count; i++) 
        {
            added.numSinglePlayerGamesWonAs.Add(left.numSinglePlayerGamesWonAs[i] + right.numSinglePlayerGamesWonAs[i]);
            added.numSinglePlayerGamesLostAs.Add(left.numSinglePlayerGamesLostAs[i] + right.numSinglePlayerGamesLostAs[i]);
                               
            added.numMultiPlayerGamesWonAs.Add(left.numMultiPlayerGamesWonAs[i] + right.numMultiPlayerGamesWonAs[i]);
            added.numMultiPlayerGamesLostAs.Add(left.numMultiPlayerGamesLostAs[i] + right.numMultiPlayerGamesLostAs[i]);
        }

        added.moneyMadeFrom   = new List<int>();
        added.moneySpentOn    = new List<int>();
        added.shorted         = new List<int>();
        added.surplussed      = new List<int>();
        added.built           = new List<int>();
        added.upgraded        = new List<int>();
        added.sabotaged       = new List<int>();
        added.patented        = new List<int>();

        // As with the HQ lists, left sets the length for the four resource lists, and right must
        // be at least as long.
        for (int i = 0; i < left.moneyMadeFrom.Count; i++) 
        {
            added.moneyMadeFrom.Add(left.moneyMadeFrom[i] + right.moneyMadeFrom[i]);
            added.moneySpentOn.Add(left.moneySpentOn[i] + right.moneySpentOn[i]);
            added.shorted.Add(left.shorted[i] + right.shorted[i]);
            added.surplussed.Add(left.surplussed[i] + right.surplussed[i]);
        }

        // Each list gets its own loop because buildings, technologies, sabotages and patents have
        // different counts.
        for (int i = 0; i < left.built.Count; i++) 
        {
            added.built.Add(left.built[i] + right.built[i]);
        }

        for (int i = 0; i < left.upgraded.Count; i++) 
        {
            added.upgraded.Add(left.upgraded[i] + right.upgraded[i]);
        }

        for (int i = 0; i < left.sabotaged.Count; i++) 
        {
            added.sabotaged.Add(left.sabotaged[i] + right.sabotaged[i]);
        }

        for (int i = 0; i < left.patented.Count; i++) 
        {
            added.patented.Add(left.patented[i] + right.patented[i]);
        }

        // Single-player lists are rebuilt in the same way, each loop using left's count for its
        // own list.
        added.singleMoneyMadeFrom   = new List<int>();
        added.singleMoneySpentOn    = new List<int>();
        added.singleShorted         = new List<int>();
        added.singleSurplussed      = new List<int>();
        added.singleBuilt           = new List<int>();
        added.singleUpgraded        = new List<int>();
        added.singleSabotaged       = new List<int>();
        added.singlePatented        = new List<int>();
        
        // One loop covers the four single-player resource lists, since they share one length.
        for (int i = 0; i < left.singleMoneyMadeFrom.Count; i++)
        {
            added.singleMoneyMadeFrom.Add(left.singleMoneyMadeFrom[i]+ right.singleMoneyMadeFrom[i]);
            added.singleMoneySpentOn.Add(left.singleMoneySpentOn[i] + right.singleMoneySpentOn[i]);
            added.singleShorted.Add(left.singleShorted[i] + right.singleShorted[i]);
            added.singleSurplussed.Add(left.singleSurplussed[i] + right.singleSurplussed[i]);
        }

        for (int i = 0; i < left.singleBuilt.Count; i++) 
        {
            added.singleBuilt.Add(left.singleBuilt[i] + right.singleBuilt[i]);
        }

        for (int i = 0; i < left.singleUpgraded.Count; i++) 
        {
            added.singleUpgraded.Add(left.singleUpgraded[i] + right.singleUpgraded[i]);
        }

        for (int i = 0; i < left.singleSabotaged.Count; i++) 
        {
            added.singleSabotaged.Add(left.singleSabotaged[i] + right.singleSabotaged[i]);
        }

        for (int i = 0; i < left.singlePatented.Count; i++) 
        {
            added.singlePatented.Add(left.singlePatented[i] + right.singlePatented[i]);
        }

        // The three tutorial lists are rebuilt together, indexed by tutorial position.
        added.tutorialStarted = new List<int>();    
        added.tutorialWon     = new List<int>();    
        added.tutorialLost    = new List<int>();    

        // Unlike the loops above, this one stops at the shorter side, so unequal tutorial counts
        // give a shorter result and no exception.
        for (int i = 0; i < left.tutorialStarted.Count && i < right.tutorialStarted.Count; i++)
        {
            added.tutorialStarted.Add(left.tutorialStarted[i]+ right.tutorialStarted[i]);
            added.tutorialWon.Add(left.tutorialWon[i]+ right.tutorialWon[i]);
            added.tutorialLost.Add(left.tutorialLost[i]+ right.tutorialLost[i]);          
        }
    
        // The returned object has no averaging applied; AverageMoney on it divides the summed
        // money values by the summed game counts.
        return added;
    }
}       
