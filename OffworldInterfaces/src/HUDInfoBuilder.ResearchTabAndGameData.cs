using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public partial class HUDInfoBuilder : TextHelpers
{
	/// <summary>
	/// Builds one research row for each pair of a resource and a technology whose
	/// mabResouceProduction flag is set for that resource. Resources form the outer loop and
	/// technologies the inner one, so rows are grouped by resource. A technology that flags two
	/// resources appears in two rows. getResearchRowInfo depends on this exact order to map a row
	/// index back to its technology and resource, so the two walks must stay identical.
	/// </summary>
	public List<UIResearchRow> buildResearchRows()
    {
        OffworldInterfaces.IPlayerClient client = mGame.playerClient(APP.getActivePlayer());
        
        List<UIResearchRow> aResearchRows = new List<UIResearchRow>();
        
        // Counts only the rows actually added. It becomes both the row's position and the index
        // that getResearchRowInfo later matches against.
        int rowIndex = 0;

        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); ++eResource)
        {
            OffworldInterfaces.InfoResource resourceInfo = mInfo.resource(eResource);

            for (OffworldInterfaces.TechnologyType eTech = 0; eTech < mInfo.technologiesNum(); ++eTech)
            {
                OffworldInterfaces.InfoTechnology infoTechnology = mInfo.technology(eTech);
                
                if (infoTechnology.mabResouceProduction[(int)eResource])
                {
                    string researchButtonState = null;

                    // The last valid level index is technologyLevelsNum() - 1. For example, with 4
                    // levels a technology whose researching level is already 3 has nothing left to
                    // queue, and its row shows as fully researched.
                    bool hasMoreLevelsAvailable = client.getTechnologyLevelResearching(eTech) < (OffworldInterfaces.TechnologyLevelType)(mInfo.technologyLevelsNum() - 1);
                    // The button is disabled either when no level is left or when the client
                    // refuses the level right after the one currently being researched. Because
                    // the check uses the researching level, queued levels count, not just
                    // discovered ones.
                    if (!hasMoreLevelsAvailable || !client.canResearch(eTech, client.getTechnologyLevelResearching(eTech) + 1, true))
                    {
                        researchButtonState = "disabled";
                    }

                    List<string> researchLevelFilledIns = new List<string>();

                    // Produces one state string per level, starting at LEVEL_1. With discovered
                    // level D and researching level R, levels up to D are "filled", D+1 is
                    // "researching" if it is at most R, D+2 to R are "queued", and anything above
                    // R is "empty".
                    for (OffworldInterfaces.TechnologyLevelType eTechLevel = OffworldInterfaces.TechnologyLevelType.LEVEL_1; eTechLevel < mInfo.technologyLevelsNum(); ++eTechLevel)
                    {
                        string filledInState = "empty";
                        if (eTechLevel <= client.getTechnologyLevelDiscovered(eTech))
                        {
                            filledInState = "filled";
                        }
                        else if (eTechLevel <= client.getTechnologyLevelResearching(eTech))
                        {
                            // Only the level just past the discovered one is in progress; any
                            // later level up to the researching level is waiting in the queue.
                            if (eTechLevel == client.getTechnologyLevelDiscovered(eTech) + 1)
                            {
                                filledInState = "researching";
                            }
                            else
                            {
                                filledInState = "queued";
                            }
                        }

                        researchLevelFilledIns.Add(filledInState);
                    }

                    string zResearchTitle = TEXT(mInfo.technology(eTech).meName);

                    string zResearchLevel = null;
                    if (!hasMoreLevelsAvailable)
                    {
                        zResearchLevel = TEXT("TEXT_HUDINFO_FULLY_RESEARCHED");
                    }
                    else
                    {
                        // The label names the researching level, which is the highest level
                        // requested so far, not the next undiscovered one.
                        zResearchLevel = TEXT(mInfo.technologyLevel(client.getTechnologyLevelResearching(eTech)).meName);
                    }

                    // The row starts with no orders. updateResearchTab replaces this list with the
                    // live research orders for the row's resource.
                    List<UIOrderInfo> aOrders = new List<UIOrderInfo>();

                    // The action string encodes a RESEARCH request carrying the technology index.
                    // When clicked, it asks for the level after the researching one.
                    aResearchRows.Add(new UIResearchRow(resourceInfo.mzType, rowIndex, TEXT(resourceInfo.meShortName), zResearchTitle, zResearchLevel, TEXT("TEXT_HUDINFO_RESEARCH_BUTTON"), GuiUtils.buildActionInfo(ItemType.RESEARCH, (int)eTech, 0), researchButtonState, researchLevelFilledIns, aOrders));

                    ++rowIndex;
                }
            }
        }

        return aResearchRows;
    }

    
    /// <summary>
    /// Creates mResearchTab, which updateResearchTab and getResearchTab later read and modify in
    /// place, so this method must run before either of them.
    /// </summary>
    public void buildResearchTab()
    {
        OffworldInterfaces.BuildingType eBuilding = OffworldInterfaces.BuildingType.NONE;
        string buildingName = null; 

        // Takes the first building whose class has the RESEARCH order type. If no building
        // qualifies, the title stays null and NONE is passed on as the building index.
        for (OffworldInterfaces.BuildingType building = 0; building < mInfo.buildingsNum(); ++building)
        {
            if (mInfo.buildingClass(mInfo.building(building).meClass).meOrderType == OffworldInterfaces.OrderType.RESEARCH)
            {
                buildingName = TEXT(mInfo.building(building).meName);
               
                eBuilding = building;
                break;
            }
        }

        List<UIResearchRow> aResearchRows = buildResearchRows();
        
        List<UIIconButton> frameButtons = new List<UIIconButton>();
        
        // The single close button takes index 0 because its index is read from the list count just
        // before it is added.
        frameButtons.Add(new UIIconButton(frameButtons.Count, "close", GuiUtils.buildActionInfo(ItemType.CLOSE_FLYOUT, 0, 0)));

        mResearchTab = new UIResearchTab
        (
            buildingName,
            (int)eBuilding,
            aResearchRows,
            frameButtons
        );
    }

    /// <summary>
    /// Refreshes every existing row's button state, level label, level pips and order list without
    /// rebuilding the rows. It relies on the row count and order matching what buildResearchRows
    /// produced.
    /// </summary>
    public void updateResearchTab()
    {
        OffworldInterfaces.IPlayerClient client = mGame.playerClient(APP.getActivePlayer());

        List<List<UIOrderInfo>> aaResearchOrders = new List<List<UIOrderInfo>>();
        
        // Creates one order list per resource index. This lets each order be placed into its
        // resource's list, and every row for that resource then points to it.
        for (OffworldInterfaces.ResourceType item = 0; (int)item < (int)mInfo.resourcesNum(); item++)
        {
            aaResearchOrders.Add(new List<UIOrderInfo>());
        }

        // The total number of RESEARCH orders. It only decides whether order badges get a number
        // at all: with a single order the count text stays null.
        int numUnqueued = client.getOrderInfos(OffworldInterfaces.OrderType.RESEARCH).Count;

        int ordersOfSameResource = 0;
        
        foreach (OffworldInterfaces.OrderInfo current in client.getOrderInfos(OffworldInterfaces.OrderType.RESEARCH))
        {
            // miData in a research order holds the technology index.
            OffworldInterfaces.TechnologyType technologyType = (OffworldInterfaces.TechnologyType)current.miData;
            OffworldInterfaces.InfoTechnology technology = mInfo.technology(technologyType);
            OffworldInterfaces.ResourceType resource = OffworldInterfaces.ResourceType.NONE;

            // An order is filed under the first resource its technology flags. Orders whose
            // technology flags no resource are left out of every list.
            for (OffworldInterfaces.ResourceType resourceType = 0; resourceType < mInfo.resourcesNum(); ++resourceType)
            {
                if (technology.mabResouceProduction[(int)resourceType])
                {
                    resource = resourceType;
                    break;
                }
            }

            if (resource != OffworldInterfaces.ResourceType.NONE)
            {
                int percentComplete = -1;

                // miTime on the order is the time remaining, and on the technology it is the full
                // time. For example, with a full time of 200 and 50 remaining, the result is 100 -
                // 5000 / 200 = 75. A technology with zero time keeps -1, which avoids division by
                // zero.
                if (mInfo.technology(technologyType).miTime != 0)
                {
                    percentComplete = 100 - current.miTime * 100 / mInfo.technology(technologyType).miTime;
                }
                
                // The order's position within its own resource's list, which is separate from the
                // running counter below.
                int orderIndex = aaResearchOrders[(int)resource].Count;

                // This counter runs across all resources in the order the client returns them.
                // With three orders, their badges read "1", "2" and "3" no matter which rows they
                // land in.
                ++ordersOfSameResource;

                string zCount = (numUnqueued > 1) ? ordersOfSameResource.ToString() : null;
                
                // Only orders with progress above zero get the "active" class. Queued orders at 0
                // percent, and zero-time technologies at -1, get none.
                aaResearchOrders[(int)resource].Add(new UIOrderInfo(orderIndex, "research", GuiUtils.buildActionInfo(ItemType.ORDER, (int)current.meType, current.miIndex), percentComplete.ToString(), (percentComplete > 0) ? "active" : null, zCount));
            }
        }

        for (int researchRow = 0; researchRow < mResearchTab.researchRows.Count; researchRow++)
        {
            UIResearchRow data = mResearchTab.researchRows[researchRow];
         
            // The row's technology and resource are found from its position, in build order.
            OffworldInterfaces.TechnologyType technology;
            OffworldInterfaces.ResourceType rowResource;
            // Re-walks the resource and technology pairs for every row, which costs resources
            // times technologies per row. This walk has to match the one in buildResearchRows.
            getResearchRowInfo(researchRow, out technology, out rowResource);
            
            string researchButtonState = null;

            // Uses the same rule as buildResearchRows, so a freshly built row and an updated row
            // show the same state.
            bool hasMoreLevelsAvailable = client.getTechnologyLevelResearching(technology) < (OffworldInterfaces.TechnologyLevelType)(mInfo.technologyLevelsNum() - 1);
            if (!hasMoreLevelsAvailable || !client.canResearch(technology, client.getTechnologyLevelResearching(technology) + 1, true))
            {
                researchButtonState = "disabled";
            }

            data.researchButtonState = researchButtonState;
            
            string researchLevel = null;
            if (!hasMoreLevelsAvailable)
            {
                researchLevel = TEXT("TEXT_HUDINFO_FULLY_RESEARCHED");
            }
            else
            {
                researchLevel = TEXT(mInfo.technologyLevel(client.getTechnologyLevelResearching(technology)).meName);
            }

            data.researchLevel = researchLevel;

            List<string> researchLevelFilledIns = new List<string>();

            // Uses the same level-to-state mapping as buildResearchRows. Any change here must be
            // mirrored there, or the pips would change after the first update.
            for (OffworldInterfaces.TechnologyLevelType level = OffworldInterfaces.TechnologyLevelType.LEVEL_1; level < mInfo.technologyLevelsNum(); ++level)
            {
                string filledInState = "empty";
                if (level <= client.getTechnologyLevelDiscovered(technology))
                {
                    filledInState = "filled";
                }
                else if (level <= client.getTechnologyLevelResearching(technology))
                {
                    if (level == client.getTechnologyLevelDiscovered(technology) + 1)
                    {
                        filledInState = "researching";
                    }
                    else
                    {
                        filledInState = "queued";
                    }
                }

                researchLevelFilledIns.Add(filledInState);
            }

            data.researchLevelFilledIn = researchLevelFilledIns;

            // All rows for the same resource receive the same list object, so each of them shows
            // every order filed under that resource.
            data.aOrders = aaResearchOrders[(int)rowResource];

            // Writing the row back keeps the list entry current even if UIResearchRow is a struct,
            // because a struct read from a List is a copy and changes to it would otherwise be
            // lost.
            mResearchTab.researchRows[researchRow] = data;
        }
    }
    
    /// <summary>
    /// Repeats the walk of buildResearchRows, counting only pairs whose production flag is set, and
    /// returns as soon as the count reaches researchRow. If the index lies beyond the last row,
    /// both outputs stay at their default zero values.
    /// </summary>
    private void getResearchRowInfo(int researchRow, out OffworldInterfaces.TechnologyType eRowTech, out OffworldInterfaces.ResourceType eRowResource)
    {
        eRowTech = default(OffworldInterfaces.TechnologyType);
        eRowResource = default(OffworldInterfaces.ResourceType);
        int rowIndex = 0;
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); ++eResource)
        {
            for (OffworldInterfaces.TechnologyType eTech = 0; eTech < mInfo.technologiesNum(); ++eTech)
            {
                if (mInfo.technology(eTech).mabResouceProduction[(int)eResource])
                {
                    if (rowIndex == researchRow)
                    {
                        eRowTech = eTech;
                        eRowResource = eResource;
                        return;
                    }
                    ++rowIndex;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the tab before returning it, so callers always get the current state. mResearchTab
    /// must already exist from buildResearchTab.
    /// </summary>
    public UIResearchTab getResearchTab()
    {
        updateResearchTab();

        return mResearchTab;
    }
    
    /// <summary>
    /// Collects the active player's money, claims and HQ state, and gathers every other HUD section
    /// from its own builder into one UIGameData. Builders passed inline in the constructor call run
    /// in argument order.
    /// </summary>
    public UIGameData buildGameData()
    {
        OffworldInterfaces.IPlayerClient client = mGame.playerClient(APP.getActivePlayer());
        string zMoney = Utils.makeMoney(client.getMoney(), false, false);
        string zClaims = Utils.addCommas(client.getClaims());
        string zShouldStore = null;

        List<UITeamInfo> teamList = buildTeamList();

        List<UISelectedOptionInfo> selectedOptionList = this.guiUpdateSelectedOptionList();

        List<UIBuildingOrderInfo> buildingOrderList = this.guiUpdateBuildingOrderList();

        UIAuctionInfo auctionInfo = this.guiUpdateAuctionInfo();
        UIClaimButtonInfo claimButtonInfo = this.guiUpdateClaimButtonInfo();

        UIScanInfo scanInfo = this.guiGetScanInfo();

        UIResourceTradeInfo resourceTradeInfo = this.guiGetResourceTradeInfo();

        List<UIBuildingInfo> extraBuildings = this.buildExtraBuildings();
        UIFrankensteinInfo frankensteinInfo = this.getFrankensteinInfo();
        UIColonyShareInfo colonyShareInfo = this.buildColonyShareInfo();

        string selectedName = this.buildSelectedName();

        // Stays NONE when nothing is selected. Otherwise it takes the order type of the selected
        // building's class, so the UI can show that building's order controls.
        OffworldInterfaces.OrderType selectedOrderMode = OffworldInterfaces.OrderType.NONE;

        OffworldInterfaces.IBuildingClient selectedBuilding = mListener.GetSelectedBuilding();
        if (selectedBuilding != null)
        {
            selectedOrderMode = mInfo.buildingClass(selectedBuilding.getClass()).meOrderType;
        }

        string zHQName = null;
        string zHQLevel = null;
        string zUpgradeText = null;
        string zUpgradeAction = null;
        string zActionButtonState = null;

        OffworldInterfaces.IHQClient hq = GameHelpers.getStartingHQ(APP.getActivePlayer());
        // Without a starting HQ, all HQ fields stay null. With one, the upgrade button is hidden
        // at maximum level, disabled when an upgrade is not possible right now, and otherwise left
        // with a null state.
        if (hq != null)
        {
            zHQName = TEXT(mInfo.HQ(hq.getOriginalType()).meName);

            zHQLevel = TEXT("TEXT_HUDINFO_HQ_LEVEL", TextExtensions.ToText(mInfo.HQLevel(hq.getLevel()).meName));

            zUpgradeText = TEXT("TEXT_HUDINFO_UPGRADE");

            zUpgradeAction = GuiUtils.buildActionInfo(ItemType.UPGRADE, hq.getID(), 0);

            zActionButtonState = null;

            if (hq.isMaxUpgrade())
            {
                zActionButtonState = "hidden";
            }
            else if (!hq.canUpgrade(true))
            {
                zActionButtonState = "disabled";
            }
        }

        UIGameData data = new UIGameData
            (
                zMoney,
                zClaims,
                zShouldStore,
                selectedName,
                zHQName,
                zHQLevel,
                zUpgradeText,
                zUpgradeAction,
                zActionButtonState,
                GuiUtils.buildActionInfo(ItemType.BUILDING_TOGGLE, mListener.getBuildingToggle() ? 1 : 0, 0),
                TEXT("TEXT_HUD_RESOURCES"),
                TEXT("TEXT_HUD_RATE"),
                TEXT("TEXT_HUD_QUANTITY"),
                TEXT("TEXT_HUD_PRICE"),
                1,
                (int)selectedOrderMode,
                (int)mListener.getActiveScreenType(),
                teamList,
                selectedOptionList,
                buildingOrderList,
                extraBuildings,
                auctionInfo,
                claimButtonInfo,
                scanInfo,
                resourceTradeInfo,
                frankensteinInfo,
                colonyShareInfo,
                buildColonyComponentInfo(),
                buildDebtData(),
                buildWorldDisplayInfo(),
                buildWorldTipInfo(),
                buildPlacementPreview(),
                buildMenuBarInfo(),
                buildTaskList(),
                buildBlackMarketInfo()
            );

        return data;
    }

    public UIMouseoverData buildGameMouseover()
    { 
        return new UIMouseoverData(guiGetObjectCostInfo());
    }
    
    /// <summary>
    /// Fills the scan tooltip for a highlighted resource or geothermal scan. Any other highlight
    /// leaves every string empty and the level list empty.
    /// </summary>
    public UIScanMouseover buildScanMouseover()
    {
        string zIcon = string.Empty;
        string zTitle = string.Empty;
        string zName = string.Empty;
        string zCount = string.Empty;
        string zFoundText = string.Empty;
        List<UIScanResourceLevel> aLevels = new List<UIScanResourceLevel>();

        if (mListener.getHighlightItemType() == ItemType.SCAN_RESOURCE)
        {
            OffworldInterfaces.ResourceType eResource = (OffworldInterfaces.ResourceType)mListener.getHighlightItemData1();

            OffworldInterfaces.InfoResource infoResource = mInfo.resource(eResource);
            
            zIcon = infoResource.mzInlineIcon;
            zTitle = TEXT(infoResource.meName);

            // Holds one counter per resource level type, indexed by the level's numeric value,
            // with every counter starting at zero.
            int[] aiTileCounts = Enumerable.ToArray(Enumerable.Repeat<int>(0, (int)mInfo.resourceLevelsNum()));

            // Only visible tiles with no owner are counted.
            IEnumerable<OffworldInterfaces.ITileClient> ownedTiles = APP.activePlayerClient().getVisibleTiles().Where((OffworldInterfaces.ITileClient tile) =>
            {
                return tile.getOwner() == OffworldInterfaces.PlayerType.NONE;
            });

            // count tiles for each resource level
            foreach (OffworldInterfaces.ITileClient current in ownedTiles)
            {
                List<bool> aUsed;
                // The resource counts only where the tile reports it as used. The level is read
                // only after this, so tiles lacking the resource are never counted at all.
                current.getResourceLevels(out aUsed, false);
                
                if (aUsed[(int)eResource])
                {
                    OffworldInterfaces.ResourceLevelType eResourceLevel = current.getResourceLevel(eResource, false);
                    
                    ++aiTileCounts[(int)eResourceLevel];
                }
            }
            
            int totalCount = 0;

            // Walks the level types in info order and skips NONE. A trace level is listed only
            // when at least one tile has it. For example, counts of 3 low and 2 medium with 0
            // trace give two entries and a total of 5.
            foreach (OffworldInterfaces.InfoResourceLevel item in mInfo.resourceLevels())
            {
                if (item.meType == OffworldInterfaces.ResourceLevelType.NONE)
                {
                    continue;
                }

                int tileCount = aiTileCounts[item.miType];

                if (tileCount == 0 && item.mzType == "RESOURCELEVEL_TRACE")
                {
                    continue;
                }

                totalCount += tileCount;

                string zIconCount = aiTileCounts[item.miType].ToString();

                aLevels.Add(new UIScanResourceLevel(GuiUtils.buildResourceLevelString(eResource, item.meType), zIconCount, tileCount + " " + TEXT(item.meName)));
            }

            string zTotalCount = totalCount.ToString();

            zCount = TEXT("TEXT_HUDINFO_RESOURCE_NAME_COUNT", TextExtensions.ToText(zTotalCount), TextExtensions.ToText(infoResource.meName));
            zName = TEXT("TEXT_HUDINFO_RESOURCE_COUNT", TextExtensions.ToText(zTotalCount));
            zFoundText = TEXT("TEXT_HUDINFO_RESOURCE_COUNT_FOUND", TextExtensions.ToText(zTotalCount));
        }
        else if (mListener.getHighlightItemType() == ItemType.SCAN_GEOTHERMAL)
        {
            // The geothermal tooltip has no icon. It counts geothermal tiles among the visible
            // unowned tiles and reuses the shared count and found texts.
            zIcon = null;
            zTitle = TEXT("TEXT_HUDINFO_GEOTHERMAL_VENT");

            int numVents = 0;

            IEnumerable<OffworldInterfaces.ITileClient> ownedTiles = APP.activePlayerClient().getVisibleTiles().Where((OffworldInterfaces.ITileClient tile) =>
            {
                return tile.getOwner() == OffworldInterfaces.PlayerType.NONE;
            });

            foreach (OffworldInterfaces.ITileClient current in ownedTiles)
            {
                if (current.isGeothermal())
                {
                    ++numVents;
                }
            }

            string zVentsCount = numVents.ToString();

            zCount = TEXT("TEXT_HUDINFO_RESOURCE_GEOTHERMAL_COUNT", TextExtensions.ToText(zVentsCount));
            zName = TEXT("TEXT_HUDINFO_RESOURCE_COUNT", TextExtensions.ToText(zVentsCount));
            zFoundText = TEXT("TEXT_HUDINFO_RESOURCE_COUNT_FOUND", TextExtensions.ToText(zVentsCount));
        }

        UIScanMouseover data = new UIScanMouseover(zIcon, zTitle, zCount, zName, zFoundText, aLevels);

        return data;
    }

    /// <summary>
    /// getDebt is negated for display and for the check. For example, a value of -500 shows 500
    /// with the pay button enabled, while 0 or any positive value disables the button.
    /// </summary>
    private UIDebtData buildDebtData()
    {
        OffworldInterfaces.IPlayerClient client = mGame.playerClient(APP.getActivePlayer());

        string zActionButtonState = (-client.getDebt() > 0) ? null : "disabled";

        UIDebtData data = new UIDebtData(Utils.makeMoney(-client.getDebt(), false, false), GuiUtils.buildActionInfo(ItemType.DEBT, 0, 0), TEXT("TEXT_HUDINFO_PAY_DEBT"), GuiUtils.buildActionInfo(ItemType.PAY_DEBT, 0, 0), zActionButtonState);

        return data;
    }

    /// <summary>
    /// Unity's WorldToScreenPoint measures y from the bottom of the screen, so y is flipped to
    /// measure from the top. For example, a point at screen y 300 on a 1080-pixel-high screen gives
    /// 780. The world point is first moved 5 units along the world's forward axis.
    /// </summary>
    private void getWorldDisplayLocation(OffworldInterfaces.ITileClient tile, out int x, out int y)
    {
        Vector3 offsetToBuilding = Vector3.forward * 5f;	// shift work tip to be farther away from center

        Vector3 screenCoords = Camera.main.WorldToScreenPoint(tile.getWorldPosition() + offsetToBuilding);

        x = (int)screenCoords.x;
        y = (int)(Screen.height - screenCoords.y);
    }

    /// <summary>
    /// Builds the hover tooltip for a bare tile. If any gating condition fails or the tile is
    /// missing, position -1,-1 is returned with null owner text and an empty description and
    /// resource list. terrainText is never set here.
    /// </summary>
    private UIWorldDisplayInfo buildTileDisplay()
    {
        int x = -1;
        
        int y = -1;
        
        string ownerText = null;
        
        string terrainText = null;
        
        StringBuilder descriptionString = APP.PoolManager.AcquireScratchStringBuilder();
        
        List<UIWorldDisplayResourceInfo> resourceData = new List<UIWorldDisplayResourceInfo>();

        // Three conditions must all hold: the plain tile-picking mode (NONE: no claim, HQ, building
        // or sabotage target pending), a hovered tile, and tile hover tips enabled.
        if (mListener.getSelectionManager().GetSelectionType() == MSelectionManager.SelectionType.NONE
            && mListener.getHighlightItemType() == ItemType.TILE
            && mListener.isTileHoverShow())
        {
            OffworldInterfaces.ITileClient tile = mGame.tileClient(mListener.getHighlightItemData1());

            if (tile != null)
            {
                getWorldDisplayLocation(tile, out x, out y);

                OffworldInterfaces.PlayerType owner = tile.getOwner();
                
                OffworldInterfaces.IPlayerClient ownerClient = null;
                
                // Owner text appears only for an owned tile whose owner has an HQ. It combines an
                // HQ icon span with the owner's name span, both tagged with a player class.
                if (owner != OffworldInterfaces.PlayerType.NONE)
                {
                    ownerClient = mGame.playerClient(owner);
                    
                    OffworldInterfaces.HQType ownerHQ = ownerClient.getHQ();
                    
                    if (ownerHQ != OffworldInterfaces.HQType.NONE)
                    {
                        ownerText = GuiUtils.buildSpan(null, "icon smallIcon " + mInfo.HQ(ownerHQ).mzType + " player-" + owner) + TEXT("TEXT_HUDINFO_PLAYER_OWNED", TextExtensions.ToText(GuiUtils.buildSpan(ownerClient.getNameText().Evaluate(TextManager.CurrentLanguage), "player-" + owner)));
                    }
                }

                descriptionString.AppendLine(TEXT("TEXT_HUDINFO_TERRAIN_TITLE", TextExtensions.ToText(mInfo.terrain(tile.getTerrain()).meName)));
                descriptionString.AppendLine(TEXT("TEXT_HUDINFO_HEIGHT_TITLE",	TextExtensions.ToText(mInfo.height(tile.getHeight()).meName)));
                descriptionString.AppendLine(TEXT("TEXT_HUDINFO_WIND_TITLE",	TextExtensions.ToText(mInfo.wind(tile.getWind()).meName)));

                if (tile.getIce() != OffworldInterfaces.IceType.NONE)	// do not display "Subsurface Ice: None" -- only bother when it is a positive info
                {
                    descriptionString.AppendLine(TEXT("TEXT_HUDINFO_ICE_TITLE",	TextExtensions.ToText(mInfo.ice(tile.getIce()).meName)));
                }

                // Geothermal and resource deposit lines are added only when the tile is currently
                // visible to the active player. Terrain, height, wind, ice and coordinates are
                // shown regardless.
                if (tile.getVisibility(APP.getActivePlayer()) == OffworldInterfaces.VisibilityType.VISIBLE)
                {
                    if (tile.isGeothermal())
                    {
                        descriptionString.AppendLine(TEXT("TEXT_HUDINFO_GEOTHERMAL_VENT"));
                    }

                    List<bool> used = new List<bool>();
                    // first build the "used" array
                    for (OffworldInterfaces.ResourceType resource = 0; resource < mInfo.resourcesNum(); ++resource)
                    {
                        used.Add(false);
                    }
                    // build hover tip
                    for (OffworldInterfaces.ResourceType resource = 0; resource < mInfo.resourcesNum(); ++resource)
                    {
                        // Each resource with a level above NONE becomes a separate icon entry
                        // rather than a line of description text.
                        OffworldInterfaces.ResourceLevelType eResource = tile.getResourceLevel(resource, false);

                        if (eResource > OffworldInterfaces.ResourceLevelType.NONE)
                        {
                            resourceData.Add(new UIWorldDisplayResourceInfo(GuiUtils.resourceIconAndText(resource, GuiUtils.IconSize.SMALL), TEXT("TEXT_HUDINFO_RESOURCE_DEPOSIT", TextExtensions.ToText(mInfo.resourceLevel(eResource).meName))));
                        }
                    }
                }                

                // The coordinates line has no line break after it, so the module branch begins
                // with AppendLine to end that line before adding more text.
                descriptionString.Append(TEXT("TEXT_HUDINFO_TILE_COORDINATES", TextExtensions.ToText(tile.getX()), TextExtensions.ToText(tile.getY())));


                if (tile.isModule())
                {
                    descriptionString.AppendLine();

                    OffworldInterfaces.IModuleClient moduleClient = tile.moduleClient();
                    descriptionString.AppendLine(TEXT("TEXT_HUDINFO_MODULE_TITLE", TextExtensions.ToText(mInfo.module(moduleClient.getType()).meName)));
                    descriptionString.AppendLine();

                    // Population and jobs are game-wide values, shown only on shuttle modules. The
                    // growth variant is used only while growth progress is not zero.
                    if (mInfo.module(moduleClient.getType()).mbShuttle)
                    {
                        if (mGame.getGrowthProgress() != 0)
                        {
                            descriptionString.AppendLine(TEXT("TEXT_HUDINFO_POPULATION_GROWTH_TITLE",	TextExtensions.ToText(mGame.getPopulation()), TextExtensions.ToText(mGame.getMaxPopulation()), TextExtensions.ToText(mGame.getGrowthProgress()), TextExtensions.ToText(1000)));
                        }
                        else
                        {
                            descriptionString.AppendLine(TEXT("TEXT_HUDINFO_POPULATION_TITLE",	TextExtensions.ToText(mGame.getPopulation()), TextExtensions.ToText(mGame.getMaxPopulation())));
                        }
                        descriptionString.AppendLine(TEXT("TEXT_HUDINFO_JOBS_TITLE",	TextExtensions.ToText(mGame.getLabor())));
                    }
                }
            }
        }

        // Line endings are converted so the LansaNix view renders the breaks.
        UIWorldDisplayInfo displayInfo = new UIWorldDisplayInfo(x, y, ownerText, terrainText, GuiUtils.ConvertToSolrovioLineEndings(descriptionString.ToString()), resourceData);

        return displayInfo;
    }
    
    /// <summary>
    /// Hands off to buildTileDisplay only when a tile is hovered, tile tips are on, and the tile
    /// holds neither a building nor a construction site. Every other case returns the empty info
    /// with position -1,-1.
    /// </summary>
    private UIWorldDisplayInfo buildWorldDisplayInfo()
    {
        int x = -1;
        
        int y = -1;
        
        string ownerText = null;
        
        string terrainText = null;
        
        string descriptionText = null;
        
        List<UIWorldDisplayResourceInfo> resourceData = new List<UIWorldDisplayResourceInfo>();

        if (mListener.getHighlightItemType() == ItemType.TILE)
        {
            if (mListener.isTileHoverShow())
            {
                OffworldInterfaces.ITileClient tile = mGame.tileClient(mListener.getHighlightItemData1());
                
                if (!tile.isBuilding() && !tile.isConstruction())
                {
                    return buildTileDisplay();
                }
            }
        }

        return new UIWorldDisplayInfo(x, y, ownerText, terrainText, descriptionText, resourceData);
    }
    
    /// <summary>
    /// An iBuildingID of -1 means there is no live building, so the takeover time stays 0. The
    /// owner's name is added to the building name only when the owner is not the active player and
    /// no takeover is running. The icon is always the building's image asset.
    /// </summary>
    private void buildWorldTipBuildingNameAndIcon(OffworldInterfaces.BuildingType eBuilding, int iBuildingID, OffworldInterfaces.PlayerType eOwner, out string buildingName, out string buildingIcon)
    {
        OffworldInterfaces.InfoBuilding building = mInfo.building(eBuilding);
        
        OffworldInterfaces.IBuildingClient buildingClient = null;
        
        OffworldInterfaces.ITileClient tile = null;
        
        int takeoverTime = 0;
        
        if (iBuildingID != -1)
        {
            buildingClient = mGame.buildingClient(iBuildingID);
            tile = buildingClient.tileClient();
            takeoverTime = tile.getTakeoverTime();
        }
        
        buildingName = TEXT(building.meName);
        
        if (eOwner != APP.getActivePlayer() && takeoverTime == 0)
        {
            buildingName = TEXT("TEXT_HUDINFO_BUILDING_OWNER", TextExtensions.ToText(building.meName), TextExtensions.ToText(GuiUtils.buildSpan(mGame.playerClient(eOwner).getNameText().Evaluate(TextManager.CurrentLanguage), "player-" + eOwner)));
        }
        
        buildingIcon = building.mzImageAsset;
    }
    
    /// <summary>
    /// Appends status lines and timer badges to the caller's lists. The ref outputs change only
    /// when a condition sets them, so the caller's starting values remain otherwise.
    /// </summary>
    private void buildWorldTipBuildingStatus(OffworldInterfaces.ITileClient tile, ref List<string> aStatuses, ref List<UIWorldTipBuildingStatusInfo> aBuildingStatus, out string originalOwner, ref string bannerType, ref string buildingStatus, ref BuildingDisabledType eDisabled)
    {
        originalOwner = null;
        
        int negativeStatuses = 0;
        
        if (tile.isBuilding())
        {
            OffworldInterfaces.IBuildingClient building = tile.buildingClient();
            
            // A switched-off building is marked disabled and inactive at once, whatever the other
            // statuses are.
            if (building.isOff())
            {
                OffworldInterfaces.InfoBuilding buildingInfo = mInfo.building(tile.getBuildingType());
                
                aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_TURNED_OFF", TextExtensions.ToText(buildingInfo.meName)), "off"));
                
                eDisabled = BuildingDisabledType.DISABLED;
                
                buildingStatus = "inactive";
            }
        }
        
        if (tile.isFrozen())
        {
            if (tile.isConstruction())
            {
                aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_STOPPED_SABOTAGE_CONSTRUCTION"), GuiUtils.SpanClassType.NEGATIVE));
            }   
            else if (tile.isBuilding())
            {
                aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_STOPPED_SABOTAGE_PRODUCTION"), GuiUtils.SpanClassType.NEGATIVE));
            }
            
            // Frozen tiles get a timer badge in seconds, computed from the remaining frozen turns.
            aBuildingStatus.Add(new UIWorldTipBuildingStatusInfo("frozen", Utils.getSecondsFromTurns(tile.getFrozenTime(), mGame) + "s"));
        }
        if (tile.isDouble())
        {
            aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_DOUBLE_SABOTAGE"), GuiUtils.SpanClassType.POSITIVE));
        }
        if (tile.isHalf())
        {
            aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_HALF_SABOTAGE"), GuiUtils.SpanClassType.NEGATIVE));
        }
        if (tile.isOverload())
        {
            aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_OVERLOAD_SABOTAGE"), GuiUtils.SpanClassType.NEGATIVE));
        }
        if (tile.isVirus())
        {
            aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_VIRUS_SABOTAGE"), GuiUtils.SpanClassType.NEGATIVE));
        }

        bool bIsMutiny = false;
        
        int takeoverTime = tile.getTakeoverTime();
        
        // A non-zero takeover time means a mutiny is in progress, and the original owner line
        // always names the real owner. Mutinying a building yourself only adds a positive status
        // with the time. Only a mutiny against the tile by another player adds a timer badge and
        // sets bIsMutiny.
        if (takeoverTime != 0)
        {
            OffworldInterfaces.PlayerType eRealOwner = tile.getRealOwner();

            originalOwner = TEXT("TEXT_HUDINFO_ORIGINALLY_OWNED_BY", TextExtensions.ToText(GuiUtils.buildSpan(mGame.playerClient(eRealOwner).getNameText().Evaluate(TextManager.CurrentLanguage), "player-" + eRealOwner)));
            
            if (tile.getOwner() == APP.getActivePlayer())
            {
                aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_YOU_MUTINIED", TextExtensions.ToText(Utils.getSecondsFromTurns(takeoverTime, mGame))), GuiUtils.SpanClassType.POSITIVE));
            }
            else
            {
                aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_MUTINY"), GuiUtils.SpanClassType.NEGATIVE));
                
                aBuildingStatus.Add(new UIWorldTipBuildingStatusInfo("mutiny", Utils.getSecondsFromTurns(takeoverTime, mGame) + "s"));
                
                bIsMutiny = true;
            }
        }
        
        // A defensive sabotage is listed only when it is revealed to the active team.
        if (tile.isRevealDefendSabotage(APP.getActiveTeam()))
        {
            OffworldInterfaces.SabotageType eDefendSabotage = tile.getDefendSabotage();
            
            if (eDefendSabotage != OffworldInterfaces.SabotageType.NONE)
            {
                aStatuses.Add(GuiUtils.buildSpan(TEXT("TEXT_HUDINFO_PROTECTED_BY", TextExtensions.ToText(mInfo.sabotage(eDefendSabotage).meName)), GuiUtils.SpanClassType.POSITIVE));
            }
        }

        // When the mutiny flag is set, the banner turns negative and the building is shown
        // disabled and inactive. Otherwise the caller's banner, disabled state and status are left
        // as they were, except where a switched-off building already changed them.
        if (bIsMutiny || negativeStatuses != 0)
        {
            bannerType = "negative";

            eDisabled = BuildingDisabledType.DISABLED;
        }
        
        if (bIsMutiny || negativeStatuses != 0)
        {
            buildingStatus = "inactive";
        }
    }
}
