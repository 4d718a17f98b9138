/*
 * Builds and refreshes the view-model objects the HUD draws: one-off init data for players,
 * resources and HQs, a row per resource, and construction rows of building buttons. The
 * constructor only stores the app and listener. init must run first, because it fetches the game
 * client and info tables and builds the cached tabs. The get*Tab methods update their cached tab
 * from the active player's current state and hand back that same object. Resource rows and
 * construction rows are indexed by the integer value of the resource type, so list position and
 * resource enum must stay aligned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class HUDInfoBuilder : TextHelpers
{
    /// <summary>
    /// App singleton captured in the constructor; source of the game client, info tables, active
    /// player and the player and resource colour tables.
    /// </summary>
    private AppMain APP;
    /// <summary>
    /// Supplies the help-text builder used for resource descriptions in the init data.
    /// </summary>
    private HUDListener mListener;

    /// <summary>
    /// Both stay null until init, so every builder method needs init to have run before it is
    /// called.
    /// </summary>
    private OffworldInterfaces.IGameClient mGame;
    private OffworldInterfaces.IInfos mInfo;

    /// <summary>
    /// Tabs are built once during init; the update methods then overwrite entries inside them
    /// instead of creating new tab objects.
    /// </summary>
    private UIResourceTab mResourceTab;
    private UIConstructionTab mConstructionTab;
    private UIEspionageTab mEspionageTab;
    private UIPatentTab mPatentTab;
    private UIOffworldTab mOffworldTab;
    private UIResearchTab mResearchTab;

    /// <summary>
    /// Sets no game data here, so building a HUDInfoBuilder touches no game state; game access
    /// starts only in init.
    /// </summary>
    public HUDInfoBuilder(HUDListener listener)
    {
        APP = AppMain.gApp;
        mListener = listener;

        mGame = null;
        mInfo = null;
    }

    /// <summary>
    /// mGame and mInfo must be assigned before the build calls, since every build method reads
    /// them.
    /// </summary>
    public void init()
    {
        mGame = APP.gameClient();
        mInfo = APP.infos();

        buildResourceTab();
        buildConstructionTab();
        buildEspionageTab();
        buildPatentTab();
        buildOffworldTab();
        buildResearchTab();

        // debug to view how many tiles are usable
        int tileCount = 0;
        // Counts tiles whose usable() is true only to write a log line; the count is not stored
        // anywhere.
        for (int i = 0; i < mGame.numTiles(); i++)
        {
            if (mGame.tileClient(i).usable())
            {
                tileCount++;
            }
        }

        Debug.Log("There are " + tileCount + " usable tiles out of " + mGame.numTiles());
    }

    /// <summary>
    /// All three lists are rebuilt on every call and do not read the cached tabs, so this can be
    /// called at any time after init.
    /// </summary>
    public UIInitGameData buildInitGameData()
    {
        UIInitGameData initData = new UIInitGameData(guiUpdateInitPlayerList(), guiUpdateInitResourceList(), buildInitHQList());

        return initData;
    }

    /// <summary>
    /// One entry per player index from 0 up to getNumPlayers; each player's colour type is looked
    /// up twice, once for text colour and once for icon colour, and both are turned into
    /// "#"-prefixed hex strings.
    /// </summary>
    public List<UIInitPlayer> guiUpdateInitPlayerList()
    {
        List<UIInitPlayer> initPlayerList = new List<UIInitPlayer>();

        for (OffworldInterfaces.PlayerType ePlayer = 0; ePlayer < mGame.getNumPlayers(); ePlayer++)
        {
            Color textColor = APP.playerColors().GetTextColor(mGame.playerClient(ePlayer).getColorType());
            string archetypeColor = "#" + HTMLColorConverter.RGBToHex(textColor);

            Color iconColor = APP.playerColors().GetIconColor(mGame.playerClient(ePlayer).getColorType());
            string iconBorderColor = "#" + HTMLColorConverter.RGBToHex(iconColor);
            var tempPlayer = new UIInitPlayer(
                (int)ePlayer,
                archetypeColor,
                iconBorderColor
                );
            initPlayerList.Add(tempPlayer);
        }

        return initPlayerList;
    }

    /// <summary>
    /// Produces one init entry per resource with its localized short name, help text, three hex
    /// colours and a list of level labels.
    /// </summary>
    public List<UIInitResource> guiUpdateInitResourceList()
    {
        List<UIInitResource> initResourceList = new List<UIInitResource>();

        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
        {
            OffworldInterfaces.InfoResource infoResource = mInfo.resource(eResource);
            string title = TEXT(infoResource.meShortName);
            int resourceIndex = (int)eResource;
            string helpText = mListener.getHelpText().buildResourceDescription(eResource);
            string sparklineColor = "#" + HTMLColorConverter.RGBToHex(APP.resourceColors().GetGraphColor(eResource));
            string dataIconColor = "#" + HTMLColorConverter.RGBToHex(APP.resourceColors().GetTextColor(eResource));
            string periodicTableColor = "#" + HTMLColorConverter.RGBToHex(APP.resourceColors().GetIconColor(eResource));

            List<string> levels = new List<string>();

            // Resources with a zero appearance probability get an empty level list, so no level
            // labels are offered for them.
            if (infoResource.miAppearanceProb != 0)
            {
                for (OffworldInterfaces.ResourceLevelType eResourceLevel = OffworldInterfaces.ResourceLevelType.NONE; eResourceLevel < mInfo.resourceLevelsNum(); eResourceLevel++)
                {
                    // The loop starts at NONE only to cover the full enum range; NONE itself is
                    // skipped, so only real levels produce labels.
                    if (eResourceLevel != OffworldInterfaces.ResourceLevelType.NONE)
                    {
                        levels.Add(GuiUtils.buildResourceLevelString(eResource, eResourceLevel));
                    }
                }
            }
            var res = new UIInitResource(
                title,
                resourceIndex,
                helpText,
                periodicTableColor,
                dataIconColor,
                sparklineColor,
                levels
                );

            initResourceList.Add(res);
        }
        return initResourceList;
    }

    /// <summary>
    /// Each HQ entry pairs the enum name string, used as a key, with the localized display name.
    /// </summary>
    public List<UIInitHQ> buildInitHQList()
    {
        var initHQ = new List<UIInitHQ>();
        for (OffworldInterfaces.HQType eHQ = 0; eHQ < mInfo.HQsNum(); eHQ++)
        {
            initHQ.Add(new UIInitHQ(eHQ.ToString(), TEXT(mInfo.HQ(eHQ).meName)));
        }
        return initHQ;
    }

    /// <summary>
    /// Builds the initial row for each resource as seen by the active player at call time. The
    /// value fields stay null here; getResourceRow fills them in on every refresh.
    /// </summary>
    private List<UIResourceInfo> buildResourceList()
    {
        var player = mGame.playerClient(APP.getActivePlayer());

        List<UIResourceInfo> resources = new List<UIResourceInfo>();
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
        {
            var info = mInfo.resource(eResource);
            string amount = null;
            string price = null;
            string rate = null;
            string type = null;
            string moneyChangeState = null;
            string moneyChangeValue = null;
            string quantity = null;
            string quantityState = null;
            string priceActionInfo = null;
            // amount change buttons
            string lessButtonProperty = null;
            string moreButtonProperty = null;
            string lessButtonActionInfo = null;
            string moreButtonActionInfo = null;
            // sell and share buttons
            string buttonSellProperty = null;
            string buttonShareProperty = null;
            string sellButtonActionInfo = null;
            string shareButtonActionInfo = null;

            // Buttons "more and less"
            if (info.mbTrade)
            {
                lessButtonActionInfo = GuiUtils.buildActionInfo(ItemType.TRADE, (int)eResource, -10);
                moreButtonActionInfo = GuiUtils.buildActionInfo(ItemType.TRADE, (int)eResource, 10);
            }
            else
            {
                lessButtonProperty = "hidden";
                moreButtonProperty = "hidden";
                buttonSellProperty = "hidden";
            }

            // share button
            if (player.hasTeammates())
            {
                shareButtonActionInfo = GuiUtils.buildActionInfo(ItemType.TOGGLE_SHARE_RESOURCE, (int)eResource, 0);
            }
            else
            {
                buttonShareProperty = "hidden";
            }

            UIButton lessButton = new UIButton(null, null, lessButtonActionInfo, lessButtonProperty);
            UIButton moreButton = new UIButton(null, null, moreButtonActionInfo, moreButtonProperty);
            UIButton buttonShare = new UIButton(null, null, shareButtonActionInfo, buttonShareProperty);
            UIButton buttonSell = new UIButton(null, null, sellButtonActionInfo, buttonSellProperty);

            // building filter
            List<OffworldInterfaces.BuildingType> resourceBuildings = mInfo.buildings().Where(
                o => player.canEverConstruct(o.meType, false, null).Equals(true) &&
                (o.maiResourceMining[(int)eResource] > 0 || o.maiResourceOutput[(int)eResource] > 0)).Select(
                o => o.meType).ToList();

            resources.Add(new UIResourceInfo(
                info.mzInlineIcon,
                (int)eResource,
                TEXT(info.meShortName),
                amount,
                price,
                rate,
                type,
                moneyChangeState,
                moneyChangeValue,
                GuiUtils.buildActionInfo(ItemType.RESOURCE, (int)eResource, 0),
                quantity,
                quantityState,
                GuiUtils.buildActionInfo(ItemType.RESOURCE_QUANTITY, (int)eResource, 0),
                priceActionInfo,
                GuiUtils.buildActionInfo(ItemType.RESOURCE_PRICE, (int)eResource, 0),
                null,
                null,
                null,
                null,
                null,
                null,
                moreButton,
                lessButton,
                buttonShare,
                buttonSell,
                new List<int>(),
                buildBuildingInfos(resourceBuildings)
                ));
        }
        return resources;
    }

    /// <summary>
    /// Called from init; the list order from buildResourceList is what lets getResourceRow index
    /// rows by resource value.
    /// </summary>
    public void buildResourceTab()
    {
        List<UIResourceInfo> resources = buildResourceList();
        mResourceTab = new UIResourceTab(resources);
    }

    /// <summary>
    /// Updates the cached row at the resource's index in place and returns it, so buildResourceTab
    /// must have run. hqInfo may be null, which turns off early event announcements.
    /// </summary>
    public UIResourceInfo getResourceRow(OffworldInterfaces.ResourceType eResource, OffworldInterfaces.IPlayerClient currentPlayer, OffworldInterfaces.InfoHQ hqInfo, OffworldInterfaces.IMarketClient market)
    {
        var info = mInfo.resource(eResource);
        var index = (int)eResource;

        UIResourceInfo resource = mResourceTab.resources[index];

        //amount
        string amount = null;
        // Amount is shown when the resource is tradable or the stockpile is non-zero; otherwise it
        // stays null.
        if (info.mbTrade || currentPlayer.getWholeResourceStockpile(eResource, true) != 0)
        {
            amount = "" + currentPlayer.getWholeResourceStockpile(eResource, true);
        }
        // The star marks a hold flag that differs from tradability. For example, a held
        // non-tradable resource with an empty stockpile has a null amount, and appending gives
        // "*".
        if (currentPlayer.isHoldResource(eResource) != mInfo.resource(eResource).mbTrade)
        {
            amount += "*";
        }
        int price = market.getWholePrice(eResource);

        resource.amount = amount;
        resource.price = price.ToString();

        //rate display
        bool display = false;
        resource.rate = null;
        int playerResourceRate = currentPlayer.getResourceRate(eResource);
        int teamResourceRate = Utils.getTeamResourceRate(eResource);

        //if any of these are not 0 we can show the extra labels
        if (playerResourceRate != 0 ||
            teamResourceRate != 0 ||
            currentPlayer.getResourceInput(eResource) != 0 ||
            currentPlayer.getResourceOutput(eResource) != 0)
        {
            display = true;
            if (Utils.isResourceShared(eResource))
            {
                // For a shared resource the team rate comes first, followed by the player's own
                // rate in grey inside parentheses.
                resource.rate = Utils.getRateString(Utils.getTeamResourceRate(eResource)) + " (" + GuiUtils.colorize(Utils.getRateString(playerResourceRate), Color.grey) + ")";
            }
            else
            {
                resource.rate = Utils.getRateString(playerResourceRate);
            }
        }

        // The sign test uses the team rate when the resource is shared and the player rate when it
        // is not; a rate of exactly zero counts as "positive".
        resource.rateProperty = display ? ((Utils.isResourceShared(eResource) ? (teamResourceRate >= 0) : (playerResourceRate >= 0)) ? "positive" : "negative") : null;
        resource.rateActionInfo = display ? GuiUtils.buildActionInfo(ItemType.RESOURCE_RATE, (int)eResource, 0) : null;

        string cashFlow = null;
        string cashFlowProperty = null;
        string moneyActionInfo = null;

        int resourceTraded = currentPlayer.getResourceTraded(eResource);

        //change the display of the rate to reflect how much money was spent or recieved instead of the amount change per turn
        if ((resourceTraded < 0 && currentPlayer.getWholeResourceStockpile(eResource, true) == 0) || !info.mbTrade)
        {
            if (resourceTraded > 0)
            {
                // Appending to resource.rate relies on the rate label set above. When the rate
                // display was skipped, the rate is null and the label holds only the money text.
                resource.rate += " (" + Utils.makeMoney(resourceTraded, false) + ")";
            }
            else if (resourceTraded < 0)
            {
                // Only a negative trade total fills the separate cash-flow field and its action; a
                // positive one is appended to the rate label instead.
                cashFlow = Utils.makeMoney(resourceTraded, false);
                cashFlowProperty = "negative";
                moneyActionInfo = GuiUtils.buildActionInfo(ItemType.RESOURCE_MONEY_CHANGE, (int)eResource, 0);
            }
        }
        // hold resource
        else if (!currentPlayer.isHoldResource(eResource))
        {
            // Estimated income from the current rate at today's price, using integer division by
            // 1000. For example, a rate of 2000 at price 15 gives 30000 / 1000 = 30. It is
            // appended only when positive.
            int estCashFlow = playerResourceRate * price / 1000;
            if (estCashFlow > 0)
            {
                resource.rate += " (" + Utils.makeMoney(estCashFlow, false) + ")";
            }
        }


        resource.cashFlow = cashFlow;
        resource.cashFlowProperty = cashFlowProperty;
        resource.moneyActionInfo = moneyActionInfo;

        // building filter
        var resourceBuildings = mInfo.buildings().Where(o => currentPlayer.canEverConstruct(o.meType, false, null).Equals(true) && (o.maiResourceMining[index] > 0 || o.maiResourceOutput[index] > 0)).Select(o => o.meType).ToList();
        if (!info.mbTrade)
        {
            // Only non-tradable resources get an auto-sell toggle. Its label reads AUTOSELL while
            // the resource is held and STOP_AUTOSELL while it is not.
            resource.buttonAutoSell = new UIButton(
                        currentPlayer.isHoldResource(eResource) ? TEXT("TEXT_HUDINFO_AUTOSELL") : TEXT("TEXT_HUDINFO_STOP_AUTOSELL"),
                        null,
                        GuiUtils.buildActionInfo(ItemType.TOGGLE_HOLD_RESOURCE, (int)eResource, 0),
                        null)
            ;
        }
        else
        {
            resource.buttonAutoSell = new UIButton(null, null, null, "hidden");
        }
        string quantityState = null;
        // "autosell" can be replaced below by "sharing", so sharing takes priority when both
        // apply.
        if (currentPlayer.isHoldResource(eResource))
        {
            quantityState = "autosell";
        }
        // check to see if shareable
        if (currentPlayer.getAliveTeammatesAll().Count() > 1)
        {
            resource.buttonShare = new UIButton(
                currentPlayer.isTeamShareResource(eResource) ? TEXT("TEXT_HUDINFO_STOP_SHARING") : TEXT("TEXT_HUDINFO_SHARE"),
                currentPlayer.isTeamShareResource(eResource) ? "shareOff" : "shareOn",
                GuiUtils.buildActionInfo(ItemType.TOGGLE_SHARE_RESOURCE, (int)eResource, 0),
                null);
            // sharing with player list
            resource.sharingWithYou = currentPlayer.getTeammatesAll().Where(o => o.isTeamShareResource(eResource)).Select(o => (int)o.getPlayer()).ToList();
            resource.strSharingWithYouActionInfo = GuiUtils.buildActionInfo(ItemType.SHARED_RESOURCE, (int)eResource, 0);
            if (currentPlayer.isTeamShareResource(eResource))
            {
                quantityState = "sharing";
            }
        }
        else
        {
            // Without enough teammates, the share fields are reset to a hidden button, an empty
            // list and an empty action string, so a previous refresh leaves nothing behind.
            resource.buttonShare = new UIButton(null, null, null, "hidden");
            resource.sharingWithYou = new List<int>();
            resource.strSharingWithYouActionInfo = string.Empty;
        }

        resource.quantityState = quantityState;
        resource.buildings = buildBuildingInfos(resourceBuildings);

        // Clears the arrow fields on every refresh so events that have ended stop showing.
        resource.surplusArrow = null;
        resource.surplusArrowActionInfo = null;
        resource.shortageArrow = null;
        resource.shortageArrowActionInfo = null;
        resource.shortageSurplus = null;

        // Every change for this resource is applied in list order. shortageSurplus is shared by
        // both directions, so the last matching event decides the label, while both arrows can end
        // up set.
        foreach (var resourceChange in mGame.getResourceChanges())
        {
            if(resourceChange.meResource == eResource)
            {
                if (resourceChange.miDelay > 0)  // it's a delayed event
                {
                    // An HQ with early announcement shows delayed events as "early" arrows with
                    // click actions and direction-specific labels.
                    if (hqInfo != null && hqInfo.mbEarlyEventAnnounce)
                    {
                        if (resourceChange.miChange > 0)// it's a increase
                        {
                            resource.surplusArrow = "early";
                            resource.surplusArrowActionInfo = GuiUtils.buildActionInfo(ItemType.RESOURCE_SURPLUS, (int)eResource, 0);
                            resource.shortageSurplus = TEXT("TEXT_HUDINFO_SURPLUS_SOON");
                        }
                        else if (resourceChange.miChange < 0)// it's a decrease
                        {
                            resource.shortageArrow = "early";
                            resource.shortageArrowActionInfo = GuiUtils.buildActionInfo(ItemType.RESOURCE_SHORTAGE, (int)eResource, 0);
                            resource.shortageSurplus = TEXT("TEXT_HUDINFO_SHORTAGE_SOON");
                        }
                    }
                    else if (APP.infos().Globals.SHOW_PRICE_DISRUPTIONS_EARLY != 0 &&
                        resourceChange.miChange != 0) // Price disruptions are already active for you style disruptions
                    {
                        resource.shortageArrow = "early";
                        resource.shortageSurplus = TEXT("TEXT_HUDINFO_CHANGE_SOON");
                    }
                }
                else // it's an immediate event
                {
                    // Events with no remaining delay are shown as "active" arrows in their
                    // direction.
                    if (resourceChange.miChange > 0)// it's a increase
                    {
                        resource.surplusArrow = "active";
                        resource.surplusArrowActionInfo = GuiUtils.buildActionInfo(ItemType.RESOURCE_SURPLUS, (int)eResource, 0);
                        resource.shortageSurplus = TEXT("TEXT_HUDINFO_SURPLUS");
                    }
                    else if (resourceChange.miChange < 0)// it's a decrease
                    {
                        resource.shortageArrow = "active";
                        resource.shortageArrowActionInfo = GuiUtils.buildActionInfo(ItemType.RESOURCE_SHORTAGE, (int)eResource, 0);
                        resource.shortageSurplus = TEXT("TEXT_HUDINFO_SHORTAGE");
                    }
                }
            }
        }

        return resource;
    }

    /// <summary>
    /// The active player, their HQ info and the market are looked up once and passed to every row.
    /// hqInfo is null when the player has no HQ yet.
    /// </summary>
    public void updateResourceTab()
    {
        var currentPlayer = mGame.playerClient(APP.getActivePlayer());
        var hqInfo = currentPlayer.getHQ() != OffworldInterfaces.HQType.NONE ? mInfo.HQ(currentPlayer.getHQ()) : null;
        var market = mGame.marketClient();

        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
        {
            mResourceTab.resources[(int)eResource] = getResourceRow(eResource, currentPlayer, hqInfo, market);
        }
    }

    /// <summary>
    /// Always refreshes before returning, so callers never see stale values; the returned object is
    /// the same cached tab each time.
    /// </summary>
    public UIResourceTab getResourceTab()
    {
        updateResourceTab();

        return mResourceTab;
    }

    /// <summary>
    /// Builds a button for each building type in the given list, judged against the active player
    /// at call time. props is null when the building can be built now, "disabled" when it cannot,
    /// and "disabled locked" when its minimum level is above the HQ level or it can never be built.
    /// </summary>
    private List<UIBuildingInfo> buildBuildingInfos(List<OffworldInterfaces.BuildingType> aBuildings)
    {

        OffworldInterfaces.IPlayerClient currentPlayerClient = mGame.playerClient(APP.getActivePlayer());
        List<UIBuildingInfo> buildingInfos = new List<UIBuildingInfo>();

        foreach (OffworldInterfaces.BuildingType buildingType in aBuildings)
        {
            string props = null;
            var building = mInfo.building(buildingType);

            // disable the building button if you can't afford it already
            if (!currentPlayerClient.canConstructPlayer(buildingType, true, null))
            {
                props = "disabled";

                // For example, a building with minimum level 3 while the player's HQ levels are 2
                // gets "disabled locked".
                if ((int)building.meMinLevel > currentPlayerClient.getHQLevels() || !currentPlayerClient.canEverConstruct(buildingType, true, null))
                {
                    props += " locked";
                }
            }

            buildingInfos.Add(new UIBuildingInfo(
                (int)buildingType,
                building.mzType,
                TEXT(building.meName),
                building.mzImageAsset,
                GuiUtils.buildActionInfo(ItemType.CONSTRUCT, (int)buildingType, 0),
                props
                ));
        }

        return buildingInfos;
    }

    /// <summary>
    /// One row per resource, in resource order, so each row's index (rows.Count at insertion)
    /// equals the resource value. The help and close icon buttons get indexes 0 and 1.
    /// </summary>
    private void buildConstructionTab()
    {
        var currentPlayer = mGame.playerClient(APP.getActivePlayer());

        List<UIConstructionRow> rows = new List<UIConstructionRow>();
        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
        {
            List<OffworldInterfaces.BuildingType> resourceBuildings = new List<OffworldInterfaces.BuildingType>();
            // Same filter as the LINQ version used for resource rows, written as nested loops over
            // building types.
            for (OffworldInterfaces.BuildingType eBuilding = 0; eBuilding < mInfo.buildingsNum(); eBuilding++)
            {
                if (currentPlayer.canEverConstruct(eBuilding, false, null))
                {
                    OffworldInterfaces.InfoBuilding building = mInfo.building(eBuilding);
                    if (building.maiResourceMining[(int)eResource] > 0 || building.maiResourceOutput[(int)eResource] > 0)
                    {
                        resourceBuildings.Add(eBuilding);
                    }
                }
            }
            List<UIBuildingInfo> buildingButtons = buildBuildingInfos(resourceBuildings);

            rows.Add(new UIConstructionRow(rows.Count, buildingButtons));
        }

        List<UIIconButton> buttons = new List<UIIconButton>();
        buttons.Add(new UIIconButton(buttons.Count, "help", GuiUtils.buildActionInfo(ItemType.RESOURCE_BUILDING_DISPLAY, 0, 0)));
        buttons.Add(new UIIconButton(buttons.Count, "close", GuiUtils.buildActionInfo(ItemType.BUILDING_TOGGLE, 0, 0)));

        mConstructionTab = new UIConstructionTab(TEXT("TEXT_HUD_BUILD"), rows, buttons);
    }

    /// <summary>
    /// Rebuilds each row's building buttons so affordability and locks follow the active player's
    /// current state.
    /// </summary>
    private void updateConstructionTab()
    {
        var currentPlayer = mGame.playerClient(APP.getActivePlayer());

        for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
        {
            int resourceIndex = (int)eResource;
            UIConstructionRow row = mConstructionTab.constructionRows[resourceIndex];

            List<OffworldInterfaces.BuildingType> resourceBuildings = new List<OffworldInterfaces.BuildingType>();
            for (OffworldInterfaces.BuildingType eBuilding = 0; eBuilding < mInfo.buildingsNum(); eBuilding++)
            {
                if (currentPlayer.canEverConstruct(eBuilding, false, null))
                {
                    OffworldInterfaces.InfoBuilding building = mInfo.building(eBuilding);
                    if (building.maiResourceMining[(int)eResource] > 0 || building.maiResourceOutput[(int)eResource] > 0)
                    {
                        resourceBuildings.Add(eBuilding);
                    }
                }
            }
            row.buildingButtons = buildBuildingInfos(resourceBuildings);

            // Writing the row back keeps the list entry updated even if the row type is a value
            // type.
            mConstructionTab.constructionRows[resourceIndex] = row;
        }
    }

    public UIConstructionTab getConstructionTab()
    {
        updateConstructionTab();

        return mConstructionTab;
    }

    /// <summary>
    /// Collects buildings that neither mine nor output any resource. Unlike the other lists, these
    /// are not filtered by canEverConstruct, though buildBuildingInfos still marks them disabled or
    /// locked.
    /// </summary>
    private List<UIBuildingInfo> buildExtraBuildings()
    {
        // collect the buildings that neither mine nor output any resource
        List<OffworldInterfaces.BuildingType> extraBuildings = new List<OffworldInterfaces.BuildingType>();
        for (OffworldInterfaces.BuildingType eBuilding = 0; eBuilding < mInfo.buildingsNum(); eBuilding++)
        {
            OffworldInterfaces.InfoBuilding building = mInfo.building(eBuilding);
            bool hasResource = false;
            for (OffworldInterfaces.ResourceType eResource = 0; eResource < mInfo.resourcesNum(); eResource++)
            {
                if (building.maiResourceMining[(int)eResource] > 0 || building.maiResourceOutput[(int)eResource] > 0)
                {
                    hasResource = true;
                    // One positive mining or output value is enough to exclude the building, so
                    // the rest of the resource scan is skipped.
                    break;
                }
            }
            if (!hasResource)
            {
                extraBuildings.Add(eBuilding);
            }
        }

        var buildingInfos = buildBuildingInfos(extraBuildings);

        return buildingInfos;
    }
}
