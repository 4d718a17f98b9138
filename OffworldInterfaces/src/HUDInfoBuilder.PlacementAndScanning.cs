/*
 * Builds the view-model objects that the HUD shows from the current game state. These cover
 * tooltips for hovered tiles, previews while a building, HQ or claim is being placed, the menu-bar
 * clock and speed buttons, the name text for the current selection, and the scan panel.
 * buildWorldTipInfo and buildPlacementPreview read the listener's highlighted item and selection
 * mode and hand off to one builder per case. When no case matches, they return an object with -1
 * coordinates, null text and empty lists. guiGetScanInfo assembles the scan panel from
 * buildScanResources, buildFoundOrderInfo and buildRevealMapGameMode. Every method reads the
 * shared mGame, mInfo, APP and mListener members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OffworldInterfaces;

public partial class HUDInfoBuilder : TextHelpers
{
    /// <summary>
    /// Builds the tooltip for a tile holding an HQ. The body has a production section, then a
    /// life-support section, then a one-line list of the tile's resource levels, and each part
    /// appears only when it has lines. The height, wind, action, mod and status fields stay null or
    /// empty, because an HQ tip fills none of them.
    /// </summary>
    private UIWorldTipInfo buildHQWorldTipInfo(ITileClient tile)
    {
        int tileX = -1;
        int tileY = -1;
        string tileName = null;
        string type = null;
        string mouseoverInfo = null;
        string progressInfo = null;
        string icon = null;
        string heightText = null;
        string windText = null;
        string resourceLevelText = null;
        string tileOwnerText = null;
        List<string> actions = new List<string>();
        List<string> modTargets = new List<string>();
        List<string> modDetails = new List<string>();
        List<UIWorldTipBuildingStatusInfo> buildingStatuses = new List<UIWorldTipBuildingStatusInfo>();
        List<UIWorldTipResourceInfo> resourceData = new List<UIWorldTipResourceInfo>();
        List<UIWorldTipResourceInfo> lifeData = new List<UIWorldTipResourceInfo>();

        // The HQ is found through the tile's HQ id, and its name and icon come from the info for
        // getOriginalType.
        IHQClient hq = this.mGame.hqClient(tile.getHQID());
        InfoHQ infoHQ = this.mInfo.HQ(hq.getOriginalType());
        PlayerType owner = hq.getOwner();
        IPlayerClient player = this.mGame.playerClient(owner);
        this.getWorldDisplayLocation(tile, out tileX, out tileY);
        type = "hq";
        tileName = TEXT("TEXT_HUDINFO_HQ_LEVEL", new ITextVariable[] { this.mInfo.HQLevel(hq.getLevel()).meName.ToText(), infoHQ.meName.ToText() });
        // For another player's HQ, the title also names the owner. The owner's name is evaluated
        // in the current language and wrapped in a span with class "player-" plus the owner's enum
        // name, so its styling follows the player.
        if (owner != this.APP.getActivePlayer()) {
            tileName = TEXT("TEXT_HUDINFO_HQ_LEVEL_OWNER", new ITextVariable[] { this.mInfo.HQLevel(hq.getLevel()).meName.ToText(), infoHQ.meName.ToText(), GuiUtils.buildSpan(player.getNameText().Evaluate(TextManager.CurrentLanguage), "player-" + owner.ToString()).ToText()});
        }
          
        // The icon is an empty span, so its look comes only from its classes: the HQ's type string
        // and the owner's player class.
        icon = GuiUtils.buildSpan(string.Empty, "icon " + infoHQ.mzType + " player-" + owner.ToString());
        List<string> resourceLevelLines = new List<string>();
        List<string> productionLines = new List<string>();
        List<string> lifeSupportLines = new List<string>();
        // A single pass over every resource fills three separate lists. They are written out
        // afterwards in a fixed order, so each section stays together instead of mixing resources
        // line by line.
        for (ResourceType resourceType = ResourceType.FIRST; resourceType < this.mInfo.resourcesNum(); resourceType++) {
            InfoResource infoResource = this.mInfo.resource(resourceType);
            // Passes false for the second argument, as buildSelectedName does. The placement
            // preview passes the player's adjacent-mining flag instead.
            ResourceLevelType resourceLevel = tile.getResourceLevel(resourceType, false);
            if (resourceLevel != ResourceLevelType.NONE) {
                resourceLevelLines.Add(GuiUtils.getHTMLIcon(resourceType, GuiUtils.IconSize.SMALL) + TEXT(this.mInfo.resourceLevel(resourceLevel).meName) + " " + TEXT(infoResource.meName));
            }
            int productionRate = hq.resourceBonus(resourceType);
            int lifeSupportRate = hq.lifeSupport(resourceType);
            // Only a positive production bonus is listed. Any nonzero life-support value is
            // listed, negated before formatting and styled as negative, so consumption reads as a
            // loss.
            if (productionRate > 0) {
                string rateString = Utils.getRateString(productionRate);
                productionLines.Add(GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL) + GuiUtils.buildSpan(rateString, GuiUtils.SpanClassType.POSITIVE));
            }
            if (lifeSupportRate != 0) {
                lifeSupportLines.Add(GuiUtils.resourceIconAndText(resourceType, GuiUtils.IconSize.SMALL) + GuiUtils.buildSpan(Utils.getRateString(-lifeSupportRate), GuiUtils.SpanClassType.NEGATIVE));
            }
        }
        // mouseoverInfo starts as null and addLineToListBR builds it up. If all three lists are
        // empty, it is still null when returned.
        if (productionLines.Count > 0) {
            mouseoverInfo = Utils.addLineToListBR(mouseoverInfo, TEXT("TEXT_HUDINFO_PRODUCES_TITLE"));
            foreach (string line in productionLines) {
                mouseoverInfo = Utils.addLineToListBR(mouseoverInfo, line);
            }
        }
        if (lifeSupportLines.Count > 0) {
            mouseoverInfo = Utils.addLineToListBR(mouseoverInfo, TEXT("TEXT_HUDINFO_LIFE_SUPPORT_TITLE"));
            foreach (string line in lifeSupportLines) {
                mouseoverInfo = Utils.addLineToListBR(mouseoverInfo, line);
            }
        }
        if (resourceLevelLines.Count > 0) {
            // An extra break sets the resource-level summary apart, and the levels are joined into
            // one comma-and list on a single line.
            mouseoverInfo = Utils.addNewLineBR(mouseoverInfo);
            mouseoverInfo = Utils.addLineToListBR(mouseoverInfo, GuiUtils.buildCommaAndList(resourceLevelLines));
        }
        return new UIWorldTipInfo(tileX, tileY, tileName, type, mouseoverInfo, progressInfo, icon, heightText, windText, resourceLevelText, tileOwnerText, actions, modTargets, modDetails, buildingStatuses, resourceData, lifeData);
    }

    /// <summary>
    /// Picks a tooltip for the hovered tile. A building is checked first, then an HQ, then a
    /// construction. The special-building test uses the type visible to the active team, so the tip
    /// matches what that team sees. A construction hidden from the active player falls through to
    /// the empty result, as does any other tile or a hover with tile tips turned off. A damaged
    /// construction gets the destroyed tip instead of the construction tip.
    /// </summary>
    private UIWorldTipInfo buildWorldTipInfo()
    {
        if (this.mListener.getHighlightItemType() == ItemType.TILE && this.mListener.isTileHoverShow()) {
            ITileClient tileClient = this.mGame.tileClient(this.mListener.getHighlightItemData1());
            if (tileClient.isBuilding()) {
                IBuildingClient buildingClient = this.mGame.buildingClient(tileClient.getBuildingID());
                if (Utils.isBuildingSpecial(buildingClient.getVisibleType(this.APP.getActiveTeam()))) {
                    return this.buildSpecialBuildingWorldTipInfo(tileClient);
                }
                return this.buildNormalBuildingWorldTipInfo(tileClient);
            }
            else {
                if (tileClient.isHQ()) {
                    return this.buildHQWorldTipInfo(tileClient);
                }
                if (tileClient.isConstruction()) {
                    IConstructionClient constructionClient = tileClient.constructionClient();
                    if (!constructionClient.isHidden(this.APP.getActivePlayer())) {
                        if (constructionClient.isDamaged()) {
                            return this.buildDestroyedWorldTipInfo(tileClient);
                        }
                        return this.buildConstructionWorldTipInfo(tileClient);
                    }
                }
            }
        }
        // The empty result uses -1 coordinates and null strings, but its lists are new empty
        // lists, not null.
        return new UIWorldTipInfo(-1, -1, null, null, null, null, null, null, null, null, null, new List<string>(), new List<string>(), new List<string>(), new List<UIWorldTipBuildingStatusInfo>(), new List<UIWorldTipResourceInfo>(), new List<UIWorldTipResourceInfo>());
    }

    /// <summary>
    /// Builds the preview shown while placing a building. If canConstruct passes, there is one row
    /// for each resource with a positive total rate, plus any entertainment money and a
    /// connection-bonus summary. If it fails, helpInfo holds the reason, which is shown instead and
    /// leaves resourceData empty.
    /// </summary>
    private UIPlacementPreviewInfo buildBuildingPlacementPreview(ITileClient tile, BuildingType eBuilding)
    {
        PlayerType activePlayer = this.APP.getActivePlayer();
        IPlayerClient player = this.mGame.playerClient(activePlayer);
        int tileX;
        int tileY;
        string mouseoverInfo = null;
        string revenueSummary = null;
        List<UIPlacementPreviewResourceInfo> resourceData = new List<UIPlacementPreviewResourceInfo>();
        this.getWorldDisplayLocation(tile, out tileX, out tileY);
        HelpInfo helpInfo = new HelpInfo();
        if (player.canConstruct(tile, eBuilding, true, true, true, helpInfo)) {
            // The connection count is worked out once and passed to both the mining and the output
            // calls, so both rates use the same adjacency.
            int connections = tile.countConnections(eBuilding, activePlayer, true, false);
            // The connection modifier is a percent where 100 means no change, so connectionBonus is
            // the signed bonus. A modifier of 115 gives 15, and 100 gives 0, which leaves the rate
            // unstyled and shows no bonus line.
            int connectionBonus = this.mGame.getConnectionModifier(connections) - 100;
            bool producesResource = false;
            for (ResourceType resourceType = ResourceType.FIRST; resourceType < this.mInfo.resourcesNum(); resourceType++) {
                // The base mining amount comes from the building info's maiResourceMining entry
                // for this resource.
                int miningRate = this.mGame.resourceMiningTile(eBuilding, resourceType, tile, activePlayer, this.mInfo.building(eBuilding).maiResourceMining[(int)resourceType], connections, false);
                int outputRate = this.mGame.resourceOutput(eBuilding, resourceType, tile, activePlayer, connections, false);
                // Negative mining or output is dropped, not subtracted. For example, mining 3 and
                // output -1 give totalRate 3, and the resource gets no row unless the total is
                // above 0.
                int totalRate = 0;
                if (miningRate > 0) {
                    totalRate += miningRate;
                }
                if (outputRate > 0) {
                    totalRate += outputRate;
                }
                if (totalRate > 0) {
                    producesResource = true;
                    string eDisplayPercent = null;
                    List<string> tickMarks = new List<string>();
                    int scaleSteps = 0;
                    // For energy, a wind-using building gauges the tile's wind and any other
                    // height-using building gauges its height. With 4 wind levels, wind index 1
                    // gives 100 * 2 / 4 = 50 and the top index gives 100. If there is only one
                    // level, the percent stays null and scaleSteps stays 0. A wind building with
                    // one wind level never falls back to height.
                    if (resourceType == this.mInfo.Globals.ENERGY_RESOURCE) {
                        if (GuiUtils.buildingUsesWind(eBuilding)) {
                            if ((int)this.mInfo.windsNum() > 1) {
                                eDisplayPercent = (100 * ((int)tile.getWind() + 1) / (int)this.mInfo.windsNum()).ToString();
                                scaleSteps = (int)this.mInfo.windsNum();
                            }
                        }
                        else {
                            if (GuiUtils.buildingUsesHeight(eBuilding) && (int)this.mInfo.heightsNum() > 1) {
                                eDisplayPercent = (100 * ((int)tile.getHeight() + 1) / (int)this.mInfo.heightsNum()).ToString();
                                scaleSteps = (int)this.mInfo.heightsNum();
                            }
                        }
                    }
                    if (miningRate > 0) {
                        // Unlike the tooltips, the level here is read with the player's
                        // adjacent-mining flag, so the gauge reflects how this player would mine
                        // the tile.
                        ResourceLevelType resourceLevel = tile.getResourceLevel(resourceType, player.isAdjacentMining());
                        int skippedLevels = 2;
                        int usableLevels = (int)this.mInfo.resourceLevelsNum() - skippedLevels;
                        if (usableLevels > 1) {
                            // Turns the tile's resource level into a percent of the usable levels.
                            // The two lowest levels are left out of the scale, so with 6 levels
                            // usableLevels is 4 and a level at index 3 shows 100 * (3 - 2 + 1) / 4 = 50.
                            // Because this runs after the wind and height block, a tile that mines
                            // a resource shows the resource percent, not the wind or height
                            // percent.
                            eDisplayPercent = (100 * ((int)resourceLevel - skippedLevels + 1) / usableLevels).ToString();
                            scaleSteps = usableLevels;
                        }
                    }
                    // Tick marks are evenly spaced percents from 0 upward, never reaching 100.
                    // With scaleSteps = 4 they are 0, 25, 50, 75. When scaleSteps stays 0 the list is
                    // empty.
                    for (int i = 0; i < scaleSteps; i++) {
                        tickMarks.Add(Convert.ToString(i * 100 / scaleSteps));
                    }
                    string rateString = Utils.getRateString(totalRate);
                    if (connectionBonus != 0) {
                        rateString = GuiUtils.buildSpan(rateString, GuiUtils.SpanClassType.POSITIVE);
                    }
                    resourceData.Add(new UIPlacementPreviewResourceInfo(eDisplayPercent, GuiUtils.getHTMLIcon(resourceType, GuiUtils.IconSize.MEDIUM), rateString, tickMarks));
                }
            }
            // The entertainment profit uses the building's miEntertainment base, and it is shown
            // as money only when above 0.
            int finalValue = this.mGame.entertainmentProfit(eBuilding, this.APP.infos().building(eBuilding).miEntertainment, tile, this.APP.getActivePlayer(), false, true);
            if (finalValue > 0) {
                mouseoverInfo = Utils.makeMoney(finalValue, true);
            }
            // The bonus summary needs at least one resource row. A building that produces nothing
            // never shows it, even when connections change the modifier.
            if (producesResource && connectionBonus != 0) {
                revenueSummary = TEXT("TEXT_HUDINFO_BONUS", new ITextVariable[] { connectionBonus.ToText() });
            }
        }
        else if (helpInfo.strHelp != null) {
            mouseoverInfo = helpInfo.strHelp;
        }
        return new UIPlacementPreviewInfo(tileX, tileY, "building", mouseoverInfo, revenueSummary, resourceData);
    }

    /// <summary>
    /// Builds the preview shown while founding an HQ. getHQResourceGeneration gives one amount per
    /// resource, indexed by the enum value, and each positive amount becomes a row with no gauge
    /// percent and no tick marks. When canFound fails, only the help text is set.
    /// </summary>
    private UIPlacementPreviewInfo buildHQPlacementPreview(ITileClient tile, HQType eHQ)
    {
        PlayerType activePlayer = this.APP.getActivePlayer();
        IPlayerClient player = this.mGame.playerClient(activePlayer);
        int tileX;
        int tileY;
        string mouseoverInfo = null;
        string revenueSummary = null;
        List<UIPlacementPreviewResourceInfo> resourceData = new List<UIPlacementPreviewResourceInfo>();
        this.getWorldDisplayLocation(tile, out tileX, out tileY);
        HelpInfo helpInfo = new HelpInfo();
        if (player.canFound(tile, eHQ, true, helpInfo)) {
            List<int> hQResourceGeneration = player.getHQResourceGeneration(eHQ, tile, false);
            for (ResourceType resourceType = ResourceType.FIRST; resourceType < this.mInfo.resourcesNum(); resourceType++) {
                if (hQResourceGeneration[(int)resourceType] > 0) {
                    resourceData.Add(new UIPlacementPreviewResourceInfo(null, GuiUtils.getHTMLIcon(resourceType, GuiUtils.IconSize.MEDIUM), Utils.getRateString(hQResourceGeneration[(int)resourceType]), new List<string>()));
                }
            }
            // The bonus or penalty text appears only if there is at least one row. A modifier of
            // 10 shows a bonus of 10, -10 shows a penalty of 10 through Math.Abs, and 0 shows
            // nothing.
            if (resourceData.Count > 0) {
                InfoHQ infoHQ = this.mInfo.HQ(eHQ);
                if (infoHQ.miHQBonusModifier > 0) {
                    revenueSummary = TEXT("TEXT_HUDINFO_BONUS", new ITextVariable[] { infoHQ.miHQBonusModifier.ToString().ToText() });
                }
                else {
                    if (infoHQ.miHQBonusModifier < 0) {
                        revenueSummary = TEXT("TEXT_HUDINFO_PENALTY", new ITextVariable[] { Math.Abs(infoHQ.miHQBonusModifier).ToString().ToText() });
                    }
                }
            }
        }
        else if (helpInfo.strHelp != null) {
            mouseoverInfo = helpInfo.strHelp;
        }
        return new UIPlacementPreviewInfo(tileX, tileY, "hq", mouseoverInfo, revenueSummary, resourceData);
    }

    /// <summary>
    /// Builds the claim preview, which has no resource rows and no summary. mouseoverInfo carries
    /// the help text only when canClaim refuses the tile. Otherwise it stays null.
    /// </summary>
    private UIPlacementPreviewInfo claimTilePreview(ITileClient tile)
    {
        var activePlayer = this.APP.getActivePlayer();
        IPlayerClient player = this.mGame.playerClient(activePlayer);
        HelpInfo helpInfo = new HelpInfo();
        string mouseoverInfo = null;
        int tileX, tileY;
        this.getWorldDisplayLocation(tile, out tileX, out tileY);

        if (!player.canClaim(tile, true, true, true, helpInfo))
            mouseoverInfo = helpInfo.strHelp;

        return new UIPlacementPreviewInfo(tileX, tileY, "claim", mouseoverInfo, null, new List<UIPlacementPreviewResourceInfo>());
    }

    /// <summary>
    /// Chooses a preview from the selection mode. The selection data is cast to BuildingType or
    /// HQType to match the mode, so the data must be of that kind. Any other mode, or a hover with
    /// placement previews off, gets the empty preview.
    /// </summary>
    private UIPlacementPreviewInfo buildPlacementPreview()
    {
        if (this.mListener.getHighlightItemType() == ItemType.TILE && this.mListener.isPlacementHoverShow()) {
            ITileClient tile = this.mGame.tileClient(this.mListener.getHighlightItemData1());
            MSelectionManager.SelectionType selectionType = this.mListener.getSelectionManager().GetSelectionType();
            if (selectionType == MSelectionManager.SelectionType.CONSTRUCT_BUILDING) {
                return this.buildBuildingPlacementPreview(tile, (BuildingType)this.mListener.getSelectionManager().GetSelectionData());
            }
            if (selectionType == MSelectionManager.SelectionType.FOUND_HQ) {
                return this.buildHQPlacementPreview(tile, (HQType)this.mListener.getSelectionManager().GetSelectionData());
            }
            if (selectionType == MSelectionManager.SelectionType.CLAIM_TILE)
                return this.claimTilePreview(tile);
        }
        return new UIPlacementPreviewInfo(-1, -1, null, null, null, new List<UIPlacementPreviewResourceInfo>());
    }

    /// <summary>
    /// Builds the menu bar. The day limit is 7 under the SEVEN_DAYS option, and otherwise comes
    /// from the condition manager. getDays() is shown plus one, so the first day reads as day 1.
    /// With getDays() = 2 and a limit of 7, the label shows day 3 of 7. A limit of 0 or less drops
    /// the "of" form and shows only the day number.
    /// </summary>
    private UIMenuBar buildMenuBarInfo()
    {
        IGameClient game = this.mGame;
        IInfos info = this.mInfo;
        string time;
        string clockText = GuiUtils.FormatTimeHoursMinutes(info.hour(game.getHour()).miValue, game.getMinutes());
        int manConditionLastDay;
        if (mGame.isGameOption(GameOptionType.SEVEN_DAYS))
        {
            manConditionLastDay = 7;
        }
        else
        {
            manConditionLastDay = mGame.conditionManagerClient().GetConditionsLastDay();
        }
        if (manConditionLastDay > 0)
        {
            // On the last day, the overtime label is used once getDays() exceeds 6, which is the
            // displayed eighth day onward. Before that, the last-day label is used.
            if (mGame.isLastDay())
            {
                if (mGame.getDays() > 6)
                { 
                    time = TEXT("TEXT_HUDINFO_TIME_OVERTIME", new ITextVariable[]
                { 
                    clockText.ToText()
                });
                }
                else
                {
                    time = TEXT("TEXT_HUDINFO_TIME_LAST_DAY", new ITextVariable[]
                { 
                    clockText.ToText()
                });
                }
            }
            else
            {
                time = TEXT("TEXT_HUDINFO_TIME_DAY_NUM_OF", new ITextVariable[]
                {
                    (game.getDays() + 1).ToText(),
                    manConditionLastDay.ToText(),
                    clockText.ToText()
                });
            }
        }
        else
        {
            time = TEXT("TEXT_HUDINFO_TIME_DAY_NUM", new ITextVariable[] { (game.getDays() + 1).ToText(), clockText.ToText() });
        }
        string speed;
        // While paused, the speed text says paused instead of naming the current game speed.
        if (game.isPaused())
        {
            speed = TEXT("TEXT_HUDINFO_PAUSED");
        }
        else
        {
            speed = TEXT(info.gameSpeed(game.getGameSpeed()).meName);
        }
        string helpInfo = GuiUtils.buildActionInfo(ItemType.SPEED_DISPLAY, 0, 0);
        string helpInfo2 = GuiUtils.buildActionInfo(ItemType.TIME_DISPLAY, 0, 0);
        // The button state strings take effect in order. "hidden" wins whenever the speed can't be
        // changed. After that, speed-up is "disabled" at the top index gameSpeedsNum() - 1 and
        // slow-down at index 0. The pause button's icon switches between play and pause.
        UIButton pauseMenuButton = new UIButton(null, game.isPaused() ? "play" : "pause", GuiUtils.buildActionInfo(ItemType.TOGGLE_PAUSE, 0, 0), !this.APP.canChangeSpeed() ? "hidden" : null);
        UIButton speedUpMenuButton = new UIButton(null, "speedup", GuiUtils.buildActionInfo(ItemType.SPEED_UP, 0, 0), !this.APP.canChangeSpeed() ? "hidden" : ((int)game.getGameSpeed() == (int)info.gameSpeedsNum() - 1) ? "disabled" : null);
        UIButton slowDownMenuButton = new UIButton(null, "slowdown", GuiUtils.buildActionInfo(ItemType.SLOW_DOWN, 0, 0), !this.APP.canChangeSpeed() ? "hidden" : ((int)game.getGameSpeed() == 0) ? "disabled" : null);
        // The quickmatch button is enabled only while the app is seeking a quickmatch.
        UIButton helper = new UIButton(null, "quickmatch", GuiUtils.buildActionInfo(ItemType.SEEKING_QUICKMATCH, 0, 0), this.APP.IsSeekingQuickmatch ? null : "disabled");
        UIButton helper2 = new UIButton(null, "menu", GuiUtils.buildActionInfo(ItemType.MENU, 0, 0), null);
        // helpInfo2 holds the TIME_DISPLAY action and helpInfo the SPEED_DISPLAY action, and they
        // are passed in that order after the two texts.
        return new UIMenuBar(time, speed, helpInfo2, helpInfo, pauseMenuButton, speedUpMenuButton, slowDownMenuButton, helper, helper2);
    }

    /// <summary>
    /// Builds the text naming the current selection. The selected HQ, building and construction
    /// each add a line, so more than one can appear. Only when none of them wrote anything does it
    /// describe the selected tile: its owner and their HQ, resource levels, a geothermal vent, and
    /// its height and wind.
    /// </summary>
    private string buildSelectedName()
    {
        using (new UnityProfileScope("HUDInfoBuilder::buildSelectedName"))
        {
            // The builder comes from the pool manager. The tile branch is chosen by Length == 0,
            // so this depends on the builder starting empty.
            StringBuilder stringBuilder = APP.PoolManager.AcquireScratchStringBuilder();
            IHQClient selectedHQ = this.mListener.GetSelectedHQ();
            if (selectedHQ != null)
            {
                stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_HQ_LEVEL_TYPE", new ITextVariable[] { 
                this.mInfo.HQLevel(selectedHQ.getLevel()).meName.ToText(), 
                this.mInfo.HQ(selectedHQ.getOriginalType()).meName.ToText()
            }));
            }
            IBuildingClient selectedBuilding = this.mListener.GetSelectedBuilding();
            if (selectedBuilding != null)
            {
                stringBuilder.AppendLine(TEXT(this.mInfo.building(selectedBuilding.getType()).meName));
            }
            IConstructionClient selectedConstruction = this.mListener.GetSelectedConstruction();
            if (selectedConstruction != null)
            {
                stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_CONSTRUCTION_OF_BUILDING", new ITextVariable[] { 
                this.mInfo.building(selectedConstruction.getType()).meName.ToText()
            }));
            }
            if (stringBuilder.Length == 0)
            {
                ITileClient selectedTile = this.mListener.GetSelectedTile();
                if (selectedTile != null)
                {
                    // For a claimed tile, the owner's name is shown first. Their HQ type line
                    // follows only if that owner has founded an HQ, meaning getHQ() is not NONE.
                    if (selectedTile.isClaimed())
                    {
                        stringBuilder.AppendLine(selectedTile.ownerClient().getNameText().Evaluate(TextManager.CurrentLanguage));
                        if (selectedTile.ownerClient().getHQ() != HQType.NONE)
                        {
                            InfoHQ infoHQ = this.mInfo.HQ(selectedTile.ownerClient().getHQ());
                            stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_OWNER_NAME", new ITextVariable[] { 
                            infoHQ.meName.ToText() 
                        }));
                        }
                    }
                    for (ResourceType resourceType = ResourceType.FIRST; resourceType < this.mInfo.resourcesNum(); resourceType++)
                    {
                        ResourceLevelType resourceLevel = selectedTile.getResourceLevel(resourceType, false);
                        if (resourceLevel != ResourceLevelType.NONE)
                        {
                            stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_RESOURCE_LEVEL", new ITextVariable[] {
                            this.mInfo.resourceLevel(resourceLevel).meName.ToText(),
                            this.mInfo.resource(resourceType).meName.ToText()
                        }));
                        }
                    }
                    if (selectedTile.isGeothermal())
                    {
                        stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_GEOTHERMAL_VENT"));
                    }
                    // Every selected tile gets the height and wind line, whatever else was listed.
                    stringBuilder.AppendLine(TEXT("TEXT_HUDINFO_HEIGHT_WIND_TITLE", new ITextVariable[] { 
                    this.mInfo.height(selectedTile.getHeight()).meName.ToText(), 
                    this.mInfo.wind(selectedTile.getWind()).meName.ToText() 
                }));
                }
            }
            // Lines are joined with AppendLine, so line endings are converted before the text is
            // handed to LansaNix.
            return GuiUtils.ConvertToSolrovioLineEndings(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Counts the active player's visible, unowned tiles for each resource that can appear on the
    /// map, and counts geothermal vents. It returns one button per scannable resource, in
    /// resource-info order, followed by a geothermal button. Any button whose count is 0 is
    /// disabled.
    /// </summary>
    private List<UIButton> buildScanResources()
    {
        List<UIButton> buttons = new List<UIButton>();
        // Only resources that can appear on the map are listed. Each count is indexed by the
        // resource's enum value, so tileCounts is sized to the full resource count.
        List<ResourceType> scannableResources = (from info in this.mInfo.resources()
                                    where info.miAppearanceProb > 0
                                    select info.meType).ToList<ResourceType>();
        List<int> tileCounts = Enumerable.Repeat<int>(0, (int)this.mInfo.resourcesNum()).ToList<int>();
        int geothermalTiles = 0;

        // Only tiles with no owner are counted, so claimed tiles never add to the scan counts. The
        // lazy query runs once, in the foreach below.
        var unownedTiles = this.APP.activePlayerClient().getVisibleTiles().Where(o => o.getOwner() == PlayerType.NONE);

        foreach (ITileClient tile in unownedTiles)
        {
            for (int i = 0; i < scannableResources.Count; i++)
            {
                ResourceType eType = scannableResources[i];
                if (tile.getResourceLevel(eType, false) != ResourceLevelType.NONE)
                {
                    tileCounts[(int)eType]++;
                }
            }
            if (tile.isGeothermal())
            {
                geothermalTiles++;
            }
        }
        foreach (ResourceType resource in scannableResources)
        {
            InfoResource infoResource = this.mInfo.resource(resource);
            buttons.Add(new UIButton(TEXT("TEXT_HUDINFO_RESOURCE_COUNT", new ITextVariable[] { 
            tileCounts[(int)resource].ToText() 
        }), infoResource.mzInlineIcon, GuiUtils.buildActionInfo(ItemType.SCAN_RESOURCE, (int)resource, -1), (tileCounts[(int)resource] > 0) ? null : "disabled"));
        }
        // The geothermal button always comes last. Its label is "x" plus the count rather than a
        // localized string.
        buttons.Add(new UIButton("x" + geothermalTiles.ToString(), "images/icons/inline/geothermal.svg", GuiUtils.buildActionInfo(ItemType.SCAN_GEOTHERMAL, 0, 0), (geothermalTiles > 0) ? null : "disabled"));
        return buttons;
    }

    /// <summary>
    /// Builds the found-order tooltip. It is filled only while FOUND_ORDER_BONUS is highlighted,
    /// and otherwise returns empty strings and an empty list. There is one row per player, and the
    /// final row uses the last-HQ label instead of an ordinal. A row's claim text is empty when its
    /// claim bonus is NONE.
    /// </summary>
    public UIFoundOrderMouseoverInfo buildFoundOrderMouseover()
    {
        string titleText = string.Empty;
        string descText = string.Empty;
        List<UIFoundOrderMouseoverListInfo> foundOrderInfoList = new List<UIFoundOrderMouseoverListInfo>();
        if (this.mListener.getHighlightItemType() == ItemType.FOUND_ORDER_BONUS) {
            titleText = TEXT("TEXT_HUDINFO_FOUND_ORDER_TT_TITLE");
            descText = TEXT("TEXT_HUDINFO_FOUND_ORDER_TT_DESC");

            int numPlayers = (int)mGame.getNumPlayers();
            int numHQs = this.mGame.getNumHQs();
            for (int i = 0; i < (int)this.mGame.getNumPlayers(); i++) {
                string hqOrdinalText = (i == numPlayers - 1) ? TEXT("TEXT_HUDINFO_FOUND_ORDER_LAST_HQ") : TEXT("TEXT_HUDINFO_FOUND_ORDER_ORDINAL_HQ", new ITextVariable[] { Utils.AddOrdinal(i + 1).ToText() });
                HQLevelType claimBonusOrElse = this.mGame.getFoundOrderClaimBonus(i + 1);
                string bonusClaimText = (claimBonusOrElse != HQLevelType.NONE) ? TEXT("TEXT_HUDINFO_FOUND_ORDER_EXTRA_CLAIM", new ITextVariable[] { 
                mInfo.HQLevel(claimBonusOrElse).meName.ToText() 
            }) : string.Empty;
                string bonusBlackMarketText = TEXT("TEXT_HUDINFO_FOUND_ORDER_BLACK_MARKET", new ITextVariable[] { 
                this.mGame.getFoundOrderBlackMarketBonus(i).ToText()
            });
                // Rows for founding slots already taken are disabled. With 4 players and 2 HQs,
                // the first two rows are disabled and the third and fourth are active.
                foundOrderInfoList.Add(new UIFoundOrderMouseoverListInfo(hqOrdinalText, bonusClaimText, bonusBlackMarketText, (i < numHQs) ? "disabled" : null));
            }
        }
        return new UIFoundOrderMouseoverInfo(titleText, descText, foundOrderInfoList);
    }

    /// <summary>
    /// Describes the bonus for the next HQ to be founded, but only if the active player can ever
    /// scan. Otherwise all four strings stay empty. The claim bonus is read at getNumHQs() + 1, the
    /// position the next HQ would take. With no claim bonus, a "no extra claim" line is shown
    /// instead of an empty one.
    /// </summary>
    private UIFoundOrderInfo buildFoundOrderInfo()
    {
        IPlayerClient activePlayerClient = this.APP.activePlayerClient();
        string nextHQOrdinal = string.Empty;
        string bonusClaimText = string.Empty;
        string bonusBlackMarketText = string.Empty;
        string helpInfoMouseover = string.Empty;
        if (activePlayerClient.canEverScan()) {
            nextHQOrdinal = TEXT("TEXT_HUDINFO_FOUND_ORDER_NEXT");
            HQLevelType claimBonusOrElse = this.mGame.getFoundOrderClaimBonus(this.mGame.getNumHQs() + 1);
            if (claimBonusOrElse != HQLevelType.NONE) {
                bonusClaimText = TEXT("TEXT_HUDINFO_FOUND_ORDER_EXTRA_CLAIM", new ITextVariable[] {
                    mInfo.HQLevel(claimBonusOrElse).meName.ToText()
                });
            }
            else {
                bonusClaimText = TEXT("TEXT_HUDINFO_FOUND_ORDER_NO_EXTRA_CLAIM");
            }
            bonusBlackMarketText = TEXT("TEXT_HUDINFO_FOUND_ORDER_BLACK_MARKET", new ITextVariable[] {
                mGame.getNextBlackMarketBonus().ToText()
            });
            helpInfoMouseover = GuiUtils.buildActionInfo(ItemType.FOUND_ORDER_BONUS, -1, -1);
        }
        UIFoundOrderInfo foundOrderInfo = new UIFoundOrderInfo(nextHQOrdinal, bonusClaimText, bonusBlackMarketText, helpInfoMouseover);

        return foundOrderInfo;
    }

    /// <summary>
    /// Builds the reveal-map panel. The share price starts from the game's found money plus the
    /// money for the player's handicap, goes through calculateBaseSharePrice, and is then passed to
    /// calculateSharePrice with 0. The second label reads debt when found money is negative and
    /// bonus otherwise. The bond rating comes from calculateBondRatingFound.
    /// </summary>
    private UIRevealMapGameModeInfo buildRevealMapGameMode()
    {
        string shareWorth = Utils.getShareString(APP.activePlayerClient().calculateSharePrice(0, APP.activePlayerClient().calculateBaseSharePrice(APP.gameClient().getFoundMoney() + APP.infos().handicap(APP.activePlayerClient().getHandicap()).miMoney)));
        return new UIRevealMapGameModeInfo(
            TEXT("TEXT_REVEAL_MAP_GAME_MODE_LABEL"),
            TEXT(APP.gameClient().getFoundMoney() < 0 ? "TEXT_REVEAL_MAP_GAME_MODE_DEBT_LABEL" : "TEXT_REVEAL_MAP_GAME_MODE_BONUS_LABEL"),
            TEXT("TEXT_REVEAL_MAP_GAME_MODE_DEBT_VALUE", new ITextVariable[] { Utils.makeMoney(APP.gameClient().getFoundMoney(), false).ToText() }),
            GuiUtils.buildActionInfo(ItemType.REVEAL_MAP_DEBT, 0, 0),
            TEXT("TEXT_REVEAL_MAP_GAME_MODE_STOCK_PRICE_LABEL"),
            TEXT("TEXT_REVEAL_MAP_GAME_MODE_STOCK_PRICE_VALUE", new ITextVariable[] { shareWorth.ToText() }),
            GuiUtils.buildActionInfo(ItemType.REVEAL_MAP_STOCK_PRICE, 0, 0),
            TEXT("TEXT_REVEAL_MAP_GAME_MODE_BOND_RATING_LABEL"),
            TEXT(APP.infos().bond(APP.activePlayerClient().calculateBondRatingFound()).meName),
            GuiUtils.buildActionInfo(ItemType.REVEAL_MAP_BOND_RATING, 0, 0));
    }

    /// <summary>
    /// Tooltip for the reveal-map panel. Only the title and description are set, every other slot
    /// is null, and the requirement list is empty.
    /// </summary>
    private UIObjectCostInfo buildRevealMapGameModeInfo()
    {
        string titleText = TEXT("TEXT_REVEAL_MAP_GAME_MODE_TT_TITLE");
        string descText = TEXT("TEXT_REVEAL_MAP_GAME_MODE_TT_DESC");
        var result = new UIObjectCostInfo(titleText, null, descText, null, null, null, null, null, new List<UIRequirementInfo>());
        return result;
    }

    /// <summary>
    /// Builds the scan panel. Everything except the found-order block depends on canEverScan. When
    /// that is false, the panel gets empty strings, empty button lists and a default reveal-map
    /// info. buildFoundOrderInfo is always called, and it returns empty strings on its own when the
    /// player can't scan.
    /// </summary>
    private UIScanInfo guiGetScanInfo()
    {
        IPlayerClient player = this.APP.activePlayerClient();
        string undiscoveredAreaCountText = string.Empty;
        string canScanScansANum = string.Empty;
        string scanActionInfo = string.Empty;
        string percentExploredText = string.Empty;
        string terrainClassText = string.Empty;
        string terrainClassActionInfo = string.Empty;
        string chooseHQText = string.Empty;
        List<UIButton> chooseHQButtons = new List<UIButton>();
        List<UIButton> resourcesAndGeothermalButtons = new List<UIButton>();
        UIRevealMapGameModeInfo revealMapGameModeInfo = new UIRevealMapGameModeInfo();
        if (player.canEverScan()) {
            undiscoveredAreaCountText = player.getScans().ToString();
            // The scan button is enabled only while scans remain, and the remaining count is shown
            // as plain text.
            canScanScansANum = ((player.getScans() > 0) ? null : "disabled");
            scanActionInfo = GuiUtils.buildActionInfo(ItemType.SCAN, 0, 0);
            // Integer division rounds down, so 599 of 600 tiles shows 99. Math.Max keeps a map
            // with zero tiles from dividing by zero.
            percentExploredText = TEXT("TEXT_HUDINFO_PERCENT_EXPLORED", new ITextVariable[] { 
                (100 * player.getVisibleTilesNum() / Math.Max(this.APP.gameClient().numTiles(), 1)).ToText()
            });
            terrainClassText = TEXT("TEXT_HUDINFO_SCAN_MAP_REGION", new ITextVariable[] { 
                this.mInfo.terrainClass(this.APP.gameClient().getTerrainClass()).meName.ToText()
            });
            terrainClassActionInfo = GuiUtils.buildActionInfo(ItemType.TERRAIN_TYPE, 0, 0);
            chooseHQText = TEXT("TEXT_HUDINFO_SCAN_CHOOSE");
            // Only HQ types the player can found get a button, and the type currently being placed
            // is marked "selected".
            var foundableHQs = from hq in this.mInfo.HQs()
                                where player.canFound(hq.meType)
                                select hq;
            foreach (InfoHQ current in foundableHQs) {
                chooseHQButtons.Add(new UIButton(TEXT(current.meName), current.mzFoundButtonAsset, GuiUtils.buildActionInfo(ItemType.FOUND, current.miType, -1), (this.mListener.getPlacingHQ() == current.meType) ? "selected" : null));
            }
            resourcesAndGeothermalButtons = this.buildScanResources();
            // The reveal-map block is built only under the REVEAL_MAP game option. Otherwise the
            // default object built above is kept.
            if (this.APP.gameClient().isGameOption(GameOptionType.REVEAL_MAP)) {
                revealMapGameModeInfo = this.buildRevealMapGameMode();
            }
        }
        var scanInfo = new UIScanInfo(
            undiscoveredAreaCountText,
            canScanScansANum,
            scanActionInfo,
            percentExploredText,
            terrainClassText,
            terrainClassActionInfo,
            chooseHQText,
            this.buildFoundOrderInfo(),
            revealMapGameModeInfo,
            chooseHQButtons,
            resourcesAndGeothermalButtons);
        return scanInfo;
    }
}
