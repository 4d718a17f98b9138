using System;
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// The campaign: the corporations competing over the levels (missions) turn by turn, their perks,
/// income and shares, and the results of every finished mission.
/// </summary>
public class MCampaign
{
    const string CAMPAIGN_ISSUE = "The UI toolkit, the missing menu screens, popups and the campaign";

    // The outcome of one mission; the player lists are in the order of the mission's players.
    public class LevelResult
    {
        public LevelType meLevel;
        public CorporationType meWinner;
        public int miPopulation;
        public List<CorporationType> maePlayerIDs;
        public List<int> maiPlayerColonyShares;
        public List<int> maiPlayerProperties;
        public List<int> maiPlayerCash;
        public List<int> maiPlayerDebt;
        public List<int> maiPlayerStrategicAssets;
        public List<int> maiMeteorStatus;
        public List<int> maiOffworldStatus;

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

    int miTurn;
    CampaignState meCampaignState = CampaignState.NONE;
    HandicapType meHandicap = HandicapType.NONE;
    EventTurnType meEventTurn = EventTurnType.NONE;
    string mzEventText = string.Empty;
    List<Corporation> maCorporations = new List<Corporation>();
    List<TurnResult> maTurnResults = new List<TurnResult>();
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

    public TurnResult getTurnResult(int iTurn)
    {
        return maTurnResults[iTurn];
    }

    // Adds the result to the current turn's results.
    public void addResult(LevelResult result)
    {
        while (maTurnResults.Count <= miTurn)
        {
            maTurnResults.Add(new TurnResult());
        }
        maTurnResults[miTurn].mLevelResults.Add(result);
    }

    public static bool ValidSaveGame() { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void init(string playerName) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void start(ExecutiveType eExecutive, HandicapType eHandicap) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void Serialize(bool inGame) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void doTurn() { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void fillLevels() { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void doEventTurnOption(EventTurnOptionType eOption, Corporation pCorporation) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int countCorporations(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public bool canStartMission(LevelType eLevel, CorporationType eCorporation, bool bTestFull) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public EventLevelType getLevelEvent(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public PerkType getLevelPerk(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getLevelIncome(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getLevelCorporationIncome(LevelType eLevel, CorporationType eCorporation) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public ResourcePresenceType getLevelResourcePresence(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public LevelState getLevelState(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public CorporationType getLevelWinner(LevelType eLevel) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public bool isLevelBlackMarket(LevelType eLevel, BlackMarketType eBlackMarket) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getResourcePrice(ResourceType eResource) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getResourcePriceOffworld(ResourceType eResource) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getPerkCost(PerkType ePerk, bool bAfterPurchase = false) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getPerksAvailable(PerkType ePerk) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int getPerksBought(PerkType ePerk) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public bool canBuyPerk(CorporationType eCorporation, PerkType ePerk, bool bHire) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void buyPerk(CorporationType eCorporation, PerkType ePerk, bool bHire) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public void returnPerk(CorporationType eCorporation, PerkType ePerk, bool bHire) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int calculateIncome(CorporationType eCorporation) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int calculateSharePrice(Corporation pCorporation) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int calculateShareValue(Corporation pCorporation) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
    public int calculatePerkValue(Corporation pCorporation) { throw new NotImplementedException(CAMPAIGN_ISSUE); }
}
