using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// The part of PlayerServer with the server-only fields (AI bookkeeping, order and message
/// counters), construction, setup and the per-turn entry points GameServer calls.
/// </summary>
public partial class PlayerServer : PlayerClient, IPlayerServer
{
	protected List<bool> mabCanProduceResource = new List<bool>();
	protected List<int> maiAIResourceConstructionCount = new List<int>();
	protected List<int> maiAIResourceLifeSupport = new List<int>();
	protected List<int> maiAIResourceProductionCount = new List<int>();
	protected List<int> maiAIResourceRateAverage = new List<int>();
	protected List<int> maiOrderInfosIndex = new List<int>();
	protected List<int> maiRealBuildingOrderCount = new List<int>();
	protected bool mbAIUpdated;
	protected int miAIForceConstruct;
	protected int miNextMessageID;
	protected int miRealSpecialBuildingCount;

	/// <summary>
	/// Scans every player starts with; more come with time until the HQ is founded (doScan).
	/// </summary>
	private const int START_SCANS = 3;

	public PlayerServer() { }
	public PlayerServer(IGameClient pGame) : base(pGame) { }

	public IGameServer gameServer()
	{
		return (IGameServer)mGame;
	}

	void SerializeServer(object stream)
	{
		SimplifyIO.Data(stream, ref mabCanProduceResource, (int)infos().resourcesNum(), "CanProduceResource_");
		SimplifyIO.Data(stream, ref maiAIResourceConstructionCount, (int)infos().resourcesNum(), "AIResourceConstructionCount_");
		SimplifyIO.Data(stream, ref maiAIResourceLifeSupport, (int)infos().resourcesNum(), "AIResourceLifeSupport_");
		SimplifyIO.Data(stream, ref maiAIResourceProductionCount, (int)infos().resourcesNum(), "AIResourceProductionCount_");
		SimplifyIO.Data(stream, ref maiAIResourceRateAverage, (int)infos().resourcesNum(), "AIResourceRateAverage_");
		SimplifyIO.Data(stream, ref maiOrderInfosIndex, (int)OrderType.NUM_TYPES, "OrderInfosIndex_");
		SimplifyIO.Data(stream, ref maiRealBuildingOrderCount, (int)OrderType.NUM_TYPES, "RealBuildingOrderCount_");
		SimplifyIO.Data(stream, ref mbAIUpdated, "AIUpdated");
		SimplifyIO.Data(stream, ref miAIForceConstruct, "AIForceConstruct");
		SimplifyIO.Data(stream, ref miNextMessageID, "NextMessageID");
		SimplifyIO.Data(stream, ref miRealSpecialBuildingCount, "RealSpecialBuildingCount");
	}

	/// <summary>
	/// The client values, then the server-only fields.
	/// </summary>
	public void writeValues(BinaryWriter stream, bool bAll)
	{
		writeClientValues(stream, bAll);
		SerializeServer(stream);
	}
	public void readValues(BinaryReader stream, bool bAll)
	{
		readClientValues(stream, bAll);
		SerializeServer(stream);
	}

	/// <summary>
	/// Sets up the player before the map is made: every list is sized from the data, all shares of
	/// the company are on sale, tradeable resources are held (the others are sold as they come)
	/// and an observer takes no part (dead from the start).
	/// </summary>
	public void init(IGameServer pGame, PlayerType ePlayer, TeamType eTeam, PersonalityType ePersonality, CorporationType eCorporation, HandicapType eHandicap, GenderType eGender, bool bHuman, string zName, string zPseudonym, ColorType eColor)
	{
		mGame = pGame;

		mePlayer = ePlayer;
		meTeam = eTeam;
		mePersonality = ePersonality;
		meCorporation = eCorporation;
		meHandicap = eHandicap;
		meGender = eGender;
		meColor = eColor;
		mbHuman = bHuman;
		mbEverHuman = bHuman;
		mzName = zName;
		mzPseudonym = zPseudonym;
		mbAlive = (eHandicap != HandicapType.OBSERVER);

		miSharesAvailable = pGame.getInitialShares();
		miScans = START_SCANS;
		meEnergyResource = infos().Globals.ENERGY_RESOURCE;

		int iNumResources = (int)infos().resourcesNum();
		int iNumBuildings = (int)infos().buildingsNum();
		int iNumPlayers = (int)pGame.getNumPlayers();
		int iNumOrders = (int)OrderType.NUM_TYPES;

		maiResourceStockpile = Enumerable.Repeat(0, iNumResources).ToList();
		maiResourceExtraCapacity = Enumerable.Repeat(0, iNumResources).ToList();
		maiResourceRate = Enumerable.Repeat(0, iNumResources).ToList();
		maiResourceInput = Enumerable.Repeat(0, iNumResources).ToList();
		maiResourceOutput = Enumerable.Repeat(0, iNumResources).ToList();
		maiResourceTraded = Enumerable.Repeat(0, iNumResources).ToList();
		maiResourceProductionModifier = Enumerable.Repeat(0, iNumResources).ToList();
		maiBlackMarketCount = Enumerable.Repeat(0, (int)infos().blackMarketsNum()).ToList();
		maiSabotageCount = Enumerable.Repeat(0, (int)infos().sabotagesNum()).ToList();
		maiRealConstructionCount = Enumerable.Repeat(0, iNumBuildings).ToList();
		maiBuildingCount = Enumerable.Repeat(0, iNumBuildings).ToList();
		maiRealBuildingCount = Enumerable.Repeat(0, iNumBuildings).ToList();
		maiBuildingClassLevel = Enumerable.Repeat(0, (int)infos().buildingClassesNum()).ToList();
		maiHQUnlockCount = Enumerable.Repeat(0, (int)infos().HQsNum()).ToList();
		maiOrderCapacity = Enumerable.Repeat(0, iNumOrders).ToList();
		maiOrderRateModifier = Enumerable.Repeat(0, iNumOrders).ToList();
		maiSharesOwned = Enumerable.Repeat(0, iNumPlayers).ToList();
		maiStockDelay = Enumerable.Repeat(0, iNumPlayers).ToList();
		maiPerkCount = Enumerable.Repeat(0, (int)infos().perksNum()).ToList();
		mabPlayerOptions = Enumerable.Repeat(false, 4).ToList();
		mabAutoSupplyBuildingInput = Enumerable.Repeat(false, iNumBuildings).ToList();
		mabPatentStarted = Enumerable.Repeat(false, (int)infos().patentsNum()).ToList();
		mabPatentAcquired = Enumerable.Repeat(false, (int)infos().patentsNum()).ToList();
		mabBuildingFreeResource = Enumerable.Repeat(false, iNumResources).ToList();
		mabAlternateGasResource = Enumerable.Repeat(false, iNumResources).ToList();
		mabAlternatePowerResource = Enumerable.Repeat(false, iNumResources).ToList();
		mabHoldResource = infos().resources().Select(pResource => pResource.mbTrade).ToList();
		mabTeamShareResource = Enumerable.Repeat(false, iNumResources).ToList();
		maeResourceLevelDiscovered = Enumerable.Repeat(ResourceLevelType.NONE, iNumResources).ToList();
		maeTechnologyLevelResearching = Enumerable.Repeat((TechnologyLevelType)0, (int)infos().technologiesNum()).ToList();
		maeTechnologyLevelDiscovered = Enumerable.Repeat((TechnologyLevelType)0, (int)infos().technologiesNum()).ToList();
		maaOrderInfos = Enumerable.Range(0, iNumOrders).Select(i => new LinkedList<OrderInfo>()).ToList();

		initServerLists();

		makeAllDirty();
	}

	/// <summary>
	/// After the map is made: a campaign company brings its perks, and the first share price is
	/// set outright.
	/// </summary>
	public void initPost()
	{
		if (gameServer().isCampaign() && corporation() != null)
		{
			Corporation pCorporation = corporation();
			for (PerkType ePerk = 0; ePerk < infos().perksNum(); ePerk++)
			{
				int iCount = pCorporation.getPerkCount(ePerk);
				if (iCount <= 0)
				{
					continue;
				}

				changePerkCount(ePerk, iCount);

				InfoPerk pPerk = infos().perk(ePerk);
				for (int i = 0; i < iCount; i++)
				{
					changeClaims(pPerk.miClaims);
					if (pPerk.meHQUnlock != HQType.NONE)
					{
						changeHQUnlockCount(pPerk.meHQUnlock, 1);
					}
					if (pPerk.meBuildingClassLevel != BuildingClassType.NONE)
					{
						changeBuildingClassLevel(pPerk.meBuildingClassLevel, 1);
					}
					if (pPerk.mePatent != PatentType.NONE)
					{
						makePatentAcquired(pPerk.mePatent, false);
					}
					for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
					{
						changeWholeResourceStockpile(eResource, pPerk.maiResourceStockpile[(int)eResource], false);
						changeResourceProductionModifier(eResource, pPerk.maiResourceProductionModifier[(int)eResource]);
					}
					for (OrderType eOrder = OrderType.PATENT; eOrder < OrderType.NUM_TYPES; eOrder++)
					{
						changeOrderRateModifier(eOrder, pPerk.maiOrderRateModifier[(int)eOrder]);
					}
					for (SabotageType eSabotage = 0; eSabotage < infos().sabotagesNum(); eSabotage++)
					{
						changeSabotageCount(eSabotage, pPerk.maiSabotageCount[(int)eSabotage]);
					}
				}
			}
		}

		updateBaseSharePrice(true);
	}

	/// <summary>
	/// Rebuilds the server-only fields from a client copy of this player (GameServer.rebuildFromClient):
	/// order and message numbers continue after the highest in use, and the order-building counts
	/// follow the real building and construction counts.
	/// </summary>
	public void rebuildFromClient(IPlayerClient pPlayerClient)
	{
		initServerLists();

		for (OrderType eOrder = OrderType.PATENT; eOrder < OrderType.NUM_TYPES; eOrder++)
		{
			foreach (OrderInfo pOrder in pPlayerClient.getOrderInfos(eOrder))
			{
				maiOrderInfosIndex[(int)eOrder] = Math.Max(maiOrderInfosIndex[(int)eOrder], pOrder.miIndex + 1);
			}
		}

		foreach (MessageInfo pMessage in pPlayerClient.getMessageList())
		{
			miNextMessageID = Math.Max(miNextMessageID, pMessage.miID + 1);
		}

		for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
		{
			int iCount = getRealBuildingCount(eBuilding) + getRealConstructionCount(eBuilding);
			changeRealBuildingOrderCount(eBuilding, iCount);
			if (isSpecialBuilding(eBuilding))
			{
				changeRealSpecialBuildingCount(iCount);
			}
		}

		updateCanProduceResource();
	}

	/// <summary>
	/// Hands this player's company over to pNewOwner after a takeover: running orders are given up
	/// (with their refund) and units lost, then money, debt, claims, stockpiles, shares held in
	/// others, patents, HQs and tiles pass to the buyer, and this player is out. Under
	/// DESTROY_BUYOUT the buildings and sites are torn down instead, their land is freed, and the
	/// buyer counts the company's value as purchased value.
	/// </summary>
	public void convert(PlayerServer pNewOwner)
	{
		bool bDestroy = gameServer().isGameOption(GameOptionType.DESTROY_BUYOUT);
		PlayerType eNewOwner = pNewOwner.getPlayer();

		for (OrderType eOrder = OrderType.PATENT; eOrder < OrderType.NUM_TYPES; eOrder++)
		{
			foreach (OrderInfo pOrder in getOrderInfos(eOrder).ToList())
			{
				removeOrderInfo(pOrder, false);
			}
		}

		foreach (int iUnitID in getUnitList().ToList())
		{
			killUnit(gameServer().unitServer(iUnitID));
		}

		if (bDestroy)
		{
			pNewOwner.changePurchasedPlayersValue(calculateTotalStockValue(getDebt()));

			foreach (int iBuildingID in getBuildingList().ToList())
			{
				killBuilding(gameServer().buildingServer(iBuildingID));
			}
			foreach (int iConstructionID in getConstructionList().ToList())
			{
				killConstruction(gameServer().constructionServer(iConstructionID), false);
			}
		}

		pNewOwner.changeMoney(getMoney());
		setMoney(0);
		pNewOwner.changeDebt(getDebt());
		setDebt(0);
		pNewOwner.changeClaims(getClaims());
		setClaims(0);

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			pNewOwner.changeResourceStockpile(eResource, getResourceStockpile(eResource, false), false);
			setResourceStockpile(eResource, 0);
		}

		for (PlayerType ePlayer = 0; ePlayer < gameServer().getNumPlayers(); ePlayer++)
		{
			if (ePlayer != getPlayer() && getSharesOwned(ePlayer) > 0)
			{
				pNewOwner.changeSharesOwned(ePlayer, getSharesOwned(ePlayer));
				setSharesOwned(ePlayer, 0);
			}
		}

		for (PatentType ePatent = 0; ePatent < infos().patentsNum(); ePatent++)
		{
			if (isPatentAcquired(ePatent))
			{
				pNewOwner.makePatentAcquired(ePatent, false);
			}
		}

		foreach (int iHQID in getHQList().ToList())
		{
			gameServer().hqServer(iHQID).setOwner(eNewOwner);
		}

		foreach (int iTileID in getTileList().ToList())
		{
			ITileServer pTile = gameServer().tileServer(iTileID);

			// Land this company had taken over goes back to its real owner.
			if (pTile.getRealOwner() != getPlayer())
			{
				pTile.setOwner(pTile.getRealOwner());
				pTile.setTakeoverTime(0);
				continue;
			}

			// Under DESTROY_BUYOUT the company's land is freed, except under its HQs.
			if (bDestroy && !pTile.isHQ())
			{
				pTile.setOwner(PlayerType.NONE, true);
				continue;
			}

			pTile.setOwner(eNewOwner, true);

			if (pTile.getRealOwner() == eNewOwner)
			{
				if (pTile.isBuilding())
				{
					changeRealBuildingCount(pTile.buildingServer().getType(), -1);
					pNewOwner.changeRealBuildingCount(pTile.buildingServer().getType(), 1);
				}
				if (pTile.isConstruction())
				{
					changeRealConstructionCount(pTile.constructionServer().getType(), -1);
					pNewOwner.changeRealConstructionCount(pTile.constructionServer().getType(), 1);
				}
			}
		}

		// Buildings and sites the tiles did not carry over go with them now.
		foreach (int iBuildingID in getBuildingList().ToList())
		{
			gameServer().buildingServer(iBuildingID).setOwner(eNewOwner);
		}
		foreach (int iConstructionID in getConstructionList().ToList())
		{
			gameServer().constructionServer(iConstructionID).setOwner(eNewOwner);
		}

		setBoughtByPlayer(eNewOwner);
		makeDead();
	}

	/// <summary>
	/// One turn of the player (GameServer.doUpdate, before the stockpile passes): the turn's rates
	/// start from zero, messages and timers run down, the HQs, buildings, construction sites and
	/// units take their turn, the orders advance and the bond rating follows the debt.
	/// </summary>
	public void doTurn()
	{
		if (!isAlive())
		{
			return;
		}

		doMessageList();

		if (getManualSaleTime() > 0)
		{
			changeManualSaleTime(-1);
		}
		if (getBlackMarketTime() > 0)
		{
			changeBlackMarketTime(-1);
		}

		clearResourceRate();
		clearResourceInput();
		clearResourceOutput();
		clearResourceTraded();
		clearOrderCapacity();
		clearOrderBuildings();

		doEnergyResource();
		doGasResource();

		// Entertainment is counted before any building earns from it.
		clearEntertainment();
		foreach (int iBuildingID in getBuildingList())
		{
			IBuildingServer pBuilding = gameServer().buildingServer(iBuildingID);
			int iEntertainment = infos().building(pBuilding.getType()).miEntertainment;
			if (iEntertainment > 0 && !pBuilding.isStopped())
			{
				changeEntertainment(iEntertainment);
			}
		}

		foreach (int iHQID in getHQList().ToList())
		{
			((HQServer)gameServer().hqServer(iHQID)).doTurn();
		}

		foreach (int iBuildingID in getBuildingList().ToList())
		{
			gameServer().buildingServer(iBuildingID).doTurn();
		}

		foreach (int iConstructionID in getConstructionList().ToList())
		{
			IConstructionServer pConstruction = gameServer().constructionServer(iConstructionID);
			if (pConstruction.incrementConstruction())
			{
				pConstruction.finishConstruction();
			}
		}

		foreach (int iUnitID in getUnitList().ToList())
		{
			// A plunderer may have taken a unit off the list earlier this turn.
			if (gameServer().getUnitDictionary().ContainsKey(iUnitID))
			{
				((UnitServer)gameServer().unitServer(iUnitID)).doTurn();
			}
		}

		for (OrderType eOrder = OrderType.PATENT; eOrder < OrderType.NUM_TYPES; eOrder++)
		{
			doTurnOrders(eOrder);
		}

		if (isHQFounded())
		{
			setBondRating(calculateBondRating(getDebt(), 0));
		}
	}

	/// <summary>
	/// A stockpile below zero is first covered by teammates who share the resource; the rest is
	/// bought on credit at the market price, bypassing the market (its supply does not change):
	/// the cost is added to the debt and the stockpile left at zero.
	/// </summary>
	public void doTurnStockpileNegative()
	{
		if (!isAlive())
		{
			return;
		}

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			int iStockpile = getResourceStockpile(eResource, false);
			if (iStockpile >= 0)
			{
				continue;
			}

			if (gameServer().isTeamGame() && infos().resource(eResource).mbTrade)
			{
				setResourceStockpile(eResource, 0);
				changeResourceStockpile(eResource, iStockpile, true);
				iStockpile = getResourceStockpile(eResource, false);
				if (iStockpile >= 0)
				{
					continue;
				}
			}

			int iCost = (int)((-(long)iStockpile * gameServer().marketServer().getWholePrice(eResource) + 999) / 1000);

			setResourceStockpile(eResource, 0);
			changeDebt(-iCost);
			changeResourceTraded(eResource, -iCost);
			gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.AUTO_TRADE_PURCHASE, getPlayer(), (int)eResource, iCost);
		}
	}

	/// <summary>
	/// The whole units of every resource the player does not hold are sold at the market price;
	/// the revenue of a resource that is not traded pays off debt first.
	/// </summary>
	public void doTurnStockpilePositive()
	{
		if (!isAlive())
		{
			return;
		}

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (isHoldResource(eResource))
			{
				continue;
			}

			int iQuantity = getWholeResourceStockpile(eResource, false);
			if (iQuantity <= 0)
			{
				continue;
			}

			// On a sale supply grows before the price is read, as in trade.
			bool bTrade = infos().resource(eResource).mbTrade;
			if (bTrade)
			{
				gameServer().marketServer().changeSupply(eResource, iQuantity * 1000);
			}
			int iRevenue = iQuantity * gameServer().marketServer().getWholePrice(eResource);

			changeWholeResourceStockpile(eResource, -iQuantity, false);

			int iPayoff = (!bTrade && getDebt() < 0) ? Math.Min(iRevenue, -getDebt()) : 0;
			changeDebt(iPayoff);
			changeMoney(iRevenue - iPayoff);

			changeResourceTraded(eResource, iRevenue);
			gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.AUTO_TRADE_SOLD, getPlayer(), (int)eResource, iRevenue);
		}
	}

	/// <summary>
	/// Once per game update until the HQ is founded, the scan time runs up; at the scan delay the
	/// player gains a scan.
	/// </summary>
	public void doScan()
	{
		if (!isAlive() || !canEverScan())
		{
			return;
		}

		changeScanTime(1);
		if (getScanTime() >= getScanDelay())
		{
			setScanTime(0);
			changeScans(1);
		}
	}

	/// <summary>
	/// Buys one block of ePlayer's shares from the pool. With the STOCK_DELAY option this player
	/// then waits STOCK_DELAY turns before trading that stock again. The purchase may complete a
	/// takeover.
	/// </summary>
	public void buyShares(PlayerType ePlayer)
	{
		if (!canBuyShares(ePlayer, true))
		{
			return;
		}

		PlayerServer pOther = (PlayerServer)gameServer().playerServer(ePlayer);

		changeMoney(-getBuySharePrice(ePlayer));
		changeSharesOwned(ePlayer, 1);
		pOther.changeSharesAvailable(-1);

		if (gameServer().isGameOption(GameOptionType.STOCK_DELAY))
		{
			increaseStockDelayTo(ePlayer, gameServer().getTurnCount() + infos().Globals.STOCK_DELAY);
		}

		gameServer().gameEventsServer().AddStockPurchaseEvent(getPlayer(), ePlayer, infos().Globals.SHARE_PURCHASE_SIZE);

		takeoverTest(ePlayer);
		if (!pOther.isAlive())
		{
			doTakeoverDelay(ePlayer);
		}
	}

	/// <summary>
	/// Buys every share of ePlayer this player's team does not hold, at twice the purchase price:
	/// the pool is paid to no one, holders on other teams are paid for theirs. Prices are taken
	/// before any share moves (as getTotalBuyoutPrice). The takeover follows.
	/// </summary>
	public void buyout(PlayerType ePlayer)
	{
		if (!canBuyout(ePlayer, true))
		{
			return;
		}

		PlayerServer pOther = (PlayerServer)gameServer().playerServer(ePlayer);

		List<int> aiPayments = new List<int>();
		for (PlayerType eLoopPlayer = 0; eLoopPlayer < gameServer().getNumPlayers(); eLoopPlayer++)
		{
			aiPayments.Add((gameServer().playerServer(eLoopPlayer).getTeam() != getTeam()) ? getStockBuyoutPrice(ePlayer, eLoopPlayer, 2) : 0);
		}
		int iPoolShares = pOther.getSharesAvailable();
		int iPoolPrice = getBuySharePrice(ePlayer) * iPoolShares * 2;

		int iShares = iPoolShares;
		changeMoney(-iPoolPrice);
		changeSharesOwned(ePlayer, iPoolShares);
		pOther.changeSharesAvailable(-iPoolShares);

		for (PlayerType eLoopPlayer = 0; eLoopPlayer < gameServer().getNumPlayers(); eLoopPlayer++)
		{
			PlayerServer pHolder = (PlayerServer)gameServer().playerServer(eLoopPlayer);
			int iHeld = pHolder.getSharesOwned(ePlayer);
			if (pHolder.getTeam() == getTeam() || iHeld <= 0)
			{
				continue;
			}

			int iPayment = aiPayments[(int)eLoopPlayer];
			changeMoney(-iPayment);
			changeSharesOwned(ePlayer, iHeld);
			pHolder.changeSharesOwned(ePlayer, -iHeld);
			iShares += iHeld;

			if (eLoopPlayer != ePlayer)
			{
				pHolder.changeMoney(iPayment);
				pHolder.addMessage(TextHelpers.TEXT("TEXT_PLAYER_RECEIVE_MONEY_FROM_SHARES", iPayment.ToText()), AudioTypeT.NONE, gameServer().getTurnCount());
			}
		}

		gameServer().gameEventsServer().AddStockPurchaseEvent(getPlayer(), ePlayer, iShares * infos().Globals.SHARE_PURCHASE_SIZE);

		takeoverTest(ePlayer);
		if (!pOther.isAlive())
		{
			doTakeoverDelay(ePlayer);
		}
	}

	/// <summary>
	/// The gas resource is the HQ type's, unless a patent's alternate gas resource is cheaper on the
	/// market now.
	/// </summary>
	private void doGasResource()
	{
		ResourceType eGas = (getHQ() != HQType.NONE) ? infos().HQ(getHQ()).meGasResource : ResourceType.NONE;

		if (eGas != ResourceType.NONE)
		{
			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				if (isAlternateGasResource(eResource) && gameServer().marketServer().getWholePrice(eResource) < gameServer().marketServer().getWholePrice(eGas))
				{
					eGas = eResource;
				}
			}
		}

		setGasResource(eGas);
	}

	/// <summary>
	/// The energy resource is the game's, unless a patent's alternate power resource is cheaper on
	/// the market now.
	/// </summary>
	private void doEnergyResource()
	{
		ResourceType eEnergy = infos().Globals.ENERGY_RESOURCE;

		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
		{
			if (isAlternatePowerResource(eResource) && gameServer().marketServer().getWholePrice(eResource) < gameServer().marketServer().getWholePrice(eEnergy))
			{
				eEnergy = eResource;
			}
		}

		setEnergyResource(eEnergy);
	}

	/// <summary>
	/// Game updates between two new scans: 10, plus 5 for each scan the player still holds.
	/// </summary>
	private int getScanDelay()
	{
		return 10 + 5 * getScans();
	}

	private void updateConnectedBuildings()
	{
		foreach (int iBuildingID in getBuildingList())
		{
			gameServer().buildingServer(iBuildingID).updateConnectedBuildings();
		}
	}

	/// <summary>
	/// Extra thousandths each of this player's buildings holds before it ships (patents).
	/// </summary>
	public int getBuildingExtraCapacity(ResourceType eIndex)
	{
		return getResourceExtraCapacity(eIndex);
	}

	/// <summary>
	/// Sizes the server-only lists, all zero.
	/// </summary>
	private void initServerLists()
	{
		int iNumResources = (int)infos().resourcesNum();

		mabCanProduceResource = Enumerable.Repeat(false, iNumResources).ToList();
		maiAIResourceConstructionCount = Enumerable.Repeat(0, iNumResources).ToList();
		maiAIResourceLifeSupport = Enumerable.Repeat(0, iNumResources).ToList();
		maiAIResourceProductionCount = Enumerable.Repeat(0, iNumResources).ToList();
		maiAIResourceRateAverage = Enumerable.Repeat(0, iNumResources).ToList();
		maiOrderInfosIndex = Enumerable.Repeat(0, (int)OrderType.NUM_TYPES).ToList();
		maiRealBuildingOrderCount = Enumerable.Repeat(0, (int)OrderType.NUM_TYPES).ToList();
		mbAIUpdated = false;
		miAIForceConstruct = 0;
		miNextMessageID = 0;
		miRealSpecialBuildingCount = 0;
	}
}
