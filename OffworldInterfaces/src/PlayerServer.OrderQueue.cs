/*
 * Runs a player's queue of patent, research, espionage and launch orders, along with a set of
 * plain counters and flags used elsewhere in the player. addOrder checks an order, appends it to
 * the linked list for its type and pays its cost up front. Each turn doTurnOrders drops orders
 * that can no longer finish and advances the rest within a per-type capacity. When a timer has
 * reached zero, removeOrderInfo grants the result, or on cancellation it reverses the payment.
 * Buildings are attached to waiting orders by updateOrderBuilding and detached by
 * clearOrderBuildings once they are stopped or gone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System;
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerServer
{
	/// <summary>
	/// Queues an order only if the check for its type passes; a type outside the four handled cases
	/// leaves bAdded false, so nothing is queued or paid.
	/// </summary>
	private void addOrder(OrderType eType, int iTime, int iData, bool bRepeat = false)
	{
		OrderInfo kOrder = new OrderInfo(eType, 0, iTime, iData, -1, bRepeat, true);

		bool bAdded = false;
		switch (kOrder.meType)
		{
			case OrderType.PATENT:
				if (canPatent((PatentType)kOrder.miData, true))
				{
					bAdded = true;
				}
				break;

			case OrderType.RESEARCH:
				TechnologyType eTechnologyType = (TechnologyType)kOrder.miData;
				// Checks the level after the one already being researched, so queuing the same
				// technology twice targets two successive levels.
				if (canResearch(eTechnologyType, getTechnologyLevelResearching(eTechnologyType) + 1, true))
				{
					bAdded = true;
				}
				break;

			case OrderType.ESPIONAGE:
				if (canEspionage((EspionageType)kOrder.miData, true))
				{
					bAdded = true;
				}
				break;

			case OrderType.LAUNCH:
				ResourceType eResourceType = (ResourceType)kOrder.miData;
				if (canLaunch(eResourceType, kOrder.mbRepeat, true))
				{
					bAdded = true;
				}
				break;
		}

		if (bAdded)
		{
			// The index comes from a per-type counter that is post-incremented, so indices within
			// one type rise in queue order.
			kOrder.miIndex = nextOrderInfosIndex(kOrder.meType);
			getOrderInfos(kOrder.meType).AddLast(kOrder);

			switch (kOrder.meType)
			{
				case OrderType.PATENT:
					{
						PatentType eBuildingType = (PatentType)kOrder.miData;

						for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
						{
							int iCost = infos().patent(eBuildingType).maiResourceCost[(int)eResource];
							// The stat counts at most what is in stock: a cost of 10 with 6 held
							// records 6, while spend is still asked for the full 10.
							int iPaid = Math.Min(iCost, getWholeResourceStockpile(eResource, true));
							gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.PATENT_CONSUMED, getPlayer(), (int)eResource, iPaid);
							spend(eResource, iCost);
						}

						setPatentStarted(eBuildingType, true);
					}
					break;

				case OrderType.RESEARCH:
					{
						TechnologyType eTechnologyType = (TechnologyType)kOrder.miData;

						for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
						{
							int iCost = getResearchResourceCost(eTechnologyType, eResource);
							int iPaid = Math.Min(iCost, getWholeResourceStockpile(eResource, true));
							gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.RESEARCH_CONSUMED, getPlayer(), (int)eResource, iPaid);
							spend(eResource, iCost);
						}

						// Raising the level being researched makes the next order for this
						// technology aim one level higher, matching the +1 in the check above.
						setTechnologyLevelResearching(eTechnologyType, getTechnologyLevelResearching(eTechnologyType) + 1);
					}
					break;

				case OrderType.ESPIONAGE:
					{
						EspionageType eEspionage = (EspionageType)kOrder.miData;

						// Espionage is paid in money. The stat then adds the full money cost once
						// for each resource the event changes, so an event touching two resources
						// records the cost twice.
						int iMoneyCost = getEspionageCost(eEspionage);
						changeMoney(-iMoneyCost);

						foreach (InfoResource pInfo in infos().resources())
						{
							if (infos().eventGame(infos().espionage(eEspionage).meEventGame).maiResourceChange[pInfo.miType] != 0)
							{
								if (infos().espionage(eEspionage).mbSurplus)
								{
									gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.SURPLUSES_SPENT, getPlayer(), pInfo.miType, iMoneyCost);
								}
								else
								{
									gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.SHORTAGES_SPENT, getPlayer(), pInfo.miType, iMoneyCost);
								}
							}
						}

						if (infos().espionage(eEspionage).mbSurplus)
						{
							changeEspionageSurplusCount(1);
						}
						else
						{
							changeEspionageShortageCount(1);
						}

						// The game-wide count feeds the diminishing percent applied when the
						// espionage finishes in removeOrderInfo.
						gameServer().changeEspionageCount(eEspionage, 1);
					}
					break;

				case OrderType.LAUNCH:
					{
						ResourceType eLaunchType = (ResourceType)kOrder.miData;

						// The launch is checked again here, with the third argument true only for
						// one-off orders. If it fails, the order stays queued with mbReal false.
						// doTurnOrders then runs its timer ten times faster, and finishing it
						// grants nothing.
						if (canLaunch(eLaunchType, false, !kOrder.mbRepeat))
						{
							if (kOrder.mbRepeat)
							{
								// A repeating launch buys its shortfall first: a launch quantity
								// of 20 with 15 in stock trades for 5.
								int iDifference = infos().resource(eLaunchType).miLaunchQuantity - getWholeResourceStockpile(eLaunchType, true);

								if (iDifference > 0)
								{
									trade(eLaunchType, iDifference, false);
								}
							}

							changeWholeResourceStockpile(eLaunchType, -infos().resource(eLaunchType).miLaunchQuantity, true);

							// Every resource's launch cost is deducted, and any amount beyond the
							// current stock is traded for first.
							for (ResourceType eLaunchCostResourceType = 0; eLaunchCostResourceType < infos().resourcesNum(); ++eLaunchCostResourceType)
							{
								int iLaunchCost = infos().resource(eLaunchCostResourceType).miLaunchCost;
								int iCurrentWholeOffworldStockpile = getWholeResourceStockpile(eLaunchCostResourceType, true);

								if (iLaunchCost > iCurrentWholeOffworldStockpile)
								{
									trade(eLaunchCostResourceType, iLaunchCost - iCurrentWholeOffworldStockpile, false);
								}
								changeWholeResourceStockpile(eLaunchCostResourceType, -iLaunchCost, true);
							}
						}
						else
						{
							kOrder.mbReal = false;
						}
					}
					break;
			}
		}
	}

	/// <summary>
	/// For a real order, bFinish true applies the reward and raises a completion event, while false
	/// undoes what addOrder paid. An order that is not real is only removed. In every case the
	/// order leaves its list and the order data is marked dirty.
	/// </summary>
	public void removeOrderInfo(OrderInfo pOrderInfo, bool bFinish)
	{
		if (pOrderInfo.mbReal)
		{
			if (bFinish)
			{
				switch (pOrderInfo.meType)
				{
					case OrderType.PATENT:
						PatentType ePatentType = (PatentType) pOrderInfo.miData;
						makePatentAcquired(ePatentType, true);
						break;

					case OrderType.RESEARCH:
						{
							TechnologyType eTechnologyType = (TechnologyType)pOrderInfo.miData;
							gameServer().statsServer().changeStat(StatsType.TECHNOLOGY, 0, getPlayer(), (int)eTechnologyType, 1);
							incrementTechnologyLevelDiscovered(eTechnologyType, true);
						}
						break;

					case OrderType.ESPIONAGE:
						{
							EspionageType eEspionageType = (EspionageType)pOrderInfo.miData;
							EventGameType eEventGame = infos().espionage(eEspionageType).meEventGame;
							// Tells the player the espionage has begun, using the espionage's name
							// and the current turn.
							addMessage(TextHelpers.TEXT("TEXT_PLAYER_ESPIONAGE_BEGUN", new ITextVariable[] { infos().espionage(eEspionageType).meName.ToText() }), AudioTypeT.NONE, gameServer().getTurnCount(), null);
							InfoEventGame pEventGame = infos().eventGame(eEventGame);

							for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
							{
								if (pEventGame.maiResourceChange[(int)eResource] != 0)
								{
									if (infos().espionage(eEspionageType).mbSurplus)
									{
										gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.SURPLUSES_STARTED, getPlayer(), (int)eResource, 1);
									}
									else
									{
										gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.SHORTAGES_STARTED, getPlayer(), (int)eResource, 1);
									}
								}
							}

							// The effect shrinks as the game-wide count for this espionage grows,
							// and the count already includes this order. With miPercent 100 and
							// ESPIONAGE_DIMINISH 3, a count of 1 gives 100*4/4 = 100, and a count
							// of 3 gives 400/6 = 66 after integer division.
							int iPercent = infos().espionage(eEspionageType).miPercent;
							iPercent *= (infos().Globals.ESPIONAGE_DIMINISH + 1);
							iPercent /= (infos().Globals.ESPIONAGE_DIMINISH + gameServer().getEspionageCount(eEspionageType));

							gameServer().triggerEventGame(eEventGame, iPercent);
						}
						break;

					case OrderType.LAUNCH:
						{
							ResourceType eResourceType = (ResourceType)pOrderInfo.miData;
							int iQuantity = infos().resource(eResourceType).miLaunchQuantity;
							// Income is the launch quantity times the current offworld price, for
							// example 20 units at 50 each gives 1000.
							int iMoneyGain = iQuantity * gameServer().marketServer().getWholeOffworldPrice(eResourceType);
							changeMoney(iMoneyGain);

							gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.OFFWORLD_SOLD, getPlayer(), (int)eResourceType, iMoneyGain);
							gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.LAUNCHED, getPlayer(), (int)eResourceType, iQuantity);

							// The market is told about the launch only in campaign games.
							if (gameServer().isCampaign())
							{
								gameServer().marketServer().doLaunch(eResourceType, iQuantity);
							}
						}
						break;
				}

				gameServer().gameEventsServer().AddOrderCompleteEvent(getPlayer(), pOrderInfo.meType, pOrderInfo.miData, pOrderInfo.miBuildingID);
			}
			else
			{
				// Cancellation refunds. A patent gives back its full resource cost, even when the
				// stat recorded less because stock was short when it was paid.
				switch (pOrderInfo.meType)
				{
					case OrderType.PATENT:
						{
							PatentType eBuildingType = (PatentType)pOrderInfo.miData;

							setPatentStarted(eBuildingType, false);

							for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
							{
								changeWholeResourceStockpile(eResource, infos().patent(eBuildingType).maiResourceCost[(int)eResource], false);
							}
						}
						break;
					case OrderType.RESEARCH:
						{
							TechnologyType eTechnologyType = (TechnologyType)pOrderInfo.miData;

							// Lowering the researching level undoes the +1 from addOrder, so a
							// later order targets the same level again.
							setTechnologyLevelResearching(eTechnologyType, getTechnologyLevelResearching(eTechnologyType) - 1);

							for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
							{
								changeWholeResourceStockpile(eResource, getResearchResourceCost(eTechnologyType, eResource), false);
							}
						}
						break;

					case OrderType.ESPIONAGE:
						{
							EspionageType eEspionageType = (EspionageType)pOrderInfo.miData;

							if (infos().espionage(eEspionageType).mbSurplus)
							{
								changeEspionageSurplusCount(-1);
							}
							else
							{
								changeEspionageShortageCount(-1);
							}

							// Reverses the counters raised in addOrder, returns the money and
							// subtracts the same amount from each affected resource's spend stat.
							gameServer().changeEspionageCount(eEspionageType, -1);

							int iMoneyCost = getEspionageCost(eEspionageType);
							changeMoney(iMoneyCost);

							foreach (InfoResource pInfo in infos().resources())
							{
								if (infos().eventGame(infos().espionage(eEspionageType).meEventGame).maiResourceChange[pInfo.miType] != 0)
								{
									if (infos().espionage(eEspionageType).mbSurplus)
									{
										gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.SURPLUSES_SPENT, getPlayer(), pInfo.miType, -iMoneyCost);
									}
									else
									{
										gameServer().statsServer().changeStat(StatsType.RESOURCE, (int)ResourceStatType.SHORTAGES_SPENT, getPlayer(), pInfo.miType, -iMoneyCost);
									}
								}
							}
						}
						break;

					case OrderType.LAUNCH:
						{
							ResourceType eLaunchType = (ResourceType)pOrderInfo.miData;
							// Returns the launch quantity and each resource's launch cost to the
							// stockpile.
							changeWholeResourceStockpile(eLaunchType, infos().resource(eLaunchType).miLaunchQuantity, false);

							for (ResourceType eLaunchCostResourceType = 0; eLaunchCostResourceType < infos().resourcesNum(); ++eLaunchCostResourceType)
							{
								int iLaunchCost = infos().resource(eLaunchCostResourceType).miLaunchCost;
								changeWholeResourceStockpile(eLaunchCostResourceType, iLaunchCost, false);
							}
						}
						break;
				}
			}

		}

		// Removal happens for every order, real or not, after any reward or refund.
		getOrderInfos(pOrderInfo.meType).Remove(pOrderInfo);

		// A finished repeating launch immediately starts the next one.
		if (bFinish && pOrderInfo.meType == OrderType.LAUNCH && pOrderInfo.mbRepeat)
		{
			launch((ResourceType) pOrderInfo.miData, true);
		}

		makeDirty(PlayerDirtyType.maaOrderInfos);
	}
	/// <summary>
	/// Works on snapshots of the list because removeOrderInfo removes orders from the live list,
	/// which cannot change while it is being enumerated. The first pass cancels, with refund,
	/// patents that are no longer available and research already at its last level. The second pass
	/// advances orders in queue order until the type's capacity runs out.
	/// </summary>
	private void doTurnOrders(OrderType eOrder)
	{
		List<OrderInfo> apDeleteOrderInfo = new List<OrderInfo>();

		foreach (OrderInfo pOrder in getOrderInfos(eOrder))
		{
			apDeleteOrderInfo.Add(pOrder);
		}

		foreach (OrderInfo pOrder in apDeleteOrderInfo)
		{
			bool bDelete = false;

			switch (pOrder.meType)
			{
				case OrderType.PATENT:
					{
						if (!isPatentAvailable((PatentType)pOrder.miData))
						{
							bDelete = true;
						}
					}
					break;

				case OrderType.RESEARCH:
					{
						// The technology has reached the highest level index, so no further level
						// can be researched.
						if (getTechnologyLevelDiscovered((TechnologyType)pOrder.miData) == infos().technologyLevelsNum() - 1)
						{
							bDelete = true;
						}
					}
					break;
			}

			if (bDelete)
			{
				removeOrderInfo(pOrder, false);
			}
		}

		List<OrderInfo> apOrderInfo = new List<OrderInfo>();

		foreach (OrderInfo pOrder in getOrderInfos(eOrder))
		{
			apOrderInfo.Add(pOrder);
		}

		// Only the first order of each espionage type uses capacity and is advanced. Later
		// duplicates are skipped, so they wait behind it.
		HashSet<EspionageType> aeEspionageSkip = new HashSet<EspionageType>();

		int OrderCapacity = getOrderCapacity(eOrder);
		foreach (OrderInfo pOrder in apOrderInfo)
		{
			bool bCheckSkip = true;

			if (pOrder.meType == OrderType.ESPIONAGE)
			{
				if (aeEspionageSkip.Contains((EspionageType)pOrder.miData))
				{
					bCheckSkip = false;
				}

				aeEspionageSkip.Add((EspionageType)pOrder.miData);
			}

			if (bCheckSkip)
			{
				// Once capacity reaches zero the loop stops, so every order after that point waits
				// a turn. For example, a capacity of 2 advances only the first two counted orders.
				if (OrderCapacity > 0)
				{
					--OrderCapacity;
				}
				else
				{
					break;
				}

				// An order finishes on the turn after its time reaches zero. With time 25 and rate
				// 10 it goes to 15, 5 and 0, then finishes on the fourth turn.
				if (pOrder.miTime == 0)
				{
					removeOrderInfo(pOrder, true);
				}
				else
				{
					// The rate depends on the building attached to the order, which is -1 when
					// none is attached.
					int iRate = getOrderRate(eOrder, pOrder.miBuildingID);

					if (!pOrder.mbReal)
					{
						// An order that is not real runs at ten times the rate, so it clears out
						// of the queue sooner.
						iRate *= 10;
					}

					pOrder.miTime = Math.Max(0, pOrder.miTime - iRate);
				}

				makeDirty(PlayerDirtyType.maaOrderInfos);
			}
		}
	}

	/// <summary>
	/// Goes over the order types with integer values from PATENT up to 3. It detaches any building
	/// that no longer exists or is stopped, so updateOrderBuilding can place it on another order.
	/// </summary>
	private void clearOrderBuildings()
	{
		for (OrderType eOrder = OrderType.PATENT; (int)eOrder < 4; ++eOrder)
		{
			foreach (OrderInfo pOrder in getOrderInfos(eOrder))
			{
				if (pOrder.miBuildingID != -1)
				{
					IBuildingServer pBuilding = gameServer().buildingServer(pOrder.miBuildingID);
					if (pBuilding == null || pBuilding.isStopped())
					{
						pOrder.miBuildingID = -1;
						makeDirty(PlayerDirtyType.maaOrderInfos);
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns true if the building already serves an order of this type. Otherwise it attaches the
	/// building to the first real order that has none. It returns false if no such order exists, or
	/// if a second real order of an already seen espionage type comes before a free one.
	/// </summary>
	public bool updateOrderBuilding(OrderType eOrder, int iBuildingID)
	{
		foreach (OrderInfo pOrder in getOrderInfos(eOrder))
		{
			if (pOrder.miBuildingID == iBuildingID)
			{
				return true;
			}
		}

		HashSet<EspionageType> aeFound = null;

		foreach (OrderInfo pOrder in getOrderInfos(eOrder))
		{
			if (pOrder.mbReal)
			{
				if (pOrder.meType == OrderType.ESPIONAGE)
				{
					if (aeFound == null)
					{
						aeFound = new HashSet<EspionageType>();
					}

					if (aeFound.Contains((EspionageType)pOrder.miData))
					{
						return false;
					}

					aeFound.Add((EspionageType)pOrder.miData);
				}

				if (pOrder.miBuildingID == -1)
				{
					pOrder.miBuildingID = iBuildingID;
					makeDirty(PlayerDirtyType.maaOrderInfos);
					return true;
				}
			}
		}

		return false;
	}

	private int nextMessageID()
	{
		// Post-increment returns the current ID and then advances it, so IDs are handed out once
		// each in rising order.
		return miNextMessageID++;
	}

	private bool isSpecialBuilding(BuildingType eBuilding)
	{
		// A building counts as special if its class has an order type or it gives positive
		// entertainment.
		return (infos().buildingClass(infos().building(eBuilding).meClass).meOrderType != OrderType.NONE ||
			infos().building(eBuilding).miEntertainment > 0);
	}
	private int getRealSpecialBuildingCount()
	{
		return miRealSpecialBuildingCount;
	}
	private void changeRealSpecialBuildingCount(int iChange)
	{
		miRealSpecialBuildingCount += iChange;
	}

	private int AI_getForceConstruct()
	{
		return miAIForceConstruct;
	}
	private void AI_changeForceConstruct(int iChange)
	{
		miAIForceConstruct += iChange;
	}

	public bool AI_isUpdated()
	{
		return mbAIUpdated;
	}
	public void AI_setUpdated(bool bNewValue)
	{
		mbAIUpdated = bNewValue;
	}

	private int getRealBuildingOrderCount(OrderType eIndex)
	{
		return maiRealBuildingOrderCount[(int)eIndex];
	}
	private void changeRealBuildingOrderCount(BuildingType eIndex, int iChange)
	{
		// Only buildings whose class has an order type are counted, under that order type; a zero
		// change does nothing.
		if (iChange != 0)
		{
			OrderType eOrderType = infos().buildingClass(infos().building(eIndex).meClass).meOrderType;

			if (eOrderType != OrderType.NONE)
			{
				maiRealBuildingOrderCount[(int)eOrderType] += iChange;
			}
		}
	}

	public int nextOrderInfosIndex(OrderType eIndex)
	{
		// Returns the current index and then advances the counter for this type.
		return maiOrderInfosIndex[(int)eIndex]++;
	}
	public int AI_getResourceRateAverage(ResourceType eIndex)
	{
		return maiAIResourceRateAverage[(int)eIndex];
	}
	private void AI_setResourceRateAverage(ResourceType eIndex, int iNewValue)
	{
		maiAIResourceRateAverage[(int)eIndex] = iNewValue;
	}
	public void AI_changeResourceRateAverage(ResourceType eIndex, int iChange)
	{
		// Read-modify-write through the setter; the other AI per-resource counters below follow
		// the same pattern, and their clear methods reset every resource to zero.
		AI_setResourceRateAverage(eIndex, (AI_getResourceRateAverage(eIndex) + iChange));
	}
	private void AI_clearResourceRateAverage()
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
		{
			AI_setResourceRateAverage(eResource, 0);
		}
	}

	private int AI_getResourceLifeSupport(ResourceType eIndex)
	{
		return maiAIResourceLifeSupport[(int)eIndex];
	}
	private void AI_setResourceLifeSupport(ResourceType eIndex, int iNewValue)
	{
		maiAIResourceLifeSupport[(int)eIndex] = iNewValue;
	}
	public void AI_changeResourceLifeSupport(ResourceType eIndex, int iChange)
	{
		AI_setResourceLifeSupport(eIndex, (AI_getResourceLifeSupport(eIndex) + iChange));
	}
	private void AI_clearResourceLifeSupport()
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
		{
			AI_setResourceLifeSupport(eResource, 0);
		}
	}

	private int AI_getResourceConstructionCount(ResourceType eIndex)
	{
		return maiAIResourceConstructionCount[(int)eIndex];
	}
	private void AI_setResourceConstructionCount(ResourceType eIndex, int iNewValue)
	{
		maiAIResourceConstructionCount[(int)eIndex] = iNewValue;
	}
	public void AI_changeResourceConstructionCount(ResourceType eIndex, int iChange)
	{
		AI_setResourceConstructionCount(eIndex, (AI_getResourceConstructionCount(eIndex) + iChange));
	}
	private void AI_clearResourceConstructionCount()
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
		{
			AI_setResourceConstructionCount(eResource, 0);
		}
	}

	private int AI_getResourceProductionCount(ResourceType eIndex)
	{
		return maiAIResourceProductionCount[(int)eIndex];
	}
	private void AI_setResourceProductionCount(ResourceType eIndex, int iNewValue)
	{
		maiAIResourceProductionCount[(int)eIndex] = iNewValue;
	}
	public void AI_changeResourceProductionCount(ResourceType eIndex, int iChange)
	{
		AI_setResourceProductionCount(eIndex, (AI_getResourceProductionCount(eIndex) + iChange));
	}
	private void AI_clearResourceProductionCount()
	{
		for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
		{
			AI_setResourceProductionCount(eResource, 0);
		}
	}

	private bool isCanProduceResource(ResourceType eIndex)
	{
		return mabCanProduceResource[(int)eIndex];
	}
	private void updateCanProduceResource()
	{
		// Without an HQ the flags are left as they are. With one, a resource counts as producible
		// when any building the player could ever construct yields it, and the inner loop stops at
		// the first match.
		if (getHQ() != HQType.NONE)
		{
			foreach (InfoResource pInfo in infos().resources())
			{
				bool bCanProduce = false;

				foreach (InfoBuilding pLoopBuilding in infos().buildings())
				{
					if (canEverConstruct(pLoopBuilding.meType, true, null))
					{
						if (Utils.isBuildingYield(pLoopBuilding.meType, pInfo.meType))
						{
							bCanProduce = true;
							break;
						}
					}
				}

				mabCanProduceResource[pInfo.miType] = bCanProduce;
			}
		}
	}
}
