/*
 * Declares plain value-type records that carry game state to the user interface, each tagged with
 * SolrovioType(PropertyBindingFlags.All) from LansaNix.Binding. Nothing here computes game values:
 * each constructor copies its arguments into fields. The exceptions are UIGameData, which also
 * fetches its two labels through TextHelpers.TEXT, and the two-argument UIObjectCostInfo
 * constructor, which fills defaults. The records nest: UIGameData holds team, option, building,
 * auction and other records, each tab holds a list of rows, and most rows hold UIOrderInfo lists.
 * Six records have extra fields that their constructors leave unset, for list-building code to
 * assign later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LansaNix.Binding;
using System.Linq;

// Player Init
[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitPlayer
{
    /// <summary>
    /// The id is an int while both colors are strings, so the color format is whatever the caller
    /// passes; the constructor does no parsing or checking.
    /// </summary>
    public int id;
    public string textColor;
    public string iconColor;

    public UIInitPlayer(int id, string textColor, string iconColor)
    {
        this.id = id;
        this.textColor = textColor;
        this.iconColor = iconColor;
    }
}

// Resource Init
[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitResource
{
    public string type;
    public int id;
    public string tooltip;
    public string iconColor;
    public string textColor;
    public string graphColor;
    /// <summary>
    /// aLevelIcons holds the caller's List instance, not a copy, because List is a reference type;
    /// later edits the caller makes to that list show through this record.
    /// </summary>
    public List<string> aLevelIcons;

    /// <summary>
    /// Parameter order matches field order, with type before id; the three color strings sit side
    /// by side, so swapping iconColor, textColor and graphColor would still compile and silently
    /// mix up the colors.
    /// </summary>
    public UIInitResource( string type, int id, string tooltip, string iconColor, string textColor, string graphColor, List<string> aLevelIcons)
    {
        this.type = type;
        this.id = id;
        this.tooltip = tooltip;
        this.iconColor = iconColor;
        this.textColor = textColor;
        this.graphColor = graphColor;
        this.aLevelIcons = aLevelIcons;
    }
}

// Data for stats screen
[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitStatScreen
{
    public string name;
    public string actionInfo;

    public UIInitStatScreen(string name, string actionInfo)
    {
        this.name = name;
        this.actionInfo = actionInfo;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitStats
{
    /// <summary>
    /// Both lists are stored by reference, so copying this struct copies only the references and
    /// every copy shares the same screen and player lists.
    /// </summary>
    public List<UIInitStatScreen> screens;
    public List<UIInitStatPlayer> players;

    public UIInitStats(List<UIInitStatScreen> screens, List<UIInitStatPlayer> players )
    {
        this.screens = screens;
        this.players = players;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitGameData
{
    /// <summary>
    /// The three lists are held exactly as given with no null check, so a null argument leaves that
    /// list null for whatever reads this record.
    /// </summary>
    public List<UIInitPlayer> players;
    public List<UIInitResource> resources;
    public List<UIInitHQ> hqs;

    public UIInitGameData(List<UIInitPlayer> players, List<UIInitResource> resources, List<UIInitHQ> hqs)
    {
        this.players = players;
        this.resources = resources;
        this.hqs = hqs;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIGameData
{
    /// <summary>
    /// Amounts such as funds and claims are strings, not numbers, so any number formatting must
    /// happen before construction; this record stores the text as is.
    /// </summary>
    public string fundsLabel;
    public string funds;
    public string claimsLabel;
    public string claims;
    public string helpText;
    public string selectedName;
    public string hq;
    public string hqLevel;
    public string hqUpgrade;
    public string hqUpgradeActionInfo;
    public string hqUpgradeState;
    public string buildToggleActionInfo;

    public string columnResources;
    public string columnRate;
    public string columnQuantity;
    public string columnPrice;

    /// <summary>
    /// Both ids are filled from the single tradeResourceButtonID parameter, so after this
    /// constructor buyResourceButtonID and sellResourceButtonID always hold the same value.
    /// </summary>
    public int buyResourceButtonID;
    public int sellResourceButtonID;

    /// <summary>
    /// orderType and activeScreenType are plain ints with no range check here; whatever the caller
    /// passes, including negative values, is stored unchanged.
    /// </summary>
    public int orderType;
    public int activeScreenType;

    /// <summary>
    /// These four lists are stored by reference, so a UIGameData copy shares them with the original
    /// and with the caller that built them.
    /// </summary>
    public List<UITeamInfo> teams;
    public List<UISelectedOptionInfo> selectedOptions;
    public List<UIBuildingInfo> extraBuildings;
    public List<UIBuildingOrderInfo> buildingOrders;
    /// <summary>
    /// auction, claimButton and resourceTradeInfo are structs declared in this file, so each is
    /// copied by value into this record; changing the caller's copy afterwards does not affect the
    /// stored one, unlike the lists above.
    /// </summary>
    public UIAuctionInfo auction;
    public UIClaimButtonInfo claimButton;
    public UIScanInfo scanInfo;
    public UIResourceTradeInfo resourceTradeInfo;
    public UIFrankensteinInfo frankensteinInfo;
    public UIColonyShareInfo colonyShareInfo;
    public UIColonyComponentInfo colonyComponentInfo;
    public UIDebtData debt;
    public UIWorldDisplayInfo worldDisplayInfo;
    public UIWorldTipInfo worldTipInfo;
    public UIPlacementPreviewInfo placementPreview;
    public UIMenuBar menuBar;
    public UITaskList taskList;
    public UIBlackMarketInfo blackMarket;

    /// <summary>
    /// Takes 35 arguments whose order does not follow field order: buildingOrders comes before
    /// extraBuildings, and worldDisplay and worldTip feed worldDisplayInfo and worldTipInfo. The
    /// first fourteen are all strings and the next three all ints, so a misplaced argument in those
    /// runs still compiles; match them carefully against the field list.
    /// </summary>
    public UIGameData( string funds, string claims, string helpText, string selectedName, string hq, string hqLevel, string hqUpgrade, string hqUpgradeActionInfo, string hqUpgradeState, string buildToggleActionInfo, string columnResources, string columnRate, string columnQuantity, string columnPrice, int tradeResourceButtonID, int orderType, int activeScreenType, List<UITeamInfo> teams, List<UISelectedOptionInfo> selectedOptions, List<UIBuildingOrderInfo> buildingOrders, List<UIBuildingInfo> extraBuildings, UIAuctionInfo auction, UIClaimButtonInfo claimButton, UIScanInfo scanInfo, UIResourceTradeInfo resourceTradeInfo, UIFrankensteinInfo frankensteinInfo, UIColonyShareInfo colonyShareInfo, UIColonyComponentInfo colonyComponentInfo, UIDebtData debt, UIWorldDisplayInfo worldDisplay, UIWorldTipInfo worldTip, UIPlacementPreviewInfo placementPreview, UIMenuBar menuBar, UITaskList taskList, UIBlackMarketInfo blackMarket)
    {
        this.funds = funds;
        this.claims = claims;
        // The two labels have no parameter; they are looked up from fixed text keys on every
        // construction, so each UIGameData built here carries whatever TextHelpers.TEXT returns at
        // that moment.
        this.fundsLabel = TextHelpers.TEXT("TEXT_HUDINFO_FUNDS");
        this.claimsLabel = TextHelpers.TEXT("TEXT_HUDINFO_CLAIMS");
        this.helpText = helpText;
        this.selectedName = selectedName;
        this.hq = hq;
        this.hqLevel = hqLevel;
        this.hqUpgrade = hqUpgrade;
        this.hqUpgradeActionInfo = hqUpgradeActionInfo;
        this.hqUpgradeState = hqUpgradeState;
        this.buildToggleActionInfo = buildToggleActionInfo;
        this.columnResources = columnResources;
        this.columnRate = columnRate;
        this.columnQuantity = columnQuantity;
        this.columnPrice = columnPrice;
        this.buyResourceButtonID = tradeResourceButtonID;
        this.sellResourceButtonID = tradeResourceButtonID;
        this.orderType = orderType;
        this.activeScreenType = activeScreenType;
        this.teams = teams;
        this.selectedOptions = selectedOptions;
        this.buildingOrders = buildingOrders;
        this.extraBuildings = extraBuildings;
        this.auction = auction;
        this.claimButton = claimButton;
        this.scanInfo = scanInfo;
        this.resourceTradeInfo = resourceTradeInfo;
        this.frankensteinInfo = frankensteinInfo;
        this.colonyShareInfo = colonyShareInfo;
        this.colonyComponentInfo = colonyComponentInfo;
        this.debt = debt;
        this.worldDisplayInfo = worldDisplay;
        this.worldTipInfo = worldTip;
        this.placementPreview = placementPreview;
        this.menuBar = menuBar;
        this.taskList = taskList;
        this.blackMarket = blackMarket;
    }
}


//resource tab info
[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceInfo
{
    /// <summary>
    /// Per-resource row for the resource tab; amount, price, rate and cashFlow arrive as ready-made
    /// text, each with companion strings such as rateProperty and cashFlowProperty that travel
    /// alongside it.
    /// </summary>
    public string type;
    public int id;
    public string shortName;
    public string amount;
    public string price;
    public string rate;
    public string rateProperty;
    public string cashFlow;
    public string cashFlowProperty;
    public string baseActionInfo;
    public string moneyActionInfo;
    public string rateActionInfo;
    public string quantityActionInfo;
    public string quantityState;
    public string priceActionInfo;

    /// <summary>
    /// The surplus and shortage arrows each come with their own ActionInfo string, and
    /// shortageSurplus is a separate string; the constructor stores all of them without linking one
    /// to another.
    /// </summary>
    public string surplusArrow;
    public string surplusArrowActionInfo;
    public string shortageArrow;
    public string shortageArrowActionInfo;
    public string shortageSurplus;
    public string strSharingWithYouActionInfo;

    /// <summary>
    /// The four buttons are UIButton values passed straight through; this record adds no state of
    /// its own to them.
    /// </summary>
    public UIButton buttonBuy;
    public UIButton buttonSell;
    public UIButton buttonShare;
    public UIButton buttonAutoSell;

    /// <summary>
    /// sharingWithYou is a list of ints, and both lists here are stored by reference rather than
    /// copied.
    /// </summary>
    public List<int> sharingWithYou;
    public List<UIBuildingInfo> buildings;

    

    /// <summary>
    /// Takes 27 arguments; after the int id come nineteen string parameters in a row, so each must
    /// line up with the field order exactly, because a misplaced string still compiles and lands in
    /// the wrong field.
    /// </summary>
    public UIResourceInfo(string type, int id, string shortName, string amount, string price, string rate, string rateProperty, string cashFlow, string cashFlowProperty, string baseActionInfo, string moneyActionInfo, string rateActionInfo, string quantityActionInfo, string quantityState, string priceActionInfo, 
        string surplusArrow, string surplusArrowActionInfo, string shortageArrow, string shortageArrowActionInfo, string shortageSurplus, string strSharingWithYouActionInfo,
        UIButton buttonBuy, UIButton buttonSell, UIButton buttonShare, UIButton buttonAutoSell, 
        List<int> sharingWithYou, List<UIBuildingInfo> buildings)
    {
        this.type = type;
        this.id = id;
        this.shortName = shortName;
        this.amount = amount;
        this.price = price;
        this.rate = rate;
        this.rateProperty = rateProperty;
        this.cashFlow = cashFlow;
        this.cashFlowProperty = cashFlowProperty;
        this.baseActionInfo = baseActionInfo;
        this.moneyActionInfo = moneyActionInfo;
        this.rateActionInfo = rateActionInfo;
        this.quantityActionInfo = quantityActionInfo;
        this.quantityState = quantityState;
        this.priceActionInfo = priceActionInfo;

        this.surplusArrow = surplusArrow;
        this.surplusArrowActionInfo = surplusArrowActionInfo;
        this.shortageArrow = shortageArrow;
        this.shortageArrowActionInfo = shortageArrowActionInfo;
        this.shortageSurplus = shortageSurplus;
        this.strSharingWithYouActionInfo = strSharingWithYouActionInfo;

        this.buttonBuy = buttonBuy;
        this.buttonSell = buttonSell;
        this.buttonShare = buttonShare;
        this.buttonAutoSell = buttonAutoSell;
        this.sharingWithYou = sharingWithYou;
        this.buildings = buildings;
        
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceTab
{
    /// <summary>
    /// Wraps a single list of UIResourceInfo rows, held by reference with no null check.
    /// </summary>
    public List<UIResourceInfo> resources;

    public UIResourceTab(List<UIResourceInfo> resources)
    {
        this.resources = resources;
    }
}

// Building (pips in info box, button on resource page)
[SolrovioType(PropertyBindingFlags.All)]
public struct UIBuildingInfo
{
    /// <summary>
    /// The same record serves UIGameData.extraBuildings, UIResourceInfo.buildings and
    /// UIConstructionRow.buildingButtons, so a change to its fields touches all three places.
    /// </summary>
    public int id;
    public string type;
    public string name;
    public string icon;
    public string actionInfo;
    public string buttonState;

    public UIBuildingInfo(int id, string type, string name, string icon, string actionInfo, string buttonState)
    {
        this.id = id;
        this.type = type;
        this.name = name;
        this.icon = icon;
        this.actionInfo = actionInfo;
        this.buttonState = buttonState;
    }
}

// Building Order Queue (cancelable)
[SolrovioType(PropertyBindingFlags.All)]
public struct UIOrderInfo
{
    /// <summary>
    /// Serves as the order entry in the aOrders lists of the espionage, patent, research and launch
    /// rows; progressBar and queueNumber are strings, so any progress value or queue position
    /// reaches here already turned into text.
    /// </summary>
    public int id;
    public string name;
    public string actionInfo;
    public string progressBar;
    public string state;
    public string queueNumber;

    public UIOrderInfo(int id, string name, string actionInfo, string progressBar, string state, string queueNumber)
    {
        this.id = id;
        this.name = name;
        this.actionInfo = actionInfo;
        this.progressBar = progressBar;
        this.state = state;
        this.queueNumber = queueNumber;
    }
}

// Construction Column
[SolrovioType(PropertyBindingFlags.All)]
public struct UIConstructionRow
{
    /// <summary>
    /// One construction column: an int id plus the building buttons shown in it, reusing
    /// UIBuildingInfo.
    /// </summary>
    public int id;
    public List<UIBuildingInfo> buildingButtons;

    public UIConstructionRow( int id, List<UIBuildingInfo> buildingButtons)
    {
        this.id = id;
        this.buildingButtons = buildingButtons;
    }
}

// Construction tab
[SolrovioType(PropertyBindingFlags.All)]
public struct UIConstructionTab
{
    /// <summary>
    /// Unlike the espionage, patent, research and offworld tabs, this tab carries no buildingIndex,
    /// only a name, its rows and its icon buttons.
    /// </summary>
    public string tabName;
    public List<UIConstructionRow> constructionRows;
    public List<UIIconButton> iconButtons;
    
    public UIConstructionTab(string tabName, List<UIConstructionRow> constructionRows, List<UIIconButton> iconButtons)
    {
        this.tabName = tabName;
        this.constructionRows = constructionRows;
        this.iconButtons = iconButtons;
    }
}

// Espionage Item
[SolrovioType(PropertyBindingFlags.All)]
public struct UIEspionageRow
{
    /// <summary>
    /// Each row has a surplus half and a shortage half, each made of a label, an action string and
    /// a button state, plus the pending orders for that row.
    /// </summary>
    public int id;
    public string surplusLabel;
    public string surplusActionInfo;
    public string surplusButtonState;
    public string shortageLabel;
    public string shortageActionInfo;
    public string shortageButtonState;
    public List<UIOrderInfo> aOrders;

    public UIEspionageRow(int id, string surplusLabel, string surplusActionInfo, string surplusButtonState, string shortageLabel, string shortageActionInfo, string shortageButtonState, List<UIOrderInfo> aOrders)
    {
        this.id = id;
        this.surplusLabel = surplusLabel;
        this.surplusActionInfo = surplusActionInfo;
        this.surplusButtonState = surplusButtonState;
        this.shortageLabel = shortageLabel;
        this.shortageActionInfo = shortageActionInfo;
        this.shortageButtonState = shortageButtonState;
        this.aOrders = aOrders;
    }
}

// Espionage Tab
[SolrovioType(PropertyBindingFlags.All)]
public struct UIEspionageTab
{
    public string tabName;
    /// <summary>
    /// buildingIndex is stored unchecked; nothing here ties it to the rows or guards against an
    /// out-of-range value.
    /// </summary>
    public int buildingIndex;
    public List<UIEspionageRow> espionageRows;
    public List<UIIconButton> iconButtons;

    public UIEspionageTab(string tabName, int buildingIndex, List<UIEspionageRow> espionageRows, List<UIIconButton> iconButtons)
    {
        this.tabName = tabName;
        this.buildingIndex = buildingIndex;
        this.espionageRows = espionageRows;
        this.iconButtons = iconButtons;
    }
}

// Patent data
[SolrovioType(PropertyBindingFlags.All)]
public struct UIPatentRow
{
    /// <summary>
    /// Unlike the other row types, a patent row has no id field; it is identified only by its
    /// position in patentRows and by its strings.
    /// </summary>
    public string name;
    public string description;
    public string owner;
    public string actionInfo;
    public string buttonState;
    /// <summary>
    /// ownerIndex is an int kept next to the owner string; the constructor stores both as given and
    /// does not compare them.
    /// </summary>
    public int ownerIndex;
    public List<UIOrderInfo> aOrders;

    public UIPatentRow(string name, string description, string owner, string actionInfo, string buttonState, int ownerIndex, List<UIOrderInfo> aOrders)
    {
        this.name = name;
        this.description = description;
        this.owner = owner;
        this.actionInfo = actionInfo;
        this.buttonState = buttonState;
        this.ownerIndex = ownerIndex;
        this.aOrders = aOrders;
    }
}

// Patent tab
[SolrovioType(PropertyBindingFlags.All)]
public struct UIPatentTab
{
    public string tabName;
    public int buildingIndex;
    public List<UIPatentRow> patentRows;
    public List<UIIconButton> iconButtons;

    public UIPatentTab(string tabName, int buildingIndex, List<UIPatentRow> patentRows, List<UIIconButton> iconButtons)
    {
        this.tabName = tabName;
        this.buildingIndex = buildingIndex;
        this.patentRows = patentRows;
        this.iconButtons = iconButtons;
    }
}

// Research Item
[SolrovioType(PropertyBindingFlags.All)]
public struct UIResearchRow
{
    public string type;
    public int id;
    public string shortName;
    public string researchTopic;
    public string researchLevel;
    public string researchButton;
    public string researchButtonInfo;
    public string researchButtonState;
    /// <summary>
    /// researchLevelFilledIn is a list of strings held by reference, one entry per item as the
    /// caller built it; this record neither counts nor checks its length.
    /// </summary>
    public List<string> researchLevelFilledIn;
    public List<UIOrderInfo> aOrders;

    /// <summary>
    /// Begins with type and then id, the same order as UIResourceInfo; the seven strings after id
    /// are all string-typed, so their order must match the field list.
    /// </summary>
    public UIResearchRow(string type, int id, string shortName, string researchTopic, string researchLevel, string researchButton, string researchButtonInfo, string researchButtonState, List<string> researchLevelFilledIn, List<UIOrderInfo> aOrders)
    {
        this.type = type;
        this.id = id;
        this.shortName = shortName;
        this.researchTopic = researchTopic;
        this.researchLevel = researchLevel;
        this.researchButton = researchButton;
        this.researchButtonInfo = researchButtonInfo;
        this.researchButtonState = researchButtonState;
        this.researchLevelFilledIn = researchLevelFilledIn;
        this.aOrders = aOrders;
    }
}

// Research tab
[SolrovioType(PropertyBindingFlags.All)]
public struct UIResearchTab
{
    public string tabName;
    public int buildingIndex;
    public List<UIResearchRow> researchRows;
    public List<UIIconButton> iconButtons;

    public UIResearchTab(string tabName, int buildingIndex, List<UIResearchRow> researchRows, List<UIIconButton> iconButtons)
    {
        this.tabName = tabName;
        this.buildingIndex = buildingIndex;
        this.researchRows = researchRows;
        this.iconButtons = iconButtons;
    }
}

// Launch Data
[SolrovioType(PropertyBindingFlags.All)]
public struct UILaunchRow
{
    public int id;
    /// <summary>
    /// offworldPrice is a string, so the price reaches this row already formatted; its button info
    /// and state ride alongside it.
    /// </summary>
    public string offworldPrice;
    public string offworldButtonInfo;
    public string offworldButtonState;
    public List<UIOrderInfo> aOrders;

    public UILaunchRow(int id, string offworldPrice, string offworldButtonInfo, string offworldButtonState, List<UIOrderInfo> aOrders)
    {
        this.id = id;
        this.offworldPrice = offworldPrice;
        this.offworldButtonInfo = offworldButtonInfo;
        this.offworldButtonState = offworldButtonState;
        this.aOrders = aOrders;
    }
}

// Offworld Tab
[SolrovioType(PropertyBindingFlags.All)]
public struct UIOffworldTab
{
    public string tabName;
    public int buildingIndex;
    public List<UILaunchRow> launchRows;
    public List<UIIconButton> iconButtons;

    public UIOffworldTab(string tabName, int buildingIndex, List<UILaunchRow> launchRows, List<UIIconButton> iconButtons)
    {
        this.tabName = tabName;
        this.buildingIndex = buildingIndex;
        this.launchRows = launchRows;
        this.iconButtons = iconButtons;
    }
}

/// <summary>
/// Has two groups of fields: the eight set by the constructor and, after them, a second set that
/// the constructor never touches.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIPlayerBoughtOutInfo
{
    public int id;
    public string userName;
    public string hqIcon;
    public string hqLevel;
    public string hqActionInfo;
    public string upgrade;
    public string upgradeActionInfo;
    public string upgradeState;
    // The fields the player list builder fills.
    public string name;
    public string image;
    public string level;
    public string action;
    public string upgrade_action;
    public string upgradeStatus;
    
    /// <summary>
    /// Sets only the first eight fields; name, image, level, action, upgrade_action and
    /// upgradeStatus keep their default null until some other code assigns them.
    /// </summary>
    public UIPlayerBoughtOutInfo(int id, string userName, string hqIcon, string hqLevel, string hqActionInfo,
        string upgrade,string upgradeActionInfo, string upgradeState)
    {
        this.id = id;
        this.userName = userName;
        this.hqIcon = hqIcon;
        this.hqLevel = hqLevel;
        this.hqActionInfo = hqActionInfo;
        this.upgrade = upgrade;
        this.upgradeActionInfo = upgradeActionInfo;
        this.upgradeState = upgradeState;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPlayerSpecialBuildingsInfo
{
    /// <summary>
    /// String and string name the same System.String type, so building behaves like the other
    /// string fields.
    /// </summary>
    public String building;
    public string state;
    public string num;

    
    // The fields the player list builder fills.
    public string image;
    public string status;
    public string count;

    /// <summary>
    /// Sets building, state and num only; image, status and count stay null until assigned
    /// elsewhere.
    /// </summary>
    public UIPlayerSpecialBuildingsInfo(string building, string state, string num)
    {
        this.building = building;
        this.state = state;
        this.num = num;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPlayerPerksInfo
{
    /// <summary>
    /// The constructor sets image, buildingIcon, num and actionInfo; the later icon, count and
    /// action fields stay null until assigned elsewhere.
    /// </summary>
    public string image;
    public string buildingIcon;
    public string num;
    public string actionInfo;
    
    // The fields the player list builder fills.
    public string icon;
    public string count;
    public string action;

    public UIPlayerPerksInfo(string image, string buildingIcon, string num, string actionInfo)
    {
        this.image = image;
        this.buildingIcon = buildingIcon;
        this.num = num;
        this.actionInfo = actionInfo;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPlayerInfo
{
    /// <summary>
    /// alive is the only bool in this record; the other status values, such as hasBoughtOut and
    /// cooldownPercentage, are strings.
    /// </summary>
    public int id;
    public string userName;
    public string actionInfo;
    public string stockPrice;
    public string cooldown;
    public string cooldownPercentage;
    public string hasBoughtOut;
    public string hqIcon;
    public string hqLevel;
    public string stockListActionInfo;
    public string buyoutThreat;
    public string buyoutThreatActionInfo;
    public bool alive;

    public UIButton buttonBuy;
    public UIButton buttonSell;
    public UIButton buttonBuyout;

    /// <summary>
    /// stocks is a list of ints held by reference, alongside three more reference-held lists of
    /// nested player records.
    /// </summary>
    public List<int> stocks;
    public List<UIPlayerBoughtOutInfo> boughtOutPlayers;
    public List<UIPlayerSpecialBuildingsInfo> specialBuildings;
    public List<UIPlayerPerksInfo> perks;
    
    /// <summary>
    /// Parameter order differs from field order: isAlive comes third and feeds alive, stocks
    /// follows stockPrice, and buy, sell and buyout feed buttonBuy, buttonSell and buttonBuyout.
    /// </summary>
    public UIPlayerInfo(
     int id, string userName, bool isAlive, string actionInfo,string stockPrice,  List<int> stocks, string cooldown, string cooldownPercentage, 
        string hasBoughtOut, string hqIcon, string hqLevel, string stockListActionInfo, string buyoutThreat, string buyoutThreatActionInfo, UIButton buy, UIButton sell, UIButton buyout,
     List<UIPlayerBoughtOutInfo> boughtOutPlayers,  List<UIPlayerSpecialBuildingsInfo> specialBuildings, List<UIPlayerPerksInfo> perks)
    {
        this.id = id;
        this.userName = userName;
        this.actionInfo = actionInfo;
        alive = isAlive;
        this.stockPrice = stockPrice;
        this.cooldown = cooldown;
        this.cooldownPercentage = cooldownPercentage;
        this.stocks = stocks;
        this.hasBoughtOut = hasBoughtOut;
        this.hqIcon = hqIcon;
        this.hqLevel = hqLevel;
        this.stockListActionInfo = stockListActionInfo;
        this.buyoutThreat = buyoutThreat;
        this.buyoutThreatActionInfo = buyoutThreatActionInfo;
        this.buttonBuy = buy;
        this.buttonSell = sell;
        this.buttonBuyout = buyout;
        this.boughtOutPlayers = boughtOutPlayers;
        this.specialBuildings = specialBuildings;
        this.perks = perks;
        
    }
}

// Player Box Team Info
[SolrovioType(PropertyBindingFlags.All)]
public struct UITeamInfo
{
    /// <summary>
    /// stringName is set by the constructor, while the later name field is not, so name stays null
    /// until assigned elsewhere.
    /// </summary>
    public int id;
    public string stringName;
    public List<UIPlayerInfo> players;

    // The team name as the team list builder sets it.
    public string name;

    public UITeamInfo(int id, string stringName, List<UIPlayerInfo> players)
    {
        this.id = id;
        this.stringName = stringName;
        this.players = players;
    }
}

// Planet Data - Left Side
[SolrovioType(PropertyBindingFlags.All)]
public struct UISelectedOptionInfo
{
    /// <summary>
    /// owner is an int, unlike the owner string in UIPatentRow.
    /// </summary>
    public string text;
    public int owner;
    public string icon;
    public string actionInfo;
    public string buttonState;

    // The fields the building option list fills (count -1: no count shown).
    public string description;
    /// <summary>
    /// This constructor sets none of description, count, action or status, so a value built with it
    /// has count 0, not -1, until count is assigned.
    /// </summary>
    public int count;
    public string action;
    public string status;

    public UISelectedOptionInfo(string text, int owner, string icon, string actionInfo, string buttonState)
    {
        this.text = text;
        this.owner = owner;
        this.icon = icon;
        this.actionInfo = actionInfo;
        this.buttonState = buttonState;
    }
}

// Planet Data - Right Side
[SolrovioType(PropertyBindingFlags.All)]
public struct UIBuildingOrderInfo
{
    /// <summary>
    /// percentComplete is an int stored without clamping, so a value such as 150 or -5 is kept as
    /// given.
    /// </summary>
    public string text;
    public int percentComplete;
    public string actionInfo;
    public int orderIndex;

    public UIBuildingOrderInfo(string text, int percentComplete, string actionInfo, int orderIndex)
    {
        this.text = text;
        this.percentComplete = percentComplete;
        this.actionInfo = actionInfo;
        this.orderIndex = orderIndex;
    }
}

// Auction Data - Right Side
[SolrovioType(PropertyBindingFlags.All)]
public struct UIAuctionInfo
{
    /// <summary>
    /// type is a plain int and title a string; the constructor copies both unchecked.
    /// </summary>
    public int type;
    public string title;
    public string timeRemaining;
    /// <summary>
    /// percentComplete is stored as given with no clamping to 0 through 100.
    /// </summary>
    public int percentComplete;
    public string description;
    public string highBidder;
    public string highBid;
    /// <summary>
    /// These two fields are filled from the auctionPreview and auctionPreviewPercent parameters,
    /// whose names drop the string prefix.
    /// </summary>
    public string stringAuctionPreview;
    public string stringAuctionPreviewPercent;

    public UIButton buttonBid;
    public UIButton buttonViewPlot;

    /// <summary>
    /// showWindow is set last, after the two buttons, but like every other field it is simply
    /// copied from its argument.
    /// </summary>
    public bool showWindow;

    public UIAuctionInfo(int type, string title, string timeRemaining, int percentComplete, string description, string highBidder, string highBid, string auctionPreview, string auctionPreviewPercent, UIButton buttonBid, UIButton buttonViewPlot, bool showWindow)
    {
        this.type = type;
        this.title = title;
        this.timeRemaining = timeRemaining;
        this.percentComplete = percentComplete;
        this.description = description;
        this.highBidder = highBidder;
        this.highBid = highBid;
        this.stringAuctionPreview = auctionPreview;
        this.stringAuctionPreviewPercent = auctionPreviewPercent;
        this.buttonBid = buttonBid;
        this.buttonViewPlot = buttonViewPlot;
        
        this.showWindow = showWindow;
    }
}

//BlackMarket - Center
[SolrovioType(PropertyBindingFlags.All)]
public struct UIBlackMarketInventoryInfo
{
    /// <summary>
    /// num is an int while the other three fields are strings; all four are copied unchanged.
    /// </summary>
    public string text;
    public int num;
    public string actionInfo;
    public string buttonState;
    public UIBlackMarketInventoryInfo(string text, int num, string actionInfo, string buttonState)
    {
        this.text = text;
        this.num = num;
        this.actionInfo = actionInfo;
        this.buttonState = buttonState;
    }
}

//BlackMarket - Left
[SolrovioType(PropertyBindingFlags.All)]
public struct UIBlackMarketCatalogInfo
{
    /// <summary>
    /// price is a string while num is an int, so the price arrives already formatted and only num
    /// stays numeric.
    /// </summary>
    public string icon;
    public string actionInfo;
    public string buttonState;
    public string price;
    public int num;

    public UIBlackMarketCatalogInfo(string icon, string actionInfo, string buttonState, string price, int num)
    {
        this.icon = icon;
        this.actionInfo = actionInfo;
        this.buttonState = buttonState;
        this.price = price;
        this.num = num;
    }
}

// Decision Info - Right Side
[SolrovioType(PropertyBindingFlags.All)]
public struct UIClaimButtonInfo
{
    /// <summary>
    /// Three strings only: the button text, its action string and its button state.
    /// </summary>
    public string text;
    public string actionInfo;
    public string buttonState;

    public UIClaimButtonInfo(string text, string actionInfo, string buttonState)
    {
        this.text = text;
        this.actionInfo = actionInfo;
        this.buttonState = buttonState;
    }
}

// Crafting
[SolrovioType(PropertyBindingFlags.All)]
public struct UIRequirementInfo
{
    /// <summary>
    /// isChecked and canAfford are strings, not bools, so whatever text the caller picks is passed
    /// on unchanged.
    /// </summary>
    public string isChecked;
    public string requirement;
    public string fraction;
    public string canAfford;
    public string moneyCost;
    public string rate;
    public string rateProperty;

    // The fields the resource requirement list fills.
    public string icon;
    public string resource;
    public string resourceCost;
    public string resourceStatus;
    public string resourceRate;
    public string resourceRateStatus;

    /// <summary>
    /// rate and rateProperty are optional and default to null, so a five-argument call leaves them
    /// null; icon through resourceRateStatus are never set by this constructor and stay null until
    /// assigned elsewhere.
    /// </summary>
    public UIRequirementInfo(
        string isChecked, string requirement, string fraction, string canAfford, string moneyCost,
        string rate = null, string rateProperty = null)
    {
        this.isChecked = isChecked;
        this.requirement = requirement;
        this.fraction = fraction;
        this.canAfford = canAfford;
        this.moneyCost = moneyCost;
        this.rate = rate;
        this.rateProperty = rateProperty;
    }
}

// Crafting
[SolrovioType(PropertyBindingFlags.All)]
public struct UIObjectCostInfo
{
    public string title;
    public string hotkey;
    public string description;
    public string requirementHeader;
    public string totalCostTitle;
    public string totalCostValue;
    public string totalCostCanAfford;
    public string blockingText;
    /// <summary>
    /// The full constructor stores whatever list it is given, including null; only the two-argument
    /// constructor below guarantees a list.
    /// </summary>
    public List<UIRequirementInfo> requirements;

    public UIObjectCostInfo(
        string title, string hotkey, string description, string requirementHeader,
        string totalCostTitle, string totalCostValue, string totalCostCanAfford, string blockingText,
        List<UIRequirementInfo> requirements)
    {
        this.title = title;
        this.hotkey = hotkey;
        this.description = description;
        this.requirementHeader = requirementHeader;
        this.totalCostTitle = totalCostTitle;
        this.totalCostValue = totalCostValue;
        this.totalCostCanAfford = totalCostCanAfford;
        this.blockingText = blockingText;
        this.requirements = requirements;
    }

    /// <summary>
    /// For entries with only a title and description: every other string is set to null, and
    /// requirements gets a new empty list, so it is never null when built this way.
    /// </summary>
    public UIObjectCostInfo(string title, string description)
    {
        this.title = title;
        this.hotkey = null;
        this.description = description;
        this.requirementHeader = null;
        this.totalCostTitle = null;
        this.totalCostValue = null;
        this.totalCostCanAfford = null;
        this.blockingText = null;
        this.requirements = new List<UIRequirementInfo>();
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceTradeInfo
{
    /// <summary>
    /// All four fields are strings, including amountColor, so the color reaches this record as
    /// text.
    /// </summary>
    public string amount;
    public string amountColor;
    public string description;
    public string guide;

    public UIResourceTradeInfo(string amount, string amountColor, string description, string guide)
    {
        this.amount = amount;
        this.amountColor = amountColor;
        this.description = description;
        this.guide = guide;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceStatsLineInfo
{
    /// <summary>
    /// Holds resourceName plus ten amount and percent pairs, each percent field next to its amount;
    /// both are strings, and nothing here derives a percent from its amount.
    /// </summary>
    public string resourceName;
    public string tradePurchase;
    public string percentTradePurchase;
    public string autoTradePurchase;
    public string percentAutoTradePurchase;
    public string tradeSold;
    public string percentTradeSold;
    public string autoTradeSold;
    public string percentAutoTradeSold;
    public string offworldSold;
    public string percentOffworldSold;
    public string produced;
    public string percentProduced;
    public string constructionConsumed;
    public string percentConstructionConsumed;
    public string buildingConsumed;
    public string percentBuildingConsumed;
    public string lifeSupportConsumed;
    public string percentLifeSupportConsumed;
    public string launched;
    public string percentLaunched;

    /// <summary>
    /// Takes 21 strings in field order, pair by pair; because every parameter is a string, a
    /// shifted argument still compiles and lands in the neighboring field.
    /// </summary>
    public UIResourceStatsLineInfo(string resourceName, string tradePurchase, string percentTradePurchase, string autoTradePurchase,
        string percentAutoTradePurchase, string tradeSold, string percentTradeSold, string autoTradeSold,
        string percentAutoTradeSold, string offworldSold, string percentOffworldSold, string produced, string percentProduced,
        string constructionConsumed, string percentConstructionConsumed, string buildingConsumed, string percentBuildingConsumed,
        string lifeSupportConsumed, string percentLifeSupportConsumed, string launched, string percentLaunched)
    {
        this.resourceName = resourceName;
        this.tradePurchase = tradePurchase;
        this.percentTradePurchase = percentTradePurchase;
        this.autoTradePurchase = autoTradePurchase;
        this.percentAutoTradePurchase = percentAutoTradePurchase;
        this.tradeSold = tradeSold;
        this.percentTradeSold = percentTradeSold;
        this.autoTradeSold = autoTradeSold;
        this.percentAutoTradeSold = percentAutoTradeSold;
        this.offworldSold = offworldSold;
        this.percentOffworldSold = percentOffworldSold;
        this.produced = produced;
        this.percentProduced = percentProduced;
        this.constructionConsumed = constructionConsumed;
        this.percentConstructionConsumed = percentConstructionConsumed;
        this.buildingConsumed = buildingConsumed;
        this.percentBuildingConsumed = percentBuildingConsumed;
        this.lifeSupportConsumed = lifeSupportConsumed;
        this.percentLifeSupportConsumed = percentLifeSupportConsumed;
        this.launched = launched;
        this.percentLaunched = percentLaunched;
    }
}
