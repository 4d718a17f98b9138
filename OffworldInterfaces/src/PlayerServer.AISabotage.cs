/*
 * Chooses and carries out this AI player's optional actions: buying a black-market sabotage item,
 * launching the best-scoring sabotage on a tile, repairing a construction, and starting a patent
 * or research. Every action method works the same way. It scans the candidates, drops those the
 * player cannot do or that fail a first AI_fundResources call made with its flag argument true,
 * and scores the rest. It keeps the candidate whose score is strictly above both zero and the
 * running best, then calls AI_fundResources again with the flag false right before acting.
 * Building worth is shared through AI_buildingValueTotal, which adds order value from
 * AI_buildingValueOrders to the revenue reported by the game server.
 */
using System;
using System.Collections.Generic;
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerServer
{
	/// <summary>
	/// Buys at most one black-market item that carries a sabotage. An item's value is its sabotage
	/// value times its charge count, plus AI_blackMarketValue and a random 0–1999 bonus, and an
	/// item qualifies only if that total reaches its own cost. Example: 300 per charge with 2
	/// charges, a market value of 100 and a roll of 500 give 1200, so an item costing 1500 is
	/// skipped.
	/// </summary>
	private void AI_doBlackMarketSabotage()
	{
		if (!canBlackMarket()) return;

		// Players below two HQ levels never buy here.
		if (getHQLevels() < 2) return;

		// Returns while getClaims is positive, so a purchase can only happen at zero claims.
		if (getClaims() > 0) return;

		BlackMarketType eBestType = BlackMarketType.NONE;
		int iBestValue = 0;

		// Black-market types are walked by incrementing the enum from 0 up to the info count.
		for (BlackMarketType eBlackMarket = 0; eBlackMarket < infos().blackMarketsNum(); eBlackMarket++)
		{
			if (!canBlackMarket(eBlackMarket, false)) continue;

			// The flag is true while scanning. The same call is repeated with false only for the
			// winner, just before the purchase.
			if (!AI_fundResources(getBlackMarketCost(eBlackMarket), 50, true, null, null)) continue;

			int iValue = 0;

			//Obtaining an item
			SabotageType eSabotage = infos().blackMarket(eBlackMarket).meSabotage;
			if (eSabotage != SabotageType.NONE)
			{
				iValue += AI_sabotageValue(eSabotage) * infos().blackMarket(eBlackMarket).miSabotageCount;
			}

			// Items without a sabotage, or with a non-positive sabotage value, are never chosen.
			// The economic value and the random roll are added only after this gate.
			if (iValue > 0)
			{
				//Add value for funding colony's econoomy
				iValue += AI_blackMarketValue(eBlackMarket);

				// Next(2000) adds 0 to 1999, so the pick among close candidates can change from
				// call to call.
				iValue += gameServer().random().Next(2000);

				// Strictly greater than the running best, which starts at 0, so ties keep the
				// earlier type.
				if (iValue >= getBlackMarketCost(eBlackMarket) && iValue > iBestValue)
				{
					eBestType = eBlackMarket;
					iBestValue = iValue;
				}
			}
		}

		if (eBestType != BlackMarketType.NONE)
		{
			// Second funding call, made with the flag false, immediately before blackMarket
			// performs the purchase.
			AI_fundResources(getBlackMarketCost(eBestType), 50, false, null, null);

			blackMarket(eBestType);
		}
	}

	/// <summary>
	/// Scores a building by the order type of its building class. Patents give 3 per available
	/// patent plus 3, research 30, espionage 20 and launch 40, and the result is then multiplied by
	/// ePlayer's order rate for this building ID. A class with no order type, or an order type the
	/// switch does not list, scores 0. Example: 4 available patents and a rate of 2 give (4+1)*3*2
	/// = 30.
	/// </summary>
	private int AI_buildingValueOrders(BuildingType eBuilding, PlayerType ePlayer, int iBuildingID)
	{
		OrderType eOrder = infos().buildingClass(infos().building(eBuilding).meClass).meOrderType;
		if (eOrder != OrderType.NONE)
		{
			int iValue = 0;

			switch (eOrder)
			{
				case OrderType.PATENT:
					iValue += (countPatentsAvailable() + 1) * 3;
					break;
				case OrderType.RESEARCH:
					iValue += 30;
					break;
				case OrderType.ESPIONAGE:
					iValue += 20;
					break;
				case OrderType.LAUNCH:
					iValue += 40;
					break;
			}

			iValue *= gameServer().playerServer(ePlayer).getOrderRate(eOrder, iBuildingID);

			return iValue;
		}

		return 0;
	}

	/// <summary>
	/// Sums the optional order value and the revenue from calculateRevenue. Revenue is computed for
	/// getPlayer(), with fixed arguments 100, 100 and false, while the order value uses ePlayer's
	/// order rate. bOrder decides whether the order part is included at all.
	/// </summary>
	private int AI_buildingValueTotal(BuildingType eBuilding, ITileServer pTile, PlayerType ePlayer, int iConnections, bool bIgnoreTemp, bool bNew, bool bOrder)
	{
		int iValue = 0;

		if (bOrder)
		{
			iValue += AI_buildingValueOrders(eBuilding, ePlayer, pTile.getBuildingID());
		}

		iValue += gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), iConnections, bIgnoreTemp, bNew, 100, 100, false);

		return iValue;
	}

	/// <summary>
	/// Reads type, tile, owner and connections from an existing building and passes bNew as false.
	/// isWorked is passed as bOrder, so a building that is not worked contributes revenue only.
	/// </summary>
	private int AI_buildingValueTotal(IBuildingServer pBuilding, bool bIgnoreTemp)
	{
		return AI_buildingValueTotal(pBuilding.getType(), pBuilding.tileServer(), pBuilding.getOwner(), pBuilding.getConnections(), bIgnoreTemp, false, pBuilding.isWorked());
	}

	/// <summary>
	/// Looks at every usable sabotage type on every tile and fires at most one sabotage, the pair
	/// with the highest positive score. A pair's score is the sum of independent sections: unit
	/// destruction, area and local building effects, resource-level loss, takeover, harvest,
	/// building damage, new resource and defense. Any disqualifying condition clears bValid and
	/// discards the pair. Plunder is scored on its own and records a target tile that differs from
	/// the valued tile.
	/// </summary>
	private void AI_doSabotage()
	{
		// Waits until the game-wide HQ level count reaches the player count times 3/2, using
		// integer division. Four players need 6 levels and three players need 4.
		if (gameServer().getHQLevels() < (int)gameServer().getNumPlayers()*3/2) return;

		// Next(levels+1) returns 0 with chance 1/(levels+1). A level-1 HQ therefore skips half the
		// time and a level-4 HQ skips one time in five.
		if (gameServer().random().Next(getHQLevels()+1) == 0) return;

		SabotageType bestSabotage = SabotageType.NONE;
		ITileServer bestTile = null;
		// best starts at 0, so only a strictly positive score can be chosen, whether it comes from
		// plunder or from another section.
		int best = 0;

		for (SabotageType i = 0; i < infos().sabotagesNum(); i++)
		{
			if (!canSabotageType(i))
			{
				continue;
			}

			//Plunder
			foreach (ITileServer pTile in gameServer().tileServerAll())
			{
				// Plunder is valued from the victim building's production on pTile, but the tile
				// it records is a different one.
				int iPlunderQuantity = infos().sabotage(i).miPlunderQuantity;
				if (iPlunderQuantity > 0)
				{
					if (pTile.isOwnerReal())
					{
						IBuildingServer pBuilding = pTile.buildingServer();
						// The victim must have a building, must not be on this player's team by
						// either team check, must not be connected to an HQ, and its owner must
						// lack teleportation.
						if (pBuilding != null &&
							pTile.getTeam() != getTeam() && //cannot plunder my own units
							pTile.getRealTeam() != getTeam() &&
							!pTile.isConnectedToHQ() &&
							!pBuilding.ownerServer().isTeleportation())
						{
							for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
							{
								// Only tradable resources count toward plunder value.
								if (infos().resource(eResource).mbTrade)
								{
									int iPropertyValue = 0;
									iPropertyValue += gameServer().resourceMiningTile(pBuilding.getType(), eResource, pTile, pBuilding.getOwner(), infos().building(pBuilding.getType()).maiResourceMining[(int)eResource], pBuilding.getConnections(), false);
									iPropertyValue += gameServer().resourceOutput(pBuilding.getType(), eResource, pTile, pBuilding.getOwner(), pBuilding.getConnections(), false);

									if (iPropertyValue > 0)
									{
										// Value = plunder quantity × whole price × tile production
										// / 1000. For example, 10 × 50 × 4 / 1000 = 2, and integer
										// division turns small products into 0.
										int iValue = iPlunderQuantity;
										iValue *= gameServer().marketServer().getWholePrice(eResource);
										iValue *= iPropertyValue;
										iValue /= 1000;

										// The closest-HQ lookup and target checks run only once
										// the value already beats the best.
										if (iValue > best)
										{
											IHQServer pClosestHQ = pBuilding.ownerServer().findClosestHQServer(pTile);
											if (pClosestHQ != null)
											{
												//target halfway between hq and base
												ITileServer pTarget = gameServer().tileServerGrid((pTile.getX()+pClosestHQ.getX())/2, (pTile.getY()+pClosestHQ.getY())/2);
												if (pTarget != null)
												{
													if (canSabotage(pTarget, i))
													{
														bestSabotage = i;
														bestTile = pTarget;
														best = iValue;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				//Other
				if (canSabotage(pTile, i))
				{
					// bValid starts true and any section may clear it. Later sections check it
					// first, and the final comparison requires it, so a disqualified pair is never
					// selected even if it has collected value.
					bool bValid = true;
					int iValue = 0;

					//Unit Destroy
					if (bValid)
					{
						// The configured range plus one. A configured -1 gives 0 and skips the
						// section, while 0 gives 1 and covers units within one step of the tile.
						int iDestroyUnitRange = infos().sabotage(i).miDestroyUnitRange+1;
						if (iDestroyUnitRange > 0)
						{
							for (PlayerType eTargetPlayer = 0; eTargetPlayer < gameServer().getNumPlayers(); eTargetPlayer++)
							{
								IPlayerServer pTargetPlayer = gameServer().playerServer(eTargetPlayer);

								// Units of dead players are ignored.
								if (!pTargetPlayer.isAlive())
								{
									continue;
								}

								for (int i2 = 0; i2 < pTargetPlayer.getNumUnits(); i2++)
								{
									IUnitServer pUnit = gameServer().unitServer(pTargetPlayer.getUnitList()[i2]);

									// Unit types marked immune to destruction add nothing, whoever
									// owns them.
									if (infos().unit(pUnit.getType()).mbImmuneDestroy)
									{
										continue;
									}

									if (Utils.stepDistanceTile(pTile, pUnit.tileServer()) <= iDestroyUnitRange)
									{
										// Each unit in range is worth 100 plus its cargo at whole
										// price. A unit carrying 5 units at price 40 scores 300.
										int iUnitValue = 0;

										//Account for cargo value
										if (pUnit.hasCargoAny())
										{
											iUnitValue += gameServer().marketServer().getWholePrice(pUnit.getCargoResource()) * pUnit.getWholeCargoQuantity();
										}

										//Account for value of unit itself
										iUnitValue += 100;

										//Bad to destroy my own units
										if (pTargetPlayer.getTeam() == getTeam())
										{
											// A unit on this player's team counts negative and
											// doubled, so 300 becomes -600. This can pull the
											// pair's total to zero or below, and then the pair is
											// not chosen.
											iUnitValue = -(iUnitValue*2);
										}

										iValue += iUnitValue;
									}
								}
							}
						}
					}

					//Area Effect
					if (bValid)
					{
						// Area effect scans a square of side 2×range+1 around the tile through
						// tileServerRange. Any building already under an effect, on the wrong side
						// for the effect, or closed to this team clears bValid and ends both
						// loops.
						int iEffectTime = infos().sabotage(i).miEffectTime;
						if (iEffectTime > 0)
						{
							int iEffectRange = infos().sabotage(i).miEffectRange;
							if (iEffectRange != 0)
							{
								int iEffectValue = 0;

								int iEffectCount = 0;

								for (int dx = -iEffectRange; dx <= iEffectRange; dx++)
								{
									for (int dy = -iEffectRange; dy <= iEffectRange; dy++)
									{
										ITileServer pEffectTile = gameServer().tileServerRange(pTile, dx, dy, iEffectRange);
										if (pEffectTile != null && canSabotageTile(pEffectTile, i))
										{
											IBuildingServer pEffectTileBuilding = pEffectTile.buildingServer();
											if (pEffectTileBuilding != null)
											{
												//cannot combine two effects
												if (pEffectTileBuilding.isFrozen())
												{
													bValid = false;
												}
												// A double effect cannot stack on a doubled
												// building, and every other effect is blocked by a
												// halved building.
												if (pEffectTileBuilding.isDouble() && infos().sabotage(i).mbDoubleBuilding)
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isHalf() && !infos().sabotage(i).mbDoubleBuilding)
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isOverload())
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isVirus())
												{
													bValid = false;
												}

												//bad to give my own buildings debuff
												if (infos().sabotage(i).mbFreezeBuilding || infos().sabotage(i).mbHalfBuilding || infos().sabotage(i).mbOverloadBuilding || infos().sabotage(i).mbVirusBuilding)
												{
													if (pEffectTileBuilding.getTeam() == getTeam())
													{
														bValid = false;
													}
												}

												//bad to give their buildings buff
												if (infos().sabotage(i).mbDoubleBuilding && pEffectTileBuilding.getTeam() != getTeam())
												{
													bValid = false;
												}

												//closed buildings are immune
												if (pEffectTileBuilding.isClosed(getTeam()))
												{
													bValid = false;
												}

												//Record value
												if (bValid)
												{
													// Freeze, double and half are valued at the
													// building's total worth. Overload is valued at
													// power consumption × the owner's energy whole price
													// / 1000. The virus branch leaves the value at 0, so
													// virus targets add nothing here.
													int iValue2 = 0;

													if (infos().sabotage(i).mbFreezeBuilding || infos().sabotage(i).mbDoubleBuilding || infos().sabotage(i).mbHalfBuilding)
													{
														iValue2 = AI_buildingValueTotal(pEffectTileBuilding, false);
													}
													else if (infos().sabotage(i).mbOverloadBuilding)
													{
														iValue2 = gameServer().powerConsumption(pEffectTileBuilding.getType(), pEffectTileBuilding.tileServer(), pEffectTileBuilding.getOwner()) * gameServer().marketServer().getWholePrice(pEffectTileBuilding.ownerServer().getEnergyResource())/1000;
													}
													else if (infos().sabotage(i).mbVirusBuilding)
													{
													}

													if (iValue2 > 0)
													{
														int iStepDist = Utils.stepDistanceTile(pTile, pEffectTile);
														// A building two steps away keeps a third of its
														// value.
														iValue2 /= (iStepDist+1); //demote values of things further away
														
														if (infos().sabotage(i).mbFreezeBuilding || infos().sabotage(i).mbHalfBuilding || infos().sabotage(i).mbOverloadBuilding || infos().sabotage(i).mbVirusBuilding)
														{
															//demote tiles with passive defense
															if (pEffectTile.isRealClaimed() && pEffectTile.adjacentToHQ(pEffectTile.getRealOwner()))
															{
																// Modifiers are percentages added to 100 and floored
																// at 0. A modifier of -30 keeps 70%, and -100 or
																// lower zeroes the value.
																iValue2 *= Math.Max(0, (pEffectTile.realOwnerServer().getAdjacentHQSabotageModifier()+100));
																iValue2 /= 100;
															}
														}

														if (infos().sabotage(i).mbFreezeBuilding)
														{
															if (pEffectTile.isRealClaimed() && pEffectTile.realOwnerServer().getHQ() != HQType.NONE)
															{
																// The same percentage rule, using the frozen-effect
																// modifier of the owner's HQ type, and it applies
																// only to freeze effects.
																iValue2 *= Math.Max(0, (infos().HQ(pEffectTile.realOwnerServer().getHQ()).miFrozenEffectModifier+100));
																iValue2 /= 100;
															}
														}

														// Effect time is divided by distance plus one. When
														// more than one time unit remains, the value is
														// scaled by calculateOpenCount over that span
														// divided by the span. Example: time 60 at distance
														// 2 gives a span of 20, and an open count of 10
														// halves the value.
														int iEffectStepDist = iEffectTime/(iStepDist+1); //demote sabotage with bigger radius
														if (iEffectStepDist > 1)
														{
															iValue2 *= pEffectTileBuilding.calculateOpenCount(iEffectStepDist, getTeam());
															iValue2 /= iEffectStepDist;
														}

														iEffectValue += iValue2;
														iEffectCount++;
													}
												}
											}
										}

										// One invalid building ends the whole scan. The section's
										// value is never added, because the count check below is
										// skipped once bValid is false, and later sections also
										// require bValid.
										if (!bValid)
										{
											break;
										}
									}

									if (!bValid)
									{
										break;
									}
								}

								//Area effect only has value if at least 2
								if (iEffectCount > 1)
								{
									//Factor in effect time (effect has more value the longer it lasts)
									iEffectValue *= iEffectTime;

									iValue += iEffectValue;
								}
							}
						}
					}

					//Local effect (secondary)
					if (bValid)
					{
						// The local effect repeats the area checks on the fixed 3×3 block around
						// the tile whenever an effect length is set. The differences are in
						// weighting: the centre tile keeps its full time and counts double, while
						// neighbours use half the time.
						int iEffectTime = infos().sabotage(i).miEffectTime;
						if (iEffectTime > 0)
						{
							int iEffectLength = infos().sabotage(i).miEffectLength;
							if (iEffectLength > 0)
							{
								int iEffectValue = 0;

								int iEffectCount = 0;

								int iEffectRange = 1;

								for (int dx = -iEffectRange; dx <= iEffectRange; dx++)
								{
									for (int dy = -iEffectRange; dy <= iEffectRange; dy++)
									{
										ITileServer pEffectTile = gameServer().tileServerRange(pTile, dx, dy, iEffectRange);
										if (pEffectTile != null && canSabotageTile(pEffectTile, i))
										{
											IBuildingServer pEffectTileBuilding = pEffectTile.buildingServer();
											if (pEffectTileBuilding != null)
											{
												//cannot combine two effects
												if (pEffectTileBuilding.isFrozen())
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isDouble() && infos().sabotage(i).mbDoubleBuilding)
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isHalf() && !infos().sabotage(i).mbDoubleBuilding)
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isOverload())
												{
													bValid = false;
												}
												if (pEffectTileBuilding.isVirus())
												{
													bValid = false;
												}

												//bad to give my own buildings debuff
												if (infos().sabotage(i).mbFreezeBuilding || infos().sabotage(i).mbHalfBuilding || infos().sabotage(i).mbOverloadBuilding || infos().sabotage(i).mbVirusBuilding)
												{
													if (pEffectTileBuilding.getTeam() == getTeam())
													{
														bValid = false;
													}
												}

												//bad to give their buildings buff
												if (infos().sabotage(i).mbDoubleBuilding && pEffectTileBuilding.getTeam() != getTeam())
												{
													bValid = false;
												}

												//closed buildings are immune
												if (pEffectTileBuilding.isClosed(getTeam()))
												{
													bValid = false;
												}

												//Record value
												if (bValid)
												{
													int iValue2 = 0;

													if (infos().sabotage(i).mbFreezeBuilding || infos().sabotage(i).mbDoubleBuilding || infos().sabotage(i).mbHalfBuilding)
													{
														iValue2 = AI_buildingValueTotal(pEffectTileBuilding, false);
													}
													else if (infos().sabotage(i).mbOverloadBuilding)
													{
														iValue2 = gameServer().powerConsumption(pEffectTileBuilding.getType(), pEffectTileBuilding.tileServer(), pEffectTileBuilding.getOwner()) * gameServer().marketServer().getWholePrice(pEffectTileBuilding.ownerServer().getEnergyResource())/1000;
													}
													else if (infos().sabotage(i).mbVirusBuilding)
													{
													}

													if (iValue2 > 0)
													{
														if (infos().sabotage(i).mbFreezeBuilding || infos().sabotage(i).mbHalfBuilding || infos().sabotage(i).mbOverloadBuilding || infos().sabotage(i).mbVirusBuilding)
														{
															//demote tiles with passive defense
															if (pEffectTile.isRealClaimed() && pEffectTile.adjacentToHQ(pEffectTile.getRealOwner()))
															{
																iValue2 *= Math.Max(0, (pEffectTile.realOwnerServer().getAdjacentHQSabotageModifier()+100));
																iValue2 /= 100;
															}
														}

														if (infos().sabotage(i).mbFreezeBuilding)
														{
															if (pEffectTile.isRealClaimed() && pEffectTile.realOwnerServer().getHQ() != HQType.NONE)
															{
																iValue2 *= Math.Max(0, (infos().HQ(pEffectTile.realOwnerServer().getHQ()).miFrozenEffectModifier+100));
																iValue2 /= 100;
															}
														}

														// The centre divides time by 1 and neighbours divide
														// it by 2, so a time of 40 gives spans of 40 and 20.
														int iEffectStepDist = iEffectTime/(((pEffectTile==pTile) ? 1 : 2)); //demote sabotage with bigger radius
														if (iEffectStepDist > 1)
														{
															iValue2 *= pEffectTileBuilding.calculateOpenCount(iEffectStepDist, getTeam());
															iValue2 /= iEffectStepDist;
														}

														iEffectValue += iValue2 * (pEffectTile==pTile ? 2 : 1); //must target the unit's tile at the very least
														iEffectCount++;
													}
												}
											}
										}

										if (!bValid)
										{
											break;
										}
									}

									if (!bValid)
									{
										break;
									}
								}

								// Scaled by count×2/6. Three scored buildings keep the sum, one
								// keeps a third, and nine triple it. Example: a sum of 90 from 2
								// buildings becomes 90×4/6 = 60.
								iEffectValue *= iEffectCount*2;
								iEffectValue /= 6;

								if (iEffectValue > 0)
								{
									//Factor in effect time (effect has more value the longer it lasts)
									iEffectValue *= iEffectTime;

									iValue += iEffectValue;
								}
							}
						}
					}

					//Resource level change
					if (bValid)
					{
						// Only negative level changes are valued. The tile must hold a building of
						// another team and have a real owner.
						int iResourceLevelChange = infos().sabotage(i).miResourceLevelChange;

						if (iResourceLevelChange < 0)
						{
							IBuildingServer pBuilding = pTile.buildingServer();
							if (pBuilding != null && 
								pBuilding.getTeam() != getTeam() &&
								pTile.isOwnerReal())
							{
								for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
								{
									ResourceLevelType eResourceLevel = pTile.getResourceLevel(eResource, false);

									//Lower resource level explosive
									if (infos().resourceLevel(eResourceLevel).mbCanBomb)
									{
										int iPropertyValue = 0;

										// The loss is measured from the potential level (read with
										// true) down to the new level, which starts from the
										// current level (read with false).
										ResourceLevelType ePotentialLevel = pTile.getResourceLevel(eResource, true);

										ResourceLevelType eNewLevel = eResourceLevel;

										// Steps down once per point of change and stops at level 0
										// or at the first level that cannot be bombed. With a
										// change of -2 from level 3 the result is 1, unless level
										// 2 cannot be bombed, in which case it stops at 2.
										for (int j = 0; j < -iResourceLevelChange; j++)
										{
											if (eNewLevel > 0)
											{
												eNewLevel--;

												if (!infos().resourceLevel(eNewLevel).mbCanBomb)
												{
													break;
												}
											}
										}

										//Account for tiles adjacent to target tile
										for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
										{
											// The new level is raised to the highest current level
											// among adjacent tiles, so a tile surrounded by richer
											// tiles loses less or nothing.
											ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
											if (pAdjacentTile != null)
											{
												ResourceLevelType eAdjacentLevel = pAdjacentTile.getResourceLevel(eResource, false);
												if (eNewLevel < eAdjacentLevel)
												{
													eNewLevel = eAdjacentLevel;
												}
											}
										}

										// Only a new level below the potential level adds value.
										if (eNewLevel < ePotentialLevel)
										{
											iPropertyValue += gameServer().resourceMiningLevel(pBuilding.getType(), eResource, ePotentialLevel, pBuilding.getOwner(), infos().building(pBuilding.getType()).maiResourceMining[(int)eResource], pBuilding.getConnections(), false);

											iPropertyValue -= gameServer().resourceMiningLevel(pBuilding.getType(), eResource, eNewLevel, pBuilding.getOwner(), infos().building(pBuilding.getType()).maiResourceMining[(int)eResource], pBuilding.getConnections(), false);

											//convert into money
											iPropertyValue *= gameServer().marketServer().getWholePrice(eResource);
											// Lost mining × whole price × 200 / 1000. A loss of 3
											// at price 50 gives 30.
											iPropertyValue *= 200;
											iPropertyValue /= 1000;

											// Halving applies only in campaign games and only to
											// resources with a positive growth price.
											if (gameServer().isCampaign())
											{
												if (infos().resource(eResource).miGrowthPrice > 0)
												{
													iPropertyValue /= 2; //can regrow in campaign mode
												}
											}

											iValue += iPropertyValue;
										}
									}
								}
							}
						}
					}

					//Takeover
					if (bValid)
					{
						// Takeover needs an enemy building on a tile not really held by this team.
						// The building must not be frozen, and its open count over the takeover
						// time must exceed a tenth of that time.
						int iTakeoverTime = infos().sabotage(i).miTakeoverTime;
						if (iTakeoverTime > 0)
						{
							IBuildingServer pBuilding = pTile.buildingServer();
							if (pBuilding != null &&
								pBuilding.getTeam() != getTeam() &&
								pBuilding.tileServer().getRealTeam() != getTeam() &&
								!pBuilding.isFrozen() &&
								pBuilding.calculateOpenCount(iTakeoverTime, getTeam()) > iTakeoverTime/10)
							{
								int iPropertyValue = 0;

								// Connections are recounted as if this player owned the building.
								// Entertainment, mining and output below are also valued for
								// getPlayer() rather than for the current owner.
								int eConnections = ((ITileClient)pTile).countConnections(pBuilding.getType(), getPlayer(), false, false);

								// Order value counts at half.
								iPropertyValue += AI_buildingValueOrders(pBuilding.getType(), getPlayer(), pBuilding.getID())/2;

								iPropertyValue += gameServer().entertainmentProfit(pBuilding.getType(), infos().building(pBuilding.getType()).miEntertainment, pTile, getPlayer(), false, false);

								for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
								{
									int iResourceValue = 0;
									iResourceValue += gameServer().resourceMiningTile(pBuilding.getType(), eResource, pTile, getPlayer(), infos().building(pBuilding.getType()).maiResourceMining[(int)eResource], eConnections, false);

									// Output is added only when the building type has no input.
									// Power consumption is then subtracted from this player's
									// energy resource before everything is priced at whole price /
									// 1000.
									if (!gameServer().isBuildingHasInput(pBuilding.getType()))
									{
										iResourceValue += gameServer().resourceOutput(pBuilding.getType(), eResource, pTile, getPlayer(), eConnections, false);
									}

									if (getEnergyResource() == eResource)
									{
										iResourceValue -= gameServer().powerConsumption(pBuilding.getType(), pBuilding.tileServer(), getPlayer());
									}

									iPropertyValue += iResourceValue*gameServer().marketServer().getWholePrice(eResource)/1000;
								}

								//demote tiles with defense
								if (pTile.isRealClaimed() && pTile.adjacentToHQ(pTile.getRealOwner()))
								{
									iPropertyValue *= Math.Max(0, (pTile.realOwnerServer().getAdjacentHQSabotageModifier()+100));
									iPropertyValue /= 100;
								}

								//normalize time
								iPropertyValue *= iTakeoverTime*2/3;

								iValue += iPropertyValue;

								//double value if defending a big tile
								int iDefendValue2 = AI_buildingValueTotal(pBuilding, false);
								if (pTile.isRealClaimed() && pTile.adjacentToHQ(pTile.getRealOwner()))
								{
									iDefendValue2 *= Math.Max(0, (pTile.realOwnerServer().getAdjacentHQSabotageModifier()+100));
									iDefendValue2 /= 100;
								}

								iDefendValue2 *= iTakeoverTime/3;

								iValue += iDefendValue2;

								//safeguard building from re-sabotaging mine
								if (pTile.adjacentToHQ(pTile.getOwner()))
								{
									// Adds 1 when the tile is adjacent to its current owner's HQ.
									iValue += 1;
								}
							}
						}
					}

					//Harvest
					if (bValid)
					{
						// Harvest values each resource the sabotage's unit can mine on this tile
						// at quantity × whole price × mining count / 1000. It is then scaled by
						// max/(max + distance to this player's closest HQ), so a tile at the
						// maximum distance keeps half.
						int iHarvestQuantity = infos().sabotage(i).miHarvestQuantity;
						if (iHarvestQuantity > 0)
						{
							UnitType eHarvestUnit = infos().sabotage(i).meUnit;
							if (eHarvestUnit != UnitType.NONE)
							{
								for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
								{
									int iHarvestCount = gameServer().resourceMiningTile(BuildingType.NONE, eResource, pTile, getPlayer(), infos().unit(eHarvestUnit).miMining, 0, false);
									if (iHarvestCount > 0)
									{
										int iValue2 = iHarvestQuantity;
										iValue2 *= gameServer().marketServer().getWholePrice(eResource);
										iValue2 *= iHarvestCount;
										iValue2 /= 1000;

										//account for distance
										IHQServer pClosestHQ = findClosestHQServer(pTile);
										if (pClosestHQ != null)
										{
											iValue2 *= Utils.maxStepDistance(gameServer());
											iValue2 /= Utils.maxStepDistance(gameServer()) + Utils.stepDistanceTile(pTile, pClosestHQ.tileServer());
										}

										iValue += iValue2;
									}
								}
							}
						}
					}

					//Damage Building
					if (bValid && infos().sabotage(i).miDamageBuilding > 0)
					{
						IBuildingServer pBuilding = pTile.buildingServer();
						if (pBuilding != null &&
						    pBuilding.getTeam() != getTeam() &&
						    pBuilding.tileServer().getRealTeam() != getTeam() &&
						    !pBuilding.isFrozen() &&
						    !pBuilding.isClosed(getTeam()))
						{
							// Damage starts from the enemy building's worth × 200, then applies
							// the HQ defense modifier.
							int iValue2 = AI_buildingValueTotal(pBuilding, false)*200;

							//demote tiles with passive defense
							if (pTile.isRealClaimed() && pTile.adjacentToHQ(pTile.getRealOwner()))
							{
								iValue2 *= Math.Max(0, (pTile.realOwnerServer().getAdjacentHQSabotageModifier()+100));
								iValue2 /= 100;
							}

							//Partially based on proximity
							if (infos().buildingClass(infos().building(pBuilding.getType()).meClass).meOrderType == OrderType.NONE)
							{
								// For buildings without an order type, the value is scaled by
								// twice the distance to the owner's closest HQ over half the
								// maximum distance. A building a quarter of the maximum distance
								// away keeps its value, and farther ones gain.
								IHQServer pClosestHQ = pBuilding.ownerServer().findClosestHQServer(pTile);
								if (pClosestHQ != null)
								{
									iValue2 *= Utils.stepDistanceTile(pTile, pClosestHQ.tileServer())*2;
									iValue2 /= Utils.maxStepDistance(gameServer())/2;
								}
							}

							iValue += iValue2;
						}
					}

					//Auction (disable)
					if (bValid && infos().sabotage(i).mbAuctionTile)
					{
						// Auction, wrong-building and reveal types clear bValid whenever they are
						// reached, so this method never picks them.
						bValid = false;
					}

					//Wrong Building (disable)
					if (bValid)
					{
						if (infos().sabotage(i).mbWrongBuilding)
						{
							bValid = false; //this is bad (natural wonder bomb can do this)
						}
					}

					//Reveal (disable)
					if (bValid)
					{
						if (infos().sabotage(i).mbRevealBuilding)
						{
							bValid = false; //this is bad (xray bomb can do this)
						}
					}

					//New Resource
					if (bValid)
					{
						// New resource is valued only on this team's tiles. Each adjacent tile and
						// resource with a level above 0 adds rate × whole price × 200 / 1000.
						if (infos().sabotage(i).mbNewResource)
						{
							if (pTile.getRealTeam() == getTeam())
							{
								for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
								{
									ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
									if (pAdjacentTile != null)
									{
										for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
										{
											ResourceLevelType eAdjacentLevel = pAdjacentTile.getResourceLevel(eResource, false);
											if (eAdjacentLevel > 0)
											{
												int iRate = infos().resourceLevel(eAdjacentLevel).miRate;
												iRate *= gameServer().marketServer().getWholePrice(eResource);
												iRate *= 200;
												iRate /= 1000;

												iValue += iRate;
											}
										}
									}
								}
							}
						}
					}

					//Defend
					if (bValid)
					{
						if (infos().sabotage(i).mbDefendSabotage)
						{
							IBuildingServer pBuilding = pTile.buildingServer();
							if (pBuilding != null && pBuilding.getOwner() == getPlayer() && pBuilding.tileServer().isOwnerReal())
							{
								// Defend covers this player's own building on a real-owned tile,
								// valued at worth × (100 + defend time / 5) and doubled for launch
								// buildings. The value is halved once for each adjacent tile of
								// this player holding a same-type building that already has a
								// defend sabotage.
								int iDefendValue = AI_buildingValueTotal(pBuilding, false) * (100 + infos().sabotage(i).miDefendTime/5);
								if (infos().buildingClass(infos().building(pBuilding.getType()).meClass).meOrderType == OrderType.LAUNCH)
								{
									iDefendValue *= 2;
								}

								//Check if adjacent tile being sabotaged
								for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
								{
									ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
									if (pAdjacentTile != null && pAdjacentTile.getOwner() == getPlayer())
									{
										IBuildingServer pAdjacentTileBuilding = pAdjacentTile.buildingServer();
										if (pAdjacentTileBuilding != null && pAdjacentTileBuilding.getType() == pBuilding.getType() &&
											pAdjacentTile.getDefendSabotage() != SabotageType.NONE)
										{
											iDefendValue /= 2;
										}
									}
								}

								iValue += iDefendValue;
							}
						}
					}

					if (iValue > 0 && bValid)
					{
						//Respect colony shares
						if (infos().sabotage(i).mbTriggersDefense && pTile.isClaimed())
						{
							if (gameServer().isGameOption(GameOptionType.SEVEN_DAYS))
							{
								iValue *= 10+gameServer().playerServer(pTile.getOwner()).getColonySharesOwned();
								iValue /= 10;
							}
							else
							{
								iValue += gameServer().playerServer(pTile.getOwner()).getSharePrice();
								iValue *= gameServer().getInitialShares()+gameServer().playerServer(pTile.getOwner()).getSharesOwned(getPlayer());
								iValue /= gameServer().getInitialShares();
							}

							// ×20/(10 + the owner's sabotaged count). An owner never sabotaged
							// doubles the value, and one sabotaged ten times keeps it.
							iValue *= 20;
							iValue /= 10+gameServer().playerServer(pTile.getOwner()).getSabotagedCount();

							// Against human owners, the handicap and rules-set AI sabotage
							// modifiers both apply as percentages floored at 0.
							if (pTile.ownerServer().isHuman())
							{
								iValue *= Math.Max(0, infos().handicap(pTile.ownerServer().getHandicap()).miAISabotageModifier+100);
								iValue /= 100;

								iValue *= Math.Max(0, infos().rulesSet(gameServer().getRulesSet()).miAISabotageModifier+100);
								iValue /= 100;
							}
						}

						// Strictly greater, so ties keep the first pair found. The same best value
						// is shared with plunder candidates.
						if (iValue > best)
						{
							bestSabotage = i;
							bestTile = pTile;
							best = iValue;
						}
					}
				}
			}
		}

		//Do the best sabotage found
		if (bestTile != null && bestSabotage != SabotageType.NONE)
		{
			// Fires only when some pair scored above zero and set both the type and the tile.
			sabotage(bestTile, bestSabotage);
		}
	}

	/// <summary>
	/// Repairs at most one construction: the repairable one with the highest positive value among
	/// those that pass AI_fundResources with the flag true. Per-resource repair costs are gathered
	/// into a list indexed by resource type. The list is rebuilt for the winner before the funding
	/// call with the flag false and the repair.
	/// </summary>
	private void AI_doRepair()
	{
		IConstructionServer pBestConstruction = null;
		int iBestValue = 0;

		foreach (int iConstructionKey in getConstructionList())
		{
			IConstructionServer pConstruction = gameServer().constructionServer(iConstructionKey);
			if (pConstruction.canRepair(false))
			{
				List<int> resourceCosts = new List<int>();

				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					resourceCosts.Add(pConstruction.getRepairResourceCost(eResource));
				}

				if (AI_fundResources(0, 5, true, resourceCosts, null))
				{
					ITileServer pTile = pConstruction.tileServer();
					// Valued as a new, worked building, with connections counted for this player.
					int iValue = AI_buildingValueTotal(pConstruction.getType(), pTile, pConstruction.getOwner(), ((ITileClient)pTile).countConnections(pConstruction.getType(), getPlayer(), false, false), false, true, true);
					if (iValue > iBestValue)
					{
						pBestConstruction = pConstruction;
						iBestValue = iValue;
					}
				}
			}
		}

		if (pBestConstruction != null)
		{
			List<int> resourceCosts = new List<int>();

			for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
			{
				resourceCosts.Add(pBestConstruction.getRepairResourceCost(eResource));
			}

			AI_fundResources(0, 5, false, resourceCosts, null);

			pBestConstruction.repair();
		}
	}

	/// <summary>
	/// Starts at most one patent per call. It picks the candidate with the highest positive
	/// AI_patentValue among those that can be patented, are not started by a living teammate, and
	/// pass the first funding call.
	/// </summary>
	private void AI_doPatent()
	{
		//Don't bother starting a new patent at last day
		if (gameServer().isLastDay())
		{
			return;
		}

		// Only while real patent orders are below patent capacity.
		if (getRealOrderCount(OrderType.PATENT) < getOrderCapacity(OrderType.PATENT))
		{
			PatentType eBestType = PatentType.NONE;
			int iBestValue = 0;

			for (PatentType ePatent = 0; ePatent < infos().patentsNum(); ePatent++)
			{
				if (!canPatent(ePatent, false)) continue;

				bool bSkip = false;

				// In team games, a patent already started by any living teammate is skipped.
				if (gameServer().isTeamGame())
				{
					foreach (IPlayerServer pTeammate in getAliveTeammatesAll())
					{
						if (pTeammate.isPatentStarted(ePatent))
						{
							bSkip = true;
							break;
						}
					}
				}
				if (bSkip) continue;

				if (!AI_fundResources(0, 40, true, infos().patent(ePatent).maiResourceCost, null)) continue;

				int iValue = AI_patentValue(ePatent, false);
				if (iValue > iBestValue)
				{
					eBestType = ePatent;
					iBestValue = iValue;
				}

			}

			if (eBestType != PatentType.NONE)
			{
				// Funds with the flag false and the same cost array before patent starts the
				// order.
				AI_fundResources(0, 40, false, infos().patent(eBestType).maiResourceCost, null);

				patent(eBestType);
			}
		}
	}

	/// <summary>
	/// Starts at most one research order per call, targeting the next level of whichever technology
	/// adds the most priced production.
	/// </summary>
	private void AI_doResearch()
	{
		//Don't bother starting new research at last day
		if (gameServer().isLastDay())
		{
			return;
		}

		if (getRealOrderCount(OrderType.RESEARCH) < getOrderCapacity(OrderType.RESEARCH))
		{
			TechnologyType eBestType = TechnologyType.NONE;
			int iBestValue = 0;

			for (TechnologyType eTechnology = 0; eTechnology < infos().technologiesNum(); eTechnology++)
			{
				// The candidate level is one past the level currently being researched for that
				// technology.
				TechnologyLevelType eNewLevel = (TechnologyLevelType)((int)getTechnologyLevelResearching(eTechnology)+1);

				if (!canResearch(eTechnology, eNewLevel, false)) continue;

				List<int> resourceCosts = new List<int>();

				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					resourceCosts.Add(getResearchResourceCost(eTechnology, eResource));
				}

				if (!AI_fundResources(0, 30, true, resourceCosts, null)) continue;

				int iValue = 0;
				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					int iMining = 0;
					// For resources the technology boosts, mining and output ratings are summed
					// over every building this player has.
					if (infos().technology(eTechnology).mabResouceProduction[(int)eResource])
					{
						for (int i = 0; i < getNumBuildings(); i++)
						{
							IBuildingServer pBuilding = gameServer().buildingServer(getBuildingList()[i]);
							iMining += infos().building(pBuilding.getType()).maiResourceMining[(int)eResource];
							iMining += infos().building(pBuilding.getType()).maiResourceOutput[(int)eResource];
						}
					}

					if (iMining > 0)
					{
						// Gain = boosted rating minus current rating, priced at whole price and
						// doubled when the technology itself costs that resource. Example: rating
						// 10 with modifier 20 becomes 12, and the gain of 2 at price 50 is 100, or
						// 200 when costed.
						int iNewMining = iMining;
						iNewMining *= Math.Max(0, infos().technologyLevel(eNewLevel).miModifier+100);
						iNewMining /= 100;

						iValue += (iNewMining-iMining)*gameServer().marketServer().getWholePrice(eResource)*(infos().technology(eTechnology).maiResourceCost[(int)eResource] > 0 ? 2 : 1);
					}
				}

				// A technology that boosts nothing this player builds scores 0 and is never
				// picked.
				if (iValue > iBestValue)
				{
					eBestType = eTechnology;
					iBestValue = iValue;
				}

			}

			if (eBestType != TechnologyType.NONE)
			{
				List<int> resourceCosts = new List<int>();

				for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
				{
					resourceCosts.Add(getResearchResourceCost(eBestType, eResource));
				}

				// Same cost list rebuilt for the winner, then funded with the flag false before
				// research starts.
				AI_fundResources(0, 30, false, resourceCosts, null);

				research(eBestType);
			}
		}
	}
}
