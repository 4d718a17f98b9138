/*
 * Builds the data the HUD shows for special buildings, the to-do list and the order flyout tabs
 * for patents, espionage and offworld launches, all for the active player. The special-building
 * list and the to-do list are rebuilt from game state on every call and combined by
 * getFrankensteinInfo. Each flyout tab works in two steps: a build method creates the tab and its
 * static rows once and stores it in a field, and the matching get method calls the update method,
 * which reuses those stored rows and refreshes only their button states and active order lists.
 * The build method for a tab must therefore run before its get or update method, because the
 * update indexes into the stored rows.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class HUDInfoBuilder : TextHelpers
{
    /// <summary>
    /// Returns one entry for each building type whose class has an order type from PATENT through
    /// LAUNCH and of which the active player holds at least one instance, in building-type order.
    /// Each entry carries a count label, the best order progress, a remaining-time value, a button
    /// state, a badge and a selection state.
    /// </summary>
    private List<UISpecialBuildingInfo> getSpecialBuildingInfos()
    {
        List<UISpecialBuildingInfo> uiSpecialBuildingInfos = new List<UISpecialBuildingInfo>();
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());

        // A building type is handled at most once, in the pass of the inner loop whose order type
        // matches its class. Types whose class has an order type outside PATENT..LAUNCH produce no
        // entry.
        for (OffworldInterfaces.BuildingType buildingType = 0; buildingType < mInfo.buildingsNum(); ++buildingType)
        {
            OffworldInterfaces.InfoBuilding infoBuilding = mInfo.building(buildingType);
            // The loop steps through the enum from PATENT to LAUNCH, so it relies on those order
            // types being declared next to each other in that order.
            for (OffworldInterfaces.OrderType orderType = OffworldInterfaces.OrderType.PATENT; orderType <= OffworldInterfaces.OrderType.LAUNCH; ++orderType)
            {
                if (mInfo.buildingClass(infoBuilding.meClass).meOrderType == orderType)
                {
                    int numCapturedBuildings = 0;
                    int numLostBuildings = 0;
                    int numFrozenBuildings = 0;
                    int numDamagedBuildings = 0;
                    int numBuildings = 0;
                    List<int> goodBuildingIDs = new List<int>();
                    List<int> badTileIDs = new List<int>();
                    // These three strings are declared per building type, so a label set while
                    // handling one type never reaches the next.
                    string progress = null;
                    string progressIcon = null;
                    string progressState = null;

                    // With order capacity above zero, only buildings on the player's own tiles are
                    // counted, and captured ones are tallied. Otherwise, tiles lost to mutiny and
                    // damaged constructions are counted as well, and captured buildings are not
                    // tallied.
                    if (player.getOrderCapacity(orderType) > 0)
                    {
                        foreach (int tileID in player.getTileList())
                        {
                            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
                            int buildingID = tile.getBuildingID();
                            if (buildingID != -1)
                            {
                                OffworldInterfaces.IBuildingClient building = mGame.buildingClient(buildingID);

                                if (building.getType() == buildingType)
                                {
                                    // A building counts as captured when the tile's current owner
                                    // differs from its real owner. It still goes into
                                    // goodBuildingIDs and numBuildings.
                                    if (tile.getOwner() != tile.getRealOwner())
                                    {
                                        numCapturedBuildings++;
                                    }

                                    if (building.isFrozen())
                                    {
                                        numFrozenBuildings++;
                                    }
                                    goodBuildingIDs.Add(buildingID);
                                    numBuildings++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Tiles lost to mutiny count as lost and are kept in badTileIDs, so their
                        // frozen and takeover timers can be read later.
                        foreach (int tileID in player.getTilesLostToMutiny())
                        {
                            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
                            int buildingID = tile.getBuildingID();
                            if (buildingID != -1)
                            {
                                OffworldInterfaces.IBuildingClient building = mGame.buildingClient(buildingID);
                                if (building.getType() == buildingType)
                                {
                                    numLostBuildings++;
                                    badTileIDs.Add(tileID);
                                    numBuildings++;
                                }
                            }
                        }
                        foreach (int tileID in player.getTileList())
                        {
                            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
                            int constructionID = tile.getConstructionID();
                            int buildingID = tile.getBuildingID();
                            // A tile with a construction is judged only by that construction.
                            // Either it counts as damaged, or the continue skips the building
                            // check, so a tile is never counted through both its construction and
                            // a building.
                            if (constructionID != -1)
                            {
                                OffworldInterfaces.IConstructionClient construction = mGame.constructionClient(constructionID);
                                // The null check on the construction client guards this lookup,
                                // while the badge loop further down reads constructions without
                                // it.
                                if (construction != null && construction.getType() == buildingType && construction.isDamaged())
                                {
                                    badTileIDs.Add(tileID);
                                    numDamagedBuildings++;
                                    numBuildings++;
                                }
                                else
                                {
                                    continue; // skip frozen and default counting.
                                }
                            }
                            else if (buildingID != -1)
                            {
                                OffworldInterfaces.IBuildingClient building = mGame.buildingClient(buildingID);
                                if (building.getType() == buildingType)
                                {
                                    if (building.isFrozen())
                                    {
                                        numFrozenBuildings++;
                                    }
                                    goodBuildingIDs.Add(buildingID);
                                    numBuildings++;
                                }
                            }
                        }
                    }
                    if (numBuildings > 0 || numLostBuildings > 0 || numCapturedBuildings > 0 || numDamagedBuildings > 0 || numFrozenBuildings > 0)
                    {
                        // The count label appears only when more than one building exists.
                        // Example: 1 building gives null, 3 buildings gives "3".
                        string numLabel = (numBuildings > 1) ? numBuildings.ToString() : null;
                        string buildingProgress = null;
                        int minOrderProgress = -1;
                        string progressResource = null;
                        string resourceIcon = null;
                        // Good buildings are those neither frozen, lost nor damaged. Captured
                        // buildings are not subtracted. Example: 4 total, 1 frozen, 1 lost gives
                        // 2.
                        int numGoodBuildings = numBuildings - (numFrozenBuildings + numLostBuildings + numDamagedBuildings);
                        // Order progress is only reported when at least one usable building
                        // remains. With none, the remaining-time branch below supplies the display
                        // instead.
                        if (numGoodBuildings > 0)
                        {
                            foreach (OffworldInterfaces.OrderInfo orderInfo in player.getOrderInfos(orderType))
                            {
                                // Each order starts at -1, which means no progress known. It stays
                                // -1 when the order's total time is zero, which avoids dividing by
                                // zero.
                                int orderProgress = -1;
                                switch (orderInfo.meType)
                                {
                                    case OffworldInterfaces.OrderType.PATENT:
                                        OffworldInterfaces.PatentType patentType = (OffworldInterfaces.PatentType)orderInfo.miData;
                                        if (mInfo.patent(patentType).miTime != 0)
                                        {
                                            // miTime is treated as time left, so progress is the
                                            // finished share. Example: miTime 30 of a total of 120
                                            // gives 30*100/120 = 25, and 100 - 25 = 75.
                                            orderProgress = 100 - (orderInfo.miTime * 100 / mInfo.patent(patentType).miTime);
                                        }
                                        break;
                                    case OffworldInterfaces.OrderType.RESEARCH:
                                        OffworldInterfaces.TechnologyType technologyType = (OffworldInterfaces.TechnologyType)orderInfo.miData;
                                        if (mInfo.technology(technologyType).miTime != 0)
                                        {
                                            // The last resource that the technology produces sets
                                            // the icon. If it produces none, resourceIcon keeps
                                            // whatever value it already had.
                                            for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
                                            {
                                                if (mInfo.technology(technologyType).mabResouceProduction[(int)resourceType])
                                                {
                                                    resourceIcon = TEXT(mInfo.resource(resourceType).meShortName);
                                                }
                                            }
                                            orderProgress = 100 - (orderInfo.miTime * 100 / mInfo.technology(technologyType).miTime);
                                        }
                                        break;
                                    case OffworldInterfaces.OrderType.ESPIONAGE:
                                        OffworldInterfaces.EspionageType espionageType = (OffworldInterfaces.EspionageType)orderInfo.miData;
                                        if (mInfo.espionage(espionageType).miTime != 0)
                                        {
                                            OffworldInterfaces.EventGameType eventGameType = mInfo.espionage(espionageType).meEventGame;
                                            OffworldInterfaces.InfoEventGame eventGame = mInfo.eventGame(eventGameType);
                                            // The espionage's event game decides the icon: the
                                            // last resource whose change is nonzero sets it. The
                                            // espionage's surplus flag picks "surplus" or
                                            // "shortage" as the progress state.
                                            for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
                                            {
                                                if (eventGame.maiResourceChange[(int)resourceType] != 0)
                                                {
                                                    resourceIcon = TEXT(mInfo.resource(resourceType).meShortName);
                                                    if (mInfo.espionage((OffworldInterfaces.EspionageType)orderInfo.miData).mbSurplus)
                                                    {
                                                        progressState = "surplus";
                                                    }
                                                    else
                                                    {
                                                        progressState = "shortage";
                                                    }
                                                }
                                            }
                                            orderProgress = 100 - (orderInfo.miTime * 100 / mInfo.espionage(espionageType).miTime);
                                        }
                                        break;
                                    case OffworldInterfaces.OrderType.LAUNCH:
                                        // For launch orders, miData holds the resource being
                                        // launched. Progress uses the global launch time rather
                                        // than a per-order total.
                                        OffworldInterfaces.ResourceType resourceType2 = (OffworldInterfaces.ResourceType)orderInfo.miData;
                                        resourceIcon = TEXT(mInfo.resource(resourceType2).meShortName);
                                        if (mInfo.Globals.LAUNCH_TIME != 0)
                                        {
                                            orderProgress = 100 - (orderInfo.miTime * 100 / mInfo.Globals.LAUNCH_TIME);
                                        }
                                        break;
                                }
                                // Despite its name, minOrderProgress keeps the highest progress
                                // among the orders, together with the icon current at that point.
                                // Example: orders at 20 and 75 give 75.
                                if (orderProgress > minOrderProgress)
                                {
                                    minOrderProgress = orderProgress;
                                    progressResource = resourceIcon;
                                }
                            }
                            // If every order stayed at -1, no progress text or icon is set.
                            if (minOrderProgress > -1)
                            {
                                buildingProgress = minOrderProgress.ToString();
                                progressIcon = progressResource;
                            }
                        }
                        //buildings with remaining time
                        string buildingTime = null;
                        // When no good building remains, the shortest timer across the bad tiles
                        // is shown. Frozen timers are scanned first, then takeover timers compete
                        // against the same minimum, so "mutiny" replaces "frozen" only when
                        // strictly shorter. Example: frozen 5 and takeover 3 give "3" labelled
                        // "mutiny".
                        if (numGoodBuildings == 0)
                        {
                            int minFrozenTime = int.MaxValue;
                            foreach (int tileID in badTileIDs)
                            {
                                OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
                                int frozenTime = tile.getFrozenTime();

                                if (frozenTime > 0 && frozenTime < minFrozenTime)
                                {
                                    minFrozenTime = frozenTime;
                                    progress = "frozen";
                                }
                            }
                            foreach (int tileID in badTileIDs)
                            {
                                OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
                                int mutinyTime = tile.getTakeoverTime();

                                if (mutinyTime > 0 && mutinyTime < minFrozenTime)
                                {
                                    minFrozenTime = mutinyTime;
                                    progress = "mutiny";
                                }
                            }
                            // If no bad tile had a positive timer, the minimum stays at
                            // int.MaxValue and no time is shown.
                            if (minFrozenTime < int.MaxValue)
                            {
                                buildingTime = minFrozenTime.ToString();
                            }
                        }
                        // special cases for well mutinied buildings
                        else if (numGoodBuildings == numCapturedBuildings)
                        {
                            int minMutinyTime = 0;
                            foreach (int buildingID in goodBuildingIDs)
                            {
                                OffworldInterfaces.IBuildingClient building = mGame.buildingClient(buildingID);
                                OffworldInterfaces.ITileClient tile = mGame.tileClient(building.getTileID());

                                minMutinyTime = System.Math.Max(minMutinyTime, tile.getTakeoverTime());
                            }
                            // Zero means no positive takeover time was found, so no time is shown.
                            if (minMutinyTime > 0)
                            {
                                buildingTime = minMutinyTime.ToString();
                            }
                        }
                        //status
                        string buttonState = null;
                        if (numGoodBuildings == 0)
                        {
                            buttonState = "disabled";
                        }
                        // The select action carries the building type, so clicking the entry
                        // selects by type rather than by a particular building.
                        string buttonAction = GuiUtils.buildActionInfo(ItemType.SPECIAL_BUILDING_SELECT, (int)buildingType, 0);

                        string buildingBadge = null;
                        // With no good building, the badge takes the frozen or mutiny label found
                        // above. Failing that, it becomes "destroyed" if a bad tile holds a
                        // damaged construction of this type.
                        if (numGoodBuildings == 0)
                        {
                            buildingBadge = progress;
                            if (buildingBadge == null)
                            {
                                foreach (int tileID in badTileIDs)
                                {
                                    OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
                                    int constructionID = tile.getConstructionID();
                                    OffworldInterfaces.IConstructionClient construction = mGame.constructionClient(constructionID);

                                    if (construction.isDamaged() && construction.getType() == buildingType)
                                    {
                                        buildingBadge = "destroyed";
                                    }
                                }
                            }
                        }

                        string selectedState = null;
                        // The entry is marked selected when the listener's selected building has
                        // the same type, so every entry of that type would match, not only one
                        // instance.
                        OffworldInterfaces.IBuildingClient selectedBuildingType = mListener.GetSelectedBuilding();
                        if (selectedBuildingType != null && selectedBuildingType.getType() == buildingType)
                        {
                            selectedState = "selected";
                        }

                        uiSpecialBuildingInfos.Add(new UISpecialBuildingInfo((int)buildingType, mInfo.building(buildingType).mzImageAsset, numLabel, buildingProgress, buildingTime, buttonState, buttonAction, buildingBadge, selectedState, progressIcon, progressState));
                    }
                }
            }
        }
        return uiSpecialBuildingInfos;
    }


    /// <summary>
    /// Returns the active player's to-do entries, grouped in this order: destroyed constructions,
    /// empty tiles, mutinied tiles, constructions in progress, buildings turned off. Each entry's
    /// index is the list count at the time it is added, so indices run 0..n-1 in list order.
    /// </summary>
    private List<UIToDoInfo> getToDoInfos()
    {
        List<UIToDoInfo> uiToDoInfos = new List<UIToDoInfo>();
        List<int> damagedTileIDs = new List<int>();
        List<int> emptyTileIDs = new List<int>();
        List<int> mutinyTileIDs = new List<int>();
        List<int> constructingTileIDs = new List<int>();
        List<int> offTileIDs = new List<int>();

        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        foreach (int tileID in player.getTileList())
        {
            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
            int constructionID = tile.getConstructionID();
            int buildingID = tile.getBuildingID();
            // A tile is empty only when it holds no construction, no building and no headquarters.
            // Any other tile is checked for a construction first and then for a building.
            if (constructionID == -1 && buildingID == -1 && tile.getHQID() == -1)
            {
                emptyTileIDs.Add(tileID);
            }
            else
            {
                if (constructionID != -1)
                {
                    OffworldInterfaces.IConstructionClient construction = mGame.constructionClient(constructionID);
                    if (construction.isDamaged())
                    {
                        damagedTileIDs.Add(tileID);
                    }
                    else
                    {
                        constructingTileIDs.Add(tileID);
                    }
                }
                else if (buildingID != -1)
                {
                    OffworldInterfaces.IBuildingClient building = mGame.buildingClient(buildingID);
                    // A working building adds a to-do entry only when it is turned off. Buildings
                    // that are on produce nothing.
                    if (building.isOff())
                    {
                        offTileIDs.Add(tileID);
                    }
                }
            }
        }
        // Mutiny entries come from the player's list of tiles lost to mutiny, not from the
        // owned-tile scan above.
        foreach (int tileID in player.getTilesLostToMutiny())
        {
            mutinyTileIDs.Add(tileID);
        }
        foreach (int tileID in damagedTileIDs)
        {
            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
            OffworldInterfaces.IConstructionClient construction = tile.constructionClient();
            OffworldInterfaces.InfoBuilding building = mInfo.building(construction.getType());
            // Destroyed entries take the image of the building type under construction, and their
            // action targets the tile.
            uiToDoInfos.Add(new UIToDoInfo(uiToDoInfos.Count, (int)UIToDoType.DESTROYED, null, null, "destroyed", GuiUtils.buildActionInfo(ItemType.SV_DESTROYED_BUILDING, tileID, 0), building.mzImageAsset));
        }
        foreach (int tileID in emptyTileIDs)
        {
            uiToDoInfos.Add(new UIToDoInfo(uiToDoInfos.Count, (int)UIToDoType.EMPTY, null, null, "empty", GuiUtils.buildActionInfo(ItemType.SV_EMPTY_TILE, tileID, 0), null));
        }
        int maxMutinyTime = -1;
        // maxMutinyTime ends up as the takeover time of the last sabotage type whose takeover time
        // is positive, and stays -1 if there is none. It is the full duration used for mutiny
        // progress below.
        for (OffworldInterfaces.SabotageType sabotageType = (OffworldInterfaces.SabotageType)0; sabotageType < mInfo.sabotagesNum(); ++sabotageType)
        {
            if (mInfo.sabotage(sabotageType).miTakeoverTime > 0)
            {
                maxMutinyTime = mInfo.sabotage(sabotageType).miTakeoverTime;
            }
        }
        foreach (int tileID in mutinyTileIDs)
        {
            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
            // Progress is the share of the full takeover time already elapsed. Example: full 20
            // and 5 left give 100*(20-5)/20 = 75.
            int constructionProgress = (100*(maxMutinyTime-tile.getTakeoverTime()))/maxMutinyTime;
            string icon = null;
            int buildingID = tile.getBuildingID();
            // The icon is taken from the building still on the tile. A tile without a building
            // gets no icon.
            if (buildingID != -1)
            {
                OffworldInterfaces.BuildingType buildingType = mGame.buildingClient(buildingID).getType();
                OffworldInterfaces.InfoBuilding building = mInfo.building(buildingType);
                icon = building.mzImageAsset;
            }
            // Mutiny entries show both the progress percentage and the remaining takeover time
            // converted from turns into seconds.
            uiToDoInfos.Add(new UIToDoInfo(uiToDoInfos.Count, (int)UIToDoType.MUTINY, constructionProgress.ToString(), Utils.getSecondsFromTurns(tile.getTakeoverTime(), mGame).ToString(), "mutiny", GuiUtils.buildActionInfo(ItemType.SV_MUTINY, tileID, 0), icon));

        }
        foreach (int tileID in constructingTileIDs)
        {
            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
            OffworldInterfaces.IConstructionClient construction = tile.constructionClient();
            OffworldInterfaces.InfoBuilding building = mInfo.building(construction.getType());
            // Construction progress is the amount built as a percentage of the building's
            // construction threshold. Example: 30 of 120 gives 25.
            int construcitonState = 100 * construction.getConstruction() / building.miConstructionThreshold;
            uiToDoInfos.Add(new UIToDoInfo(uiToDoInfos.Count, (int)UIToDoType.CONSTRUCTING, construcitonState.ToString(), null, "constructing", GuiUtils.buildActionInfo(ItemType.SV_CONSTRUCTING_BUILDING, tileID, 0), building.mzImageAsset));
        }
        foreach (int tileID in offTileIDs)
        {
            OffworldInterfaces.ITileClient tile = mGame.tileClient(tileID);
            OffworldInterfaces.IBuildingClient building = mGame.buildingClient(tile.getBuildingID());
            OffworldInterfaces.InfoBuilding infoBuilding = mInfo.building(building.getType());
            // Turned-off entries show the building's image, and their action targets the tile so
            // it can be found from the list.
            uiToDoInfos.Add(new UIToDoInfo(uiToDoInfos.Count, (int)UIToDoType.OFF, null, null, "turned off", GuiUtils.buildActionInfo(ItemType.SV_TURNED_OFF, tileID, 0), infoBuilding.mzImageAsset));
        }

        return uiToDoInfos;
    }


    /// <summary>
    /// Combines the special-building list and the to-do list into one object. Both lists are
    /// rebuilt from current game state on every call.
    /// </summary>
    private UIFrankensteinInfo getFrankensteinInfo()
    {
        List<UISpecialBuildingInfo> specialBuildingInfos = getSpecialBuildingInfos();
        List<UIToDoInfo> toDoInfos = getToDoInfos();

        UIFrankensteinInfo frankensteinInfo = new UIFrankensteinInfo(specialBuildingInfos, toDoInfos);

        return frankensteinInfo;
    }

    /// <summary>
    /// The row appears only when canBuyColonyShares(false) is true. Its button is enabled only when
    /// canBuyColonyShares(true) also holds. Otherwise the texts stay empty and a default button is
    /// used.
    /// </summary>
    private UIColonyShareInfo buildColonyShareInfo()
    {
        string columnText = string.Empty;
        string buttonLabel = string.Empty;
        UIButton button = new UIButton();
        if (APP.activePlayerClient().canBuyColonyShares(false))
        {
            columnText = TEXT("TEXT_HUDINFO_SHARES_OWNED", APP.activePlayerClient().getColonySharesOwned().ToText());
            buttonLabel = TEXT("TEXT_HUDINFO_BUY_COLONY_STOCK");
            // The button is labelled with the current share price and carries the buy-colony-stock
            // action.
            button = new UIButton(Utils.makeMoney(mGame.getBuySharePrice(), false), null, GuiUtils.buildActionInfo(ItemType.BUY_COLONY_STOCK, 0, 0), APP.activePlayerClient().canBuyColonyShares(true) ? null : "disabled");
        }
        UIColonyShareInfo uiColonyShareInfo = new UIColonyShareInfo(columnText, buttonLabel, button);
        return uiColonyShareInfo;
    }

    /// <summary>
    /// Adds a button for each colony module that canBuyColonyModule(..., false) accepts, in the
    /// order mInfo.modules() yields them. The button is disabled unless the same check with true
    /// also passes.
    /// </summary>
    private List<UIButton> buildColonyComponentBuildingButtons()
    {
        List<UIButton> uiButtons = new List<UIButton>();
        foreach (OffworldInterfaces.InfoModule moduleType in mInfo.modules())
        {
            if (APP.activePlayerClient().canBuyColonyModule(moduleType.meType, false))
            {
                uiButtons.Add(new UIButton(TEXT(moduleType.meName), moduleType.meType.ToString(), GuiUtils.buildActionInfo(ItemType.BUY_COLONY_MODULE, moduleType.miType, 0), APP.activePlayerClient().canBuyColonyModule(moduleType.meType, true) ? null : "disabled"));
            }
        }
        return uiButtons;
    }
    private UIColonyComponentInfo buildColonyComponentInfo()
    {
        // The section gets a label when shares or at least one module can be bought. The button
        // list can still be empty when only shares qualify, and nulls are returned when nothing
        // qualifies.
        if (APP.activePlayerClient().canBuyColonyShares(false) || System.Linq.Enumerable.Any(mInfo.modules(), moduleType => APP.activePlayerClient().canBuyColonyModule(moduleType.meType, false)))
        {
            return new UIColonyComponentInfo(TEXT("TEXT_COLONY_COMPONENT_LABEL"), buildColonyComponentBuildingButtons());
        }
        return new UIColonyComponentInfo(null, null);
    }

    /// <summary>
    /// Builds one espionage row for each resource, in resource order, so a row's position equals
    /// its resource index. updateEspionageTab depends on that. The order lists start empty and are
    /// filled by updateEspionageTab.
    /// </summary>
    public List<UIEspionageRow> buildEspionageRows()
    {
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());

        List<UIEspionageRow> espionageRows = new List<UIEspionageRow>();
        List<List<UIOrderInfo>> activeEspionageRows = new List<List<UIOrderInfo>>();
        for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            activeEspionageRows.Add(new List<UIOrderInfo>());
        }

        for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            string beautifyState = null;
            string beautifyAction = null;
            string sabotageState = null;
            string sabotageAction = null;

            // An espionage type whose event raises this resource feeds the surplus button; one
            // that lowers it feeds the shortage button. When several types match, the last one
            // supplies the action, and the button is disabled as soon as any matching type cannot
            // run.
            for (OffworldInterfaces.EspionageType espionageType = 0; espionageType < mInfo.espionagesNum(); ++espionageType)
            {
                OffworldInterfaces.InfoEspionage infoEspionage = mInfo.espionage(espionageType);
                OffworldInterfaces.InfoEventGame eventGame = mInfo.eventGame(infoEspionage.meEventGame);
                if (eventGame.maiResourceChange[(int)resourceType] > 0)
                {
                    sabotageAction = GuiUtils.buildActionInfo(ItemType.ESPIONAGE, (int)espionageType, 0);
                    if (!player.canEspionage(espionageType, true))
                    {
                        sabotageState = "disabled";
                    }
                }
                else if (eventGame.maiResourceChange[(int)resourceType] < 0)
                {
                    beautifyAction = GuiUtils.buildActionInfo(ItemType.ESPIONAGE, (int)espionageType, 0);
                    if (!player.canEspionage(espionageType, true))
                    {
                        beautifyState = "disabled";
                    }
                }
            }

            // The surplus button text pairs with the sabotage action and state, and the shortage
            // text pairs with the beautify ones.
            espionageRows.Add(new UIEspionageRow((int)resourceType, TEXT("TEXT_HUD_SURPLUS_BUTTON"), sabotageAction, sabotageState, TEXT("TEXT_HUD_SHORT_BUTTON"), beautifyAction, beautifyState, activeEspionageRows[(int)resourceType]));
        }
        return espionageRows;
    }
        
    /// <summary>
    /// Creates the espionage tab and stores it in mEspionageTab. The header and building type come
    /// from the first building type whose class issues espionage orders, and stay NONE and null if
    /// there is none.
    /// </summary>
    public void buildEspionageTab()
    {
        OffworldInterfaces.BuildingType selectedBuildingType = OffworldInterfaces.BuildingType.NONE;
        string header = null;
        for (OffworldInterfaces.BuildingType buildingType = 0; buildingType < mInfo.buildingsNum(); ++buildingType)
        {
            if (mInfo.buildingClass(mInfo.building(buildingType).meClass).meOrderType == OffworldInterfaces.OrderType.ESPIONAGE)
            {
                selectedBuildingType = buildingType;
                header = TEXT(mInfo.building(buildingType).meName);
                break;
            }
        }
        List<UIIconButton> buttons = new List<UIIconButton>();
        // The close button is given the current count, 0, as its index.
        buttons.Add(new UIIconButton(buttons.Count, "close", GuiUtils.buildActionInfo(ItemType.CLOSE_FLYOUT, 0, 0)));

        mEspionageTab = new UIEspionageTab(header, (int)selectedBuildingType, buildEspionageRows(), buttons);
    }

    /// <summary>
    /// Refreshes the stored espionage tab in place. mEspionageTab must already hold the rows from
    /// buildEspionageTab, one for each resource in order.
    /// </summary>
    public void updateEspionageTab()
    {
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());

        List<List<UIOrderInfo>> activeEspionageRows = new List<List<UIOrderInfo>>();
        for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            activeEspionageRows.Add(new List<UIOrderInfo>());
        }

        //espionage rows
        int NumEspionages = player.getOrderInfos(OffworldInterfaces.OrderType.ESPIONAGE).Count;
        int EspionageIndex = 0;
        // Each active espionage order is placed under the first resource its event changes. An
        // order whose event changes no resource is left out of every row.
        foreach (OffworldInterfaces.OrderInfo orderInfo in player.getOrderInfos(OffworldInterfaces.OrderType.ESPIONAGE))
        {
            OffworldInterfaces.EspionageType espionageType = (OffworldInterfaces.EspionageType)orderInfo.miData;
            string name = TEXT(mInfo.espionage(espionageType).meName);
            int progress = -1;
            if (mInfo.espionage(espionageType).miTime != 0)
            {
                progress = 100 - (orderInfo.miTime * 100 / mInfo.espionage(espionageType).miTime);
            }
            OffworldInterfaces.EventGameType eventGameType = mInfo.espionage(espionageType).meEventGame;
            OffworldInterfaces.InfoEventGame eventGame = mInfo.eventGame(eventGameType);
            OffworldInterfaces.ResourceType affectedResourceType = OffworldInterfaces.ResourceType.NONE;
            for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
            {
                if (eventGame.maiResourceChange[(int)resourceType] != 0)
                {
                    affectedResourceType = resourceType;
                    break;
                }
            }
            // The spool badge numbers only the orders that are placed, and only when the player
            // has more than one espionage order. Example: with three orders, the badges read 1, 2
            // and 3 in order-list order.
            if (affectedResourceType != OffworldInterfaces.ResourceType.NONE)
            {
                int index = activeEspionageRows[(int)affectedResourceType].Count;
                EspionageIndex++;
                string spoolBadge = (NumEspionages > 1) ? EspionageIndex.ToString() : null;
                // The order's action carries its order type and index, so clicking targets this
                // specific queued order. It is marked "active" once its progress is above zero.
                activeEspionageRows[(int)affectedResourceType].Add(new UIOrderInfo(index, name, GuiUtils.buildActionInfo(ItemType.ORDER, (int)orderInfo.meType, orderInfo.miIndex), progress.ToString(), (progress > 0) ? "active" : null, spoolBadge));
            }
        }

        for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            int index = (int)resourceType;
            // The row is read from the stored tab, its button states and orders are replaced, and
            // it is stored back into the same slot.
            UIEspionageRow row = mEspionageTab.espionageRows[index];
            string beautifyState = null;
            string sabotageState = null;
            // This repeats the button-state rule of buildEspionageRows, so the disabled states
            // follow the player's current ability to run each espionage type.
            for (OffworldInterfaces.EspionageType espionageType = 0; espionageType < mInfo.espionagesNum(); ++espionageType)
            {
                OffworldInterfaces.InfoEspionage infoEspionage = mInfo.espionage(espionageType);
                OffworldInterfaces.InfoEventGame eventGame = mInfo.eventGame(infoEspionage.meEventGame);
                if (eventGame.maiResourceChange[(int)resourceType] > 0)
                {
                    if (!player.canEspionage(espionageType, true))
                    {
                        sabotageState = "disabled";
                    }
                }
                else if (eventGame.maiResourceChange[(int)resourceType] < 0)
                {
                    if (!player.canEspionage(espionageType, true))
                    {
                        beautifyState = "disabled";
                    }
                }
            }
            row.shortageButtonState = beautifyState;
            row.surplusButtonState = sabotageState;
            row.aOrders = activeEspionageRows[(int)resourceType];
            mEspionageTab.espionageRows[index] = row;
        }
    }

    /// <summary>
    /// Refreshes the tab before returning it, so callers always receive current button states and
    /// order lists.
    /// </summary>
    public UIEspionageTab getEspionageTab()
    {
        updateEspionageTab();
        return mEspionageTab;
    }

    /// <summary>
    /// Builds one patent row for each patent type, in patent order, with name, help text and a
    /// patent action. The owner is left empty and the owner index set to -1 until updatePatentTab
    /// fills them.
    /// </summary>
    public List<UIPatentRow> buildPatentRows()
    {
        List<UIPatentRow> patentRows = new List<UIPatentRow>();
        // Every row starts with this same empty list as its orders. updatePatentTab gives each row
        // its own list.
        List<UIOrderInfo> b = new List<UIOrderInfo>();
        for (OffworldInterfaces.PatentType patentType = 0; patentType < mInfo.patentsNum(); ++patentType)
        {
            OffworldInterfaces.InfoPatent infoPatent = mInfo.patent(patentType);
            patentRows.Add(new UIPatentRow(TEXT(infoPatent.meName), HUDHelpText.BuildPatentInfo(patentType), null, GuiUtils.buildActionInfo(ItemType.PATENT, (int)patentType, 0), null, -1, b));
        }
        return patentRows;
    }

    /// <summary>
    /// Creates the patent tab and stores it in mPatentTab. The header comes from the first building
    /// type whose class issues patent orders.
    /// </summary>
    public void buildPatentTab()
    {
        OffworldInterfaces.BuildingType selectedBuildingType = OffworldInterfaces.BuildingType.NONE;
        string header = null;
        for (OffworldInterfaces.BuildingType buildingType = 0; buildingType < mInfo.buildingsNum(); ++buildingType)
        {
            if (mInfo.buildingClass(mInfo.building(buildingType).meClass).meOrderType == OffworldInterfaces.OrderType.PATENT)
            {
                selectedBuildingType = buildingType;
                header = TEXT(mInfo.building(buildingType).meName);
                break;
            }
        }
        List<UIIconButton> buttons = new List<UIIconButton>();
        buttons.Add(new UIIconButton(buttons.Count, "close", GuiUtils.buildActionInfo(ItemType.CLOSE_FLYOUT, 0, 0)));

        mPatentTab = new UIPatentTab(header, (int)selectedBuildingType, buildPatentRows(), buttons);
    }

    /// <summary>
    /// Refreshes the stored patent tab in place. It requires buildPatentTab to have run, because
    /// rows are looked up by patent index.
    /// </summary>
    public void updatePatentTab()
    {
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        List<List<UIOrderInfo>> activePatentOrders = new List<List<UIOrderInfo>>();
        for (OffworldInterfaces.PatentType patentType = 0; patentType < mInfo.patentsNum(); ++patentType)
        {
            activePatentOrders.Add(new List<UIOrderInfo>());
        }
        //patent rows
        int NumPatents = player.getOrderInfos(OffworldInterfaces.OrderType.PATENT).Count;
        int PatentIndex = 0;
        // Orders are grouped by the patent held in miData. The spool badge counts across all
        // patent orders and appears only when there is more than one.
        foreach (OffworldInterfaces.OrderInfo orderInfo in player.getOrderInfos(OffworldInterfaces.OrderType.PATENT))
        {
            OffworldInterfaces.PatentType patentType = (OffworldInterfaces.PatentType)orderInfo.miData;
            int progress = -1;
            if (mInfo.patent(patentType).miTime != 0)
            {
                progress = 100 - (orderInfo.miTime * 100 / mInfo.patent(patentType).miTime);
            }
            int index = activePatentOrders[(int)patentType].Count;
            PatentIndex++;
            string spoolBadge = (NumPatents > 1) ? PatentIndex.ToString() : null;
            activePatentOrders[(int)patentType].Add(new UIOrderInfo(index, TEXT(mInfo.patent(patentType).meName), GuiUtils.buildActionInfo(ItemType.ORDER, (int)orderInfo.meType, orderInfo.miIndex), progress.ToString(), (progress > 0) ? "active" : null, spoolBadge));
        }

        for (OffworldInterfaces.PatentType patentType = 0; patentType < mInfo.patentsNum(); ++patentType)
        {
            int index = (int)patentType;
            UIPatentRow row = mPatentTab.patentRows[index];
            string owner = null;
            OffworldInterfaces.PlayerType ownerType = mGame.getPatentPlayer(patentType);
            // A patent held by another player is shown as unowned while the active player can
            // still take it. Example: held by another player but still available gives no owner
            // text and an owner index equal to NONE.
            if (ownerType != APP.getActivePlayer() && APP.activePlayerClient().isPatentAvailable(patentType))
            {
                ownerType = OffworldInterfaces.PlayerType.NONE;
            }
            if (ownerType != OffworldInterfaces.PlayerType.NONE)
            {
                // The owner text names the holder, which may be the active player.
                owner = TEXT("TEXT_HUDINFO_PATENT_OWNED", mGame.playerClient(ownerType).getNameText());
            }
            row.owner = owner;
            row.ownerIndex = (int)ownerType;
            string buttonState = null;
            // The patent button is disabled whenever the player cannot currently patent this type.
            if (!player.canPatent(patentType, true))
            {
                buttonState = "disabled";
            }
            row.buttonState = buttonState;
            row.aOrders = activePatentOrders[(int)patentType];
            mPatentTab.patentRows[index] = row;
        }
    }

    public UIPatentTab getPatentTab()
    {
        updatePatentTab();
        return mPatentTab;
    }

    /// <summary>
    /// Builds one launch row for each resource, in resource order. Resources that cannot be traded
    /// get a placeholder row with type -1, so the row positions still match resource indices.
    /// </summary>
    private List<UILaunchRow> buildLaunchRows()
    {
        // Either shift key changes what canLaunch is asked, and the answer decides whether the
        // launch button is enabled.
        bool shiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());
        OffworldInterfaces.IMarketClient offworld = mGame.marketClient();

        List<UILaunchRow> launchRows = new List<UILaunchRow>();
        for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            OffworldInterfaces.InfoResource infoResource = mInfo.resource(resourceType);
            List<UIOrderInfo> aOrders = new List<UIOrderInfo>();
            if (infoResource.mbTrade)
            {
                string offworldButtonState = null;
                if (!player.canLaunch(resourceType, shiftDown, true))
                {
                    offworldButtonState = "disabled";
                }
                // The price label is the whole offworld price divided by 10, formatted as money,
                // with "k" appended.
                launchRows.Add(new UILaunchRow((int)resourceType, Utils.makeMoney(offworld.getWholeOffworldPrice(resourceType) / 10, true) + "k", GuiUtils.buildActionInfo(ItemType.LAUNCH, (int)resourceType, 0), offworldButtonState, aOrders));
            }
            else
            {
                launchRows.Add(new UILaunchRow(-1, null, null, null, aOrders));
            }
        }
        return launchRows;
    }

    /// <summary>
    /// Creates the offworld tab and stores it in mOffworldTab. The header comes from the first
    /// building whose class issues launch orders, taken in the order mInfo.buildings() yields them.
    /// </summary>
    public void buildOffworldTab()
    {
        OffworldInterfaces.BuildingType selectedBuildingType = OffworldInterfaces.BuildingType.NONE;
        string header = null;
        foreach (OffworldInterfaces.InfoBuilding infoBuilding in mInfo.buildings())
        {
            if (mInfo.buildingClass(infoBuilding.meClass).meOrderType == OffworldInterfaces.OrderType.LAUNCH)
            {
                selectedBuildingType = infoBuilding.meType;
                header = TEXT(infoBuilding.meName);
                break;
            }
        }

        List<UIIconButton> buttons = new List<UIIconButton>();
        buttons.Add(new UIIconButton(buttons.Count, "close", GuiUtils.buildActionInfo(ItemType.CLOSE_FLYOUT, 0, 0)));

        mOffworldTab = new UIOffworldTab(header, (int)selectedBuildingType, buildLaunchRows(), buttons);

    }

    /// <summary>
    /// Refreshes the stored offworld tab in place. It requires buildOffworldTab to have run, and it
    /// only touches rows of tradeable resources.
    /// </summary>
    public void updateOffworldTab()
    {
        bool shiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        OffworldInterfaces.IPlayerClient player = mGame.playerClient(APP.getActivePlayer());

        List<List<UIOrderInfo>> activeOffworldOrders = new List<List<UIOrderInfo>>();
        for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
        {
            activeOffworldOrders.Add(new List<UIOrderInfo>());
        }

        //launch rows
        int NumLaunchs = player.getOrderInfos(OffworldInterfaces.OrderType.LAUNCH).Count;
        int LaunchIndex = 0;
        // Launch orders are grouped by the resource held in miData. The spool badge counts across
        // all launch orders and appears only when there is more than one.
        foreach (OffworldInterfaces.OrderInfo orderInfo in player.getOrderInfos(OffworldInterfaces.OrderType.LAUNCH))
        {
            OffworldInterfaces.ResourceType resourceType = (OffworldInterfaces.ResourceType)orderInfo.miData;
            string repeatingState = null;
            // A repeating order shows "repeating" even while in progress. Other orders show
            // "active" once their progress is above zero.
            if (orderInfo.mbRepeat)
            {
                repeatingState = "repeating";
            }
            int progress = -1;
            if (mInfo.Globals.LAUNCH_TIME != 0)
            {
                progress = 100 - (orderInfo.miTime * 100 / mInfo.Globals.LAUNCH_TIME);
                if (repeatingState == null && progress > 0)
                {
                    repeatingState = "active";
                }
            }
            // The index is the order's position within its resource's list, while the spool badge
            // is its position among all launch orders.
            int index = activeOffworldOrders[(int)resourceType].Count;
            LaunchIndex++;
            string spoolBadge = (NumLaunchs > 1) ? LaunchIndex.ToString() : null;
            activeOffworldOrders[(int)resourceType].Add(new UIOrderInfo(index, "launch", GuiUtils.buildActionInfo(ItemType.ORDER, (int)orderInfo.meType, orderInfo.miIndex), progress.ToString(), repeatingState, spoolBadge));
        }

        foreach (OffworldInterfaces.InfoResource infoResource in mInfo.resources())
        {
            if (infoResource.mbTrade)
            {
                // Rows are looked up by the resource's miType. This relies on miType matching the
                // position at which buildLaunchRows added that resource's row.
                UILaunchRow row = mOffworldTab.launchRows[infoResource.miType];
                // The launch button state is recomputed with the current shift-key state, so
                // holding shift can change it between refreshes.
                row.offworldButtonState = player.canLaunch(infoResource.meType, shiftDown, true) ? null : "disabled";
                row.aOrders = activeOffworldOrders[infoResource.miType];
                mOffworldTab.launchRows[infoResource.miType] = row;
            }
        }
    }

    /// <summary>
    /// Refreshes the offworld tab before returning it, so the button states and order lists reflect
    /// the current game state.
    /// </summary>
    public UIOffworldTab getOffworldTab()
    {
        updateOffworldTab();
        return mOffworldTab;
    }
}
