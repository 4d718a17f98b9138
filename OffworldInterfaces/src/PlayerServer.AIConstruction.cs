/*
 * Decides what a server-side AI player builds, where, and how it pays for it. The top-level
 * choosers AI_doConstructNeeds and AI_doConstructWants try strategies in a fixed or partly random
 * order and stop at the first one that returns true. Each strategy scores candidate resources,
 * buildings or tiles. It then passes a chosen resource to AI_doConstructResource, or a chosen tile
 * and building to AI_constructFund. Several strategies call AI_doConstructResource twice, first
 * with its last flag set and then with it cleared, and reuse the building types the first call
 * wrote back by ref. AI_fundResources and AI_fundStock raise cash by selling spare tradeable stock
 * or shares when money falls short of a cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;

public partial class PlayerServer : PlayerClient, IPlayerClient, IPlayerServer
{
    /// <summary>
    /// Adds up the resource cost of every patent the player can still patent and every technology
    /// it can research at its next level. It then picks the resource with the largest total that
    /// has no positive average rate and has a valid building site, and orders a building for it. If
    /// there is no patent or research capacity, every total stays zero and nothing beats the
    /// starting best of 0, so it returns false.
    /// </summary>
    private bool AI_doConstructOrderResource(int iMinPriceMultiplier)
    {
        // Order-feeding production is only considered once the player has at least three HQ
        // levels.
        if (getHQLevels() < 3)
        {
            return false;
        }

        // One zero-initialised total per resource, indexed by the resource enum value.
        List<int> aiResources = Enumerable.Repeat(0, (int)infos().resourcesNum()).ToList();

        if (getOrderCapacity(OrderType.PATENT) > 0)
        {
            var patentInfos = infos().patents();
            foreach (InfoPatent infoPatent in patentInfos)
            {
                if (!canPatent(infoPatent.meType))
                {
                    continue;
                }
                // Adds this patent's whole cost table to the totals; two patents that each cost 10
                // of a resource give that resource a total of 20.
                for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
                {
                    aiResources[(int)eResource] += infoPatent.maiResourceCost[(int)eResource];
                }
            }
        }

        if (getOrderCapacity(OrderType.RESEARCH) > 0)
        {
            var technologies = infos().technologies();
            foreach (InfoTechnology infoTech in technologies)
            {
                // Checks the level after the one currently being researched, so the totals reflect
                // the next research step.
                if (!canResearch(infoTech.meType, getTechnologyLevelResearching(infoTech.meType) + 1))
                {
                    continue;
                }
                for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
                {
                    aiResources[(int)eResource] += getResearchResourceCost(infoTech.meType, eResource);
                }
            }
        }

        BuildingType eBestBuilding = BuildingType.NONE;
        BuildingType eBestTerrainBuilding = BuildingType.NONE;
        ResourceType eBestResource = ResourceType.NONE;
        int iBestNeeded = 0;

        for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
        {
            // A resource whose average rate is already positive is not a candidate; only resources
            // that are not gaining are considered.
            if (AI_getResourceRateAverage(eResource) > 0)
            {
                continue;
            }
            int iNeeded = aiResources[(int)eResource];
            // Strict comparison, so ties keep the earlier resource and a resource with zero need
            // never qualifies.
            if (iNeeded <= iBestNeeded)
            {
                continue;
            }

            BuildingType eBuilding = BuildingType.NONE;
            BuildingType eTerrainBuilding = BuildingType.NONE;
            // First call, with the last flag true, finds a site and fills eBuilding and
            // eTerrainBuilding through ref for the validity check that follows.
            ITileServer pTile = AI_doConstructResource(eResource, iMinPriceMultiplier, false, true, ref eBuilding, ref eTerrainBuilding);
            if (pTile == null || !AI_validBuilding(eBuilding, eTerrainBuilding, pTile, iMinPriceMultiplier))
            {
                continue;
            }

            eBestBuilding = eBuilding;
            eBestTerrainBuilding = eTerrainBuilding;
            eBestResource = eResource;
            iBestNeeded = iNeeded;
        }

        // The best building and best resource are always assigned together, so either one being
        // NONE means no candidate survived.
        if (eBestBuilding == BuildingType.NONE || eBestResource == ResourceType.NONE)
        {
            return false;
        }

        // A construction already under way for this resource blocks a second one.
        if (AI_getResourceConstructionCount(eBestResource) > 0)
        {
            return false;
        }

        // The same open-count gate is used before every real construction in this file; building
        // goes ahead only when the count is at least 20.
        if (gameServer().calculateOpenCount(40, eBestBuilding) < 20)
        {
            return false;
        }

        // Second call, with the last flag false, reuses the building types the earlier call wrote
        // back; they are passed by ref and may change again.
        ITileServer pTile1 = AI_doConstructResource(eBestResource, iMinPriceMultiplier, false, false, ref eBestBuilding, ref eBestTerrainBuilding);
        if (pTile1 == null)
        {
            return false;
        }

        if (AI_LOGGING)
        {
			UnityEngine.Debug.Log("-->Construct Order Resource " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + ")");

        }

        // For a building that takes input, a paired build is attempted. A call with the third flag
        // set finds a tile, and only if that tile is adjacent to the first does it build again.
        // The outcome does not change the return value.
        if (gameServer().isBuildingHasInput(eBestBuilding))
        {
            ITileServer pTileInput = AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, true, ref eBestBuilding, ref eBestTerrainBuilding);
            if (pTileInput != null)
            {
                if (Utils.adjacentTiles(pTile1, pTileInput) && AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, false, ref eBestBuilding, ref eBestTerrainBuilding) != null)
                {
                    if (AI_LOGGING)
                    {
						UnityEngine.Debug.Log("--->Construct Order Resource (X2) " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + ")");

                    }
                }
            }
        }

        // True once the first construction call succeeded, whether or not the paired build
        // happened.
        return true;
    }

	/// <summary>
	/// Scores every constructible building against every resource it yields and keeps the best
	/// pair, then orders production of that resource through AI_doConstructResource. iMinRevenue
	/// sets two floors: a building's revenue without a tile must exceed half of it, and the pair's
	/// tile score must reach it. Both floors rise as better candidates are found.
	/// </summary>
	private bool AI_doConstructBestBuilding(int iMinRevenue, int iMinPriceMultiplier)
	{
		using (new UnityProfileScope("Player::AI_doConstructBestBuilding"))
		{
	        BuildingType eBestBuilding = BuildingType.NONE;
	        ResourceType eBestResource = ResourceType.NONE;
	        // Running floor on revenue without a tile. It starts at half the minimum (40 gives 20)
	        // and becomes the winner's revenue, so later buildings must beat it strictly.
	        int iVirtualRevenue = iMinRevenue / 2;
	        // iInputValue is the best tile score so far. iOutputValue is that winner's priority,
	        // used only to break ties.
	        int iInputValue = iMinRevenue;
	        int iOutputValue = 0;

	        var buildings = infos().buildings();
	        foreach (InfoBuilding infoBuilding in buildings)
	        {
	            BuildingType eBuilding = infoBuilding.meType;
	            if (!canEverConstruct(eBuilding))
	            {
	                continue;
	            }

	            // Passing a null tile gives a revenue estimate that does not depend on location,
	            // used as a cheap filter before any tile search.
	            int iRevenue = gameServer().calculateRevenue(eBuilding, null, getPlayer(), 0, true);
	            if (iRevenue <= iVirtualRevenue)
	            {
	                continue;
	            }

	            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
	            {
	                if (!Utils.isBuildingYield(eBuilding, eResource))
	                {
	                    continue;
	                }

	                // The reference value starts at the market price. For buildings without input
	                // it is raised by a quarter per existing producer: price 100 with 2 producers
	                // gives 100*(4+2)/4 = 150. The pair survives only if the current whole price
	                // is above this, so crowded resources need higher prices.
	                int iValue = infos().resource(eResource).miMarketPrice;
	                if (!gameServer().isBuildingHasInput(eBuilding))
	                {
	                    iValue *= 4 + AI_getResourceProductionCount(eResource);
	                    iValue /= 4;
	                }

	                if (!(gameServer().marketServer().getWholePrice(eResource) > iValue))
	                {
	                    continue;
	                }

	                ITileServer pBestResourceTile = null;
	                int iPriority = 0;
	                // Fills the best tile and its priority by ref; false means no usable site for
	                // this pair.
	                if (!AI_bestBuildingResourceConstruct(eBuilding, eResource, iMinPriceMultiplier, false, ref pBestResourceTile, ref iPriority))
	                {
	                    continue;
	                }

	                // Revenue on the chosen tile, counting its connections; zero or negative ends
	                // the pair.
	                int iTileValue = gameServer().calculateRevenue(eBuilding, pBestResourceTile, getPlayer(), pBestResourceTile.countConnections(eBuilding, getPlayer(), true, false));
	                if (iTileValue <= 0)
	                {
	                    continue;
	                }
	                // Non-tradeable resources are halved, and tradeable output from buildings
	                // without input is cut to two thirds: a score of 90 becomes 45 or 60
	                // respectively.
	                if (!infos().resource(eResource).mbTrade)
	                {
	                    iTileValue /= 2;
	                }
	                else if (!gameServer().isBuildingHasInput(eBuilding))
	                {
	                    iTileValue *= 2;
	                    iTileValue /= 3;
	                }

	                // Every player, this one included, whose average rate of the resource is
	                // negative raises the score by (n+1)/n, compounding. With 4 players and two of
	                // them negative, 60 becomes 75 and then 93.
	                for (PlayerType ePlayer = 0; ePlayer < gameServer().getNumPlayers(); ++ePlayer)
	                {
	                    if (gameServer().playerServer(ePlayer).AI_getResourceRateAverage(eResource) < 0)
	                    {
	                        iTileValue *= (int)gameServer().getNumPlayers() + 1;
	                        iTileValue /= (int)gameServer().getNumPlayers();
	                    }
	                }

	                // A pair must reach the best score so far. An equal score replaces the best
	                // only with a strictly higher priority.
	                if (iTileValue < iInputValue)
	                {
	                    continue;
	                }
	                if (iTileValue <= iInputValue && iPriority <= iOutputValue)
	                {
	                    continue;
	                }

	                // The winner raises all three thresholds, so later candidates are compared
	                // against it.
	                eBestBuilding = eBuilding;
	                eBestResource = eResource;
	                iVirtualRevenue = iRevenue;
	                iInputValue = iTileValue;
	                iOutputValue = iPriority;
	            }
	        }

	        if (eBestBuilding == BuildingType.NONE || eBestResource == ResourceType.NONE)
	        {
	            return false;
	        }

	        if (AI_getResourceConstructionCount(eBestResource) > 0)
	        {
	            return false;
	        }

	        if (gameServer().calculateOpenCount(40, eBestBuilding) < 20)
	        {
	            return false;
	        }

	        BuildingType eTerrainBuilding = BuildingType.NONE;
	        // eTerrainBuilding starts as NONE here; the call may also replace eBestBuilding
	        // through ref, which the log lines then report.
	        ITileServer pBestTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, false, ref eBestBuilding, ref eTerrainBuilding);
	        if (pBestTile != null)
	        {
	            if (AI_LOGGING)
	            {
					UnityEngine.Debug.Log("-->Construct Best Building " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " (" + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " $" + gameServer().marketServer().getWholePrice(eBestResource) + ")");
	            }

	            // Same paired build for input-taking buildings as in AI_doConstructOrderResource,
	            // requiring adjacency to the first tile.
	            if (gameServer().isBuildingHasInput(eBestBuilding))
	            {
	                ITileServer pBestTileInput = AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, true, ref eBestBuilding, ref eTerrainBuilding);
	                if (pBestTileInput != null)
	                {
	                    if (Utils.adjacentTiles(pBestTile, pBestTileInput) && AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, false, ref eBestBuilding, ref eTerrainBuilding) != null)
	                    {
	                        if (AI_LOGGING)
	                        {
	                            UnityEngine.Debug.Log("--->Construct Best Building (X2) " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " (" + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " $" + gameServer().marketServer().getWholePrice(eBestResource) + ")");
	                        }
	                    }
	                }
	            }

	            // Returns true whether or not the paired second build happened.
	            return true;
	        }

	        // No site was found for the winning pair; this is logged as skipped and the method
	        // returns false.
	        if (AI_LOGGING)
	        {
				UnityEngine.Debug.Log("-->(" + getRealName() + " SKIPPED) Construct Best Building " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " (" + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " $" + gameServer().marketServer().getWholePrice(eBestResource) + ")");
	        }

	        return false;
		}
    }

    /// <summary>
    /// Picks the yield-producing building with the highest adjusted value on one given tile. With
    /// bTest it only asks whether the building could be funded and returns it if so. Otherwise it
    /// passes the open-count gate, then funds and orders it. Returns NONE when nothing qualifies or
    /// funding fails. iMinNet is the floor on net value, and bIgnoreMax lifts the per-resource
    /// production caps.
    /// </summary>
    public BuildingType AI_doConstructBestBuildingTile(int iMinNet, int iMinPriceMultiplier, ITileServer pTile, bool bIgnoreMax, bool bTest)
    {
        BuildingType eBestBuilding = BuildingType.NONE;
        int iBestValue = 0;
        // Computed once per call; it sets the production cap and also waives the HQ distance
        // penalty.
        bool bPotentialHQConnection = pTile.potentialHQConnection(getPlayer());
        var buildings = infos().buildings();

        for (int bc = 0; bc < buildings.Count; ++bc)
        {
            InfoBuilding infoBuilding = buildings[bc];
            BuildingType eBuilding = infoBuilding.meType;

            if (!canEverConstruct(eBuilding))
            {
                continue;
            }

            if (!Utils.isBuildingYieldAny(eBuilding))
            {
                continue;
            }

            if (!canConstructPlayer(eBuilding, false))
            {
                continue;
            }

            if (!canConstructBuilding(pTile, eBuilding))
            {
                continue;
            }

            bool bOK = true;

            // Unless bIgnoreMax is set, a building is dropped when any resource it yields already
            // has a production count at or above that building's cap.
            if (!bIgnoreMax)
            {
                for (ResourceType i = 0; i < infos().resourcesNum(); ++i)
                {
                    if (Utils.isBuildingYield(eBuilding, i))
                    {
                        if (AI_getResourceProductionCount(i) >= AI_resourceProductionMax(eBuilding, bPotentialHQConnection))
                        {
                            bOK = false;
                            break;
                        }
                    }
                }
            }

            if (!bOK)
            {
                continue;
            }

            // The wants count feeds the revenue call below and scales the distance penalty.
            int iWantsCount = gameServer().buildingWantsCount(eBuilding, pTile, this);

            // The wants count scales one revenue argument as 100*(wants+1), so 2 wants pass 300.
            int iValue = gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), pTile.countConnections(eBuilding, getPlayer(), true, false), true, true, 100, 100 * (iWantsCount + 1), false);

            if (iValue <= 0)
            {
                continue;
            }

            // For a building with wants on a tile without teleportation or a potential HQ
            // connection, wants times the step distance to the nearest HQ is subtracted: 2 wants
            // at distance 7 cost 14.
            if (iWantsCount > 0 && !isTeleportation() && !bPotentialHQConnection)
            {
                IHQServer pClosestHQ = findClosestHQServer(pTile);
                if (pClosestHQ != null)
                {
                    iValue -= iWantsCount * Utils.stepDistance(pTile.getX(), pTile.getY(), pClosestHQ.getX(), pClosestHQ.getY());
                }
            }

            // iMinNet is checked against the net value before the connection bonus is applied.
            if (iValue < iMinNet)
            {
                continue;
            }

            // The connection bonus is used only for ranking: value*(3+c)/3, so 30 with 3
            // connections ranks as 60. This connection count uses a different last flag from the
            // one passed to the revenue call.
            int iAdjustedValue = iValue;
            int iConnections = pTile.countConnections(eBuilding, getPlayer(), true, true);
            if (iConnections > 0)
            {
                iAdjustedValue *= 3 + iConnections;
                iAdjustedValue /= 3;
            }

            // Strictly greater, so the earlier building in list order wins ties; the best starts
            // at 0, so only positive scores can win.
            if (iAdjustedValue <= iBestValue)
            {
                continue;
            }

            eBestBuilding = eBuilding;
            iBestValue = iAdjustedValue;
        }

        if (eBestBuilding != BuildingType.NONE)
        {
            if (bTest)
            {
                // Test mode skips the open-count gate and only asks AI_constructFund with its test
                // flag set.
                if (AI_constructFund(pTile, eBestBuilding, iMinPriceMultiplier, true))
                {
                    return eBestBuilding;
                }
            }
            else
            {
                if (gameServer().calculateOpenCount(40, eBestBuilding) < 20)
                {
                    return BuildingType.NONE;
                }

                // Real funding and ordering; the chosen building is returned only when this
                // succeeds.
                if (AI_constructFund(pTile, eBestBuilding, iMinPriceMultiplier, false))
                {
                    if (AI_LOGGING)
                    {
                        UnityEngine.Debug.Log("Construct Best Building Tile " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " (" + pTile.getX() + " , " + pTile.getY() + ") [" + getRealName() + "]");

                    }
                    return eBestBuilding;
                }
            }
        }

        return BuildingType.NONE;
    }

    /// <summary>
    /// Walks the player's tile list and, on each empty tile it really owns with no pending
    /// construct mission, tries to build the best yielding building there. It uses a minimum net of
    /// 10 and a price multiplier of 20, with production caps applied, and returns at the first
    /// success.
    /// </summary>
    private bool AI_doConstructEmpty()
    {
		using (new UnityProfileScope("Player::AI_doConstructEmpty"))
		{
	        for (int i = 0; i < getNumTiles(); ++i)
	        {
	            ITileServer pTile = gameServer().tileServer(getTileList()[i]);

	            if (pTile.getRealOwner() != getPlayer())
	            {
	                continue;
	            }

	            if (!pTile.isEmpty())
	            {
	                continue;
	            }

	            // A tile that already has a construct mission is passed over so the same tile is
	            // not ordered twice.
	            if (pTile.getTotalUnitMissionCount(MissionType.CONSTRUCT) > 0)
	            {
	                continue;
	            }

	            // A failure on one tile moves on to the next; only a success ends the scan.
	            if (AI_doConstructBestBuildingTile(10, 20, pTile, false, false) != BuildingType.NONE)
	            {
	                if (AI_LOGGING)
	                {
						UnityEngine.Debug.Log("-->Construct Empty Tile: " + pTile.getX() + ", " + pTile.getY() + ")");
	                }

	                return true;
	            }
	        }
	        return false;
		}
    }

    /// <summary>
    /// Finds a running building that wants an input it lacks and orders production of that input. A
    /// resource is skipped when it is already under construction, already has a positive average
    /// rate, is covered by the stockpile, or is being resupplied.
    /// </summary>
    private bool AI_doConstructMissing()
    {
		using (new UnityProfileScope("Player::AI_doConstructMissing"))
		{
	        foreach (int iBuilding in getBuildingList())
	        {
	            IBuildingServer pBuilding = gameServer().buildingServer(iBuilding);

	            if (pBuilding.isStopped())
	            {
	                continue;
	            }

	            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
	            {
	                if (!pBuilding.wantsInput(eResource))
	                {
	                    continue;
	                }
	                if (AI_getResourceConstructionCount(eResource) != 0)
	                {
	                    continue;
	                }
	                if (AI_getResourceRateAverage(eResource) > 0)
	                {
	                    continue;
	                }

	                // Construction is needed only when the required input amount is greater than
	                // what the building already holds.
	                if (gameServer().resourceInput(pBuilding.getType(), eResource, pBuilding.tileServer(), getPlayer(), true) <= pBuilding.getResourceStockpile(eResource))
	                {
	                    continue;
	                }

	                if (Utils.isBuildingBeingResupplied(pBuilding, eResource, gameServer()))
	                {
	                    continue;
	                }

	                BuildingType eBuilding = BuildingType.NONE;
	                BuildingType eTerrainBuilding = BuildingType.NONE;
	                // Probes with the last flag true, then builds with it false, both with
	                // multiplier 50. Either failure breaks out of this building's resource loop,
	                // so its other inputs are not tried and the scan moves to the next building.
	                ITileServer pTile = AI_doConstructResource(eResource, 50, false, true, ref eBuilding, ref eTerrainBuilding);
	                if (pTile == null)
	                {
	                    break;
	                }
	                if (AI_doConstructResource(eResource, 50, false, false, ref eBuilding, ref eTerrainBuilding) == null)
	                {
	                    break;
	                }
	                if (AI_LOGGING)
	                {
						UnityEngine.Debug.Log("-->Construct Missing Resource " + TextHelpers.TEXT(infos().resource(eResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBuilding).meName) + ": " + pBuilding.getX() + ", " + pBuilding.getY() + ")");
	                }
	                // Returns after the first successful order.
	                return true;
	            }
	        }
	        return false;
		}
    }

    /// <summary>
    /// Works in two passes. The first pass vetoes construction when any entertainment building is
    /// under construction, when its counts disagree, or when one is already owned and no other
    /// player has strictly higher entertainment. The second pass picks the entertainment building
    /// whose best special site gives the highest revenue above the personality minimum, and funds
    /// it.
    /// </summary>
    private bool AI_doConstructEntertainment(int iMinPriceMultiplier)
    {
        // Special buildings are capped at the highest HQ value minus one; with a highest value of
        // 3, construction stops once two exist.
        if (getRealSpecialBuildingCount() >= (int)getHQHighest() - 1)
        {
            return false;
        }

        for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); ++eBuilding)
        {
            if (infos().building(eBuilding).miEntertainment > 0)
            {
                if (getRealConstructionCount(eBuilding) > 0)
                {
                    return false;
                }

                if (getBuildingCount(eBuilding) != getRealBuildingCount(eBuilding))
                {
                    return false;
                }

                // When one is already owned, another is allowed only if some other player has
                // strictly more entertainment; ties block it.
                if (getBuildingCount(eBuilding) > 0)
                {
                    bool bTeamBetter = false;
                    for (PlayerType ePlayer = 0; ePlayer < gameServer().getNumPlayers(); ++ePlayer)
                    {
                        if (ePlayer == getPlayer())
                        {
                            continue;
                        }
                        if (gameServer().playerServer(ePlayer).getEntertainment() > getEntertainment())
                        {
                            bTeamBetter = true;
                            break;
                        }
                    }

                    if (!bTeamBetter)
                    {
                        return false;
                    }
                }
            }
        }

        ITileServer pBestTile = null;
        BuildingType eBestBuilding = BuildingType.NONE;
        // The personality minimum is the starting best, so a site's revenue must be strictly above
        // it.
        int iBestValue = infos().personality(getPersonality()).miMinEntertainmentValue;

        for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); ++eBuilding)
        {
            if (infos().building(eBuilding).miEntertainment <= 0)
            {
                continue;
            }
            ITileServer pTile = AI_bestSpecialConstruct(eBuilding, iMinPriceMultiplier);
            if (pTile == null)
            {
                continue;
            }

            int iValue = gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), pTile.countConnections(eBuilding, getPlayer(), true, false));

            if (iValue > iBestValue)
            {
                pBestTile = pTile;
                eBestBuilding = eBuilding;
                iBestValue = iValue;
            }
        }

        if (pBestTile != null && eBestBuilding != BuildingType.NONE)
        {
            // A funding failure is logged and returns false; no other candidate is tried.
            if (AI_constructFund(pBestTile, eBestBuilding, iMinPriceMultiplier, false))
            {
                if (AI_LOGGING)
                {
					UnityEngine.Debug.Log("Construct Entertainment " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
                }

                return true;
            }
            if (AI_LOGGING)
            {
				UnityEngine.Debug.Log("Construct Entertainment: Couldn't Build " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one more building serving an order type while the real count of such buildings is below
    /// iCount. Before that it passes several gates: at least 6 buildings, a third of all patents
    /// still available for PATENT, 4 HQ levels for ESPIONAGE, and the special-building cap for
    /// everything except LAUNCH.
    /// </summary>
    private bool AI_doConstructOrder(OrderType eOrder, int iCount, int iMinPriceMultiplier)
    {
        if (getNumBuildings() < 6)
        {
            return false;
        }

        if (eOrder == OrderType.PATENT)
        {
            // Integer division, so with 12 patents at least 4 must still be available.
            if (countPatentsAvailable() < (int)infos().patentsNum() / 3)
            {
                return false;
            }
        }

        if (eOrder == OrderType.ESPIONAGE)
        {
            if (getHQLevels() < 4)
            {
                return false;
            }
        }

        if (eOrder != OrderType.LAUNCH)
        {
            if (getRealSpecialBuildingCount() >= (int)getHQHighest() - 1)
            {
                return false;
            }
        }

        if (getRealBuildingOrderCount(eOrder) < iCount)
        {
            ITileServer pBestTile = null;
            BuildingType eBestBuilding = BuildingType.NONE;

            // No scoring between candidates: the last building of this order type in enum order
            // that has a site is the one used.
            for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); ++eBuilding)
            {
                if (infos().buildingClass(infos().building(eBuilding).meClass).meOrderType != eOrder)
                {
                    continue;
                }
                ITileServer pTile = AI_bestSpecialConstruct(eBuilding, iMinPriceMultiplier);
                if (pTile != null)
                {
                    pBestTile = pTile;
                    eBestBuilding = eBuilding;
                }
            }

            if (pBestTile != null && eBestBuilding != BuildingType.NONE)
            {
                // A funding failure is logged and returns false.
                if (AI_constructFund(pBestTile, eBestBuilding, iMinPriceMultiplier, false))
                {
                    if (AI_LOGGING)
                    {
						UnityEngine.Debug.Log("Construct Order " + TextHelpers.TEXT(infos().order(eOrder).meName) + " - " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
                    }

                    return true;
                }
                if (AI_LOGGING)
                {
					UnityEngine.Debug.Log("Construct Order " + TextHelpers.TEXT(infos().order(eOrder).meName) + ": Couldn't Build " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Runs the essential strategies in a fixed order and stops at the first success. The arguments
	/// are smaller than the ones AI_doConstructWants passes to the same strategies.
	/// </summary>
	private bool AI_doConstructNeeds()
	{
		using (new UnityProfileScope("Player::AI_doConstructNeeds"))
		{
	        // Power first
	        if (AI_doConstructPowerResource(25))
	        {
	            return true;
	        }

	        // Required resources
	        if (AI_doConstructRequired(50))
	        {
	            return true;
	        }

	        // Need to produce resources at max level!
	        if (AI_doConstructUpgradeResource(50))
	        {
	            return true;
	        }

	        // Any new resources to produce?
	        if (AI_doConstructBestBuilding(40, 50))
	        {
	            return true;
	        }

	        return false;
		}
    }

	/// <summary>
	/// Runs optional strategies, some of them gated by random rolls, and stops at the first
	/// success.
	/// </summary>
	private bool AI_doConstructWants()
	{
		using (new UnityProfileScope("Player::AI_doConstructWants"))
		{
	        // Small chance to construct the best building at a lower revenue threshold
	        if (gameServer().random().Next(infos().personality(getPersonality()).miBestConstructRoll) == 0)
	        {
	            if (AI_doConstructBestBuilding(30, 100))
	            {
	                return true;
	            }
	        }

	        // Build useful entertainment and launch buildings
	        if (AI_doConstructSpecial())
	        {
	            return true;
	        }

	        // Improve resource production
	        if (AI_doConstructUpgradeResource(100))
	        {
	            return true;
	        }

	        // Build useful order resource buildings
	        if (AI_doConstructOrderResource(100))
	        {
	            return true;
	        }

	        // Do needed power and required resources in random order
	        if (gameServer().random().Next(2) == 0)
	        {
	            if (AI_doConstructPowerResource(50))
	            {
	                return true;
	            }
	        }
	        else
	        {
	            if (AI_doConstructRequired(100))
	            {
	                return true;
	            }
	        }

	        // With more than one claim, build lower revenue buildings
	        if (getClaims() > 1)
	        {
	            if (AI_doConstructBestBuilding(20, 200))
	            {
	                return true;
	            }
	        }

	        return false;
		}
    }

	// constructs higher production resource facilities by removing lower production resource facilities

    private bool AI_doConstructReplace()
    {
		// Runs up to three rounds. Each round scores the current worth of every owned, scrappable,
		// non-order building that has some alternative, and rebuilds the lowest-scored tile whose
		// best alternative reaches that score. Later rounds accept only the same building type as
		// the first replacement, on tiles adjacent to the previous round's tile. They also ignore
		// production caps in the first alternative check.
		using (new UnityProfileScope("Player::AI_doConstructReplace"))
		{
	        // if last day or two, we don't want to do any work
	        if (gameServer().isLastDay())
	        {
	            return false;
	        }

	        if (getHQLevels() < 3)
	        {
	            return false;
	        }

	        BuildingType eBuilding = BuildingType.NONE;
	        ITileServer pTile0 = null;
	        int iRepeat = 0;

	        while (iRepeat < 3)
	        {
	            bool bFound = false;
	            ITileServer pBestTile = null;
	            // The lowest current value wins, so the search starts from the largest int.
	            int iBestValue = int.MaxValue;
	            var tiles = gameServer().tileServerAll();
	            foreach (ITileServer pTile in tiles)
	            {
	                if (pTile.getOwner() != getPlayer())
	                {
	                    continue;
	                }

	                IBuildingServer pBuilding = pTile.buildingServer();
	                if (pBuilding == null || !pBuilding.canScrap())
	                {
	                    continue;
	                }
	                if (infos().buildingClass(pBuilding.getClass()).meOrderType != OrderType.NONE)
	                {
	                    continue;
	                }
	                // From the second round on, only buildings of the type replaced before are
	                // considered.
	                if (eBuilding != BuildingType.NONE && eBuilding != pBuilding.getType())
	                {
	                    continue;
	                }

	                if (pTile0 != null)
	                {
	                    if (!Utils.adjacentTiles(pTile0, pTile))
	                    {
	                        continue;
	                    }
	                }

	                // Quick test-mode filter that any alternative exists with a net value of at
	                // least 0; caps are ignored after the first round.
	                BuildingType eBuildingBest = AI_doConstructBestBuildingTile(0, 100, pTile, iRepeat > 0, true);
	                if (eBuildingBest == BuildingType.NONE)
	                {
	                    continue;
	                }

	                int iValue = 0;

	                int iRevenue = gameServer().calculateRevenue(pBuilding.getType(), pTile, getPlayer(), pTile.countConnections(pBuilding.getType(), getPlayer(), true, false), true, true, 100, 100, false);
	                // The current worth is revenue, doubled above 5, plus 20 when connected to the
	                // HQ or 80 otherwise. To that it adds the market price of each yielded
	                // resource that is still wanted. For example, revenue 8 on a connected tile
	                // with one wanted resource priced 30 gives 16+20+30 = 66.
	                iValue += iRevenue * (iRevenue > 5 ? 2 : 1);

	                iValue += pTile.isConnectedToHQ() ? 20 : 80;

	                for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
	                {
	                    if (!Utils.isBuildingYield(pBuilding.getType(), eResource))
	                    {
	                        continue;
	                    }

	                    bool bWant = gameServer().buildingWantsInput(eBuildingBest, eResource, pTile, this);

	                    if (!bWant)
	                    {
	                        // While the HQ is below its top level, the HQ base resource and its
	                        // inputs count as wanted even if the alternative does not want them.
	                        if (getHQHighest() < infos().HQLevelsNum() - 1)
	                        {
	                            if (eResource == infos().HQ(getHQ()).meBaseResource || gameServer().isResourceInputPlayer(infos().HQ(getHQ()).meBaseResource, eResource, getPlayer()))
	                            {
	                                bWant = true;
	                            }
	                        }
	                    }

	                    if (!bWant)
	                    {
	                        continue;
	                    }

	                    iValue += infos().resource(eResource).miMarketPrice;
	                }

	                if (iValue >= iBestValue)
	                {
	                    continue;
	                }

	                // The alternative must reach at least this tile's current worth as net value,
	                // with caps applied.
	                if (AI_doConstructBestBuildingTile(iValue, 100, pTile, false, true) == BuildingType.NONE)
	                {
	                    continue;
	                }

	                pBestTile = pTile;
	                iBestValue = iValue;
	            }

	            if (pBestTile != null)
	            {
	                // The type and tile are recorded before rebuilding, and they constrain the
	                // next round.
	                eBuilding = pBestTile.getBuildingType();
	                pTile0 = pBestTile;
	                // Counted before the real build, so a round whose build fails still ends the
	                // loop with a true return.
	                iRepeat++;

	                if (AI_doConstructBestBuildingTile(iBestValue, 100, pBestTile, false, false) != BuildingType.NONE)
	                {
	                    if (AI_LOGGING)
	                    {
	                        UnityEngine.Debug.Log("---->(REPLACED)");
	                    }
	                    bFound = true;
	                }
	            }
	            if (!bFound)
	            {
	                break;
	            }
	        }

	        return iRepeat > 0;
		}
    }

	private bool AI_doConstructSpecial()
	{
		using (new UnityProfileScope("Player::AI_doConstructSpecial"))
		{
	        // if last day or two, we don't want to do any work
	        if (gameServer().isLastDay())
	        {
	            return false;
	        }

	        // The launch target is one building per seven owned: 20 buildings allow 2.
	        if (AI_doConstructOrder(OrderType.LAUNCH, getNumBuildings() / 7, 25))
	        {
	            return true;
	        }
	        
	        if (getHQLevels() > 3)
	        {
	            if (AI_doConstructOrder(OrderType.RESEARCH, 1, 50))
	            {
	                return true;
	            }
	        }

	        if (gameServer().random().Next(infos().personality(getPersonality()).miEntertainmentConstructRoll) == 0)
	        {
	            if (AI_doConstructEntertainment(50))
	            {
	                return true;
	            }
	        }

	        // Further order buildings are considered only above two HQ levels and before any
	        // special building exists.
	        if (getHQLevels() > 2 && getRealSpecialBuildingCount() == 0)
	        {
	            OrderType eBestOrder = OrderType.NONE;
	            int iBestRoll = 0;

	            for (OrderType eOrder = OrderType.PATENT; eOrder < OrderType.NUM_TYPES; ++eOrder)
	            {
	                // A roll of 0 to 999 is divided by the order's weight plus one, and the
	                // highest result wins, so smaller weights are favoured. Weight 1 gives up to
	                // 499, weight 9 gives up to 99. Ties keep the earlier order, and if every
	                // result is 0 none is chosen.
	                int iRoll = gameServer().random().Next(1000);
	                iRoll /= infos().personality(getPersonality()).maiOrderConstructRoll[(int)eOrder] + 1;

	                if (iRoll <= iBestRoll)
	                {
	                    continue;
	                }

	                eBestOrder = eOrder;
	                iBestRoll = iRoll;
	            }

	            if (eBestOrder != OrderType.NONE)
	            {
	                if (AI_doConstructOrder(eBestOrder, 1, 25))
	                {
	                    return true;
	                }
	            }

	            // Then each order type independently gets a one-in-weight chance at multiplier
	            // 100.
	            for (OrderType eOrder = OrderType.PATENT; eOrder < OrderType.NUM_TYPES; ++eOrder)
	            {
	                if (gameServer().random().Next(infos().personality(getPersonality()).maiOrderConstructRoll[(int)eOrder]) == 0)
	                {
	                    if (AI_doConstructOrder(eOrder, 1, 100))
	                    {
	                        return true;
	                    }
	                }
	            }
	        }
        
	        return false;
		}
    }

    /// <summary>
    /// Checks whether money covers iCost plus the cost of any resources still needed. If not, it
    /// sells tradeable stock beyond what is needed. With bTest it only reports whether the
    /// estimated sale revenue would be enough.
    /// </summary>
    public bool AI_fundResources(int iCost, int iMinPriceMultiplier, bool bTest, List<int> aiResources, List<int> aiExtraResources = null)
    {
        if (aiResources != null)
        {
            for (ResourceType i = 0; i < infos().resourcesNum(); ++i)
            {
                // The needs from both lists are combined per resource before their cost is added.
                iCost += getNeededResourceCost(i, aiResources[(int)i] + ((aiExtraResources != null) ? aiExtraResources[(int)i] : 0));
            }
        }

        if (getMoney() >= iCost)
        {
            return true;
        }

        IHQServer pClosestHQ = null;

        // With no claims, the first HQ in the list below the top level is chosen, and its upgrade
        // cost is reserved below; the loop stops there.
        if (getClaims() == 0)
        {
            HQLevelType eHighestLevel = infos().HQLevelsNum() - 1;

            for (int i = 0; i < getNumHQs(); ++i)
            {
                IHQServer pTest = gameServer().hqServer(getHQList()[i]);

                if (pTest.getLevel() >= eHighestLevel)
                {
                    continue;
                }

                pClosestHQ = pTest;
                eHighestLevel = pTest.getLevel();
                break;
            }
        }

        int iRevenue = 0;

        for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
        {
            if (!infos().resource(eResource).mbTrade)
            {
                continue;
            }
            int iNeeded = 0;
            iNeeded += (aiResources != null) ? aiResources[(int)eResource] : 0;
            iNeeded += (aiExtraResources != null) ? aiExtraResources[(int)eResource] : 0;
            if (pClosestHQ != null)
            {
                // Keeps the larger of the stated need and this HQ's upgrade cost.
                iNeeded = Math.Max(iNeeded, pClosestHQ.getUpgradeResourceCost(eResource, pClosestHQ.getLevel()));
            }

            int iSell = getWholeResourceStockpile(eResource, false) - iNeeded;
            // Surplus is valued at a price floor of market price times multiplier / 100; price 80
            // at multiplier 50 gives a floor of 40.
            iRevenue += gameServer().marketServer().calculateSellRevenue(eResource, Math.Max(0, iSell), infos().resource(eResource).miMarketPrice * iMinPriceMultiplier / 100);
        }

        // Even selling all surplus at the floor would not cover the cost.
        if (getMoney() + iRevenue < iCost)
        {
            return false;
        }

        if (bTest)
        {
            return true;
        }

        // Sells in passes of at most 10 units per resource, skipping resources whose current whole
        // price is below the floor. It repeats until money covers the cost, or until a full pass
        // earns nothing, which returns false.
        while (true)
        {
            if (getMoney() >= iCost)
            {
                return true;
            }
            int iOldMoney = getMoney();
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
            {
                if (!infos().resource(eResource).mbTrade)
                {
                    continue;
                }
                if (gameServer().marketServer().getWholePrice(eResource) < infos().resource(eResource).miMarketPrice * iMinPriceMultiplier / 100)
                {
                    continue;
                }
                int iNeeded = 0;
                iNeeded += (aiResources != null) ? aiResources[(int)eResource] : 0;
                iNeeded += (aiExtraResources != null) ? aiExtraResources[(int)eResource] : 0;
                if (pClosestHQ != null)
                {
                    iNeeded = Math.Max(iNeeded, pClosestHQ.getUpgradeResourceCost(eResource, pClosestHQ.getLevel()));
                }
                int iSell = getWholeResourceStockpile(eResource, false) - iNeeded;
                // The quantity is passed negated, and it is clamped to 0 to 10 units of surplus.
                trade(eResource, -Math.Min(10, Math.Max(0, iSell)), false);
            }
            if (iOldMoney == getMoney())
            {
                if (AI_LOGGING)
                {
					UnityEngine.Debug.Log("AI_Fund FAIL!!!! Cost: " + iCost + ", Old Money: " + iOldMoney + ", New Money: " + getMoney());
                }
                break;
            }
        }

        return false;
    }


    /// <summary>
    /// Raises money by selling shares, at most one sale per call, and returns true only when that
    /// sale alone would cover iCost.
    /// </summary>
    private bool AI_fundStock(int iCost)
    {
        if (getMoney() >= iCost)
        {
            return true;
        }

        // When this rules-set flag is on, it returns false without selling anything.
        if (infos().rulesSet(gameServer().getRulesSet()).mbAIStockCheat)
        {
            return false;
        }

        // Under majority buyout, no shares are sold unless the player owns more than half: with 10
        // initial shares, (10+1)/2 = 5, so owning 5 or fewer stops here.
        if (gameServer().isGameOption(GameOptionType.MAJORITY_BUYOUT) && getSharesOwned(getPlayer()) <= (infos().Globals.INITIAL_TOTAL_SHARES + 1) / 2)
        {
            return false;
        }

        // Other players' shares go first, and the first sellable holding that covers the cost is
        // sold.
        for (PlayerType ePlayer = 0; ePlayer < gameServer().getNumPlayers(); ++ePlayer)
        {
            if (ePlayer == getPlayer())
            {
                continue;
            }
            if (!canSellShares(ePlayer))
            {
                continue;
            }
            if (getMoney() + getSellSharePrice(ePlayer) < iCost)
            {
                continue;
            }

            sellShares(ePlayer);
            return true;
        }

        // The player's own shares are the last resort.
        if (canSellShares(getPlayer()) && getMoney() + getSellSharePrice(getPlayer()) >= iCost)
        {
            sellShares(getPlayer());
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when the tile is visible to this player and none of its adjacent tiles is hidden.
    /// </summary>
    private bool AI_constructFundTile(ITileServer pTile)
    {
        if (pTile.getVisibility(getPlayer()) != VisibilityType.VISIBLE)
        {
            return false;
        }
        if (pTile.countAdjacentNotVisible(getPlayer()) > 0)
        {
            return false;
        }
        return true;
    }
}
