/*
 * Builds the view models for the HUD's black market catalog, auction panel, claim button,
 * quarterly report, and the cost tooltips for construction, HQ upgrades and research. Each builder
 * reads the game client (mGame), the static data (mInfo) and the highlight or selection state held
 * by mListener, turns text keys into strings through TEXT, formats money with Utils.makeMoney and
 * returns a new UI object. buildBlackMarketInfo calls guiUpdateBlackMarketCatalogList to fill its
 * catalog. The three cost builders hand a per-resource cost list to buildResourceRequirements,
 * passing the money status and blocked reason by reference so that call can rewrite them.
 */
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

/// <summary>
/// Create info element for HUD, which displays various information dynamically.
/// </summary>
public partial class HUDInfoBuilder : TextHelpers
{
    /// <summary>
    /// Returns one catalog entry for each black market type that is either on offer or that the
    /// active player holds sabotage stock for. Types that are neither are left out, so the list can
    /// be shorter than blackMarketsNum and can be empty.
    /// </summary>
    private List<UIBlackMarketCatalogInfo> guiUpdateBlackMarketCatalogList()
    {
        List<UIBlackMarketCatalogInfo> catalog = new List<UIBlackMarketCatalogInfo>();

        OffworldInterfaces.IPlayerClient player = this.mGame.playerClient(this.APP.getActivePlayer());
        // Types are walked in index order, so catalog order follows the black market type order in
        // the static data.
        for (BlackMarketType eType = 0; eType < this.mInfo.blackMarketsNum(); eType++)
        {
            OffworldInterfaces.InfoBlackMarket cInfo = this.mInfo.blackMarket(eType);


            // The sabotage this item is tied to. NONE means it is a plain purchase with no held
            // stock to show.
            OffworldInterfaces.SabotageType eSabotage = cInfo.meSabotage;    

            if (this.mGame.isBlackMarketAvailable(eType) ||
                (eSabotage != OffworldInterfaces.SabotageType.NONE && this.APP.activePlayerClient().getSabotageCount(eSabotage) > 0))
            {

                // The default action buys through the black market. It is replaced below when the
                // player holds stock of the tied sabotage.
                string actionInfo = GuiUtils.buildActionInfo(ItemType.BLACK_MARKET, (int)eType, 0);
                string flag = null;
                int number = 0;

                // Held stock takes priority over availability. The entry becomes a use-sabotage
                // action that shows the held count, and it is flagged as selected when the
                // selection manager's current sabotage is this one. Purchase eligibility sets the
                // disabled flag only when nothing is held. Example: holding 2 gives number 2 and
                // the SABOTAGE action; holding 0 while unable to buy gives the flag disabled and
                // number 0.
                if (eSabotage != OffworldInterfaces.SabotageType.NONE && player.getSabotageCount(eSabotage) > 0)
                {
                    flag = (this.mListener.getSelectionManager().getSabotage() == eSabotage) ? "sabotage selected" : "sabotage";
                    actionInfo = GuiUtils.buildActionInfo(ItemType.SABOTAGE, (int)eSabotage, 0);
                    number = player.getSabotageCount(eSabotage);
                }
                else if (!player.canBlackMarket(eType, true))
                {
                    flag = "disabled";
                }
                // The black market price is shown in every case, including entries switched to
                // held sabotage.
                string newMoney = Utils.makeMoney(player.getBlackMarketCost(eType), false);
                catalog.Add(new UIBlackMarketCatalogInfo(this.mInfo.blackMarket(eType).mzIcon, actionInfo, flag, newMoney, number));
            }
        }
        return catalog;
    }

    /// <summary>
    /// Produces the black market panel header and catalog. A positive black market time means the
    /// market is offline, and its remaining turns are converted to seconds for the message;
    /// otherwise the plain heading is used.
    /// </summary>
    private UIBlackMarketInfo buildBlackMarketInfo()
    {
        string newText = TEXT("TEXT_HUDINFO_BLACK_MARKET");
        int blackMarketTime = this.APP.activePlayerClient().getBlackMarketTime();
        if (blackMarketTime > 0)
        {
            newText = TEXT("TEXT_HUDINFO_OFFLINE_BLACK_MARKET", Utils.getSecondsFromTurns(blackMarketTime, mGame).ToText());
        }
        else if (this.APP.activePlayerClient().getHQ() != OffworldInterfaces.HQType.NONE)
        {
            newText = TEXT("TEXT_HUDINFO_BLACK_MARKET");
        }
        // The panel's own action is the cooldown item, separate from any catalog entry's action.
        string action = GuiUtils.buildActionInfo(ItemType.BLACK_MARKET_COOLDOWN, 0, 0);
        List<UIBlackMarketCatalogInfo> catalog = this.guiUpdateBlackMarketCatalogList();
        return new UIBlackMarketInfo(null, newText, action, catalog);
    }

    /// <summary>
    /// Builds the auction panel. While an auction runs, it fills the description, details, bidder
    /// and bid button from the auction type and data. Otherwise it fills only the countdown to the
    /// next auction hour. time stays -1 when no auction runs, and the final argument time &gt;= 0
    /// tells the UI whether an auction is active.
    /// </summary>
    private UIAuctionInfo guiUpdateAuctionInfo()
    {
        using (new UnityProfileScope("HUDInfoBuilder::guiUpdateAuctionInfo"))
        {
            AuctionType type = this.mGame.getAuction();
            int iItemType = (int)type;
            string description = string.Empty;
            int time = -1;
            int timeBar = -1;
            // Details are gathered in a scratch builder taken from the PoolManager and become a
            // string only at the end, where their line endings are converted.
            System.Text.StringBuilder details = this.APP.PoolManager.AcquireScratchStringBuilder();
            string highBidder = string.Empty;
            string highBid = string.Empty;
            string timeToNextAuction = null; // Only set when no auction is running.
            string timeToNextAuctionBar = null;
            UIButton button;
            button = new UIButton();
            // The view-plot button starts with the hidden flag. Only the tile auction case calls
            // set on it, so every other auction type passes it on as built here.
            UIButton buttonView = new UIButton(null, null, null, "hidden");
            if (type != OffworldInterfaces.AuctionType.NONE)
            {
                switch (type)
                {
                    case AuctionType.PATENT:
                        {
                            // getAuctionData is read per auction type: it is cast to a patent,
                            // sabotage or perk type, and in the tile case it is passed to
                            // tileClient.
                            OffworldInterfaces.PatentType data = (OffworldInterfaces.PatentType)this.mGame.getAuctionData();
                            OffworldInterfaces.InfoPatent cInfo = this.mInfo.patent(data);
                            description = TEXT("TEXT_HUDINFO_PATENT_AUCTION", cInfo.meName.ToText());
                            details.AppendLine(HUDHelpText.BuildPatentInfo(data));
                            break;
                        }
                    case AuctionType.SABOTAGE:
                        {
                            OffworldInterfaces.SabotageType data = (OffworldInterfaces.SabotageType)this.mGame.getAuctionData();
                            OffworldInterfaces.InfoSabotage info = this.mInfo.sabotage(data);
                            // The sabotage description also carries the item count miCount from
                            // the static sabotage data.
                            description = TEXT("TEXT_HUDINFO_SABOTAGE_AUCTION", info.meName.ToText(), this.mInfo.sabotage(data).miCount.ToText());
                            details.AppendLine(TEXT(this.mInfo.sabotage(data).meHelptext));
                            break;
                        }
                    case AuctionType.TILE:
                        {
                            description = TEXT("TEXT_HUDINFO_PLOT_AUCTION_TITLE");
                            details.AppendLine(TEXT("TEXT_HUDINFO_PLOT_AUCTION_DESCRIPTION"));
                            // Tile facts go into a second scratch builder, so the blank separator
                            // line and the block are added to details only when at least one fact
                            // was found.
                            ITileClient client = this.mGame.tileClient(this.mGame.getAuctionData());
                            var strResources = this.APP.PoolManager.AcquireScratchStringBuilder();
                            if (client.isGeothermal())
                            {
                                strResources.AppendLine(TEXT("TEXT_HUDINFO_GEOTHERMAL_LOUD"));
                            }

                            for (OffworldInterfaces.ResourceType eResource = 0; eResource < this.mInfo.resourcesNum(); eResource++)
                            {
                                // Resources whose level reads NONE are skipped, so a plot with no
                                // resources adds no resource lines.
                                OffworldInterfaces.ResourceLevelType eType2 = client.getResourceLevel(eResource, false);
                                if (eType2 != OffworldInterfaces.ResourceLevelType.NONE)
                                {
                                    strResources.AppendLine(GuiUtils.resourceIconAndText(eResource, eType2, GuiUtils.IconSize.MEDIUM));
                                }
                            }
                            if (client.isBuilding())
                            {
                                // A finished building is named by the type the active team sees,
                                // as getVisibleType returns for that team. A construction is named
                                // only when it is not hidden from the active player; a hidden one
                                // adds nothing.
                                strResources.AppendLine(TEXT("TEXT_HUDINFO_PLOT_AUCTION_BUILDING", mInfo.building(client.buildingClient().getVisibleType(this.APP.getActiveTeam())).meName.ToText()));
                            }
                            else if (client.isConstruction())
                            {
                                IConstructionClient construction = client.constructionClient();
                                if (!construction.isHidden(this.APP.getActivePlayer()))
                                {
                                    strResources.AppendLine(TEXT("TEXT_HUDINFO_PLOT_AUCTION_CONSTRUCTION", mInfo.building(construction.getType()).meName.ToText()));
                                }
                            }
                            if (client.isClaimed())
                            {
                                strResources.AppendLine(TEXT("TEXT_HUDINFO_PLOT_AUCTION_OWNER", client.ownerClient().getNameText()));
                            }
                            if (strResources.Length > 0)
                            {
                                details.AppendLine();
                                details.AppendLine(strResources.ToString());
                            }
                            // Points the view button's action at the auctioned tile.
                            buttonView.set(TEXT("TEXT_HUDINFO_VIEW_PLOT"), null, GuiUtils.buildActionInfo(ItemType.VIEW_TILE, mGame.getAuctionData()));
                            break;
                        }
                    case AuctionType.CLAIM:
                        {
                            description = TEXT("TEXT_HUDINFO_CLAIM_AUCTION_TITLE");
                            details.AppendLine(TEXT("TEXT_HUDINFO_CLAIM_AUCTION_DESCRIPTION"));
                            break;
                        }
                    case AuctionType.PERK:
                        {
                            OffworldInterfaces.PerkType data = (OffworldInterfaces.PerkType)this.mGame.getAuctionData();
                            description = TEXT("TEXT_HUDINFO_PERK_AUCTION_TITLE", this.mInfo.perk(data).meName.ToText());
                            details.AppendLine(HUDHelpText.buildHelpPerk(data));
                            details.AppendLine();
                            details.AppendLine(TEXT("TEXT_HUDINFO_PERK_AUCTION_DESCRIPTION"));
                            break;
                        }
                }
                var game = mGame;
                // The time left in the running auction; this value also decides the final active
                // flag.
                time = game.getAuctionTime();
                // Percentage of the auction time already used, 0 at the start and rising toward
                // 100. Example: with AUCTION_TIME_LEFT 30 and 12 left, (30 - 12) / 30 = 0.6, which
                // gives 60; the int cast truncates any fraction.
                timeBar = (int)(100 * ((float)(this.mInfo.Globals.AUCTION_TIME_LEFT - time) / (float)this.mInfo.Globals.AUCTION_TIME_LEFT));
                PlayerType auctionLeader = game.getAuctionLeader();
                if (auctionLeader != OffworldInterfaces.PlayerType.NONE)
                {
                    // In sabotage auctions a leader from another team is reported as unknown, so
                    // only teammates are named. Other auction types always name the leader.
                    if ((type == OffworldInterfaces.AuctionType.SABOTAGE) && (game.playerClient(auctionLeader).getTeam() != this.APP.getActiveTeam()))
                    {
                        highBidder = TEXT("TEXT_HUDINFO_UNKNOWN_BIDDER");
                    }
                    else
                    {
                        highBidder = TEXT("TEXT_HUDINFO_AUCTION_HIGH_BIDDER", GuiUtils.colorizeName(auctionLeader).ToText());
                    }
                }
                else
                {
                    // With no leader, the no-bids text is shown, and the high bid line is still
                    // built from getAuctionBid.
                    highBidder = TEXT("TEXT_HUDINFO_NO_BIDS");
                }
                highBid = TEXT("TEXT_HUDINFO_AUCTION_HIGH_BID", Utils.makeMoney(game.getAuctionBid(), false).ToText());
                // The bid button shows the next bid amount, not the current one, and carries the
                // disabled flag when the active player cannot bid.
                button.set(TEXT("TEXT_HUDINFO_BID_AMOUNT", Utils.makeMoney(game.getNextAuctionBid(), false).ToText()), null, GuiUtils.buildActionInfo(ItemType.AUCTION_BID), APP.activePlayerClient().canBid() ? null : "disabled");
            }
            else
            {
                // With the no-auctions game option on, both countdown strings stay null.
                if (!mGame.isGameOption(GameOptionType.NO_AUCTIONS))
                {
                    var hours = mGame.getHour();
                    int hoursLeft = 1;
                    // Minutes remaining in the current hour. It is zero exactly on the hour, and
                    // then the current hour counts as a whole one. Example: minute 40 of a
                    // 60-minute hour gives 20.
                    int totalTimeLeft = mGame.getMinutes() != 0 ? mInfo.hour(hours).miMinutes - mGame.getMinutes() : 0;
                    // This walks forward at most one full day of hours, stopping before the first
                    // hour flagged for an auction. If no hour has the flag, hoursLeft reaches
                    // hoursNum, plus one for the current hour. The modulo wraps the
                    // last hour back to hour zero.
                    for (int i = 0; i < (int)mInfo.hoursNum(); i++)
                    {
                        HourType nextHour = (HourType)(((int)hours + 1) % (int)mInfo.hoursNum());
                        if (mInfo.hour(nextHour).mbAuction)
                        {
                            break;
                        }
                        hoursLeft++;
                        hours = nextHour;
                    }
                    // The current hour was already counted as a whole hour, so it is removed when
                    // its leftover minutes are reported separately. Example: at 10:40, with an
                    // auction at 13:00, the count is 3 and the display shows 2 hours 20 minutes.
                    if (totalTimeLeft > 0 && hoursLeft > 0)
                    {
                        hoursLeft--;
                    }

                    // Picks one of three phrasings. When both the hour and minute counts are zero,
                    // timeToNextAuction stays null.
                    if (hoursLeft > 0)
                    {
                        if (totalTimeLeft > 0)
                        {
                            timeToNextAuction = TEXT("TEXT_HUDINFO_NEXT_AUCTION_HOURS_MINUTES", hoursLeft.ToText(), totalTimeLeft.ToText());
                        }
                        else
                        {
                            timeToNextAuction = TEXT("TEXT_HUDINFO_NEXT_AUCTION_HOURS", hoursLeft.ToText());
                        }
                    }
                    else if (totalTimeLeft > 0)
                    {
                        timeToNextAuction = TEXT("TEXT_HUDINFO_NEXT_AUCTION_MINUTES", totalTimeLeft.ToText());
                    }

                    // 100 minus the share of one full day still left before the next auction.
                    // getHour is read again because the loop moved the local hours forward.
                    // Example: with 24 hours, hoursLeft 2 and 20 of 60 minutes left, 2.333 / 24 is
                    // about 0.097, which gives about 90.3. The float is turned into text
                    // unrounded.
                    timeToNextAuctionBar = (100 - 100 * (hoursLeft + ((float)totalTimeLeft / (float)mInfo.hour(mGame.getHour()).miMinutes)) / (int)mInfo.hoursNum()).ToString();
                }
            }
            // Built in both branches; with no auction running, time is still -1 here.
            string timeRemaining = TEXT("TEXT_HUDINFO_AUCTION_TIME_REMAINING", time.ToText());
            return new UIAuctionInfo(iItemType, description, timeRemaining, timeBar, GuiUtils.ConvertToSolrovioLineEndings(details.ToString()),
                highBidder, highBid, timeToNextAuction, timeToNextAuctionBar, button, buttonView, time >= 0);
        }
    }

    private UIClaimButtonInfo guiUpdateClaimButtonInfo()
    {
        OffworldInterfaces.IPlayerClient player = this.mGame.playerClient(this.APP.getActivePlayer());
        int num = player.getClaims();
        // The button text shows the active player's claim count, and the button gets the disabled
        // flag at zero claims.
        UIClaimButtonInfo claimInfo = new UIClaimButtonInfo(TEXT("TEXT_HUDINFO_NUM_CLAIMS", num.ToText()), 62 + ", 0, 0", num > 0 ? null : "disabled");
        return claimInfo;
    }

    /// <summary>
    /// Update quarterly report.
    /// </summary>
    /// <returns>new quarterly report.</returns>
    public UIQuarterlyReport buildQuarterlyReport()
    {
        // Fills the title, subtitle and rows from the current quarterly report's type. A type the
        // switch does not handle leaves title and subtitle null and the row list empty, while the
        // header and dismiss button are always set.
        string header = TEXT("TEXT_HUDINFO_QUARTERLY_REPORT");
        string title = null;
        string subtitle = null;
        UIButton viewReport = new UIButton(
            TEXT("TEXT_HUDINFO_REPORT_DISMISS"),
            null,
            GuiUtils.buildActionInfo(ItemType.CLOSE_QUARTERLY_REPORT),
            null);

        // Actual update code
        OffworldInterfaces.IGameClient game = this.mGame;
        OffworldInterfaces.IInfos infos = this.mInfo;
        OffworldInterfaces.IQuarterlyReportClient quarterlyReport = game.quarterlyReportClient();

        List<UIQuarterlyReportLine> reportLines = new List<UIQuarterlyReportLine>();
        switch (quarterlyReport.getType())
        {
            case QuarterlyReportType.BLACK_MARKET_HACKER_ARRAY:
                title = TEXT("TEXT_HUDINFO_REPORT_HACKER_ARRAY_HEADING");
                subtitle = TEXT("TEXT_HUDINFO_REPORT_HACKER_ARRAY_SUBHEADING");
                // Each report line becomes a row with the player, that player's HQ type and a
                // value string. The report types differ only in headings and in how the value is
                // formatted.
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), Utils.makeMoney(line.mValue1, false))).ToList();
                break;
            case QuarterlyReportType.CASH:
                // The cash and debt headings name the player on the first line, so these report
                // types need at least one line.
                title = TEXT("TEXT_HUDINFO_REPORT_CASH_HEADING", game.playerClient(quarterlyReport.getLines()[0].mePlayer).getNameText());
                subtitle = TEXT("TEXT_HUDINFO_REPORT_CASH_SUBHEADING");
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), Utils.makeMoney(line.mValue1, false))).ToList();
                break;
            case QuarterlyReportType.DEBT:
                title = TEXT("TEXT_HUDINFO_REPORT_DEBT_HEADING", game.playerClient(quarterlyReport.getLines()[0].mePlayer).getNameText());
                subtitle = TEXT("TEXT_HUDINFO_REPORT_DEBT_SUBHEADING");
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), Utils.makeMoney(line.mValue1, false))).ToList();
                break;
            case QuarterlyReportType.NET_WORTH:
                title = TEXT("TEXT_HUDINFO_REPORT_NET_WORTH_HEADING");
                subtitle = TEXT("TEXT_HUDINFO_REPORT_NET_WORTH_SUBHEADING");
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), Utils.makeMoney(line.mValue1, false))).ToList();
                break;
            case QuarterlyReportType.RESOURCE_PRODUCTION:
                title = TEXT("TEXT_HUDINFO_REPORT_PRODUCTION_HEADING");
                subtitle = null;
                // Production rows read as the resource name followed by the money value in
                // parentheses.
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), TEXT(infos.resource(line.meResource).meName) + " (" + Utils.makeMoney(line.mValue1, false) + ")")).ToList();
                break;
            case QuarterlyReportType.SABOTAGE_TARGET:
                title = TEXT("TEXT_HUDINFO_REPORT_TARGET_HEADING");
                subtitle = TEXT("TEXT_HUDINFO_REPORT_TARGET_SUBHEADING");
                // Sabotage target rows show mValue1 as a plain number, not formatted as money.
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), line.mValue1.ToString())).ToList();
                break;
            case QuarterlyReportType.STOCKPILE_VALUE:
                title = TEXT("TEXT_HUDINFO_REPORT_STOCKPILE_HEADING");
                subtitle = null;
                // Stockpile rows put the quantity from mValue2 first, then the resource name, then
                // the money value from mValue1 in parentheses. Example: a quantity of 40 gives "40
                // ", the name, then the money in brackets.
                reportLines = quarterlyReport.getLines().Select(line => new UIQuarterlyReportLine(line.mePlayer, game.playerClient(line.mePlayer).getHQ(), line.mValue2.ToString() + " " + TEXT(infos.resource(line.meResource).meName) + " (" + Utils.makeMoney(line.mValue1, false) + ")")).ToList();
                break;
        }
        // Returns a new report each call, built from the report state at that moment.
        return new UIQuarterlyReport(header, title, subtitle, viewReport, reportLines);
    }

    /// <summary>
    /// Build and update current task list for the local player.
    /// </summary>
    /// <returns>new task list.</returns>
    public UITaskList buildTaskList()
    {
        string title = null;
        List<UITaskItem> items = new List<UITaskItem>();
        return new UITaskList(title, items);
    }

    /// <summary>
    /// Create structure cost header dynamically.
    /// </summary>
    /// <returns>construct cost header structure</returns>
    private UIObjectCostInfo buildConstructCostInfo()
    {
        string buildingName = null;
        string buildingHotkey = null;
        string helpText = null;
        string headerRequirements = null;
        string moneyTitle = null;
        string moneyCost = null;
        string moneyStatus = null;
        string blockedReason = null;
        List<UIRequirementInfo> reqs = new List<UIRequirementInfo>();

        // The building is the highlight's first data value when a construct item is highlighted,
        // and the second data value otherwise.
        OffworldInterfaces.BuildingType eBuilding = this.mListener.getHighlightItemType() == ItemType.CONSTRUCT ? (BuildingType)this.mListener.getHighlightItemData1() : (BuildingType)this.mListener.getHighlightItemData2();
        OffworldInterfaces.InfoBuilding building = this.mInfo.building(eBuilding);
        OffworldInterfaces.IPlayerClient player = this.mGame.playerClient(this.APP.getActivePlayer());

        buildingName = TEXT("TEXT_HUDINFO_CONSTRUCT_BUILDING", building.meName.ToText());

        // buildingHotkey stays null when the building has no key binding, and it is an empty
        // string when the binding has no key combinations. Only the first combination is shown,
        // with its keys joined by " + ". Example: two keys give the first key's text, " + ", then
        // the second.
        if (building.meKeyBinding != OffworldInterfaces.KeyBindingType.NONE)
        {
            OffworldInterfaces.InfoKeyBinding infoBinding = this.APP.KeyBindingManager.KeyBinding(building.meKeyBinding);

            buildingHotkey = string.Empty;
            if (infoBinding.mcKeyCodes.Count > 0)
            {
                for (int index = 0; index < infoBinding.mcKeyCodes[0].Count; index++)
                {
                    UnityEngine.KeyCode currKey = infoBinding.mcKeyCodes[0][index];
                    buildingHotkey += GuiUtils.convertKeyCodeToText(currKey);

                    if (index < infoBinding.mcKeyCodes[0].Count - 1)
                    {
                        buildingHotkey += " + ";
                    }
                }
            }
        }

        // Outside campaigns the help text gets building class level 0.
        int nBuildingLevel = this.APP.gameClient().isCampaign() ? player.getBuildingClassLevel(this.mInfo.building(eBuilding).meClass) : 0;
        helpText = HUDHelpText.buildHelpConstruct(eBuilding, nBuildingLevel);

        headerRequirements = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");
        int moneyRequirement = player.getBuildingMoneyCost(eBuilding);

        // When the rules set disables auto-buy, the money title and cost stay null, and a money
        // shortfall does not block building further down.
        if (!this.APP.infos().rulesSet(this.mGame.getRulesSet()).mbNoAutoBuy)
        {
            moneyTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
            moneyCost = Utils.makeMoney(moneyRequirement, false);
        }

        // Building level requirement
        bool bOkToBuild = true;
        // Only buildings that need more than a basic HQ get a level row. If miMinLevelPerHQ is set
        // (not -1), the row checks requiresMoreHQs instead of the highest HQ level. On failure,
        // either form marks the row blocked and stores its text as the blocked reason.
        if (building.meMinLevel > OffworldInterfaces.HQLevelType.BASIC)
        {
            if (building.miMinLevelPerHQ != -1)
            {
                // Add a max per level HQ requirement.
                bool bOkayToBuild = !player.requiresMoreHQs(eBuilding);
                string flag = bOkayToBuild ? "checked" : "blocked";
                string s = bOkayToBuild ? null : "notAfford";
                string text = TEXT("TEXT_HUDINFO_MAX_PER_LEVEL", building.miMinLevelPerHQ.ToText(), ((int)building.meMinLevel).ToText());
                reqs.Add(new UIRequirementInfo(flag, text, null, s, null, null, null));
                if (!bOkayToBuild)
                {
                    bOkToBuild = false;
                    blockedReason = text;
                }
            }
            else
            {
                // Add a standard level requirement
                bool success = (int)player.getHQHighest() >= (int)building.meMinLevel;
                string flag = success ? "checked" : "blocked";
                string s = success ? null : "notAfford";
                string text = TEXT("TEXT_HUDINFO_REQUIRES_LEVEL_HQ", ((int)building.meMinLevel).ToText());
                reqs.Add(new UIRequirementInfo(flag, text, null, s, null, null, null));
                if (!success)
                {
                    bOkToBuild = false;
                    blockedReason = text;
                }
            }
        }

        // Perks Requirements
        if (player.requiresMorePerks(eBuilding))
        {
            var bClass = this.mInfo.building(eBuilding).meClass;
            string flag = "blocked";
            string s = "notAfford";
            // The "another" wording is chosen when the class has an order type and the player
            // already holds a level in it.
            string text = this.mInfo.buildingClass(bClass).meOrderType != OrderType.NONE && player.getBuildingClassLevel(bClass) > 0
                ? TEXT("TEXT_HUDINFO_REQUIRES_PERK_ANOTHER")
                : TEXT("TEXT_HUDINFO_REQUIRES_PERK");
            bool bFirst = true;

            for (OffworldInterfaces.PerkType eType = 0; eType < this.mInfo.perksNum(); eType++)
            {
                if (this.mInfo.perk(eType).meBuildingClassLevel == bClass)
                {
                    // Add a comma before this one if it's not the first.
                    if (!bFirst)
                    {
                        text = text + ", ";
                    }
                    text = text + TEXT(this.mInfo.perk(eType).meName);
                    bFirst = false;
                }
            }
            reqs.Add(new UIRequirementInfo(flag, text, null, s, null, null, null));
            bOkToBuild = false;
            blockedReason = text;
        }

        // Lacking money blocks building only when auto-buy is allowed, and it adds no blocked
        // reason text.
        if (!this.APP.infos().rulesSet(this.mGame.getRulesSet()).mbNoAutoBuy && player.getMoney() < moneyRequirement)
        {
            bOkToBuild = false;
        }

        // One cost per resource type, indexed by the resource's enum value. This is the same
        // per-resource layout the upgrade and research builders pass.
        List<int> resources = Enumerable.ToList(Enumerable.Select(Enumerable.Range(0, (int)this.mInfo.resourcesNum()), (o) => { return player.getBuildingResourceCost(eBuilding, (OffworldInterfaces.ResourceType)o); }));
        // moneyStatus and blockedReason are passed by reference, so this call can change the
        // values set above.
        List<UIRequirementInfo> resourceRequirements = buildResourceRequirements(resources, ref moneyStatus, ref blockedReason);
        reqs.AddRange(resourceRequirements);

        // Runs after the resource rows, so any failed level, perk or money check forces notAfford
        // whatever buildResourceRequirements left.
        if (!bOkToBuild)
        {
            moneyStatus = "notAfford";
        }

        UIObjectCostInfo newInfo = new UIObjectCostInfo(buildingName, buildingHotkey, helpText, headerRequirements, moneyTitle, moneyCost, moneyStatus, blockedReason, reqs);
        return newInfo;
    }


    /// <summary>
    /// Create structure upgrade header dynamically.
    /// </summary>
    /// <returns>header structure</returns>
    private UIObjectCostInfo buildUpgradeCostInfo()
    {
        string moneyCostTitle = null;
        string hqRankName = null;
        string helpText = null;
        string moneyCost = null;
        string headerRequirements = null;
        string moneyStatus = null;
        string blockedReason = null;
        List<UIRequirementInfo> reqs = new List<UIRequirementInfo>();

        OffworldInterfaces.IPlayerClient player = this.mGame.playerClient(this.APP.getActivePlayer());
        // The highlighted HQ comes from the highlight's first data value. At max upgrade only a
        // title and description are filled, and the requirements header, cost and rows stay empty.
        OffworldInterfaces.IHQClient hqIter = this.mGame.hqClient(this.mListener.getHighlightItemData1());
        if (hqIter.isMaxUpgrade())
        {
            hqRankName = TEXT("TEXT_HUDINFO_HQ_MAX_LEVEL_TITLE");
            helpText = TEXT("TEXT_HUDINFO_HQ_MAX_LEVEL_DESCRIPTION");
        }
        else
        {
            // Names the next level, one past the HQ's current level.
            hqRankName = TEXT("TEXT_HUDINFO_UPGRADE_HQ_LEVEL", this.mInfo.HQLevel(hqIter.getLevel() + 1).meName.ToText());
            helpText = HUDTooltipBuilder.UpgradeDescription(APP, hqIter);
            headerRequirements = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");

            if (!this.APP.infos().rulesSet(this.mGame.getRulesSet()).mbNoAutoBuy)
            {
                moneyCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
                int amount = hqIter.getUpgradeMoneyCost();
                moneyCost = Utils.makeMoney(amount, false);

                // Here a money shortfall sets notAfford directly, and only when auto-buy is
                // allowed.
                if (player.getMoney() < amount)
                {
                    moneyStatus = "notAfford";
                }
            }

            List<int> resources = new List<int>();
            for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
            {
                // Each resource cost is requested with the HQ's current level.
                resources.Add(hqIter.getUpgradeResourceCost(eResource, hqIter.getLevel()));
            }

            List<UIRequirementInfo> resourceRequirements = buildResourceRequirements(resources, ref moneyStatus, ref blockedReason);
            reqs.AddRange(resourceRequirements);
        }

        var newInfo = new UIObjectCostInfo(hqRankName, null, helpText, headerRequirements, moneyCostTitle, moneyCost, moneyStatus, blockedReason, reqs);
        return newInfo;
    }

    /// <summary>
    /// Create research cost header dynamically.
    /// </summary>
    /// <returns>research cost header structure</returns>
    private UIObjectCostInfo buildResearchCostInfo()
    {
        string techName = null;
        string techLevelName = null;
        string helpText = null;
        string headerRequirements = null;
        string moneyCostTitle = null;
        string moneyCost = null;
        string moneyStatus = null;
        string blockedReason = null;
        List<UIRequirementInfo> reqs = new List<UIRequirementInfo>();

        OffworldInterfaces.IPlayerClient player = this.mGame.playerClient(this.APP.getActivePlayer());
        // The technology comes from the highlight's first data value.
        OffworldInterfaces.TechnologyType eTech = (OffworldInterfaces.TechnologyType)this.mListener.getHighlightItemData1();

        // Shows the max message when the level being researched already reaches the last
        // technology level index. Example: with 4 levels the indexes run 0 to 3, so researching
        // level 3 shows the max message.
        if (player.getTechnologyLevelResearching(eTech) >= (OffworldInterfaces.TechnologyLevelType)((int)this.mInfo.technologyLevelsNum() - 1))
        {
            techName = TEXT("TEXT_HUDINFO_RESEARCH_MAX_TITLE");
            helpText = TEXT("TEXT_HUDINFO_RESEARCH_MAX_DESCRIPTION", this.mInfo.technology(eTech).meName.ToText());
        }
        else
        {
            // Otherwise the tooltip describes the level one past the one now being researched, and
            // its help text comes from the listener's help text builder.
            OffworldInterfaces.TechnologyLevelType researchLevel = player.getTechnologyLevelResearching(eTech) + 1;
            OffworldInterfaces.InfoTechnologyLevel level = this.mInfo.technologyLevel(researchLevel);
            techName = TEXT("TEXT_HUDINFO_RESEARCH_TECHNOLOGY", level.meName.ToText(), this.mInfo.technology(eTech).meName.ToText());
            helpText = mListener.getHelpText().buildHelpResearch(eTech, researchLevel);
            headerRequirements = TEXT("TEXT_HUDINFO_REQUIREMENTS_TITLE");

            if (!this.APP.infos().rulesSet(this.mGame.getRulesSet()).mbNoAutoBuy)
            {
                moneyCostTitle = TEXT("TEXT_HUDINFO_TOTAL_COST_TITLE");
                int moneyAmount = player.getResearchCost(eTech);
                moneyCost = Utils.makeMoney(moneyAmount, false);

                if (player.getMoney() < moneyAmount)
                {
                    // As with HQ upgrades, notAfford is set here only when auto-buy is allowed and
                    // the player's money is below the research cost.
                    moneyStatus = "notAfford";
                }
            }

            List<int> resources = new List<int>();
            for (OffworldInterfaces.ResourceType eResource = 0; eResource < this.mInfo.resourcesNum(); eResource++)
            {
                resources.Add(player.getResearchResourceCost(eTech, eResource));
            }

            List<UIRequirementInfo> resourceRequirements = buildResourceRequirements(resources, ref moneyStatus, ref blockedReason);
            reqs.AddRange(resourceRequirements);
        }

        var newInfo = new UIObjectCostInfo(techName, techLevelName, helpText, headerRequirements, moneyCostTitle, moneyCost, moneyStatus, blockedReason, reqs);
        return newInfo;
    }
}
