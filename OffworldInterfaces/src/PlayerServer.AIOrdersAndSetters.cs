/*
 * Runs the AI's espionage, launch and team-sharing choices, scores patents, tiles, claims and
 * perks, and holds the player's state setters. Most scores multiply a quantity by a whole market
 * price, divide by 1000 and then scale by a personality modifier taken as a percentage. The
 * numeric setters write a field only when the value differs and then call makeDirty with the
 * matching PlayerDirtyType flag. Each change* method either adds a delta through its setter or
 * adds it directly and skips a zero delta. makeHQFounded grants money, claims, shares, stockpiles
 * and campaign free buildings, and ends by forcing the share price update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerClient, IPlayerServer
{
	/// <summary>
	/// Makes at most one espionage per call, and only while espionage orders have spare capacity.
	/// Each candidate is scored from its event's per-resource change, priced at whole market price
	/// against our own rate and every opponent's rate. The best candidate is then ordered, and
	/// trades are placed for each resource the event lowers.
	/// </summary>
	private void AI_doEspionage()
	{
		if (gameServer().isLastDay())
		{
			return;
		}
		// Real orders are compared against capacity, so nothing is chosen when every espionage
		// slot is in use.
		if (getRealOrderCount(OrderType.ESPIONAGE) < getOrderCapacity(OrderType.ESPIONAGE))
		{
			EspionageType eEspionage = EspionageType.NONE;
			// Starting at zero means only a choice with a positive value can win, and the choice below
			// also requires it to beat the espionage cost.
			int iBestValue = 0;
			for (EspionageType eLoopEspionage = (EspionageType)0; eLoopEspionage < infos().espionagesNum(); eLoopEspionage = (EspionageType)(int)(eLoopEspionage + 1))
			{
				if (!canEspionage(eLoopEspionage, true))
				{
					continue;
				}
				int iValue = 0;
				EventGameType eEvent = infos().espionage(eLoopEspionage).meEventGame;
				if (eEvent != EventGameType.NONE)
				{
					for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource = (ResourceType)(int)(eResource + 1))
					{
						// Net effect is the change times its duration in thousandths. For example,
						// a change of -50 with a time of 2000 gives -100.
						int iChange = infos().eventGame(eEvent).maiResourceChange[(int)eResource] * infos().eventGame(eEvent).maiResourceTime[(int)eResource] / 1000;
						if (iChange == 0)
						{
							continue;
						}
						// Our own loss counts against the choice, weighted by (players - 1) / 2.
						// With 4 players our loss counts 1.5 times, which balances it against the
						// sum over the three opponents in the loop below.
						iValue += -iChange * getResourceRate(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000 * ((int)gameServer().getNumPlayers() - 1) / 2;
						for (PlayerType eLoopPlayer = (PlayerType)0; eLoopPlayer < gameServer().getNumPlayers(); eLoopPlayer = (PlayerType)(int)(eLoopPlayer + 1))
						{
							if (eLoopPlayer != getPlayer())
							{
								// Each opponent's rate enters with the sign of iChange, opposite
								// to our own term, and without the (players - 1) / 2 weight.
								iValue += iChange * gameServer().playerServer(eLoopPlayer).getResourceRate(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000;
							}
						}
					}
				}
				// A candidate must beat both its own cost and the best so far. On a tie the
				// earlier espionage type is kept.
				if (iValue > getEspionageCost(eLoopEspionage) && iValue > iBestValue)
				{
					eEspionage = eLoopEspionage;
					iBestValue = iValue;
				}
			}
			if (eEspionage != EspionageType.NONE)
			{
				espionage(eEspionage);
				{
					// The event is read again here because the value loop above keeps no
					// per-resource data for the chosen espionage.
					EventGameType eEvent = infos().espionage(eEspionage).meEventGame;
					if (eEvent != EventGameType.NONE)
					{
						for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource = (ResourceType)(int)(eResource + 1))
						{
							int iChange = infos().eventGame(eEvent).maiResourceChange[(int)eResource] * infos().eventGame(eEvent).maiResourceTime[(int)eResource] / 1000;
							if (iChange < 0)
							{
								// Only resources the event lowers get a trade, with twice the drop
								// passed as a positive quantity. For example, an iChange of -100
								// calls trade with 200.
								trade(eResource, -(iChange * 2), false);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Scores each resource that has a launch quantity by its profit after buying the launch
	/// quantity and the fixed launch costs. It funds the best one, trades each cost resource up to
	/// the needed amount and then launches it.
	/// </summary>
	private void AI_doLaunch()
	{
		// At most one launch is made per call: a successful launch returns at once, and a failed
		// funding picks again among the candidates.
		while (getRealOrderCount(OrderType.LAUNCH) < getOrderCapacity(OrderType.LAUNCH))
		{
			if (!canLaunch())
			{
				break;
			}
			// Overhead is the market buy cost of every resource's miLaunchCost quantity. It is the
			// same for every candidate and is subtracted from each one.
			int iBuildingCost = 0;
			for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
			{
				int iQuantity = infos().resource(eLoopResource).miLaunchCost;
				if (iQuantity > 0)
				{
					iBuildingCost += gameServer().marketServer().calculateBuyCost(eLoopResource, iQuantity);
				}
			}
			ResourceType eBestResource = ResourceType.NONE;
			int iBestValue = 0;
			for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
			{
				int iQuantity = infos().resource(eLoopResource).miLaunchQuantity;
				if (iQuantity <= 0)
				{
					continue;
				}
				// One entry per ResourceType, in enum order, so the list can later be indexed by
				// (int)eCostResource.
				List<int> aiCost = new List<int>();
				for (ResourceType eCostResource = (ResourceType)0; eCostResource < infos().resourcesNum(); eCostResource = (ResourceType)(int)(eCostResource + 1))
				{
					aiCost.Add(getLaunchResourceCost(eCostResource, eLoopResource));
				}
				// Same cost list as the real call below, differing only in the third argument. Here it
				// filters out candidates before any value is computed.
				if (!AI_fundResources(0, 10, true, aiCost))
				{
					continue;
				}
				// Profit is launch revenue minus the buy cost of the launch quantity minus the
				// overhead. Only a profit above 1000 is kept.
				int iValue = getLaunchRevenue(eLoopResource) - gameServer().marketServer().calculateBuyCost(eLoopResource, iQuantity) - iBuildingCost;
				if (iValue <= 1000)
				{
					continue;
				}
				// Scales by (10 * HQs + average rate / 1000) / (10 * HQs). With 2 HQs and a rate
				// average of 5000 this is 25 / 20, so 8000 becomes 10000. Math.Max keeps the
				// divisor at 1 or more when there are no HQs.
				iValue *= Math.Max(1, 10 * getNumHQs() + AI_getResourceRateAverage(eLoopResource) / 1000);
				iValue /= Math.Max(1, 10 * getNumHQs());
				// Holding more than the launch quantity already raises the value by 9/8. For
				// example, 8000 becomes 9000.
				if (getWholeResourceStockpile(eLoopResource, true) > iQuantity)
				{
					iValue *= 9;
					iValue /= 8;
				}
				if (iValue > iBestValue)
				{
					eBestResource = eLoopResource;
					iBestValue = iValue;
				}
			}
			if (eBestResource != ResourceType.NONE)
			{
				List<int> aiCost = new List<int>();
				for (ResourceType eCostResource = (ResourceType)0; eCostResource < infos().resourcesNum(); eCostResource = (ResourceType)(int)(eCostResource + 1))
				{
					aiCost.Add(getLaunchResourceCost(eCostResource, eBestResource));
				}
				if (AI_fundResources(0, 10, false, aiCost))
				{
					for (ResourceType eCostResource = (ResourceType)0; eCostResource < infos().resourcesNum(); eCostResource = (ResourceType)(int)(eCostResource + 1))
					{
						// Trades the gap between the required amount and the current stockpile for
						// each resource. The gap is negative when the stockpile exceeds the cost
						// and zero when they match.
						trade(eCostResource, aiCost[(int)eCostResource] - getWholeResourceStockpile(eCostResource, true), false);
					}
					launch(eBestResource, false);
					return;
				}
				continue;
			}
			// No candidate passed the filters, so the loop stops.
			break;
		}
	}

	/// <summary>
	/// Turns team sharing on for a resource only when our average rate for it is positive and no
	/// other alive teammate has a higher average rate. Equal rates leave sharing on for each of
	/// them.
	/// </summary>
	private void AI_doTeam()
	{
		if (!gameServer().isTeamGame())
		{
			return;
		}
		foreach (InfoResource infoResource in infos().resources())
		{
			bool bShare = false;
			int iOurRate = AI_getResourceRateAverage(infoResource.meType);
			if (iOurRate > 0)
			{
				bShare = true;
				foreach (IPlayerServer teammate in getAliveTeammatesAll())
				{
					if (teammate != this && teammate.AI_getResourceRateAverage(infoResource.meType) > iOurRate)
					{
						bShare = false;
						break;
					}
				}
			}
			// Called for every resource on each run, so a resource that no longer qualifies is
			// switched back off.
			setTeamShareResource(infoResource.meType, bShare);
		}
	}

	/// <summary>
	/// Starts at 4000 and adds a money-like term for each effect the patent has. The total is then
	/// scaled by the personality's per-patent modifier as a percentage. bAuction adds the patent's
	/// resource cost.
	/// </summary>
	private int AI_patentValue(PatentType ePatent, bool bAuction)
	{
		int iValue = 4000;
		int iDebtCut = infos().patent(ePatent).miDebtCut;
		if (iDebtCut != 0)
		{
			for (PlayerType eLoopPlayer = (PlayerType)0; eLoopPlayer < gameServer().getNumPlayers(); eLoopPlayer = (PlayerType)(int)(eLoopPlayer + 1))
			{
				IPlayerServer loopPlayer = gameServer().playerServer(eLoopPlayer);
				if (loopPlayer.isAlive() && loopPlayer.getTeam() != getTeam())
				{
					// Interest is debt times rate percent, negated. For example, a debt of -20000
					// at rate 5 gives 1000, and a debt cut of 50 then adds 500.
					int iInterest = -(loopPlayer.getDebt() * loopPlayer.getInterestRate() / 100);
					iValue += iInterest * iDebtCut / 100;
				}
			}
		}
		int iEntertainmentModifier = infos().patent(ePatent).miEntertainmentModifier;
		if (iEntertainmentModifier != 0)
		{
			int iBestValue = 0;
			foreach (InfoBuilding pInfo in infos().buildings())
			{
				if (pInfo.miEntertainment > 0 && canEverConstruct(pInfo.meType, true, null))
				{
					iBestValue = Math.Max(iBestValue, gameServer().entertainmentProfit(pInfo.meType, getEntertainment(), null, getPlayer(), true, true));
				}
			}
			// The * 100 / 100 cancels out, so this adds the best entertainment profit times the
			// modifier.
			iValue += iBestValue * 100 * iEntertainmentModifier / 100;
		}
		int iPowerConsumptionModifier = infos().patent(ePatent).miPowerConsumptionModifier;
		if (iPowerConsumptionModifier != 0)
		{
			// A flat term of the building count times the negated modifier. For example, a
			// modifier of -20 with 5 buildings adds 100.
			iValue += getNumBuildings() * -iPowerConsumptionModifier;
			for (int i = 0; i < getNumBuildings(); i++)
			{
				IBuildingServer loopBuilding = gameServer().buildingServer(getBuildingList()[i]);
				int iAmount = gameServer().powerConsumption(loopBuilding.getType(), loopBuilding.tileServer(), loopBuilding.getOwner());
				if (iAmount > 0)
				{
					// Consumption times energy price times modifier, divided by 1000 overall. For
					// example, 40 units at price 50 with a modifier of -20 adds 40.
					iValue += -iAmount * gameServer().marketServer().getWholePrice(getEnergyResource()) * iPowerConsumptionModifier * 100 / 100000;
				}
			}
		}
		int iConnectedHQPowerProductionModifier = infos().patent(ePatent).miConnectedHQPowerProductionModifier;
		if (iConnectedHQPowerProductionModifier != 0)
		{
			for (int i = 0; i < getNumBuildings(); i++)
			{
				IBuildingServer loopBuilding = gameServer().buildingServer(getBuildingList()[i]);
				if (loopBuilding.tileServer().isConnectedToHQ())
				{
					int iOutput = gameServer().resourceOutput(loopBuilding.getType(), infos().Globals.ENERGY_RESOURCE, loopBuilding.tileServer(), loopBuilding.getOwner(), loopBuilding.getConnections(), true);
					if (iOutput > 0)
					{
						iValue += iOutput * gameServer().marketServer().getWholePrice(infos().Globals.ENERGY_RESOURCE) * iConnectedHQPowerProductionModifier * 100 / 100000;
					}
				}
			}
		}
		int iAdjacentHQSabotageModifier = infos().patent(ePatent).miAdjacentHQSabotageModifier;
		if (iAdjacentHQSabotageModifier != 0)
		{
			for (int i = 0; i < getNumBuildings(); i++)
			{
				IBuildingServer loopBuilding = gameServer().buildingServer(getBuildingList()[i]);
				if (loopBuilding.tileServer().adjacentToHQ(loopBuilding.tileServer().getOwner()))
				{
					// 20 per building whose tile is next to the HQ of that tile's owner, times the
					// negated modifier.
					iValue += 20 * -iAdjacentHQSabotageModifier;
				}
			}
		}
		if (infos().patent(ePatent).mbRecycleScrap)
		{
			iValue += getNumBuildings() * 1000;
		}
		if (infos().patent(ePatent).mbAdjacentMining)
		{
			for (int i = 0; i < getNumBuildings(); i++)
			{
				IBuildingServer loopBuilding = gameServer().buildingServer(getBuildingList()[i]);
				for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource = (ResourceType)(int)(eResource + 1))
				{
					// Mining levels are compared with the tile's resource level read with the flag
					// false and true. The difference is priced at 100 / 1000 of whole price per
					// building and resource.
					int iAfter = gameServer().resourceMiningLevel(loopBuilding.getType(), eResource, loopBuilding.tileServer().getResourceLevel(eResource, false), loopBuilding.getOwner(), infos().building(loopBuilding.getType()).maiResourceMining[(int)eResource], loopBuilding.getConnections(), true);
					int iBefore = gameServer().resourceMiningLevel(loopBuilding.getType(), eResource, loopBuilding.tileServer().getResourceLevel(eResource, true), loopBuilding.getOwner(), infos().building(loopBuilding.getType()).maiResourceMining[(int)eResource], loopBuilding.getConnections(), true);
					iValue += (iBefore - iAfter) * gameServer().marketServer().getWholePrice(eResource) * 100 / 1000;
				}
			}
		}
		if (infos().patent(ePatent).mbTeleportation)
		{
			// A flat 10000 plus 200 per building, and then the priced gas of each unit with cargo.
			// For example, gas -30 at price 50 adds 150.
			iValue += 10000 + getNumBuildings() * 200;
			for (int iUnit = 0; iUnit < getNumUnits(); iUnit++)
			{
				IUnitServer loopUnit = gameServer().unitServer(getUnitList()[iUnit]);
				if (loopUnit.hasCargoAny())
				{
					int iGas = getGas(loopUnit.getType());
					if (iGas < 0)
					{
						iValue += -(iGas * gameServer().marketServer().getWholePrice(getGasResource()) * 100) / 1000;
					}
				}
			}
		}
		ResourceType eFreeResource = infos().patent(ePatent).meBuildingFreeResource;
		if (eFreeResource != ResourceType.NONE)
		{
			iValue += gameServer().marketServer().getWholePrice(eFreeResource) * 100;
			for (int iBuilding = 0; iBuilding < getNumBuildings(); iBuilding++)
			{
				IBuildingServer loopBuilding = gameServer().buildingServer(getBuildingList()[iBuilding]);
				if (loopBuilding.wantsInput(eFreeResource))
				{
					int iAmount = gameServer().resourceInput(loopBuilding.getType(), eFreeResource, loopBuilding.tileServer(), getPlayer(), true);
					if (iAmount > 0)
					{
						iValue += iAmount * gameServer().marketServer().getWholePrice(eFreeResource) * 100 / 1000;
					}
				}
			}
		}
		for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
		{
			if (AI_getResourceRateAverage(eLoopResource) > 0)
			{
				// Capacity counts only for resources we produce on average. Stockpile grants count
				// for every resource.
				iValue += infos().patent(ePatent).maiResourceCapacity[(int)eLoopResource] * gameServer().marketServer().getWholePrice(eLoopResource) / 20;
			}
			iValue += infos().patent(ePatent).maiResourceStockpile[(int)eLoopResource] * gameServer().marketServer().getWholePrice(eLoopResource) / 10;
		}
		for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
		{
			if (infos().patent(ePatent).mabAlternateGasResource[(int)eLoopResource])
			{
				int iCost = 0;
				// iCost sums only negative gas values, so it is zero or below. The savings are its
				// magnitude valued at the gas price minus the alternate resource's price.
				for (int iUnit = 0; iUnit < getNumUnits(); iUnit++)
				{
					IUnitServer loopUnit = gameServer().unitServer(getUnitList()[iUnit]);
					int iGas = getGas(loopUnit.getType());
					if (iGas < 0)
					{
						iCost += iGas;
					}
				}
				int iSavings = 0;
				iSavings += -iCost * gameServer().marketServer().getWholePrice(getGasResource()) / 1000;
				iSavings -= -iCost * gameServer().marketServer().getWholePrice(eLoopResource) / 1000;
				iValue += iSavings * 100;
				// Bonus is half the gas price above 20, times 100. For example, a price of 60 adds
				// 2000, and a price of 20 or less adds nothing.
				iValue += Math.Max(0, gameServer().marketServer().getWholePrice(getGasResource()) - 20) / 2 * 100;
			}
		}
		for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
		{
			if (infos().patent(ePatent).mabAlternatePowerResource[(int)eLoopResource])
			{
				int iCost = 0;
				for (int iBuilding = 0; iBuilding < getNumBuildings(); iBuilding++)
				{
					IBuildingServer loopBuilding = gameServer().buildingServer(getBuildingList()[iBuilding]);
					int iAmount = gameServer().powerConsumption(loopBuilding.getType(), loopBuilding.tileServer(), loopBuilding.getOwner());
					if (iAmount > 0)
					{
						iCost += iAmount;
					}
				}
				int iSavings = 0;
				// Same savings idea as the gas case, applied to the total power consumption of our
				// buildings.
				iSavings += iCost * gameServer().marketServer().getWholePrice(getEnergyResource()) / 1000;
				iSavings -= iCost * gameServer().marketServer().getWholePrice(eLoopResource) / 1000;
				iValue += iSavings * 100;
				iValue += Math.Max(0, gameServer().marketServer().getWholePrice(getEnergyResource()) - 20) / 2 * 100;
			}
		}
		if (bAuction)
		{
			foreach (InfoResource pInfo in infos().resources())
			{
				// Each resource's patent cost is priced at its whole price capped at 100, then
				// halved.
				iValue += infos().patent(ePatent).maiResourceCost[pInfo.miType] * Math.Min(100, gameServer().marketServer().getWholePrice(pInfo.meType)) / 2;
			}
		}
		// A modifier of -100 or lower zeroes the value. A modifier of 25 gives 125 percent.
		iValue *= Math.Max(0, infos().personality(getPersonality()).maiPatentValueModifier[(int)ePatent] + 100);
		iValue /= 100;
		return iValue;
	}

	/// <summary>
	/// Takes the best priced rate over every building the tile could hold for us, or already holds,
	/// and every resource. It then adds 4000 and HQ resource weights, scales by the claim modifier
	/// and cuts claimed tiles to two thirds. It returns 0 when no building qualifies.
	/// </summary>
	public int AI_tileValue(ITileServer pTile)
	{
		int iBestBuilding = 0;
		bool bCanConstruct = false;
		for (BuildingType eLoopBuilding = (BuildingType)0; eLoopBuilding < infos().buildingsNum(); eLoopBuilding = (BuildingType)(int)(eLoopBuilding + 1))
		{
			// A building already on the tile counts even when we could not construct it there now.
			if (pTile.getBuildingType() == eLoopBuilding || (canConstructPlayer(eLoopBuilding, false) && canConstructBuilding(pTile, eLoopBuilding)))
			{
				int iConnections = pTile.countConnections(eLoopBuilding, getPlayer(), true);
				for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
				{
					int iRate = 0;
					iRate += gameServer().calculateRate(eLoopBuilding, eLoopResource, pTile, getPlayer(), iConnections, true, 0);
					iRate *= gameServer().marketServer().getWholePrice(eLoopResource);
					iRate *= 100;
					iRate /= 1000;
					iBestBuilding = Math.Max(iBestBuilding, iRate);
				}
				bCanConstruct = true;
			}
		}
		if (bCanConstruct)
		{
			iBestBuilding += 4000;
			for (ResourceType eLoopResource = (ResourceType)0; eLoopResource < infos().resourcesNum(); eLoopResource = (ResourceType)(int)(eLoopResource + 1))
			{
				// Without an HQ no resource weights are added, only the base 4000 and the best
				// rate.
				if (getHQ() != HQType.NONE)
				{
					iBestBuilding += (int)pTile.getResourceLevel(eLoopResource, false) * infos().HQ(getHQ()).maiAIResourceWeight[(int)eLoopResource] * 200;
				}
			}
			iBestBuilding *= Math.Max(0, infos().personality(getPersonality()).miClaimValueModifier + 100);
			iBestBuilding /= 100;
			if (pTile.isClaimed())
			{
				// For example, 9000 becomes 6000.
				iBestBuilding *= 2;
				iBestBuilding /= 3;
			}
			return iBestBuilding;
		}
		return 0;
	}

	/// <summary>
	/// Random part of the score: two Next(10) draws give 0 to 18 steps of 500. A middle sum is more
	/// likely than an extreme one.
	/// </summary>
	private int AI_claimValue()
	{
		int iValue = 3000;
		iValue += (gameServer().random().Next(10) + gameServer().random().Next(10)) * 500;
		iValue += getNumBuildings() * 500;
		// Having no claims raises the value by half again. For example, 6000 becomes 9000.
		if (getClaims() == 0)
		{
			iValue *= 3;
			iValue /= 2;
		}
		iValue *= Math.Max(0, infos().personality(getPersonality()).miClaimValueModifier + 100);
		iValue /= 100;
		return iValue;
	}

	/// <summary>
	/// Adds a value for each building whose class matches the perk's class level and that we can
	/// ever construct. Each of these values is made from revenue, order value and how many we
	/// already own or are building. The total is multiplied by 4 and scaled by the personality
	/// modifier.
	/// </summary>
	private int AI_perkValue(PerkType ePerk)
	{
		int iValue = infos().perk(ePerk).miCost / 1000;
		foreach (InfoBuilding pClass in infos().buildings())
		{
			BuildingType eLoopBuilding = pClass.meType;
			if (infos().perk(ePerk).meBuildingClassLevel == pClass.meClass && canEverConstruct(eLoopBuilding, false, null))
			{
				int iBuildingValue = 1000;
				int iClassIncome = gameServer().calculateRevenue(eLoopBuilding, null, getPlayer(), 0, true, true, 0, 0, false);
				if (iClassIncome > 0)
				{
					iBuildingValue += iClassIncome * 100;
				}
				// Order value weighs 20 while we have none of this perk yet, and 10 afterwards.
				iBuildingValue += AI_buildingValueOrders(eLoopBuilding, getPlayer(), -1) * ((getPerkCount(ePerk) == 0) ? 20 : 10);
				// Scales by (4 + built + under construction) / 4. For example, 2 built and 1 under
				// construction give 7/4.
				iBuildingValue *= 4 + getRealBuildingCount(eLoopBuilding) + getRealConstructionCount(eLoopBuilding);
				iBuildingValue /= 4;
				iValue += iBuildingValue;
			}
		}
		iValue *= 4;
		iValue *= Math.Max(0, infos().personality(corporation().mePersonality).maiPerkValueModifier[(int)ePerk] + 100);
		iValue /= 100;
		return iValue;
	}

	/// <summary>
	/// Unlike the numeric setters, this marks the name dirty even when it is unchanged.
	/// </summary>
	public void setName(string zNewValue)
	{
		mzName = zNewValue;
		makeDirty(PlayerDirtyType.mzName);
	}

	public void setPseudonym(string zNewValue)
	{
		mzPseudonym = zNewValue;
		makeDirty(PlayerDirtyType.mzPseudonym);
	}

	private void setMoney(int iNewValue)
	{
		if (getMoney() != iNewValue)
		{
			miMoney = iNewValue;
			makeDirty(PlayerDirtyType.miMoney);
		}
	}

	public void changeMoney(int iChange)
	{
		setMoney(getMoney() + iChange);
	}

	public void setDebt(int iNewValue)
	{
		if (getDebt() != iNewValue)
		{
			miDebt = iNewValue;
			makeDirty(PlayerDirtyType.miDebt);
		}
	}

	public void changeDebt(int iChange)
	{
		setDebt(getDebt() + iChange);
	}

	private void setClaims(int iNewValue)
	{
		if (getClaims() != iNewValue)
		{
			miClaims = iNewValue;
			makeDirty(PlayerDirtyType.miClaims);
		}
	}

	public void changeClaims(int iChange)
	{
		setClaims(getClaims() + iChange);
	}

	/// <summary>
	/// Adds directly without a setter, and a zero change leaves the dirty flag untouched.
	/// </summary>
	public void changeHQLevels(int iChange)
	{
		if (iChange != 0)
		{
			miHQLevels += iChange;
			makeDirty(PlayerDirtyType.miHQLevels);
		}
	}

	public IEnumerable <ITileServer> getHQTileFootprint(ITileClient pTile, HQType eHQ)
	{
		// Cast is lazy and throws InvalidCastException during enumeration if a footprint tile is
		// not an ITileServer.
		return getHQTileClientFootprint(pTile, eHQ).Cast<ITileServer>();
	}

	private void setEntertainment(int iNewValue)
	{
		if (getEntertainment() != iNewValue)
		{
			miEntertainment = iNewValue;
			makeDirty(PlayerDirtyType.miEntertainment);
		}
	}

	public void changeEntertainment(int iChange)
	{
		setEntertainment(getEntertainment() + iChange);
	}

	private void clearEntertainment()
	{
		setEntertainment(0);
	}

	/// <summary>
	/// Dead players keep their price. A forced update or a gap under 100 snaps to the new value.
	/// Otherwise the price moves a tenth of the way, so 1000 toward 2000 becomes 1100, and repeated
	/// calls close in until they snap.
	/// </summary>
	public void updateBaseSharePrice(bool bForce)
	{
		if (!isAlive())
		{
			return;
		}
		int iNewValue = calculateBaseSharePrice(getDebt());
		if (getBaseSharePrice() != iNewValue)
		{
			if (bForce || Math.Abs(getBaseSharePrice() - iNewValue) < 100)
			{
				miBaseSharePrice = iNewValue;
			}
			else
			{
				miBaseSharePrice = (getBaseSharePrice() * 9 + iNewValue) / 10;
			}
			makeDirty(PlayerDirtyType.miBaseSharePrice);
		}
	}

	private void setSharesAvailable(int iNewValue)
	{
		if (getSharesAvailable() != iNewValue)
		{
			miSharesAvailable = iNewValue;
			makeDirty(PlayerDirtyType.miSharesAvailable);
		}
	}

	private void changeSharesAvailable(int iChange)
	{
		setSharesAvailable(getSharesAvailable() + iChange);
	}

	private void changeColonySharesOwned(int iChange)
	{
		if (iChange != 0)
		{
			miColonySharesOwned += iChange;
			makeDirty(PlayerDirtyType.miColonySharesOwned);
		}
	}

	public void setStartTileID(int iNewValue)
	{
		if (getStartTileID() != iNewValue)
		{
			miStartTileID = iNewValue;
			makeDirty(PlayerDirtyType.miStartTileID);
		}
	}

	public void setScans(int iNewValue)
	{
		if (getScans() != iNewValue)
		{
			miScans = iNewValue;
			makeDirty(PlayerDirtyType.miScans);
		}
	}

	private void changeScans(int iChange)
	{
		setScans(getScans() + iChange);
	}

	private void setScanTime(int iNewValue)
	{
		if (getScanTime() != iNewValue)
		{
			miScanTime = iNewValue;
			makeDirty(PlayerDirtyType.miScanTime);
		}
	}

	private void changeScanTime(int iChange)
	{
		setScanTime(getScanTime() + iChange);
	}

	public void changeVisibleTiles(int iChange)
	{
		if (iChange != 0)
		{
			miVisibleTiles += iChange;
			makeDirty(PlayerDirtyType.miVisibleTiles);
		}
	}

	public void setManualSaleTime(int iNewValue)
	{
		if (getManualSaleTime() != iNewValue)
		{
			miManualSaleTime = iNewValue;
			makeDirty(PlayerDirtyType.miManualSaleTime);
		}
	}

	private void changeManualSaleTime(int iChange)
	{
		setManualSaleTime(getManualSaleTime() + iChange);
	}

	public void setBlackMarketTime(int iNewValue)
	{
		if (getBlackMarketTime() != iNewValue)
		{
			miBlackMarketTime = iNewValue;
			// The open event fires whenever the timer changes to exactly zero from another value,
			// and it fires before the dirty mark.
			if (miBlackMarketTime == 0)
			{
				gameServer().gameEventsServer().AddBlackMarketOpenEvent(mePlayer);
			}
			makeDirty(PlayerDirtyType.miBlackMarketTime);
		}
	}

	private void changeBlackMarketTime(int iChange)
	{
		setBlackMarketTime(getBlackMarketTime() + iChange);
	}

	/// <summary>
	/// Always marks dirty, since every call changes the count.
	/// </summary>
	private void incrementSabotagedCount()
	{
		miSabotagedCount++;
		makeDirty(PlayerDirtyType.miSabotagedCount);
	}

	public void changeEspionageShortageCount(int iChange)
	{
		if (iChange != 0)
		{
			miEspionageShortageCount += iChange;
			makeDirty(PlayerDirtyType.miEspionageShortageCount);
		}
	}

	public void changeEspionageSurplusCount(int iChange)
	{
		if (iChange != 0)
		{
			miEspionageSurplusCount += iChange;
			makeDirty(PlayerDirtyType.miEspionageSurplusCount);
		}
	}

	private void changeBondRatingChange(int iChange)
	{
		if (iChange != 0)
		{
			miBondRatingChange += iChange;
			makeDirty(PlayerDirtyType.miBondRatingChange);
		}
	}

	private void changeDebtCut(int iChange)
	{
		if (iChange != 0)
		{
			miDebtCut += iChange;
			makeDirty(PlayerDirtyType.miDebtCut);
		}
	}

	private void changeEntertainmentModifier(int iChange)
	{
		if (iChange != 0)
		{
			miEntertainmentModifier += iChange;
			makeDirty(PlayerDirtyType.miEntertainmentModifier);
		}
	}

	private void changePowerConsumptionModifier(int iChange)
	{
		if (iChange != 0)
		{
			miPowerConsumptionModifier += iChange;
			makeDirty(PlayerDirtyType.miPowerConsumptionModifier);
		}
	}

	private void changeConnectedHQPowerProductionModifier(int iChange)
	{
		if (iChange != 0)
		{
			miConnectedHQPowerProductionModifier += iChange;
			makeDirty(PlayerDirtyType.miConnectedHQPowerProductionModifier);
		}
	}

	private void changeAdjacentHQSabotageModifier(int iChange)
	{
		if (iChange != 0)
		{
			miAdjacentHQSabotageModifier += iChange;
			makeDirty(PlayerDirtyType.miAdjacentHQSabotageModifier);
		}
	}

	private void changePurchasedPlayersValue(int iChange)
	{
		if (iChange != 0)
		{
			miPurchasedPlayersValue += iChange;
			makeDirty(PlayerDirtyType.miPurchasedPlayersValue);
		}
	}

	private void setHuman(bool bNewValue)
	{
		if (isHuman() != bNewValue)
		{
			mbHuman = bNewValue;
			makeDirty(PlayerDirtyType.mbHuman);
		}
	}

	public void makeConcede()
	{
		if (!isConcede())
		{
			mbConcede = true;
			// Conceding also clears the human flag. The guard means the loss event is posted only
			// once.
			setHuman(bNewValue: false);
			gameServer().gameEventsServer().AddPlayerWinLose(getPlayer(), false);
			makeDirty(PlayerDirtyType.mbConcede);
		}
	}

	/// <summary>
	/// The guard stops a second loss event for a player who is already dead.
	/// </summary>
	public void makeDead()
	{
		if (isAlive())
		{
			mbAlive = false;
			gameServer().gameEventsServer().AddPlayerWinLose(getPlayer(), false);
			makeDirty(PlayerDirtyType.mbAlive);
		}
	}

	/// <summary>
	/// isHQFounded guards the block, so a later call does nothing. The steps add money and claims
	/// first, then shares, stockpiles, options, the black market timer and campaign buildings, and
	/// finally the forced share price.
	/// </summary>
	public void makeHQFounded(ITileServer pTile)
	{
		if (!isHQFounded())
		{
			mbHQFounded = true;
			changeMoney(infos().handicap(getHandicap()).miMoney);
			if (gameServer().isGameOption(GameOptionType.REVEAL_MAP))
			{
				int iMoney = gameServer().getFoundMoney();
				if (iMoney > 0)
				{
					changeMoney(iMoney);
					// The shared found money is reset once the game's HQ count equals the player
					// count minus one.
					if (gameServer().getNumHQs() == (int)gameServer().getNumPlayers() - 1)
					{
						gameServer().setFoundMoney(0);
					}
				}
				else
				{
					// Found money of zero or below goes to debt instead of money. Zero changes
					// nothing.
					changeDebt(iMoney);
				}
			}
			int iClaims = infos().handicap(getHandicap()).miClaims;
			iClaims += infos().HQ(getHQ()).miClaims;
			// Rules-set claims and free sabotages are granted to humans only.
			if (isHuman())
			{
				iClaims += infos().rulesSet(gameServer().getRulesSet()).miClaims;
			}
			changeClaims(iClaims);
			setHQClaimBonus(gameServer().getFoundOrderClaimBonus(gameServer().getNumHQs()));
			int iShares = infos().handicap(getHandicap()).miShares;
			// With SEVEN_DAYS the handicap shares go to the colony count, and the available share
			// count is left as it is.
			if (gameServer().isGameOption(GameOptionType.SEVEN_DAYS))
			{
				changeColonySharesOwned(iShares);
			}
			else
			{
				changeSharesOwned(getPlayer(), iShares);
				changeSharesAvailable(-iShares);
			}
			foreach (InfoResource pInfo in infos().resources())
			{
				int iQuantity = infos().HQ(getHQ()).maiInitialStockpile[pInfo.miType];
				// Handicap modifier as a percentage, plus life support in thousandths. For
				// example, 1000 with a modifier of 20 gives 1200, and life support 10 at 500 adds
				// 5.
				iQuantity *= Math.Max(0, infos().handicap(getHandicap()).miStockpileModifier + 100);
				iQuantity /= 100;
				iQuantity += infos().HQ(getHQ()).maiLifeSupport[pInfo.miType] * infos().handicap(getHandicap()).miStockpileLifeSupport / 1000;
				changeWholeResourceStockpile(pInfo.meType, iQuantity, false);
			}
			if (isHuman())
			{
				for (SabotageType eSabotage = (SabotageType)0; eSabotage < mGame.infos().sabotagesNum(); eSabotage = (SabotageType)(int)(eSabotage + 1))
				{
					int iCount = mGame.infos().rulesSet(mGame.getRulesSet()).maiFreeSabotages[(int)eSabotage];
					if (iCount > 0)
					{
						changeSabotageCount(eSabotage, iCount);
					}
				}
			}
			if (isPlayerOption(PlayerOptionType.AUTO_SUPPLY_ALL))
			{
				foreach (InfoBuilding pInfo in infos().buildings())
				{
					if (gameServer().isBuildingHasInput(pInfo.meType))
					{
						setAutoSupplyBuildingsInput(pInfo.meType, true);
					}
				}
			}
			if (isPlayerOption(PlayerOptionType.TEAM_SHARE_ALL) && gameServer().isTeamGame())
			{
				foreach (InfoResource pInfo in infos().resources())
				{
					setTeamShareResource(pInfo.meType, true);
				}
			}
			setBlackMarketTime(gameServer().getNextBlackMarketBonus());
			updateCanProduceResource();
			if (!isHuman())
			{
				// Uses getClaims after changeClaims above, so the AI force-construct count
				// includes the new claims.
				AI_changeForceConstruct(getClaims());
			}
			if (gameServer().isCampaign())
			{
				for (PerkType ePerk = (PerkType)0; ePerk < infos().perksNum(); ePerk = (PerkType)(int)(ePerk + 1))
				{
					// Counts down from the perk count, so each copy of the perk places one free
					// building.
					for (int i = getPerkCount(ePerk); i-- != 0;)
					{
						BuildingType eFreeBuilding = infos().perk(ePerk).meFreeBuilding;
						if (eFreeBuilding != BuildingType.NONE)
						{
							ITileServer pBestTile = null;
							int iBestValue = 0;
							int iPass = 0;
							// The first pass looks only at visible tiles. The second pass, which
							// runs only if nothing was found, accepts any tile.
							while (iPass < 2)
							{
								foreach (ITileServer pLoopTile in gameServer().tileServerAll())
								{
									if (pLoopTile.getVisibility(getPlayer()) != VisibilityType.VISIBLE && iPass <= 0)
									{
										continue;
									}
									if (canConstructTile(pLoopTile, eFreeBuilding, bTestVisibility: false))
									{
										int iValue = 1;
										for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource = (ResourceType)(int)(eResource + 1))
										{
											iValue += gameServer().resourceMiningTile(eFreeBuilding, eResource, pLoopTile, getPlayer(), infos().building(eFreeBuilding).maiResourceMining[(int)eResource]);
											iValue += gameServer().resourceOutput(eFreeBuilding, eResource, pLoopTile, getPlayer());
										}
										if (infos().buildingClass(infos().building(eFreeBuilding).meClass).meOrderType != OrderType.NONE)
										{
											foreach (ITileServer pAdjacentTile in gameServer().tileServerAdjacentAll(pLoopTile))
											{
												if (pAdjacentTile.usable())
												{
													iValue += 20;
												}
											}
										}
										else
										{
											iValue += 100;
										}
										iValue += gameServer().random().Next(10);
										iValue *= 10;
										// Distance shrinks the value by 10 / (10 + steps). For
										// example, 200 at 10 steps becomes 1000 / 20 = 100.
										iValue /= 10 + Utils.stepDistanceTile(pLoopTile, pTile);
										for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource = (ResourceType)(int)(eResource + 1))
										{
											// Divides by the level of each resource on the tile
											// that the building does not mine, so such tiles score
											// lower. The level > 0 check avoids dividing by zero.
											if ((int)pLoopTile.getResourceLevel(eResource, false) > 0 && infos().building(eFreeBuilding).maiResourceMining[(int)eResource] == 0)
											{
												iValue /= (int)pLoopTile.getResourceLevel(eResource, false);
											}
										}
										if (iValue > iBestValue)
										{
											pBestTile = pLoopTile;
											iBestValue = iValue;
										}
									}
								}
								if (pBestTile != null)
								{
									break;
								}
								iPass++;
							}
							if (pBestTile != null)
							{
								// Ownership is set before the building is created, and the
								// building is made already constructed.
								pBestTile.setOwner(getPlayer(), bReveal: true);
								createBuilding(eFreeBuilding, pBestTile, bConstructed: true);
							}
						}
					}
				}
			}
			// Forced so the price jumps straight to the founded value instead of easing toward it.
			updateBaseSharePrice(bForce: true);
			gameServer().addMessage(TextHelpers.TEXT("TEXT_PLAYER_FOUNDED_HQ", getNameText(), infos().HQ(getHQ()).meName.ToText()), AudioTypeT.NONE, gameServer().getTurnCount(), pTile);
			makeDirty(PlayerDirtyType.mbHQFounded);
		}
	}

	/// <summary>
	/// One-way flag: once set there is no path here that clears it.
	/// </summary>
	private void makeRecycleScrap()
	{
		if (!isRecycleScrap())
		{
			mbRecycleScrap = true;
			makeDirty(PlayerDirtyType.mbRecycleScrap);
		}
	}
}
