/*
 * Holds one player's game state as the client sees it, and answers what that player may do and
 * what it costs: trading shares, buyouts, founding an HQ, claiming, building, sabotage, patents,
 * research, espionage and launches. The state lives in protected fields that SerializeClient
 * writes or reads in one fixed order. A set of dirty flags is exchanged first and decides which
 * fields travel when bAll is false; subclasses record changes with makeDirty. Cost methods turn
 * missing resources into money through getNeededResourceCost and the market client, and the can*
 * checks compare those costs with money or with stockpiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using OffworldInterfaces;

/// <summary>
/// Client-side player object. Every method reaches the game through mGame, so an instance built
/// with the parameterless constructor must have mGame assigned before anything else is called.
/// </summary>
public class PlayerClient : TextHelpers, IPlayerClient
{
	/// <summary>
	/// Game client behind every lookup. It stays null after the parameterless constructor, so
	/// gameClient() and infos() only work once it is set.
	/// </summary>
	protected IGameClient mGame = null;

	public PlayerClient() { }
	public PlayerClient(IGameClient pGame) { mGame = pGame; }

    protected static bool AI_LOGGING = Version.IsInternalBuild && true;

    private IGameClient gameClient()
	{
		return mGame;
	}

	protected IInfos infos()
	{
		return mGame.infos();
	}

    /// <summary>
    /// Each member gates one field or list in SerializeClient. FIRST is both the zero value and the
    /// flag for the identity fields (ever-human, player, team, personality, corporation, handicap,
    /// gender, color), which have no member of their own. NUM_TYPES is the bound for the loop in
    /// makeAllDirty and is never a real flag.
    /// </summary>
    public enum PlayerDirtyType
    {
        FIRST = 0,
        mzName,
        mzPseudonym,
        miMoney,
        miDebt,
        miClaims,
        miHQLevels,
        miEntertainment,
        miBaseSharePrice,
        miSharesAvailable,
        miColonySharesOwned,
        miStartTileID,
        miScans,
        miScanTime,
        miVisibleTiles,
        miManualSaleTime,
        miBlackMarketTime,
        miSabotagedCount,
        miEspionageShortageCount,
        miEspionageSurplusCount,
        miBondRatingChange,
        miDebtCut,
        miEntertainmentModifier,
        miPowerConsumptionModifier,
        miConnectedHQPowerProductionModifier,
        miAdjacentHQSabotageModifier,
        miPurchasedPlayersValue,
        mbHuman,
        mbConcede,
        mbAlive,
        mbHQFounded,
        mbRecycleScrap,
        mbAdjacentMining,
        mbTeleportation,
        mbGeothermalDiscovered,
        meHQ,
        meHQHighest,
        meHQClaimBonus,
        meBondRating,
        meEnergyResource,
        meGasResource,
        meBoughtByPlayer,
        maiResourceStockpile,
        maiResourceExtraCapacity,
        maiResourceRate,
        maiResourceInput,
        maiResourceOutput,
        maiResourceTraded,
        maiResourceProductionModifier,
        maiBlackMarketCount,
        maiSabotageCount,
        maiRealConstructionCount,
        maiBuildingCount,
        maiRealBuildingCount,
        maiBuildingClassLevel,
        maiHQUnlockCount,
        maiOrderCapacity,
        maiOrderRateModifier,
        maiSharesOwned,
        maiStockDelay,
        maiPerkCount,
        mabPlayerOptions,
        mabAutoSupplyBuildingInput,
        mabPatentStarted,
        mabPatentAcquired,
        mabBuildingFreeResource,
        mabAlternateGasResource,
        mabAlternatePowerResource,
        mabHoldResource,
        mabTeamShareResource,
        maeResourceLevelDiscovered,
        maeTechnologyLevelResearching,
        maeTechnologyLevelDiscovered,
        mMessageList,
        mTileSet,
        mHQSet,
        mConstructionSet,
        mBuildingSet,
        mUnitSet,
        maaOrderInfos,

        NUM_TYPES
    }

    /// <summary>
    /// Members changed since the last clearDirty. Because it is a set, marking the same field twice
    /// records it once, and isAnyDirty only needs the count.
    /// </summary>
    private HashSet<PlayerDirtyType> mseDirtyBits = new HashSet<PlayerDirtyType>();

    private bool isDirty(PlayerDirtyType eType)
    {
        return mseDirtyBits.Contains(eType);
    }

    public bool isAnyDirty()
    {
        return mseDirtyBits.Count > 0;
    }

    /// <summary>
    /// Subclasses call this after changing a field. Without the flag, a delta write (bAll false)
    /// leaves the change out and readers keep the old value.
    /// </summary>
    protected void makeDirty(PlayerDirtyType eType)
    {
        mseDirtyBits.Add(eType);
    }

    /// <summary>
    /// Walks every member from FIRST up to, but not including, NUM_TYPES. FIRST is therefore set
    /// too, so the next delta write also carries the identity fields that only FIRST gates.
    /// </summary>
    protected void makeAllDirty()
    {
        for (PlayerDirtyType i = 0; i < PlayerDirtyType.NUM_TYPES; i++)
        {
            makeDirty(i);
        }
    }

    public void clearDirty()
    {
        mseDirtyBits.Clear();
    }



	/// <summary>
	/// Each scalar below pairs with the enum member of the same name, except mbEverHuman, mePlayer,
	/// meTeam, mePersonality, meCorporation, meHandicap, meGender and meColor, which travel only
	/// under FIRST.
	/// </summary>
	protected string mzName = string.Empty;
	protected string mzPseudonym = string.Empty;
	protected int miMoney;
	protected int miDebt;
	protected int miClaims;
	protected int miHQLevels;
	protected int miEntertainment;
	protected int miBaseSharePrice;
	protected int miSharesAvailable;
	protected int miColonySharesOwned;
	/// <summary>
	/// -1 means no start tile has been assigned yet; startTile passes the value straight to
	/// tileClient.
	/// </summary>
	protected int miStartTileID = -1;
	protected int miScans;
	protected int miScanTime;
	protected int miVisibleTiles;
	protected int miManualSaleTime;
	/// <summary>
	/// Starts at -1. canBlackMarket blocks delayed items only while this is above 0.
	/// </summary>
	protected int miBlackMarketTime = -1;
	protected int miSabotagedCount;
	protected int miEspionageShortageCount;
	protected int miEspionageSurplusCount;
	protected int miBondRatingChange;
	protected int miDebtCut;
	protected int miEntertainmentModifier;
	protected int miPowerConsumptionModifier;
	protected int miConnectedHQPowerProductionModifier;
	protected int miAdjacentHQSabotageModifier;
	protected int miPurchasedPlayersValue;

	protected bool mbHuman;
	protected bool mbConcede;
	protected bool mbEverHuman;
	protected bool mbAlive;
	protected bool mbHQFounded;
	protected bool mbRecycleScrap;
	protected bool mbAdjacentMining;
	protected bool mbTeleportation;
	protected bool mbGeothermalDiscovered;

	protected PlayerType mePlayer = PlayerType.NONE;
	protected TeamType meTeam = TeamType.NONE;
	protected PersonalityType mePersonality = PersonalityType.NONE;
	protected CorporationType meCorporation = CorporationType.NONE;
	protected HQType meHQ = HQType.NONE;
	protected HQLevelType meHQHighest;
	protected HQLevelType meHQClaimBonus = HQLevelType.NONE;
	protected BondType meBondRating;
	protected ResourceType meEnergyResource = ResourceType.NONE;
	protected ResourceType meGasResource = ResourceType.NONE;
	protected GenderType meGender;
	protected HandicapType meHandicap = HandicapType.NONE;
	/// <summary>
	/// Starts at ColorType.NUM_TYPES, past the last real color, until serialization supplies one.
	/// </summary>
	protected ColorType meColor = ColorType.NUM_TYPES;
	protected PlayerType meBoughtByPlayer = PlayerType.NONE;

	/// <summary>
	/// Stockpiles are kept in thousandths of a whole unit: getWholeResourceStockpile divides by
	/// 1000, so 2500 reads as 2 whole units. These lists start empty and the getters index them
	/// directly, so they must be filled (SerializeClient sizes them from infos()) before any getter
	/// runs.
	/// </summary>
	protected List<int> maiResourceStockpile = new List<int>();
	protected List<int> maiResourceExtraCapacity = new List<int>();
	protected List<int> maiResourceRate = new List<int>();
	protected List<int> maiResourceInput = new List<int>();
	protected List<int> maiResourceOutput = new List<int>();
	protected List<int> maiResourceTraded = new List<int>();
	protected List<int> maiResourceProductionModifier = new List<int>();
	protected List<int> maiBlackMarketCount = new List<int>();
	protected List<int> maiSabotageCount = new List<int>();
	protected List<int> maiRealConstructionCount = new List<int>();
	protected List<int> maiBuildingCount = new List<int>();
	protected List<int> maiRealBuildingCount = new List<int>();
	protected List<int> maiBuildingClassLevel = new List<int>();
	protected List<int> maiHQUnlockCount = new List<int>();
	protected List<int> maiOrderCapacity = new List<int>();
	protected List<int> maiOrderRateModifier = new List<int>();
	/// <summary>
	/// Shares this player holds in each player's stock, indexed by PlayerType and sized to the
	/// player count.
	/// </summary>
	protected List<int> maiSharesOwned = new List<int>();
	/// <summary>
	/// Per player, the turn count before which that player's shares cannot be traded;
	/// isBuySharesInCooldown compares it with getTurnCount.
	/// </summary>
	protected List<int> maiStockDelay = new List<int>();
	protected List<int> maiPerkCount = new List<int>();
	protected List<bool> mabPlayerOptions = new List<bool>();
	protected List<bool> mabAutoSupplyBuildingInput = new List<bool>();
	protected List<bool> mabPatentStarted = new List<bool>();
	protected List<bool> mabPatentAcquired = new List<bool>();
	protected List<bool> mabBuildingFreeResource = new List<bool>();
	protected List<bool> mabAlternateGasResource = new List<bool>();
	protected List<bool> mabAlternatePowerResource = new List<bool>();
	protected List<bool> mabHoldResource = new List<bool>();
	protected List<bool> mabTeamShareResource = new List<bool>();
	protected List<ResourceLevelType> maeResourceLevelDiscovered = new List<ResourceLevelType>();
	protected List<TechnologyLevelType> maeTechnologyLevelResearching = new List<TechnologyLevelType>();
	protected List<TechnologyLevelType> maeTechnologyLevelDiscovered = new List<TechnologyLevelType>();
	protected LinkedList<MessageInfo> mMessageList = new LinkedList<MessageInfo>();
	/// <summary>
	/// The object lists hold IDs, not objects. Callers resolve them through tileClient, hqClient,
	/// constructionClient, buildingClient or unitClient.
	/// </summary>
	protected List<int> maTiles = new List<int>();
	protected List<int> maHQs = new List<int>();
	protected List<int> maConstructions = new List<int>();
	protected List<int> maBuildings = new List<int>();
	protected List<int> maUnits = new List<int>();
	/// <summary>
	/// One linked list of orders per OrderType, read by getOrderInfos and getRealOrderCount.
	/// </summary>
	protected List<LinkedList<OrderInfo>> maaOrderInfos = new List<LinkedList<OrderInfo>>();


	/// <summary>
	/// Both public wrappers pass their stream here, so this one sequence is the wire format for
	/// writing and for reading. Any field added, removed or moved changes both directions at once.
	/// The dirty set goes first, so on reading, the isDirty tests below use the set the writer had.
	/// With bAll true every field is exchanged whatever the flags say. Array lengths come from
	/// infos() and the player count, so both ends must agree on those.
	/// </summary>
	void SerializeClient(object stream, bool bAll)
	{
		SimplifyIO.Data(stream, ref mseDirtyBits, "DirtyBits");

		if (isDirty(PlayerDirtyType.mzName) || bAll)
			SimplifyIO.Data(stream, ref mzName, "Name");
		if (isDirty(PlayerDirtyType.mzPseudonym) || bAll)
			SimplifyIO.Data(stream, ref mzPseudonym, "Psuedonym");
		if (isDirty(PlayerDirtyType.miMoney) || bAll)
			SimplifyIO.Data(stream, ref miMoney, "Money");
		if (isDirty(PlayerDirtyType.miDebt) || bAll)
			SimplifyIO.Data(stream, ref miDebt, "Debt");
		if (isDirty(PlayerDirtyType.miClaims) || bAll)
			SimplifyIO.Data(stream, ref miClaims, "Claims");
		if (isDirty(PlayerDirtyType.miHQLevels) || bAll)
			SimplifyIO.Data(stream, ref miHQLevels, "HQLevel");
		if (isDirty(PlayerDirtyType.miEntertainment) || bAll)
			SimplifyIO.Data(stream, ref miEntertainment, "Entertainment");
		if (isDirty(PlayerDirtyType.miBaseSharePrice) || bAll)
			SimplifyIO.Data(stream, ref miBaseSharePrice, "BaseSharePrice");
		if (isDirty(PlayerDirtyType.miSharesAvailable) || bAll)
			SimplifyIO.Data(stream, ref miSharesAvailable, "SharesAvailable");
		if (isDirty(PlayerDirtyType.miColonySharesOwned) || bAll)
			SimplifyIO.Data(stream, ref miColonySharesOwned, "ColonySharesOwned");
		if (isDirty(PlayerDirtyType.miStartTileID) || bAll)
			SimplifyIO.Data(stream, ref miStartTileID, "miStartTileID");
		if (isDirty(PlayerDirtyType.miScans) || bAll)
			SimplifyIO.Data(stream, ref miScans, "Scans");
		if (isDirty(PlayerDirtyType.miScanTime) || bAll)
			SimplifyIO.Data(stream, ref miScanTime, "ScanTime");
		if (isDirty(PlayerDirtyType.miVisibleTiles) || bAll)
			SimplifyIO.Data(stream, ref miVisibleTiles, "VisibleTiles");
		if (isDirty(PlayerDirtyType.miManualSaleTime) || bAll)
			SimplifyIO.Data(stream, ref miManualSaleTime, "ManualSaleTime");
		if (isDirty(PlayerDirtyType.miBlackMarketTime) || bAll)
			SimplifyIO.Data(stream, ref miBlackMarketTime, "BlackMarketTime");
		if (isDirty(PlayerDirtyType.miSabotagedCount) || bAll)
			SimplifyIO.Data(stream, ref miSabotagedCount, "SabotagedCount");
		if (isDirty(PlayerDirtyType.miEspionageShortageCount) || bAll)
			SimplifyIO.Data(stream, ref miEspionageShortageCount, "EspionageShortageCount");
		if (isDirty(PlayerDirtyType.miEspionageSurplusCount) || bAll)
			SimplifyIO.Data(stream, ref miEspionageSurplusCount, "EspionageSurplusCount");
		if (isDirty(PlayerDirtyType.miBondRatingChange) || bAll)
			SimplifyIO.Data(stream, ref miBondRatingChange, "BondRatingChange");
		if (isDirty(PlayerDirtyType.miDebtCut) || bAll)
			SimplifyIO.Data(stream, ref miDebtCut, "DebtCut");
		if (isDirty(PlayerDirtyType.miEntertainmentModifier) || bAll)
			SimplifyIO.Data(stream, ref miEntertainmentModifier, "EntertainmentModifier");
		if (isDirty(PlayerDirtyType.miPowerConsumptionModifier) || bAll)
			SimplifyIO.Data(stream, ref miPowerConsumptionModifier, "PowerConsumptionModifier");
		if (isDirty(PlayerDirtyType.miConnectedHQPowerProductionModifier) || bAll)
			SimplifyIO.Data(stream, ref miConnectedHQPowerProductionModifier, "ConnectedHQPowerProductionModifier");
		if (isDirty(PlayerDirtyType.miAdjacentHQSabotageModifier) || bAll)
			SimplifyIO.Data(stream, ref miAdjacentHQSabotageModifier, "AdjacentHQSabotageModifier");
		if (isDirty(PlayerDirtyType.miPurchasedPlayersValue) || bAll)
			SimplifyIO.Data(stream, ref miPurchasedPlayersValue, "PurchasedPlayersValue");
		if (isDirty(PlayerDirtyType.mbHuman) || bAll)
			SimplifyIO.Data(stream, ref mbHuman, "Human");
		if (isDirty(PlayerDirtyType.mbConcede) || bAll)
			SimplifyIO.Data(stream, ref mbConcede, "Concede");
		// mbEverHuman has no flag of its own and is exchanged only when FIRST is set or bAll is
		// true.
		if (isDirty(PlayerDirtyType.FIRST) || bAll)
			SimplifyIO.Data(stream, ref mbEverHuman, "EverHuman");
		if (isDirty(PlayerDirtyType.mbAlive) || bAll)
			SimplifyIO.Data(stream, ref mbAlive, "Alive");
		if (isDirty(PlayerDirtyType.mbHQFounded) || bAll)
			SimplifyIO.Data(stream, ref mbHQFounded, "HQFounded");
		if (isDirty(PlayerDirtyType.mbRecycleScrap) || bAll)
			SimplifyIO.Data(stream, ref mbRecycleScrap, "RecycleScrap");
		if (isDirty(PlayerDirtyType.mbAdjacentMining) || bAll)
			SimplifyIO.Data(stream, ref mbAdjacentMining, "AdjacentMining");
		if (isDirty(PlayerDirtyType.mbTeleportation) || bAll)
			SimplifyIO.Data(stream, ref mbTeleportation, "Teleportation");
		if (isDirty(PlayerDirtyType.mbGeothermalDiscovered) || bAll)
			SimplifyIO.Data(stream, ref mbGeothermalDiscovered, "GeothermalDiscovered");
		// Player, team, personality and corporation identity all ride on FIRST, so a delta write
		// carries them only after makeDirty(FIRST) or makeAllDirty.
		if (isDirty(PlayerDirtyType.FIRST) || bAll)
			SimplifyIO.Data(stream, ref mePlayer, "Player");
		if (isDirty(PlayerDirtyType.FIRST) || bAll)
			SimplifyIO.Data(stream, ref meTeam, "Player");
		if (isDirty(PlayerDirtyType.FIRST) || bAll)
			SimplifyIO.Data(stream, ref mePersonality, "Personality");
		if (isDirty(PlayerDirtyType.FIRST) || bAll)
			SimplifyIO.Data(stream, ref meCorporation, "Corporation");
		if (isDirty(PlayerDirtyType.meHQ) || bAll)
			SimplifyIO.Data(stream, ref meHQ, "HQ");
		if (isDirty(PlayerDirtyType.meHQHighest) || bAll)
			SimplifyIO.Data(stream, ref meHQHighest, "HQHighest");
		if (isDirty(PlayerDirtyType.meHQClaimBonus) || bAll)
			SimplifyIO.Data(stream, ref meHQClaimBonus, "HQClaimBonus");
		if (isDirty(PlayerDirtyType.meBondRating) || bAll)
			SimplifyIO.Data(stream, ref meBondRating, "BondRating");
		if (isDirty(PlayerDirtyType.meEnergyResource) || bAll)
			SimplifyIO.Data(stream, ref meEnergyResource, "EnergyResource");
		if (isDirty(PlayerDirtyType.meGasResource) || bAll)
			SimplifyIO.Data(stream, ref meGasResource, "GasResource");
		if (isDirty(PlayerDirtyType.meBoughtByPlayer) || bAll)
			SimplifyIO.Data(stream, ref meBoughtByPlayer, "BoughtByPlayer");
		// Handicap, gender and color share one FIRST test and are exchanged together, in this
		// order.
		if (isDirty(PlayerDirtyType.FIRST) || bAll)
		{
			SimplifyIO.Data(stream, ref meHandicap, "Handicap");
			SimplifyIO.Data(stream, ref meGender, "Gender");
			SimplifyIO.Data(stream, ref meColor, "Color");
		}
		// The per-resource arrays use resourcesNum as their length. A reader whose infos report a
		// different count would read the wrong number of entries.
		if (isDirty(PlayerDirtyType.maiResourceStockpile) || bAll)
			SimplifyIO.Data(stream, ref maiResourceStockpile, (int)infos().resourcesNum(), "ResourceStockpile_");
		if (isDirty(PlayerDirtyType.maiResourceExtraCapacity) || bAll)
			SimplifyIO.Data(stream, ref maiResourceExtraCapacity, (int)infos().resourcesNum(), "ResourceExtraCapacity_");
		if (isDirty(PlayerDirtyType.maiResourceRate) || bAll)
			SimplifyIO.Data(stream, ref maiResourceRate, (int)infos().resourcesNum(), "ResourceRate_");
		if (isDirty(PlayerDirtyType.maiResourceInput) || bAll)
			SimplifyIO.Data(stream, ref maiResourceInput, (int)infos().resourcesNum(), "ResourceInput_");
		if (isDirty(PlayerDirtyType.maiResourceOutput) || bAll)
			SimplifyIO.Data(stream, ref maiResourceOutput, (int)infos().resourcesNum(), "ResourceOutput_");
		if (isDirty(PlayerDirtyType.maiResourceTraded) || bAll)
			SimplifyIO.Data(stream, ref maiResourceTraded, (int)infos().resourcesNum(), "ResourceTraded_");
		if (isDirty(PlayerDirtyType.maiResourceProductionModifier) || bAll)
			SimplifyIO.Data(stream, ref maiResourceProductionModifier, (int)infos().resourcesNum(), "ResourceProductionModifier_");
		if (isDirty(PlayerDirtyType.maiBlackMarketCount) || bAll)
			SimplifyIO.Data(stream, ref maiBlackMarketCount, (int)infos().blackMarketsNum(), "BlackMarketCount_");
		if (isDirty(PlayerDirtyType.maiSabotageCount) || bAll)
			SimplifyIO.Data(stream, ref maiSabotageCount, (int)infos().sabotagesNum(), "SabotageCount_");
		if (isDirty(PlayerDirtyType.maiRealConstructionCount) || bAll)
			SimplifyIO.Data(stream, ref maiRealConstructionCount, (int)infos().buildingsNum(), "RealConstructionCount_");
		if (isDirty(PlayerDirtyType.maiBuildingCount) || bAll)
			SimplifyIO.Data(stream, ref maiBuildingCount, (int)infos().buildingsNum(), "BuildingCount_");
		if (isDirty(PlayerDirtyType.maiRealBuildingCount) || bAll)
			SimplifyIO.Data(stream, ref maiRealBuildingCount, (int)infos().buildingsNum(), "RealBuildingCount_");
		if (isDirty(PlayerDirtyType.maiBuildingClassLevel) || bAll)
			SimplifyIO.Data(stream, ref maiBuildingClassLevel, (int)infos().buildingClassesNum(), "BuildingClassLevel_");
		if (isDirty(PlayerDirtyType.maiHQUnlockCount) || bAll)
			SimplifyIO.Data(stream, ref maiHQUnlockCount, (int)infos().HQsNum(), "HQUnlock_");
		// Order capacity, order rate modifier and player options are exchanged with a fixed length
		// of 4 rather than a count taken from infos().
		if (isDirty(PlayerDirtyType.maiOrderCapacity) || bAll)
			SimplifyIO.Data(stream, ref maiOrderCapacity, 4, "OrderCapacity_");
		if (isDirty(PlayerDirtyType.maiOrderRateModifier) || bAll)
			SimplifyIO.Data(stream, ref maiOrderRateModifier, 4, "OrderRateModifier_");
		// Share holdings and stock delays are sized by the player count, one entry per PlayerType.
		if (isDirty(PlayerDirtyType.maiSharesOwned) || bAll)
			SimplifyIO.Data(stream, ref maiSharesOwned, (int)gameClient().getNumPlayers(), "SharesOwned");
		if (isDirty(PlayerDirtyType.maiStockDelay) || bAll)
			SimplifyIO.Data(stream, ref maiStockDelay, (int)gameClient().getNumPlayers(), "StockDelay");
		if (isDirty(PlayerDirtyType.maiPerkCount) || bAll)
			SimplifyIO.Data(stream, ref maiPerkCount, (int)infos().perksNum(), "PerkCount");
		if (isDirty(PlayerDirtyType.mabPlayerOptions) || bAll)
			SimplifyIO.Data(stream, ref mabPlayerOptions, 4, "PlayerOptions_");
		if (isDirty(PlayerDirtyType.mabAutoSupplyBuildingInput) || bAll)
			SimplifyIO.Data(stream, ref mabAutoSupplyBuildingInput, (int)infos().buildingsNum(), "AutoSupplyBuildingInput");
		if (isDirty(PlayerDirtyType.mabPatentStarted) || bAll)
			SimplifyIO.Data(stream, ref mabPatentStarted, (int)infos().patentsNum(), "PatentStarted_");
		if (isDirty(PlayerDirtyType.mabPatentAcquired) || bAll)
			SimplifyIO.Data(stream, ref mabPatentAcquired, (int)infos().patentsNum(), "PatentAcquired_");
		if (isDirty(PlayerDirtyType.mabBuildingFreeResource) || bAll)
			SimplifyIO.Data(stream, ref mabBuildingFreeResource, (int)infos().resourcesNum(), "BuildingFreeResource_");
		if (isDirty(PlayerDirtyType.mabAlternateGasResource) || bAll)
			SimplifyIO.Data(stream, ref mabAlternateGasResource, (int)infos().resourcesNum(), "AlternateGasResource_");
		if (isDirty(PlayerDirtyType.mabAlternatePowerResource) || bAll)
			SimplifyIO.Data(stream, ref mabAlternatePowerResource, (int)infos().resourcesNum(), "AlternatePowerResource_");
		if (isDirty(PlayerDirtyType.mabHoldResource) || bAll)
			SimplifyIO.Data(stream, ref mabHoldResource, (int)infos().resourcesNum(), "HoldResource_");
		if (isDirty(PlayerDirtyType.mabTeamShareResource) || bAll)
			SimplifyIO.Data(stream, ref mabTeamShareResource, (int)infos().resourcesNum(), "TeamShareResource_");
		if (isDirty(PlayerDirtyType.maeResourceLevelDiscovered) || bAll)
			SimplifyIO.Data(stream, ref maeResourceLevelDiscovered, (int)infos().resourcesNum(), "ResourcesDiscovered_");
		if (isDirty(PlayerDirtyType.maeTechnologyLevelResearching) || bAll)
			SimplifyIO.Data(stream, ref maeTechnologyLevelResearching, (int)infos().technologiesNum(), "TechnologyLevelResearching_");
		if (isDirty(PlayerDirtyType.maeTechnologyLevelDiscovered) || bAll)
			SimplifyIO.Data(stream, ref maeTechnologyLevelDiscovered, (int)infos().technologiesNum(), "TechnologyLevelDiscovered_");
		// Messages and order lists go through SimplifyIOGame with their own formats and no label,
		// unlike the fields above.
		if (isDirty(PlayerDirtyType.mMessageList) || bAll)
			SimplifyIOGame.MessageData(stream, ref mMessageList);
		if (isDirty(PlayerDirtyType.mTileSet) || bAll)
			SimplifyIO.Data(stream, ref maTiles, "TileSet");
		if (isDirty(PlayerDirtyType.mHQSet) || bAll)
			SimplifyIO.Data(stream, ref maHQs, "HQSet");
		if (isDirty(PlayerDirtyType.mConstructionSet) || bAll)
			SimplifyIO.Data(stream, ref maConstructions, "ConstructionSet");
		if (isDirty(PlayerDirtyType.mBuildingSet) || bAll)
			SimplifyIO.Data(stream, ref maBuildings, "BuildingSet");
		if (isDirty(PlayerDirtyType.mUnitSet) || bAll)
			SimplifyIO.Data(stream, ref maUnits, "UnitSet");
		if (isDirty(PlayerDirtyType.maaOrderInfos) || bAll)
			SimplifyIOGame.OrderData(stream, ref maaOrderInfos);
	}	// SerializeClient

	/// <summary>
	/// bAll must be the same on both ends. If the writer sends every field while the reader only
	/// reads the dirty ones, the rest of the stream is misread.
	/// </summary>
	public void writeClientValues(BinaryWriter stream, bool bAll)
	{
		SerializeClient(stream, bAll);
	}
    public void readClientValues(BinaryReader stream, bool bAll)
    {
        SerializeClient(stream, bAll);
    }

    /// <summary>
    /// Shares a player must keep in their own company. With MAJORITY_BUYOUT this is 2 in games
    /// under four players and 1 otherwise; without the option it is 0, so the last own share can be
    /// sold.
    /// </summary>
    protected int getStartingShares()
	{
		if (gameClient().isGameOption(GameOptionType.MAJORITY_BUYOUT))
		{
			if ((int)gameClient().getNumPlayers() < 4)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Looks up ePlayer's client and prices a share of ePlayer's stock with that client's
	/// availability shifted by iSharesAvailable, then scales it by SHARE_PURCHASE_SIZE per
	/// thousand. For example, a price of 20000 with a purchase size of 500 gives 20000*500/1000 =
	/// 10000.
	/// </summary>
	public int getBuySharePrice(PlayerType ePlayer, int iSharesAvailable = 0)
	{
		PlayerClient playerClient = (PlayerClient)gameClient().playerClient(ePlayer);
		int iPrice = playerClient.getSharePrice(iSharesAvailable);
		iPrice *= infos().Globals.SHARE_PURCHASE_SIZE;
		iPrice /= 1000;
		return iPrice;
	}

	/// <summary>
	/// Same scaling as the buy price, but priced as if one more share were available, which lowers
	/// demand, and then cut to 90%. Example: 20000 with a purchase size of 1000 gives 20000, then
	/// 18000.
	/// </summary>
	public int getSellSharePrice(PlayerType ePlayer)
	{
		PlayerClient playerClient = (PlayerClient)gameClient().playerClient(ePlayer);
		int iPrice = playerClient.getSharePrice(1);
		iPrice *= infos().Globals.SHARE_PURCHASE_SIZE;
		iPrice /= 1000;
		iPrice *= 9;
		iPrice /= 10;
		return iPrice;
	}

	/// <summary>
	/// Price of the shares eOwningPlayer holds in ePlayer, times iMultiplier; every share is valued
	/// at the current buy price.
	/// </summary>
	protected int getStockBuyoutPrice(PlayerType ePlayer, PlayerType eOwningPlayer, int iMultiplier)
	{
		return getBuySharePrice(ePlayer) * gameClient().playerClient(eOwningPlayer).getSharesOwned(ePlayer) * iMultiplier;
	}

	/// <summary>
	/// Cost for this player to buy out ePlayer. Shares held by players on other teams are bought
	/// back at twice the buy price, and so are the shares still on the market. Shares held by this
	/// player's own team, including this player, cost nothing.
	/// </summary>
	public int getTotalBuyoutPrice(PlayerType ePlayer)
	{
		int iGross = 0;

		for (PlayerType iPlayerLoop = 0; iPlayerLoop < gameClient().getNumPlayers(); iPlayerLoop++)
		{
			// opponents' shares are worth two normal share prices
			if (gameClient().playerClient(iPlayerLoop).getTeam() != getTeam())
			{
				iGross += getStockBuyoutPrice(ePlayer, iPlayerLoop, 2);
			}
		}

		iGross += getBuySharePrice(ePlayer) * gameClient().playerClient(ePlayer).getSharesAvailable() * 2;
		return iGross;
	}

	/// <summary>
	/// How far this player's liquid wealth (money plus the sale value of every tradable stockpile)
	/// covers a buyout, as a percentage capped at 100. SEVEN_DAYS games have no buyouts and always
	/// return 0, and so does a zero price.
	/// </summary>
	public int getBuyoutPercent(PlayerType ePlayer)
	{
		if(gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			return 0;
		}

		int iCash = getMoney();
		
		foreach(InfoResource pResource in infos().resources())
		{
			if (pResource.mbTrade)
			{
				iCash += gameClient().marketClient().calculateSellRevenue(pResource.meType, getWholeResourceStockpile(pResource.meType, false), 1);
			}
		}

		// Under MAJORITY_BUYOUT, when enough shares are within reach (owned plus available is more
		// than half), only the shares needed for a majority are priced, not the full buyout.
		if (gameClient().isGameOption(GameOptionType.MAJORITY_BUYOUT) && getSharesOwned(ePlayer) + gameClient().playerClient(ePlayer).getSharesAvailable() > infos().Globals.INITIAL_TOTAL_SHARES / 2)
		{
			int iBuyPrice = 0;
			// Adds one share price per step until owned plus i passes half. Example: 10 total
			// shares, 3 owned: i runs 0, 1, 2, reaching 6 shares. Each -i lowers the availability
			// used for pricing, so each further share costs more through the demand modifier.
			for (int i = 0; getSharesOwned(ePlayer) + i <= infos().Globals.INITIAL_TOTAL_SHARES / 2; i++)
			{
				iBuyPrice += getBuySharePrice(ePlayer, -i);
			}
			if (iBuyPrice > 0)
			{
				return Math.Min(100, (iCash * 100) / iBuyPrice);
			}
			else
			{
				return 0;
			}
		}
		else
		{
			int iBuyoutPrice = getTotalBuyoutPrice(ePlayer);
			if (iBuyoutPrice > 0)
			{
				return Math.Min(100, (iCash * 100) / iBuyoutPrice);
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// A stock delay that is still ahead of the current turn count blocks all trading in that
	/// player's stock, including selling and buyouts.
	/// </summary>
	public bool isBuySharesInCooldown(PlayerType ePlayer)
	{
		if(getStockDelay(ePlayer) > gameClient().getTurnCount())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Buyout rules in order: no SEVEN_DAYS, a stock market in the rules set, a living target, and
	/// no cooldown. After that, the AI_BUYOUT restriction applies, and there must be shares held
	/// outside this team or on the market. The money test is optional, so callers can ask whether a
	/// buyout is possible at all.
	/// </summary>
	public bool canBuyout(PlayerType ePlayer, bool bTestMoney)
	{
		if(gameClient().isGameOption(GameOptionType.SEVEN_DAYS))	
		{
			return false;
		}

		if (infos().rulesSet(gameClient().getRulesSet()).mbNoStockMarket)
		{
			return false;
		}

		if (!gameClient().playerClient(ePlayer).isAlive())
		{
			return false;
		}

		if (isBuySharesInCooldown(ePlayer))
			return false;

		// With AI_BUYOUT, two players on different teams who have both been human cannot buy each
		// other out while any AI player is alive.
		if (gameClient().isGameOption(GameOptionType.AI_BUYOUT))
			if (getTeam() != gameClient().playerClient(ePlayer).getTeam())
				if (wasEverHuman() && gameClient().playerClient(ePlayer).wasEverHuman())
					if(gameClient().countAIPlayersAlive() > 0)
						return false;

		// Counts the target's shares that a buyout would have to acquire: those on the market plus
		// those held by players on other teams. If none exist, there is nothing to buy.
		int iSharesAvailable = gameClient().playerClient(ePlayer).getSharesAvailable();
		for (PlayerType iPlayerLoop = 0; iPlayerLoop < gameClient().getNumPlayers(); iPlayerLoop++)
		{
			IPlayerClient playerClient = gameClient().playerClient(iPlayerLoop);

			if (playerClient.getTeam() != getTeam())
			{
				iSharesAvailable += playerClient.getSharesOwned(ePlayer);
			}
		}

		if (iSharesAvailable == 0)
		{
			return false;
		}

		if(bTestMoney && getMoney() < getTotalBuyoutPrice(ePlayer))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same gates as canBuyout, but it needs at least one share on the market and compares money
	/// with a single share's price instead of the whole buyout.
	/// </summary>
	public bool canBuyShares(PlayerType ePlayer, bool bTestMoney)
	{
		if (gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			return false;
		}

		if (infos().rulesSet(gameClient().getRulesSet()).mbNoStockMarket)
		{
			return false;
		}

		if (!gameClient().playerClient(ePlayer).isAlive())
		{
			return false;
		}

		if (gameClient().playerClient(ePlayer).getSharesAvailable() == 0)
		{
			return false;
		}

		if (isBuySharesInCooldown(ePlayer))
			return false;

		if(bTestMoney && getMoney() < getBuySharePrice(ePlayer))
		{
			return false;
		}

		if (gameClient().isGameOption(GameOptionType.AI_BUYOUT))
			if (getTeam() != gameClient().playerClient(ePlayer).getTeam())
				if (wasEverHuman() && gameClient().playerClient(ePlayer).wasEverHuman())
					if (gameClient().countAIPlayersAlive() > 0)
						return false;

		return true;
	}

	public bool canSellShares(PlayerType ePlayer)
	{
		if (gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			return false;
		}

		if (infos().rulesSet(gameClient().getRulesSet()).mbNoStockMarket)
		{
			return false;
		}

		if (!gameClient().playerClient(ePlayer).isAlive())
		{
			return false;
		}

		if(getSharesOwned(ePlayer) == 0)
		{
			return false;
		}

		// A player may not sell their own stock down to or below the starting holding from
		// getStartingShares, so with 2 starting shares the third-last is the last one that can be
		// sold.
		if(ePlayer == getPlayer() && getSharesOwned(ePlayer) <= getStartingShares())
		{
			return false;
		}

		if (isBuySharesInCooldown(ePlayer))
			return false;

		return true;
	}

	/// <summary>
	/// Colony shares exist only in SEVEN_DAYS games with a stock market. Both the colony's maximum
	/// population and its labor must have reached the colony cap, and this player must have founded
	/// an HQ.
	/// </summary>
	public bool canBuyColonyShares(bool bTestMoney)
	{
		if (infos().rulesSet(gameClient().getRulesSet()).mbNoStockMarket)
		{
			return false;
		}

		if (!gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			return false;
		}

		if(gameClient().getMaxPopulation() < gameClient().getColonyCap() || gameClient().getLabor() < gameClient().getColonyCap())
		{
			return false;
		}

		if (!isHQFounded())
		{
			return false;
		}

		if (bTestMoney && getMoney() < gameClient().getBuySharePrice())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// The money part of a module's price is half the colony share price; getModuleMoneyCost adds
	/// the cost of buying any resources the player lacks.
	/// </summary>
	public int getModuleShareCost()
	{
		return gameClient().getSharePrice() / 2;
	}

	public int getModuleMoneyCost(ModuleType eModule)
	{
		int iCost = getModuleShareCost();

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			iCost += getNeededResourceCost(eResource, infos().module(eModule).maiResourceCost[(int)eResource]);
		}

		return iCost;
	}

	/// <summary>
	/// For a human under the rules set's NoAutoBuy flag, any nonzero money cost means a resource is
	/// missing and cannot be bought automatically, so it fails. Everyone else only needs the money.
	/// </summary>
	public bool canBuyColonyModule(ModuleType eModule, bool bTestMoney)
	{
		if (!gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			return false;
		}

		if (infos().rulesSet(gameClient().getRulesSet()).mbNoColony)
		{
			return false;
		}

		if (!gameClient().canSpreadModule(eModule))
		{
			return false;
		}

		if (bTestMoney)
		{
			int iCost = getModuleMoneyCost(eModule);
			if (isHuman() && infos().rulesSet(gameClient().getRulesSet()).mbNoAutoBuy)
			{
				if (iCost > 0)
				{
					return false;
				}
			}
			else
			{
				if (iCost > getMoney())
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Debt is held as a negative number, hence -getDebt(). The payment is the smallest of the
	/// outstanding debt, the standard or big installment, and the cash on hand. Example: debt
	/// -3000, installment 5000, money 2000 pays 2000.
	/// </summary>
	public int getDebtPayment(bool bBigPayment)
	{
		return Math.Min(-getDebt(), Math.Min(bBigPayment ? infos().Globals.DEBT_PAYMENT_BIG : infos().Globals.DEBT_PAYMENT, getMoney()));
	}

	public bool canPayDebt(bool bBigPayment)
	{
		if(getDebt() == 0)
		{
			return false;
		}

		if(getMoney() < getDebtPayment(bBigPayment))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Blocks bidding on a tile auction for a tile this team really owns, and blocks outbidding a
	/// teammate once the bid has reached 10000.
	/// </summary>
	public bool canBid()
	{
		if (gameClient().getAuction() == AuctionType.TILE && gameClient().auctionTileClient().getRealTeam() == getTeam())
		{
			return false;
		}

		if (gameClient().getAuctionBid() >= 10000 && gameClient().getAuctionLeader() != PlayerType.NONE && gameClient().playerClient(gameClient().getAuctionLeader()).getTeam() == getTeam())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Base cost scaled by a per-team-count table and the handicap modifier, then raised once for
	/// each earlier purchase. With fewer than four players, this player's own purchases also count
	/// and each compounds 25%; otherwise only the game-wide count is used, at 50% each.
	/// </summary>
	public int getBlackMarketCost(BlackMarketType eBlackMarket)
	{
		int iCost = infos().blackMarket(eBlackMarket).miBaseCost;

		iCost *= Math.Max(0, GameClient.saiBlackMarketCostModifier[gameClient().getNumTeams() - 1] + 100);
		iCost /= 100;
		iCost *= Math.Max(0, infos().handicap(getHandicap()).miBlackMarketCostModifier + 100);
		iCost /= 100;

		int iCount = gameClient().getBlackMarketCount(eBlackMarket);
		if ((int)gameClient().getNumPlayers() < 4)
		{
			iCount += getBlackMarketCount(eBlackMarket);
			for (int i = 0; i < iCount; i++)
			{
				iCost += iCost / 4;
			}
		}
		else
		{
			for (int i = 0; i < iCount; i++)
			{
				iCost += iCost / 2;
			}
		}

		// Rounds down to a step that grows with the price. Example: 10000 bought twice in a small
		// game gives 12500, then 15625; under 20000 the step is 2000, so 15625 - 1625 = 14000. The
		// result is never below 1000.
		if (iCost < 5000)
		{
			iCost -= (iCost % 500);
		}
		else if (iCost < 10000)
		{
			iCost -= (iCost % 1000);
		}
		else if (iCost < 20000)
		{
			iCost -= (iCost % 2000);
		}
		else if (iCost < 50000)
		{
			iCost -= (iCost % 5000);
		}
		else
		{
			iCost -= (iCost % 10000);
		}

		return Math.Max(iCost, 1000);
	}

	public bool canBlackMarket()
	{
		if (!isHQFounded())
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Founding an HQ is required first. Items flagged as delayed are blocked while the
	/// black-market timer runs, and the game must offer the item at all.
	/// </summary>
	public bool canBlackMarket(BlackMarketType eBlackMarket, bool bTestMoney)
	{
		if (!canBlackMarket())
		{
			return false;
		}

		if(getBlackMarketTime() > 0 && infos().blackMarket(eBlackMarket).mbDelay)
		{
			return false;
		}

		if (!gameClient().isBlackMarketAvailable(eBlackMarket))
		{
			return false;
		}

		// Items that grant a sabotage are refused while the player still holds that sabotage, or
		// when the current bond rating forbids black-market sabotage.
		SabotageType eSabotage = infos().blackMarket(eBlackMarket).meSabotage;
		if (eSabotage != SabotageType.NONE)
		{
			if (getSabotageCount(eSabotage) > 0)
			{
				return false;
			}

			if (infos().bond(getBondRating()).mbNoBlackMarketSabotage)
			{
				return false;
			}
		}

		if (bTestMoney && getMoney() < getBlackMarketCost(eBlackMarket))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Scanning is only possible before the HQ is founded. canScan(tile) also needs scans left and
	/// a tile exactly at REVEALED visibility; any other level fails canScanLocation.
	/// </summary>
	public bool canEverScan()
	{
		return !isHQFounded();
	}

	protected bool canScan()
	{
		if (!canEverScan())
		{
			return false;
		}

		if(getScans() == 0)
		{
			return false;
		}

		return true;
	}

	public bool canScanLocation(ITileClient tile)
	{
		return tile.getVisibility(getPlayer()) == VisibilityType.REVEALED;
	}

	public bool canScan(ITileClient pTile)
	{
		if (!canScan())
		{
			return false;
		}

		if (!canScanLocation(pTile))
		{
			return false;
		}

		return true;
	}
	
	public bool canSabotageType(SabotageType eSabotage)
	{
		if(getSabotageCount(eSabotage) == 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A tile defended by another team, or the tile currently on auction, cannot be sabotaged,
	/// whichever sabotage is used.
	/// </summary>
	public bool canSabotageTile(ITileClient pTile, SabotageType eSabotage)
	{
		if(pTile.isDefend() && pTile.getTeam() != getTeam())
		{
			return false;
		}

		if(gameClient().auctionTileClient() == pTile)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Each block below applies only when the sabotage info has that effect, and one sabotage may
	/// have several effects. Effects that lower resources, take a building over or damage a
	/// building count as damaging, and damaging sabotage is refused on this team's own tiles at the
	/// end.
	/// </summary>
	public bool canSabotage(ITileClient pTile, SabotageType eSabotage)
	{
		if (!canSabotageType(eSabotage))
		{
			return false;
		}

		if(!canSabotageTile(pTile, eSabotage))
		{
			return false;
		}

		if(pTile.isHQ())
		{
			return false;
		}

		// Effects that last over time need a building or construction on the tile to act on.
		if(infos().sabotage(eSabotage).miEffectLength > 0)
		{
			if(!pTile.isBuilding() && !pTile.isConstruction())
			{
				return false;
			}
		}

		bool bDamagingSabotage = false;

		// resource level change
		if(infos().sabotage(eSabotage).miResourceLevelChange < 0)
		{
			bool bResource = false;
			for(ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				ResourceLevelType eResourceLevel = pTile.getResourceLevel(eResource, false);
				if(eResourceLevel > 0 && infos().resourceLevel(eResourceLevel).mbCanBomb)
				{
					bResource = true;
					break;
				}
			}

			if(!bResource)
			{
				return false;
			}

			bDamagingSabotage = true;
		}

		// takeover
		if(infos().sabotage(eSabotage).miTakeoverTime > 0)
		{
			if(!pTile.isClaimed())
			{
				return false;
			}

			if(!pTile.isBuilding())
			{
				return false;
			}

			bDamagingSabotage = true;
		}

		// harvest
		if(infos().sabotage(eSabotage).miHarvestQuantity > 0)
		{
			if(!pTile.canMine())
			{
				return false;
			}

			bool bResource = false;
			for(ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				ResourceLevelType eResourceLevel = pTile.getResourceLevel(eResource, false);
				if(eResourceLevel > 0)
				{
					bResource = true;
					break;
				}
			}

			if(!bResource)
			{
				return false;
			}
		}

		// damage building
		if(infos().sabotage(eSabotage).miDamageBuilding > 0)
		{
			if(!pTile.isBuilding())
			{
				return false;
			}

			bDamagingSabotage = true;
		}

		// auction tile
		if(infos().sabotage(eSabotage).mbAuctionTile)
		{
			if(gameClient().isAuction())
			{
				return false;
			}

			if (pTile.isClaimed())
			{
				if (pTile.getRealOwner() != getPlayer())
				{
					return false;
				}

				if (!pTile.isOwnerReal())
				{
					return false;
				}
			}

			if (pTile.isHQ())
			{
				return false;
			}
		}

		// wrong building
		if(infos().sabotage(eSabotage).mbWrongBuilding)
		{
			if(pTile.getRealOwner() != getPlayer())
			{
				return false;
			}

			if(!pTile.isOwnerReal())
			{
				return false;
			}

			if(pTile.isWrongBuilding())
			{
				return false;
			}

			if(pTile.isGeothermal())
			{
				return false;
			}
		}

		// reveal building
		if(infos().sabotage(eSabotage).mbRevealBuilding)
		{
			if(!pTile.isClaimed())
			{
				return false;
			}

			if(pTile.getRealTeam() == getTeam())
			{
				return false;
			}

			if(pTile.isRevealBuilding(getTeam()))
			{
				return false;
			}
		}

		// new resource
		if(infos().sabotage(eSabotage).mbNewResource)
		{
			if(!pTile.usable())
			{
				return false;
			}

			if(pTile.isGeothermal())
			{
				return false;
			}

			for(ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				ResourceLevelType iResourceLevel = pTile.getResourceLevel(eResource, false);
				if(iResourceLevel > 0)
				{
					return false;
				}
			}
		}

		// defend sabotage
		if(infos().sabotage(eSabotage).mbDefendSabotage)
		{
			if(pTile.getTeam() != getTeam())
			{
				return false;
			}

			if(pTile.getDefendSabotage() != SabotageType.NONE)
			{
				return false;
			}
		}

		if(bDamagingSabotage)
		{
			if(pTile.getTeam() == getTeam())
			{
				return false;
			}
		}

		return true;
	}

	protected bool canFound()
	{
		if(isHQFounded())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// HQ types can be disallowed separately for humans and for AI by the rules set. In campaigns
	/// the HQ must also be unlocked, that is, have an unlock count above zero.
	/// </summary>
	public bool canFound(HQType eHQ)
	{
		if (isHuman())
		{
			if (infos().rulesSet(gameClient().getRulesSet()).mabHQInvalidHuman[(int)eHQ])
			{
				return false;
			}
		}
		else
		{
			if (infos().rulesSet(gameClient().getRulesSet()).mabHQInvalidAI[(int)eHQ])
			{
				return false;
			}
		}

        if (gameClient().isCampaign() && !isHQUnlock(eHQ))
        {
            return false;
        }

		return true;
	}

	/// <summary>
	/// Every failure writes a reason into pHelp when one is given. Visibility is only tested when
	/// bTestVisibility is set, and then the tile must be at least REVEALED. A claim block owned by
	/// this player does not block it.
	/// </summary>
	bool canFoundTile(ITileClient pTile, bool bTestVisibility, HelpInfo pHelp)
	{
		if (pTile == null)
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_INVALID_TILE");
			}
			return false;
		}

		if(bTestVisibility && pTile.getVisibility(getPlayer()) < VisibilityType.REVEALED)
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_UNSCANNED");
			}
			return false;
		}

		if (!pTile.usable())
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_TERRAIN", infos().terrain(pTile.getTerrain()).meName.ToText());
			}
			return false;
		}

		if (pTile.isGeothermal())
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_GEOTHERMAL");
			}
			return false;
		}

		if(pTile.isModule())
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_COLONY");
			}
			return false;
		}

		if(gameClient().auctionTileClient() == pTile)
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_AUCTION");
			}
			return false;
		}

		if(pTile.isClaimed() && pTile.getOwner() != getPlayer())
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_OTHER_PLAYER");
			}
			return false;
		}

		if(pTile.isClaimBlock() && pTile.getClaimBlockPlayer() != getPlayer())
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_BLOCKED", Utils.getSecondsFromTurns(pTile.getClaimBlockTime(), gameClient()).ToText());
			}
			return false;
		}

		return true;
	}
		
	/// <summary>
	/// Lazily yields the centre tile first, then each neighbour the HQ footprint marks. Off-map
	/// neighbours are skipped, so edge positions yield fewer tiles. Each enumeration walks the map
	/// again.
	/// </summary>
	public IEnumerable<ITileClient> getHQTileClientFootprint(ITileClient pTile, HQType eHQ)
	{
		yield return pTile;

		for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			if (infos().HQ(eHQ).mabFootprint[(int)eDirection])
			{
				ITileClient pResultTile = gameClient().mapClient().tileClientAdjacent(pTile, eDirection);
				if (pResultTile != null)
				{
					yield return pResultTile;
				}
			}
		}
	}

	/// <summary>
	/// Adds HQClient.resourceBonus for every resource over every footprint tile, counting only
	/// fully VISIBLE tiles unless ignoreVisibility is set. The result has one entry per resource,
	/// indexed by the resource's miType.
	/// </summary>
	public List<int> getHQResourceGeneration(HQType eHQ, IEnumerable<ITileClient> aTileFootprint, bool ignoreVisibility)
	{
		List<int> aiResources = Enumerable.Repeat(0, (int)infos().resourcesNum()).ToList();

		foreach (ITileClient tile in aTileFootprint)
		{
			if (ignoreVisibility || tile.getVisibility(getPlayer()) == VisibilityType.VISIBLE)
			{
				infos().resources().ForEach(pResource =>
					aiResources[pResource.miType] +=
						HQClient.resourceBonus(pResource.meType, tile, getPlayer(), eHQ, gameClient(), infos())
				);
			}
		}

		return aiResources;
	}

	public List<int> getHQResourceGeneration(HQType eHQ, ITileClient tile, bool ignoreVisibility)
	{
		return getHQResourceGeneration(eHQ, getHQTileClientFootprint(tile, eHQ), ignoreVisibility);
	}

	/// <summary>
	/// Checks, in order, that no HQ is founded yet, that the HQ type is allowed, the distance from
	/// every HQ in the game, each footprint neighbour, and the centre last. pHelp ends up holding
	/// the reason from the first check that fails.
	/// </summary>
	public bool canFound(ITileClient pTile, HQType eHQ, bool bTestVisibility = true, HelpInfo pHelp = null)
    {
		if (!canFound())
        {
            return false;
        }

        if (!canFound(eHQ))
        {
            return false;
        }

		// An HQ of any player within MIN_HQ_DISTANCE steps, inclusive, blocks founding here.
		if(gameClient().getNumHQs() > 0)
		{
			foreach(IHQClient pHQ in gameClient().getHQList())
			{
				if(Utils.stepDistanceTile(pHQ.tileClient(), pTile) <= infos().Globals.MIN_HQ_DISTANCE)
				{
					if(pHelp != null)
					{
						pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_TOO_CLOSE");
					}
					return false;
				}
			}
		}

		// All footprint tiles must share the centre tile's height. A null neighbour off the map
		// fails inside canFoundTile before its height is read.
		HeightType eHeight = pTile.getHeight();

		for(DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
		{
			if (infos().HQ(eHQ).mabFootprint[(int)eDirection])
			{
				ITileClient pAdjacentTile = gameClient().mapClient().tileClientAdjacent(pTile, eDirection);
				if(!canFoundTile(pAdjacentTile, bTestVisibility, pHelp))
				{
					return false;
				}

				if(pAdjacentTile.getHeight() != eHeight)
				{
					if(pHelp != null)
					{
						pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_FOUND_UNEVEN");
					}
					return false;
				}
			}
		}

		if(!canFoundTile(pTile, bTestVisibility, pHelp))
		{
			return false;
		}

		return true;
    }	// canFound

	/// <summary>
	/// bTestPlayer turns on the player-specific checks (visibility, founded HQ, claims left,
	/// auction tile). The tile checks below always run.
	/// </summary>
	public bool canClaim(ITileClient pTile, bool bTestPlayer, bool bTestVisibility, bool bTestClaims, HelpInfo pHelp = null)
    {
		if(pTile.isClaimed())
        {
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_CLAIMED");
			}
			return false;
        }

		if(bTestPlayer)
		{
			if(bTestVisibility && pTile.getVisibility(getPlayer()) < VisibilityType.VISIBLE)
			{
				if(pHelp != null)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_NOT_DISCOVERED");
				}
				return false;
			}

			if(!isHQFounded())
			{
				if(pHelp != null)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_NOT_FOUNDED");
				}
				return false;
			}

			// Having no claims left only fails if no unit of this player is already on a claim or
			// claim-and-construct mission for this tile, because that mission has already reserved
			// its claim.
			if(bTestClaims && pTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM) + pTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM_CONSTRUCT) == 0 && getClaims() == 0)
			{
				if(pHelp != null)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_NO_CLAIMS");
				}
				return false;
			}

			if (gameClient().auctionTileClient() == pTile)
			{
				if(pHelp != null)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_AUCTION");
				}
				return false;
			}
		}

		if(pTile.isModule())
        {
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_OCCUPIED");
			}
			return false;
        }

		if(!pTile.usable())
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM_TERRAIN", infos().terrain(pTile.getTerrain()).meName.ToText());
			}
			return false;
		}

		if(pTile.isClaimBlock() && pTile.getClaimBlockPlayer() != getPlayer())
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CLAIM", Utils.getSecondsFromTurns(pTile.getClaimBlockTime(), gameClient()).ToText());
			}
			return false;
		}

        return true;
    }	// canClaim

	public bool canCancelClaim(ITileClient pTile)
    {
		return pTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM) + pTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM_CONSTRUCT) > 0;
    }

	/// <summary>
	/// A claim can be given back only on an empty tile whose real owner is this player.
	/// </summary>
	public bool canReturnClaim(ITileClient pTile)
	{
		if(pTile.getRealOwner() != getPlayer())
		{
			return false;
		}

		if(!pTile.isEmpty())
		{
			return false;
		}

		return true;
	}

	public bool canCancelConstruct(ITileClient pTile)
    {
        return pTile.getUnitMissionCount(getPlayer(), MissionType.CONSTRUCT) > 0;
    }

	/// <summary>
	/// The listed resource cost, plus, for the HQ's base resource, the building's base cost scaled
	/// by the HQ and handicap modifiers. Example: base cost 10, HQ -20, handicap +10 gives
	/// 10*80/100 = 8, then 8*110/100 = 8. With no HQ chosen, only the listed cost applies.
	/// </summary>
	public int getBuildingResourceCost(BuildingType eBuilding, ResourceType eResource)
	{
		int iCost = infos().building(eBuilding).maiResourceCost[(int)eResource];
		if (getHQ() != HQType.NONE)
		{
			if (eResource == infos().HQ(getHQ()).meBaseResource)
			{
				int iBaseCost = infos().building(eBuilding).miBaseCost;

				if (iBaseCost > 0)
				{
					iBaseCost *= Math.Max(0, infos().HQ(getHQ()).miBaseResourceModifier + 100);
					iBaseCost /= 100;
					iBaseCost *= Math.Max(0, infos().handicap(getHandicap()).miBaseResourceModifier + 100);
					iBaseCost /= 100;

					iCost += iBaseCost;
				}
			}
		}
		
		return iCost;
	}

	/// <summary>
	/// Money needed to cover every resource the player lacks for this building; zero when the
	/// shared stockpiles cover it all.
	/// </summary>
	public int getBuildingMoneyCost(BuildingType eBuilding)
	{
		int iCost = 0;

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			iCost += getNeededResourceCost(eResource, getBuildingResourceCost(eBuilding, eResource));
		}

		return iCost;
	}

	/// <summary>
	/// Only campaigns are limited. For classes tied to an order type, the level caps how many real
	/// buildings plus constructions may exist; for other classes, level 0 forbids the building.
	/// </summary>
	public bool requiresMorePerks(BuildingType eBuilding)
	{
		if (gameClient().isCampaign())
		{
			if (infos().buildingClass(infos().building(eBuilding).meClass).meOrderType != OrderType.NONE)
			{
				int iNumBuildings = getRealBuildingCount(eBuilding) + getRealConstructionCount(eBuilding);
				if (iNumBuildings >= getBuildingClassLevel(infos().building(eBuilding).meClass))
				{
					return true;
				}
			}
			else
			{
				if (getBuildingClassLevel(infos().building(eBuilding).meClass) == 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// A building can be ruled out for the whole game, by the HQ type (unless valid for all), or by
	/// campaign perks; the perk test is skipped when bTestLevel is false.
	/// </summary>
	public bool canEverConstruct(BuildingType eBuilding, bool bTestLevel = true, HelpInfo pHelp = null)
	{
		if (gameClient().isBuildingUnavailable(eBuilding))
		{
			return false;
		}

		if (getHQ() != HQType.NONE && !infos().building(eBuilding).mbAllValid && !infos().HQ(getHQ()).mabBuildingValid[(int)eBuilding])
		{
			return false;
		}

		if (bTestLevel && requiresMorePerks(eBuilding))
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_NEED_ANOTHER_PERK", infos().building(eBuilding).meName.ToText());
			}
			return false;
		}

		return true;
	}

	/// <summary>
	/// A miMinLevelPerHQ of -1 means no limit. Otherwise the count may not reach qualifying HQs
	/// times the limit. Example: two HQs at the minimum level, with one allowed per HQ, block a
	/// third. Under DESTROY_BUYOUT, all HQs qualify once the highest level is reached.
	/// </summary>
	public bool requiresMoreHQs(BuildingType eBuilding)
	{
		if (infos().building(eBuilding).miMinLevelPerHQ != -1)
		{
			int iNumHQs = 0;
			if (gameClient().isGameOption(GameOptionType.DESTROY_BUYOUT))
			{
				if (getHQHighest() >= infos().building(eBuilding).meMinLevel)
				{
					iNumHQs = getNumHQs();
				}
			}
			else
			{
				for (int iLoop = 0; iLoop < getNumHQs(); iLoop++)
				{
					if (gameClient().hqClient(getHQList()[iLoop]).getLevel() >= infos().building(eBuilding).meMinLevel)
					{
						iNumHQs++;
					}
				}
			}

			if (getRealBuildingCount(eBuilding) + getRealConstructionCount(eBuilding) >= iNumHQs * infos().building(eBuilding).miMinLevelPerHQ)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Player-side checks only: availability, the HQ count limit, the highest HQ level, then money.
	/// Tile checks live in canConstructTile.
	/// </summary>
	public bool canConstructPlayer(BuildingType eBuilding, bool bTestMoney = true, HelpInfo pHelp = null)
	{
		if(!canEverConstruct(eBuilding, true, pHelp))
		{
			return false;
		}

		if (requiresMoreHQs(eBuilding))
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_NEED_ANOTHER_HQ", ((int)infos().building(eBuilding).meMinLevel).ToText());
			}
			return false;
		}

		if (getHQHighest() < infos().building(eBuilding).meMinLevel)
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_NEED_LEVEL", ((int)infos().building(eBuilding).meMinLevel).ToText());
			}
			return false;
		}

		if (bTestMoney)
		{
			int iCost = getBuildingMoneyCost(eBuilding);
			// Under NoAutoBuy a human cannot pay money for missing resources, so any cost fails.
			// The help text is appended once for each resource the shared stockpile does not
			// cover.
			if (isHuman() && infos().rulesSet(gameClient().getRulesSet()).mbNoAutoBuy)
			{
				if (iCost > 0)
				{
					if (pHelp != null)
					{
						for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
						{
							int iResourceCost = getBuildingResourceCost(eBuilding, eResource);
							int iStockpile = getWholeResourceStockpile(eResource, true);
							if (iResourceCost > iStockpile)
							{
								pHelp.strHelp += TEXT("TEXT_PLAYER_CONSTRUCT_NEED_RESOURCE", iResourceCost.ToText(), TEXT(infos().resource(eResource).meName).ToText());
							}
						}
					}
					return false;
				}
			}
			else
			{
				if (iCost > getMoney())
				{
					if (pHelp != null)
					{
						pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_NEED_MONEY", Utils.makeMoney(iCost, false).ToText());
					}
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// If the building mines anything, at least one mined resource must yield more than zero at
	/// this tile. Buildings that mine nothing skip this test. Ice, geothermal status and, where
	/// needed, a possible connection to an HQ are then checked.
	/// </summary>
	public bool canConstructBuilding(ITileClient pTile, BuildingType eBuilding, HelpInfo pHelp = null)
	{
		InfoBuilding pBuilding = infos().building(eBuilding);

		//is the location a valid extraction point?
		{
			//This means at least one resource made by this building can be extracted at this location
			bool sucessfulLocation = false;
			//This means that at least one resource made by this building is able to be extracted from somewhere...
			bool existsMiningRequirement = false;

			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				int iAmount = pBuilding.maiResourceMining[(int)eResource];
				if (iAmount > 0)
				{
					existsMiningRequirement = true;

					if (gameClient().resourceMiningTile(eBuilding, eResource, pTile, getPlayer(), iAmount, 0, false) > 0)
					{
						//This location is viable for mining at least 1 resource from this building
						sucessfulLocation = true;
						break;
					}
				}
			}

			//Resources are required from map but none exist for this specific building
			if (existsMiningRequirement && sucessfulLocation == false)
			{
				if (pHelp != null)
				{
					//Create a list of what resources are required
					List<string> resBuild = new List<string>();
					for(int iLoop = 0; iLoop < pBuilding.maiResourceMining.Count; iLoop++)
					{
                        if (pBuilding.maiResourceMining[iLoop] > 0)
                        {
                            TextType resAmmount = infos().resource((ResourceType)iLoop).meName;
                            resBuild.Add(TEXT(resAmmount));
                        }
					}
					pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_RESOURCE", GuiUtils.buildCommaOrList(resBuild).ToText());
				}
				return false;
			}
		}

		IceType eIce = pBuilding.meRequiredIce;
		if(eIce != IceType.NONE && pTile.getIce() != eIce)
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_ICE", infos().ice(eIce).meName.ToText());
			}
			return false;
		}

		// Geothermal must match in both directions: geothermal buildings need geothermal tiles,
		// and every other building needs a non-geothermal tile.
		if(pTile.isGeothermal() != pBuilding.mbGeothermal)
		{
			if(pHelp != null)
			{
				if(pBuilding.mbGeothermal)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_GEOTHERMAL");
				}
				else
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_NO_GEOTHERMAL");
				}
			}
			return false;
		}

		if(pBuilding.mbRequiresHQ && !pTile.potentialHQConnection(getPlayer()))
		{
			if(pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CONSTRUCT_CONNECTED_HQ");
			}
			return false;
		}


		return true;
	}

	/// <summary>
	/// A claimed tile must be this player's and not held through a mutiny. An unclaimed tile must
	/// pass canClaim with the same test flags. Then the tile must be empty and fit the building.
	/// </summary>
	public bool canConstructTile(ITileClient pTile, BuildingType eBuilding, bool bTestPlayer = true, bool bTestVisibility = true, bool bTestClaims = true, HelpInfo pHelp = null)
	{
		if (pTile.isClaimed())
		{
			if (!pTile.isOwnerReal())
			{
				if (pHelp != null)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CONSTRUCT_MUTINY");
				}
				return false;
			}

			if (pTile.getOwner() != getPlayer())
			{
				if (pHelp != null)
				{
					pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CONSTRUCT_OTHER_PLAYER");
				}
				return false;
			}
		}
		else if(!canClaim(pTile, bTestPlayer, bTestVisibility, bTestClaims, pHelp))
		{
			return false;
		}

		if (!pTile.isEmpty())
		{
			if (pHelp != null)
			{
				pHelp.strHelp = TEXT("TEXT_PLAYER_CANNOT_CONSTRUCT_OCCUPIED");
			}
			return false;
		}

		if (!canConstructBuilding(pTile, eBuilding, pHelp))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Visibility is always tested here, whatever the caller passes for the other tests.
	/// </summary>
	public bool canConstruct(ITileClient pTile, BuildingType eBuilding, bool bTestMoney, bool bTestPlayer, bool bTestClaims, HelpInfo pHelp = null)
	{
		if(!canConstructPlayer(eBuilding, bTestMoney, pHelp))
		{
			return false;
		}

		if(!canConstructTile(pTile, eBuilding, bTestPlayer, true, bTestClaims, pHelp))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// A patent taken by someone else is unavailable unless it is reserved for this player.
	/// </summary>
	public bool isPatentAvailable(PatentType ePatent)
	{
		if (gameClient().isPatented(ePatent) && gameClient().getPatentReservedPlayer(ePatent) != getPlayer())
		{
			return false;
		}

		return true;
	}

	public int countPatentsAvailable()
	{
		int iCount = 0;

		for (PatentType eLoopPatent = 0; eLoopPatent < infos().patentsNum(); eLoopPatent++)
		{
			if (isPatentAvailable(eLoopPatent))
			{
				iCount++;
			}
		}

		return iCount;
	}

	public int getPatentCost(PatentType ePatent)
	{
		int iCost = 0;

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			iCost += getNeededResourceCost(eResource, infos().patent(ePatent).maiResourceCost[(int)eResource]);
		}

		return iCost;
	}

	/// <summary>
	/// Fails for a patent already started, one unavailable to this player, or when patent order
	/// capacity is zero. The money rule is the same NoAutoBuy split used for construction.
	/// </summary>
	public bool canPatent(PatentType ePatent, bool bTestMoney = true)
	{
		if(isPatentStarted(ePatent))
		{
			return false;
		}

		if (!isPatentAvailable(ePatent))
		{
			return false;
		}

		if (getOrderCapacity(OrderType.PATENT) == 0)
		{
			return false;
		}

		if (bTestMoney)
		{
			int iCost = getPatentCost(ePatent);
			if (isHuman() && infos().rulesSet(gameClient().getRulesSet()).mbNoAutoBuy)
			{
				if (iCost > 0)
				{
					return false;
				}
			}
			else
			{
				if (iCost > getMoney())
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// The listed cost grows with the level being researched. Example: 10 units at level 2 cost
	/// 10*3 = 30.
	/// </summary>
	public int getResearchResourceCost(TechnologyType eTechnology, ResourceType eResource)
	{
		return infos().technology(eTechnology).maiResourceCost[(int)eResource] * ((int)getTechnologyLevelResearching(eTechnology) + 1);
	}

	public int getResearchCost(TechnologyType eTechnology)
	{
		int iCost = 0;

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			iCost += getNeededResourceCost(eResource, getResearchResourceCost(eTechnology, eResource));
		}

		return iCost;
	}

	/// <summary>
	/// A level equal to technologyLevelsNum means the technology is already at its top and cannot
	/// go further.
	/// </summary>
	public bool canResearch(TechnologyType eTechnology, TechnologyLevelType eTechnologyLevel, bool bTestMoney = true)
	{
		if (eTechnologyLevel == infos().technologyLevelsNum())
		{
			return false;
		}

		if (getOrderCapacity(OrderType.RESEARCH) == 0)
		{
			return false;
		}

		if (bTestMoney)
		{
			int iCost = getResearchCost(eTechnology);
			if (isHuman() && infos().rulesSet(gameClient().getRulesSet()).mbNoAutoBuy)
			{
				if (iCost > 0)
				{
					return false;
				}
			}
			else
			{
				if (iCost > getMoney())
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Surplus and shortage espionage each get dearer with their own use count, adding half the
	/// base cost per earlier use. Example: 10000 after one use costs 10000*3/2 = 15000.
	/// </summary>
	public int getEspionageCost(EspionageType eEspionage)
	{
		int iCost = 0;

		iCost += infos().espionage(eEspionage).miCost;
		if(infos().espionage(eEspionage).mbSurplus)
		{
			iCost *= (getEspionageSurplusCount() + 2);
			iCost /= 2;
		}
		else
		{
			iCost *= (getEspionageShortageCount() + 2);
			iCost /= 2;
		}

		return iCost;
	}

	public bool canEspionage(EspionageType eEspionage, bool bTestMoney)
	{
		if(getOrderCapacity(OrderType.ESPIONAGE) == 0)
		{
			return false;
		}

		if(bTestMoney && getMoney() < getEspionageCost(eEspionage))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Every resource has a fixed launch fee. The resource being shipped also needs its launch
	/// quantity on top, so passing NONE as the shipping resource prices only the fees.
	/// </summary>
	public int getLaunchResourceCost(ResourceType eResource, ResourceType eShippingResource)
	{
		int iCost = infos().resource(eResource).miLaunchCost;

		if (eResource == eShippingResource)
		{
			iCost += infos().resource(eResource).miLaunchQuantity;
		}

		return iCost;
	}

	public int getLaunchMoneyCost(ResourceType eResource)
	{
		int iCost = 0;

		for (ResourceType eLoopResource = 0; eLoopResource < infos().resourcesNum(); eLoopResource++)
		{
			iCost += getNeededResourceCost(eLoopResource, getLaunchResourceCost(eLoopResource, eResource));
		}

		return iCost;
	}

	public int getLaunchRevenue(ResourceType eResource)
	{
		return gameClient().marketClient().getWholeOffworldPrice(eResource) * infos().resource(eResource).miLaunchQuantity;
	}

	public bool canLaunch()
	{
		if (getOrderCapacity(OrderType.LAUNCH) == 0)
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// A launch needs launch capacity and a resource with a nonzero launch quantity. Repeat
	/// launches skip the money and stockpile checks; a shipment also needs the whole launch
	/// quantity in the shared stockpile.
	/// </summary>
	public bool canLaunch(ResourceType eResource, bool bRepeat, bool bIncludeShipment)
	{
		if (!canLaunch())
		{
			return false;
		}

		if(eResource != ResourceType.NONE)
        {
            if (infos().resource(eResource).miLaunchQuantity == 0)
            {
                return false;
            }

            if (!bRepeat)
            {
                if (getMoney() < getLaunchMoneyCost(bIncludeShipment ? eResource : ResourceType.NONE))
                {
                    return false;
                }

                if (bIncludeShipment && getWholeResourceStockpile(eResource, true) < infos().resource(eResource).miLaunchQuantity)
                {
                    return false;
                }
            }
        }

		return true;
	}

	/// <summary>
	/// HQ base rate scaled by the order rate modifier, then doubled or halved by the building's
	/// flags. Example: 10 at +50 gives 15; if a building is both double and half, 30 becomes 15.
	/// The result is at least 1.
	/// </summary>
	public int getOrderRate(OrderType eOrder, int iBuildingID)
	{
		int iRate = infos().HQ(getHQ()).maiOrderRate[(int)eOrder];
		iRate *= Math.Max(0, getOrderRateModifier(eOrder) + 100);
		iRate /= 100;

		IBuildingClient pBuilding = gameClient().buildingClient(iBuildingID);
		if(pBuilding != null)
		{
			if(pBuilding.isDouble())
			{
				iRate *= 2;
			}

			if(pBuilding.isHalf())
			{
				iRate /= 2;
			}
		}

		return Math.Max(1, iRate);
	}

	/// <summary>
	/// A resource is ignored as an input when the player gets it free, or when a self-input
	/// building sits on that resource. Without a tile, any resource that can appear on the map
	/// counts.
	/// </summary>
	public bool isBuildingIgnoresInput(BuildingType eBuilding, ResourceType eResource, ITileClient pTile)
	{
		if (isBuildingFreeResource(eResource))
		{
			return true;
		}

		if (infos().building(eBuilding).mbSelfInput)
		{
			if (pTile != null)
			{
				if (pTile.getResourceLevel(eResource, isAdjacentMining()) > 0)
				{
					return true;
				}
			}
			else if (infos().resource(eResource).miAppearanceProb > 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Negates the unit's gas value and scales it by the rules set's gas consumption modifier.
	/// </summary>
	public int getGas(UnitType eUnit)
	{
		int iGas = -infos().unit(eUnit).miGas;
		iGas *= Math.Max(0, infos().rulesSet(gameClient().getRulesSet()).miGasConsumptionModifier + 100);
		iGas /= 100;

		return iGas;
	}

	/// <summary>
	/// Returns the first of this player's HQs at the smallest step distance, so ties keep the
	/// earlier one in the list; null when the player has no HQ.
	/// </summary>
	public IHQClient findClosestHQClient(ITileClient pTile)
	{
		IHQClient pResult = null;
		int iBestDistance = int.MaxValue;

		for (int i = 0; i < getNumHQs(); i++)
		{
			IHQClient pCompareHQ = gameClient().hqClient(getHQList()[i]);
			int iCompareDistance = Utils.stepDistance(pTile.getX(), pTile.getY(), pCompareHQ.getX(), pCompareHQ.getY());
			if (iCompareDistance < iBestDistance)
			{
				pResult = pCompareHQ;
				iBestDistance = iCompareDistance;
			}
		}

		return pResult;
	}

	/// <summary>
	/// Tiles in other players' lists whose real owner is this player and that are under takeover.
	/// </summary>
	public List<int> getTilesLostToMutiny()
	{
		List<int> tilesLostToMutiny = new List<int>();

		for (PlayerType eOtherPlayer = 0; eOtherPlayer < gameClient().getNumPlayers(); eOtherPlayer++)
		{
			if (eOtherPlayer == getPlayer())
			{
				continue;
			}

			IPlayerClient otherPlayerClient = gameClient().playerClient(eOtherPlayer);

			foreach (int tileID in otherPlayerClient.getTileList())
			{
				ITileClient tileClient = gameClient().tileClient(tileID);
				if (tileClient.getRealOwner() == getPlayer() && tileClient.getTakeoverTime() > 0)
				{
					tilesLostToMutiny.Add(tileID);
				}
			}
		}

		return tilesLostToMutiny;
	}
	/// <summary>
	/// This player's own tiles that are under takeover, meaning tiles this player holds through a
	/// mutiny.
	/// </summary>
	public List<int> getTilesIHaveMuntinied()
	{
		IPlayerClient playerClient = gameClient().playerClient(getPlayer());
		List<int> tilesTakenByMutiny = new List<int>();

		foreach (int tileID in playerClient.getTileList())
		{
			ITileClient tileClient = gameClient().tileClient(tileID);
			if (tileClient.getTakeoverTime() > 0)
			{
				tilesTakenByMutiny.Add(tileID);
			}
		}
		return tilesTakenByMutiny;
	}

	/// <summary>
	/// Sums the market sale value of every tradable resource. Unless bStockpileOnly is set, it adds
	/// building stockpiles, unit cargo and, with scrap recycling, each building's own resource
	/// cost. Sale revenue is computed once per resource on the combined quantity.
	/// </summary>
	public int calculateResourceCashValue(bool bStockpileOnly)
	{
		int iValue = 0;

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (infos().resource(eResource).mbTrade)
			{
				int iStockpileQuantity = getWholeResourceStockpile(eResource, false);

				if (!bStockpileOnly)
				{
					foreach (int iBuildingID in getBuildingList())
					{
						IBuildingClient pBuilding = gameClient().buildingClient(iBuildingID);
						iStockpileQuantity += pBuilding.getWholeResourceStockpile(eResource);
						if (isRecycleScrap())
						{
							iStockpileQuantity += getBuildingResourceCost(pBuilding.getType(), eResource);
						}
					}

					foreach (int iUnitID in getUnitList())
					{
						IUnitClient pUnit = gameClient().unitClient(iUnitID);
						if (pUnit.getCargoResource() == eResource)
						{
							iStockpileQuantity += pUnit.getWholeCargoQuantity();
						}
					}
				}

				iValue += gameClient().marketClient().calculateSellRevenue(eResource, iStockpileQuantity, 1);
			}
		}

		return iValue;
	}

	/// <summary>
	/// Values each HQ level from 1 up to the current one at twice the market price of its upgrade
	/// resources.
	/// </summary>
	public int calculateHQResourceValue()
	{
		int iValue = 0;

		for (int iLoop = 0; iLoop < getNumHQs(); iLoop++)
		{
			IHQClient pHQ = gameClient().hqClient(getHQList()[iLoop]);
			for (HQLevelType eHQLevel = (HQLevelType)1; eHQLevel <= pHQ.getLevel(); eHQLevel += 1)
			{
				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					iValue += pHQ.getUpgradeResourceCost(eResource, eHQLevel) * infos().resource(eResource).miMarketPrice * 2;
				}
			}
		}

		return iValue;
	}

	/// <summary>
	/// Buildings are valued at twice the fixed market price of their costs; constructions below use
	/// the current whole price without doubling.
	/// </summary>
	public int calculateBuildingResourceValue()
	{
		int iValue = 0;

		ResourceType eBaseResource = getHQ() != HQType.NONE ? infos().HQ(getHQ()).meBaseResource : ResourceType.NONE;
		for (int iLoop = 0; iLoop < getNumBuildings(); iLoop++)
		{
			IBuildingClient pBuilding = gameClient().buildingClient(getBuildingList()[iLoop]);
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				iValue += infos().building(pBuilding.getType()).maiResourceCost[(int)eResource] * infos().resource(eResource).miMarketPrice * 2;
			}
			if (eBaseResource != ResourceType.NONE)
			{
				iValue += infos().building(pBuilding.getType()).miBaseCost * infos().resource(infos().HQ(getHQ()).meBaseResource).miMarketPrice * 2;
			}
		}

		return iValue;
	}

	public int calculateConstructionResourceValue()
	{
		int iValue = 0;

		ResourceType eBaseResource = getHQ() != HQType.NONE ? infos().HQ(getHQ()).meBaseResource : ResourceType.NONE;
		for (int iLoop = 0; iLoop < getNumConstructions(); iLoop++)
		{
			IConstructionClient pConstruction = gameClient().constructionClient(getConstructionList()[iLoop]);
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				iValue += infos().building(pConstruction.getType()).maiResourceCost[(int)eResource] * gameClient().marketClient().getWholePrice(eResource);
			}

			if (eBaseResource != ResourceType.NONE)
			{
				iValue += infos().building(pConstruction.getType()).miBaseCost * gameClient().marketClient().getWholePrice(infos().HQ(getHQ()).meBaseResource);
			}
		}

		return iValue;
	}

	/// <summary>
	/// Both counts are raised to at least 1 before the game computes the HQ value, so a player
	/// without an HQ is valued as if holding one at level 1.
	/// </summary>
	public int calculateHQValue()
	{
		return gameClient().calculateHQValue(Math.Max(1, getNumHQs()), Math.Max(1, getHQLevels()));
	}

	public int calculateStructuresValue()
	{
		int iValue = 0;

		iValue += calculateHQResourceValue();
		iValue += calculateBuildingResourceValue();
		iValue += calculateConstructionResourceValue();

		return iValue;
	}

	/// <summary>
	/// Adds HQ value, money, debt (a negative debt is multiplied by the handicap's debt
	/// multiplier), stockpile value, structures and purchased players. The result is at least 1.
	/// </summary>
	public int calculateTotalStockValue(int iDebt)
	{
		int iValue = 0;

		iValue += calculateHQValue();
		iValue += getMoney();
		iValue += iDebt * (iDebt < 0 ? infos().handicap(getHandicap()).miDebtMultiplier : 1);
		iValue += calculateResourceCashValue(true);
		iValue += calculateStructuresValue();
		iValue += getPurchasedPlayersValue();

		return Math.Max(1, iValue);
	}

	/// <summary>
	/// Starts at NONE and steps the rating up until the debt fits within the rating's percentage of
	/// stock value. Past the last rating, the last percentage is multiplied by 1, 2, 3 and so on.
	/// Longs keep the product from overflowing. The bonus is added before clamping to the valid
	/// ratings.
	/// </summary>
	public BondType calculateBondRating(int iDebt, int iExtraValue)
	{
		// add potential value
		int iStockValue = calculateTotalStockValue(0);
		iStockValue += iExtraValue;

		// compare the value of all of a player's stuff to their debt to get their bond rating
		BondType eBondRating = BondType.NONE;
		while (true)
		{
			if (eBondRating < infos().bondsNum())
			{
				if (-(long)iDebt <= ((long)iStockValue * infos().bond(eBondRating).miDebtPercent) / 100)
				{
					break;
				}
			}
			else
			{
				if (-(long)iDebt <= ((long)iStockValue * infos().bond(infos().bonds().Last().meType).miDebtPercent * ((int)eBondRating - (int)infos().bondsNum() + 1)) / 100)
				{
					break;
				}
			}
			eBondRating += 1;
		}

		// apply bonus
		eBondRating += getBondRatingChange();
		// clamp
		eBondRating = (BondType)Utils.clamp((int)eBondRating, 0, (int)infos().bondsNum() - 1);

		return eBondRating;
	}

	/// <summary>
	/// Rates the player as if carrying the game's founding money as debt and the handicap's
	/// starting money as extra value.
	/// </summary>
	public BondType calculateBondRatingFound()
	{
		return calculateBondRating(gameClient().getFoundMoney(), infos().handicap(getHandicap()).miMoney);
	}

	public GenderType getGender()
	{
		return meGender;
	}

	/// <summary>
	/// The real name shows unless HIDDEN_IDENTITIES is on; it is also revealed once the player
	/// dies, the game ends, or only one team is left.
	/// </summary>
	public bool showRealName()
	{
		if(!gameClient().isGameOption(GameOptionType.HIDDEN_IDENTITIES) || !isAlive() || gameClient().isGameOver() || gameClient().countTeamsAlive(true) == 1)
		{
			return true;
		}

		return false;
	}

	public ITextVariable getNameText()
	{
		if(showRealName())
		{
			return getRealName().ToText(getGender());
		}
		else
		{
			return getPseudonym().ToText(getGender());
		}
	}

	public string getRealName()
	{
		return mzName;
	}

	public string getPseudonym()
	{
		return mzPseudonym;
	}

	public int getMoney()
	{
		return miMoney;
	}

	public int getDebt()
	{
		return miDebt;
	}

	public int getClaims()
	{
		return miClaims;
	}

	public int getHQLevels()
	{
		return miHQLevels;
	}

	public int getEntertainment()
	{
		return miEntertainment;
	}

	public int getBaseSharePrice()
	{
		return miBaseSharePrice;
	}

	/// <summary>
	/// Each share held off the market adds 10%. Example: 10 initial shares with 6 available gives
	/// (10 - 6) * 10 = 40, so the price is raised by 40%. A negative iSharesAvailable prices
	/// hypothetical later purchases.
	/// </summary>
	public int getDemandModifier(int iSharesAvailable)
	{
		return (gameClient().getInitialShares() - (getSharesAvailable() + iSharesAvailable)) * 10;
	}

	/// <summary>
	/// Adds the value in slices of at most 1,000,000, shrinking the rest to three quarters after
	/// each slice. Example: 2,500,000 adds 1,000,000 + 1,000,000 + 93,750 = 2,093,750, divided by
	/// 100 gives 20937.
	/// </summary>
	public int calculateBaseSharePrice(int iDebt)
	{
		int iValue = calculateTotalStockValue(iDebt);
		
		int iPrice = 0;
		if (iValue > 0)
		{
			for (; iValue > 0; iValue *= 3, iValue /= 4)
			{
				int up = Math.Min(1000000, iValue);
				iPrice += up;
				iValue -= up;
			}
		}
		else
		{
			iPrice = iValue;
		}

		iPrice /= 100;

		iPrice = Math.Max(iPrice, 0);
		
		return iPrice;
	}

	/// <summary>
	/// Value of shares held in other companies, as each share's fraction of the base price.
	/// Example: 2 of 10 shares at a base of 50000 add 10000. In campaigns the campaign price is
	/// used and this player's own shares count too.
	/// </summary>
	public int getStocksOwnedPrice()
	{
		int iStocksOwnedPrice = 0;

		if (gameClient().isCampaign())
		{
			for (PlayerType ePlayerLoop = 0; ePlayerLoop < gameClient().getNumPlayers(); ePlayerLoop++)
			{
				iStocksOwnedPrice += getSharesOwned(ePlayerLoop) * AppMain.gApp.Campaign.calculateSharePrice(gameClient().playerClient(ePlayerLoop).corporation()) / gameClient().getInitialShares();
			}
		}
		else
		{
			for (PlayerType ePlayerLoop = 0; ePlayerLoop < gameClient().getNumPlayers(); ePlayerLoop++)
			{
				if (ePlayerLoop != getPlayer() && gameClient().playerClient(ePlayerLoop).isAlive())
				{
					iStocksOwnedPrice += getSharesOwned(ePlayerLoop) * gameClient().playerClient(ePlayerLoop).getBaseSharePrice() / gameClient().getInitialShares();
				}
			}
		}

		return iStocksOwnedPrice;
	}

	/// <summary>
	/// Base price times demand, then handicap, then 10% more per colony share in SEVEN_DAYS games.
	/// Held stock value is added last, and the price never drops below 1000.
	/// </summary>
	public int calculateSharePrice(int iSharesAvailable, int iBasePrice)
	{
		int iPrice = iBasePrice;

		iPrice *= Math.Max(0, getDemandModifier(iSharesAvailable) + 100);
		iPrice /= 100;
		iPrice *= Math.Max(0, infos().handicap(getHandicap()).miBaseShareModifier + 100);
		iPrice /= 100;

		if (gameClient().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			iPrice *= (getColonySharesOwned() * 10 + 100);
			iPrice /= 100;
		}

		iPrice += getStocksOwnedPrice();
		iPrice = Math.Max(iPrice, 1000);

		return iPrice;
	}

	int calculateSharePrice(int iSharesAvailable)
	{
		return calculateSharePrice(iSharesAvailable, getBaseSharePrice());
	}

	/// <summary>
	/// In campaigns the price is the campaign value plus total stock value, divided by 1000, plus
	/// held stock; iSharesAvailable is ignored there.
	/// </summary>
	protected int getSharePrice(int iSharesAvailable)
	{
		if (gameClient().isCampaign())
		{
			int iValue = AppMain.gApp.Campaign.calculateShareValue(corporation());
			iValue += calculateTotalStockValue(getDebt());
			iValue /= 1000;
			iValue += getStocksOwnedPrice();

			return Math.Max(iValue, 1000);
		}
		else
		{
			return calculateSharePrice(iSharesAvailable);
		}
	}

	public int getSharePrice()
	{
		return getSharePrice(0);
	}

	public int getSharesAvailable()
	{
		return miSharesAvailable;
	}

	public int getColonySharesOwned()
	{
		return miColonySharesOwned;
	}

	public int getStartTileID()
	{
		return miStartTileID;
	}

	public ITileClient startTile()
	{
		return gameClient().tileClient(getStartTileID());
	}

	public int getScans()
	{
		return miScans;
	}

	public int getScanTime()
	{
		return miScanTime;
	}

	public int getVisibleTilesNum()
	{
		return miVisibleTiles;
	}

	/// <summary>
	/// True when the visible tile count equals the map's tile count.
	/// </summary>
	public bool isMapRevealed()
	{
		return getVisibleTilesNum() == gameClient().mapClient().numTiles();
	}

	/// <summary>
	/// Lazy filter over all tiles, evaluated again on each enumeration; only fully VISIBLE tiles
	/// count.
	/// </summary>
	public IEnumerable<ITileClient> getVisibleTiles()
	{
		return gameClient().tileClientAll().Where(tile => tile.getVisibility(getPlayer()) == VisibilityType.VISIBLE);
	}

	protected int getManualSaleTime()
	{
		return miManualSaleTime;
	}
	
	public bool isManualSale()
	{
		return getManualSaleTime() > 0;
	}

	public int getBlackMarketTime()
	{
		return miBlackMarketTime;
	}

	public int getSabotagedCount()
	{
		return miSabotagedCount;
	}

	int getEspionageShortageCount()
	{
		return miEspionageShortageCount;
	}

	int getEspionageSurplusCount()
	{
		return miEspionageSurplusCount;
	}

	protected int getBondRatingChange()
	{
		return miBondRatingChange;
	}

	public int getDebtCut()
	{
		return miDebtCut;
	}

	public int getEntertainmentModifier()
	{
		return miEntertainmentModifier;
	}

    public int getPowerConsumptionModifier()
    {
        return miPowerConsumptionModifier;
    }

    public int getConnectedHQPowerProductionModifier()
    {
        return miConnectedHQPowerProductionModifier;
    }

    public int getAdjacentHQSabotageModifier()
    {
        return miAdjacentHQSabotageModifier;
    }

	public int getPurchasedPlayersValue()
	{
		return miPurchasedPlayersValue;
	}
	
	public bool isHuman()
	{
		return mbHuman;
	}

	public bool isConcede()
	{
		return mbConcede;
	}

	public bool wasEverHuman()
	{
		return mbEverHuman;
	}

	public bool isAlive()
	{
		return mbAlive;
	}

	public bool isHQFounded()
	{
		return mbHQFounded;
	}

	public bool isRecycleScrap()
	{
		return mbRecycleScrap;
	}

	public bool isAdjacentMining()
	{
		return mbAdjacentMining;
	}

	public bool isTeleportation()
	{
		return mbTeleportation;
	}

	public bool isGeothermalDiscovered()
	{
		return mbGeothermalDiscovered;
	}

	public PlayerType getPlayer()
	{
		return mePlayer;
	}

	public TeamType getTeam()
	{
		return meTeam;
	}

	/// <summary>
	/// Lazily yields every player on this team, this player included and dead ones too;
	/// hasTeammates therefore needs more than one.
	/// </summary>
	public IEnumerable<IPlayerClient> getTeammatesAll()
	{
		for (PlayerType ePlayer = 0; ePlayer < gameClient().getNumPlayers(); ePlayer++)
		{
			if (gameClient().playerClient(ePlayer).getTeam() == getTeam())
			{
				yield return gameClient().playerClient(ePlayer);
			}
		}
	}

	public IEnumerable<IPlayerClient> getAliveTeammatesAll()
	{
		return getTeammatesAll().Where(o => o.isAlive());
	}

	public int getNumTeammates()
	{
		return getTeammatesAll().Count();
	}

	public bool hasTeammates()
	{
		return getNumTeammates() > 1;
	}

	public PersonalityType getPersonality()
	{
		return mePersonality;
	}

	public CorporationType getCorporation()
	{
		return meCorporation;
	}

	/// <summary>
	/// Null when no corporation is set; otherwise looked up in the running campaign.
	/// </summary>
	public Corporation corporation()
	{
		if(getCorporation() != CorporationType.NONE)
		{
			return AppMain.gApp.Campaign.getCorporation(getCorporation());
		}

		return null;
	}

	public HQType getHQ()
	{
		return meHQ;
	}

	public HQLevelType getHQHighest()
	{
		return meHQHighest;
	}

	public HQLevelType getHQClaimBonus()
	{
		return meHQClaimBonus;
	}

	public BondType getBondRating()
	{
		return meBondRating;
	}

	public int getInterestRate()
	{
		return infos().bond(getBondRating()).miInterestRate;
	}

	public ResourceType getEnergyResource()
	{
		return meEnergyResource;
	}

	public ResourceType getGasResource()
	{
		return meGasResource;
	}

	public HandicapType getHandicap()
	{
		return meHandicap;
	}

	public ColorType getColorType()
	{
		return meColor;
	}

	public PlayerType getBoughtByPlayer()
	{
		return meBoughtByPlayer;
	}
	
	/// <summary>
	/// In team games, a tradable resource's shared stockpile adds this player's own amount, even if
	/// negative, plus the positive part of each living teammate's stockpile who shares that
	/// resource. Otherwise the player's own amount is returned.
	/// </summary>
	public int getResourceStockpile(ResourceType eIndex, bool bShared)
	{
		if (bShared && gameClient().isTeamGame() && infos().resource(eIndex).mbTrade)
		{
			int iValue = 0;
			for (PlayerType iTeammateLoop = 0; iTeammateLoop < gameClient().getNumPlayers(); iTeammateLoop++)
			{
				IPlayerClient teammate = gameClient().playerClient(iTeammateLoop);
				if (teammate.isAlive() && teammate.getTeam() == getTeam())
				{
					if (teammate.getPlayer() == getPlayer())
					{
						iValue += teammate.getResourceStockpile(eIndex, false);
					}
					else if (teammate.isTeamShareResource(eIndex))
					{
						iValue += Math.Max(0, teammate.getResourceStockpile(eIndex, false));
					}
				}
			}
			return iValue;
		}
		else
		{
			return maiResourceStockpile[(int)eIndex];
		}
	}

	public int getWholeResourceStockpile(ResourceType eIndex, bool bShared)
	{
		return getResourceStockpile(eIndex, bShared) / 1000;
	}

	/// <summary>
	/// Whole units to buy for iQuantity, priced by the market. The stockpile is truncated toward
	/// zero, and a negative one takes one extra unit. Example: 5 needed with -1500 gives 5 + 1 + 1
	/// = 7; with 2500 held, 3 are bought.
	/// </summary>
	public int getNeededResourceCost(ResourceType eIndex, int iQuantity)
	{
		int iNeeded = iQuantity;
		int iStockpile = getResourceStockpile(eIndex, true);
		iNeeded -= iStockpile / 1000;
		if (iStockpile < 0)
		{
			iNeeded++;
		}
		if (iNeeded > 0)
		{
			return gameClient().marketClient().calculateBuyCost(eIndex, iNeeded);
		}
		else
		{
			return 0;
		}
	}

	protected int getResourceExtraCapacity(ResourceType eIndex)
	{
		return maiResourceExtraCapacity[(int)eIndex];
	}

	public int getResourceRate(ResourceType eIndex)
	{
		return maiResourceRate[(int)eIndex];
	}

	public int getResourceInput(ResourceType eIndex)
	{
		return maiResourceInput[(int)eIndex];
	}

	public int getResourceOutput(ResourceType eIndex)
	{
		return maiResourceOutput[(int)eIndex];
	}

	public int getResourceTraded(ResourceType eIndex)
	{
		return maiResourceTraded[(int)eIndex];
	}

	public int getResourceProductionModifier(ResourceType eIndex)
	{
		return maiResourceProductionModifier[(int)eIndex];
	}

	public int getBlackMarketCount(BlackMarketType eIndex)
	{
		return maiBlackMarketCount[(int)eIndex];
	}

	public int getSabotageCount(SabotageType eIndex)
	{
		return maiSabotageCount[(int)eIndex];
	}

	protected int getRealConstructionCount(BuildingType eIndex)
	{
		return maiRealConstructionCount[(int)eIndex];
	}

	public int getBuildingCount(BuildingType eIndex)
	{
		return maiBuildingCount[(int)eIndex];
	}

	public int getRealBuildingCount(BuildingType eIndex)
	{
		return maiRealBuildingCount[(int)eIndex];
	}

	public int getBuildingClassLevel(BuildingClassType eIndex)
	{
		return maiBuildingClassLevel[(int)eIndex];
	}

	int getHQUnlockCount(HQType eIndex)
	{
		return maiHQUnlockCount[(int)eIndex];
	}

	/// <summary>
	/// An HQ type counts as unlocked once its unlock count is above zero; canFound(HQType) checks
	/// this only in campaigns.
	/// </summary>
	bool isHQUnlock(HQType eIndex)
	{
		return getHQUnlockCount(eIndex) > 0;
	}

	public int getOrderCapacity(OrderType eIndex)
	{
		return maiOrderCapacity[(int)eIndex];
	}

	public int getOrderRateModifier(OrderType eIndex)
	{
		return maiOrderRateModifier[(int)eIndex];
	}

	public int getSharesOwned(PlayerType eIndex)
	{
		return maiSharesOwned[(int)eIndex];
	}

	public int getStockDelay(PlayerType eIndex)
	{
		return maiStockDelay[(int)eIndex];
	}

	public int getPerkCount(PerkType eIndex)
	{
		return maiPerkCount[(int)eIndex];
	}

	public bool isPlayerOption(PlayerOptionType eIndex)
	{
		return mabPlayerOptions[(int)eIndex];
	}

	public bool isAutoSupplyBuildingsInput(BuildingType eIndex)
	{
		return mabAutoSupplyBuildingInput[(int)eIndex];
	}

	public bool isPatentStarted(PatentType eIndex)
	{
		return mabPatentStarted[(int)eIndex];
	}

	protected bool isPatentAcquired(PatentType eIndex)
	{
		return mabPatentAcquired[(int)eIndex];
	}

	public bool isBuildingFreeResource(ResourceType eIndex)
	{
		return mabBuildingFreeResource[(int)eIndex];
	}

	public bool isAlternateGasResource(ResourceType eIndex)
	{
		return mabAlternateGasResource[(int)eIndex];
	}

	public bool isAlternatePowerResource(ResourceType eIndex)
	{
		return mabAlternatePowerResource[(int)eIndex];
	}

	public bool isHoldResource(ResourceType eIndex)
	{
		return mabHoldResource[(int)eIndex];
	}

	public bool isTeamShareResource(ResourceType eIndex)
	{
		return mabTeamShareResource[(int)eIndex];
	}

	public ResourceLevelType getResourceLevelDiscovered(ResourceType eResource)
	{
		return maeResourceLevelDiscovered[(int)eResource];
	}

	public TechnologyLevelType getTechnologyLevelResearching(TechnologyType eIndex)
	{
		return maeTechnologyLevelResearching[(int)eIndex];
	}

	public TechnologyLevelType getTechnologyLevelDiscovered(TechnologyType eIndex)
	{
		return maeTechnologyLevelDiscovered[(int)eIndex];
	}

	public LinkedList<MessageInfo> getMessageList()
	{
		return mMessageList;
	}

	public List<int> getTileList()
	{
		return maTiles;
	}

	public int getNumTiles()
	{
		return getTileList().Count;
	}

	public List<int> getHQList()
	{
		return maHQs;
	}

	public int getNumHQs()
	{
		return getHQList().Count;
	}

	public List<int> getConstructionList()
	{
		return maConstructions;
	}

	public int getNumConstructions()
	{
		return getConstructionList().Count;
	}

	public List<int> getBuildingList()
	{
		return maBuildings;
	}

	public int getNumBuildings()
	{
		return getBuildingList().Count;
	}

	public List<int> getUnitList()
	{
		return maUnits;
	}

	public int getNumUnits()
	{
		return getUnitList().Count;
	}

	public LinkedList<OrderInfo> getOrderInfos(OrderType eIndex)
	{
		return maaOrderInfos[(int)eIndex];
	}

	/// <summary>
	/// Counts orders that are marked real and whose type matches the list's order type.
	/// </summary>
	public int getRealOrderCount(OrderType eIndex)
	{
		int iCount = 0;

		foreach (OrderInfo pOrder in getOrderInfos(eIndex))
		{
			if (pOrder.mbReal && pOrder.meType == eIndex)
			{
				iCount++;
			}
		}

		return iCount;
	}

}
