/*
 * Runs a campaign of corporations competing over a map of levels, one turn at a time. init must
 * come before start: it makes the corporations with perk lists sized to the perk count, which
 * start then fills before rolling the opened levels, seating the AIs and saving. Within a turn,
 * addResult records a mission, fillLevels seats the leftovers and pulls opponents to the human's
 * level, and doTurn decides the rest, pays out, advances the round and sets up the next turn. All
 * rolls come from one System.Random built lazily from miSeed, and data reads and writes the same
 * fields in one order for the save file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// The campaign: the corporations competing over the levels (missions) turn by turn, their perks,
/// income and shares, and the results of every finished mission.
/// </summary>
public class MCampaign
{
    // The outcome of one mission; the player lists are in the order of the mission's players.
    public class LevelResult
    {
        public LevelType meLevel;
        public CorporationType meWinner;
        public int miPopulation;
        /// <summary>
        /// These lists run parallel, one entry per player. applyResult reads the property, cash,
        /// debt and asset lists only at indexes below the cash list's length, so a result made by
        /// resolveLevel can leave them empty.
        /// </summary>
        public List<CorporationType> maePlayerIDs;
        public List<int> maiPlayerColonyShares;
        public List<int> maiPlayerProperties;
        public List<int> maiPlayerCash;
        public List<int> maiPlayerDebt;
        public List<int> maiPlayerStrategicAssets;
        /// <summary>
        /// applyResult takes these two lists as the campaign's resource prices, but only when the
        /// meteor list has one entry per resource.
        /// </summary>
        public List<int> maiMeteorStatus;
        public List<int> maiOffworldStatus;

        /// <summary>
        /// Keeps the lists passed in, not copies, so changing such a list afterwards changes the
        /// result.
        /// </summary>
        public LevelResult(LevelType eLevel, CorporationType eWinner, int iPopulation, List<CorporationType> aePlayerIDs,
                           List<int> aiPlayerColonyShares, List<int> aiPlayerProperties, List<int> aiPlayerCash, List<int> aiPlayerDebt,
                           List<int> aiPlayerStrategicAssets, List<int> aiMeteorStatus, List<int> aiOffworldStatus)
        {
            meLevel = eLevel;
            meWinner = eWinner;
            miPopulation = iPopulation;
            maePlayerIDs = aePlayerIDs;
            maiPlayerColonyShares = aiPlayerColonyShares;
            maiPlayerProperties = aiPlayerProperties;
            maiPlayerCash = aiPlayerCash;
            maiPlayerDebt = aiPlayerDebt;
            maiPlayerStrategicAssets = aiPlayerStrategicAssets;
            maiMeteorStatus = aiMeteorStatus;
            maiOffworldStatus = aiOffworldStatus;
        }
    }

    // The missions finished in one campaign turn.
    public class TurnResult
    {
        public List<LevelResult> mLevelResults = new List<LevelResult>();
    }

    /// <summary>
    /// Index of the current turn into maTurnResults; doTurn raises it by one per turn.
    /// </summary>
    int miTurn;
    /// <summary>
    /// The code treats states ordered below LOST as a campaign still running; LOST and WON end it.
    /// </summary>
    CampaignState meCampaignState = CampaignState.NONE;
    HandicapType meHandicap = HandicapType.NONE;
    /// <summary>
    /// NONE while no event waits. doTurn draws one for the next turn, and doEventTurnOption clears
    /// it.
    /// </summary>
    EventTurnType meEventTurn = EventTurnType.NONE;
    /// <summary>
    /// The last turn's report lines joined by newlines, built by doTurn.
    /// </summary>
    string mzEventText = string.Empty;
    List<Corporation> maCorporations = new List<Corporation>();
    List<TurnResult> maTurnResults = new List<TurnResult>();
    /// <summary>
    /// Set by Serialize from its inGame argument and stored in the save.
    /// </summary>
    bool mbWasInTheGame;

    // True while a campaign mission is being played (the campaign is saved with it).
    public bool WasInTheGame
    {
        get { return mbWasInTheGame; }
    }

    public int getTurn() { return miTurn; }
    public CampaignState getCampaignState() { return meCampaignState; }
    public HandicapType getHandicap() { return meHandicap; }
    public EventTurnType getEventTurn() { return meEventTurn; }
    public string getEventText() { return mzEventText; }
    public void clearEventText() { mzEventText = string.Empty; }
    public List<Corporation> getCorporations() { return maCorporations; }

    public Corporation getCorporation(CorporationType eCorporation)
    {
        return maCorporations.Find(c => c.meID == eCorporation);
    }

    public Corporation getHuman()
    {
        return getCorporation(CorporationType.HUMAN);
    }

    /// <summary>
    /// Throws for a turn that has no entry yet, since the list only grows when addResult or doTurn
    /// pad it.
    /// </summary>
    public TurnResult getTurnResult(int iTurn)
    {
        return maTurnResults[iTurn];
    }

    // Adds the result to the current turn's results.
    public void addResult(LevelResult result)
    {
        // Pads the list with empty turns until index miTurn exists. For example, at turn 2 with
        // one entry, two empty turns are added.
        while (maTurnResults.Count <= miTurn)
        {
            maTurnResults.Add(new TurnResult());
        }
        maTurnResults[miTurn].mLevelResults.Add(result);
    }

    // The campaign's rules (the game data has no globals for them).
    const int MAX_CORPORATIONS_PER_LEVEL = 4;
    const int MIN_CORPORATIONS_PER_LEVEL = 2;
    const int START_OPEN_LEVELS = 3;
    const int FINAL_ROUND_CORPORATIONS = 2;
    const int START_MONEY = 200000;
    const int BASE_SHARE_VALUE = 3400000;
    const int INCOME_PER_COLONIST = 1000;
    const int PERK_HIRE_COST_PERCENT = 200;
    const int PERK_POOL_ROLLS = 2;
    const int AI_LEVEL_POPULATION = 50;
    const int AI_LEVEL_WINNER_SHARES = 3;
    const int EVENT_MONEY = 200000;

    static string SaveFileName = "/CampaignSave.bin";
    static string SaveFileHeader = "CampaignSave";

    static string SaveFilePath
    {
        get { return GameFileIO.UserDataPath + SaveFileName; }
    }

    static IInfos infos()
    {
        return AppMain.gApp.infos();
    }

    /// <summary>
    /// The seed the current random sequence started from. The save stores it, so a reloaded
    /// campaign replays the same sequence.
    /// </summary>
    int miSeed;
    System.Random mRandom;

    // Per level (indexed by LevelType).
    List<LevelState> maeLevelState = new List<LevelState>();
    List<EventLevelType> maeLevelEvent = new List<EventLevelType>();
    List<PerkType> maeLevelPerk = new List<PerkType>();
    List<ResourcePresenceType> maeLevelResourcePresence = new List<ResourcePresenceType>();
    List<CorporationType> maeLevelWinner = new List<CorporationType>();
    /// <summary>
    /// Filled only when a level closes: its result's population times INCOME_PER_COLONIST.
    /// </summary>
    List<int> maiLevelIncome = new List<int>();
    /// <summary>
    /// One row per level, with one flag per black market type; each row is rolled when its level
    /// opens.
    /// </summary>
    List<List<bool>> maabLevelBlackMarket = new List<List<bool>>();

    // The labor pool of this turn (indexed by PerkType): copies on offer and copies the human bought.
    List<int> maiPerksAvailable = new List<int>();
    /// <summary>
    /// buyPerk raises maiPerksBought, while the AIs' purchases in startTurn lower maiPerksAvailable
    /// instead. A perk can be bought while its available count exceeds its bought count.
    /// </summary>
    List<int> maiPerksBought = new List<int>();

    // The prices the last missions ended with (indexed by ResourceType).
    List<int> maiResourcePrice = new List<int>();
    List<int> maiResourcePriceOffworld = new List<int>();

    /// <summary>
    /// Built on first use from miSeed. Clearing mRandom restarts the sequence from the seed.
    /// </summary>
    System.Random random()
    {
        if (mRandom == null)
        {
            mRandom = new System.Random(miSeed);
        }
        return mRandom;
    }

    /// <summary>
    /// True when the campaign save exists, is of this version and the campaign in it is not over.
    /// The first valid read also makes it the application's campaign when none is loaded.
    /// </summary>
    public static bool ValidSaveGame()
    {
        // Reads the save file again on every call.
        MCampaign campaign = Deserialize();
        if (campaign == null || campaign.meCampaignState == CampaignState.LOST || campaign.meCampaignState == CampaignState.WON)
        {
            return false;
        }
        // An already loaded campaign is kept rather than replaced.
        if (AppMain.gApp.Campaign == null)
        {
            AppMain.gApp.Campaign = campaign;
        }
        return true;
    }

    // One corporation per corporation entry; the human one carries the player's name.
    public void init(string playerName)
    {
        maCorporations.Clear();
        maTurnResults.Clear();
        // The four perk lists are sized to the perk count here. start copies executive perks into
        // them by index, so init has to run first.
        foreach (InfoCorporation pInfo in infos().corporations())
        {
            Corporation pCorporation = new Corporation();
            pCorporation.meID = pInfo.meType;
            pCorporation.mzName = (pInfo.meType == CorporationType.HUMAN) ? playerName : TextHelpers.TEXT(pInfo.meName);
            for (PerkType ePerk = 0; ePerk < infos().perksNum(); ePerk++)
            {
                pCorporation.maiTempPerkCount.Add(0);
                pCorporation.maiPermPerkCount.Add(0);
                pCorporation.maiLevelPerkCount.Add(0);
                pCorporation.maiLevelPerkTime.Add(0);
            }
            maCorporations.Add(pCorporation);
        }
    }

    // The human runs the chosen executive; the others get the non-human executives in turn.
    public void start(ExecutiveType eExecutive, HandicapType eHandicap)
    {
        // A fresh seed per start; mRandom is cleared so that the next roll uses it.
        miSeed = Environment.TickCount;
        mRandom = null;
        miTurn = 0;
        meHandicap = eHandicap;
        meCampaignState = CampaignState.GROWTH_ROUND;
        meEventTurn = EventTurnType.NONE;
        mzEventText = string.Empty;

        List<InfoExecutive> aiExecutives = infos().executives().FindAll(e => !e.mbHuman);
        // Start index into the AI executives, then rotated in list order. With three executives
        // and a roll of 2, the AI corporations get executives 2, 0, 1, 2 and so on. Math.Max keeps
        // Next's bound positive when the list is empty.
        int iNextExecutive = random().Next(Math.Max(1, aiExecutives.Count));
        foreach (Corporation pCorporation in maCorporations)
        {
            InfoExecutive pExecutive;
            // With no non-human executive, every corporation takes the chosen one.
            if (pCorporation.meID == CorporationType.HUMAN || aiExecutives.Count == 0)
            {
                pExecutive = infos().executive(eExecutive);
            }
            else
            {
                pExecutive = aiExecutives[iNextExecutive++ % aiExecutives.Count];
            }
            pCorporation.meExecutive = pExecutive.meType;
            pCorporation.mePersonality = pExecutive.mePersonality;
            pCorporation.meHandicap = eHandicap;
            // The handicap's money is added to the same starting sum for every corporation, human
            // or AI.
            pCorporation.miMoney = START_MONEY + infos().handicap(eHandicap).miMoney;
            // Overwrites the permanent perks with the executive's, so the executive's list must be
            // at least as long as the perk list.
            for (int i = 0; i < pCorporation.maiPermPerkCount.Count; i++)
            {
                pCorporation.maiPermPerkCount[i] = pExecutive.maiPerkCount[i];
            }
        }

        // Every per-level list is rebuilt at the level count, so a new campaign starts with all
        // levels unopened and no winners or income.
        int iNumLevels = (int)infos().levelsNum();
        maeLevelState = fill(iNumLevels, LevelState.UNOPENED);
        maeLevelEvent = fill(iNumLevels, EventLevelType.NONE);
        maeLevelPerk = fill(iNumLevels, PerkType.NONE);
        maeLevelResourcePresence = fill(iNumLevels, ResourcePresenceType.NONE);
        maeLevelWinner = fill(iNumLevels, CorporationType.NONE);
        maiLevelIncome = fill(iNumLevels, 0);
        maabLevelBlackMarket = new List<List<bool>>();
        for (int i = 0; i < iNumLevels; i++)
        {
            maabLevelBlackMarket.Add(fill((int)infos().blackMarketsNum(), false));
        }
        // Opens up to three random levels; openRandomLevel does nothing once none is left
        // unopened.
        for (int i = 0; i < START_OPEN_LEVELS; i++)
        {
            openRandomLevel();
        }

        // Both price lists start at each resource's market price. applyResult later replaces them
        // with a mission's ending prices.
        maiResourcePrice = infos().resources().ConvertAll(r => r.miMarketPrice);
        maiResourcePriceOffworld = infos().resources().ConvertAll(r => r.miMarketPrice);

        // Ranks are taken before the first turn is set up and saved.
        updateRanks();
        startTurn();
        Serialize(false);
    }

    static List<T> fill<T>(int iCount, T value)
    {
        List<T> list = new List<T>();
        for (int i = 0; i < iCount; i++)
        {
            list.Add(value);
        }
        return list;
    }

    // An index picked with the weights as percentages; -1 when the roll passes them all.
    int rollWeighted(List<int> aiWeights)
    {
        // Subtracts each weight from a roll of 0 to 99 and returns the first positive weight that
        // takes the roll below zero. With weights 30, 0, 50, a roll of 40 leaves 10 after the
        // first weight, passes the zero weight and returns 2 at 10 - 50. A roll of 85 ends at 5
        // and gives -1.
        int iRoll = random().Next(100);
        for (int i = 0; i < aiWeights.Count; i++)
        {
            iRoll -= aiWeights[i];
            if (aiWeights[i] > 0 && iRoll < 0)
            {
                return i;
            }
        }
        return -1;
    }

    bool openRandomLevel()
    {
        List<LevelType> aeUnopened = new List<LevelType>();
        for (LevelType eLevel = 0; eLevel < infos().levelsNum(); eLevel++)
        {
            if (getLevelState(eLevel) == LevelState.UNOPENED)
            {
                aeUnopened.Add(eLevel);
            }
        }
        // False when no level is unopened; doTurn uses this to see that nothing is left to play.
        if (aeUnopened.Count == 0)
        {
            return false;
        }
        openLevel(aeUnopened[random().Next(aeUnopened.Count)]);
        return true;
    }

    // An opened level gets its event, perk, resource presence and black markets.
    void openLevel(LevelType eLevel)
    {
        int iLevel = (int)eLevel;
        maeLevelState[iLevel] = LevelState.OPENED;
        // A -1 from rollWeighted is cast straight into the event and perk types, so a roll past
        // every weight stores -1 for the level.
        maeLevelEvent[iLevel] = (EventLevelType)rollWeighted(infos().eventLevels().ConvertAll(e => e.miAppearanceProb));
        maeLevelPerk[iLevel] = (PerkType)rollWeighted(infos().perks().ConvertAll(p => p.miLevelRoll));
        // Resource presence is drawn uniformly over the presence types.
        maeLevelResourcePresence[iLevel] = (ResourcePresenceType)random().Next((int)infos().resourcePresencesNum());
        foreach (InfoBlackMarket pInfo in infos().blackMarkets())
        {
            // Each black market appears with its own percent chance; a chance of 25 means rolls 0
            // to 24 place it.
            maabLevelBlackMarket[iLevel][pInfo.miType] = random().Next(100) < pInfo.miAppearanceProb;
        }
    }

    // A new turn: the AIs take their seats on the opened levels (one seat is left for the human) and
    // buy from a freshly rolled labor pool.
    void startTurn()
    {
        // Clears every corporation's seat and last turn's permanent hire, dead ones included.
        foreach (Corporation pCorporation in maCorporations)
        {
            pCorporation.meCurrentLevel = LevelType.NONE;
            pCorporation.meHiringPerk = PerkType.NONE;
        }

        // Copies on offer per perk: one if the perk is forced, plus one for each of the
        // PERK_POOL_ROLLS rolls under its percent. That gives 0 to 3 copies; a perk that is not
        // forced can get at most 2.
        maiPerksAvailable = infos().perks().ConvertAll(p =>
        {
            int iCount = p.mbForceAvailable ? 1 : 0;
            for (int i = 0; i < PERK_POOL_ROLLS; i++)
            {
                if (random().Next(100) < p.miAvailableRoll)
                {
                    iCount++;
                }
            }
            return iCount;
        });
        // Reset so that buyPerk's purchases count from zero each turn.
        maiPerksBought = fill((int)infos().perksNum(), 0);

        // The AIs are handled in random order, since earlier ones shape which levels later ones
        // find fullest.
        foreach (Corporation pCorporation in shuffledAI())
        {
            // The AIs gather: each joins the open level with the most corporations that still has a
            // seat for the human (a random one of those).
            List<LevelType> aeLevels = new List<LevelType>();
            for (LevelType eLevel = 0; eLevel < infos().levelsNum(); eLevel++)
            {
                // Subtracting one keeps a seat for the human: an AI skips any level that already
                // holds three corporations.
                if (getLevelState(eLevel) != LevelState.OPENED || countCorporations(eLevel) >= MAX_CORPORATIONS_PER_LEVEL - 1)
                {
                    continue;
                }
                // The list keeps only the fullest open levels: a fuller level clears it and an
                // equal one joins it. With counts 1, 0, 1 the first and third are kept. If the AI
                // joins the first, the next AI sees 2, 0, 1 and picks the first alone.
                if (aeLevels.Count > 0 && countCorporations(eLevel) > countCorporations(aeLevels[0]))
                {
                    aeLevels.Clear();
                }
                if (aeLevels.Count == 0 || countCorporations(eLevel) == countCorporations(aeLevels[0]))
                {
                    aeLevels.Add(eLevel);
                }
            }
            // When every open level holds three, the AI stays unseated until fillLevels.
            if (aeLevels.Count > 0)
            {
                pCorporation.meCurrentLevel = aeLevels[random().Next(aeLevels.Count)];
            }

            List<PerkType> aePerks = new List<PerkType>();
            for (PerkType ePerk = 0; ePerk < infos().perksNum(); ePerk++)
            {
                // An AI buys at most one perk per turn, chosen at random from those still on offer
                // that it can afford at the one-mission price. The perk counts only for the next
                // mission.
                if (maiPerksAvailable[(int)ePerk] > maiPerksBought[(int)ePerk] && pCorporation.miMoney >= getPerkCost(ePerk))
                {
                    aePerks.Add(ePerk);
                }
            }
            if (aePerks.Count > 0)
            {
                PerkType ePerk = aePerks[random().Next(aePerks.Count)];
                pCorporation.miMoney -= getPerkCost(ePerk);
                pCorporation.maiTempPerkCount[(int)ePerk]++;
                maiPerksAvailable[(int)ePerk]--;
            }
        }
    }

    List<Corporation> shuffledAI()
    {
        // A Fisher-Yates shuffle over the living AI corporations.
        List<Corporation> aCorporations = maCorporations.FindAll(c => c.meID != CorporationType.HUMAN && !c.mbDead);
        for (int i = aCorporations.Count - 1; i > 0; i--)
        {
            int j = random().Next(i + 1);
            Corporation pSwap = aCorporations[i];
            aCorporations[i] = aCorporations[j];
            aCorporations[j] = pSwap;
        }
        return aCorporations;
    }

    void updateRanks()
    {
        // Live corporations sort first, since false orders before true, then by share price from
        // highest to lowest, so rank 0 is the leader. Share price is value / 1000 with a floor, so
        // close values tie, and List.Sort does not keep the order of ties.
        List<Corporation> aSorted = new List<Corporation>(maCorporations);
        aSorted.Sort((a, b) => (a.mbDead != b.mbDead) ? a.mbDead.CompareTo(b.mbDead) : calculateSharePrice(b).CompareTo(calculateSharePrice(a)));
        for (int i = 0; i < aSorted.Count; i++)
        {
            aSorted[i].miRank = i;
        }
    }

    // The campaign file: header, version, then the whole campaign. inGame marks a save taken
    // during a mission, which a resume then loads straight into the game.
    public void Serialize(bool inGame)
    {
        mbWasInTheGame = inGame;
        // The next seed is drawn now, so a campaign read back goes on with the same rolls.
        miSeed = random().Next();
        // Clearing mRandom makes this session continue from the saved seed too, so it rolls the
        // same as a copy read back from the file.
        mRandom = null;
        try
        {
            // FileMode.Create replaces any earlier save. A failure is only logged, and the
            // campaign in memory is left as it is.
            using (Stream stream = new FileStream(SaveFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The header and version are what Deserialize checks before it reads the rest.
                writer.Write(SaveFileHeader);
                writer.Write(ModPath.VersionPlusModOnly);
                data(writer);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error while trying to serialize the campaign: " + e.ToString());
        }
    }

    // The campaign after the header, written to a BinaryWriter or read from a BinaryReader (SimplifyIO).
    void data(object stream)
    {
        // One method both writes and reads, so the order of these calls is the file format. A
        // field added here lands in the same place both ways, but reordering breaks the reading of
        // files written in the old order.
        bool bRead = stream is BinaryReader;
        SimplifyIO.Data(stream, ref miSeed, "Seed");
        SimplifyIO.Data(stream, ref miTurn, "Turn");
        SimplifyIO.Data(stream, ref meCampaignState, "CampaignState");
        SimplifyIO.Data(stream, ref meHandicap, "Handicap");
        SimplifyIO.Data(stream, ref meEventTurn, "EventTurn");
        SimplifyIO.Data(stream, ref mzEventText, "EventText");
        SimplifyIO.Data(stream, ref mbWasInTheGame, "WasInTheGame");
        SimplifyIO.Data(stream, ref maeLevelState, "LevelState");
        SimplifyIO.Data(stream, ref maeLevelEvent, "LevelEvent");
        SimplifyIO.Data(stream, ref maeLevelPerk, "LevelPerk");
        SimplifyIO.Data(stream, ref maeLevelResourcePresence, "LevelResourcePresence");
        SimplifyIO.Data(stream, ref maeLevelWinner, "LevelWinner");
        SimplifyIO.Data(stream, ref maiLevelIncome, "LevelIncome");
        SimplifyIO.Data(stream, ref maabLevelBlackMarket, "LevelBlackMarket");
        SimplifyIO.Data(stream, ref maiPerksAvailable, "PerksAvailable");
        SimplifyIO.Data(stream, ref maiPerksBought, "PerksBought");
        SimplifyIO.Data(stream, ref maiResourcePrice, "ResourcePrice");
        SimplifyIO.Data(stream, ref maiResourcePriceOffworld, "ResourcePriceOffworld");
        // The count is written first. When reading, Corporation objects are appended to the list,
        // which is only correct for the empty list of a fresh campaign, as in Deserialize.
        int iCorporations = maCorporations.Count;
        SimplifyIO.Data(stream, ref iCorporations, "Corporations");
        for (int i = 0; i < iCorporations; i++)
        {
            if (bRead)
            {
                maCorporations.Add(new Corporation());
            }
            Corporation pCorporation = maCorporations[i];
            SimplifyIO.Data(stream, ref pCorporation.mzName, "Name");
            SimplifyIO.Data(stream, ref pCorporation.meID, "ID");
            SimplifyIO.Data(stream, ref pCorporation.meExecutive, "Executive");
            SimplifyIO.Data(stream, ref pCorporation.mePersonality, "Personality");
            SimplifyIO.Data(stream, ref pCorporation.meHandicap, "Handicap");
            SimplifyIO.Data(stream, ref pCorporation.miHQs, "HQs");
            SimplifyIO.Data(stream, ref pCorporation.miRank, "Rank");
            SimplifyIO.Data(stream, ref pCorporation.miMoney, "Money");
            SimplifyIO.Data(stream, ref pCorporation.miDebt, "Debt");
            SimplifyIO.Data(stream, ref pCorporation.miStructures, "Structures");
            SimplifyIO.Data(stream, ref pCorporation.mbDead, "Dead");
            SimplifyIO.Data(stream, ref pCorporation.meCurrentLevel, "CurrentLevel");
            SimplifyIO.Data(stream, ref pCorporation.miNumLevels, "NumLevels");
            SimplifyIO.Data(stream, ref pCorporation.meHiringPerk, "HiringPerk");
            SimplifyIO.Data(stream, ref pCorporation.maiTempPerkCount, "TempPerkCount");
            SimplifyIO.Data(stream, ref pCorporation.maiPermPerkCount, "PermPerkCount");
            SimplifyIO.Data(stream, ref pCorporation.maiLevelPerkCount, "LevelPerkCount");
            SimplifyIO.Data(stream, ref pCorporation.maiLevelPerkTime, "LevelPerkTime");
            // The dictionary is written as two parallel lists, levels then shares, and rebuilt
            // entry by entry when reading.
            List<LevelType> aeShareLevels = pCorporation.mdiLevelColonyShares.Keys.ToList();
            List<int> aiShares = pCorporation.mdiLevelColonyShares.Values.ToList();
            SimplifyIO.Data(stream, ref aeShareLevels, "LevelColonyShareLevels");
            SimplifyIO.Data(stream, ref aiShares, "LevelColonyShares");
            for (int j = 0; bRead && j < aeShareLevels.Count; j++)
            {
                pCorporation.mdiLevelColonyShares[aeShareLevels[j]] = aiShares[j];
            }
        }
        // Turn results follow the same pattern: a turn count, then each turn's result count and
        // its results.
        int iTurns = maTurnResults.Count;
        SimplifyIO.Data(stream, ref iTurns, "TurnResults");
        for (int i = 0; i < iTurns; i++)
        {
            if (bRead)
            {
                maTurnResults.Add(new TurnResult());
            }
            List<LevelResult> aResults = maTurnResults[i].mLevelResults;
            int iResults = aResults.Count;
            SimplifyIO.Data(stream, ref iResults, "LevelResults");
            for (int j = 0; j < iResults; j++)
            {
                if (bRead)
                {
                    // Placeholder results with empty lists, filled in by the reads below.
                    aResults.Add(new LevelResult(LevelType.NONE, CorporationType.NONE, 0, new List<CorporationType>(), new List<int>(),
                        new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>(), new List<int>()));
                }
                LevelResult pResult = aResults[j];
                SimplifyIO.Data(stream, ref pResult.meLevel, "Level");
                SimplifyIO.Data(stream, ref pResult.meWinner, "Winner");
                SimplifyIO.Data(stream, ref pResult.miPopulation, "Population");
                SimplifyIO.Data(stream, ref pResult.maePlayerIDs, "PlayerIDs");
                SimplifyIO.Data(stream, ref pResult.maiPlayerColonyShares, "PlayerColonyShares");
                SimplifyIO.Data(stream, ref pResult.maiPlayerProperties, "PlayerProperties");
                SimplifyIO.Data(stream, ref pResult.maiPlayerCash, "PlayerCash");
                SimplifyIO.Data(stream, ref pResult.maiPlayerDebt, "PlayerDebt");
                SimplifyIO.Data(stream, ref pResult.maiPlayerStrategicAssets, "PlayerStrategicAssets");
                SimplifyIO.Data(stream, ref pResult.maiMeteorStatus, "MeteorStatus");
                SimplifyIO.Data(stream, ref pResult.maiOffworldStatus, "OffworldStatus");
            }
        }
    }

    // The campaign in the save, or null when there is none, it is of another version or unreadable.
    static MCampaign Deserialize()
    {
        if (!File.Exists(SaveFilePath))
        {
            return null;
        }
        try
        {
            using (Stream stream = new FileStream(SaveFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // Both strings must match exactly; a save of another version gives null, so
                // ValidSaveGame reports no save.
                if (reader.ReadString() != SaveFileHeader || reader.ReadString() != ModPath.VersionPlusModOnly)
                {
                    return null;
                }
                MCampaign campaign = new MCampaign();
                campaign.data(reader);
                return campaign;
            }
        }
        catch (Exception e)
        {
            // Any read failure is logged and treated as no save.
            Debug.LogError("Error while trying to deserialize the campaign: " + e.ToString());
            return null;
        }
    }

    /// <summary>
    /// Ends the turn after the human's mission: the levels only AIs sat on are decided, every result
    /// of the turn closes its level and pays its shares, perks hired for the turn run out, ranks are
    /// taken, the round advances (eliminating the last corporation), new levels open, the next turn's
    /// seats and labor pool are set, an event is drawn and the campaign is saved.
    /// </summary>
    public void doTurn()
    {
        // A result added through addResult may already be in this turn. Levels that have one are
        // skipped, so resolveLevel decides only the other occupied open levels.
        while (maTurnResults.Count <= miTurn)
        {
            maTurnResults.Add(new TurnResult());
        }
        TurnResult pTurn = maTurnResults[miTurn];
        for (LevelType eLevel = 0; eLevel < infos().levelsNum(); eLevel++)
        {
            // Requiring a count above zero keeps resolveLevel from getting an empty level.
            if (getLevelState(eLevel) == LevelState.OPENED && countCorporations(eLevel) > 0 && !pTurn.mLevelResults.Exists(r => r.meLevel == eLevel))
            {
                pTurn.mLevelResults.Add(resolveLevel(eLevel));
            }
        }

        List<string> azLines = new List<string>();
        foreach (Corporation pCorporation in maCorporations)
        {
            // Only corporations seated this turn count a level played and lose their one-mission
            // perks. Their timed level perks run down by one; a timer of 2 clears its count after
            // two seated turns, while unseated corporations' timers do not move.
            if (pCorporation.meCurrentLevel == LevelType.NONE)
            {
                continue;
            }
            pCorporation.miNumLevels++;
            for (int i = 0; i < pCorporation.maiTempPerkCount.Count; i++)
            {
                pCorporation.maiTempPerkCount[i] = 0;
                // The tick runs before applyResult, so a level perk won this turn keeps its full
                // miLevelTime.
                if (pCorporation.maiLevelPerkTime[i] > 0 && --pCorporation.maiLevelPerkTime[i] == 0)
                {
                    pCorporation.maiLevelPerkCount[i] = 0;
                }
            }
        }
        // Each result closes its level, is paid out, and puts its winner in the report.
        foreach (LevelResult pResult in pTurn.mLevelResults)
        {
            applyResult(pResult);
            azLines.Add(TextHelpers.TEXT("TEXT_CAMPAIGN_EVENT_LEVEL_WON", getCorporation(pResult.meWinner).mzName.ToText(), infos().level(pResult.meLevel).meName.ToText()));
        }
        // No income is paid in the final round. Otherwise every live corporation gets its shares'
        // income, and the report shows the human's.
        if (meCampaignState != CampaignState.FINAL_ROUND)
        {
            foreach (Corporation pCorporation in maCorporations)
            {
                if (!pCorporation.mbDead)
                {
                    pCorporation.miMoney += calculateIncome(pCorporation.meID);
                }
            }
            azLines.Add(TextHelpers.TEXT("TEXT_CAMPAIGN_EVENT_INCOME", Utils.makeMoney(calculateIncome(CorporationType.HUMAN), true).ToText()));
        }
        // Ranks are taken after the payouts, so the elimination below goes by the new share
        // prices.
        updateRanks();

        switch (meCampaignState)
        {
            // Only the first turn is the growth round; each later turn eliminates one corporation
            // until the final round.
            case CampaignState.GROWTH_ROUND:
                meCampaignState = CampaignState.ELIMINATION_ROUND;
                break;
            case CampaignState.ELIMINATION_ROUND:
                // updateRanks gives the n live corporations ranks 0 to n-1, so the one at n-1 is
                // last. With five alive, rank 4 is eliminated.
                Corporation pLast = maCorporations.FindAll(c => !c.mbDead).Find(c => c.miRank == maCorporations.Count(d => !d.mbDead) - 1);
                pLast.mbDead = true;
                azLines.Add(TextHelpers.TEXT("TEXT_CAMPAIGN_EVENT_ELIMINATED", pLast.mzName.ToText()));
                // Ranks are taken again so that the eliminated corporation drops behind the
                // living.
                updateRanks();
                // The human's elimination ends the campaign before the check for the final round.
                if (getHuman().mbDead)
                {
                    meCampaignState = CampaignState.LOST;
                }
                else if (maCorporations.Count(c => !c.mbDead) <= FINAL_ROUND_CORPORATIONS)
                {
                    // With FINAL_ROUND_CORPORATIONS at 2, the final round begins once only two
                    // corporations are alive.
                    meCampaignState = CampaignState.FINAL_ROUND;
                }
                break;
            case CampaignState.FINAL_ROUND:
                // The final round's turn decides the campaign: the human wins only at rank 0.
                meCampaignState = (getHuman().miRank == 0) ? CampaignState.WON : CampaignState.LOST;
                break;
        }
        miTurn++;

        // An unopened level opens when it borders a closed level. Adjacency is checked in both
        // levels' lists, so either one listing the other is enough.
        for (LevelType eLevel = 0; eLevel < infos().levelsNum(); eLevel++)
        {
            if (getLevelState(eLevel) != LevelState.UNOPENED)
            {
                continue;
            }
            for (LevelType eOther = 0; eOther < infos().levelsNum(); eOther++)
            {
                if (getLevelState(eOther) == LevelState.CLOSED && (infos().level(eLevel).mabAdjacentLevel[(int)eOther] || infos().level(eOther).mabAdjacentLevel[(int)eLevel]))
                {
                    openLevel(eLevel);
                    break;
                }
            }
        }
        // If no level is open after that, one random unopened level is opened. Only when none is
        // left, and the campaign still runs, does the comment's rule end it.
        if (!maeLevelState.Contains(LevelState.OPENED) && !openRandomLevel() && meCampaignState < CampaignState.LOST)
        {
            // Nothing is left to play: the ranks decide.
            meCampaignState = (getHuman().miRank == 0) ? CampaignState.WON : CampaignState.LOST;
        }

        meEventTurn = EventTurnType.NONE;
        // startTurn and the event draw happen only while the campaign runs, so a won or lost
        // campaign has no event.
        if (meCampaignState < CampaignState.LOST)
        {
            startTurn();
            if (infos().eventTurnsNum() > 0)
            {
                // The event is drawn uniformly over the event types.
                meEventTurn = (EventTurnType)random().Next((int)infos().eventTurnsNum());
            }
        }
        mzEventText = string.Join("\n", azLines);
        // Saved with inGame false, so WasInTheGame is cleared after every turn.
        Serialize(false);
    }

    // A level only AIs sat on: the winner is drawn, weighted by share value, and takes the most shares.
    LevelResult resolveLevel(LevelType eLevel)
    {
        // Uses the same filter as countCorporations, and doTurn calls this only when that count is
        // above zero, so the list is never empty.
        List<Corporation> aCorporations = maCorporations.FindAll(c => c.meCurrentLevel == eLevel && !c.mbDead);
        long lTotal = 0;
        foreach (Corporation pCorporation in aCorporations)
        {
            // Weights are share values with a floor of 1, so a zero or negative value still has a
            // small chance.
            lTotal += Math.Max(1, calculateShareValue(pCorporation));
        }
        // Values of 3,000,000 and 1,000,000 give a total of 4,000,000. A roll of 3,500,000 leaves
        // 500,000 after the first, and the second takes it. The last corporation stands as the
        // fallback if no weight takes the roll.
        long lRoll = (long)(random().NextDouble() * lTotal);
        Corporation pWinner = aCorporations[aCorporations.Count - 1];
        foreach (Corporation pCorporation in aCorporations)
        {
            lRoll -= Math.Max(1, calculateShareValue(pCorporation));
            if (lRoll < 0)
            {
                pWinner = pCorporation;
                break;
            }
        }
        // One shared empty list fills the six other slots. applyResult then skips the cash and
        // asset lists and keeps the resource prices whenever there is at least one resource.
        List<int> aiNone = new List<int>();
        // The winner gets AI_LEVEL_WINNER_SHARES and each other corporation one share. With three
        // AIs the winner holds 3 of 5 shares, which applyResult and getLevelCorporationIncome turn
        // into 30,000 of the level's 50,000.
        return new LevelResult(eLevel, pWinner.meID, AI_LEVEL_POPULATION, aCorporations.ConvertAll(c => c.meID),
            aCorporations.ConvertAll(c => (c == pWinner) ? AI_LEVEL_WINNER_SHARES : 1), aiNone, aiNone, aiNone, aiNone, aiNone, aiNone);
    }

    // Closes the level: its winner, its income (by population) shared by colony shares, what each
    // corporation brought home, the level's perk for the winner and the prices it ended with.
    void applyResult(LevelResult pResult)
    {
        int iLevel = (int)pResult.meLevel;
        // A closed level leaves play and lets bordering unopened levels open in doTurn.
        maeLevelState[iLevel] = LevelState.CLOSED;
        maeLevelWinner[iLevel] = pResult.meWinner;
        // A population of 50 gives 50,000 per turn, shared by colony shares.
        maiLevelIncome[iLevel] = pResult.miPopulation * INCOME_PER_COLONIST;
        for (int i = 0; i < pResult.maePlayerIDs.Count; i++)
        {
            Corporation pCorporation = getCorporation(pResult.maePlayerIDs[i]);
            if (pCorporation == null)
            {
                continue;
            }
            // These shares replace any earlier entry for this level; an ID with no corporation is
            // skipped.
            pCorporation.mdiLevelColonyShares[pResult.meLevel] = pResult.maiPlayerColonyShares[i];
            // The cash list's length also gates the property, debt and asset lists, which must be
            // at least as long.
            if (i < pResult.maiPlayerCash.Count)
            {
                pCorporation.miHQs += pResult.maiPlayerProperties[i];
                pCorporation.miMoney += pResult.maiPlayerCash[i];
                pCorporation.miDebt += pResult.maiPlayerDebt[i];
                pCorporation.miStructures += pResult.maiPlayerStrategicAssets[i];
            }
        }
        PerkType ePerk = maeLevelPerk[iLevel];
        Corporation pWinner = getCorporation(pResult.meWinner);
        if (ePerk != PerkType.NONE && pWinner != null)
        {
            // The level's perk goes to the winner as a timed perk. Winning it again adds a copy
            // and restarts the timer.
            pWinner.maiLevelPerkCount[(int)ePerk]++;
            pWinner.maiLevelPerkTime[(int)ePerk] = infos().perk(ePerk).miLevelTime;
        }
        if (pResult.maiMeteorStatus.Count == maiResourcePrice.Count)
        {
            maiResourcePrice = new List<int>(pResult.maiMeteorStatus);
            maiResourcePriceOffworld = new List<int>(pResult.maiOffworldStatus);
        }
    }

    // Makes sure every corporation has a seat and the human's level has opponents, taken from the
    // fullest other levels.
    public void fillLevels()
    {
        LevelType eHumanLevel = getHuman().meCurrentLevel;
        // Unseated live AIs are put on the least-full open level with a free seat, and the first
        // such level wins a tie. Unlike startTurn, this can take the seat kept for the human.
        foreach (Corporation pCorporation in shuffledAI())
        {
            if (pCorporation.meCurrentLevel != LevelType.NONE)
            {
                continue;
            }
            LevelType eBest = LevelType.NONE;
            for (LevelType eLevel = 0; eLevel < infos().levelsNum(); eLevel++)
            {
                if (getLevelState(eLevel) == LevelState.OPENED && countCorporations(eLevel) < MAX_CORPORATIONS_PER_LEVEL &&
                    (eBest == LevelType.NONE || countCorporations(eLevel) < countCorporations(eBest)))
                {
                    eBest = eLevel;
                }
            }
            // Stays NONE when every open level is full.
            pCorporation.meCurrentLevel = eBest;
        }
        // Then opponents are pulled to the human's level until it holds two corporations, the
        // human included. Each pick is a live corporation elsewhere, preferring a seated one and
        // then the fullest level. With other levels holding 3 and 1, the move comes from the one
        // with 3.
        while (eHumanLevel != LevelType.NONE && countCorporations(eHumanLevel) < MIN_CORPORATIONS_PER_LEVEL)
        {
            Corporation pMove = null;
            foreach (Corporation pCorporation in maCorporations)
            {
                if (!pCorporation.mbDead && pCorporation.meCurrentLevel != eHumanLevel &&
                    (pMove == null || pMove.meCurrentLevel == LevelType.NONE && pCorporation.meCurrentLevel != LevelType.NONE ||
                     pCorporation.meCurrentLevel != LevelType.NONE && countCorporations(pCorporation.meCurrentLevel) > countCorporations(pMove.meCurrentLevel)))
                {
                    pMove = pCorporation;
                }
            }
            // Stops when no live corporation is left elsewhere, so the level may stay below two.
            if (pMove == null)
            {
                break;
            }
            pMove.meCurrentLevel = eHumanLevel;
        }
    }

    // The human's answer to the turn's event; the option's effect goes to the corporation.
    public void doEventTurnOption(EventTurnOptionType eOption, Corporation pCorporation)
    {
        // NONE applies no effect but still clears the event.
        if (eOption != EventTurnOptionType.NONE)
        {
            switch (infos().eventTurnOption(eOption).mzType)
            {
                // Debt is kept negative: the loan adds 200,000 cash and 250,000 debt.
                case "EVENTTURNOPTION_ACCEPT_LOAN":
                    pCorporation.miMoney += EVENT_MONEY;
                    pCorporation.miDebt -= EVENT_MONEY + EVENT_MONEY / 4;
                    break;
                // Investing turns 200,000 cash into 300,000 of structures.
                case "EVENTTURNOPTION_INVEST":
                    pCorporation.miMoney -= EVENT_MONEY;
                    pCorporation.miStructures += EVENT_MONEY + EVENT_MONEY / 2;
                    break;
                // Half the structures, rounded down, become cash: 301 gives 150 cash and leaves
                // 151.
                case "EVENTTURNOPTION_SELL_STRUCTURES":
                    pCorporation.miMoney += pCorporation.miStructures / 2;
                    pCorporation.miStructures -= pCorporation.miStructures / 2;
                    break;
            }
        }
        meEventTurn = EventTurnType.NONE;
        // Ranks are taken again because the option changes share values.
        updateRanks();
    }

    public int countCorporations(LevelType eLevel)
    {
        // Dead corporations are not counted; passing NONE counts the living unseated ones.
        return maCorporations.Count(c => !c.mbDead && c.meCurrentLevel == eLevel);
    }

    // bTestFull: a level whose seats the others have all taken cannot be started.
    public bool canStartMission(LevelType eLevel, CorporationType eCorporation, bool bTestFull)
    {
        if (eLevel == LevelType.NONE || getLevelState(eLevel) != LevelState.OPENED || meCampaignState >= CampaignState.LOST)
        {
            return false;
        }
        Corporation pCorporation = getCorporation(eCorporation);
        if (pCorporation == null || pCorporation.mbDead)
        {
            return false;
        }
        // The corporation itself is left out of the count, so it can start a level it already sits
        // on. A level is full when four others sit there.
        return !bTestFull || maCorporations.Count(c => !c.mbDead && c != pCorporation && c.meCurrentLevel == eLevel) < MAX_CORPORATIONS_PER_LEVEL;
    }

    public EventLevelType getLevelEvent(LevelType eLevel) { return maeLevelEvent[(int)eLevel]; }
    public PerkType getLevelPerk(LevelType eLevel) { return maeLevelPerk[(int)eLevel]; }
    public int getLevelIncome(LevelType eLevel) { return maiLevelIncome[(int)eLevel]; }
    public ResourcePresenceType getLevelResourcePresence(LevelType eLevel) { return maeLevelResourcePresence[(int)eLevel]; }
    public LevelState getLevelState(LevelType eLevel) { return maeLevelState[(int)eLevel]; }
    public CorporationType getLevelWinner(LevelType eLevel) { return maeLevelWinner[(int)eLevel]; }
    public bool isLevelBlackMarket(LevelType eLevel, BlackMarketType eBlackMarket) { return maabLevelBlackMarket[(int)eLevel][(int)eBlackMarket]; }
    public int getResourcePrice(ResourceType eResource) { return maiResourcePrice[(int)eResource]; }
    public int getResourcePriceOffworld(ResourceType eResource) { return maiResourcePriceOffworld[(int)eResource]; }

    // The corporation's part of the level's income, by its colony shares.
    public int getLevelCorporationIncome(LevelType eLevel, CorporationType eCorporation)
    {
        Corporation pCorporation = getCorporation(eCorporation);
        int iShares;
        // With no entry, or zero or fewer shares, the corporation earns nothing here.
        if (pCorporation == null || !pCorporation.mdiLevelColonyShares.TryGetValue(eLevel, out iShares) || iShares <= 0)
        {
            return 0;
        }
        int iTotal = 0;
        foreach (Corporation pLoop in maCorporations)
        {
            int iLoopShares;
            if (pLoop.mdiLevelColonyShares.TryGetValue(eLevel, out iLoopShares))
            {
                iTotal += iLoopShares;
            }
        }
        // The level's income times this corporation's shares over all corporations' shares on the
        // level, dead ones included. The long product avoids overflow, and the division rounds
        // down: 50,000 with 3 of 5 shares gives 30,000.
        return (int)((long)getLevelIncome(eLevel) * iShares / iTotal);
    }

    // bHire: the cost of hiring the perk for good instead of for the next mission.
    public int getPerkCost(PerkType ePerk, bool bHire = false)
    {
        int iCost = infos().perk(ePerk).miCost;
        // With PERK_HIRE_COST_PERCENT at 200, a perk costing 10,000 costs 20,000 to hire.
        return bHire ? iCost * PERK_HIRE_COST_PERCENT / 100 : iCost;
    }

    public int getPerksAvailable(PerkType ePerk) { return maiPerksAvailable[(int)ePerk]; }
    public int getPerksBought(PerkType ePerk) { return maiPerksBought[(int)ePerk]; }

    // One hire for good per turn, and none in the final round.
    public bool canBuyPerk(CorporationType eCorporation, PerkType ePerk, bool bHire)
    {
        Corporation pCorporation = getCorporation(eCorporation);
        if (pCorporation == null || pCorporation.mbDead || getPerksAvailable(ePerk) <= getPerksBought(ePerk))
        {
            return false;
        }
        // Only one permanent hire per turn is allowed; meHiringPerk records it until startTurn
        // clears it.
        if (bHire && (pCorporation.meHiringPerk != PerkType.NONE || meCampaignState == CampaignState.FINAL_ROUND))
        {
            return false;
        }
        return pCorporation.miMoney >= getPerkCost(ePerk, bHire);
    }

    public void buyPerk(CorporationType eCorporation, PerkType ePerk, bool bHire)
    {
        if (!canBuyPerk(eCorporation, ePerk, bHire))
        {
            return;
        }
        Corporation pCorporation = getCorporation(eCorporation);
        pCorporation.miMoney -= getPerkCost(ePerk, bHire);
        // Both kinds of purchase take a copy from the pool.
        maiPerksBought[(int)ePerk]++;
        if (bHire)
        {
            pCorporation.maiPermPerkCount[(int)ePerk]++;
            pCorporation.meHiringPerk = ePerk;
        }
        else
        {
            pCorporation.maiTempPerkCount[(int)ePerk]++;
        }
    }

    // Undoes a purchase of this turn and pays its cost back.
    public void returnPerk(CorporationType eCorporation, PerkType ePerk, bool bHire)
    {
        Corporation pCorporation = getCorporation(eCorporation);
        List<int> aiCounts = bHire ? pCorporation.maiPermPerkCount : pCorporation.maiTempPerkCount;
        // A hire can only be returned in the turn it was made, while meHiringPerk still names it.
        // The refund equals the price paid for that kind of purchase.
        if (getPerksBought(ePerk) <= 0 || aiCounts[(int)ePerk] <= 0 || (bHire && pCorporation.meHiringPerk != ePerk))
        {
            return;
        }
        pCorporation.miMoney += getPerkCost(ePerk, bHire);
        maiPerksBought[(int)ePerk]--;
        aiCounts[(int)ePerk]--;
        if (bHire)
        {
            pCorporation.meHiringPerk = PerkType.NONE;
        }
    }

    // What the corporation's colony shares earn each turn.
    public int calculateIncome(CorporationType eCorporation)
    {
        // Sums the shares' income over every level; only closed levels have income set.
        int iIncome = 0;
        for (LevelType eLevel = 0; eLevel < infos().levelsNum(); eLevel++)
        {
            iIncome += getLevelCorporationIncome(eLevel, eCorporation);
        }
        return iIncome;
    }

    public int calculateSharePrice(Corporation pCorporation)
    {
        // A value of 3,400,000 gives 3,400; any value under 1,000,000 gives the floor of 1,000.
        return Math.Max(calculateShareValue(pCorporation) / 1000, 1000);
    }

    // Base, HQs, money, structures and labor, less the debt (negative, as in a game) at the
    // handicap's multiplier; the AIs also get the campaign handicap's stock.
    public int calculateShareValue(Corporation pCorporation)
    {
        long lValue = BASE_SHARE_VALUE;
        lValue += pCorporation.miHQs;
        lValue += pCorporation.miMoney;
        lValue += pCorporation.miStructures;
        lValue += calculatePerkValue(pCorporation);
        // The multiplier applies only to negative debt: a debt of -100,000 with a multiplier of 2
        // takes 200,000 off. Zero or positive debt is added as it is.
        lValue += (long)pCorporation.miDebt * ((pCorporation.miDebt < 0) ? infos().handicap(pCorporation.meHandicap).miDebtMultiplier : 1);
        if (pCorporation.meID != CorporationType.HUMAN)
        {
            // The AI stock comes from the campaign's handicap, not from the corporation's own.
            lValue += infos().handicap(meHandicap).miAICampaignStock;
        }
        // The long sum is clamped into int range instead of wrapping.
        return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, lValue));
    }

    public int calculatePerkValue(Corporation pCorporation)
    {
        int iValue = 0;
        for (PerkType ePerk = 0; ePerk < infos().perksNum(); ePerk++)
        {
            // Each counted copy adds the perk's base cost, so two copies of a 10,000 perk add
            // 20,000.
            iValue += pCorporation.getPerkCount(ePerk) * infos().perk(ePerk).miCost;
        }
        return iValue;
    }
}
