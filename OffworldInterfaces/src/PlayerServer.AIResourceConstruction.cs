using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public partial class PlayerServer : PlayerClient, IPlayerClient, IPlayerServer {
    bool AI_bestBuildingResourceConstruct(BuildingType eBuilding, ResourceType eResource, int iMinPriceMultiplier, bool bTestFunding, ref ITileServer pBestTile, ref int iBestValue, List<int> aiExtraResources = null) {
        bool bResult = false;
        if (infos().building(eBuilding).maiResourceMining[(int)eResource] > 0) {
            if (canConstructPlayer(eBuilding)) {
                if (!bTestFunding || AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, aiExtraResources)) {
                    if (!AI_turnOffBuilding(eBuilding, null, true, true)) {
                        int iBestRequiredValue = int.MaxValue;
                        for (int i = 0; i < gameServer().mapClient().numTiles(); i++) {
                            ITileServer pTile = gameServer().tileServer(i);
                            bool bHQConnection = pTile.potentialHQConnection(getPlayer());
                            if (AI_getResourceProductionCount(eResource) < AI_resourceProductionMax(eBuilding, bHQConnection)) {
                                if (canConstructTile(pTile, eBuilding, true, false, true)) {
                                    if (pTile.getTotalUnitMissionCount(MissionType.CLAIM) == 0 && pTile.getTotalUnitMissionCount(MissionType.CLAIM_CONSTRUCT) == 0 && pTile.getUnitMissionCount(getPlayer(), MissionType.CONSTRUCT) == 0) {
                                        int iConnections = ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, false);
                                        int iValue = gameServer().resourceMiningTile(eBuilding, eResource, pTile, getPlayer(), infos().building(eBuilding).maiResourceMining[(int)eResource], iConnections, true);

                                        if (iValue > 0) {
                                            for (ResourceType eOtherResource = (ResourceType)0; eOtherResource < infos().resourcesNum(); eOtherResource++) {
                                                if (eOtherResource != eResource) {
                                                    iValue += gameServer().resourceMiningTile(eBuilding, eOtherResource, pTile, getPlayer(), infos().building(eBuilding).maiResourceMining[(int)eOtherResource], iConnections, true);
                                                }
                                            }

                                            int powerConnections = ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, true);
                                            if (powerConnections > 0) {
                                                iValue *= 3 + powerConnections;
                                                iValue /= 3;
                                            }

                                            if (bHQConnection) {
                                                iValue *= 4;
                                                iValue /= 3;
                                            }

                                            if (pTile.getOwner() == getPlayer()) {
                                                iValue *= 2;
                                            }

                                            if (iValue >= iBestValue) {
                                                int iRequired = AI_constructTileValue(pTile, eBuilding, true);
                                                iRequired += gameServer().random().Next(10);

                                                if (iValue > iBestValue || iRequired < iBestRequiredValue) {
                                                    pBestTile = pTile;
                                                    iBestValue = iValue;
                                                    iBestRequiredValue = iRequired;
                                                    bResult = true;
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
        }

        if (!gameServer().isBuildingHasInput(eBuilding)) {
            if (infos().building(eBuilding).maiResourceOutput[(int)eResource] > 0) {
                if (canConstructPlayer(eBuilding)) {
                    if (!bTestFunding || AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, aiExtraResources)) {
                        if (!AI_turnOffBuilding(eBuilding, null, true, true)) {
                            int iBestRequiredValue = int.MaxValue;
                            for (int i = 0; i < gameServer().mapClient().numTiles(); i++) {
                                ITileServer pTile = gameServer().tileServer(i);
                                bool bHQConnection = pTile.potentialHQConnection(getPlayer());
                                if (AI_getResourceProductionCount(eResource) < AI_resourceProductionMax(eBuilding, bHQConnection)) {
                                    if (canConstructTile(pTile, eBuilding, true, false, true)) {
                                        if (pTile.getTotalUnitMissionCount(MissionType.CLAIM) == 0 && pTile.getTotalUnitMissionCount(MissionType.CLAIM_CONSTRUCT) == 0 && pTile.getUnitMissionCount(getPlayer(), MissionType.CONSTRUCT) == 0) {
                                            int iValue = gameServer().resourceOutput(eBuilding, eResource, pTile, getPlayer(), ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, false), true);
                                            if (iValue > 0) {
                                                int powerConnections = ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, true);
                                                if (powerConnections > 0) {
                                                    iValue *= 3 + powerConnections;
                                                    iValue /= 3;
                                                }
                                                if (bHQConnection) {
                                                    iValue *= 5;
                                                    iValue /= 4;
                                                }
                                                if (pTile.getOwner() == getPlayer()) {
                                                    iValue *= 2;
                                                }

                                                if (iValue >= iBestValue) {
                                                    int iRequired = AI_constructTileValue(pTile, eBuilding, true);
                                                    iRequired += gameServer().random().Next(10);

                                                    if (iValue > iBestValue || iRequired < iBestRequiredValue) {
                                                        pBestTile = pTile;
                                                        iBestValue = iValue;
                                                        iBestRequiredValue = iRequired;
                                                        bResult = true;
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
            }
        }

        if (gameServer().isBuildingHasInput(eBuilding) && infos().building(eBuilding).maiResourceOutput[(int)eResource] > 0) {
            if (canConstructPlayer(eBuilding)) {
                if (!bTestFunding || AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, aiExtraResources)) {
                    if (!AI_turnOffBuilding(eBuilding, null, true, true)) {
                        bool bSelfInput = infos().building(eBuilding).mbSelfInput;
                        int iBestRequiredValue = int.MaxValue;
                        for (int i = 0; i < gameServer().mapClient().numTiles(); i++) {
                            ITileServer pTile = gameServer().tileServer(i);
                            bool bHQConnection = pTile.potentialHQConnection(getPlayer());
                            int iResourceRate = AI_getResourceProductionCount(eResource);

                            if (iResourceRate < AI_resourceProductionMax(eBuilding, bHQConnection)) {
                                if (!bHQConnection) {
                                    for (DirectionType eDirection = (DirectionType)0; eDirection < DirectionType.NUM_TYPES; eDirection++) {
                                        ITileServer pDirTile = gameServer().tileServerAdjacent(pTile, eDirection);
                                        if (pDirTile != null) {
                                            if (pDirTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM) > 0 || pDirTile.getUnitMissionCount(getPlayer(), MissionType.CLAIM_CONSTRUCT) > 0) {
                                                if (pDirTile.potentialHQConnection(getPlayer())) {
                                                    bHQConnection = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (bSelfInput || bHQConnection) {
                                    if (canConstructTile(pTile, eBuilding, true, !bSelfInput, true)) {
                                        if (pTile.getTotalUnitMissionCount(MissionType.CLAIM) == 0 && pTile.getTotalUnitMissionCount(MissionType.CLAIM_CONSTRUCT) == 0 && pTile.getUnitMissionCount(getPlayer(), MissionType.CONSTRUCT) == 0) {
                                            int iValue = gameServer().resourceOutput(eBuilding, eResource, pTile, getPlayer(), ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, false), true);
                                            if (iValue > 0) {
                                                int powerConnections = ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, true);
                                                if (powerConnections > 0) {
                                                    iValue *= 3 + powerConnections;
                                                    iValue /= 3;
                                                }
                                                if (pTile.getOwner() == getPlayer()) {
                                                    iValue *= 2;
                                                }

                                                if (iValue >= iBestValue) {
                                                    int iRequired = 0;
                                                    bool bValid = true;

                                                    if (bSelfInput) {
                                                        int iInputRate = 0;
                                                        int iAdjacentRequired = 0;
                                                        for (ResourceType eInput = (ResourceType)0; eInput < infos().resourcesNum(); eInput++) {
                                                            if (infos().building(eBuilding).maiResourceInput[(int)eInput] > 0 && !isBuildingFreeResource(eInput)) {
                                                                ResourceLevelType eInputLevel = pTile.getResourceLevel(eInput);
                                                                if (eInputLevel > 0) {
                                                                    iRequired += ((int)infos().resourceLevelsNum() - (int)eInputLevel) * 20;
                                                                    iInputRate++;
                                                                } else {
                                                                    iRequired += 2000;
                                                                    iAdjacentRequired++;
                                                                }
                                                            }
                                                        }
                                                        if (iAdjacentRequired > 0 && iInputRate == 0 && !bHQConnection && !isTeleportation()) {
                                                            bValid = false;
                                                        } else {
                                                            for (DirectionType eDirection = (DirectionType)0; eDirection < DirectionType.NUM_TYPES; eDirection++) {
                                                                ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);

                                                                for (ResourceType eInput = (ResourceType)0; eInput < infos().resourcesNum(); eInput++) {
                                                                    if (infos().building(eBuilding).maiResourceInput[(int)eInput] > 0 && !isBuildingFreeResource(eInput)) {
                                                                        if (pAdjacentTile == null || pAdjacentTile.getResourceLevel(eInput) == ResourceLevelType.NONE || !canConstructTile(pAdjacentTile, eBuilding, false, false, false)) {
                                                                            iRequired += bHQConnection ? 150 : 300;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (bValid) {
                                                        iRequired += AI_constructTileValue(pTile, eBuilding, !bHQConnection);
                                                        if (eResource == infos().Globals.ENERGY_RESOURCE) {
                                                            if (!bHQConnection) {
                                                                iRequired += 200;
                                                            }
                                                        }

                                                        iRequired += gameServer().random().Next(10);

                                                        if (iValue > iBestValue || iRequired < iBestRequiredValue) {
                                                            pBestTile = pTile;
                                                            iBestValue = iValue;
                                                            iBestRequiredValue = iRequired;
                                                            bResult = true;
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
                }
            }
        }

        return bResult;
    }

    void AI_bestResourceConstruct(ResourceType eResource, int iMinPriceMultiplier, ref ITileServer pBestTile, ref BuildingType eBestBuilding, ref int iBestValue, List<int> aiExtraResources) {
        for (BuildingType eBuilding = (BuildingType)0; eBuilding < infos().buildingsNum(); eBuilding++) {
            if (AI_bestBuildingResourceConstruct(eBuilding, eResource, iMinPriceMultiplier, true, ref pBestTile, ref iBestValue, aiExtraResources)) {
                eBestBuilding = eBuilding;
            }
        }
    }

    ITileServer AI_bestSpecialConstruct(BuildingType eBuilding, int iMinPriceMultiplier) {
        ITileServer pBestTile = null;
        if (canConstructPlayer(eBuilding)) {
            if (AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, null)) {
                if (pBestTile == null) {
                    int iBestRequiredValue = int.MaxValue;
                    foreach (ITileServer pTile in gameServer().tileServerAll()) {
                        if (canConstructTile(pTile, eBuilding, true, true, true)) {
                            if (pTile.getTotalUnitMissionCount(MissionType.CLAIM) == 0 && pTile.getTotalUnitMissionCount(MissionType.CLAIM_CONSTRUCT) == 0 && pTile.getUnitMissionCount(getPlayer(), MissionType.CONSTRUCT) == 0) {
                                bool bValid = true;
                                for (DirectionType eDirection = (DirectionType)0; eDirection < DirectionType.NUM_TYPES; eDirection++) {
                                    ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
                                    if (pAdjacentTile != null) {
                                        if (pAdjacentTile.isBuilding()) {
                                            if (pAdjacentTile.buildingServer().getType() == eBuilding) {
                                                bValid = false;
                                                break;
                                            }
                                        } else if (pAdjacentTile.isConstruction()) {
                                            if (pAdjacentTile.constructionServer().getType() == eBuilding) {
                                                bValid = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (bValid) {
                                    int iRequired = pTile.countOtherBuildings(BuildingType.NONE) * 50;
                                    for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource++) {
                                        iRequired += infos().resourceLevel(pTile.getResourceLevel(eResource)).miRate;
                                    }
                                    if (infos().building(eBuilding).miEntertainment > 0) {
                                        ITileClient pHQTile = gameServer().startModuleTileClient();
                                        if (pHQTile != null) {
                                            iRequired += Utils.stepDistanceTile(pTile, pHQTile);
                                        }
                                    }
                                    iRequired += gameServer().random().Next(10);

                                    if (iRequired < iBestRequiredValue) {
                                        pBestTile = pTile;
                                        iBestRequiredValue = iRequired;
                                    }
                                }
                            }
                        }
                    }
                }
                OrderType eOrderType = infos().buildingClass(infos().building(eBuilding).meClass).meOrderType;
                if (pBestTile == null && getHQLevels() > 3) {
                    if (getRealSpecialBuildingCount() == 0 || eOrderType == OrderType.LAUNCH) {
                        int iSpecialValue = int.MaxValue;
                        foreach (ITileServer pTile in gameServer().tileServerAll()) {
                            if (pTile.getOwner() == getPlayer()) {
                                IBuildingServer pBuilding = pTile.buildingServer();
                                if (pBuilding != null && pBuilding.canScrap() && pBuilding.getType() != eBuilding && infos().buildingClass(pBuilding.getClass()).meOrderType == OrderType.NONE) {
                                    bool bValid = true;
                                    for (DirectionType eDirection = (DirectionType)0; eDirection < DirectionType.NUM_TYPES; eDirection++) {
                                        ITileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
                                        if (pAdjacentTile != null) {
                                            if (pAdjacentTile.isBuilding()) {
                                                if (pAdjacentTile.buildingServer().getType() == eBuilding) {
                                                    bValid = false;
                                                    break;
                                                }
                                            } else if (pAdjacentTile.isConstruction()) {
                                                if (pAdjacentTile.constructionServer().getType() == eBuilding) {
                                                    bValid = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (bValid && canConstructBuilding(pTile, eBuilding)) {
                                        int iValue = AI_buildingValueTotal(pBuilding, true);
                                        if (iValue < 0 || eOrderType == OrderType.LAUNCH) {
                                            if (iValue < iSpecialValue) {
                                                pBestTile = pTile;
                                                iSpecialValue = iValue;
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
        return pBestTile;
    }

    ITileServer AI_doConstructResource(ResourceType eResource, int iMinPriceMultiplier, bool bIgnoreInput, bool bTest, ref BuildingType eBestBuildingOut, ref BuildingType eBestInputBuildingOut) {
        using (new UnityProfileScope("Player::AI_doConstructResource")) {
            if (eResource == ResourceType.NONE) {
                return null;
            }
            if (!isCanProduceResource(eResource)) {
                return null;
            }

            BuildingType eBestBuilding = BuildingType.NONE;
            ITileServer pBestTile = null;
            ITileServer pBestSpace = null;
            BuildingType eBestSpaceBuilding = BuildingType.NONE;
            int iGlobalSpaceValue = 0;

            AI_bestResourceConstruct(eResource, iMinPriceMultiplier, ref pBestSpace, ref eBestSpaceBuilding, ref iGlobalSpaceValue, null);
            if (iGlobalSpaceValue > 0) {
                eBestBuilding = eBestSpaceBuilding;
                pBestTile = pBestSpace;
            }

            if (eBestBuilding != BuildingType.NONE && pBestTile != null) {
                BuildingType eBestInputBuilding = BuildingType.NONE;
                ITileServer pBestInputTile = null;
                List<int> aiInputExtraResources = null;

#if !AI_SKIP_REQUIRED_INPUT
                if (!bIgnoreInput) {
                    int iMissingInputCount = 0;
                    int iConnections = ((ITileClient)pBestTile).countConnections(eBestBuilding, getPlayer(), true, false);
                    int iSpaceProducedInput = 0;
                    int iSpaceRequiredInput = 0;
                    // check if the best space fails to produce absolutely all of its own required inputs (total production or some leftover required inputs)
                    for (ResourceType eResource2 = (ResourceType)0; eResource2 < infos().resourcesNum(); eResource2++) {
                        iSpaceProducedInput += gameServer().resourceOutput(eBestBuilding, eResource2, pBestTile, getPlayer(), iConnections, true) * gameServer().marketServer().getPrice(eResource2);
                        int iRequired = infos().building(eBestBuilding).maiResourceInput[(int)eResource2];
                        if (iRequired > 0 && !isBuildingIgnoresInput(eBestBuilding, eResource2, pBestTile) && AI_getResourceRateAverage(eResource2) <= 0) {
                            iSpaceRequiredInput += iRequired * gameServer().marketServer().getPrice(eResource2);
                            iMissingInputCount++;
                        }
                    }
                    if (iSpaceRequiredInput * 2 > iSpaceProducedInput) {
                        if (iMissingInputCount > 0 && getClaims() <= 1) {
                            return null;
                        }
                        if (iMissingInputCount > 1 && getHQLevels() <= 1) {
                            return null;
                        }
                    }

                    if (iMissingInputCount > 0 && getClaims() > 1) {
                        int iAdjacentSpaceValue = 0;
                        // find the best adjacent input space to build first
                        for (ResourceType eResource2 = (ResourceType)0; eResource2 < infos().resourcesNum(); eResource2++) {
                            if (eResource2 != eResource && gameServer().isResourceInputPlayer(eResource, eResource2, getPlayer())) {
                                if (!isBuildingIgnoresInput(eBestBuilding, eResource2, pBestTile) && AI_getResourceRateAverage(eResource2) <= 0) {
                                    if (AI_getResourceProductionCount(eResource2) <= AI_getResourceProductionCount(eResource) && AI_getResourceConstructionCount(eResource2) == 0) {
                                        ITileServer pInputSpace = null;
                                        BuildingType eInputSpaceBuilding = BuildingType.NONE;
                                        int iInputSpaceValue = 0;
                                        if (aiInputExtraResources == null) {
                                            aiInputExtraResources = new List<int>();
                                            for (ResourceType eResource3 = (ResourceType)0; eResource3 < infos().resourcesNum(); eResource3++) {
                                                aiInputExtraResources.Add(getBuildingResourceCost(eBestBuilding, eResource3));
                                            }
                                        }
                                        AI_bestResourceConstruct(eResource2, iMinPriceMultiplier, ref pInputSpace, ref eInputSpaceBuilding, ref iInputSpaceValue, aiInputExtraResources);
                                        if (iInputSpaceValue > 0) {
                                            iInputSpaceValue *= gameServer().marketServer().getWholePrice(eResource2);

                                            if (iInputSpaceValue > iAdjacentSpaceValue) {
                                                pBestInputTile = pInputSpace;
                                                eBestInputBuilding = eInputSpaceBuilding;
                                                iAdjacentSpaceValue = iInputSpaceValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
#endif //!AI_SKIP_REQUIRED_INPUT

                if (bTest) {
                    eBestBuildingOut = eBestBuilding;
                    eBestInputBuildingOut = eBestInputBuilding;
                    return pBestTile;
                }

                if (AI_constructFundTile(pBestTile)) {
                    if (eBestInputBuilding != BuildingType.NONE && pBestInputTile != null) {
                        if (AI_constructFund(pBestInputTile, eBestInputBuilding, iMinPriceMultiplier, false, aiInputExtraResources)) {
                            if (AI_LOGGING) {
                                Debug.Log("->Construct INPUT " + TextHelpers.TEXT(infos().building(eBestInputBuilding).meName) + " at " + pBestInputTile.getX() + ", " + pBestInputTile.getY() + " [" + getRealName() + "]");
                            }

                            pBestTile = null;
                            eBestBuilding = BuildingType.NONE;
                            int iGlobalSpaceValue2 = 0;
                            AI_bestResourceConstruct(eResource, iMinPriceMultiplier, ref pBestTile, ref eBestBuilding, ref iGlobalSpaceValue2, null);

                            if (eBestBuilding == BuildingType.NONE || pBestTile == null) {
                                if (AI_LOGGING) {
                                    Debug.Log("### AI_bestResourceConstruct() failed after building " + TextHelpers.TEXT(infos().building(eBestInputBuilding).meName) + " at " + pBestInputTile.getX() + ", " + pBestInputTile.getY() + " [" + getRealName() + "]");
                                }
                                return null;
                            }
                        }
                    }

                    if (AI_constructFund(pBestTile, eBestBuilding, iMinPriceMultiplier)) {
                        if (AI_LOGGING) {
                            Debug.Log("Construct " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
                        }

                        eBestBuildingOut = eBestBuilding;
                        eBestInputBuildingOut = eBestInputBuilding;
                        return pBestTile;
                    }
                }
            }
            return null;
        }
    }

    bool AI_doConstructPowerResource(int iMinPriceMultiplier) {
        using (new UnityProfileScope("Player::AI_doConstructPowerResource")) {
            ResourceType eResource = getEnergyResource();

            if (AI_getResourceProductionCount(eResource) >= getHQLevels()) {
                return false;
            }

            if (AI_getResourceConstructionCount(eResource) == 0) {
                if (AI_getResourceRateAverage(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000 < -50) {
                    BuildingType eBuilding = BuildingType.NONE;
                    BuildingType eInputBuilding = BuildingType.NONE;
                    if (AI_doConstructResource(eResource, iMinPriceMultiplier, false, true, ref eBuilding, ref eInputBuilding) != null) {
                        if (AI_doConstructResource(eResource, iMinPriceMultiplier, false, false, ref eBuilding, ref eInputBuilding) != null) {
                            if (AI_LOGGING) {
                                Debug.Log("--->Construct Power (" + TextHelpers.TEXT(infos().building(eBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000) + ")");
                            }

                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    bool AI_validBuilding(BuildingType eBuilding, BuildingType eInputBuilding, ITileServer pTile, int iMinPriceMultiplier) {
        if (!gameServer().isBuildingHasInput(eBuilding) || ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, false) > 0) {
            return true;
        }

        int iClaimCount = getClaims();
        int iRequiredClaimCount = 1 + (eInputBuilding != BuildingType.NONE ? 1 : 0);
        if (iClaimCount > iRequiredClaimCount) {
            List<int> aiAdjacentResources = infos().resources().Select(i => 0).ToList();
            for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource++) {
                aiAdjacentResources[(int)eResource] += getBuildingResourceCost(eBuilding, eResource);
                if (eInputBuilding != BuildingType.NONE) {
                    aiAdjacentResources[(int)eResource] += getBuildingResourceCost(eInputBuilding, eResource);
                }
            }
            // check to make sure we can construct both of our QUERIED structure AND our EXTRA adjacent input structure without overpaying
            if (AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, aiAdjacentResources)) {
                return true;
            }
        }
        return false;
    }

    bool AI_doConstructRequired(int iMinPriceMultiplier) {
        using (new UnityProfileScope("Player::AI_doConstructRequired")) {
            BuildingType eBestBuilding = BuildingType.NONE;
            BuildingType eBestInputBuilding = BuildingType.NONE;
            ResourceType eBestResource = ResourceType.NONE;
            int iBestProfit = 40;

            for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource++) {
                if (AI_getResourceLifeSupport(eResource) < 0 || eResource == getGasResource()) {
                    if (AI_getResourceRateAverage(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000 < -20) {
                        BuildingType eBuilding = BuildingType.NONE;
                        BuildingType eInputBuilding = BuildingType.NONE;
                        ITileServer pTile = AI_doConstructResource(eResource, iMinPriceMultiplier, false, true, ref eBuilding, ref eInputBuilding);
                        if (pTile != null) {
                            if (AI_validBuilding(eBuilding, eInputBuilding, pTile, iMinPriceMultiplier)) {
                                int iProfit = gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, false), true, true, 100, 0, false);
                                iProfit += -(AI_getResourceRateAverage(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000);
                                if (iProfit > iBestProfit) {
                                    eBestBuilding = eBuilding;
                                    eBestInputBuilding = eInputBuilding;
                                    eBestResource = eResource;
                                    iBestProfit = iProfit;
                                }
                            }
                        }
                    }
                }
            }

            if (eBestBuilding != BuildingType.NONE && eBestResource != ResourceType.NONE) {
                if (AI_getResourceConstructionCount(eBestResource) > 0) {
                    return false;
                }
                if (gameServer().calculateOpenCount(40, eBestBuilding) < 20) {
                    return false;
                }

                ITileServer pBestTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, false, false, ref eBestBuilding, ref eBestInputBuilding);
                if (pBestTile != null) {
                    if (AI_LOGGING) {
                        Debug.Log("-->Construct Required " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eBestResource) * gameServer().marketServer().getWholePrice(eBestResource) / 1000) + ")");
                    }
#if !AI_SKIP_REQUIRED_INPUT
                    if (gameServer().isBuildingHasInput(eBestBuilding)) {
                        ITileServer pBestInputTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, true, ref eBestBuilding, ref eBestInputBuilding);
                        if (pBestInputTile != null) {
                            if (Utils.adjacentTiles(pBestTile, pBestInputTile)) {
                                if (AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, false, ref eBestBuilding, ref eBestInputBuilding) != null) {
                                    if (AI_LOGGING) {
                                        Debug.Log("--->Construct Required (X2) " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eBestResource) * gameServer().marketServer().getWholePrice(eBestResource) / 1000) + ")");
                                    }
                                }
                            }
                        }
                    }
#endif //!AI_SKIP_REQUIRED_INPUT
                    return true;
                }
            }
            return false;
        }
    }

    bool AI_doConstructUpgradeResource(int iMinPriceMultiplier) {
        using (new UnityProfileScope("Player::AI_doConstructUpgradeResource")) {
            if (getHQLevels() > 3) {
                return false;
            }

            BuildingType eBestBuilding = BuildingType.NONE;
            BuildingType eBestInputBuilding = BuildingType.NONE;
            ResourceType eBestResource = ResourceType.NONE;
            int iBestUpgradeProfit = 0;

            for (ResourceType eResource = (ResourceType)0; eResource < infos().resourcesNum(); eResource++) {
                int iUpgradeProfit = infos().HQ(getHQ()).maiUpgradeResource[(int)eResource];
                if (iUpgradeProfit > 0 && AI_getResourceRateAverage(eResource) < 1) {
                    int iPrice = gameServer().marketServer().getWholePrice(eResource);
                    if (iPrice > infos().resource(eResource).miMarketPrice / 2) {
                        iUpgradeProfit *= iPrice;

                        if (iUpgradeProfit > iBestUpgradeProfit) {
                            BuildingType eBuilding = BuildingType.NONE;
                            BuildingType eInputBuilding = BuildingType.NONE;
                            ITileServer pTile = AI_doConstructResource(eResource, iMinPriceMultiplier, false, true, ref eBuilding, ref eInputBuilding);

                            if (pTile != null) {
                                if (AI_validBuilding(eBuilding, eInputBuilding, pTile, iMinPriceMultiplier)) {
                                    if (getHQLevels() > 1 || !gameServer().isBuildingHasInput(eBuilding)) {
                                        int iProfit = gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), ((ITileClient)pTile).countConnections(eBuilding, getPlayer(), true, false), true, true, 100, 0, false);
                                        if (iProfit > 20) {
                                            eBestBuilding = eBuilding;
                                            eBestInputBuilding = eInputBuilding;
                                            eBestResource = eResource;
                                            iBestUpgradeProfit = iUpgradeProfit;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (eBestBuilding != BuildingType.NONE && eBestResource != ResourceType.NONE) {
                if (AI_getResourceConstructionCount(eBestResource) > 0) {
                    return false;
                }
                if (gameServer().calculateOpenCount(40, eBestBuilding) < 20) {
                    return false;
                }

                ITileServer pBestTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, false, false, ref eBestBuilding, ref eBestInputBuilding);
                if (pBestTile != null) {
                    if (AI_LOGGING) {
                        Debug.Log("-->Construct Upgrade Resource " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + ")" + AI_getResourceRateAverage(eBestResource));
                    }
#if !AI_SKIP_REQUIRED_INPUT
                    if (gameServer().isBuildingHasInput(eBestBuilding)) {
                        ITileServer pBestInputTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, true, ref eBestBuilding, ref eBestInputBuilding);
                        if (pBestInputTile != null) {
                            if (Utils.adjacentTiles(pBestTile, pBestInputTile)) {
                                if (AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, false, ref eBestBuilding, ref eBestInputBuilding) != null) {
                                    if (AI_LOGGING) {
                                        Debug.Log("--->Construct Upgrade Resource (X2) " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + ")" + AI_getResourceRateAverage(eBestResource));
                                    }
                                }
                            }
                        }
                    }
#endif //!AI_SKIP_REQUIRED_INPUT
                    return true;
                }
            }
            return false;
        }
    }
}
