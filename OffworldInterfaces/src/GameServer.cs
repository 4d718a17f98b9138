/*
 * Runs the authoritative side of a match on top of the state fields it inherits from GameClient.
 * init builds the per-match tables, players, terrain, colony modules, start positions and
 * black-market offers from the settings and one seed. handleAction applies queued player actions.
 * testUpdate and doUpdate advance the simulation on a real-time tick schedule, driving AI updates,
 * turns, hours, days, auctions, random events and the win and loss checks. Setters of shared state
 * call makeDirty so MNetwork.writeDirtyGame can send the changes after each testUpdate.
 * Server-only counters, random streams and derived tables go through SerializeServer, and
 * rebuildFromClient regenerates them from a client-side game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Inherits the shared game state from GameClient, so every getter used here reads the same fields
/// that clients see, while this class adds the code that changes them.
/// </summary>
public class GameServer : GameClient, OffworldInterfaces.IGameClient, OffworldInterfaces.IGameServer
{
    /// <summary>
    /// Next free IDs per object kind. The nextXID methods hand out the current value and then
    /// increment, so IDs start at 0 in a new game; rebuildFromClient raises them past every
    /// existing key.
    /// </summary>
    private int miNextTileGroupID;
    private int miNextModuleID;
    private int miNextHQID;
    private int miNextConstructionID;
    private int miNextBuildingID;
    private int miNextUnitID;
    /// <summary>
    /// Tick at which the last simulation step ran, on the same scale as getCurrentTime; testUpdate
    /// compares the current time against it to decide how many steps to run.
    /// </summary>
    private int miLastUpdateTick;
    /// <summary>
    /// Added to every getCurrentTime reading, so the simulation clock can be shifted against
    /// Unity's unscaled time without touching miLastUpdateTick.
    /// </summary>
    private int miTickOffset;
    /// <summary>
    /// Countdown, in game updates, until doModuleReveal exposes the next ring of tiles around
    /// already revealed module tiles.
    /// </summary>
    private int miModuleRevealTime;
    /// <summary>
    /// Three separate streams, all seeded from getSeed in initServerVariables. Event rolls and
    /// auction rolls draw from their own streams, so adding or removing draws in one of those areas
    /// does not shift the main stream used by map, AI and module placement; all three are passed
    /// through SerializeServer with the rest of the server state.
    /// </summary>
    private System.Random mRandom;
    private System.Random mRandomEvent;
    private System.Random mRandomAuction;

    /// <summary>
    /// Starts true, so the first isSettingsDirty check reports dirty until a caller clears it with
    /// clearSettingsDirty.
    /// </summary>
    private bool mbSettingsDirty = true;
    public bool isSettingsDirty() { return mbSettingsDirty; }
    public void clearSettingsDirty() { mbSettingsDirty = false; }

    public void SetGameTickOffset( int offset )
    {
        // The offset only affects later getCurrentTime readings; SetGameTickToNow does not add it.
        miTickOffset = offset;
    }

    public void init(OffworldInterfaces.IInfos pInfos, OffworldInterfaces.GameSettings pSettings)
    {
        // Must run once on a fresh GameServer. Infos and settings are stored first because every
        // later step reads them, and the steps that follow depend on each other's order, as noted
        // below.
        using (new UnityProfileScope("Game::init"))
        {
            mInfos = pInfos;
            mGameSettings = pSettings;

            // The colony cap depends only on whether this is a campaign and on the player count.
            miColonyCap = getColonyCap(isCampaign(), (int)getNumPlayers());

            // Override event state from campaign level
            if (isCampaign())
            {
                // A campaign level can name an event level; when it does, that level's event state
                // replaces the default one before anything else reads it.
                OffworldInterfaces.EventLevelType eEventLevel = AppMain.gApp.Campaign.getLevelEvent(getLevel());
                if (eEventLevel != OffworldInterfaces.EventLevelType.NONE)
                {
                    meEventState = infos().eventLevel(eEventLevel).meEventState;
                }
            }

            // The day clock starts at the configured default hour; incrementMinutes and
            // incrementHour advance it from there.
            meHour = infos().Globals.DEFAULT_HOUR;

            meGameSpeed = gameSettings().meGameSpeed;

            // Each list gets one zero, false or NONE entry per info record, so later code can
            // index it by the matching enum cast to int.
            maiModuleCount = infos().modules().Select(i => 0).ToList();
            maiBlackMarketCount = infos().blackMarkets().Select(i => 0).ToList();
            maiEspionageCount = infos().espionages().Select(i => 0).ToList();
            maiBuildingAverageModifier = infos().buildings().Select(i => 0).ToList();
            mabBuildingClassFinished = infos().buildingClasses().Select(i => false).ToList();
            mabBuildingUnavailable = infos().buildings().Select(i => false).ToList();
            mabBlackMarketAvailable = infos().blackMarkets().Select(i => false).ToList();
            maePatentPlayer = infos().patents().Select(i => OffworldInterfaces.PlayerType.NONE).ToList();
            maePatentReservedPlayer = infos().patents().Select(i => OffworldInterfaces.PlayerType.NONE).ToList();

            // Each game option is on when either the settings or the current rules set turns it
            // on, so a rules set can force an option on but can never switch off one chosen in the
            // settings. mabGameOptions is appended to here and must be empty on entry.
            for (OffworldInterfaces.GameOptionType eGameOption = 0; eGameOption < OffworldInterfaces.GameOptionType.NUM_TYPES; eGameOption++)
            {
                mabGameOptions.Add(gameSettings().mabGameOptions[(int)eGameOption] || infos().rulesSet(getRulesSet()).mabGameOption[(int)eGameOption]);
            }

            // A campaign event level may force one further game option on, after the settings and
            // rules-set options are already in place.
            if (isCampaign())
            {
                OffworldInterfaces.EventLevelType eEventLevel = AppMain.gApp.Campaign.getLevelEvent(getLevel());
                if (eEventLevel != OffworldInterfaces.EventLevelType.NONE)
                {
                    OffworldInterfaces.GameOptionType eGameOption = infos().eventLevel(eEventLevel).meGameOption;
                    if (eGameOption != OffworldInterfaces.GameOptionType.NONE)
                    {
                        mabGameOptions[(int)eGameOption] = true;
                    }
                }
            }

            // The map is created and sized from the settings width and height before any tile,
            // terrain or area work below.
            mMap = new MapServer(this);
            mapServer().init(gameSettings().miWidth, gameSettings().miHeight, this);
            // Seeds the three random streams and builds the server-only tables; it has to run here
            // because the team-name draw and every random() call later in init need mRandom.
            initServerVariables();

            mMarket = new MarketServer();
            marketServer().init(this);

            // The condition manager receives the win and lose conditions of the chosen game setup;
            // testWinner and testLosers query it every update.
            mConditionManager = new ConditionManagerServer(this, infos().gameSetup(gameSettings().meGameSetupType).winConditions, infos().gameSetup(gameSettings().meGameSetupType).loseConditions);
            mGameEvents = new GameEventsServer();
            mStats = new StatsServer(this);
            mQuarterlyReport = new QuarterlyReportServer(this);

            // Players whose index is below this count are human; every later player is AI.
            int iNumHumanPlayers = getOriginalHumanPlayers();
            string[] names = { "Asimov", "Clarke", "Bradbury", "Herbert", "Niven", "Wells", "Burroughs", "Ellison" };
            // Colors and pseudonyms start in player order, so player i gets color i and pseudonym
            // i; aeTeam maps a settings team index to a TeamType, the identity mapping unless
            // shuffled below.
            List<OffworldInterfaces.ColorType> aeColor = Enumerable.Range(0, (int)getNumPlayers()).Cast<OffworldInterfaces.ColorType>().ToList();
            List<string> azName = Enumerable.Range(0, (int)getNumPlayers()).Select(o => names[o]).ToList();
            List<OffworldInterfaces.TeamType> aeTeam = Enumerable.Range(0, pSettings.miNumUniqueTeams).Cast<OffworldInterfaces.TeamType>().ToList();
            List<string[]> NameList = new List<string[]>();
            NameList.Add(new string[] { "Alpha", "Beta", "Gamma", "Delta", "Epsilon", "Zeta", "Omicron", "Omega" });
            NameList.Add(new string[] { "Zeus", "Hera", "Poseidon", "Artemis", "Athena", "Hephaestus", "Hermes", "Hades" });
            NameList.Add(new string[] { "Dimitri", "Ivan", "Alexi", "Pavel", "Fyodor", "Zosima", "Ilyusha", "Agrafena" });
            // One of the three team-name sets is chosen at random from the main stream.
            maTeamNames = NameList[mRandom.Next(NameList.Count())].ToList();

            // With hidden identities, colors and pseudonyms get a Fisher-Yates shuffle with the
            // same swap index, so each color stays paired with its pseudonym. Next(n--) draws k in
            // 0..n-1 and then swaps k with the last unshuffled slot. With 3 players: first k =
            // Next(3) swaps into slot 2, then k = Next(2) swaps into slot 1. Teams are shuffled on
            // their own.
            if (isGameOption(OffworldInterfaces.GameOptionType.HIDDEN_IDENTITIES))
            {
                int n = aeColor.Count;
                while (n > 1)
                {
                    int k = mRandom.Next(n--);
                    OffworldInterfaces.ListUtilities.Swap<OffworldInterfaces.ColorType>(aeColor, n, k);
                    OffworldInterfaces.ListUtilities.Swap<string>(azName, n, k);
                }
                n = aeTeam.Count;
                while (n > 1)
                {
                    int k = mRandom.Next(n--);
                    OffworldInterfaces.ListUtilities.Swap<OffworldInterfaces.TeamType>(aeTeam, n, k);
                }
            }

            // Track corporations already handed out in a campaign and personalities already given
            // to AI players, so no two players share one while unused ones remain.
            List<bool> p_abUsed = infos().corporations().Select(i => false).ToList();
            List<bool> p_abUsedPersonality = infos().personalities().Select(i => false).ToList();
            for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
            {
                OffworldInterfaces.IPlayerServer p_Player = new PlayerServer();
                // The settings team index goes through aeTeam, so with hidden identities each
                // player lands on a shuffled team value.
                OffworldInterfaces.TeamType eTeam = aeTeam[(int)pSettings.playerTeams[(int)ePlayer]];
                bool bHuman = (int)ePlayer < iNumHumanPlayers;
                string zName = pSettings.mastrPlayerNames[(int)ePlayer];
                string zPseudonym = azName[(int)ePlayer];
                OffworldInterfaces.PersonalityType ePersonality = OffworldInterfaces.PersonalityType.NONE;
                OffworldInterfaces.CorporationType eCorporation = OffworldInterfaces.CorporationType.NONE;
                // In a campaign the first corporation in the campaign's list that is not yet used
                // and sits on this level supplies the player's name, corporation and personality;
                // the list order decides which player gets which corporation.
                if (isCampaign())
                {
                    foreach (OffworldInterfaces.Corporation pCorporation in AppMain.gApp.Campaign.getCorporations())
                    {
                        if (!p_abUsed[(int)pCorporation.meID] && pCorporation.meCurrentLevel == getLevel())
                        {
                            zName = pCorporation.mzName;
                            eCorporation = pCorporation.meID;
                            ePersonality = pCorporation.mePersonality;
                            p_abUsed[(int)eCorporation] = true;
                            break;
                        }
                    }
                }
                // Without a campaign corporation, humans take the default human personality and AI
                // players take the unused personality with the highest roll; ties keep the earlier
                // one. If all personalities are used, the AI keeps NONE.
                if (ePersonality == OffworldInterfaces.PersonalityType.NONE)
                {
                    if (bHuman)
                    {
                        ePersonality = infos().Globals.DEFAULT_PERSONALITY_HUMAN;
                    }
                    else
                    {
                        OffworldInterfaces.PersonalityType bPersonality = OffworldInterfaces.PersonalityType.NONE;
                        int iBestValue = 0;
                        for (OffworldInterfaces.PersonalityType eLoopPersonality = 0; eLoopPersonality < infos().personalitiesNum(); eLoopPersonality++)
                        {
                            if (!p_abUsedPersonality[(int)eLoopPersonality])
                            {
                                // The roll is 1..1000, always above the starting best of 0, so any
                                // unused personality can be chosen.
                                int iValue = random().Next(1000) + 1;
                                if (iValue > iBestValue)
                                {
                                    bPersonality = eLoopPersonality;
                                    iBestValue = iValue;
                                }
                            }
                        }
                        if (bPersonality != OffworldInterfaces.PersonalityType.NONE)
                        {
                            ePersonality = bPersonality;
                            p_abUsedPersonality[(int)bPersonality] = true;
                        }
                    }
                }
                OffworldInterfaces.GenderType eGender = OffworldInterfaces.GenderType.MALE;
                // Only players without a name get a random gender and a generated name built from
                // that gender and their personality's name; named players keep the MALE default.
                if (string.IsNullOrEmpty(zName))
                {
                    eGender = (random().Next(2) == 0) ? OffworldInterfaces.GenderType.MALE : OffworldInterfaces.GenderType.FEMALE;
                    zName = TextHelpers.TEXT("TEXT_GAME_AI_NAME", new OffworldInterfaces.ITextVariable[] {
						string.Empty.ToText(eGender),
						infos().personality(ePersonality).meName.ToText()
					});
                }
                // For humans who are not observers, a handicap defined by the rules set replaces
                // the one from the settings.
                OffworldInterfaces.HandicapType eHandicap = (OffworldInterfaces.HandicapType)pSettings.playerHandicaps[(int)ePlayer];
                if (bHuman && eHandicap != OffworldInterfaces.HandicapType.OBSERVER && infos().rulesSet(getRulesSet()).meHandicap != OffworldInterfaces.HandicapType.NONE)
                {
                    eHandicap = infos().rulesSet(getRulesSet()).meHandicap;
                }
                // Players are appended in index order, so the position in maPlayers equals the
                // PlayerType value used by playerServer.
                p_Player.init(this, ePlayer, eTeam, ePersonality, eCorporation, eHandicap, eGender, bHuman, zName, zPseudonym, aeColor[(int)ePlayer]);
                maPlayers.Add((OffworldInterfaces.IPlayerClient)p_Player);
            }

            // Set after all players exist and before the team-game check below reads the team
            // count.
            miNumTeams = pSettings.miNumUniqueTeams;

            if (isTeamGame())
            {
                for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                {
                    OffworldInterfaces.IPlayerServer p_Player = playerServer(ePlayer);
                    // In team games both the real name and the pseudonym get a suffix built from
                    // the player's team value plus one, so everyone sees the team in the displayed
                    // name.
                    string zTeam = " [T" + (p_Player.getTeam() + 1) + "]";
                    p_Player.setName(p_Player.getRealName() + zTeam);
                    p_Player.setPseudonym(p_Player.getPseudonym() + zTeam);
                }
            }

            // For each building, computes the average penalty over a day: -100 for every hour the
            // building is closed, weighted by that hour's turns and divided by the day's total
            // turns. With hours of 3 and 1 turns and the building closed only in the 1-turn hour,
            // the result is -100 * 1 / 4 = -25; integer division truncates. An active event state
            // whose time is 0 adds its modifier for the building's class.
            for (OffworldInterfaces.BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
            {
                int iValue = 0;
                int iTotalMinutesPerTurn = 0;
                for (OffworldInterfaces.HourType eHour = 0; eHour < infos().hoursNum(); eHour++)
                {
                    int iMinutesPerTurn = infos().hour(eHour).miMinutes / infos().Globals.MINUTES_PER_TURN;
                    if (buildingClosed(eHour, eBuilding))
                    {
                        iValue += -100 * iMinutesPerTurn;
                    }
                    iTotalMinutesPerTurn += iMinutesPerTurn;
                }
                iValue /= iTotalMinutesPerTurn;
                OffworldInterfaces.EventStateType eEventState = getEventState();
                if (eEventState != OffworldInterfaces.EventStateType.NONE && getEventStateTime() == 0)
                {
                    iValue += infos().eventState(eEventState).maiBuildingClassModifier[(int)infos().building(eBuilding).meClass];
                }
                maiBuildingAverageModifier[(int)eBuilding] = iValue;
            }

            // Tiles are initialized and cached values refreshed before terrain is read or
            // generated into them.
            mapServer().initTiles();
            refreshCachedValues();

            // Latitude is the setting's base plus a random offset in 0..range-1 from the main
            // stream.
            setMapLatitude(infos().latitude(gameSettings().meLatitude).miBase + random().Next(infos().latitude(gameSettings().meLatitude).miRange));

            TerrainGenerator generator = new TerrainGenerator();
            // A non-empty map name loads terrain from the map; otherwise terrain is generated.
            // Height post-processing, craters and wind run in both cases, but ice is only
            // generated for random maps.
            if (pSettings.mzMap.Length > 0)
            {
                generator.readTerrain(this);
            }
            else
            {
                generator.generateRandomTerrain(this);
            }
            generator.postProcessTileHeights(this);
            generator.PlaceCraterPrefabs(this);

            if (pSettings.mzMap.Length == 0)
            {
                generator.generateIce(mapClient());
            }
            generator.generateWind(mapClient());
            mMap.randomizeTerrainThicknesses();
            // Players get their post-init step only once terrain exists.
            for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
            {
                playerServer(ePlayer).initPost();
            }
            // Order matters: areas must exist before doModules filters start tiles by area size,
            // resources are generated after modules are placed, doStarts needs resources for its
            // found values and free resources, and black markets come last.
            doAreas();
            doModules();
            generator.generateResources(this);
            doStarts();
            doBlackMarkets();

            // A building that needs geothermal tiles or a specific ice type is marked unavailable
            // for the whole game when no tile on the finished map provides it.
            foreach (OffworldInterfaces.InfoBuilding pBuilding in infos().buildings())
            {
                if (pBuilding.mbGeothermal)
                {
                    bool bGeothermal = false;
                    foreach (OffworldInterfaces.ITileServer p_LoopTile in tileServerAll())
                    {
                        if (p_LoopTile.isGeothermal())
                        {
                            bGeothermal = true;
                            break;
                        }
                    }
                    if (!bGeothermal)
                    {
                        mabBuildingUnavailable[pBuilding.miType] = true;
                    }
                }
                if (pBuilding.meRequiredIce != OffworldInterfaces.IceType.NONE)
                {
                    bool bIce = false;
                    foreach (OffworldInterfaces.ITileServer p_LoopTile in tileServerAll())
                    {
                        if (p_LoopTile.getIce() == pBuilding.meRequiredIce)
                        {
                            bIce = true;
                            break;
                        }
                    }
                    if (!bIce)
                    {
                        mabBuildingUnavailable[pBuilding.miType] = true;
                    }
                }
            }

            if (isGameOption(OffworldInterfaces.GameOptionType.REVEAL_MAP))
            {
                // With a revealed map, founding starts with a negative found-money amount derived
                // from a level-1 HQ value, reduced by 80000, divided by the default handicap's
                // debt multiplier, and rounded to a multiple of 10000. Example: 154999 + 5000 =
                // 159999, minus 9999 gives 150000; 155000 would give 160000.
                int foundCost = (calculateHQValue(1, 1) - 80000) / infos().handicap(infos().Globals.DEFAULT_HANDICAP).miDebtMultiplier;

                // round to the nearest 10,000
                foundCost += 5000;
                foundCost -= foundCost % 10000;
                // Stored as a negative value; doFoundMoney moves it toward zero each update.
                setFoundMoney(-foundCost);
            }
        }
        // Marks every field dirty once setup is finished, so the first network write carries the
        // complete state.
        makeAllDirty();
    }
    /// <summary>
    /// Builds the server-only tables that never change during a match; called by init and by
    /// rebuildFromClient. It appends to its lists, so those lists must be empty when it runs.
    /// </summary>
    private void initServerVariables()
    {
        // All three streams share the seed, so they start with identical sequences but are
        // consumed independently.
        mRandom = new System.Random(getSeed());
        mRandomEvent = new System.Random(getSeed());
        mRandomAuction = new System.Random(getSeed());
        miModuleRevealTime = infos().Globals.MODULE_REVEAL_TIME;
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
        {
            maiResourceRateCount.Add(0);
        }
        // A building counts as having input when any resource input amount is above zero.
        for (OffworldInterfaces.BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
        {
            bool bHasInput = false;
            for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                if (infos().building(eBuilding).maiResourceInput[(int)eResource] > 0)
                {
                    bHasInput = true;
                    break;
                }
            }
            mabBuildingHasInput.Add(bHasInput);
        }
        // Builds the event die: each event game appears once per die roll it defines, so a uniform
        // pick of an index weights events by that count. With A at 3 rolls and B at 1, A comes up
        // 3 times in 4. Campaign games leave out events that set an event state.
        for (OffworldInterfaces.EventGameType eEventGame = 0; eEventGame < infos().eventGamesNum(); eEventGame++)
        {
            bool bAvailable = true;
            if (isCampaign() && infos().eventGame(eEventGame).meEventState != OffworldInterfaces.EventStateType.NONE)
            {
                bAvailable = false;
            }
            if (bAvailable)
            {
                for (int iI = 0; iI < infos().eventGame(eEventGame).miDieRolls; iI++)
                {
                    maeEventGameDie.Add(eEventGame);
                }
            }
        }
        // An N by N matrix of false, where N is the resource count; row = produced resource,
        // column = input resource.
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
        {
            maabResourceInput.Add(new List<bool>());
            for (OffworldInterfaces.ResourceType eResource2 = 0; eResource2 < infos().resourcesNum(); eResource2++)
            {
                maabResourceInput[(int)eResource].Add(false);
            }
        }
        // Direct links: a resource gets every input of any building that produces it. If a
        // building makes A from B, entry [A][B] becomes true.
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
        {
            for (OffworldInterfaces.BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
            {
                if (infos().building(eBuilding).maiResourceOutput[(int)eResource] > 0)
                {
                    for (OffworldInterfaces.ResourceType eInput = 0; eInput < infos().resourcesNum(); eInput++)
                    {
                        if (infos().building(eBuilding).maiResourceInput[(int)eInput] > 0)
                        {
                            maabResourceInput[(int)eResource][(int)eInput] = true;
                        }
                    }
                }
            }
        }
        // Closes the matrix transitively by repeating full passes until a pass sets nothing new:
        // if A needs B and B needs C, A gains C. Entries only change from false to true, so the
        // loop ends after at most N*N changes.
        while (true)
        {
            bool bLoop = false;
            for (OffworldInterfaces.ResourceType eIndex1 = 0; eIndex1 < infos().resourcesNum(); eIndex1++)
            {
                for (OffworldInterfaces.ResourceType eIndex2 = 0; eIndex2 < infos().resourcesNum(); eIndex2++)
                {
                    if (maabResourceInput[(int)eIndex1][(int)eIndex2])
                    {
                        for (OffworldInterfaces.ResourceType eIndex3 = 0; eIndex3 < infos().resourcesNum(); eIndex3++)
                        {
                            if (maabResourceInput[(int)eIndex2][(int)eIndex3] && !maabResourceInput[(int)eIndex1][(int)eIndex3])
                            {
                                maabResourceInput[(int)eIndex1][(int)eIndex3] = true;
                                bLoop = true;
                            }
                        }
                    }
                }
            }
            if (!bLoop)
            {
                break;
            }
        }
    }
    /// <summary>
    /// The same method both writes and reads, depending on the stream passed in, so write and read
    /// always use this field order; reordering or adding a field changes the saved format for both
    /// sides at once.
    /// </summary>
    private void SerializeServer(object stream)
    {
        OffworldInterfaces.SimplifyIO.Data(stream, ref miNextTileGroupID, "NextTileGroupID");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miNextModuleID, "NextModuleID");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miNextHQID, "NextHQID");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miNextConstructionID, "NextConstructionID");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miNextBuildingID, "NextBuildingID");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miNextUnitID, "NextUnitID");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miLastUpdateTick, "LastUpdateTick");
        OffworldInterfaces.SimplifyIO.Data(stream, ref miModuleRevealTime, "ModuleRevealTime");
        OffworldInterfaces.SimplifyIO.Data(stream, ref mRandom, "Random");
        OffworldInterfaces.SimplifyIO.Data(stream, ref mRandomEvent, "RandomEvent");
        OffworldInterfaces.SimplifyIO.Data(stream, ref mRandomAuction, "mRandomAuction");
        OffworldInterfaces.SimplifyIO.Data(stream, ref maiResourceRateCount, "ResourceRateCount");
        OffworldInterfaces.SimplifyIO.Data(stream, ref maiAreaTiles, "AreaTiles");
        OffworldInterfaces.SimplifyIO.Data(stream, ref mabBuildingHasInput, "BuildingHasInput");
        OffworldInterfaces.SimplifyIO.Data(stream, ref maeEventGameDie, "EventGameDie");
        OffworldInterfaces.SimplifyIO.Data(stream, ref maabResourceInput, "ResourceInput");
        SimplifyIOGame.Data(stream, ref mTileGroupDictionary, "TileGroupDictionary", this);
    }
    /// <summary>
    /// Sum of the resource-level rates over all tiles, per resource; filled in rebuildFromClient
    /// and adjusted through changeResourceRateCount.
    /// </summary>
    private List<int> maiResourceRateCount = new List<int>();
    /// <summary>
    /// Tile count per area, where the index is the area ID handed out by newArea and the count
    /// grows through incrementAreaTile.
    /// </summary>
    private List<int> maiAreaTiles = new List<int>();
    private List<bool> mabBuildingHasInput = new List<bool>();
    /// <summary>
    /// The weighted event die built in initServerVariables; doEventGame rolls an index into it.
    /// </summary>
    private List<OffworldInterfaces.EventGameType> maeEventGameDie = new List<OffworldInterfaces.EventGameType>();
    /// <summary>
    /// Transitive resource inputs: [a][b] is true when b is needed, directly or through other
    /// products, to make a.
    /// </summary>
    private List<List<bool>> maabResourceInput = new List<List<bool>>();
    private Dictionary<int, OffworldInterfaces.ITileGroupServer> mTileGroupDictionary = new Dictionary<int, OffworldInterfaces.ITileGroupServer>();

    /// <summary>
    /// Client-visible values go first with the server flag set, then the server-only block;
    /// readServerValues reads them in the same order.
    /// </summary>
    public void writeServerValues(BinaryWriter stream)
    {
        writeClientValues(stream, true /* bServer */, false);
        SerializeServer(stream);
    }
    public void readServerValues(BinaryReader stream)
    {
        // Infos are taken from the app before reading, since nothing else sets them on a server
        // that was not built by init.
        mInfos = AppMain.gApp.infos();
        readClientValues(stream, true /* bServer */, false);
        SerializeServer(stream);
    }

    // rebuildFromClient
    //
    // Rebuilds server game from client game fragment.
    //
    public void rebuildFromClient(OffworldInterfaces.IGameClient pGameClient)
    {
        // Rebuilds the derived server tables on this server before the IDs and players below are
        // restored.
        initServerVariables();
        // Each next ID becomes one past the highest existing key of its kind, so new objects never
        // reuse a live ID; with module keys 0, 3 and 7, miNextModuleID becomes 8.
        foreach (KeyValuePair<int, OffworldInterfaces.IModuleClient> pair in pGameClient.getModuleDictionary())
        {
            miNextModuleID = Math.Max(miNextModuleID, pair.Key + 1);
        }
        foreach (KeyValuePair<int, OffworldInterfaces.IHQClient> pair in pGameClient.getHQDictionary())
        {
            miNextHQID = Math.Max(miNextHQID, pair.Key + 1);
        }
        foreach (KeyValuePair<int, OffworldInterfaces.IConstructionClient> pair in pGameClient.getConstructionDictionary())
        {
            miNextConstructionID = Math.Max(miNextConstructionID, pair.Key + 1);
        }
        foreach (KeyValuePair<int, OffworldInterfaces.IBuildingClient> pair in pGameClient.getBuildingDictionary())
        {
            miNextBuildingID = Math.Max(miNextBuildingID, pair.Key + 1);
        }
        foreach (KeyValuePair<int, OffworldInterfaces.IUnitClient> pair in pGameClient.getUnitDictionary())
        {
            miNextUnitID = Math.Max(miNextUnitID, pair.Key + 1);
        }
        // Starting the tick at now keeps testUpdate from running catch-up steps for the time
        // before the rebuild.
        miLastUpdateTick = getCurrentTime();

        // Each server player is rebuilt from the client player with the same index.
        foreach (PlayerServer pPlayer in getPlayerServerAll())
        {
            pPlayer.rebuildFromClient(pGameClient.playerClient(pPlayer.getPlayer()));
        }
        // All tiles are rebuilt in a full pass before any tile-group update, so group updates
        // never see a tile that is not yet rebuilt.
        foreach (OffworldInterfaces.ITileServer pTile in tileServerAll())
        {
            pTile.rebuildTile();
        }
        foreach (OffworldInterfaces.ITileServer pTile in tileServerAll())
        {
            pTile.updateTileGroup();
        }
        // Recomputes the per-resource rate totals from the rebuilt tiles' resource levels.
        foreach (OffworldInterfaces.ITileServer pTile in tileServerAll())
        {
            for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                maiResourceRateCount[(int)eResource] += infos().resourceLevel(pTile.getResourceLevel(eResource)).miRate;
            }
        }
        // Areas are recomputed for tiles still without one, then found values are refreshed for
        // the AI.
        doAreas();
        AI_calculateFoundValues();
    }
    public void handleAction(GameAction pAction)
    {
        // Action values are consumed front to back with removeFirstValue, so each case must read
        // them in the order the sender wrote them. Actions from dead players are dropped entirely,
        // and an item type with no case does nothing.
        using (new UnityProfileScope("Game::handleAction"))
        {
            OffworldInterfaces.PlayerType ePlayer = pAction.getPlayer();
            OffworldInterfaces.IPlayerServer p_Player = playerServer(ePlayer);
            if (p_Player.isAlive())
            {
                switch (pAction.getItem())
                {
                    case GameAction.ItemType.TRADE:
                        OffworldInterfaces.ResourceType eResource = (OffworldInterfaces.ResourceType)pAction.removeFirstValue();
                        int iTradeChange = pAction.removeFirstValue();
                        p_Player.trade(eResource, iTradeChange, true);
                        break;
                    case GameAction.ItemType.STOCK:
                        OffworldInterfaces.PlayerType eOther = (OffworldInterfaces.PlayerType)pAction.removeFirstValue();
                        int iStockChange = pAction.removeFirstValue();
                        // Only +1 buys and -1 sells one share; any other value does nothing.
                        if (iStockChange == 1)
                        {
                            p_Player.buyShares(eOther);
                        }
                        else if (iStockChange == -1)
                        {
                            p_Player.sellShares(eOther);
                        }
                        break;
                    case GameAction.ItemType.BUYOUT:
                        OffworldInterfaces.PlayerType eTarget = (OffworldInterfaces.PlayerType)pAction.removeFirstValue();
                        p_Player.buyout(eTarget);
                        break;
                    case GameAction.ItemType.PAY_DEBT:
                        // A value of 1 means pay off all debt; anything else is passed as false.
                        bool bAll = (pAction.removeFirstValue() == 1);
                        p_Player.payDebt(bAll);
                        break;
                    case GameAction.ItemType.SCAN:
                        OffworldInterfaces.ITileServer p_ScanTile = tileServer(pAction.removeFirstValue());
                        p_Player.scan(p_ScanTile);
                        break;
                    case GameAction.ItemType.SABOTAGE:
                        OffworldInterfaces.ITileServer p_SabotageTile = tileServer(pAction.removeFirstValue());
                        OffworldInterfaces.SabotageType eSabotage = (OffworldInterfaces.SabotageType)pAction.removeFirstValue();
                        p_Player.sabotage(p_SabotageTile, eSabotage);
                        break;
                    case GameAction.ItemType.FOUND:
                        OffworldInterfaces.ITileServer p_FoundTile = tileServer(pAction.removeFirstValue());
                        OffworldInterfaces.HQType eHQ = (OffworldInterfaces.HQType)pAction.removeFirstValue();
                        p_Player.found(p_FoundTile, eHQ);
                        break;
                    case GameAction.ItemType.UPGRADE:
                        OffworldInterfaces.IHQServer p_UpgradeHQ = hqServer(pAction.removeFirstValue());
                        p_UpgradeHQ.upgrade();
                        break;
                    case GameAction.ItemType.CLAIM:
                        OffworldInterfaces.ITileServer p_ClaimTile = tileServer(pAction.removeFirstValue());
                        p_Player.startClaim(p_ClaimTile);
                        break;
                    case GameAction.ItemType.CANCEL_CLAIM:
                        OffworldInterfaces.ITileServer p_CancelClaimTile = tileServer(pAction.removeFirstValue());
                        p_Player.cancelClaim(p_CancelClaimTile);
                        break;
                    case GameAction.ItemType.CANCEL_CONSTRUCT:
                        OffworldInterfaces.ITileServer p_CancelConstructTile = tileServer(pAction.removeFirstValue());
                        p_Player.cancelConstruct(p_CancelConstructTile);
                        break;
                    case GameAction.ItemType.CONSTRUCT:
                        OffworldInterfaces.ITileServer p_ConstructTile = tileServer(pAction.removeFirstValue());
                        OffworldInterfaces.BuildingType eBuilding = (OffworldInterfaces.BuildingType)pAction.removeFirstValue();
                        // The placement event is only recorded when construction actually started.
                        if (p_Player.construct(p_ConstructTile, eBuilding))
                        {
                            gameEventsServer().addBuildingPlaced(ePlayer, eBuilding, p_ConstructTile.getID());
                        }
                        break;
                    case GameAction.ItemType.SELL_ALL_RESOURCES:
                        p_Player.sellAllResources();
                        break;
                    case GameAction.ItemType.TOGGLE_HOLD_RESOURCE:
                        OffworldInterfaces.ResourceType eHoldResource = (OffworldInterfaces.ResourceType)pAction.removeFirstValue();
                        p_Player.toggleHoldResource(eHoldResource);
                        break;
                    case GameAction.ItemType.TOGGLE_SHARE_RESOURCE:
                        OffworldInterfaces.ResourceType eShareResource = (OffworldInterfaces.ResourceType)pAction.removeFirstValue();
                        p_Player.toggleTeamShareResource(eShareResource);
                        break;
                    case GameAction.ItemType.TOGGLE_SHARE_ALL_RESOURCES:
                        // Any nonzero value means share everything.
                        bool bShareAllResource = Convert.ToBoolean(pAction.removeFirstValue());
                        p_Player.toggleTeamShareAllResources(bShareAllResource);
                        break;
                    case GameAction.ItemType.ABANDON:
                        OffworldInterfaces.IConstructionServer p_AbandonConstruction = constructionServer(pAction.removeFirstValue());
                        p_AbandonConstruction.abandon();
                        break;
                    case GameAction.ItemType.REPAIR:
                        OffworldInterfaces.IConstructionServer p_RepairConstruction = constructionServer(pAction.removeFirstValue());
                        p_RepairConstruction.repair();
                        break;
                    case GameAction.ItemType.SCRAP:
                        OffworldInterfaces.IBuildingServer p_ScrapBuilding = buildingServer(pAction.removeFirstValue());
                        p_ScrapBuilding.scrap();
                        break;
                    case GameAction.ItemType.SCRAP_ALL:
                        OffworldInterfaces.IBuildingServer p_ScrapAllBuilding = buildingServer(pAction.removeFirstValue());
                        p_Player.scrapAll(p_ScrapAllBuilding);
                        break;
                    case GameAction.ItemType.SEND_RESOURCES:
                        OffworldInterfaces.IBuildingServer p_SendResources = buildingServer(pAction.removeFirstValue());
                        p_SendResources.sendResources(false);
                        break;
                    case GameAction.ItemType.SEND_RESOURCES_ALL:
                        OffworldInterfaces.IBuildingServer p_SendResourcesAll = buildingServer(pAction.removeFirstValue());
                        p_Player.sendResourcesBuilding(p_SendResourcesAll);
                        break;
                    case GameAction.ItemType.SUPPLY_BUILDING:
                        OffworldInterfaces.IBuildingServer p_Supply = buildingServer(pAction.removeFirstValue());
                        p_Supply.supplyBuilding(true);
                        break;
                    case GameAction.ItemType.TOGGLE_OFF:
                        OffworldInterfaces.IBuildingServer p_ToggleOff = buildingServer(pAction.removeFirstValue());
                        p_ToggleOff.toggleOff();
                        break;
                    case GameAction.ItemType.TOGGLE_OFF_ALL:
                        OffworldInterfaces.IBuildingServer p_ToggleOffAll = buildingServer(pAction.removeFirstValue());
                        p_Player.toggleOnOffBuildings(p_ToggleOffAll);
                        break;
                    case GameAction.ItemType.TOGGLE_OFF_EVERYTHING:
                        p_Player.toggleOnOffEverything();
                        break;
                    case GameAction.ItemType.AUTO_PURCHASE_BUILDING_INPUT:
                        OffworldInterfaces.BuildingType eBuildingType = (OffworldInterfaces.BuildingType)pAction.removeFirstValue();
                        p_Player.toggleAutoSupplyBuildingInput(eBuildingType);
                        break;
                    case GameAction.ItemType.PATENT:
                        OffworldInterfaces.PatentType ePatent = (OffworldInterfaces.PatentType)pAction.removeFirstValue();
                        p_Player.patent(ePatent);
                        break;
                    case GameAction.ItemType.RESEARCH:
                        OffworldInterfaces.TechnologyType eTechnology = (OffworldInterfaces.TechnologyType)pAction.removeFirstValue();
                        p_Player.research(eTechnology);
                        break;
                    case GameAction.ItemType.ESPIONAGE:
                        OffworldInterfaces.EspionageType eEspionage = (OffworldInterfaces.EspionageType)pAction.removeFirstValue();
                        p_Player.espionage(eEspionage);
                        break;
                    case GameAction.ItemType.LAUNCH:
                        OffworldInterfaces.ResourceType eLaunchResource = (OffworldInterfaces.ResourceType)pAction.removeFirstValue();
                        bool bPartial = (pAction.removeFirstValue() == 1) ? true : false;
                        p_Player.launch(eLaunchResource, bPartial);
                        break;
                    case GameAction.ItemType.AUCTION_BID:
                        // The bid only counts when the sender saw the current bid, so a bid made
                        // against an outdated price is dropped rather than raising the auction
                        // twice.
                        int iValue = pAction.removeFirstValue();
                        if (iValue == getAuctionBid())
                        {
                            p_Player.increaseBid();
                        }
                        break;
                    case GameAction.ItemType.AUCTION_TILE:
                        break;
                    case GameAction.ItemType.CANCEL_ORDER:
                        OffworldInterfaces.OrderType eOrderType = (OffworldInterfaces.OrderType)pAction.removeFirstValue();
                        int iCancelIndex = pAction.removeFirstValue();
                        // Removes the first order of that type whose index matches and then stops
                        // looking.
                        foreach (OffworldInterfaces.OrderInfo pOrderInfo in p_Player.getOrderInfos(eOrderType))
                        {
                            if (pOrderInfo.miIndex == iCancelIndex)
                            {
                                p_Player.removeOrderInfo(pOrderInfo, false);
                                break;
                            }
                        }
                        break;
                    case GameAction.ItemType.BLACK_MARKET:
                        OffworldInterfaces.BlackMarketType eBlackMarket = (OffworldInterfaces.BlackMarketType)pAction.removeFirstValue();
                        // The client-side check runs before the server applies the purchase, so an
                        // unaffordable or blocked item is ignored.
                        if (((OffworldInterfaces.IPlayerClient)p_Player).canBlackMarket(eBlackMarket, true))
                        {
                            p_Player.blackMarket(eBlackMarket);
                        }
                        break;
                    case GameAction.ItemType.TOGGLE_CHEATING:
                        // The sender toggles its own flag: if it is already the cheating player,
                        // NONE is passed and setCheating clears the flag. If a different player
                        // holds the flag, setCheating also clears it instead of handing it over.
                        OffworldInterfaces.PlayerType eCheatingPlayer = pAction.getPlayer();
                        if (getCheatingPlayer() == eCheatingPlayer)
                        {
                            eCheatingPlayer = OffworldInterfaces.PlayerType.NONE;
                        }
                        setCheating(eCheatingPlayer);
                        break;
                    case GameAction.ItemType.BUY_COLONY_STOCK:
                        p_Player.buyColonyShares();
                        break;
                    case GameAction.ItemType.BUY_COLONY_MODULE:
                        OffworldInterfaces.ModuleType eModule = (OffworldInterfaces.ModuleType)pAction.removeFirstValue();
                        p_Player.buyColonyModule(eModule);
                        break;
                    case GameAction.ItemType.PLAYER_OPTION:
                        OffworldInterfaces.PlayerOptionType ePlayerOption = (OffworldInterfaces.PlayerOptionType)pAction.removeFirstValue();
                        bool bPlayerOptionValue = (pAction.removeFirstValue() == 1) ? true : false;
                        p_Player.setPlayerOption(ePlayerOption, bPlayerOptionValue);
                        break;
                    case GameAction.ItemType.CONCEDE:
                        p_Player.makeConcede();
                        break;
                }
            }
        }
    }
    private void spreadArea(OffworldInterfaces.ITileServer pTile)
    {
        // Recursive flood fill: a neighbor joins this tile's area when it has no area yet (-1), is
        // usable and has exactly the same height. Recursion depth grows with the size of the area
        // being filled.
        foreach (OffworldInterfaces.ITileServer p_AdjacentTile in tileServerAdjacentAll(pTile))
        {
            if (p_AdjacentTile.getArea() == -1 && p_AdjacentTile.usable() && p_AdjacentTile.getHeight() == pTile.getHeight())
            {
                p_AdjacentTile.makeArea(pTile.getArea());
                spreadArea(p_AdjacentTile);
            }
        }
    }
    private void doAreas()
    {
        // Every usable tile still without an area starts a new area, which then spreads, so each
        // area is a connected region of equal height. Tiles that already have an area are left
        // alone, which lets rebuildFromClient call this again.
        foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
        {
            if (p_Tile.getArea() == -1 && p_Tile.usable())
            {
                p_Tile.makeArea(newArea());
                spreadArea(p_Tile);
            }
        }
    }
    private void randomModule(OffworldInterfaces.ModuleType eModule, OffworldInterfaces.ITileServer pTile)
    {
        // Places a module on the given tile when it can host that type. Otherwise it picks among
        // same-area, unclaimed neighbors that can host it, scoring 1..100 at random plus 100 for
        // each resource the tile lacks, so resource-poor tiles are favored. With five resources
        // and two present, a tile gets +300. When no tile fits, no module is created.
        OffworldInterfaces.ITileServer p_Tile = null;
        if (pTile.canHaveModule(eModule))
        {
            p_Tile = pTile;
        }
        if (p_Tile == null)
        {
            int iBestValue = 0;
            foreach (OffworldInterfaces.ITileServer p_AdjacentTile in tileServerAdjacentAll(pTile))
            {
                if (p_AdjacentTile.getArea() == pTile.getArea() && !p_AdjacentTile.isClaimed() && p_AdjacentTile.canHaveModule(eModule))
                {
                    int iValue = random().Next(100) + 1;
                    foreach (OffworldInterfaces.InfoResource pResource in infos().resources())
                    {
                        if (p_AdjacentTile.getResourceLevel(pResource.meType) == 0)
                        {
                            iValue += 100;
                        }
                    }
                    if (iValue > iBestValue)
                    {
                        p_Tile = p_AdjacentTile;
                        iBestValue = iValue;
                    }
                }
            }
        }
        if (p_Tile != null)
        {
            createModule(eModule, p_Tile);
        }
    }
    private void doModules()
    {
        // Rules sets without a colony skip all module placement.
        if (infos().rulesSet(getRulesSet()).mbNoColony)
        {
            return;
        }
        OffworldInterfaces.ModuleType eStartModule = infos().Globals.START_MODULE;
        OffworldInterfaces.ITileServer p_StartTile = null;
        int iBestValue = 0;
        foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
        {
            // Start-module candidates must be usable, belong to an area of more than 10 tiles and
            // be able to host the start module. The score is a random 0..999, plus 200 per
            // neighbor in the same area, plus 100 per step to the nearest horizontal and vertical
            // edge, plus 10 per tile of the area. On a 40 by 30 map, tile (5, 8) gets (5 + 8) *
            // 100 = 1300 from the edges, so central tiles in large flat areas win.
            if (p_Tile.usable() && p_Tile.getArea() != -1 && p_Tile.canHaveModule(eStartModule) && getAreaTiles(p_Tile.getArea()) > 10)
            {
                int iValue = random().Next(1000);
                foreach (OffworldInterfaces.ITileServer p_AdjacentTile in tileServerAdjacentAll(p_Tile))
                {
                    if (p_AdjacentTile.getArea() == p_Tile.getArea())
                    {
                        iValue += 200;
                    }
                }
                iValue += Mathf.Abs(Mathf.Min(p_Tile.getX(), getMapWidth() - p_Tile.getX()) + Mathf.Min(p_Tile.getY(), getMapHeight() - p_Tile.getY())) * 100;
                iValue += getAreaTiles(p_Tile.getArea()) * 10;
                if (iValue > iBestValue)
                {
                    p_StartTile = p_Tile;
                    iBestValue = iValue;
                }
            }
        }
        if (p_StartTile != null)
        {
            setStartModuleTileID(p_StartTile.getID());
            createModule(eStartModule, p_StartTile);
            // Extra starting modules: 3 under the seven-days option, otherwise two per player, so
            // 4 players get 8. Their types are chosen by addModule.
            int iCount = 0;
            if (isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS))
            {
                iCount += 3;
            }
            else
            {
                iCount += (int)getNumPlayers() * 2; // extra modules at start
            }
            for (int iI = 0; iI < iCount; iI++)
            {
                addModule(OffworldInterfaces.ModuleType.NONE);
            }

            // A campaign event level can add specific module types on top of the generic extra
            // modules.
            if (isCampaign())
            {
                OffworldInterfaces.EventLevelType eEventLevel = AppMain.gApp.Campaign.getLevelEvent(getLevel());
                if (eEventLevel != OffworldInterfaces.EventLevelType.NONE)
                {
                    foreach (OffworldInterfaces.InfoModule i in infos().modules())
                    {
                        int iCount2 = infos().eventLevel(eEventLevel).maiStartingModules[i.miType];
                        for (int iJ = 0; iJ < iCount2; iJ++)
                        {
                            addModule(i.meType);
                        }
                    }
                }
            }
            // Seven-days games start with a population of 1 that grows through doPopulation; other
            // games start at the maximum the placed modules allow.
            if (isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS))
            {
                setPopulation(1);
            }
            else
            {
                setPopulation(getMaxPopulation());
            }
        }
    }
    public void addModule(OffworldInterfaces.ModuleType eModule)
    {
        // With NONE, a type is chosen among those canSpreadModule allows. The score is 1, plus 100
        // if the module adds population while max population is at or below labor, plus 50 if it
        // adds labor while labor is at or below max population, plus 0..99 at random. With max
        // population 10 and labor 12, a population module scores at least 101 and always beats a
        // labor-only module, which scores at most 100.
        if (eModule == OffworldInterfaces.ModuleType.NONE)
        {
            // Find module with lowest count
            int iValue = 0;
            for (OffworldInterfaces.ModuleType eLoopModule = 0; eLoopModule < infos().modulesNum(); eLoopModule++)
            {
                if (canSpreadModule(eLoopModule))
                {
                    int iLoopValue = 1;
                    if (infos().module(eLoopModule).miPopulation > 0 && getMaxPopulation() <= getLabor())
                    {
                        iLoopValue += 100;
                    }
                    if (infos().module(eLoopModule).miLabor > 0 && getLabor() <= getMaxPopulation())
                    {
                        iLoopValue += 50;
                    }
                    iLoopValue += random().Next(100);
                    if (iLoopValue > iValue)
                    {
                        eModule = eLoopModule;
                        iValue = iLoopValue;
                    }
                }
            }
        }
        // No type could spread, so nothing is added.
        if (eModule == OffworldInterfaces.ModuleType.NONE)
        {
            return;
        }
        OffworldInterfaces.ITileServer p_Tile = null;
        if (p_Tile == null)
        {
            int iBestValue = 0;
            // Prefers growing existing clusters. An existing module tile gets 100 per neighbor
            // that can host any module and is only considered with at least one. It then gets
            // +1000 if it already holds the requested type and +200 per neighbor of that type,
            // plus 0..999 at random. The chosen tile is a seed: randomModule places on it or on
            // one of its neighbors.
            foreach (OffworldInterfaces.ITileServer p_LoopTile in tileServerAll())
            {
                if (p_LoopTile.isModule())
                {
                    int iValue = 0;
                    for (OffworldInterfaces.DirectionType eLoopDirection = OffworldInterfaces.DirectionType.NW; eLoopDirection <= OffworldInterfaces.DirectionType.W; eLoopDirection++)
                    {
                        OffworldInterfaces.ITileServer p_AdjacentTile = tileServerAdjacent(p_LoopTile, eLoopDirection);
                        if (p_AdjacentTile != null && p_AdjacentTile.canHaveAnyModule())
                        {
                            iValue += 100;
                        }
                    }
                    if (iValue > 0)
                    {
                        if (p_LoopTile.getModule() == eModule)
                        {
                            iValue += 1000;
                        }
                        for (OffworldInterfaces.DirectionType eLoopDirection = OffworldInterfaces.DirectionType.NW; eLoopDirection <= OffworldInterfaces.DirectionType.W; eLoopDirection++)
                        {
                            OffworldInterfaces.ITileServer p_AdjacentTile = tileServerAdjacent(p_LoopTile, eLoopDirection);
                            if (p_AdjacentTile != null && p_AdjacentTile.getModule() == eModule)
                            {
                                iValue += 200;
                            }
                        }
                        iValue += random().Next(1000);
                        if (iValue > iBestValue)
                        {
                            p_Tile = p_LoopTile;
                            iBestValue = iValue;
                        }
                    }
                }
            }
        }
        // When no module tile has a free neighbor, the closest hosting tile to the start module
        // wins. int.MaxValue is divided by the step distance plus one, so distance 3 scores about
        // 536 million and distance 4 about 429 million; the 0..99 random part only separates tiles
        // at the same distance.
        if (p_Tile == null)
        {
            int iBestValue = 0;
            OffworldInterfaces.ITileClient p_StartTile = startModuleTileClient();
            foreach (OffworldInterfaces.ITileServer p_LoopTile in tileServerAll())
            {
                if (p_LoopTile.canHaveAnyModule())
                {
                    int iValue = int.MaxValue;
                    iValue /= Utils.stepDistanceTile(p_LoopTile, p_StartTile) + 1;
                    iValue += random().Next(100);
                    if (iValue > iBestValue)
                    {
                        p_Tile = p_LoopTile;
                        iBestValue = iValue;
                    }
                }
            }
        }
        // randomModule picks the final tile and may still place nothing if no candidate can host
        // the type.
        if (p_Tile != null)
        {
            randomModule(eModule, p_Tile);
        }
    }
    private void doStarts()
    {
        // Tile HQ values are refreshed first, since the automatic founding below picks sites as
        // the AI would.
        AI_calculateFoundValues();
        for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
        {
            // For humans under an auto-start rules set, the whole map is made visible so
            // AI_doFound can choose from every tile. The start tile is recorded, and resources and
            // geothermal are removed from the HQ tile and every footprint neighbor. Visibility is
            // then cut back: tiles more than 4 steps away are hidden, 3 to 4 steps away revealed,
            // and within 2 steps left visible.
            if (infos().rulesSet(getRulesSet()).mbAutoStart && playerServer(ePlayer).isHuman())
            {
                foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
                {
                    p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.VISIBLE, false);
                }
                OffworldInterfaces.IHQServer p_HQ = (OffworldInterfaces.IHQServer)playerServer(ePlayer).AI_doFound(true);
                if (p_HQ != null)
                {
                    OffworldInterfaces.ITileServer p_FoundTile = p_HQ.tileServer();
                    playerServer(ePlayer).setStartTileID(p_FoundTile.getID());
                    for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
                    {
                        p_FoundTile.setResourceLevel(eResource, OffworldInterfaces.ResourceLevelType.NONE);
                    }
                    p_FoundTile.setGeothermal(false);
                    for (OffworldInterfaces.DirectionType eDirection = OffworldInterfaces.DirectionType.NW; eDirection <= OffworldInterfaces.DirectionType.W; eDirection++)
                    {
                        if (infos().HQ(p_HQ.getOriginalType()).mabFootprint[(int)eDirection])
                        {
                            OffworldInterfaces.ITileServer p_AdjacentTile = tileServerAdjacent(p_FoundTile, eDirection);
                            if (p_AdjacentTile != null)
                            {
                                for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
                                {
                                    p_AdjacentTile.setResourceLevel(eResource, OffworldInterfaces.ResourceLevelType.NONE);
                                }
                                p_AdjacentTile.setGeothermal(false);
                            }
                        }
                    }
                    foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
                    {
                        if (Utils.stepDistanceTile(p_FoundTile, p_Tile) > 4)
                        {
                            p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.HIDDEN, false);
                        }
                        else if (Utils.stepDistanceTile(p_FoundTile, p_Tile) > 2)
                        {
                            p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.REVEALED, false);
                        }
                    }
                }
            }
            // Players still without a start tile (-1) use the start-module tile, or the tile at
            // the world origin when there is none. That tile and every tile within 5 steps are
            // raised to at least revealed, never lowered.
            if (playerServer(ePlayer).getStartTileID() == -1)
            {
                OffworldInterfaces.ITileServer p_StartTile = (OffworldInterfaces.ITileServer)startModuleTileClient();
                if (p_StartTile == null)
                {
                    p_StartTile = tileServer(TileClient.IDFromWorldPosition(Vector3.zero, this));
                }
                if (p_StartTile != null)
                {
                    playerServer(ePlayer).setStartTileID(p_StartTile.getID());
                    if (p_StartTile.getVisibility(ePlayer) < OffworldInterfaces.VisibilityType.REVEALED)
                    {
                        p_StartTile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.REVEALED, false);
                    }
                    int iScan = 5;
                    foreach (OffworldInterfaces.ITileServer p_Tile in tileServerRangeIterator(p_StartTile, iScan))
                    {
                        if (p_Tile.getVisibility(ePlayer) < OffworldInterfaces.VisibilityType.REVEALED)
                        {
                            p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.REVEALED, false);
                        }
                    }
                }
            }
            // Human players receive each resource's free budget from the rules set as deposits
            // near their start. Each pass picks a random usable, empty, non-geothermal tile within
            // 5 steps that has no resource at all and gives it a random level of at least 1. The
            // level's value is subtracted from the budget; passes continue until the budget is
            // used up or no tile qualifies. A budget of 3 might become levels 2 and 1, or 2 and 2
            // ending at -1.
            if (playerServer(ePlayer).isHuman())
            {
                OffworldInterfaces.ITileServer p_StartTile = (OffworldInterfaces.ITileServer)playerServer(ePlayer).startTile();
                if (p_StartTile != null)
                {
                    for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
                    {
                        int iFreeValue = infos().rulesSet(getRulesSet()).maiFreeResources[(int)eResource];
                        while (iFreeValue > 0)
                        {
                            OffworldInterfaces.ITileServer p_FreeTile = null;
                            int iBestValue = 0;
                            int iRange = 5;
                            foreach (OffworldInterfaces.ITileServer p_Tile in tileServerRangeIterator(p_StartTile, iRange))
                            {
                                if (p_Tile.usable() && p_Tile.isEmpty() && !p_Tile.isGeothermal())
                                {
                                    bool bFree = true;
                                    for (OffworldInterfaces.ResourceType eResource2 = 0; eResource2 < infos().resourcesNum(); eResource2++)
                                    {
                                        if (p_Tile.getResourceLevel(eResource2) > 0)
                                        {
                                            bFree = false;
                                            break;
                                        }
                                    }
                                    if (bFree)
                                    {
                                        int iValue = 1;
                                        iValue += random().Next(1000);
                                        if (iValue > iBestValue)
                                        {
                                            p_FreeTile = p_Tile;
                                            iBestValue = iValue;
                                        }
                                    }
                                }
                            }
                            if (p_FreeTile != null)
                            {
                                // Next(levels - 1) + 1 gives a level from 1 up to the highest,
                                // skipping level 0, so every free deposit is real.
                                OffworldInterfaces.ResourceLevelType eFreeLevel = (OffworldInterfaces.ResourceLevelType)(random().Next((int)infos().resourceLevelsNum() - 1) + 1);
                                p_FreeTile.setResourceLevel(eResource, eFreeLevel);
                                iFreeValue -= (int)eFreeLevel;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        // A rules-set reveal shows the whole map to humans only; the REVEAL_MAP option below shows
        // it to every player.
        if (infos().rulesSet(getRulesSet()).mbRevealMapHuman)
        {
            for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
            {
                if (playerServer(ePlayer).isHuman())
                {
                    foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
                    {
                        p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.VISIBLE, false);
                    }
                }
            }
        }
        if (isGameOption(OffworldInterfaces.GameOptionType.REVEAL_MAP))
        {
            for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
            {
                foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
                {
                    p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.VISIBLE, false);
                }
            }
        }
    }
    public bool isValidSabotage(OffworldInterfaces.SabotageType eSabotage)
    {
        // Hostile sabotages are excluded by the no-sabotage option, and multiplayer-only ones
        // unless every original player is human.
        if (isGameOption(OffworldInterfaces.GameOptionType.NO_SABOTAGE) && infos().sabotage(eSabotage).mbHostile)
        {
            return false;
        }
        if (infos().sabotage(eSabotage).mbMPOnly && !isOriginalMultiplayerAll())
        {
            return false;
        }
        return true;
    }
    private bool isValidBlackMarket(OffworldInterfaces.BlackMarketType eBlackMarket)
    {
        // A black-market item needs at least its minimum team count and, when it grants a
        // sabotage, that sabotage must be valid.
        if (getNumTeams() < infos().blackMarket(eBlackMarket).miMinTeams)
        {
            return false;
        }
        if (infos().blackMarket(eBlackMarket).meSabotage != OffworldInterfaces.SabotageType.NONE && !isValidSabotage(infos().blackMarket(eBlackMarket).meSabotage))
        {
            return false;
        }
        return true;
    }
    private void doBlackMarkets()
    {
        // Campaign levels list their black-market items explicitly; no random draw happens.
        if (isCampaign())
        {
            foreach (OffworldInterfaces.InfoBlackMarket pInfoBlackMarket in infos().blackMarkets())
            {
                if (AppMain.gApp.Campaign.isLevelBlackMarket(getLevel(), pInfoBlackMarket.meType))
                {
                    makeBlackMarketAvailable(pInfoBlackMarket.meType);
                }
            }
        }
        else
        {
            // The slot count is halved under no-sabotage with integer division, so 5 slots become
            // 2.
            int iLoop = infos().Globals.BLACK_MARKET_SLOTS;
            int iBlackMarketCount = 0;
            if (isGameOption(OffworldInterfaces.GameOptionType.NO_SABOTAGE))
            {
                iLoop /= 2;
            }
            // First pass: one item per class, taking the valid, not yet available item with the
            // highest Next(appearance probability) roll. A roll must be above 0 to be chosen, so
            // an item whose probability is 1 or less is never picked by a roll. A class that
            // yields nothing stops this pass for all remaining classes.
            foreach (OffworldInterfaces.InfoBlackMarketClass pInfo in infos().blackMarketClasses())
            {
                OffworldInterfaces.BlackMarketType eBestBlackMarket = OffworldInterfaces.BlackMarketType.NONE;
                int iBestValue = 0;
                foreach (OffworldInterfaces.InfoBlackMarket pInfoBlackMarket in infos().blackMarkets())
                {
                    if (pInfoBlackMarket.meClass == pInfo.meType && isValidBlackMarket(pInfoBlackMarket.meType) && !isBlackMarketAvailable(pInfoBlackMarket.meType))
                    {
                        int iValue = random().Next(pInfoBlackMarket.miAppearanceProb);
                        if (iValue > iBestValue)
                        {
                            eBestBlackMarket = pInfoBlackMarket.meType;
                            iBestValue = iValue;
                        }
                    }
                }
                if (eBestBlackMarket != OffworldInterfaces.BlackMarketType.NONE)
                {
                    makeBlackMarketAvailable(eBestBlackMarket);
                    iBlackMarketCount += 1;
                }
                else
                {
                    break;
                }
            }
            // Fills the remaining slots from any class with the same rule; the per-class picks
            // count toward the slots, so 8 slots and 5 class picks leave 3 to draw. It stops early
            // once no candidate wins a roll.
            while (iBlackMarketCount < iLoop)
            {
                OffworldInterfaces.BlackMarketType eBestBlackMarket = OffworldInterfaces.BlackMarketType.NONE;
                int iBestValue = 0;
                foreach (OffworldInterfaces.InfoBlackMarket pInfoBlackMarket in infos().blackMarkets())
                {
                    if (isValidBlackMarket(pInfoBlackMarket.meType) && !isBlackMarketAvailable(pInfoBlackMarket.meType))
                    {
                        int iValue = random().Next(pInfoBlackMarket.miAppearanceProb);
                        if (iValue > iBestValue)
                        {
                            eBestBlackMarket = pInfoBlackMarket.meType;
                            iBestValue = iValue;
                        }
                    }
                }
                if (eBestBlackMarket != OffworldInterfaces.BlackMarketType.NONE)
                {
                    makeBlackMarketAvailable(eBestBlackMarket);
                    iBlackMarketCount += 1;
                }
                else
                {
                    break;
                }
            }
            // Games with only human original players get one extra multiplayer-only sabotage item,
            // which is not counted against the slots.
            if (isOriginalMultiplayerAll())
            {
                OffworldInterfaces.BlackMarketType eBestBlackMarket = OffworldInterfaces.BlackMarketType.NONE;
                int iBestValue = 0;
                foreach (OffworldInterfaces.InfoBlackMarket pInfoBlackMarket in infos().blackMarkets())
                {
                    if (pInfoBlackMarket.meSabotage != OffworldInterfaces.SabotageType.NONE && infos().sabotage(pInfoBlackMarket.meSabotage).mbMPOnly && isValidBlackMarket(pInfoBlackMarket.meType) && !isBlackMarketAvailable(pInfoBlackMarket.meType))
                    {
                        int iValue = random().Next(pInfoBlackMarket.miAppearanceProb);
                        if (iValue > iBestValue)
                        {
                            eBestBlackMarket = pInfoBlackMarket.meType;
                            iBestValue = iValue;
                        }
                    }
                }
                if (eBestBlackMarket != OffworldInterfaces.BlackMarketType.NONE)
                {
                    makeBlackMarketAvailable(eBestBlackMarket);
                }
            }
            // Counts the available items whose sabotage triggers defense, then enables every valid
            // item whose defense threshold is between 1 and that count. With 2 triggering items,
            // items requiring 1 or 2 are added; this last step adds items beyond the slot count.
            int iDefenseCached = 0;
            foreach (OffworldInterfaces.InfoBlackMarket pInfoBlackMarket in infos().blackMarkets())
            {
                if (isBlackMarketAvailable(pInfoBlackMarket.meType))
                {
                    OffworldInterfaces.SabotageType eSabotage = pInfoBlackMarket.meSabotage;
                    if (eSabotage != OffworldInterfaces.SabotageType.NONE && infos().sabotage(eSabotage).mbTriggersDefense)
                    {
                        iDefenseCached += 1;
                    }
                }
            }
            foreach (OffworldInterfaces.InfoBlackMarket pInfoBlackMarket in infos().blackMarkets())
            {
                if (isValidBlackMarket(pInfoBlackMarket.meType) && !isBlackMarketAvailable(pInfoBlackMarket.meType) && pInfoBlackMarket.miTriggersDefense > 0 && pInfoBlackMarket.miTriggersDefense <= iDefenseCached)
                {
                    makeBlackMarketAvailable(pInfoBlackMarket.meType);
                }
            }
        }
    }
    private int getCurrentTime()
    {
        // Uses Unity's unscaled time, so a changed time scale does not speed up or slow down the
        // simulation clock; the tick offset is added on top.
        return (int)(Time.unscaledTime * GameClient.TimeToTicks) + miTickOffset;
    }
    public void testUpdate()
    {
        // No steps run while paused or after game over, but dirty state is still written on every
        // call.
        if (!isPaused() && !isGameOver())
        {
            int iCurrentTime = getCurrentTime();
            // More than one second of ticks behind: one step runs and the clock jumps to now, so
            // the missed time is dropped. Otherwise steps of 50 ticks run until caught up: with
            // last = 1000 and now = 1120, steps move last to 1050 and 1100, then stop because 1120
            // is not above 1150.
            if (iCurrentTime > getLastUpdateTick() + GameClient.TimeToTicks)
            {
                doUpdate();
                setLastUpdateTick(iCurrentTime);
            }
            else
            {
                while (iCurrentTime > getLastUpdateTick() + 50)
                {
                    doUpdate();
                    changeLastUpdateTick(50);
                }
            }
        }
        MNetwork.writeDirtyGame(this);
    }
    public void doUpdate()
    {
        // Every call counts as a system update, even while a delay is being consumed.
        incrementSystemUpdateCount();
        // During a delay the update only counts down the delay; no auction, AI, turn or win and
        // loss checks run.
        if (isDelay())
        {
            changeDelayTime(-1);
            return;
        }
        // During an auction, every 20th system update advances the auction and lets one randomly
        // chosen player's AI react to it. The rest of the simulation is frozen while the auction
        // runs.
        if (isAuction() && getSystemUpdateCount() % 20 == 0)
        {
            doAuction();
            playerServer((OffworldInterfaces.PlayerType)random().Next((int)getNumPlayers())).AI_doAuction();
        }
        if (!isAuction())
        {
            // Every miSkipUpdates system updates is a game update: players not yet updated this
            // cycle run their AI, all flags reset, and the game-level steps follow.
            if (getSystemUpdateCount() % infos().gameSpeed(getGameSpeed()).miSkipUpdates == 0)
            {
                foreach (PlayerServer pPlayer in getPlayerServerAll())
                {
                    if (!pPlayer.AI_isUpdated())
                    {
                        pPlayer.AI_doUpdate();
                    }
                    pPlayer.AI_setUpdated(false);
                }
                incrementGameUpdateCount();
                updateConnectedToHQ();
                updateStocks();
                doModuleReveal();
                doFoundMoney();

                for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                {
                    playerServer(ePlayer).doScan();
                }
                // While the total of HQ levels is zero, no turn passes and the clock, population,
                // tiles, events and player turns stay still.
                if (getHQLevels() > 0)
                {
                    incrementTurnCount();
                    incrementMinutes(infos().Globals.MINUTES_PER_TURN);
                    doPopulation();
                    doEntertainmentSupply();
                    foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
                    {
                        p_Tile.doTurn();
                    }
                    doEventStates();
                    doResourceChanges();
                    // The market runs every 15 turns. A random event is considered every 21 turns
                    // with a 1 in 6 chance on the event stream, but only after day 1 with 3 or
                    // more players, or after day 0 otherwise.
                    if (getTurnCount() % 15 == 0)
                    {
                        marketServer().doTurn();
                    }
                    if (getDays() > (((int)getNumPlayers() > 2) ? 1 : 0) && getTurnCount() % 21 == 0 && randomEvent().Next(6) == 0)
                    {
                        doEventGame();
                    }
                    // Three separate loops make every player finish their turn, then every player
                    // settle negative stockpiles, and only then positive ones, so no phase sees
                    // another player halfway through an earlier phase.
                    for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                    {
                        playerServer(ePlayer).doTurn();
                    }
                    for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                    {
                        playerServer(ePlayer).doTurnStockpileNegative();
                    }
                    for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                    {
                        playerServer(ePlayer).doTurnStockpilePositive();
                    }
                }
            }
            else if (getSystemUpdateCount() % (infos().gameSpeed(getGameSpeed()).miSkipUpdates / (int)getNumPlayers()) == 0)
            {
                foreach (PlayerServer pPlayer in getPlayerServerAll())
                {
                    if (!pPlayer.AI_isUpdated())
                    {
                        pPlayer.AI_doUpdate();
                        pPlayer.AI_setUpdated(true);
                        break;
                    }
                }
            }
        }
        // Win and loss checks run on every update that is not consumed by a delay, including
        // during auctions.
        testWinner();
        testLosers();
    }
    private void updateStocks()
    {
        for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
        {
            playerServer(ePlayer).updateBaseSharePrice(false);
        }
    }
    private void doModuleReveal()
    {
        // Reveal by spreading modules only happens without a revealed map and stops once every
        // player has an HQ.
        if (isGameOption(OffworldInterfaces.GameOptionType.REVEAL_MAP))
        {
            return;
        }
        if (getNumHQs() == (int)getNumPlayers())
        {
            return;
        }
        if (getModuleRevealTime() > 0)
        {
            changeModuleRevealTime(-1);
        }
        else
        {
            // When the countdown reaches zero it restarts, and every tile next to an already
            // revealed module tile is collected. The list is built completely before any change,
            // so tiles revealed now do not spread again in the same step.
            setModuleRevealTime(infos().Globals.MODULE_REVEAL_TIME);
            List<OffworldInterfaces.ITileServer> p_RevealList = new List<OffworldInterfaces.ITileServer>();
            for (int iI = 0; iI < mapClient().numTiles(); iI++)
            {
                OffworldInterfaces.ITileServer p_Tile = tileServer(iI);
                if (p_Tile.isModuleRevealed())
                {
                    foreach (OffworldInterfaces.ITileServer p_AdjacentTile in tileServerAdjacentAll(p_Tile))
                    {
                        if (!p_AdjacentTile.isModuleRevealed())
                        {
                            p_RevealList.Add(p_AdjacentTile);
                        }
                    }
                }
            }
            foreach (OffworldInterfaces.ITileServer p_Tile in p_RevealList)
            {
                for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                {
                    // Collected tiles become visible to every player and module-revealed; the
                    // tiles within the inner scan range around them are raised to at least
                    // revealed.
                    p_Tile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.VISIBLE, true);
                    p_Tile.makeModuleRevealed();
                }
                int iScan = innerScanRange();
                foreach (OffworldInterfaces.ITileServer p_RevealTile in tileServerRangeIterator(p_Tile, iScan))
                {
                    for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                    {
                        if (p_RevealTile.getVisibility(ePlayer) < OffworldInterfaces.VisibilityType.REVEALED)
                        {
                            p_RevealTile.setVisibility(ePlayer, OffworldInterfaces.VisibilityType.REVEALED, true);
                        }
                    }
                }
            }
        }
    }
    private void doFoundMoney()
    {
        // Found money only moves with a revealed map and stops once every player has an HQ.
        if (!isGameOption(OffworldInterfaces.GameOptionType.REVEAL_MAP))
        {
            return;
        }
        if (getNumHQs() == (int)getNumPlayers())
        {
            return;
        }
        if (getFoundMoney() < 0)
        {
            // While negative, found money rises by 6000 minus 100 per update so far plus one,
            // rounded down to a thousand and never below 1000; majority buyout ignores the first 8
            // updates. With a count of 14: 6000 - 1500 = 4500, giving 4000. With a count of 60 the
            // step bottoms out at 1000. When the remaining amount is no more than one step, it is
            // set to 0.
            int iChange = 6000;
            int iFoundCount = getFoundCount();
            if (isGameOption(OffworldInterfaces.GameOptionType.MAJORITY_BUYOUT))
            {
                iFoundCount = Mathf.Max(0, iFoundCount - (8));
            }
            iChange -= (iFoundCount + 1) * 100;
            iChange = Mathf.Max(1000, iChange - iChange % 1000);
            if (getFoundMoney() < -iChange)
            {
                changeFoundMoney(iChange);
            }
            else
            {
                setFoundMoney(0);
            }
        }
        else if (getNumHQs() < (int)getNumPlayers() - 1)
        {
            // At zero or above, found money grows by 100 per update while at least two players
            // still lack an HQ.
            changeFoundMoney(100);
        }
        // Counts every update that passes the guards above, which slows later negative steps.
        incrementFoundCount();
    }
    private void doPopulation()
    {
        // Population only changes here under seven days. A positive growth rate adds its full
        // value to the growth progress while population is below both max population and labor. A
        // negative rate removes just 1 per turn and only while population is above 1.
        // setGrowthProgress turns each 1000 into a population change.
        if (isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS))
        {
            int iChange = getGrowthRate();
            if (iChange > 0)
            {
                if (getPopulation() < getMaxPopulation() && getPopulation() < getLabor())
                {
                    changeGrowthProgress(iChange);
                }
            }
            else if (iChange < 0)
            {
                if (getPopulation() > 1)
                {
                    changeGrowthProgress(-1);
                }
            }
        }
    }
    private void doEntertainmentSupply()
    {
        // Supply is rebuilt from scratch each turn as the sum of the entertainment values of all
        // buildings that are not stopped.
        setEntertainmentSupply(0);
        foreach (KeyValuePair<int, OffworldInterfaces.IBuildingClient> pair in getBuildingDictionary())
        {
            OffworldInterfaces.IBuildingServer p_Building = (OffworldInterfaces.IBuildingServer)pair.Value;
            if (!p_Building.isStopped())
            {
                changeEntertainmentSupply(infos().building(p_Building.getType()).miEntertainment);
            }
        }
    }
    public void updateConnectedToHQ()
    {
        foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
        {
            p_Tile.updateConnectedToHQ();
        }
    }
    private void testWinner()
    {
        // A winner is set only once; makeWinningTeam ignores calls after the first.
        OffworldInterfaces.PlayerType eWinner = conditionManagerServer().GetWinner();
        if (eWinner != OffworldInterfaces.PlayerType.NONE)
        {
            makeWinningTeam(playerServer(eWinner).getTeam());
        }
    }
    private void testLosers()
    {
        // Losers are killed first; the game ends when no player is left alive, even without a
        // winner.
        List<OffworldInterfaces.PlayerType> aeLoser = conditionManagerServer().GetLosers();
        foreach (OffworldInterfaces.PlayerType ePlayer in aeLoser)
        {
            playerServer(ePlayer).makeDead();
        }

        if (countPlayersAlive() == 0)
        {
            makeGameOver();
        }
    }
    public void triggerEventGame(OffworldInterfaces.EventGameType eEventGame, int iPercent)
    {
        // Alive players gain the event's claims.
        for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
        {
            if (playerServer(ePlayer).isAlive())
            {
                playerServer(ePlayer).changeClaims(infos().eventGame(eEventGame).miClaims);
            }
        }
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
        {
            // Each resource change is scaled to the match with integer steps: change * (HQ levels
            // + 40) / 5 * players / (players + 2) * percent / 100. With change 10, 10 HQ levels, 4
            // players and 100%: 10 * 50 / 5 = 100, * 4 / 6 = 66, * 100 / 100 = 66. The change is
            // queued with the event's time and delay for doResourceChanges.
            int iChange = infos().eventGame(eEventGame).maiResourceChange[(int)eResource];
            if (iChange != 0)
            {
                iChange *= getHQLevels() + 40;
                iChange /= 5;
                iChange *= (int)getNumPlayers();
                iChange /= (int)getNumPlayers() + 2;
                iChange *= Mathf.Max(0, iPercent);
                iChange /= 100;
                int iTime = infos().eventGame(eEventGame).maiResourceTime[(int)eResource];
                addResourceChange(new OffworldInterfaces.ResourceChange(eResource, iChange, iTime, iTime, infos().eventGame(eEventGame).maiResourceDelay[(int)eResource]));
            }
        }
        // An event with a state replaces the current event state and adds to, rather than resets,
        // the delay and duration counters.
        OffworldInterfaces.EventStateType eEventState = infos().eventGame(eEventGame).meEventState;
        if (eEventState != OffworldInterfaces.EventStateType.NONE)
        {
            setEventState(eEventState);
            changeEventStateDelay(infos().eventGame(eEventGame).miEventStateDelay);
            changeEventStateTime(infos().eventGame(eEventGame).miEventStateTime);
        }
        for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
        {
            // Players with an HQ that lacks early announcement get the message later by the
            // event's message delay, while players without an HQ get it on the current turn; it is
            // never scheduled before the current turn.
            int iTurn = getTurnCount();
            if (playerServer(ePlayer).getHQ() != OffworldInterfaces.HQType.NONE && !infos().HQ(playerServer(ePlayer).getHQ()).mbEarlyEventAnnounce)
            {
                iTurn += infos().eventGame(eEventGame).miMessageDelay;
            }
            iTurn = Mathf.Max(iTurn, getTurnCount());
            playerServer(ePlayer).addMessage(TextHelpers.TEXT(infos().eventGame(eEventGame).meMessage), infos().eventGame(eEventGame).meAudio, iTurn, null);
        }
    }
    private void doEventGame()
    {
        if (isGameOption(OffworldInterfaces.GameOptionType.NO_RANDOM_EVENTS))
        {
            return;
        }
        // Rolls the weighted die with the event stream. The same event never fires twice in a row,
        // and an event that sets a state is skipped while another state is active.
        OffworldInterfaces.EventGameType eEventGame = getEventGameRoll(randomEvent().Next(getEventGameSize()));
        if (eEventGame != getLastEventGame())
        {
            if (infos().eventGame(eEventGame).meEventState == OffworldInterfaces.EventStateType.NONE || getEventState() == OffworldInterfaces.EventStateType.NONE)
            {
                triggerEventGame(eEventGame, 100);
                setLastEventGame(eEventGame);
            }
        }
    }
    private static int auctionBestTileValue(OffworldInterfaces.ITileServer pTile, int iData, object pData)
    {
        // Scores tiles for an auction of an existing tile; 0 excludes a tile from findBestTile. A
        // tile must be unclaimed, usable, empty and free of pending claim missions. The score is 1
        // plus the rates of all its resource levels, plus 250 for geothermal when every alive
        // player's AI values the tile, plus 0..99 at random.
        if (pTile.isClaimed())
        {
            return 0;
        }
        if (!pTile.usable())
        {
            return 0;
        }
        if (!pTile.isEmpty())
        {
            return 0;
        }
        OffworldInterfaces.IGameServer p_Game = (OffworldInterfaces.IGameServer)pData;
        if (pTile.getTotalUnitMissionCount(OffworldInterfaces.MissionType.CLAIM) + pTile.getTotalUnitMissionCount(OffworldInterfaces.MissionType.CLAIM_CONSTRUCT) > 0)
        {
            return 0;
        }
        int iValue = 1;
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < p_Game.infos().resourcesNum(); eResource++)
        {
            iValue += p_Game.infos().resourceLevel(pTile.getResourceLevel(eResource)).miRate;
        }
        if (pTile.isGeothermal())
        {
            bool bValid = true;
            foreach (OffworldInterfaces.IPlayerServer p_Player in p_Game.getPlayerServerAliveAll())
            {
                if (p_Player.AI_tileValue(pTile) == 0)
                {
                    bValid = false;
                    break;
                }
            }
            if (bValid)
            {
                iValue += 250;
            }
        }
        iValue += p_Game.random().Next(100);
        return iValue;
    }
    private static int auctionCreateTileValue(OffworldInterfaces.ITileServer pTile, int iData, object pData)
    {
        // Scores tiles that will receive a new resource deposit: the same exclusions plus
        // geothermal tiles, then a random 0..9999, so any qualifying tile can win.
        if (pTile.isClaimed())
        {
            return 0;
        }
        if (!pTile.usable())
        {
            return 0;
        }
        if (!pTile.isEmpty())
        {
            return 0;
        }
        OffworldInterfaces.IGameServer p_Game = (OffworldInterfaces.IGameServer)pData;
        if (pTile.getTotalUnitMissionCount(OffworldInterfaces.MissionType.CLAIM) + pTile.getTotalUnitMissionCount(OffworldInterfaces.MissionType.CLAIM_CONSTRUCT) > 0)
        {
            return 0;
        }
        if (pTile.isGeothermal())
        {
            return 0;
        }
        return p_Game.random().Next(10000);
    }
    public void startAuction(OffworldInterfaces.AuctionType eAuction, int iData)
    {
        // Only one auction runs at a time; a request during an auction is ignored, including an
        // explicit type.
        if (isAuction())
        {
            return;
        }
        // An explicit auction type is used as given with its data and skips every check below.
        if (eAuction != OffworldInterfaces.AuctionType.NONE)
        {
            setAuction(eAuction);
            setAuctionData(iData);
        }
        else
        {
            // A random auction is skipped on day 0 before every player has an HQ, when no shares
            // are left, on the last day, and with a 1 in 5 chance.
            if (getDays() == 0 && getNumHQs() < (int)getNumPlayers())
            {
                return;
            }
            if (countSharesAvailable() == 0)
            {
                return;
            }
            if (isLastDay())
            {
                return;
            }
            if (randomAuction().Next(5) == 0)
            {
                return;
            }
            if (isLastDay())
            {
                return;
            }
            // Early campaign seven-days games only auction patents (1 in 3) or claims.
            if (isCampaign() && isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS) && getDays() < 3)
            {
                eAuction = randomAuction().Next(3) == 0 ? OffworldInterfaces.AuctionType.PATENT : OffworldInterfaces.AuctionType.CLAIM;
            }
            else
            {
                // Otherwise a type is drawn uniformly. Patents need at least two HQ levels per
                // player, sabotage at least one per player, and perks may be auctioned only once
                // per game; a type that fails its check falls back to a claim auction.
                eAuction = (OffworldInterfaces.AuctionType)randomAuction().Next((int)OffworldInterfaces.AuctionType.NUM_TYPES);
                if (eAuction == OffworldInterfaces.AuctionType.PATENT)
                {

                    if (getHQLevels() < (int)getNumPlayers() * 2)
                    {
                        eAuction = OffworldInterfaces.AuctionType.CLAIM;
                    }
                }
                else if (eAuction == OffworldInterfaces.AuctionType.SABOTAGE)
                {
                    if (getHQLevels() < (int)getNumPlayers())
                    {
                        eAuction = OffworldInterfaces.AuctionType.CLAIM;
                    }
                }
                else if (eAuction == OffworldInterfaces.AuctionType.PERK)
                {
                    if (isPerkAuctioned())
                    {
                        eAuction = OffworldInterfaces.AuctionType.CLAIM;
                    }
                }
            }
            // Each case may find no candidate and leave no auction set, in which case the method
            // returns below without announcing anything.
            switch (eAuction)
            {
                case OffworldInterfaces.AuctionType.PATENT:
                    OffworldInterfaces.PatentType ePatent = OffworldInterfaces.PatentType.NONE;
                    int iPatentValue = 0;
                    // A patent qualifies when nobody owns it and no alive player has started it.
                    // An entertainment patent also needs an alive player who can ever construct an
                    // entertainment building, and an adjacent-HQ sabotage patent is excluded under
                    // no-sabotage. A random roll of 1..1000 picks among the rest.
                    for (OffworldInterfaces.PatentType eLoopPatent = 0; eLoopPatent < infos().patentsNum(); eLoopPatent++)
                    {
                        if (!isPatented(eLoopPatent))
                        {
                            bool bValid = true;
                            if (bValid)
                            {
                                for (OffworldInterfaces.PlayerType eLoopPlayer = 0; eLoopPlayer < getNumPlayers(); eLoopPlayer++)
                                {
                                    if (playerServer(eLoopPlayer).isAlive() && playerServer(eLoopPlayer).isPatentStarted(eLoopPatent))
                                    {
                                        bValid = false;
                                        break;
                                    }
                                }
                            }
                            if (bValid && infos().patent(eLoopPatent).miEntertainmentModifier > 0)
                            {
                                bool bEntertainment = false;
                                foreach (OffworldInterfaces.InfoBuilding pInfoBuilding in infos().buildings())
                                {
                                    if (pInfoBuilding.miEntertainment > 0)
                                    {
                                        for (OffworldInterfaces.PlayerType eLoopPlayer = 0; eLoopPlayer < getNumPlayers(); eLoopPlayer++)
                                        {
                                            if (playerServer(eLoopPlayer).isAlive() && playerServer(eLoopPlayer).canEverConstruct(pInfoBuilding.meType))
                                            {
                                                bEntertainment = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (bEntertainment)
                                    {
                                        break;
                                    }
                                }
                                if (!bEntertainment)
                                {
                                    bValid = false;
                                }
                            }
                            if (bValid && infos().patent(eLoopPatent).miAdjacentHQSabotageModifier != 0 && isGameOption(OffworldInterfaces.GameOptionType.NO_SABOTAGE))
                            {
                                bValid = false;
                            }
                            if (bValid)
                            {
                                int iPatentLoopValue = 1;
                                iPatentLoopValue += random().Next(1000);
                                if (iPatentLoopValue > iPatentValue)
                                {
                                    ePatent = eLoopPatent;
                                    iPatentValue = iPatentLoopValue;
                                }
                            }
                        }
                    }
                    if (ePatent != OffworldInterfaces.PatentType.NONE)
                    {
                        setAuction(OffworldInterfaces.AuctionType.PATENT);
                        setAuctionData((int)ePatent);
                    }
                    break;
                case OffworldInterfaces.AuctionType.SABOTAGE:
                    OffworldInterfaces.SabotageType eSabotage = OffworldInterfaces.SabotageType.NONE;
                    int iSabotageValue = 0;
                    // Only auctionable, valid black-market items that are not already on offer
                    // qualify; the auction data is the item's sabotage type, not the black-market
                    // type.
                    for (OffworldInterfaces.BlackMarketType eLoopBlackMarket = 0; eLoopBlackMarket < infos().blackMarketsNum(); eLoopBlackMarket++)
                    {
                        if (infos().blackMarket(eLoopBlackMarket).mbAuction && isValidBlackMarket(eLoopBlackMarket) && !isBlackMarketAvailable(eLoopBlackMarket))
                        {
                            OffworldInterfaces.SabotageType eLoopSabotage = infos().blackMarket(eLoopBlackMarket).meSabotage;
                            if (eLoopSabotage != OffworldInterfaces.SabotageType.NONE)
                            {
                                int iSabotageLoopValue = 1;
                                iSabotageLoopValue += random().Next(1000);
                                if (iSabotageLoopValue > iSabotageValue)
                                {
                                    eSabotage = eLoopSabotage;
                                    iSabotageValue = iSabotageLoopValue;
                                }
                            }
                        }
                    }
                    if (eSabotage != OffworldInterfaces.SabotageType.NONE)
                    {
                        setAuction(OffworldInterfaces.AuctionType.SABOTAGE);
                        setAuctionData((int)eSabotage);
                    }
                    break;
                case OffworldInterfaces.AuctionType.TILE:
                    OffworldInterfaces.ResourceType eResource = OffworldInterfaces.ResourceType.NONE;
                    int iResourceValue = 0;
                    // When some auction-creatable resource has no available supply, the one with
                    // the highest wholesale price plus 0..99 is chosen and a deposit of it is
                    // placed on a random qualifying tile, which becomes the lot. Otherwise the
                    // best existing tile is auctioned.
                    for (OffworldInterfaces.ResourceType eLoopResource = 0; eLoopResource < infos().resourcesNum(); eLoopResource++)
                    {
                        if (infos().resource(eLoopResource).mbAuctionCreate && countAvailableResources(eLoopResource) == 0)
                        {
                            int iResourceLoopValue = marketServer().getWholePrice(eLoopResource);
                            iResourceLoopValue += random().Next(100);
                            if (iResourceLoopValue > iResourceValue)
                            {
                                eResource = eLoopResource;
                                iResourceValue = iResourceLoopValue;
                            }
                        }
                    }
                    if (eResource != OffworldInterfaces.ResourceType.NONE)
                    {
                        OffworldInterfaces.ITileServer p_Tile = findBestTile(auctionCreateTileValue, -1, this);
                        if (p_Tile != null)
                        {
                            p_Tile.setResourceLevel(eResource, infos().Globals.AUCTION_RESOURCELEVEL);
                            setAuction(OffworldInterfaces.AuctionType.TILE);
                            setAuctionData(p_Tile.getID());
                        }
                    }
                    else
                    {
                        OffworldInterfaces.ITileServer p_Tile = findBestTile(auctionBestTileValue, -1, this);
                        if (p_Tile != null)
                        {
                            setAuction(OffworldInterfaces.AuctionType.TILE);
                            setAuctionData(p_Tile.getID());
                        }
                    }
                    break;
                case OffworldInterfaces.AuctionType.CLAIM:
                    setAuction(OffworldInterfaces.AuctionType.CLAIM);
                    break;
                case OffworldInterfaces.AuctionType.PERK:
                    OffworldInterfaces.PerkType ePerk = OffworldInterfaces.PerkType.NONE;
                    int iPerkValue = 0;
                    // A perk qualifies only when it is auctionable and, for perks that raise a
                    // building class level, no building of that class is unavailable on this map.
                    foreach (OffworldInterfaces.InfoPerk pInfoPerk in infos().perks())
                    {
                        if (pInfoPerk.mbAuction)
                        {
                            bool bValid = true;
                            OffworldInterfaces.BuildingClassType eBuildingClassLevel = pInfoPerk.meBuildingClassLevel;
                            if (eBuildingClassLevel != OffworldInterfaces.BuildingClassType.NONE)
                            {
                                foreach (OffworldInterfaces.InfoBuilding pInfoBuilding in infos().buildings())
                                {
                                    if (pInfoBuilding.meClass == eBuildingClassLevel && isBuildingUnavailable(pInfoBuilding.meType))
                                    {
                                        bValid = false;
                                        break;
                                    }
                                }
                            }
                            if (bValid)
                            {
                                int iPerkLoopValue = random().Next(1000) + 1;
                                if (iPerkLoopValue > iPerkValue)
                                {
                                    ePerk = pInfoPerk.meType;
                                    iPerkValue = iPerkLoopValue;
                                }
                            }
                        }
                    }
                    if (ePerk != OffworldInterfaces.PerkType.NONE)
                    {
                        setAuction(OffworldInterfaces.AuctionType.PERK);
                        setAuctionData((int)ePerk);
                        makePerkAuctioned();
                    }
                    break;
            }
        }
        if (!isAuction())
        {
            return;
        }
        // A started auction gets the full time, raises the auction count and is announced to every
        // player and recorded as a start event.
        setAuctionTime(infos().Globals.AUCTION_TIME_LEFT);
        setAuctionStarted(true);
        incrementAuctionCount();
        string zText = string.Empty;
        switch (getAuction())
        {
            case OffworldInterfaces.AuctionType.PATENT:
                zText += TextHelpers.TEXT("TEXT_GAME_PATENT_AUCTION",
                    infos().patent((OffworldInterfaces.PatentType)getAuctionData()).meName.ToText()
                );
                break;
            case OffworldInterfaces.AuctionType.SABOTAGE:
                zText += TextHelpers.TEXT("TEXT_GAME_SABOTAGE_AUCTION",
                    infos().sabotage((OffworldInterfaces.SabotageType)getAuctionData()).meName.ToText()
                );
                break;
            case OffworldInterfaces.AuctionType.TILE:
                zText += TextHelpers.TEXT("TEXT_GAME_TILE_AUCTION");
                break;
            case OffworldInterfaces.AuctionType.CLAIM:
                zText += TextHelpers.TEXT("TEXT_GAME_CLAIM_AUCTION");
                break;
            case OffworldInterfaces.AuctionType.PERK:
                zText += TextHelpers.TEXT("TEXT_GAME_PERK_AUCTION",
                    infos().perk((OffworldInterfaces.PerkType)getAuctionData()).meName.ToText()
                );
                break;
        }
        addMessage(zText, OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), auctionTile());
        gameEventsServer().addAuctionEvent(getAuction(), OffworldInterfaces.AuctionState.START, OffworldInterfaces.PlayerType.NONE, getAuctionBid(), getAuctionData());
    }
    private void endAuction()
    {
        if (isAuction())
        {
            // A winner who has died gets nothing and the auction ends as if no one bid.
            if (getAuctionLeader() != OffworldInterfaces.PlayerType.NONE && playerServer(getAuctionLeader()).isAlive())
            {
                for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
                {
                    // The winner sees their winning bid. In sabotage auctions the others only
                    // learn the price, so the buyer of the sabotage stays unknown; for other types
                    // the others see the winner's name.
                    if (ePlayer == getAuctionLeader())
                    {
                        playerServer(ePlayer).addMessage(TextHelpers.TEXT("TEXT_GAME_YOU_WON_AUCTION",
                           getAuctionBid().ToText(NumberFormatOptions.SHOW_CURRENCY)
                        ), OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), auctionTile());
                    }
                    else if (getAuction() == OffworldInterfaces.AuctionType.SABOTAGE)
                    {
                        playerServer(ePlayer).addMessage(TextHelpers.TEXT("TEXT_GAME_UNKNOWN_WON_AUCTION", getAuctionBid().ToText(NumberFormatOptions.SHOW_CURRENCY)), OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), auctionTile());
                    }
                    else
                    {
                        playerServer(ePlayer).addMessage(TextHelpers.TEXT("TEXT_GAME_WON_AUCTION",
                            playerServer(getAuctionLeader()).getNameText(),
                            getAuctionBid().ToText(NumberFormatOptions.SHOW_CURRENCY)
                        ), OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), auctionTile());
                    }
                }
                switch (getAuction())
                {
                    case OffworldInterfaces.AuctionType.PATENT:
                        playerServer(getAuctionLeader()).makePatentAcquired((OffworldInterfaces.PatentType)getAuctionData(), true);
                        break;
                    case OffworldInterfaces.AuctionType.SABOTAGE:
                        playerServer(getAuctionLeader()).changeSabotageCount((OffworldInterfaces.SabotageType)getAuctionData(), infos().sabotage((OffworldInterfaces.SabotageType)getAuctionData()).miCount);
                        break;
                    case OffworldInterfaces.AuctionType.TILE:
                        // If the tile already had a real owner, that owner receives the winning
                        // bid; ownership then passes to the winner with a defense period, and an
                        // AI winner immediately tries to build on it.
                        if (auctionTile().isRealClaimed())
                        {
                            auctionTile().realOwnerServer().changeMoney(getAuctionBid());
                        }
                        auctionTile().setOwner(getAuctionLeader(), true);
                        auctionTile().setDefendTime(infos().Globals.AUCTION_DEFEND_TIME);
                        if (!playerServer(getAuctionLeader()).isHuman())
                        {
                            playerServer(getAuctionLeader()).AI_doConstructBestBuildingTile(5, 10, auctionTile(), false, false);
                        }
                        break;
                    case OffworldInterfaces.AuctionType.CLAIM:
                        playerServer(getAuctionLeader()).changeClaims(1);
                        break;
                    case OffworldInterfaces.AuctionType.PERK:
                        playerServer(getAuctionLeader()).changePerkCount((OffworldInterfaces.PerkType)getAuctionData(), 1);
                        OffworldInterfaces.BuildingClassType eBuildingClassLevel = infos().perk((OffworldInterfaces.PerkType)getAuctionData()).meBuildingClassLevel;
                        if (eBuildingClassLevel != OffworldInterfaces.BuildingClassType.NONE)
                        {
                            playerServer(getAuctionLeader()).changeBuildingClassLevel(eBuildingClassLevel, 1);
                        }
                        break;
                }
                // The bid is charged as debt: incrementHour treats a negative debt as owed, so
                // subtracting the bid moves the winner's debt further in that direction.
                playerServer(getAuctionLeader()).changeDebt(-getAuctionBid());
            }
            else
            {
                addMessage(TextHelpers.TEXT("TEXT_GAME_NO_ONE_BID_AUCTION"), OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), auctionTile());
            }
        }
        // The end event counts a leader who has died as a winner. All auction state is then reset
        // so isAuction is false and the next auction starts with no leader and a bid of 0.
        gameEventsServer().addAuctionEvent(getAuction(), (getAuctionLeader() != OffworldInterfaces.PlayerType.NONE) ? OffworldInterfaces.AuctionState.END_WINNER : OffworldInterfaces.AuctionState.END_NO_WINNER, getAuctionLeader(), getAuctionBid(), getAuctionData());
        setAuction(OffworldInterfaces.AuctionType.NONE);
        setAuctionLeader(OffworldInterfaces.PlayerType.NONE);
        setAuctionBid(0);
        setAuctionTime(0);
        setAuctionData(0);
    }
    private void doAuction()
    {
        // Called every 20th system update while an auction runs; the auction ends on the call
        // after its time reaches 0.
        if (getAuctionTime() > 0)
        {
            changeAuctionTime(-1);
        }
        else
        {
            endAuction();
        }
    }
    public void newBid(OffworldInterfaces.PlayerType eNewLeader, int iChange)
    {
        if (!isAuction())
        {
            return;
        }
        // Bids stop being accepted once the bid reaches 1,000,000.
        if (getAuctionBid() >= 1000000)
        {
            return;
        }
        changeAuctionBid(iChange);
        OffworldInterfaces.PlayerType eOldLeader = getAuctionLeader();
        // Any bid extends the remaining time to at least 4 steps, or to at least 6 when the lead
        // changes hands, so a late bid always leaves time to answer.
        if (eOldLeader == eNewLeader)
        {
            if (getAuctionTime() < 4)
            {
                setAuctionTime(4);
            }
        }
        else
        {
            if (getAuctionTime() < 6)
            {
                setAuctionTime(6);
            }
        }
        // When the lead changes, the previous leader is told they were outbid; on the first bid of
        // an auction the new leader is told they lead instead.
        if (eOldLeader != eNewLeader)
        {
            setAuctionLeader(eNewLeader);
            if (eOldLeader != OffworldInterfaces.PlayerType.NONE)
            {
                playerServer(eOldLeader).addMessage(TextHelpers.TEXT("TEXT_GAME_OUTBID"), OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), null);
            }
            else
            {
                playerServer(eNewLeader).addMessage(TextHelpers.TEXT("TEXT_GAME_LEADING_BIDDER"), OffworldInterfaces.AudioTypeT.NONE, getTurnCount(), null);
            }
        }
        gameEventsServer().addAuctionEvent(getAuction(), (eOldLeader == OffworldInterfaces.PlayerType.NONE) ? OffworldInterfaces.AuctionState.FIRST_BID : OffworldInterfaces.AuctionState.OUTBID, eNewLeader, getAuctionBid(), getAuctionData());
    }
    private OffworldInterfaces.ITileServer findBestTile(Func<OffworldInterfaces.ITileServer, int, object, int> valueFunc, int iData, object pData)
    {
        // Returns the tile with the highest strictly positive score, keeping the first on ties, or
        // null when no tile scores above 0.
        OffworldInterfaces.ITileServer p_BestTile = null;
        int iBestValue = 0;
        foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
        {
            int iValue = valueFunc(p_Tile, iData, pData);
            if (iValue > iBestValue)
            {
                p_BestTile = p_Tile;
                iBestValue = iValue;
            }
        }
        return p_BestTile;
    }
    public void addMessage(string zText, OffworldInterfaces.AudioTypeT eAudio, int iTurn, OffworldInterfaces.ITileServer pTile)
    {
        // Sends the same message to every player, alive or not.
        for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
        {
            playerServer(ePlayer).addMessage(zText, eAudio, iTurn, pTile);
        }
    }
    private void AI_calculateFoundValues()
    {
        // For each usable tile and HQ type, adds weight times level plus a nearby bonus for every
        // resource present. With at least two resources, each building valid for the HQ adds its
        // present mined resources' weight sum times their count when it mines at least two of
        // them. Example: levels 2 and 1, weights 5 and 3, no nearby bonus: 13 base; one building
        // mining both adds 13 * 2 = 26, for 39. Geothermal adds the HQ's bonus.
        foreach (OffworldInterfaces.ITileServer p_Tile in tileServerAll())
        {
            if (p_Tile.usable())
            {
                for (OffworldInterfaces.HQType eLoopHQ = 0; eLoopHQ < infos().HQsNum(); eLoopHQ++)
                {
                    int iResourceWeight = 0;
                    int iResourceTotal = 0;
                    for (OffworldInterfaces.ResourceType eLoopResource = 0; eLoopResource < infos().resourcesNum(); eLoopResource++)
                    {
                        OffworldInterfaces.ResourceLevelType eLoopLevel = p_Tile.getResourceLevel(eLoopResource);
                        if (eLoopLevel > 0)
                        {
                            iResourceWeight += infos().HQ(eLoopHQ).maiAIResourceWeight[(int)eLoopResource] * (int)eLoopLevel;
                            iResourceWeight += infos().HQ(eLoopHQ).maiAIResourceNearby[(int)eLoopResource];
                            iResourceTotal += 1;
                        }
                    }
                    if (iResourceTotal > 1)
                    {
                        foreach (OffworldInterfaces.InfoBuilding pInfoBuilding in infos().buildings())
                        {
                            int iOtherLoopWeight = 0;
                            int iOtherLoopTotal = 0;
                            if (pInfoBuilding.mbAllValid || infos().HQ(eLoopHQ).mabBuildingValid[pInfoBuilding.miType])
                            {
                                foreach (OffworldInterfaces.InfoResource pInfoResource in infos().resources())
                                {
                                    if (pInfoBuilding.maiResourceMining[pInfoResource.miType] > 0)
                                    {
                                        OffworldInterfaces.ResourceLevelType eLoopLevel = p_Tile.getResourceLevel(pInfoResource.meType);
                                        if (eLoopLevel > 0)
                                        {
                                            iOtherLoopWeight += infos().HQ(eLoopHQ).maiAIResourceWeight[pInfoResource.miType] * (int)eLoopLevel;
                                            iOtherLoopTotal += 1;
                                        }
                                    }
                                }
                            }
                            if (iOtherLoopTotal > 1)
                            {
                                iResourceWeight += iOtherLoopWeight * iOtherLoopTotal;
                            }
                        }
                    }
                    if (p_Tile.isGeothermal())
                    {
                        iResourceWeight += infos().HQ(eLoopHQ).miAIGeothermalWeight;
                    }
                    p_Tile.setHQValue(eLoopHQ, iResourceWeight);
                }
            }
        }
    }
    private void incrementSystemUpdateCount()
    {
        miSystemUpdateCount += 1;
        makeDirty(GameDirtyType.miSystemUpdateCount);
    }
    private void incrementGameUpdateCount()
    {
        miGameUpdateCount += 1;
        makeDirty(GameDirtyType.miGameUpdateCount);
    }
    private void incrementTurnCount()
    {
        miTurnCount += 1;
        makeDirty(GameDirtyType.miTurnCount);
    }
    public void changeDelayTime(int iChange)
    {
        if (iChange != 0)
        {
            // The delay never drops below zero.
            miDelayTime = Math.Max(0, getDelayTime() + iChange);
            makeDirty(GameDirtyType.miDelayTime);
        }
    }
    private void incrementMinutes(int iChange)
    {
        // When the minutes reach the current hour's length they reset to 0 and the hour advances;
        // any excess is dropped. With a 60-minute hour and steps of 10, 50 becomes 60, then 0 with
        // the next hour.
        if (iChange > 0)
        {
            miMinutes += iChange;
            if (getMinutes() >= infos().hour(getHour()).miMinutes)
            {
                miMinutes = 0;
                incrementHour();
            }
            makeDirty(GameDirtyType.miMinutes);
        }
    }
    private void incrementDays()
    {
        miDays += 1;
        makeDirty(GameDirtyType.miDays);
    }
    private void setStartModuleTileID(int iNewValue)
    {
        // This and the following setters only mark a field dirty when its value actually changes,
        // so unchanged values cause no network traffic.
        if (getStartModuleTileID() != iNewValue)
        {
            miStartModuleTileID = iNewValue;
            makeDirty(GameDirtyType.miStartModuleTileID);
        }
    }
    private void setPopulation(int iNewValue)
    {
        int iOldValue = getPopulation();
        if (iOldValue != iNewValue)
        {
            miPopulation = iNewValue;
            // Entertainment demand follows population by the same difference, so raising
            // population from 3 to 5 adds 2 demand.
            changeEntertainmentDemand(iNewValue - iOldValue);
            makeDirty(GameDirtyType.miPopulation);
        }
    }
    public void changePopulation(int iChange)
    {
        setPopulation(getPopulation() + iChange);
    }
    public void changeMaxPopulation(int iChange)
    {
        if (iChange != 0)
        {
            miMaxPopulation += iChange;
            makeDirty(GameDirtyType.miMaxPopulation);
        }

    }
    private void setGrowthProgress(int iNewValue)
    {
        if (getGrowthProgress() != iNewValue)
        {
            // Progress of 1000 or more adds one population and resets to 0, and -1000 or less
            // removes one; overshoot is lost, so 950 + 80 gives one population and progress 0, not
            // 30.
            if (iNewValue >= 1000)
            {
                changePopulation(1);
                iNewValue = 0;
            }
            else if (iNewValue <= -1000)
            {
                changePopulation(-1);
                iNewValue = 0;
            }
            miGrowthProgress = iNewValue;
            makeDirty(GameDirtyType.miGrowthProgress);
        }
    }
    public void changeGrowthProgress(int iChange)
    {
        setGrowthProgress(getGrowthProgress() + iChange);
    }
    public void changeLabor(int iChange)
    {
        if (iChange != 0)
        {
            miLabor += iChange;
            makeDirty(GameDirtyType.miLabor);
        }
    }
    public void changeHQLevels(int iChange)
    {
        if (iChange != 0)
        {
            miHQLevels += iChange;
            makeDirty(GameDirtyType.miHQLevels);
        }
    }
    public void changeEntertainmentDemand(int iChange)
    {
        if (iChange != 0)
        {
            miEntertainmentDemand += iChange;
            makeDirty(GameDirtyType.miEntertainmentDemand);
        }
    }
    private void setEntertainmentSupply(int iNewValue)
    {
        if (getEntertainmentSupply() != iNewValue)
        {
            miEntertainmentSupply = iNewValue;
            makeDirty(GameDirtyType.miEntertainmentSupply);
        }
    }
    public void changeEntertainmentSupply(int iChange)
    {
        setEntertainmentSupply(getEntertainmentSupply() + iChange);
    }
    private void incrementAuctionCount()
    {
        miAuctionCount += 1;
        makeDirty(GameDirtyType.miAuctionCount);
    }
    private void setAuctionBid(int iNewValue)
    {
        if (getAuctionBid() != iNewValue)
        {
            miAuctionBid = iNewValue;
            makeDirty(GameDirtyType.miAuctionBid);
        }
    }
    private void changeAuctionBid(int iChange)
    {
        setAuctionBid(getAuctionBid() + iChange);
    }
    private void setAuctionTime(int iNewValue)
    {
        if (getAuctionTime() != iNewValue)
        {
            miAuctionTime = iNewValue;
            makeDirty(GameDirtyType.miAuctionTime);
        }
    }
    private void changeAuctionTime(int iChange)
    {
        setAuctionTime(getAuctionTime() + iChange);
    }
    private OffworldInterfaces.ITileServer auctionTile()
    {
        return (OffworldInterfaces.ITileServer)auctionTileClient();
    }
    private void setAuctionData(int iNewValue)
    {
        if (getAuctionData() != iNewValue)
        {
            miAuctionData = iNewValue;
            makeDirty(GameDirtyType.miAuctionData);
        }
    }
    private void changeEventStateDelay(int iChange)
    {
        if (iChange != 0)
        {
            miEventStateDelay += iChange;
            makeDirty(GameDirtyType.miEventStateDelay);
        }
    }
    private void changeEventStateTime(int iChange)
    {
        if (iChange != 0)
        {
            miEventStateTime += iChange;
            makeDirty(GameDirtyType.miEventStateTime);
        }
    }
    public void changeSharesBought(int iChange)
    {
        if (iChange != 0)
        {
            miSharesBought += iChange;
            makeDirty(GameDirtyType.miSharesBought);
        }
    }
    public void setFoundMoney(int iNewValue)
    {
        if (getFoundMoney() != iNewValue)
        {
            miFoundMoney = iNewValue;
            makeDirty(GameDirtyType.miFoundMoney);
        }
    }
    private void changeFoundMoney(int iChange)
    {
        setFoundMoney(getFoundMoney() + iChange);
    }
    private void incrementFoundCount()
    {
        miFoundCount += 1;
        makeDirty(GameDirtyType.miFoundCount);
    }
    public void setMapLatitude(int iNewValue)
    {
        mapClient().setMapLatitude(iNewValue);
    }
    private void makeGameOver()
    {
        // Runs only once per game. Campaign games first record a level result for the campaign;
        // every game then records win or loss events.
        if (!isGameOver())
        {
            mbGameOver = true;
            if (isCampaign())
            {
                MCampaign campaign = AppMain.gApp.Campaign;

                // Pep-talk information
                List<OffworldInterfaces.CorporationType> corporationsControlled = new List<OffworldInterfaces.CorporationType>();
                List<int> playerColonyShares = new List<int>();
                List<int> playerProperties = new List<int>();
                List<int> playerCash = new List<int>();
                List<int> playerDebt = new List<int>();
                List<int> playerStrategicAssets = new List<int>();

                List<int> meteorStatus = new List<int>();
                List<int> offworldStatus = new List<int>();

                // clear any prisoners
                foreach (OffworldInterfaces.IPlayerServer pPlayer in getPlayerServerAll())
                {
                    // Orders are copied to a separate list first, so they are removed outside the
                    // enumeration of the player's own order collection.
                    foreach (OffworldInterfaces.InfoOrder pInfoOrder in infos().orders())
                    {
                        LinkedList<OffworldInterfaces.OrderInfo> orders = new LinkedList<OffworldInterfaces.OrderInfo>();
                        foreach (OffworldInterfaces.OrderInfo pOrderInfo in pPlayer.getOrderInfos(pInfoOrder.meType))
                        {
                            orders.AddLast(pOrderInfo);
                        }
                        foreach (OffworldInterfaces.OrderInfo pOrderInfo in orders)
                        {
                            pPlayer.removeOrderInfo(pOrderInfo, false);
                        }
                    }
                }

                // And convert any strategic assets into money.
                do
                {
                    // Sells up to 10 units of each resource per player per pass, repeating until a
                    // full pass trades nothing, so all stockpiles are turned into money before the
                    // results are gathered.
                    bool bConverted = false;
                    foreach (OffworldInterfaces.IPlayerServer p_Player in getPlayerServerAll())
                    {
                        foreach (OffworldInterfaces.InfoResource p_Resource in infos().resources())
                        {
                            if (p_Player.trade(p_Resource.meType, -Math.Min(10, p_Player.getWholeResourceStockpile(p_Resource.meType, false)), false) != 0)
                            {
                                bConverted = true;
                            }
                        }
                    }
                    if (!bConverted)
                    {
                        break;
                    }
                }
                while (true);

                // Gather pep-talk information.
                foreach (OffworldInterfaces.IPlayerServer p_Player in getPlayerServerAll())
                {
                    corporationsControlled.Add(p_Player.getCorporation());
                    playerColonyShares.Add(p_Player.getColonySharesOwned());
                    playerProperties.Add(p_Player.calculateHQValue());
                    playerCash.Add(p_Player.getMoney() + p_Player.calculateResourceCashValue(false));
                    playerDebt.Add(p_Player.getDebt());
                    playerStrategicAssets.Add(p_Player.calculateStructuresValue());
                }
                foreach (OffworldInterfaces.InfoResource p_Resource in infos().resources())
                {
                    meteorStatus.Add(marketServer().getWholePrice(p_Resource.meType));
                    offworldStatus.Add(marketServer().getWholeOffworldPrice(p_Resource.meType));
                }

                // The campaign winner is the first alive player on the winning team; the assertion
                // flags a campaign game ending without one.
                OffworldInterfaces.PlayerType eWinner = OffworldInterfaces.PlayerType.NONE;
                foreach (OffworldInterfaces.IPlayerServer p_Player in getPlayerServerAliveAll())
                {
                    if (p_Player.getTeam() == getWinningTeam())
                    {
                        eWinner = p_Player.getPlayer();
                        break;
                    }
                }
                OffworldInterfaces.MAssert.IsTrue(eWinner != OffworldInterfaces.PlayerType.NONE, "no one won the campaign game?");

                // Add level result
                campaign.addResult(new MCampaign.LevelResult(
                    getLevel(),
                    playerServer(eWinner).getCorporation(),
                    getPopulation(),
                    corporationsControlled,
                    playerColonyShares,
                    playerProperties,
                    playerCash,
                    playerDebt,
                    playerStrategicAssets,
                    meteorStatus,
                    offworldStatus));

                // Process end-of-campaign events.
                campaign.doTurn();
            }

            // Only alive players who did not concede get a win or loss event.
            foreach (OffworldInterfaces.IPlayerServer p_Player in getPlayerServerAliveAll())
            {
                if (!p_Player.isConcede())
                {
                    gameEventsServer().AddPlayerWinLose(p_Player.getPlayer(), p_Player.getTeam() == getWinningTeam());
                }
            }

            makeDirty(GameDirtyType.mbGameOver);
        }
    }
    private void makePerkAuctioned()
    {
        if (!isPerkAuctioned())
        {
            mbPerkAuctioned = true;
            makeDirty(GameDirtyType.mbPerkAuctioned);
        }
    }
    private void setAuctionStarted(bool bNewValue)
    {
        if (isAuctionStarted() != bNewValue)
        {
            mbAuctionStarted = bNewValue;
            makeDirty(GameDirtyType.mbAuctionStarted);
        }
    }
    public void makeWinningTeam(OffworldInterfaces.TeamType eNewValue)
    {
        // The winning team is stored before makeGameOver runs, so the campaign result can find the
        // winner; later calls do nothing.
        if (getWinningTeam() == OffworldInterfaces.TeamType.NONE)
        {
            meWinningTeam = eNewValue;
            makeGameOver();
            makeDirty(GameDirtyType.meWinningTeam);
        }
    }
    private void setCheating(OffworldInterfaces.PlayerType eCheatingPlayer)
    {
        // Setting a player only works while nobody is flagged; any change while someone is flagged
        // clears the flag instead. So toggling twice clears it, and a second player cannot take it
        // over.
        if (getCheatingPlayer() != eCheatingPlayer)
        {
            if (getCheatingPlayer() == OffworldInterfaces.PlayerType.NONE)
            {
                meCheatingPlayer = eCheatingPlayer;
            }
            else
            {
                meCheatingPlayer = OffworldInterfaces.PlayerType.NONE;
            }
            makeDirty(GameDirtyType.meCheatingPlayer);
        }
    }
    private void setAuction(OffworldInterfaces.AuctionType eNewValue)
    {
        if (getAuction() != eNewValue)
        {
            meAuction = eNewValue;
            makeDirty(GameDirtyType.meAuction);
        }
    }
    private void setAuctionLeader(OffworldInterfaces.PlayerType eNewValue)
    {
        if (getAuctionLeader() != eNewValue)
        {
            meAuctionLeader = eNewValue;
            makeDirty(GameDirtyType.meAuctionLeader);
        }
    }
    private void setLastEventGame(OffworldInterfaces.EventGameType eNewValue)
    {
        if (getLastEventGame() != eNewValue)
        {
            meLastEventGame = eNewValue;
            makeDirty(GameDirtyType.meLastEventGame);
        }
    }
    private void setEventState(OffworldInterfaces.EventStateType eNewValue)
    {
        if (getEventState() != eNewValue)
        {
            meEventState = eNewValue;
            makeDirty(GameDirtyType.meEventState);
        }
    }
    private void doEventStates()
    {
        // The delay counts down first and only then the duration; the state clears on the turn the
        // duration reaches 0. With delay 2 and time 3, the state lasts five turns and clears on
        // the fifth.
        if (getEventState() == OffworldInterfaces.EventStateType.NONE)
        {
            return;
        }
        if (getEventStateDelay() > 0)
        {
            changeEventStateDelay(-1);
        }
        else if (getEventStateTime() > 0)
        {
            changeEventStateTime(-1);
            if (getEventStateTime() == 0)
            {
                setEventState(OffworldInterfaces.EventStateType.NONE);
            }
        }
    }
    private void incrementHour()
    {
        // After the last hour of the day the clock wraps to hour 0 and the day advances.
        if (getHour() < infos().hoursNum() - 1)
        {
            meHour += 1;
        }
        else
        {
            meHour = 0;
            incrementDays();
        }
        // In a debt hour after day 0, each alive player with negative debt is charged interest of
        // debt * rate / 100: -10000 at 5% adds -500, giving -10500. A negative rate is treated as
        // 0.
        if (infos().hour(getHour()).mbDebt && getDays() > 0)
        {
            for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < getNumPlayers(); ePlayer++)
            {
                OffworldInterfaces.IPlayerServer p_Player = playerServer(ePlayer);
                if (p_Player.isAlive())
                {
                    int iChange = p_Player.getDebt();
                    if (iChange < 0)
                    {
                        int iInterest = iChange;
                        iInterest *= Mathf.Max(0, p_Player.getInterestRate());
                        iInterest /= 100;
                        p_Player.changeDebt(iInterest);
                        p_Player.addMessage(TextHelpers.TEXT("TEXT_GAME_ACCRUED_DEBT_INTEREST", p_Player.getInterestRate().ToText()),
                            infos().getType<OffworldInterfaces.AudioTypeT>("AUDIO_EVENT_INTEREST_ACCRUED"), getTurnCount(), null
                        );
                        Debug.Log("Day " + getDays() + " Debt: $" + p_Player.getDebt() + " [" + p_Player.getPlayer() + "]");

                        // Debt cut
                        for (OffworldInterfaces.PlayerType eOtherPlayer = 0; eOtherPlayer < getNumPlayers(); eOtherPlayer++)
                        {
                            OffworldInterfaces.IPlayerServer p_OtherPlayer = playerServer(eOtherPlayer);
                            if (p_OtherPlayer.isAlive() && p_OtherPlayer.getTeam() != p_Player.getTeam() && p_OtherPlayer.getDebtCut() > 0)
                            {
                                // Alive players of other teams with a debt cut receive that share
                                // of the interest as money: interest -500 with a 20% cut gives
                                // them 100.
                                int iOtherInterest = -(iInterest * p_OtherPlayer.getDebtCut() / 100);
                                p_OtherPlayer.changeMoney(iOtherInterest);
                                p_OtherPlayer.addMessage(TextHelpers.TEXT("TEXT_GAME_RECEIVED_DEBT_CUT", iOtherInterest.ToText(), p_Player.getNameText()),
                                    infos().getType<OffworldInterfaces.AudioTypeT>("AUDIO_EVENT_DEBT_CUT"), getTurnCount(), null
                                );
                            }
                        }
                    }
                }
            }
        }
        // In an auction hour, a random auction is attempted and the quarterly report refreshed
        // unless the started flag is set; the flag is then cleared, and startAuction ignores the
        // request while an auction is already running.
        if (!isGameOption(OffworldInterfaces.GameOptionType.NO_AUCTIONS) && infos().hour(getHour()).mbAuction)
        {
            if (!isAuctionStarted())
            {
                OffworldInterfaces.AuctionType eAuction = OffworldInterfaces.AuctionType.NONE;
                startAuction(eAuction, -1);
                quarterlyReportServer().updateReport();
            }
            setAuctionStarted(false);
        }

        // Outside seven days and no-colony games, a module hour adds a module with a chance of
        // players in 8, so 4 players get 50% and 8 or more always do, and population jumps to the
        // new maximum.
        if (!isGameOption(OffworldInterfaces.GameOptionType.SEVEN_DAYS) && !infos().rulesSet(getRulesSet()).mbNoColony && infos().hour(getHour()).mbModule && random().Next(8) < (int)getNumPlayers())
        {
            addModule(OffworldInterfaces.ModuleType.NONE);
            setPopulation(getMaxPopulation());
        }
        makeDirty(GameDirtyType.meHour);
    }
    private void setGameSpeed(OffworldInterfaces.GameSpeedType eNewValue)
    {
        // Speeds are clamped from NONE (paused) up to the last speed index, one lower outside
        // internal builds, so the fastest speed is only reachable internally. With 5 speeds the
        // cap is 4 internally and 3 otherwise.
        int iGameSpeedsNum = (int)infos().gameSpeedsNum() - 1;
        iGameSpeedsNum -= Version.IsInternalBuild ? 0 : 1;
        eNewValue = (OffworldInterfaces.GameSpeedType)Utils.clamp((int)eNewValue, (int)OffworldInterfaces.GameSpeedType.NONE, iGameSpeedsNum);
        if (getGameSpeed() != eNewValue)
        {
            // The previous speed is kept so togglePaused can return to it after a pause.
            mePrevGameSpeed = meGameSpeed;
            meGameSpeed = eNewValue;
            makeDirty(GameDirtyType.meGameSpeed);
            makeDirty(GameDirtyType.mePrevGameSpeed);

            gameEventsServer().AddSpeedChange(mePrevGameSpeed, meGameSpeed);
        }
    }
    public void changeGameSpeed(int iChange)
    {
        setGameSpeed(getGameSpeed() + iChange);
    }

    /// <summary>
    /// If we are paused, restore the previous game speed. Otherwise, set us to paused.
    /// </summary>
    public void togglePaused()
    {
        if (getGameSpeed() == OffworldInterfaces.GameSpeedType.NONE)
        {
            // Falls back to the speed from the settings when no previous speed was recorded.
            setGameSpeed((getPrevGameSpeed() != OffworldInterfaces.GameSpeedType.NONE) ? getPrevGameSpeed() : gameSettings().meGameSpeed);
        }
        else
        {
            setGameSpeed(OffworldInterfaces.GameSpeedType.NONE);
        }
    }

    public OffworldInterfaces.IMarketServer marketServer()
    {
        // These casts hold because init creates the market, map, events, stats, report and
        // condition manager as their server types.
        return (OffworldInterfaces.IMarketServer)marketClient();
    }
    public OffworldInterfaces.IMapServer mapServer()
    {
        return (OffworldInterfaces.IMapServer)mapClient();
    }
    public OffworldInterfaces.IGameEventsServer gameEventsServer()
    {
        return (OffworldInterfaces.IGameEventsServer)gameEventsClient();
    }
    public OffworldInterfaces.IStatsServer statsServer()
    {
        return (OffworldInterfaces.IStatsServer)statsClient();
    }
    public OffworldInterfaces.IQuarterlyReportServer quarterlyReportServer()
    {
        return (OffworldInterfaces.IQuarterlyReportServer)quarterlyReportClient();
    }
    public OffworldInterfaces.IConditionManagerServer conditionManagerServer()
    {
        return (OffworldInterfaces.IConditionManagerServer)conditionManagerClient();
    }
    public void changeModuleCount(OffworldInterfaces.ModuleType eIndex, int iChange)
    {
        if (iChange != 0)
        {
            // Counts are kept per type and marked dirty as one list.
            maiModuleCount[(int)eIndex] += iChange;
            makeDirty(GameDirtyType.maiModuleCount);
        }
    }
    public void incrementBlackMarketCount(OffworldInterfaces.BlackMarketType eIndex)
    {
        maiBlackMarketCount[(int)eIndex] += 1;
        makeDirty(GameDirtyType.maiBlackMarketCount);
    }
    public void changeEspionageCount(OffworldInterfaces.EspionageType eIndex, int iChange)
    {
        if (iChange != 0)
        {
            maiEspionageCount[(int)eIndex] += iChange;
            makeDirty(GameDirtyType.maiEspionageCount);
        }
    }
    public void makeBuildingClassFinished(OffworldInterfaces.BuildingClassType eIndex)
    {
        if (!isBuildingClassFinished(eIndex))
        {
            mabBuildingClassFinished[(int)eIndex] = true;
            makeDirty(GameDirtyType.mabBuildingClassFinished);
        }
    }
    public void makeBlackMarketAvailable(OffworldInterfaces.BlackMarketType eIndex)
    {
        if (!isBlackMarketAvailable(eIndex))
        {
            mabBlackMarketAvailable[(int)eIndex] = true;
            makeDirty(GameDirtyType.mabBlackMarketAvailable);
        }
    }
    public void setPatentPlayer(OffworldInterfaces.PatentType eIndex, OffworldInterfaces.PlayerType eNewValue)
    {
        if (getPatentPlayer(eIndex) != eNewValue)
        {
            maePatentPlayer[(int)eIndex] = eNewValue;
            makeDirty(GameDirtyType.maePatentPlayer);
        }
    }
    public void setPatentReservedPlayer(OffworldInterfaces.PatentType eIndex, OffworldInterfaces.PlayerType eNewValue)
    {
        if (getPatentReservedPlayer(eIndex) != eNewValue)
        {
            maePatentReservedPlayer[(int)eIndex] = eNewValue;
            makeDirty(GameDirtyType.maePatentReservedPlayer);
        }
    }
    private void addResourceChange(OffworldInterfaces.ResourceChange pResourceChange)
    {
        // Queued changes are applied to market supply by doResourceChanges on each turn.
        mResourceChangeList.AddLast(pResourceChange);
        makeDirty(GameDirtyType.mResourceChangeList);
    }
    private void doResourceChanges()
    {
        // Each change first waits its delay in turns, then changes market supply every turn,
        // counting its time down, and is removed on the turn it applies with time already 0, so it
        // applies time + 1 times. With delay 1 and time 2, turn 1 only reduces the delay and turns
        // 2, 3 and 4 apply the change.
        LinkedListNode<OffworldInterfaces.ResourceChange> pNode = mResourceChangeList.First;
        while (pNode != null)
        {
            LinkedListNode<OffworldInterfaces.ResourceChange> pRemove = null;
            if (pNode.Value.miDelay > 0)
            {
                pNode.Value.miDelay -= 1;
            }
            else
            {
                marketServer().changeSupply(pNode.Value.meResource, pNode.Value.miChange);
                if (pNode.Value.miTime > 0)
                {
                    pNode.Value.miTime -= 1;
                }
                else
                {
                    pRemove = pNode;
                }
            }
            // The next node is taken before the current one is removed, so removal does not break
            // the walk along the list.
            pNode = pNode.Next;
            if (pRemove != null)
            {
                mResourceChangeList.Remove(pRemove);
            }
            makeDirty(GameDirtyType.mResourceChangeList);
        }
    }
    public OffworldInterfaces.IPlayerServer playerServer(OffworldInterfaces.PlayerType eIndex)
    {
        // This cast and the player enumerations below hold because init creates every player as a
        // PlayerServer.
        return (OffworldInterfaces.IPlayerServer)playerClient(eIndex);
    }
    public IEnumerable<OffworldInterfaces.IPlayerServer> getPlayerServerAll()
    {
        return getPlayerClientAll().Cast<OffworldInterfaces.IPlayerServer>();
    }
    public IEnumerable<OffworldInterfaces.IPlayerServer> getPlayerServerAliveAll()
    {
        return getPlayerClientAliveAll().Cast<OffworldInterfaces.IPlayerServer>();
    }
    public OffworldInterfaces.ITileServer tileServer(int iIndex)
    {
        return (OffworldInterfaces.ITileServer)tileClient(iIndex);
    }
    public OffworldInterfaces.ITileServer tileServerGrid(int iX, int iY)
    {
        return (OffworldInterfaces.ITileServer)mapClient().tileClientGrid(iX, iY);
    }
    public IEnumerable<OffworldInterfaces.ITileServer> tileServerAll()
    {
        return tileClientAll().Cast<OffworldInterfaces.ITileServer>();
    }
    public OffworldInterfaces.ITileServer tileServerAdjacent(OffworldInterfaces.ITileServer pTile, OffworldInterfaces.DirectionType eDirection)
    {
        return (OffworldInterfaces.ITileServer)mapClient().tileClientAdjacent(pTile, eDirection);
    }
    public IEnumerable<OffworldInterfaces.ITileServer> tileServerAdjacentAll(OffworldInterfaces.ITileServer pTile)
    {
        return tileClientAdjacentAll(pTile).Cast<OffworldInterfaces.ITileServer>();
    }
    public OffworldInterfaces.ITileServer tileServerRange(OffworldInterfaces.ITileServer pTile, int iDX, int iDY, int iRange)
    {
        return (OffworldInterfaces.ITileServer)tileClientRange(pTile, iDX, iDY, iRange);
    }
    public IEnumerable<OffworldInterfaces.ITileServer> tileServerRangeIterator(OffworldInterfaces.ITileServer tile, int iRange)
    {
        return tileClientRangeIterator(tile, iRange).Cast<OffworldInterfaces.ITileServer>();
    }
    public OffworldInterfaces.ITileGroupServer tileGroup(int iID)
    {
        // Returns null for an unknown ID instead of throwing.
        if (mTileGroupDictionary.ContainsKey(iID))
        {
            return mTileGroupDictionary[iID];
        }
        return null;
    }
    public Dictionary<int, OffworldInterfaces.ITileGroupServer> getTileGroupDictionary()
    {
        return mTileGroupDictionary;
    }
    public void addTileGroup(OffworldInterfaces.ITileGroupServer pTileGroup)
    {
        // Dictionary.Add throws on a duplicate ID, so each group must have its own ID from
        // nextTileGroupID.
        mTileGroupDictionary.Add(pTileGroup.getID(), pTileGroup);
    }
    public void removeTileGroup(OffworldInterfaces.ITileGroupServer pTileGroup)
    {
        mTileGroupDictionary.Remove(pTileGroup.getID());
    }
    public OffworldInterfaces.IModuleServer moduleServer(int iID)
    {
        return (OffworldInterfaces.IModuleServer)moduleClient(iID);
    }
    private void addModule(int iID, OffworldInterfaces.IModuleServer pModule)
    {
        mModuleDictionary.Add(iID, (OffworldInterfaces.IModuleClient)pModule);
    }
    private void removeModule(OffworldInterfaces.IModuleServer pModule)
    {
        mModuleDictionary.Remove(pModule.getID());
    }
    private void createModule(OffworldInterfaces.ModuleType eType, OffworldInterfaces.ITileServer pTile)
    {
        // A new module takes the next module ID and is registered under it before it is
        // initialized on its tile.
        OffworldInterfaces.IModuleServer p_Module = new ModuleServer();
        int iID = nextModuleID();
        addModule(iID, p_Module);
        p_Module.init(this, iID, eType, pTile);
    }
    public OffworldInterfaces.IHQServer hqServer(int iID)
    {
        return (OffworldInterfaces.IHQServer)hqClient(iID);
    }
    public void addHQ(int iID, OffworldInterfaces.IHQServer pHQ)
    {
        mHQDictionary.Add(iID, (OffworldInterfaces.IHQClient)pHQ);
    }
    private void removeHQ(OffworldInterfaces.IHQServer pHQ)
    {
        mHQDictionary.Remove(pHQ.getID());
    }
    public OffworldInterfaces.IConstructionServer constructionServer(int iID)
    {
        return (OffworldInterfaces.IConstructionServer)constructionClient(iID);
    }
    public void addConstruction(int iID, OffworldInterfaces.IConstructionServer pConstruction)
    {
        mConstructionDictionary.Add(iID, (OffworldInterfaces.IConstructionClient)pConstruction);
    }
    public void removeConstruction(OffworldInterfaces.IConstructionServer pConstruction)
    {
        mConstructionDictionary.Remove(pConstruction.getID());
    }
    public OffworldInterfaces.IBuildingServer buildingServer(int iID)
    {
        return (OffworldInterfaces.IBuildingServer)buildingClient(iID);
    }
    public void addBuilding(int iID, OffworldInterfaces.IBuildingServer pBuilding)
    {
        mBuildingDictionary.Add(iID, (OffworldInterfaces.IBuildingClient)pBuilding);
    }
    public void removeBuilding(OffworldInterfaces.IBuildingServer pBuilding)
    {
        mBuildingDictionary.Remove(pBuilding.getID());
    }
    public OffworldInterfaces.IUnitServer unitServer(int iID)
    {
        return (OffworldInterfaces.IUnitServer)unitClient(iID);
    }
    public void addUnit(int iID, OffworldInterfaces.IUnitServer pUnit)
    {
        mUnitDictionary.Add(iID, (OffworldInterfaces.IUnitClient)pUnit);
    }
    public void removeUnit(OffworldInterfaces.IUnitServer pUnit)
    {
        mUnitDictionary.Remove(pUnit.getID());
    }
    public int nextTileGroupID()
    {
        // These return the current value and then increment, so successive calls give 0, 1, 2 and
        // so on, unless rebuildFromClient has raised the start.
        return miNextTileGroupID++;
    }
    public int nextModuleID()
    {
        return miNextModuleID++;
    }
    public int nextHQID()
    {
        return miNextHQID++;
    }
    public int nextConstructionID()
    {
        return miNextConstructionID++;
    }
    public int nextBuildingID()
    {
        return miNextBuildingID++;
    }
    public int nextUnitID()
    {
        return miNextUnitID++;
    }
    public void SetGameTickToNow()
    {
        // Resets the last tick to now without the tick offset that getCurrentTime adds.
        setLastUpdateTick((int)(Time.unscaledTime * GameClient.TimeToTicks));
    }
    private int getLastUpdateTick()
    {
        return miLastUpdateTick;
    }
    private void setLastUpdateTick(int iNewValue)
    {
        miLastUpdateTick = iNewValue;
    }
    private void changeLastUpdateTick(int iChange)
    {
        setLastUpdateTick(getLastUpdateTick() + iChange);
    }
    private int getModuleRevealTime()
    {
        return miModuleRevealTime;
    }
    private void setModuleRevealTime(int iNewValue)
    {
        miModuleRevealTime = iNewValue;
    }
    private void changeModuleRevealTime(int iChange)
    {
        setModuleRevealTime(getModuleRevealTime() + iChange);
    }
    public System.Random random()
    {
        // The main stream, used by map setup, AI setup choices, modules, black markets and auction
        // candidate scoring.
        return mRandom;
    }
    public System.Random randomEvent()
    {
        // Used only for event-game timing and die rolls.
        return mRandomEvent;
    }
    public System.Random randomAuction()
    {
        // Used only for the decision whether, and which type of, random auction starts.
        return mRandomAuction;
    }
    public int getResourceRateCount(OffworldInterfaces.ResourceType eIndex)
    {
        return maiResourceRateCount[(int)eIndex];
    }
    public void changeResourceRateCount(OffworldInterfaces.ResourceType eIndex, int iChange)
    {
        // Server-only state, so no dirty flag is set; the value is only persisted through
        // SerializeServer.
        maiResourceRateCount[(int)eIndex] += iChange;
    }
    public int getAreaTiles(int iIndex)
    {
        return maiAreaTiles[iIndex];
    }
    public void incrementAreaTile(int iIndex)
    {
        maiAreaTiles[iIndex] += 1;
    }
    private int newArea()
    {
        // Area IDs are the list positions, handed out in order from 0, each starting with a tile
        // count of 0.
        maiAreaTiles.Add(0);
        return maiAreaTiles.Count - 1;
    }
    public bool isBuildingHasInput(OffworldInterfaces.BuildingType eIndex)
    {
        return mabBuildingHasInput[(int)eIndex];
    }
    private OffworldInterfaces.EventGameType getEventGameRoll(int iIndex)
    {
        return maeEventGameDie[iIndex];
    }
    private int getEventGameSize()
    {
        return maeEventGameDie.Count;
    }
    private bool isResourceInput(OffworldInterfaces.ResourceType eIndex1, OffworldInterfaces.ResourceType eIndex2)
    {
        return maabResourceInput[(int)eIndex1][(int)eIndex2];
    }
    public bool isResourceInputPlayer(OffworldInterfaces.ResourceType eIndex1, OffworldInterfaces.ResourceType eIndex2, OffworldInterfaces.PlayerType ePlayer)
    {
        // A player whose buildings get a resource for free never counts that resource as an input,
        // even when the transitive table says it is one.
        if (playerServer(ePlayer).isBuildingFreeResource(eIndex2))
        {
            return false;
        }
        return isResourceInput(eIndex1, eIndex2);
    }
}
