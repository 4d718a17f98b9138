/*
 * Runs a player's server-side commands and the AI turn that drives computer players. Claim and
 * construct cancellations remove the units whose mission points at a tile, and construction spawns
 * a claim unit at the nearest HQ. Bulk building commands apply one action to every same-type
 * building that shares a mined resource with the chosen one. AI_doUpdate first rebuilds the AI
 * rate tallies through AI_updateRates, then acts in one of two ways. With an HQ it makes paced,
 * randomly rolled economic moves; without one it scans and tries AI_doFound, which scores every HQ
 * type on every foundable tile. The unit and building lists, the claim count and the
 * forced-construct counter are state shared across these paths.
 */
using System;
using System.Collections.Generic;
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerServer
{
	public void cancelClaim(ITileServer pTile)  
	{
		if (!canCancelClaim(pTile))
		{
			return;
		}
		
		// The unit IDs are copied into a snapshot first, so the loop does not walk the live list
		// while killUnit runs.
		HashSet<int> unitList = new HashSet<int>();
		foreach (int unitID in getUnitList())
		{
			unitList.Add(unitID);
		}
		foreach (int unitID in unitList)
		{
			IUnitServer pUnit = gameServer().unitServer(unitID);
			// Idle units are removed as well as claim and construct units, but only when their
			// mission data holds this tile's ID.
			if (pUnit.getMissionInfo().meMission == MissionType.NONE || pUnit.getMissionInfo().meMission == MissionType.CLAIM_CONSTRUCT || pUnit.getMissionInfo().meMission == MissionType.CONSTRUCT)
			{
				if (pUnit.getMissionInfo().miData == pTile.getID())
				{
					killUnit(pUnit);
				}
			}
		}
	}

	/// <summary>
	/// Gives a claimed tile back to unowned and refunds the claim. The claim is refunded only after
	/// the ownership change, and both are skipped when canReturnClaim refuses.
	/// </summary>
	public void returnClaim(ITileServer pTile)  
	{
		if (!canReturnClaim(pTile))
		{
			return;
		}

		pTile.setOwner(PlayerType.NONE, true); // DO NOT do this without changeClaims(1)
		changeClaims(1);
	}

	/// <summary>
	/// Unlike cancelClaim, this removes only units on a plain CONSTRUCT mission for the tile. Units
	/// that still have to claim the tile first (CLAIM_CONSTRUCT) are kept.
	/// </summary>
	public void cancelConstruct(ITileServer pTile)  
	{
		if (!canCancelConstruct(pTile))
		{
			return;
		}
		
		HashSet<int> unitList = new HashSet<int>();
		foreach (int unitID in getUnitList())
		{
			unitList.Add(unitID);
		}
		foreach (int unitID in unitList)
		{
			IUnitServer pUnit = gameServer().unitServer(unitID);
			if (pUnit.getMissionInfo().meMission == MissionType.CONSTRUCT && pUnit.getMissionInfo().miData == pTile.getID())
			{
				killUnit(pUnit);
			}
		}
	}
	
	/// <summary>
	/// Returns false when canConstruct fails, when no HQ is found, when this player already has a
	/// claim-construct or construct unit bound for the tile, or when createUnit yields null. So
	/// this path sends at most one such unit per tile.
	/// </summary>
	public bool construct(ITileServer pTile, BuildingType eBuilding)  
	{
		if (!canConstruct(pTile, eBuilding, true, true, true))
		{
			return false;
		}

		IHQServer pHQServer = findClosestHQServer(pTile);
		if (pHQServer != null && pTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM_CONSTRUCT) + pTile.getUnitMissionCount(getPlayer(), MissionType.CONSTRUCT) == 0)
		{
			// The unit is created on the closest HQ's tile and carries the building type it will
			// erect.
			IUnitServer pUnit = createUnit(infos().Globals.CLAIM_UNIT, eBuilding, (ITileServer)pHQServer.tileServer());
			if (pUnit != null)
			{
				// If the tile can still be claimed and none of the player's units is already
				// claiming it, the unit claims and then builds. Otherwise it only builds, relying
				// on the claim being made or underway.
				if (canClaim(pTile, true, true, true) && pTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM) == 0)
				{
					pUnit.setMissionInfo(MissionType.CLAIM_CONSTRUCT, pTile.getID());
				}
				else
				{
					pUnit.setMissionInfo(MissionType.CONSTRUCT, pTile.getID());
				}
				
				// For AI players the rate tallies are rebuilt at once, so the new unit is counted
				// before the AI decides anything else.
				if (!isHuman())
				{
					AI_updateRates();
				}
				
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Patent, research and espionage orders are queued with the duration taken from that item's
	/// info record, and the enum value is stored as the order data.
	/// </summary>
	public void patent(PatentType ePatent)  
	{
		addOrder(OrderType.PATENT, infos().patent(ePatent).miTime, (int)ePatent);
	}

	public void research(TechnologyType eTechnology)  
	{
		addOrder(OrderType.RESEARCH, infos().technology(eTechnology).miTime, (int)eTechnology);
	}

	public void espionage(EspionageType eEspionage)  
	{
		addOrder(OrderType.ESPIONAGE, infos().espionage(eEspionage).miTime, (int)eEspionage);
	}

	public void launch(ResourceType eResource, bool bRepeat)  
	{
		// Launches use a single global duration whatever the resource, and the repeat flag is
		// passed through to the order.
		addOrder(OrderType.LAUNCH, infos().Globals.LAUNCH_TIME, (int)eResource, bRepeat);
	}

	public IHQServer findClosestHQServer(ITileServer tile)
	{
		// Casts the client-side search result; a null result stays null.
		return (IHQServer)findClosestHQClient(tile);
	}

	/// <summary>
	/// Scraps the chosen building and other buildings of its type. Mining buildings are limited to
	/// those with a compatible resource set.
	/// </summary>
	public void scrapAll(IBuildingServer pBuilding)  
	{    
		// The IDs are snapshotted because each scrap can change the player's building list while
		// the loop runs.
		List<int> buildingList = new List<int>();
		foreach (int buildingID in getBuildingList())
		{
			buildingList.Add(buildingID);
		}
		
		BuildingType buildingType = pBuilding.getType();
		
		foreach (int buildingID in buildingList)
		{
			IBuildingServer pOtherBuilding = gameServer().buildingServer(buildingID);
			if (pOtherBuilding != pBuilding && pOtherBuilding.getType() == buildingType)
			{
				bool bValid = true;
				
				// For miners, another building qualifies only if its mined resources form a
				// non-empty subset of those on the chosen building's tile. For example, if the
				// chosen tile has resources A and B, a twin on A alone is scrapped, but a twin on
				// A and C is kept.
				if (Utils.isBuildingMiningAny(buildingType))
				{
					bValid = false;

					// First pass: at least one resource this type mines must be present on both
					// tiles.
					foreach (InfoResource infoR in infos().resources())
					{
						if (infos().building(buildingType).maiResourceMining[infoR.miType] > 0) 
						{
							if ((int)pBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0 && (int)pOtherBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0)
							{
								bValid = true;
								break;
							}
						}
					}
					
					if (bValid)
					{
						// Second pass: it fails if any mined resource is present on the other tile
						// but absent from the chosen one.
						foreach (InfoResource infoR in infos().resources())
						{
							if (infos().building(buildingType).maiResourceMining[infoR.miType] > 0) 
							{
								if ((int)pBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) == 0 && (int)pOtherBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0)
								{
									bValid = false;
									break;
								}
							}
						}
					}
				}
				
				if (bValid)
				{
					pOtherBuilding.scrap();
				}
			}
		}

		// The chosen building is scrapped last, so its tile can be read throughout the comparisons
		// above.
		pBuilding.scrap();
	}

	/// <summary>
	/// Tells every same-type building to send its resources. For miners it needs only one shared
	/// mined resource, with no subset test, and it walks the live building list.
	/// </summary>
	public void sendResourcesBuilding(IBuildingServer pBuilding)  
	{    
		BuildingType buildingType = pBuilding.getType();
		
		foreach (int buildingID in getBuildingList())
		{
			IBuildingServer pOtherBuilding = gameServer().buildingServer(buildingID);
			if (pOtherBuilding != pBuilding && pOtherBuilding.getType() == buildingType)
			{
				bool bValid = true;

				if (Utils.isBuildingMiningAny(buildingType))
				{
					bValid = false;

					foreach (InfoResource infoR in infos().resources())
					{
						if (infos().building(buildingType).maiResourceMining[infoR.miType] > 0) 
						{
							if ((int)pBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0 && (int)pOtherBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0)
							{
								bValid = true;
								break;
							}
						}
					}
				}
				
				if (bValid)
				{
					pOtherBuilding.sendResources(false);
				}
			}
		}
		
		// The chosen building itself is told only when it can be toggled off, while the others are
		// told whatever their toggle state.
		if (pBuilding.canToggleOff())
		{
			pBuilding.sendResources(false);
		}
	}

	/// <summary>
	/// Flips the chosen building and each toggleable same-type twin in the same on/off state, so
	/// the group changes state together.
	/// </summary>
	public void toggleOnOffBuildings(IBuildingServer pBuilding)  
	{    
		BuildingType buildingType = pBuilding.getType();
		
		foreach (int buildingID in getBuildingList())
		{
			IBuildingServer pOtherBuilding = gameServer().buildingServer(buildingID);
			// The isOff comparison reads the chosen building's state before it is toggled below.
			// That is why the chosen building is handled after the loop; toggling it first would
			// flip the other set of twins instead.
			if (pOtherBuilding != pBuilding && pOtherBuilding.getType() == buildingType && pOtherBuilding.canToggleOff() && pOtherBuilding.isOff() == pBuilding.isOff())
			{
				bool bValid = true;

				if (Utils.isBuildingMiningAny(buildingType))
				{
					bValid = false;

					foreach (InfoResource infoR in infos().resources())
					{
						if (infos().building(buildingType).maiResourceMining[infoR.miType] > 0) 
						{
							if ((int)pBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0 && (int)pOtherBuilding.tileServer().getResourceLevel(infoR.meType, isAdjacentMining()) > 0)
							{
								bValid = true;
								break;
							}
						}
					}
				}
				
				if (bValid)
				{
					pOtherBuilding.toggleOff();
				}
			}
		}
		
		if (pBuilding.canToggleOff())
		{
			pBuilding.toggleOff();
		}
	}

	/// <summary>
	/// The first toggleable building that does not generate power decides the target state: the
	/// opposite of its current state. Every other eligible building not already in that state is
	/// switched. For example, if the first one is on, every eligible building that is on is turned
	/// off, and buildings that are off are left alone.
	/// </summary>
	public void toggleOnOffEverything()  
	{
		bool bFound = false;
		bool bOff = false;

		foreach (int buildingID in getBuildingList())
		{
			IBuildingServer pBuilding = gameServer().buildingServer(buildingID);
			if (pBuilding.canToggleOff() && !Utils.buildingGeneratesPower(pBuilding.getType()))
			{
				if (!bFound)
				{
					bOff = !pBuilding.isOff();
					bFound = true;
				}
				
				if (bFound && pBuilding.isOff() != bOff)
				{
					pBuilding.toggleOff();
				}
			}
		}
	}

    /// <summary>
    /// The four per-resource AI tallies must be cleared before the HQs, buildings, constructions
    /// and units add to them again; otherwise values from the previous update would pile up.
    /// </summary>
    public void AI_updateRates()  
    {
        using (new UnityProfileScope("Player::AI_updateRates"))
		{
	        AI_clearResourceRateAverage();
	        AI_clearResourceLifeSupport();
	        AI_clearResourceConstructionCount();
	        AI_clearResourceProductionCount();
	
	        foreach (int hqID in getHQList())
	        {
	            IHQServer pHQ = gameServer().hqServer(hqID);
	            pHQ.AI_update();
	        }
	
	        // Every building and construction in the game is visited, not just this player's, with
	        // this player passed so each can report against it.
	        foreach (KeyValuePair<int, IBuildingClient> pair in gameServer().getBuildingDictionary())
	        {
	            IBuildingServer pBuilding = pair.Value as IBuildingServer;
	            pBuilding.AI_update(getPlayer());
	        }
	
	        foreach (KeyValuePair<int, IConstructionClient> pair in gameServer().getConstructionDictionary())
	        {
	            IConstructionServer pConstruction = pair.Value as IConstructionServer;
	            pConstruction.AI_update(getPlayer());
	        }
	
	        foreach (int unitID in getUnitList())
	        {
	            IUnitServer pUnit = gameServer().unitServer(unitID);
	            pUnit.AI_update();
	        }
		}
    }

    public void AI_doUpdate()  
    {
        // Rates are rebuilt before the alive and human checks, so the tallies are current for
        // every player, including humans.
        AI_updateRates();

        if (!isAlive())
        {
            return;
        }

        if (isHuman())
        {
            return;
        }

        using (new UnityProfileScope("Player::AI_doUpdate"))
		{        
	        if (isHQFounded())
	        {
	            bool construct = false;
	
	            // While the forced-construct counter is positive, the AI builds just one thing
	            // every fourth turn and uses up one count each time. The turn count is offset by
	            // the player index to stagger players: player 1 acts on turns 3, 7, 11 and so on.
	            if (AI_getForceConstruct() > 0)
	            {
	                if ((gameServer().getTurnCount() + (int)getPlayer())%4 == 0)
	                {
	                    construct = AI_doConstruct(1);
	                    AI_changeForceConstruct(-1);
	                }
	            }
	            else
	            {
	                // Without a forced count, up to eight constructions are tried each update.
	                construct = AI_doConstruct(8);
	            }
	
	            // A successful construction ends this update, so the rolls below happen only on
	            // updates that built nothing.
	            if (construct)
	            {
	                return;
	            }
	
	            // Each Next(n) == 0 test below fires with chance 1 in n. Several of the
	            // denominators come from the personality record, so personalities differ in how
	            // often they act.
	            if (gameServer().random().Next(10) == 0) 
	            {
					using (new UnityProfileScope("Player::AI_scrapBuildings"))
					{
	                if (AI_scrapBuildings())
	                {
	                    return;
	                }
					}
	            }  
	
	            if (gameServer().random().Next(5) == 0)
	            {
	                AI_turnOffBuildings();
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).miUpgradeRoll) == 0)
	            {
					using (new UnityProfileScope("Player::AI_doUpgrade"))
					{
	                if (AI_doUpgrade())
	                {
	                    return;
	                }
					}
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).miStockRoll) == 0)
	            {
	                AI_doStock();
	            }
	
	            if (gameServer().random().Next(5) == 0)
	            {
	                AI_doDebt();
	            }
	
	            if (gameServer().random().Next(10) == 0)
	            {
	                AI_doBlackMarketOther();
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).miBlackMarketRoll) == 0)
	            {
	                AI_doBlackMarketSabotage();
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).miSabotageRoll) == 0)
	            {
	                AI_doSabotage();
	            }
	
	            if (gameServer().random().Next(10) == 0)
	            {
	                AI_doRepair();
	            }
	
	            // The order rolls index the personality's per-order table by the order type's
	            // numeric value.
	            if (gameServer().random().Next(infos().personality(getPersonality()).maiOrderRoll[(int)(OrderType.PATENT)]) == 0)
	            {
	                AI_doPatent();
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).maiOrderRoll[(int)(OrderType.RESEARCH)]) == 0)
	            {
	                AI_doResearch();
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).maiOrderRoll[(int)(OrderType.ESPIONAGE)]) == 0)
	            {
	                AI_doEspionage();
	            }
	
	            if (gameServer().random().Next(infos().personality(getPersonality()).maiOrderRoll[(int)(OrderType.LAUNCH)]) == 0)
	            {
	                AI_doLaunch();
	            }
	
	            if (gameServer().random().Next(10) == 0)
	            {
	                AI_doTeam();
	            }
	
	            // Market actions are not random. They run every fourth turn, staggered by player
	            // index like the forced construction above.
	            if (((int)getPlayer() + gameServer().getTurnCount())%4 == 0)
	            {
	                AI_doMarket();
	            }
	        }
	        else
	        {
	            // Without an HQ the AI only scans and tries to found. AI_doFound is called
	            // unforced, so its random and turn-based skips apply.
	            AI_doScan();

	            AI_doFound(false);
	        }
		}
	}

    private void AI_doScan()  
    {
        if (!canScan())
        {
            return;
        }

        IGameServer pGameServer = gameServer();

        // Scanning is rate-limited by the scan delay. For example, a delay of 10 gives Next(6), a
        // 1 in 6 chance of scanning this update.
        if (pGameServer.random().Next(getScanDelay()/2 + 1) != 0)
        {
            return;
        }

        ITileServer pBestTile = null;
        int iBestValue = 0;

        int range = pGameServer.innerScanRange();
        
        // Counting the scannable tiles sets a sampling rate that evaluates about 100 of them. With
        // 450 scannable tiles, tryTrackerMod is 4, so each tile is scored with chance 1 in 5,
        // about 90 tiles.
        int tryTrackerMax = 0;
        foreach (ITileClient pLoopTile in pGameServer.tileClientAll())
        {
            if (canScan(pLoopTile))
            {
                tryTrackerMax++;
            }
        }
        int tryTrackerDiv = 100;
        int tryTrackerMod = tryTrackerMax/tryTrackerDiv;

        foreach (ITileServer pLoopTile in pGameServer.tileServerAll())
        {
            if (canScan(pLoopTile))
            {
                if (pGameServer.random().Next(tryTrackerMod + 1) == 0)
                {
	                int iValue = 0;
	
	                // Scores the square of offsets around the candidate; tileServerRange gives
	                // null for offsets it does not return. Only unclaimed tiles that are not
	                // currently visible count.
	                for (int x = -range; x <= range; x++)
	                {
	                    for (int y = -range; y <= range; y++)
	                    {
	                        ITileServer pScanTile = pGameServer.tileServerRange(pLoopTile, x, y, range);
	                        if (pScanTile != null && !pScanTile.isClaimed())
	                        {
	                            VisibilityType eVisibility = pScanTile.getVisibility(getPlayer());
	                            if (eVisibility != VisibilityType.VISIBLE)
	                            {
	                                if (eVisibility == VisibilityType.REVEALED)
	                                {
	                                    // A revealed but not visible tile is worth 500 per
	                                    // resource it shows. A tile never revealed is worth 100 if
	                                    // usable and 50 if not, so known resources dominate the
	                                    // score.
	                                    iValue += pScanTile.getResourceCount() * 500;
	                                }
	                                else
	                                {
	                                    iValue += pScanTile.usable() ? 100 : 50;
	                                }
	                            }
	                        }
	                    }
	                }
	
	                // Random jitter of 0 to 1998 is added only to candidates that already scored,
	                // so a tile whose area is all visible or claimed is never picked.
	                if (iValue > 0)
	                {
	                    iValue += pGameServer.random().Next(1000) + pGameServer.random().Next(1000);
	
	                    // The comparison is strict and starts from 0, so when no candidate scores,
	                    // no scan is issued.
	                    if (iValue > iBestValue)
	                    {
	                        pBestTile = pLoopTile;
	                        iBestValue = iValue;
	                    }
	                }
                }
            }
        }

        if (pBestTile != null)
        {
            scan(pBestTile);
        }
    }

    /// <summary>
    /// Returns the founded HQ, or null when founding is not allowed, is skipped this call, or no
    /// tile clears the value threshold. A forced call skips every random, turn-based and
    /// minimum-level gate.
    /// </summary>
    public IHQServer AI_doFound(bool bForce)  
    {
        if (!canFound())
        {
            return null;
        }
        
        //Randomize a little - even if we have a decent tile, chance to skip, if there are plenty of HQs around
        int foundCalcSkipDenominator = 5;

        if (!bForce)
        {
            using (new UnityProfileScope("Player::skipFound"))
			{
	            // While there are fewer HQs than players minus one, founding waits for the first
	            // 10 game updates.
	            if (gameServer().getNumHQs() < (int)gameServer().getNumPlayers() - 1)
	            {
	                if (gameServer().getGameUpdateCount() < 10)
	                {
	                    return null;
	                }
	                if (gameServer().isGameOption(GameOptionType.REVEAL_MAP))
	                {
	                    // With the map revealed, a bond rating whose info sets
	                    // mbNoBlackMarketSabotage blocks founding outright. Negative found money
	                    // allows founding with only a 1 in 40 chance (1 in 20 once some HQ
	                    // exists). Otherwise the chance is 1 in 5.
	                    if (infos().bond(calculateBondRatingFound()).mbNoBlackMarketSabotage)
	                    {
	                        return null;
	                    }
	
	                    if (gameServer().getFoundMoney() < 0)
	                    {
	                        if (gameServer().random().Next(gameServer().getNumHQs() == 0 ? 40 : 20) != 0)
	                        {
	                            return null;
	                        }
	                    }
	                    else if (gameServer().random().Next(foundCalcSkipDenominator) != 0)
	                    {
	                        return null;
	                    }
	                }
	                else
	                {
	                    if (gameServer().getTurnCount() > 0)
	                    {
	                        // Without a revealed map, founding after turn 0 happens only on turns
	                        // where turn mod 8 equals the player index, doubled when there are
	                        // four or fewer players. In a 4-player game player 2 can found on
	                        // turns 4, 12, 20 and so on. On turn 0 each call has a 1 in 8 chance.
	                        if (gameServer().getTurnCount() % (8) != (int)getPlayer() * ((int)gameServer().getNumPlayers() <= 4 ? 2 : 1))
	                        {
	                            return null;
	                        }
	                    }
	                    else if (gameServer().random().Next(8) != 0)
	                    {
	                        return null;
	                    }
	                }
	            }
	            else if (gameServer().random().Next(foundCalcSkipDenominator) == 0)
	            {
	                return null;
	            }
	
	            //Save some CPU time, if we know our rules demand a minimum number of HQs
	            if (gameServer().getHQLevels() < infos().rulesSet(gameServer().getRulesSet()).miAIFoundMinLevel)
	            {
	                return null;
	            }
			}
        }

        ITileServer pBestFoundTile = null;
        HQType iBestFoundType = HQType.NONE;
        int iBestFoundValue = 0;
        int iBestFoundLocalValue = 0;
        int iBestFoundBonus = 0;

        using (new UnityProfileScope("Player::findBestHQ"))
		{
	        foreach (InfoHQ infoHQ in infos().HQs())
	        {
	            HQType eHQ = infoHQ.meType;
	            if (canFound(eHQ))
	            {
	                // An HQ type is kept only if some building the player can ever construct mines
	                // its base resource or outputs it with usable inputs.
	                bool bFoundUseful = false;
	
	                for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
	                {
	                    if (canEverConstruct(eBuilding))
	                    {
	                        if (infos().building(eBuilding).maiResourceMining[(int)(infoHQ.meBaseResource)] > 0)
	                        {
	                            bFoundUseful = true;
	                            break;
	                        }
	
	                        if (infos().building(eBuilding).maiResourceOutput[(int)(infoHQ.meBaseResource)] > 0)
	                        {
	                            // A producer with self-input, or one the game reports as having no
	                            // input, makes the HQ useful straight away.
	                            if (infos().building(eBuilding).mbSelfInput || !gameServer().isBuildingHasInput(eBuilding))
	                            {
	                                bFoundUseful = true;
	                                break;
	                            }
	
	                            // For other producers the flag is reset for each input resource
	                            // and set again if any constructible building yields that input.
	                            // The value left after this loop is the verdict for the last input
	                            // in resource order, and later buildings in the outer loop can
	                            // still change it.
	                            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
	                            {
	                                if (infos().building(eBuilding).maiResourceInput[(int)(eResource)] > 0)
	                                {
	                                    bFoundUseful = false;
	                                    for (BuildingType eBuilding2 = 0; eBuilding2 < infos().buildingsNum(); eBuilding2++)
	                                    {
	                                        if (Utils.isBuildingYield(eBuilding2, eResource))
	                                        {
	                                            if (canEverConstruct(eBuilding2))
	                                            {
	                                                bFoundUseful = true;
	                                                break;
	                                            }
	                                        }
	                                    }
	                                }
	                            }
	                        }
	                    }
	                }
	
	                if (bFoundUseful)
	                {
	                    // The type score starts at 1, so it can still register when no term below
	                    // adds anything.
	                    int iValue = 1;
	
	                    for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
	                    {
	                        if (infos().resource(eResource).miAppearanceProb > 0)
	                        {
	                            int iDensity = 0;
	                            int iDensityTotal = 0;
	
	                            // Density is the summed rate of this resource over visible
	                            // unclaimed tiles, with empty tiles counting toward the total. It
	                            // is averaged only when more than 100 such tiles exist, then
	                            // weighted by the HQ's AI presence factor. For example, 200 tiles
	                            // with summed rate 400 and factor 50 add 400*50/200 = 100.
	                            for (int i = 0; i < gameServer().mapClient().numTiles(); i++)
	                            {
	                                ITileServer pLoopTile = gameServer().tileServer(i);
	
	                                if (pLoopTile.getVisibility(getPlayer()) == VisibilityType.VISIBLE && !pLoopTile.isClaimed())
	                                {
	                                    ResourceLevelType eLevel = pLoopTile.getResourceLevel(eResource);
	                                    if (eLevel != ResourceLevelType.NONE)
	                                    {
	                                        iDensity += infos().resourceLevel(eLevel).miRate;
	                                    }
	                                    iDensityTotal += 1;
	                                }
	                            }
	
	                            if (iDensityTotal > 100)
	                            {
	                                iValue += iDensity*infoHQ.maiAIResourcePresence[(int)(eResource)]/iDensityTotal;
	                            }
	                        }
	                    }
	
	                    // Fixed trait weights: claims and claims per upgrade raise the score,
	                    // while base-resource, frozen-effect and black-market-time modifiers lower
	                    // it in proportion.
	                    iValue += infoHQ.miClaims*80;
	                    iValue += infoHQ.miClaimsPerUpgrade*100;
	                    iValue += infoHQ.miBaseResourceModifier*(-4);
	                    iValue += infoHQ.miFrozenEffectModifier*(-2);
	                    iValue += infoHQ.miBlackMarketTimeModifier*(-3);
	
	                    if (infoHQ.mbAdjacentInputBonus)
	                    {
	                        iValue += 100;
	                    }
	
	                    if (infoHQ.mbEarlyEventAnnounce)
	                    {
	                        iValue += 100;
	                    }
	
	                    for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
	                    {
	                        if (infoHQ.mabBuildingValid[(int)(eBuilding)] && infos().building(eBuilding).mbSelfInput)
	                        {
	                            iValue += 20;
	                        }
	                    }

						if (getPersonality() != PersonalityType.NONE)
						{
							// The personality modifier is a percentage offset clamped at zero. For
							// example, -30 keeps 70% of the score, and -150 zeroes it.
							iValue *= Math.Max(0, infos().personality(getPersonality()).maiHQModifier[infoHQ.miType] + 100);
							iValue /= 100;
						}
	                    
	                    // Each existing HQ whose original type matches cuts the score to two
	                    // thirds, so variety is favoured. With two such HQs, 900 becomes 600, then
	                    // 400.
	                    foreach (KeyValuePair<int, IHQClient> pair in gameServer().getHQDictionary())
	                    {
	                        if (pair.Value.getOriginalType() == eHQ)
	                        {
	                            iValue *= 2;
	                            iValue /= 3;
	                        }
	                    }
	
	                    // The HQ tiles are collected once per HQ type, for the distance penalty
	                    // applied to each candidate tile.
	                    List<ITileServer> hqTileList = new List<ITileServer>();
	                    foreach (IHQClient pHQ in gameServer().getHQList())
	                    {
	                        hqTileList.Add(pHQ.tileClient() as ITileServer);
	                    }
	
	                    foreach (ITileServer pLoopTile in gameServer().tileServerAll())
	                    {
	                        if (canFound(pLoopTile, eHQ))
	                        {
	                            int iValueTile = iValue;
	                            // Neighbours outside the HQ footprint add their HQ value plus 6
	                            // when they are unclaimed and usable, as room to build next to the
	                            // HQ.
	                            for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
	                            {
	                                if (!infoHQ.mabFootprint[(int)(eDirection)])
	                                {
	                                    ITileServer pCornerTile = gameServer().tileServerAdjacent(pLoopTile, eDirection);
	                                    if (pCornerTile != null)
	                                    {
	                                        if (!pCornerTile.isClaimed() && pCornerTile.usable())
	                                        {
	                                            iValueTile += pCornerTile.getHQValue(eHQ);
	                                            iValueTile += 6;
	                                        }
	                                    }
	                                }
	                            }
	
	                            // Usable unclaimed tiles within range 3 and more than one step
	                            // away add their HQ value, plus 6 if in the same area. This is
	                            // scaled by 3/(3+distance), so at distance 2 a value of 50 adds
	                            // 56*3/5 = 33.
	                            for (int x = -3; x <= 3; x++)
	                            {
	                                for (int y = -3; y <= 3; y++)
	                                {
	                                    ITileServer pOtherTile = gameServer().tileServerRange(pLoopTile, x, y, 3);
	                                    if (pOtherTile != null && pOtherTile != pLoopTile)
	                                    {
	                                        if (!pOtherTile.isClaimed() && pOtherTile.usable())
	                                        {
	                                            int iDistance = Utils.stepDistanceTile(pLoopTile, pOtherTile);
	                                            if (iDistance > 1)
	                                            {
	                                                int iValueOtherTile = pOtherTile.getHQValue(eHQ);
	                                                if (pOtherTile.getArea() == pLoopTile.getArea())
	                                                {
	                                                    iValueOtherTile += 6;
	                                                }
	                                                iValueOtherTile *= 3;
	                                                iValueOtherTile /= (3 + iDistance);
	                                                iValueTile += iValueOtherTile;
	                                            }
	                                        }
	                                    }
	                                }
	                            }
	
	                            // Each existing HQ within 8 steps shrinks the tile score, and the
	                            // effects compound: to a quarter within 4 steps, a half at 5 to 6,
	                            // and three quarters at 7 to 8.
	                            for (int i = 0; i < hqTileList.Count; i++)
	                            {
	                                int iDistance = Utils.stepDistanceTile(hqTileList[i], pLoopTile);
	                                if (iDistance <= 4)
	                                {
	                                    iValueTile *= 1;
	                                    iValueTile /= 4;
	                                }
	                                else if (iDistance <= 6)
	                                {
	                                    iValueTile *= 2;
	                                    iValueTile /= 4;
	                                }
	                                else if (iDistance <= 8)
	                                {
	                                    iValueTile *= 3;
	                                    iValueTile /= 4;
	                                }
	                            }
	
	                            // Small areas are penalised. Fewer than 10 tiles divide the score
	                            // by 8, fewer than 15 by 4, and fewer than 20 by 2. Area -1 skips
	                            // this step.
	                            if (pLoopTile.getArea() != -1)
	                            {
	                                int iAreaTiles = gameServer().getAreaTiles(pLoopTile.getArea());
	
	                                if (iAreaTiles < 10)
	                                {
	                                    iValueTile /= 8;
	                                }
	                                else if (iAreaTiles < 15)
	                                {
	                                    iValueTile /= 4;
	                                }
	                                else if (iAreaTiles < 20)
	                                {
	                                    iValueTile /= 2;
	                                }
	                            }
	
	                            //Only consider adjacent input bonuses (and apply to entire value)
	                            if (iValueTile >= iBestFoundValue && pLoopTile.getVisibility(getPlayer()) == VisibilityType.VISIBLE)
	                            {
	                                // Only tiles that pass this stricter canFound check, and that
	                                // are visible with at least the best score so far, can become
	                                // the chosen tile.
	                                if (canFound(pLoopTile, eHQ, true))
	                                {
	                                    int iBonus = 0;
	                                    for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
	                                    {
	                                        if (infoHQ.mabFootprint[(int)(eDirection)])
	                                        {
	                                            ITileServer pTileAdjacent = gameServer().tileServerAdjacent(pLoopTile, eDirection);
	                                            if (pTileAdjacent != null)
	                                            {
	                                                for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
	                                                {
	                                                    // Each call passes the candidate tile rather than
	                                                    // the adjacent one. So the bonus is the per-resource
	                                                    // total multiplied by the number of footprint
	                                                    // directions that have an adjacent tile.
	                                                    iBonus += HQClient.resourceBonus(eResource, pLoopTile, getPlayer(), eHQ, gameServer(), infos());
	                                                }
	                                            }
	                                        }
	                                    }
	
	                                    // A tile replaces the current best when its score is
	                                    // higher, or when it ties on score but has a larger bonus.
	                                    if (iValueTile > iBestFoundValue || iBonus > iBestFoundBonus)
	                                    {
	                                        pBestFoundTile = pLoopTile;
	                                        iBestFoundType = eHQ;
	                                        iBestFoundValue = iValueTile;
	                                        iBestFoundBonus = iBonus;
	                                    }
	                                }
	                            }
	
	                            // The highest score over all foundable tiles, visible or not,
	                            // becomes the bar that the chosen tile must meet later.
	                            if (iValueTile > iBestFoundLocalValue)
	                            {
	                                iBestFoundLocalValue = iValueTile;
	                            }
	                        }
	                    }
	                }
	            }
	        }
		}

		using (new UnityProfileScope("Player::tryFound"))
		{
	        if (pBestFoundTile != null && iBestFoundType != HQType.NONE)
	        {
				int iBestFoundLocalValueOriginal = iBestFoundLocalValue;
				
				//If it eats up most/all of the map, be iffy about founding
	            iBestFoundLocalValue *= (int)gameServer().getNumPlayers()*8;
	            // The bar is scaled by players*8/(players*8 + HQ levels). With 4 players and 8 HQ
	            // levels this is 32/40, so 1000 becomes 800.
	            iBestFoundLocalValue /= (int)gameServer().getNumPlayers()*8 + gameServer().getHQLevels();
	            
	            //Early on, this could restrict people, but mid-late it's less of an issue (also possible auto slip under condition)
				if (gameServer().getHQLevels() >= (int)gameServer().getNumPlayers() - 1)
				{
					// Once HQ levels reach players minus one, the bar drops another 5%, so 800
					// becomes 760.
					iBestFoundLocalValue *= 19;
					iBestFoundLocalValue /= 20;
				}
				
				if (getPersonality() != PersonalityType.NONE)
				{
					// The personality's found-value modifier is a plain percentage of the bar. In
					// the example, a chosen tile scoring 850 clears a bar of 760 for modifiers up
					// to 111.
					iBestFoundLocalValue *= infos().personality(getPersonality()).miFoundValueModifier;
					iBestFoundLocalValue /= 100;
				}
	
	            if (iBestFoundValue >= iBestFoundLocalValue)
	            {
	                if (AI_LOGGING)
	                {
	                    UnityEngine.Debug.Log("Found " + iBestFoundValue + " vs " + iBestFoundLocalValue + " (" + iBestFoundLocalValueOriginal + ")");
	                }
	                // The returned HQ comes straight from found, so a failed found also yields
	                // null here.
	                return found(pBestFoundTile, iBestFoundType);
	            }
	        }
		}

        return null;
    }

    /// <summary>
    /// Scraps the first scrappable patent-class building it finds once no patents remain to be had,
    /// then bumps the forced-construct counter so AI_doUpdate rebuilds at its paced rate. It
    /// returns false on both paths, so the caller always continues its rolls.
    /// </summary>
    private bool AI_scrapBuildings()  
    {
        foreach (int buildingID in getBuildingList())
        {
            IBuildingServer pBuilding = gameServer().buildingServer(buildingID);
            if (pBuilding.canScrap())
            {
                if (infos().buildingClass(pBuilding.getClass()).meOrderType == OrderType.PATENT)
                {
                    if (countPatentsAvailable() == 0)
                    {
                        //Desperate times call for desperate measures
                        pBuilding.scrap();
                        AI_changeForceConstruct(1);
                        if (AI_LOGGING)
                        {
                            UnityEngine.Debug.Log("**Scrapped " + TextHelpers.TEXT(infos().building(pBuilding.getType()).meName) + " at " + pBuilding.getX() + 
                                ", " + pBuilding.getY() + " (No Patents Left)");
                        }
                        return false;
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Returns true when the building type should be off, or, with bNew, not worth building. Types
    /// whose class has an order type always get false.
    /// </summary>
    public bool AI_turnOffBuilding(BuildingType eBuilding, ITileServer pTile, bool bNew, bool bIgnoreDebt)
    {
		if (infos().buildingClass(infos().building(eBuilding).meClass).meOrderType != OrderType.NONE)
		{
			return false;
		}

		int iConnections = pTile != null ? pTile.countConnections(eBuilding, getPlayer(), bNew, false) : 0;
		if (bNew)
		{
			if (getClaims() > 1 || getRealConstructionCount(eBuilding) + getRealBuildingCount(eBuilding) > 0) //Can always hold one behind to save the day
			{
				iConnections++;
			}
		}

		// The last two arguments are 50 each unless debt is ignored, in which case both are 0.
		int iRevenue = gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), iConnections, false, bNew, bIgnoreDebt ? 0 : 50, bIgnoreDebt ? 0 : 50);
		
		if (bNew)
		{
			// A planned building is rejected at any loss. An existing one is switched off only
			// below -5, so one losing a little, such as -3, stays on.
			return iRevenue < 0;
		}
		return iRevenue < -5;
    }

    private void AI_turnOffBuildings()  
    {
        foreach (int buildingID in getBuildingList())
        {
            IBuildingServer pBuilding = gameServer().buildingServer(buildingID);
            ITileServer pBuildingTile = pBuilding.tileServer();
            // The building is toggled whenever its state differs from the verdict, so this turns
            // buildings back on as well as off. Only switch-offs are logged.
            if (pBuilding.canToggleOff() && pBuilding.isOff() != AI_turnOffBuilding(pBuilding.getType(), pBuildingTile, false, false))
            {
                pBuilding.toggleOff();
                if (AI_LOGGING)
                {
                    if (pBuilding.isOff())
                    {
                        UnityEngine.Debug.Log("Turn Off " + TextHelpers.TEXT(infos().building(pBuilding.getType()).meName) + " at " + pBuildingTile.getX() + ", " + pBuildingTile.getY() + " [" + getRealName() + "]");
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when a claim is left, or when an owned, empty tile has no unit bound to construct on
    /// it.
    /// </summary>
    private bool AI_tilesAvailable()
    {
		if (getClaims() > 0)
		{
			return true;
		}

        for (int i = 0; i < getNumTiles(); i++)
        {
	        ITileServer pLoopTile = gameServer().tileServer(getTileList()[i]);
	        if (pLoopTile.getRealOwner() == getPlayer())
	        {
		        if (pLoopTile.isEmpty())
		        {
			        if (pLoopTile.getTotalUnitMissionCount(MissionType.CONSTRUCT) == 0)
			        {
                        return true;
                    }
		        }
            }
        }

		return false;
    }

    /// <summary>
    /// Measures how many neighbours of the tile are buildable and, for those, how long the longest
    /// unbroken run around the tile is. Neighbours count only when they have the same height and
    /// eBuilding can be built there. Fewer and shorter runs give a larger result.
    /// </summary>
    public int AI_connectionTileValue(ITileServer pTile, BuildingType eBuilding)
    {
        //Cannot put connection buildings in an impossible to reach place
        int chain = 0;
        int best = 0;
        int leadingChain = 0;
        for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; eDirection++)
        {
            ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
            bool connection = false;
            if (pAdjacentTile != null && pAdjacentTile.getHeight() == pTile.getHeight())
            {
                if (gameServer().playerServer(getPlayer()).canConstructTile(pAdjacentTile, eBuilding, false, false, false))
                {
                    connection = true;
                }
            }
            
            if (connection)
            {
                // chain equals the direction index only while every direction so far has
                // connected, so leadingChain is the run starting at the first direction.
                if (chain == (int)eDirection)
                {
	                leadingChain++; //wrap around
                }
                chain += 1;
            }
            else
            {
                chain = 0;
            }

            best = Math.Max(best, chain);
        }

        // The final run is joined to the leading run across the wrap point. For example,
        // connections at directions 0, 1, 4 and 5 give leadingChain 2, final chain 2 and a joined
        // best of 4. The value is (6-2)*10 + (6-4)*50 = 140. All six connected gives 0, and none
        // gives 360.
        if (chain > 0 && chain < 6) //It is possible to get a chain == 6, in which case there is no room left to create a disconnect to end game
        {
            best = Math.Max(best, chain + leadingChain);
        }
		return (6 - chain)*10 + (6 - best)*50;
    }
    
    /// <summary>
    /// Adds the connection score, 40 per counted building of the same type, a term for low resource
    /// levels and, if requested, distance to the nearest HQ. The terms grow with distance and with
    /// scarcer resources.
    /// </summary>
    private int AI_constructTileValue(ITileServer pTile, BuildingType eBuilding, bool bDistance)
    {
        int iValue = 0;

        iValue += AI_connectionTileValue(pTile, eBuilding);

        iValue += pTile.countOtherBuildings(eBuilding, getPlayer()) * 40; //we've noticed this bug, in which AI wants to put 2 of the exact same building together - which is risky because it could get stuck with only that on board


        //Pick resource with most abundance
        for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
        {
            if (infos().resource(eResource).miAppearanceProb > 0)
            {
                // Each resource that can appear adds 30 per level below the level count. With 5
                // levels and the tile at level 3, this adds 60.
                iValue += ((int)infos().resourceLevelsNum() - (int)pTile.getResourceLevel(eResource)) * 30;
            }
        }

        if (bDistance)
        {
            IHQServer pHQ = findClosestHQServer(pTile);
            if (pHQ != null)
            {
                // Step distance is weighted 1 with teleportation, otherwise 20 for self-input
                // buildings and 10 for the rest.
                iValue += Utils.stepDistance(pTile.getX(), pTile.getY(), pHQ.getX(), pHQ.getY()) * (isTeleportation() ? 1 : (infos().building(eBuilding).mbSelfInput ? 20 : 10));
            }
        }

        return iValue;
    }

    /// <summary>
    /// Caps how many of a building the AI runs: 3 per HQ, plus one per HQ for self-input, plus one
    /// per HQ in team games, plus 2 with an HQ connection. A self-input type in a team game with 2
    /// HQs and a connection gives (3+1+1)*2+2 = 12.
    /// </summary>
    private int AI_resourceProductionMax(BuildingType eBuilding, bool bHQConnection)
    {
        int iMax = 3;
        
        if (infos().building(eBuilding).mbSelfInput)
        {
            iMax++;
        }

        if (gameServer().isTeamGame())
        {
            iMax++;
        }
        
        iMax *= getNumHQs();

        if (bHQConnection)
        {
            iMax += 2;
        }

        return iMax;
    }
}
