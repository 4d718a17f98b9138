/*
 * Builds the tooltip contents for resource rates, market shortage and surplus, terrain, deposit
 * scans, perks, repairs, resource sharing, auto-sell, colony stock and modules, and buyout
 * threats. Each private builder reads the highlighted item from mListener's data fields (a
 * resource, perk, player, construction or module id). It then queries the game through mGame,
 * mInfo and APP, assembles localized text with TEXT, often into a scratch StringBuilder from
 * APP.PoolManager, and wraps the result in a UIObjectCostInfo. Most builders fill only the title
 * and description and pass null for the cost fields. The repair and colony-module builders add
 * requirement rows through buildResourceRequirements, and the colony-stock builder sets a total
 * cost. None of the builders change game state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using OffworldInterfaces;
using System.Text;

public partial class HUDInfoBuilder : TextHelpers {

    /// <summary>
    /// Builds the rate tooltip for one resource. The title gives the net team rate when at least
    /// one other teammate is counted, and the player's own rate otherwise. The description lists
    /// teammate producers first, then a breakdown of teammate consumers, HQ life support, worked
    /// building types and, for gas, unit types.
    /// </summary>
    private UIObjectCostInfo buildResourceRateInfo() {
        string unitInfo = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        // Data1 of the highlighted item carries the resource type for this tooltip and for the
        // other resource builders below.
        ResourceType eResourceType = (ResourceType)mListener.getHighlightItemData1();
        InfoResource infoResource = mInfo.resource(eResourceType);

        IPlayerClient playerClient = mGame.playerClient(APP.getActivePlayer());

        StringBuilder sbTeamProduction = APP.PoolManager.AcquireScratchStringBuilder();
        StringBuilder sbTeamConsumption = APP.PoolManager.AcquireScratchStringBuilder();

        int playerResourceRate = playerClient.getResourceRate(eResourceType);

        bool foundTeamValue = false;
        int teamResourceRate = 0;

        // Team aggregation applies only to resources that can be shared at all. bDemandShared is
        // whether the active player shares this resource, which lets them see teammates'
        // consumption.
        if (Utils.isResourceShared(eResourceType)) {
            
            bool bDemandShared = playerClient.isTeamShareResource(eResourceType);

            // The teammate list can include the active player. That entry only adds the player's
            // own rate and never sets foundTeamValue, so the title switches to team wording only
            // when another teammate is counted.
            foreach (IPlayerClient teammate in playerClient.getAliveTeammatesAll()) {
                if (teammate == playerClient) {
                    teamResourceRate += playerResourceRate;
                } else {
                    bool bSupplyShared = teammate.isTeamShareResource(eResourceType);
                    // A teammate counts only if they share the resource or the active player does.
                    // Example: player +5, a sharing teammate -3, gives a team rate of 2 and the
                    // 'team generating' title.
                    if (bSupplyShared || bDemandShared) {
                        int theirResourceRate = teammate.getResourceRate(eResourceType);
                        // The two branches only choose which list gets a line; the rate is summed
                        // either way. A supplier with a negative rate while the active player
                        // doesn't share adds to the total but prints no line. A rate of 0 with
                        // both sharing goes to the production list.
                        if (bSupplyShared && theirResourceRate >= 0) {
                            sbTeamProduction.AppendLine(TEXT("TEXT_HUDINFO_PLAYER_GENERATING_RESOURCE", Utils.getRateString(theirResourceRate), GuiUtils.colorizeName(teammate.getPlayer())));
                        } else if (bDemandShared && theirResourceRate <= 0) {
                            sbTeamConsumption.AppendLine(TEXT("TEXT_HUDINFO_PLAYER_CONSUMING_RESOURCE", Utils.getRateString(theirResourceRate), GuiUtils.colorizeName(teammate.getPlayer())));
                        }
                        teamResourceRate += theirResourceRate;
                        foundTeamValue = true;
                    }
                }
            }
        }

        // A team rate of exactly zero uses the generating wording, the same as the player-only
        // branch below.
        if (foundTeamValue) {
            if (teamResourceRate >= 0) {
                unitInfo = TEXT("TEXT_HUDINFO_TEAM_GENERATING_RESOURCE", Utils.getRateString(teamResourceRate), GuiUtils.resourceIconAndText(eResourceType, GuiUtils.IconSize.MEDIUM));
            } else {
                unitInfo = TEXT("TEXT_HUDINFO_TEAM_CONSUMING_RESOURCE", Utils.getRateString(teamResourceRate), GuiUtils.resourceIconAndText(eResourceType, GuiUtils.IconSize.MEDIUM));
            }
        } else if (playerResourceRate >= 0) {
            unitInfo = TEXT("TEXT_HUDINFO_YOU_ARE_GENERATING_RESOURCE", Utils.getRateString(playerResourceRate), infoResource.meName);
        } else if (playerResourceRate < 0) {
            unitInfo = TEXT("TEXT_HUDINFO_YOU_ARE_CONSUMING_RESOURCE", Utils.getRateString(playerResourceRate), infoResource.meName);
        }

        // Each of the player's HQs whose lifeSupport for this resource is non-zero adds a line
        // with its level and original HQ type. The value is passed to getRateString with its sign
        // unchanged.
        foreach (int hqId in playerClient.getHQList()) {
            IHQClient hqClient = mGame.hqClient(hqId);
            int lifeSupport = hqClient.lifeSupport(eResourceType);
            if (lifeSupport != 0) {
                string hqLevelName = TEXT("TEXT_HUDINFO_HQ_LEVEL_TYPE", mInfo.HQLevel(hqClient.getLevel()).meName, mInfo.HQ(hqClient.getOriginalType()).meName);
                sbTeamConsumption.AppendLine(TEXT("TEXT_HUDINFO_HQ_RESOURCE_RATE", Utils.getRateString(lifeSupport), hqLevelName));
            }
        }

        // Every building type is checked against the whole building list, so the work grows with
        // types times buildings. Each type with at least one contributing building gets one
        // summary line.
        for (BuildingType eType = 0; eType < mInfo.buildingsNum(); ++eType) {

            int iResourceRateInCategory = 0;
            int iCountInCategory = 0;

            foreach (int buildingId in playerClient.getBuildingList()) {
                IBuildingClient buildingClient = mGame.buildingClient(buildingId);
                if (buildingClient.getType() == eType) {

                    // Skip buildings outside of the network
                    if (!buildingClient.isWorked()) {
                        // Buildings that are not worked are skipped entirely: they neither add to
                        // the rate nor to the count.
                        continue;
                    }

                    // The net rate per building is output plus mining, minus the power cost (only
                    // when this resource is the player's energy resource), minus input (unless the
                    // owner ignores that input). Example: input 2 and output 5 give +3.
                    int iResourceRate = 0;

                    // add power, if needed
                    iResourceRate += -(eResourceType == playerClient.getEnergyResource() ? mGame.powerConsumption(buildingClient.getType(), buildingClient.tileClient(), buildingClient.getOwner()) : 0);

                    // add input
                    iResourceRate += -(buildingClient.ownerClient().isBuildingIgnoresInput(buildingClient.getType(), eResourceType, buildingClient.tileClient()) ? 0 : mGame.resourceInput(buildingClient.getType(), eResourceType, buildingClient.tileClient(), buildingClient.getOwner(), false));

                    // add the buildings resource output, if any.
                    iResourceRate += mGame.resourceOutput(buildingClient.getType(), eResourceType, buildingClient.tileClient(), buildingClient.getOwner(), buildingClient.getConnections(), false);

                    // calculate the mining value
                    iResourceRate += mGame.resourceMiningTile(buildingClient.getType(), eResourceType, buildingClient.tileClient(), buildingClient.getOwner(), mInfo.building(buildingClient.getType()).maiResourceMining[(int)eResourceType], buildingClient.getConnections(), false);

                    // Only buildings with a non-zero net count toward the category. A category
                    // whose buildings cancel out, such as +3 and -3, still prints a total of 0
                    // with a count of 2.
                    if (iResourceRate != 0) {
                        iResourceRateInCategory += iResourceRate;
                        iCountInCategory++;
                    }
                }
            }

            if (iCountInCategory > 0) {
                sbTeamConsumption.AppendLine(TEXT("TEXT_HUDINFO_BUILDING_RESOURCE_RATE", Utils.getRateString(iResourceRateInCategory), TEXT(mInfo.building(eType).meName), iCountInCategory));
            }
        }

        // Unit upkeep is listed only when the highlighted resource is the player's gas resource.
        if (eResourceType == playerClient.getGasResource()) {
            for (UnitType unitType = 0; unitType < mInfo.unitsNum(); ++unitType) {
                int iResourceRateInCategory = 0;
                int iCountInCategory = 0;

                foreach (int unitId in playerClient.getUnitList()) {
                    IUnitClient unitClient = mGame.unitClient(unitId);
                    if (unitClient.getType() == unitType) {
                        // The rate comes from the unit type, not the unit, so every unit of a type
                        // adds the same amount. Only negative values count. Example: three units
                        // at -1 give '-3' with a count of 3.
                        int iResourceRate = playerClient.getGas(unitClient.getType());
                        if (iResourceRate < 0) {
                            iResourceRateInCategory += iResourceRate;
                            iCountInCategory++;
                        }
                    }
                }


                if (iCountInCategory > 0) {
                    string unitText = TEXT("TEXT_HUDINFO_UNIT_RESOURCE_RATE", Utils.getRateString(iResourceRateInCategory), TEXT(mInfo.unit(unitType).meName), iCountInCategory);
                    sbTeamConsumption.AppendLine(unitText);
                }
            }
        }

        // The production block appears only when a teammate line was written. The consumption
        // block is always appended, even when empty.
        if (sbTeamProduction.Length > 0) {
            sbDescription.AppendLine(sbTeamProduction.ToString());
        }
        sbDescription.AppendLine(sbTeamConsumption.ToString());

        // The computed rate line is the title, the second field is left null, and the joined text,
        // converted by ConvertToSolrovioLineEndings, is the description.
        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Shortage tooltip for the highlighted resource: a fixed title and three fixed lines, the
    /// first naming the resource with a small icon. It reads no player state.
    /// </summary>
    private UIObjectCostInfo buildResourceShortageInfo() {
        string unitInfo = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        ResourceType eResourceType = (ResourceType)mListener.getHighlightItemData1();
        InfoResource infoResource = mInfo.resource(eResourceType);

        unitInfo = TEXT("TEXT_HUDINFO_RESOURCE_SHORTAGE", infoResource.meName);
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_PRICE_RISE", GuiUtils.resourceIconAndText(eResourceType, GuiUtils.IconSize.SMALL)));
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_SHORTAGE_DESCRIPTION"));
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_SHORTAGE_WARNING"));

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Surplus counterpart of the shortage tooltip, with the same three-line layout and price-drop
    /// wording in place of price-rise.
    /// </summary>
    private UIObjectCostInfo buildResourceSurplusInfo() {
        string unitInfo = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        ResourceType eResourceType = (ResourceType)mListener.getHighlightItemData1();
        InfoResource infoResource = mInfo.resource(eResourceType);

        unitInfo = TEXT("TEXT_HUDINFO_RESOURCE_SURPLUS", infoResource.meName);
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_PRICE_DROP", GuiUtils.resourceIconAndText(eResourceType, GuiUtils.IconSize.SMALL)));
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_SURPLUS_DESCRIPTION"));
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_SURPLUS_WARNING"));

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Terrain tooltip: the name and description of the current game's terrain class, passed
    /// through TEXT. The description is not run through the line-ending conversion.
    /// </summary>
    private UIObjectCostInfo buildTerrainTypeInfo() {
        string unitInfo = null, defaultInfo = null, description = null;

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();


        InfoTerrainClass terrainClass = mInfo.terrainClass(APP.gameClient().getTerrainClass());

        unitInfo = TEXT(terrainClass.meName);
        description = TEXT(terrainClass.meDesc);

        var objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            defaultInfo,
            description,
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Deposit-scan tooltip for the highlighted resource. It counts the tiles visible to the active
    /// player at each resource level and reports the highest level found.
    /// </summary>
    private UIObjectCostInfo buildScanResourceInfo() {
        string unitInfo = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();


        ResourceType eResourceType = (ResourceType)mListener.getHighlightItemData1();
        InfoResource infoResource = mInfo.resource(eResourceType);
        PlayerType activePlayer = APP.getActivePlayer();

        // Both lists are indexed by resource level and have one zeroed slot per level, so a tile's
        // level can be used directly as an index.
        List<int> tileResourceCounts = new List<int>();
        List<int> tileResourceCountsNotOwned = new List<int>();
        for (int i = 0; i < (int)mInfo.resourceLevelsNum(); ++i) {
            tileResourceCounts.Add(0);
            tileResourceCountsNotOwned.Add(0);
        }

        for (int t = 0; t < mGame.numTiles(); ++t) {

            ITileClient tileClient = mGame.tileClient(t);

            if (tileClient.getVisibility(activePlayer) == VisibilityType.VISIBLE) {
                // The level is converted to int and used as the list index, so it must be below
                // resourceLevelsNum. Only visible tiles are counted; tiles in any other visibility
                // state are ignored.
                int iResourceLevel = System.Convert.ToInt32(tileClient.getResourceLevel(eResourceType, false));
                tileResourceCounts[iResourceLevel]++;

                if (tileClient.getOwner() != PlayerType.NONE && tileClient.getOwner() != activePlayer) {
                    tileResourceCountsNotOwned[iResourceLevel]++;
                }
            }
        }

        // The search runs from the highest level down to level one and stops at the first level with any tiles.
        // maxLevel stays -1 when no visible tile has a deposit above level zero.
        int maxLevel = -1;
        for (int i = tileResourceCounts.Count - 1; i > 0; --i) {
            if (tileResourceCounts[i] > 0) {
                maxLevel = i;
                break;
            }
        }

        // With no level above zero present, the tooltip reports that nothing was found rather than
        // a deposit count.
        if (maxLevel < 0) {

            unitInfo = TEXT("TEXT_HUDINFO_NO_RESOURCE_FOUND_TITLE", infoResource.meName);
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_NO_RESOURCE_FOUND_DESCRIPTION", infoResource.meName));
        } else {

            unitInfo = TEXT("TEXT_HUDINFO_RESOURCE_DEPOSITS", infoResource.meName);
            // Example: counts [10, 4, 0, 2] give maxLevel 3, so the line reports 2 tiles with the
            // level-3 icon. Lower levels are not listed.
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_FOUND_RESOURCE_LEVEL", tileResourceCounts[maxLevel], GuiUtils.getHTMLIcon(eResourceType, (ResourceLevelType)maxLevel, GuiUtils.IconSize.SMALL)));

            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_CYCLE_DEPOSITS", infoResource.meName));

        }



        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Perk tooltip. Data1 is the perk type and data2 the player whose perks are shown, which is
    /// not necessarily the active player. Here the title slot receives sbDescription and the
    /// description slot receives sbDetails.
    /// </summary>
    private UIObjectCostInfo buildPerkInfo() {
        string unitInfo = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();
        StringBuilder sbDetails = APP.PoolManager.AcquireScratchStringBuilder();

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        IPlayerClient playerClient = APP.gameClient().playerClient((PlayerType)mListener.getHighlightItemData2());
        PerkType ePerk = (PerkType)mListener.getHighlightItemData1();
        // A real perk shows its name, details and limits. PerkType.NONE stands for the aggregate
        // slot of additional perks.
        if (ePerk != PerkType.NONE) {
            InfoPerk perkInfo = mInfo.perk(ePerk);
            int iNum = playerClient.getPerkCount(ePerk);
            sbDescription.Append(TEXT(perkInfo.meName));
            // The count line appears only for more than one copy; a single perk shows just its
            // help text.
            if (iNum > 1) {
                sbDetails.Append(TEXT("TEXT_HUDINFO_PERK_NUMBER", iNum));
            }
            sbDetails.Append(HUDHelpText.buildHelpPerk(ePerk));

            // maiLevelPerkTime is read from the player's corporation at this perk's index. The
            // uses line appears only when it is above zero.
            int perkUsages = playerClient.corporation().maiLevelPerkTime[(int)ePerk];
            if (perkUsages > 0) {
                sbDetails.Append(TEXT("TEXT_HUDINFO_PERK_USES", perkUsages));
            }
        } else if (APP.gameClient().isCampaign()) {
            sbDescription.Append(TEXT("TEXT_HUDINFO_ADDITIONAL_PERKS_TITLE"));

            foreach (InfoPerk perkInfo in mInfo.perks()) {
                if (!perkInfo.mbShowGame) {
                    int iNum = playerClient.getPerkCount(perkInfo.meType);
                    if (iNum > 0) {
                        sbDetails.AppendLine(TEXT("TEXT_HUDINFO_PERK_NAME", perkInfo.meName, iNum));
                    }
                }
            }
        }

        UIObjectCostInfo objectCostInfo = new UIObjectCostInfo(
            GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
            null,
            GuiUtils.ConvertToSolrovioLineEndings(sbDetails.ToString()),
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Repair tooltip for the construction id in data1. It shows the repair money cost as the total
    /// cost and one requirement row per resource.
    /// </summary>
    private UIObjectCostInfo buildRepairInfo() {

        string description = null;

        // building info
        string unitInfo = null;

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        IConstructionClient construction = mGame.constructionClient(mListener.getHighlightItemData1());
        BuildingType buildingType = construction.getType();
        InfoBuilding infoBuilding = mInfo.building(buildingType);
        string buildingName = TEXT(infoBuilding.meName);

        requirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");
        totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
        // The money cost is only shown; any affordability marking comes from
        // buildResourceRequirements, which sets costClass.
        totalCost = Utils.makeMoney(construction.getRepairMoneyCost());
        unitInfo = TEXT("TEXT_HUDINFO_REPAIR_BUILDING", buildingName);
        description = TEXT("TEXT_HUDINFO_REPAIR_BUILDING_DESCRIPTION", buildingName);

        // Builds one repair cost per resource, in resource-type order. buildResourceRequirements
        // fills costClass and unavailableMessage through its ref parameters.
        List<int> resourceCosts = Enumerable.Range(0, (int)mInfo.resourcesNum()).Select(x => construction.getRepairResourceCost((ResourceType)x)).ToList();
        var resourceUIRequirements = buildResourceRequirements(resourceCosts, ref costClass, ref unavailableMessage);
        // The resource rows are added before the UIObjectCostInfo is built, so the requirement
        // list is in resource-type order.
        uiRequirements.AddRange(resourceUIRequirements);

        var objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            description,
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Share-toggle tooltip. The title names the action a click would take: stop sharing when the
    /// active player currently shares this resource, share otherwise.
    /// </summary>
    private UIObjectCostInfo buildToggleShareResourceInfo() {

        string unitInfo = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        PlayerType activePlayer = APP.getActivePlayer();
        IPlayerClient playerClient = mGame.playerClient(activePlayer);
        ResourceType eResourceType = (ResourceType)mListener.getHighlightItemData1();
        InfoResource infoResource = mInfo.resource(eResourceType);




        if (playerClient.isTeamShareResource(eResourceType)) {
            unitInfo = TEXT("TEXT_HUDINFO_STOP_SHARING_RESOURCE", infoResource.meName);
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_CURRENTLY_SHARING", infoResource.meName));
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_STOP_SHARING_DESCRIPTION"));
        } else {
            unitInfo = TEXT("TEXT_HUDINFO_SHARE_RESOURCE", infoResource.meName);
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_CAN_SHARE", infoResource.meName));
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_SHARE_RESOURCE_DESCRIPTION"));
        }
        // A blank line separates the state text from the hotkey hint, which names the key mapped
        // to KeyCode.LeftShift.
        sbDescription.AppendLine();
        sbDescription.AppendLine(TEXT("TEXT_HUDINFO_SHARE_HOTKEY", KeycodeDictionary.GetKeyCodeString(KeyCode.LeftShift)));

        var objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Colony-stock purchase tooltip: title, a mode-dependent description and the current share
    /// price as total cost.
    /// </summary>
    private UIObjectCostInfo buildColonyStockInfo() {

        string unitInfo = null, requirementsTitle = null, description = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        PlayerType activePlayer = APP.getActivePlayer();
        IPlayerClient playerClient = mGame.playerClient(activePlayer);


        unitInfo = TEXT("TEXT_HUDINFO_BUY_COLONY_STOCK");
        // Campaign games use their own description. Otherwise the description template receives
        // the literal 10 as its argument.
        if (mGame.isCampaign())
            description = TEXT("TEXT_HUDINFO_COLONY_STOCK_CAMPAIGN_DESC");
        else
            description = TEXT("TEXT_HUDINFO_COLONY_STOCK_DESC", 10);

        // The purchase check comes from canBuyColonyShares; it only affects how the cost is
        // styled, not which text is shown.
        bool canBuy = playerClient.canBuyColonyShares(true);

        totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
        totalCost = Utils.makeMoney(mGame.getBuySharePrice());

        // 'notAfford' marks the total cost when the purchase is not allowed. Otherwise costClass
        // stays null.
        if (!canBuy) {
            costClass = "notAfford";
        }

        var objectCostInfo = new UIObjectCostInfo(
            unitInfo,
            null,
            description,
            requirementsTitle,
            totalCostTitle,
            totalCost,
            costClass,
            unavailableMessage,
            uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Colony-module purchase tooltip for the module type in data1. It lists housing, jobs and
    /// resource demand, then resource cost rows, a share-cost money row and the module's money
    /// cost.
    /// </summary>
    private UIObjectCostInfo buildColonyModuleInfo() {

        string unitInfo = null, requirementsTitle = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        PlayerType activePlayer = APP.getActivePlayer();
        IPlayerClient playerClient = mGame.playerClient(activePlayer);
        ModuleType moduleType = (ModuleType)mListener.getHighlightItemData1();
        InfoModule moduleInfo = APP.infos().module(moduleType);

        unitInfo = TEXT("TEXT_HUDINFO_BUY_COLONY_MODULE", moduleInfo.meName);
        // Housing and job lines appear only for positive values, so a module with neither shows
        // only its consumption lines.
        if (moduleInfo.miPopulation > 0) {
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_BUY_COLONY_MODULE_HOUSING", moduleInfo.miPopulation));
        }
        if (moduleInfo.miLabor > 0) {
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_BUY_COLONY_MODULE_JOBS", moduleInfo.miLabor));
        }

        // Each resource's demand is negated before formatting, so a demand of 2 reads as a rate of
        // -2. Zero or negative demands print nothing.
        foreach (InfoResource resource in mInfo.resources()) {
            int demand = moduleInfo.maiResourceDemand[resource.miType];
            if (demand > 0) {
                sbDescription.AppendLine(TEXT("TEXT_HUDINFO_BUY_COLONY_MODULE_CONSUMPTION", Utils.getRateString(-demand), resource.meName));
            }
        }
        description = GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString());

        // COSTS
        List<int> resourceCosts = Enumerable.Range(0, (int)mInfo.resourcesNum()).Select(i => moduleInfo.maiResourceCost[i]).ToList();
        // buildResourceRequirements may set costClass and unavailableMessage through ref; the
        // money check further down can only overwrite costClass with 'notAfford', never clear it.
        var resourceUIRequirements = buildResourceRequirements(resourceCosts, ref costClass, ref unavailableMessage);
        // A money row for the share cost follows the resource rows. It is marked 'checked' when
        // money covers it and 'notAfford' otherwise. This is compared against money separately
        // from the build cost below, not summed with it.
        uiRequirements.AddRange(resourceUIRequirements);

        // Share Arrival cost
        uiRequirements.Add(new UIRequirementInfo(playerClient.getMoney() >= playerClient.getModuleShareCost() ? "checked" : null,
                                                 TEXT("TEXT_HUDINFO_MONEY"),
                                                 null,
                                                 playerClient.getMoney() < playerClient.getModuleShareCost() ? "notAfford" : null,
                                                 Utils.makeMoney(playerClient.getModuleShareCost(), false)));
        // Build Cost
        int moneyCost = playerClient.getModuleMoneyCost(moduleType);
        // Example: money 400 and a build cost of 500 set costClass to 'notAfford', whatever the
        // resource rows decided.
        if (playerClient.getMoney() < moneyCost) {
            costClass = "notAfford";
        }
        requirementsTitle = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");

        totalCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
        totalCost = Utils.makeMoney(moneyCost);

        var containerInfo = new UIObjectCostInfo(
                                unitInfo,
                                null,
                                GuiUtils.ConvertToSolrovioLineEndings(description),
                                requirementsTitle,
                                totalCostTitle,
                                totalCost,
                                costClass,
                                unavailableMessage,
                                uiRequirements);

        return containerInfo;
    }


    /// <summary>
    /// Teammate-sharing tooltip. It lists the names of teammates who share the highlighted
    /// resource, or explains that nobody does.
    /// </summary>
    private UIObjectCostInfo buildSharedResourceInfo() {

        string description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        string unitInfo = null, requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        PlayerType activePlayer = APP.getActivePlayer();
        IPlayerClient playerClient = mGame.playerClient(activePlayer);
        ResourceType eResource = (ResourceType)mListener.getHighlightItemData1();
        InfoResource resourceInfo = mInfo.resource(eResource);

        // Unlike the rate tooltip, this uses getTeammatesAll without the alive filter, so the
        // filter is only on sharing the resource.
        List<IPlayerClient> sharingTeammates = playerClient.getTeammatesAll().Where(o => o.isTeamShareResource(eResource)).ToList();
        if (sharingTeammates.Count() > 0) {

            unitInfo = TEXT("TEXT_RESOURCE_SHARING_TOOLTIP_TITLE");
            sbDescription.AppendLine(TEXT("TEXT_RESOURCE_SHARING_TOOLTIP_DESC"));
            sbDescription.AppendLine(TEXT("TEXT_RESOURCE_SHARING_TOOLTIP_LIST_START"));
            // Each name is evaluated in the current language and written on its own line under the
            // list header.
            sharingTeammates.ForEach(o => sbDescription.AppendLine(o.getNameText().Evaluate(TextManager.CurrentLanguage, 0)));
        } else {
            // With no sharers, the title and description name the resource. The description uses
            // Append, so it has no trailing newline.
            unitInfo = TEXT("TEXT_HUDINFO_NOBODY_SHARING_TITLE", resourceInfo.meName);
            sbDescription.Append(TEXT("TEXT_HUDINFO_NOBODY_SHARING_DESCRIPTION", resourceInfo.meName));
        }

        var objectCostInfo = new UIObjectCostInfo(
                                unitInfo,
                                null,
                                GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
                                requirementsTitle,
                                totalCostTitle,
                                totalCost,
                                costClass,
                                unavailableMessage,
                                uiRequirements);

        return objectCostInfo;
    }

    /// <summary>
    /// Auto-sell toggle tooltip. While isHoldResource is true the text describes turning auto-sell
    /// on; otherwise it describes disabling it.
    /// </summary>
    private UIObjectCostInfo buildAutoSellResourceInfo() {

        string unitInfo = null, description = null;

        // requirements
        string requirementsTitle = null;
        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        PlayerType activePlayer = APP.getActivePlayer();
        IPlayerClient playerClient = mGame.playerClient(activePlayer);
        ResourceType eResourceType = (ResourceType)mListener.getHighlightItemData1();
        InfoResource infoResource = mInfo.resource(eResourceType);

        if (playerClient.isHoldResource(eResourceType)) {
            unitInfo = TEXT("TEXT_HUDINFO_AUTO_SELL_RESOURCE_TITLE", infoResource.meName);
            description = TEXT("TEXT_HUDINFO_AUTO_SELL_RESOURCE_DESCRIPTION", infoResource.meName);
        } else {
            unitInfo = TEXT("TEXT_HUDINFO_DISABLE_AUTO_SELL_RESOURCE_TITLE", infoResource.meName);
            description = TEXT("TEXT_HUDINFO_DISABLE_AUTO_SELL_RESOURCE_DESCRIPTION", infoResource.meName);
        }

        var objectCostInfo = new UIObjectCostInfo(
                                    unitInfo,
                                    null,
                                    description,
                                    requirementsTitle,
                                    totalCostTitle,
                                    totalCost,
                                    costClass,
                                    unavailableMessage,
                                    uiRequirements);

        return objectCostInfo;

    }


    /// <summary>
    /// Tooltip for the player in data1, a buyout threat. Its content depends on whether the active
    /// player is still alive.
    /// </summary>
    private UIObjectCostInfo buildBuyoutThreatInfo() {

        string unitInfo = null, requirementsTitle = null, description = null;
        StringBuilder sbDescription = APP.PoolManager.AcquireScratchStringBuilder();

        string totalCostTitle = null, totalCost = null;
        string costClass = null, unavailableMessage = null;
        List<UIRequirementInfo> uiRequirements = new List<UIRequirementInfo>();

        PlayerType eThreatPlayer = (PlayerType)mListener.getHighlightItemData1();
        IPlayerClient playerClient = mGame.playerClient(eThreatPlayer);




        // An alive active player sees the threat player's buyout percent against them. Otherwise
        // the tooltip shows that player's liquid assets instead.
        if (APP.activePlayerClient().isAlive()) {
            unitInfo = TEXT("TEXT_HUDINFO_BUYOUT_THREAT_TITLE");
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_BUYOUT_THREAT_DESCRIPTION", playerClient.getNameText(), playerClient.getBuyoutPercent(APP.getActivePlayer())));
        } else {
            unitInfo = TEXT("TEXT_HUDINFO_LIQUID_ASSETS_TITLE");
            // Liquid assets are money plus calculateResourceCashValue(true), followed by money
            // alone. Example: money 100 and resources worth 50 show 150 and 100.
            sbDescription.AppendLine(TEXT("TEXT_HUDINFO_LIQUID_ASSETS_DESCRIPTION", playerClient.getNameText(),
                Utils.makeMoney(playerClient.getMoney() + playerClient.calculateResourceCashValue(true), false), Utils.makeMoney(playerClient.getMoney(), false)));
        }

        var objectCostInfo = new UIObjectCostInfo(
                                unitInfo,
                                null,
                                GuiUtils.ConvertToSolrovioLineEndings(sbDescription.ToString()),
                                requirementsTitle,
                                totalCostTitle,
                                totalCost,
                                costClass,
                                unavailableMessage,
                                uiRequirements);

        return objectCostInfo;
    }
}
