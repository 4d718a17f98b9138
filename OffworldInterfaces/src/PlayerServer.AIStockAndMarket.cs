/*
 * Makes the computer player's economic choices: building and HQ upgrades, colony and company share
 * buys, buyouts, debt payments, auction bids, market trades and black-market purchases. Most
 * choices follow one pattern. AI_fundResources is first called with bTest true to check that a
 * candidate can be paid for. The best candidate is picked by a score with random noise added.
 * AI_fundResources is then called again with bTest false just before the real purchase.
 * AI_sabotageValue and AI_claimValue turn effects into money-like scores, so the auction and
 * black-market code can compare them with bid and cost prices. Each run differs because the
 * choices draw on gameServer().random().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;
using LansaNix;

public partial class PlayerServer : PlayerClient, IPlayerServer
{
	/// <summary>
	/// Returns true once eBuilding has been built on pTile, or in test mode once it could be paid
	/// for. When aiExtraResources is null and cash covers the money cost, no funding call is made.
	/// Otherwise every resource's building cost is gathered and AI_fundResources is asked to cover
	/// it, with zero extra money.
	/// </summary>
	private bool AI_constructFund(ITileServer pTile, BuildingType eBuilding, int iMinPriceMultiplier, bool bTest = false, List<int> aiExtraResources = null)
	{
		if (pTile != null)
		{
			// A tile rejected by AI_constructFundTile stops the attempt before any money or
			// resources are touched.
			if (!AI_constructFundTile(pTile))
			{
				return false;
			}
		}
		bool bEnough = aiExtraResources == null && getMoney() >= getBuildingMoneyCost(eBuilding);
		if (!bEnough)
		{
			List<int> aiCounts = new List<int>();
			for (ResourceType eResource = 0; eResource < (ResourceType)infos().resourcesNum(); eResource++)
			{
				aiCounts.Add(getBuildingResourceCost(eBuilding, eResource));
			}
			if (AI_fundResources(0, iMinPriceMultiplier, bTest, aiCounts, aiExtraResources))
			{
				bEnough = true;
			}
		}
		if (bEnough)
		{
			// Test mode returns here, before the existing building is scrapped, so a trial check
			// changes nothing on the map.
			if (bTest)
			{
				return true;
			}
			// Any building already on the tile is scrapped first, so the new one can go in its
			// place.
			IBuildingServer pBuilding = pTile.buildingServer();
			if (pBuilding != null)
			{
				pBuilding.scrap();
				if (AI_LOGGING)
				{
					Debug.Log("**Scrapped a " + TextHelpers.TEXT(infos().building(pBuilding.getType()).meName) + " to build a " + TextHelpers.TEXT(infos().building(eBuilding).meName));
				}
			}
			if (construct(pTile, eBuilding))
			{
				return true;
			}
			if (AI_LOGGING)
			{
				Debug.Log("### AI_construct() failed (canConstruct() returned false) " + TextHelpers.TEXT(infos().building(eBuilding).meName) + " at " + pTile.getX() + ", " + pTile.getY() + " [" + getRealName() + "]");
			}
		}
		return false;
	}

	/// <summary>
	/// Tries one kind of construction after another and stops at the first that succeeds. Each step
	/// is gated by random().Next(iRoll) == 0, a 1-in-iRoll chance; with iRoll 1 every gate passes,
	/// since Next(1) is always 0. AI_doConstructMissing at the end has no gate.
	/// </summary>
	private bool AI_doConstruct(int iRoll)
	{
		if (!AI_tilesAvailable())
		{
			// With no tiles available, replacing a building gets only half the chance of the other
			// steps (1 in 2*iRoll). Special buildings are the only other option here.
			if (gameServer().random().Next(iRoll * 2) == 0)
			{
				if (AI_doConstructReplace())
				{
					return true;
				}
			}
			if (gameServer().random().Next(iRoll) == 0)
			{
				if (AI_doConstructSpecial())
				{
					if (AI_LOGGING)
					{
						Debug.Log("---->(because no tiles available)");
					}
					return true;
				}
			}
			return false;
		}
		if (gameServer().random().Next(iRoll) == 0)
		{
			if (AI_doConstructEmpty())
			{
				return true;
			}
		}
		if (gameServer().random().Next(iRoll) == 0)
		{
			ResourceType eBaseResource = infos().HQ(getHQ()).meBaseResource;
			// The HQ's base resource gets priority while fewer than two producers of it exist.
			if (AI_getResourceProductionCount(eBaseResource) < 2)
			{
				BuildingType eBuilding = BuildingType.NONE;
				BuildingType eOld = BuildingType.NONE;
				if (AI_doConstructResource(infos().HQ(getHQ()).meBaseResource, 30, false, false, ref eBuilding, ref eOld) != null)
				{
					if (AI_LOGGING)
					{
						Debug.Log("-->Construct Base Resource " + TextHelpers.TEXT(infos().resource(eBaseResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBuilding).meName) + ")");
					}
					return true;
				}
			}
		}
		if (gameServer().random().Next(iRoll) == 0)
		{
			if (getHQLevels() == 1)
			{
				if (AI_doConstructUpgradeResource(30))
				{
					return true;
				}
			}
		}
		// Until the map is revealed, the steps for claims, needs, wants and missing buildings are
		// not tried.
		if (!isMapRevealed())
		{
			return false;
		}
		if (gameServer().random().Next(iRoll) == 0)
		{
			// With exactly one claim left, the AI tries in turn a power resource, the best
			// building and then a special building, so that the last claim is used.
			if (getClaims() == 1)
			{
				if (AI_doConstructPowerResource(20))
				{
					if (AI_LOGGING)
					{
						Debug.Log("---->(because of 1 Claim)");
					}
					return true;
				}
				if (AI_doConstructBestBuilding(50, 25))
				{
					if (AI_LOGGING)
					{
						Debug.Log("---->(because of 1 Claim)");
					}
					return true;
				}
				if (AI_doConstructSpecial())
				{
					if (AI_LOGGING)
					{
						Debug.Log("---->(because of 1 Claim)");
					}
					return true;
				}
			}
		}
		if (gameServer().random().Next(iRoll) == 0)
		{
			if (AI_doConstructNeeds())
			{
				return true;
			}
		}
		if (gameServer().random().Next(iRoll) == 0)
		{
			if (AI_doConstructWants())
			{
				return true;
			}
		}
		if (AI_doConstructMissing())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Upgrades at most one HQ per call. The break ends the loop at the first HQ that is upgraded.
	/// The rules-set roll gives a 1-in-iRoll chance to act; a roll of 0 or 1 skips the gate.
	/// </summary>
	public bool AI_doUpgrade()
	{
		int iRoll = infos().rulesSet(gameServer().getRulesSet()).miAIUpgradeRoll;
		if (iRoll > 1)
		{
			if (gameServer().random().Next(iRoll) != 0)
			{
				return false;
			}
		}
		// With more than one claim unspent, no upgrade happens. With exactly one claim, the AI
		// first tries to build using iRoll 1, so every construction gate passes.
		if (getClaims() > 1)
		{
			return false;
		}
		if (getClaims() == 1)
		{
			if (AI_doConstruct(1))
			{
				return true;
			}
		}
		bool bUpgraded = false;
		foreach (int iHQ in getHQList())
		{
			IHQServer pHQ = gameServer().hqServer(iHQ);
			// canUpgrade(true) allows an immediate upgrade. canUpgrade(false) leads to funding the
			// shortfall: first by buying resources, then by selling stock to cover the money cost.
			if (pHQ.canUpgrade(true))
			{
				pHQ.upgrade();
				bUpgraded = true;
				break;
			}
			if (pHQ.canUpgrade(false))
			{
				List<int> aiNeeded = new List<int>();
				for (ResourceType eResource = 0; eResource < (ResourceType)infos().resourcesNum(); eResource++)
				{
					aiNeeded.Add(pHQ.getUpgradeResourceCost(eResource, pHQ.getLevel()));
				}
				// The price multiplier grows with HQ level and is capped at 200; for example, 3 HQ
				// levels give (3+1)*10 = 40.
				if (AI_fundResources(0, Math.Min(200, (getHQLevels() + 1) * 10), false, aiNeeded, null))
				{
					pHQ.upgrade();
					bUpgraded = true;
					break;
				}
				else if (AI_fundStock(pHQ.getUpgradeMoneyCost()))
				{
					pHQ.upgrade();
					bUpgraded = true;
					break;
				}
			}
		}
		if (bUpgraded)
		{
			// After an upgrade, one forced construction is queued. A second is queued when the
			// base-resource stockpile passes 20 scaled by the HQ's base resource modifier; for
			// example, a modifier of 50 gives 20*150/100 = 30.
			AI_changeForceConstruct(1);
			int iThreshold = 20;
			iThreshold *= Mathf.Max(0, infos().HQ(getHQ()).miBaseResourceModifier + 100);
			iThreshold /= 100;
			if (getWholeResourceStockpile(infos().HQ(getHQ()).meBaseResource, true) > iThreshold)
			{
				AI_changeForceConstruct(1);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Makes at most one stock-related purchase per call, gated by the handicap's stock roll. The
	/// Seven Days option uses colony modules and colony shares. Otherwise the AI works through a
	/// fixed priority list of buyouts, blocking buys, defending its own shares and cheap buys, and
	/// returns after the first purchase.
	/// </summary>
	private void AI_doStock()
	{
		if (gameServer().random().Next(infos().handicap(gameServer().getHumanHandicap()).miAIStockRoll) != 0)
		{
			return;
		}

		if (gameServer().isGameOption(GameOptionType.SEVEN_DAYS))
		{
			if (getHQLevels() == 1)
			{
				return;
			}
			// iMaxHQ is drawn uniformly from 0 to HQLevelsNum-1. The AI goes on only when the draw
			// is below its highest HQ level, so higher HQs act more often.
			int iMaxHQ = gameServer().random().Next((int)infos().HQLevelsNum());
			if (iMaxHQ >= (int)getHQHighest())
			{
				return;
			}
			bool	bEnough = false;
			foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
			{
				if (getColonySharesOwned() <= pPlayer.getColonySharesOwned() * 2)
				{
					bEnough = true;
					break;
				}
			}
			if (gameServer().isCampaign())
			{
				if (gameServer().getMaxPopulation() < gameServer().getColonyCap())
				{
					bEnough = true;
				}
			}
			if (bEnough)
			{
				ModuleType eBestModule = ModuleType.NONE;
				int iBestScore = 0;
				foreach (InfoModule info in infos().modules())
				{
					if (canBuyColonyModule(info.meType, true))
					{
						if (AI_fundResources(getModuleMoneyCost(info.meType), 25, true, info.maiResourceCost, null))
						{
							// Each affordable module gets a random score from 1 to 100. The score
							// is halved for population modules while population is below the
							// maximum, and halved for labor modules while population is below
							// labor.
							int iScore = gameServer().random().Next(100) + 1;
							if (info.miPopulation > 0)
							{
								if (gameServer().getPopulation() < gameServer().getMaxPopulation())
								{
									iScore /= 2;
								}
							}
							if (info.miLabor > 0)
							{
								if (gameServer().getPopulation() < gameServer().getLabor())
								{
									iScore /= 2;
								}
							}
							if (iScore > iBestScore)
							{
								eBestModule = info.meType;
								iBestScore = iScore;
							}
						}
					}
				}
				if (eBestModule != ModuleType.NONE)
				{
					if (AI_fundResources(getModuleMoneyCost(eBestModule), 25, false, infos().module(eBestModule).maiResourceCost, null))
					{
						buyColonyModule(eBestModule);
						return;
					}
				}
				// On the last day, a second pass drops the price multiplier to 1 and the scoring
				// penalties, so that any buyable module is taken.
				if (gameServer().isLastDay())
				{
					ModuleType eBestModule2 = ModuleType.NONE;
					int iBestScore2 = 0;
					foreach (InfoModule info2 in infos().modules())
					{
						if (canBuyColonyModule(info2.meType, false))
						{
							if (AI_fundResources(getModuleMoneyCost(info2.meType), 1, true, info2.maiResourceCost, null))
							{
								int iScore2 = gameServer().random().Next(100) + 1;
								if (iScore2 > iBestScore2)
								{
									eBestModule2 = info2.meType;
									iBestScore2 = iScore2;
								}
							}
						}
					}
					if (eBestModule2 != ModuleType.NONE)
					{
						if (AI_fundResources(getModuleMoneyCost(eBestModule2), 1, false, infos().module(eBestModule2).maiResourceCost, null))
						{
							buyColonyModule(eBestModule2);
							return;
						}
					}
				}
				// On the last day, colony shares are funded at multiplier 1 when needed. On other
				// days they are bought only when canBuyColonyShares(true) holds.
				if (gameServer().isLastDay())
				{
					if (canBuyColonyShares(false))
					{
						if (AI_fundResources(gameServer().getBuySharePrice(), 1, false, null, null))
						{
							buyColonyShares();
						}
					}
				}
				else
				{
					if (canBuyColonyShares(true))
					{
						buyColonyShares();
					}
				}
			}
			return;
		}
		// Under this rules-set flag, the AI tops up its holdings in each human player until they
		// match its HQ level count, with a 1-in-10 chance per player. Money equal to the share
		// price is credited just before the buy.
		if (infos().rulesSet(gameServer().getRulesSet()).mbAIStockCheat)
		{
			foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
			{
				if (pPlayer.isHuman())
				{
					if (getSharesOwned(pPlayer.getPlayer()) < getHQLevels())
					{
						if (gameServer().random().Next(10) == 0)
						{
							if (canBuyShares(pPlayer.getPlayer(), false))
							{
								changeMoney(getBuySharePrice(pPlayer.getPlayer(), 0));
								buyShares(pPlayer.getPlayer());
								return;
							}
						}
					}
				}
			}
		}
		if (getHQLevels() >= 2)
		{
			// At exactly two HQ levels with claims still held, this branch does nothing, so none
			// of the purchases below are made.
			if ((getHQLevels() == 2) && (getClaims() > 0))
			{
			}
			else
			{
				PlayerType eBestPlayer = PlayerType.NONE;
				int iBestValue = 0;
				foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
				{
					if (pPlayer.getTeam() != getTeam())
					{
						if (canBuyout(pPlayer.getPlayer(), false))
						{
							if (AI_fundResources(getTotalBuyoutPrice(pPlayer.getPlayer()), 1, true, null, null))
							{
								// Buyout score: the target's total stock value plus random noise
								// up to 999, divided by (shares held + 1) for each player on a
								// third team. For example, 5000+500 with one rival holding 2
								// shares gives 5500/3 = 1833.
								int iValue = gameServer().playerServer(pPlayer.getPlayer()).calculateTotalStockValue(0);
								iValue += gameServer().random().Next(1000);
								foreach (IPlayerServer pPlayer2 in gameServer().getPlayerServerAliveAll())
								{
									if (pPlayer2.getTeam() != getTeam())
									{
										if (pPlayer2.getTeam() != pPlayer.getTeam())
										{
											iValue /= pPlayer2.getSharesOwned(pPlayer.getPlayer()) + 1;
										}
									}
								}
								if (iValue > iBestValue)
								{
									eBestPlayer = pPlayer.getPlayer();
									iBestValue = iValue;
								}
							}
						}
					}
				}
				if (eBestPlayer != PlayerType.NONE)
				{
					// When the chosen target still has shares on sale, one share is bought instead
					// of a full buyout. The return value of AI_fundResources is not checked on
					// either path.
					if (gameServer().playerServer(eBestPlayer).getSharesAvailable() > 0)
					{
						AI_fundResources(getBuySharePrice(eBestPlayer, 0), 1, false, null, null);
						buyShares(eBestPlayer);
						return;
					}
					else
					{
						AI_fundResources(getTotalBuyoutPrice(eBestPlayer), 1, false, null, null);
						buyout(eBestPlayer);
						return;
					}
				}
				// A blocking buy goes to the opponent whose full remaining float is affordable at
				// multiplier 20. Among those, the lowest share price plus noise up to 99 wins.
				PlayerType eBlockingPlayer = PlayerType.NONE;
				int iBlockValue = int.MaxValue;
				foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
				{
					if (pPlayer.getTeam() != getTeam())
					{
						if (canBuyShares(pPlayer.getPlayer(), false))
						{
							int iCost = getBuySharePrice(pPlayer.getPlayer(), 0) * pPlayer.getSharesAvailable();
							if (AI_fundResources(iCost, 20, true, null, null))
							{
								int iValue = pPlayer.getSharePrice();
								iValue += gameServer().random().Next(100);
								if (iValue < iBlockValue)
								{
									eBlockingPlayer = pPlayer.getPlayer();
									iBlockValue = iValue;
								}
							}
						}
					}
				}
				if (eBlockingPlayer != PlayerType.NONE)
				{
					AI_fundResources(getBuySharePrice(eBlockingPlayer, 0), 20, false, null, null);
					buyShares(eBlockingPlayer);
					return;
				}
				if (gameServer().isGameOption(GameOptionType.MAJORITY_BUYOUT))
				{//try to own 51% of the stock
					// The target is (INITIAL_TOTAL_SHARES+1)/2 own shares; for example, 10 total
					// shares give 5 and 9 give 5.
					if (getSharesOwned(getPlayer()) < (infos().Globals.INITIAL_TOTAL_SHARES + 1) / 2)
					{
						if (AI_fundResources(getBuySharePrice(getPlayer(), 0), 10, false, null, null))
						{
							buyShares(getPlayer());
							return;
						}
					}
				}

				// iNeeded counts this player's shares held by other teams. The AI keeps its own
				// holding above that count (or at the majority mark under MAJORITY_BUYOUT). The
				// multiplier shrinks as outsiders hold more; for example, with 10 total shares and
				// 3 held outside, the multiplier is 7.
				int iNeeded = 0;
				foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
				{
					if (pPlayer.getTeam() != getTeam())
					{
						iNeeded += pPlayer.getSharesOwned(getPlayer());
					}
				}
				if (iNeeded > 0)
				{
					if (gameServer().isGameOption(GameOptionType.MAJORITY_BUYOUT) ? (getSharesOwned(getPlayer()) < (infos().Globals.INITIAL_TOTAL_SHARES + 1) / 2) : (getSharesOwned(getPlayer()) < iNeeded + 1))
					{
						if (AI_fundResources(getBuySharePrice(getPlayer(), 0), infos().Globals.INITIAL_TOTAL_SHARES - iNeeded, false, null, null))
						{
							buyShares(getPlayer());
						}
						// Returns even when funding fails, so no lower-priority purchase is tried
						// on this call.
						return;
					}
				}
				int iShares = 0;
				foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
				{
					if (pPlayer != this)
					{
						iShares += getSharesOwned(pPlayer.getPlayer());
					}
				}
				// Holdings in other companies, plus the starting shares of each extra HQ, set the
				// bar: own holdings must be at least half of this total. For example, 6 shares in
				// others with 2 HQs and 5 initial shares give (6+5)/2 = 5.
				iShares += Math.Max(0, getNumHQs() - 1) * gameServer().getInitialShares();
				if (getSharesOwned(getPlayer()) < iShares / 2)
				{
					if (AI_fundResources(getBuySharePrice(getPlayer(), 0), 10, false, null, null))
					{
						buyShares(getPlayer());
					}
					return;
				}
				PlayerType eCheapest = PlayerType.NONE;
				int iCheapest = int.MaxValue;
				foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
				{
					if (pPlayer != this)
					{
						if (canBuyShares(pPlayer.getPlayer(), false))
						{
							// Only companies whose stock value (counting debt) is below their HQ
							// value are candidates. Above HQ level 2 the check is a test funding
							// at multiplier 40; at level 2 or below, a cash-only canBuyShares
							// check.
							if (pPlayer.calculateTotalStockValue(pPlayer.getDebt()) < pPlayer.calculateHQValue())
							{
								if (getHQLevels() > 2 ? AI_fundResources(getBuySharePrice(pPlayer.getPlayer(), 0), 40, true, null, null) : canBuyShares(pPlayer.getPlayer(), true))
								{
									int iValue = pPlayer.getSharePrice();
									iValue += gameServer().random().Next(100);
									if (iValue < iCheapest)
									{
										eCheapest = pPlayer.getPlayer();
										iCheapest = iValue;
									}
								}
							}
						}
					}
				}
				if (eCheapest != PlayerType.NONE)
				{
					AI_fundResources(getBuySharePrice(eCheapest, 0), 40, false, null, null);
					buyShares(eCheapest);
					return;
				}
				if (getHQLevels() > 2)
				{
					if (canBuyShares(getPlayer(), true))
					{
						// At high HQ levels, spare cash goes into own shares when a share costs
						// less than a third of money. Otherwise it goes into the cheapest other
						// company costing less than half of money.
						if (getMoney() / 3 > getBuySharePrice(getPlayer(), 0))
						{
							buyShares(getPlayer());
							return;
						}
					}
					PlayerType eCheapest2 = PlayerType.NONE;
					int iCheapest2 = int.MaxValue;
					foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
					{
						if (pPlayer != this)
						{
							if (canBuyShares(pPlayer.getPlayer(), true))
							{
								if (getMoney() / 2 > getBuySharePrice(pPlayer.getPlayer(), 0))
								{
									int iValue = pPlayer.getSharePrice();
									iValue += gameServer().random().Next(100);
									if (iValue < iCheapest2)
									{
										eCheapest2 = pPlayer.getPlayer();
										iCheapest2 = iValue;
									}
								}
							}
						}
					}
					if (eCheapest2 != PlayerType.NONE)
					{
						buyShares(eCheapest2);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Pays debt down in DEBT_PAYMENT_BIG chunks. Debt is stored as a negative number, so
	/// -getDebt() is the amount owed, and nothing is done while that is below one chunk. Several
	/// separate checks below can each make a payment in the same call.
	/// </summary>
	private void AI_doDebt()
	{
		if (-getDebt() < infos().Globals.DEBT_PAYMENT_BIG)
		{
			return;
		}
		if ((!gameServer().isGameOption(GameOptionType.MAJORITY_BUYOUT)) || (getSharesAvailable() == 0))
		{
			foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
			{
				if (pPlayer.getTeam() != getTeam())
				{
					// An opponent whose buyout percentage of this player is over 80 triggers
					// repeated payments until funding or canPayDebt fails. Over 60 triggers a
					// single payment. This check is skipped under MAJORITY_BUYOUT while own shares
					// remain on sale.
					int iPercent = pPlayer.getBuyoutPercent(getPlayer());
					if (iPercent > 80)
					{
						while (AI_fundResources(infos().Globals.DEBT_PAYMENT_BIG, 10, false, null, null))
						{
							if (canPayDebt(true))
							{
								payDebt(true);
							}
							else
							{
								break;
							}
						}
					}
					else if (iPercent > 60)
					{
						if (AI_fundResources(infos().Globals.DEBT_PAYMENT_BIG, 10, false, null, null))
						{
							payDebt(true);
						}
					}
				}
			}
		}
		// Pays a chunk whenever the current bond rating carries the protection from black-market
		// sabotage.
		if (infos().bond(getBondRating()).mbNoBlackMarketSabotage)
		{
			if (AI_fundResources(infos().Globals.DEBT_PAYMENT_BIG, 20, false, null, null))
			{
				payDebt(true);
			}
		}
		if (infos().bond(getBondRating()).miInterestRate >= 10)
		{
			if (gameServer().isCampaign())
			{
				if (AppMain.gApp.Campaign.getCampaignState() != CampaignState.FINAL_ROUND)
				{
					// In campaign rounds other than the last, a payment is made when the rate
					// reaches days*2+10. The multiplier is 100/rate; for example, a rate of 20
					// gives 5. The outer test keeps the rate at 10 or more, so the division cannot
					// divide by zero.
					if (infos().bond(getBondRating()).miInterestRate >= gameServer().getDays() * 2 + 10)
					{
						if (!gameServer().isLastDay())
						{
							if (AI_fundResources(infos().Globals.DEBT_PAYMENT_BIG, 100 / infos().bond(getBondRating()).miInterestRate, false, null, null))
							{
								payDebt(true);
							}
						}
					}
				}
			}
			// The rate bar falls as HQ level rises. With 5 levels and a highest of 2 it is
			// (5-2-1)*3+10 = 16. The multiplier is 400/rate, or 200/rate at the top level.
			if (infos().bond(getBondRating()).miInterestRate >= (((int)infos().HQLevelsNum() - (int)getHQHighest() - 1) * 3) + 10)
			{
				if (AI_fundResources(infos().Globals.DEBT_PAYMENT_BIG, (((int)getHQHighest() == (int)infos().HQLevelsNum() - 1) ? 200 : 400) / infos().bond(getBondRating()).miInterestRate, false, null, null))
				{
					payDebt(true);
				}
			}
		}
	}

	/// <summary>
	/// Raises the bid by one step when the auctioned item's value covers the current bid plus the
	/// next increment. The AI does not bid when dead, human, without an auction, unable to bid, or
	/// already led by its own team.
	/// </summary>
	public void AI_doAuction()
	{
		if (!isAlive())
		{
			return;
		}
		if (isHuman())
		{
			return;
		}
		if (!gameServer().isAuction())
		{
			return;
		}
		if (!canBid())
		{
			return;
		}
		if (gameServer().getAuctionLeader() != PlayerType.NONE)
		{
			if (gameServer().playerClient(gameServer().getAuctionLeader()).getTeam() == getTeam())
			{
				return;
			}
		}
		int iValue = 0;
		switch (gameServer().getAuction())
		{
		case AuctionType.PATENT:
			iValue += AI_patentValue((PatentType)gameServer().getAuctionData(), true);
			break;
		case AuctionType.SABOTAGE:
			iValue += AI_sabotageValue((SabotageType)gameServer().getAuctionData()) * infos().sabotage((SabotageType)gameServer().getAuctionData()).miCount;
			break;
		case AuctionType.TILE:
			iValue += AI_tileValue(gameServer().tileServer(gameServer().getAuctionData()));
			break;
		case AuctionType.CLAIM:
			iValue += AI_claimValue();
			break;
		case AuctionType.PERK:
			iValue += AI_perkValue((PerkType)gameServer().getAuctionData());
			break;
		}
		if (iValue > 0)
		{
			if (gameServer().isGameOption(GameOptionType.SEVEN_DAYS))
			{
				// Under Seven Days, value is scaled by (21-days)/14: day 7 keeps it whole and day
				// 14 halves it.
				iValue *= 21 - gameServer().getDays();
				iValue /= 14;
			}
			iValue *= Mathf.Max(0, infos().personality(getPersonality()).miAuctionValueModifier + 100);
			iValue /= 100;
			// Value is scaled by the ratio of stock value with debt to stock value without debt,
			// each in thousands and floored at 1. For example, 30000 and 40000 give value*30/40.
			iValue *= Mathf.Max(1, calculateTotalStockValue(getDebt()) / 1000);
			iValue /= Mathf.Max(1, calculateTotalStockValue(0) / 1000);
			int iBid = gameServer().getAuctionBid() + gameServer().getNextAuctionBid();
			if (iBid <= iValue)
			{
				increaseBid();
			}
		}
	}

	/// <summary>
	/// Returns true when a tradeable resource should not be sold. That is the case when any of
	/// three floors is not met. The first is 50 times the negative life-support rate (for example,
	/// a rate of -2 keeps 100). The second is the highest HQ level times 50, for the HQ's base
	/// resource. The third is the next upgrade cost of the lowest-level HQ. Non-tradeable resources
	/// return false.
	/// </summary>
	private bool AI_saveResource(ResourceType eResource)
	{
		if (!infos().resource(eResource).mbTrade)
		{
			return false;
		}
		bool bSave = false;
		if (!bSave)
		{
			int iLifeSupport = AI_getResourceLifeSupport(eResource);
			if (iLifeSupport < 0)
			{
				if (getResourceStockpile(eResource, false) < -(50 * iLifeSupport))
				{
					bSave = true;
				}
			}
		}
		if (!bSave)
		{
			if (getHQ() != HQType.NONE)
			{
				if (eResource == infos().HQ(getHQ()).meBaseResource)
				{
					if (getWholeResourceStockpile(eResource, false) <= (int)getHQHighest() * 50)
					{
						bSave = true;
					}
				}
			}
		}
		if (!bSave)
		{
			IHQServer pHQ2 = null;
			int iLevel = int.MaxValue;
			// Finds the lowest-level HQ. Of HQs with the same level, the first in the list is
			// kept.
			for (int i = 0; i < getNumHQs(); i++)
			{
				IHQServer pHQ = gameServer().hqServer(getHQList()[i]);
				int iLevel2 = (int)pHQ.getLevel();
				if (iLevel2 < iLevel)
				{
					pHQ2 = pHQ;
					iLevel = iLevel2;
				}
			}
			if (pHQ2 != null)
			{
				if (getWholeResourceStockpile(eResource, false) < pHQ2.getUpgradeResourceCost(eResource, pHQ2.getLevel()))
				{
					bSave = true;
				}
			}
		}
		return bSave;
	}

	/// <summary>
	/// Makes two passes. The first trades ahead of announced or running market events. The second
	/// buys cheap and sells dear against each resource's base market price, skipping any resource
	/// traded in the first pass. In the trade logs, a positive cash flow is logged as a purchase
	/// and a negative one as a sale.
	/// </summary>
	private void AI_doMarket()
	{
		HashSet<ResourceType> aeTradedRecent = new HashSet<ResourceType>();
		foreach (ResourceChange change in gameServer().getResourceChanges())
		{
			int	iCount = 0;
			if (change.miDelay > 0)
			{
				if (getHQ() != HQType.NONE)
				{
					if (infos().HQ(getHQ()).mbEarlyEventAnnounce)
					{
						// Only HQs with early event announcements act on delayed events. The count
						// covers the whole event: -(change*(delay+time))/1000.
						iCount = -((change.miChange * (change.miDelay + change.miTime)) / 1000);
					}
				}
			}
			else
			{
				// Running events are traded only in their first or last third of time. For
				// example, with an original time of 90, a remaining time of 80 and a change of
				// +400, the count is -(400*(80-45))/1000 = -14. A remaining time of 20 gives
				// -(400*(20-45))/1000 = +10.
				if (change.miTime > ((change.miTimeOriginal * 2) / 3) ||
					change.miTime < (change.miTimeOriginal / 3))
				{
					iCount = -((change.miChange * (change.miTime - (change.miTimeOriginal / 2))) / 1000);
				}
			}
			int iMarketPrice = gameServer().marketServer().getWholePrice(change.meResource);
			// Positive counts are dropped for surplus events when the price is already above base,
			// and for any event when the price is above 80000.
			if ((iCount > 0) && (change.miChange > 0))
			{
				if (iMarketPrice > infos().resource(change.meResource).miMarketPrice)
				{
					iCount = 0;
				}
			}
			if ((iCount > 0) && (iMarketPrice > 80000))
			{
				iCount = 0;
			}
			if (iCount > 0)
			{
				// Before buying, AI_fundResources is asked to cover a target of the current
				// stockpile plus iCount of this resource, with zero extra money.
				List<int> aiBuffer = Enumerable.ToList(Enumerable.Repeat(0, (int)infos().resourcesNum()));
				aiBuffer[(int)change.meResource] = getWholeResourceStockpile(change.meResource, false) + iCount;
				AI_fundResources(0, 50, false, aiBuffer, null);
			}
			if (iCount != 0)
			{
				int iCashFlow = trade(change.meResource, iCount, true);
				if (iCashFlow != 0)
				{
					aeTradedRecent.Add(change.meResource);
					if (AI_LOGGING)
					{
						if (iCashFlow > 0)
						{
							Debug.Log((change.miChange > 0 ? "[SURPLUS]" : "[SHORTAGE]") + " Bought " + iCashFlow + " " + TextHelpers.TEXT(infos().resource(change.meResource).meName) + " at $" + iMarketPrice + " [" + getRealName() + "]");
						}
					}
					if (AI_LOGGING)
					{
						if (iCashFlow < 0)
						{
							Debug.Log((change.miChange > 0 ? "[SURPLUS]" : "[SHORTAGE]") + " Sold " + iCashFlow + " " + TextHelpers.TEXT(infos().resource(change.meResource).meName) + " at $" + iMarketPrice + " [" + getRealName() + "]");
						}
					}
				}
			}
		}
		// With 3 HQ levels, iNeeded is 50. Because the buy test comes first, stockpiles under 250
		// can only be bought, and selling starts at 250 or more.
		int iNeeded = getHQLevels() * 10 + 20;
		for (ResourceType eResource = 0; eResource < (ResourceType)infos().resourcesNum(); eResource++)
		{
			if (infos().resource(eResource).mbTrade)
			{
				if (!aeTradedRecent.Contains(eResource))
				{
					int iMarketPrice = gameServer().marketServer().getWholePrice(eResource);
					int iStockpiled = getWholeResourceStockpile(eResource, false);
					if (iStockpiled < (iNeeded * 5))
					{
						int iCount = 0;
						// Buy tiers for a base price of 100: 80 units at 5 or less, 40 at 7, 20 at
						// 11 and 10 at 16. The Math.Max floors keep low base prices buyable.
						if (iMarketPrice <= Math.Max(1, infos().resource(eResource).miMarketPrice / 20))
						{
							iCount = 80;
						}
						else if (iMarketPrice <= Math.Max(2, infos().resource(eResource).miMarketPrice / 14))
						{
							iCount = 40;
						}
						else if (iMarketPrice <= Math.Max(3, infos().resource(eResource).miMarketPrice / 9))
						{
							iCount = 20;
						}
						else if (iMarketPrice <= Math.Max(4, infos().resource(eResource).miMarketPrice / 6))
						{
							iCount = 10;
						}
						if (iCount != 0)
						{
							int iCashFlow = trade(eResource, iCount, true);
							if (AI_LOGGING)
							{
								if (iCashFlow != 0)
								{
									Debug.Log("Bought " + iCashFlow + " " + TextHelpers.TEXT(infos().resource(eResource).meName) + " at $" + iMarketPrice + " [" + getRealName() + "]");
								}
							}
						}
					}
					else if (iStockpiled > iNeeded)
					{
						if (!AI_saveResource(eResource))
						{
							// Sells at least 80, 40, 20 or 10 units as the price passes 5, 4, 3 or
							// 2 times base. The amount is raised to the average rate term when
							// that term is larger.
							int iAverageRate = AI_getResourceRateAverage(eResource) * 10 / 1000;
							int iCount = 0;
							if (iMarketPrice > infos().resource(eResource).miMarketPrice * 5)
							{
								iCount = -Math.Max(80, iAverageRate);
							}
							else if (iMarketPrice > infos().resource(eResource).miMarketPrice * 4)
							{
								iCount = -Math.Max(40, iAverageRate);
							}
							else if (iMarketPrice > infos().resource(eResource).miMarketPrice * 3)
							{
								iCount = -Math.Max(20, iAverageRate);
							}
							else if (iMarketPrice > infos().resource(eResource).miMarketPrice * 2)
							{
								iCount = -Math.Max(10, iAverageRate);
							}
							if (iCount != 0)
							{
								int iCashFlow = trade(eResource, iCount, true);
								if (AI_LOGGING)
								{
									if (iCashFlow != 0)
									{
										Debug.Log("Sold " + iCashFlow + " " + TextHelpers.TEXT(infos().resource(eResource).meName) + " at $" + iMarketPrice + " [" + getRealName() + "]");
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns a sabotage type into a money-like score built from one base value. For 4 buildings, a
	/// 0 modifier and 4 players, the base is (8000+4000)*100/100*2/4 = 6000. Each effect the
	/// sabotage has adds a multiple of this base. The total is doubled when only two players
	/// remain.
	/// </summary>
	private int AI_sabotageValue(SabotageType eSabotage)
	{
		int iValue = 8000;
		iValue += getNumBuildings() * 1000;
		// Mathf.Max with 100 floors the personality factor at 100, so negative modifiers never
		// lower the value.
		iValue *= Mathf.Max(100, infos().personality(getPersonality()).miSabotageValueModifier + 100);
		iValue /= 100;
		iValue *= 2;
		iValue /= (int)gameServer().getNumPlayers();
		int iSabotageValue = 0;
		if (infos().sabotage(eSabotage).miDestroyUnitRange > 0)
		{
			foreach (IPlayerServer pPlayer in gameServer().getPlayerServerAliveAll())
			{
				if (pPlayer.getTeam() != getTeam())
				{
					iSabotageValue += pPlayer.getNumUnits() * infos().sabotage(eSabotage).miDestroyUnitRange * iValue / 200;
				}
			}
		}
		if (infos().sabotage(eSabotage).miEffectTime > 0)
		{
			int iEffectValue = 0;
			if (infos().sabotage(eSabotage).mbFreezeBuilding)
			{
				iEffectValue += iValue * 2;
			}
			if (infos().sabotage(eSabotage).mbDoubleBuilding)
			{
				iEffectValue += iValue * 3;
			}
			if (infos().sabotage(eSabotage).mbHalfBuilding)
			{
				iEffectValue += iValue * 3 / 2;
			}
			if (infos().sabotage(eSabotage).mbOverloadBuilding)
			{
				iEffectValue += iValue;
			}
			// Effect value is scaled by effect time in hundredths, then by half the range and a
			// tenth of the length when those are set.
			iEffectValue *= infos().sabotage(eSabotage).miEffectTime;
			iEffectValue /= 100;
			if (infos().sabotage(eSabotage).miEffectRange > 0)
			{
				iEffectValue *= infos().sabotage(eSabotage).miEffectRange;
				iEffectValue /= 2;
			}
			if (infos().sabotage(eSabotage).miEffectLength > 0)
			{
				iEffectValue *= infos().sabotage(eSabotage).miEffectLength;
				iEffectValue /= 10;
			}
			iSabotageValue += iEffectValue;
		}
		if (infos().sabotage(eSabotage).miResourceLevelChange < 0)
		{
			iSabotageValue += -(iValue * infos().sabotage(eSabotage).miResourceLevelChange / 2);
		}
		if (infos().sabotage(eSabotage).miTakeoverTime > 0)
		{
			iSabotageValue += iValue * infos().sabotage(eSabotage).miTakeoverTime / 60;
		}
		if (infos().sabotage(eSabotage).miHarvestQuantity > 0)
		{
			iSabotageValue += iValue * infos().sabotage(eSabotage).miHarvestQuantity / 200;
		}
		if (infos().sabotage(eSabotage).miPlunderQuantity > 0)
		{
			// Plunder is valued by the most valuable cargo being carried, starting from 30. Cargo
			// on this player's own team counts at half price. A flat 3000 is then added.
			int iWorstCargo = 30;
			for (PlayerType ePlayer = 0; ePlayer < (PlayerType)gameServer().getNumPlayers(); ePlayer++)
			{
				IPlayerServer pPlayer = gameServer().playerServer(ePlayer);
				if (pPlayer.isAlive())
				{
					for (int i = 0; i < pPlayer.getNumUnits(); i++)
					{
						IUnitServer pUnit = gameServer().unitServer(pPlayer.getUnitList()[i]);
						if (pUnit.getCargoResource() != ResourceType.NONE)
						{
							int iPrice = gameServer().marketServer().getWholePrice(pUnit.getCargoResource());
							if (pPlayer.getTeam() == getTeam())
							{
								iPrice /= 2;
							}
							iWorstCargo = Math.Max(iWorstCargo, iPrice);
						}
					}
				}
			}
			iSabotageValue += iValue * iWorstCargo * infos().sabotage(eSabotage).miPlunderQuantity / 5000;
			iSabotageValue += 3000;
		}
		if (infos().sabotage(eSabotage).miDamageBuilding > 0)
		{
			iSabotageValue += iValue * infos().sabotage(eSabotage).miDamageBuilding / 100;
		}
		if (infos().sabotage(eSabotage).mbNewResource)
		{
			iSabotageValue += iValue;
		}
		if (infos().sabotage(eSabotage).mbDefendSabotage)
		{
			int iBoost = iValue;
			iBoost += iValue * infos().sabotage(eSabotage).miDefendTime / 300;
			// Defensive sabotage doubles in value once the highest HQ has reached the top level.
			if ((int)getHQHighest() == (int)infos().HQLevelsNum() - 1)
			{
				iBoost *= 2;
			}
			iSabotageValue += iBoost;
		}
		if (gameServer().countPlayersAlive() == 2)
		{
			iSabotageValue *= 2;
		}
		return iSabotageValue;
	}

	/// <summary>
	/// Scores a black-market item from the claims it grants and the interest change from a bond
	/// rating shift. The new rating is clamped to the valid range. With debt at -10000 and a rate
	/// falling from 10 to 5, the score gains +1000 then -500, for +500.
	/// </summary>
	private int AI_blackMarketValue(BlackMarketType eBlackMarket)
	{
		int	iValue = 0;
		iValue += infos().blackMarket(eBlackMarket).miNewClaims * AI_claimValue();
		int iBondRatingChange = infos().blackMarket(eBlackMarket).miBondRatingChange;
		if (iBondRatingChange != 0)
		{
			BondType eOldBond = getBondRating();
			BondType eNewBond = (BondType)Utils.clamp((int)getBondRating() + iBondRatingChange, 0, (int)infos().bondsNum() - 1);
			iValue -= getDebt() * infos().bond(eOldBond).miInterestRate / 100;
			iValue += getDebt() * infos().bond(eNewBond).miInterestRate / 100;
		}
		return iValue;
	}

	/// <summary>
	/// Buys at most one black-market item, and only from HQ level 2 upward. Items whose own value
	/// is not positive are skipped even if they carry sabotage. The rest add sabotage value times
	/// count plus noise up to 1999, must reach their cost, and the highest total wins.
	/// </summary>
	private void AI_doBlackMarketOther()
	{
		if (!canBlackMarket())
		{
			return;
		}
		if (getHQLevels() < 2)
		{
			return;
		}
		BlackMarketType eBestBlackMarket = BlackMarketType.NONE;
		int iBestValue = 0;
		for (BlackMarketType eBlackMarket = 0; eBlackMarket < (BlackMarketType)infos().blackMarketsNum(); eBlackMarket++)
		{
			if (canBlackMarket(eBlackMarket, false))
			{
				if (AI_fundResources(getBlackMarketCost(eBlackMarket), 20, true, null, null))
				{
					int iValue = 0;
					iValue += AI_blackMarketValue(eBlackMarket);
					if (iValue > 0)
					{
						SabotageType eSabotage = infos().blackMarket(eBlackMarket).meSabotage;
						if (eSabotage != SabotageType.NONE)
						{
							iValue += AI_sabotageValue(eSabotage) * infos().blackMarket(eBlackMarket).miSabotageCount;
						}
						iValue += gameServer().random().Next(2000);
						if (iValue >= getBlackMarketCost(eBlackMarket))
						{
							if (iValue > iBestValue)
							{
								eBestBlackMarket = eBlackMarket;
								iBestValue = iValue;
							}
						}
					}
				}
			}
		}
		if (eBestBlackMarket != BlackMarketType.NONE)
		{
			AI_fundResources(getBlackMarketCost(eBestBlackMarket), 20, false, null, null);
			blackMarket(eBestBlackMarket);
		}
	}
}
