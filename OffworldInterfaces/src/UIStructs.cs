/*
 * Plain data structs that carry display-ready text and nested lists from the game side to a
 * script-driven UI, each tagged with the SolrovioType attribute using PropertyBindingFlags.All.
 * Most values arrive as preformatted strings, so counts, money and states are turned into text by
 * the caller. Containers nest: a post-game screen holds tab data, whose stats tab holds one
 * UIChartsAndGraphs, which in turn holds a header-plus-lines struct for each stats category. Most
 * constructors only copy their arguments; UIDebtData and UIQuarterlyReportLine do their own text
 * lookups, and the two screen-level structs set screenType themselves.
 */
using System.Collections.Generic;
using System.Linq;
using LansaNix.Binding;

//  If you add to any of these structs, make sure you add to the Write file and remove from the Read file in the corresponding file in Solrovio
//  Note:  The order of these variables needs to match the order of the variables in the corresponding .js file.

//
//  PostGame Stats:
//

[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceStatsInfo
{
    /// <summary>
    /// Each header string is already-localized column text, and aResources supplies one row per
    /// resource. Because List is a reference type, copying this struct shares the same list with
    /// the copy, so changing a row list after handing the struct over also changes what the copy
    /// sees.
    /// </summary>
    public UIResourceStatsInfo(string playerName, string resourceNameHeader, string tradePurchaseHeader, string autoTradePurchaseHeader, string tradeSoldHeader, string autoTradeSoldHeader, string offworldSoldHeader, string producedHeader, string constructionConsumedHeader, string buildingConsumedHeader, string lifeSupportConsumedHeader, string launchedHeader, List<UIResourceStatsLineInfo> aResources)
    {
        this.playerName = playerName;
        this.resourceNameHeader = resourceNameHeader;
        this.tradePurchaseHeader = tradePurchaseHeader;
        this.autoTradePurchaseHeader = autoTradePurchaseHeader;
        this.tradeSoldHeader = tradeSoldHeader;
        this.autoTradeSoldHeader = autoTradeSoldHeader;
        this.offworldSoldHeader = offworldSoldHeader;
        this.producedHeader = producedHeader;
        this.constructionConsumedHeader = constructionConsumedHeader;
        this.buildingConsumedHeader = buildingConsumedHeader;
        this.lifeSupportConsumedHeader = lifeSupportConsumedHeader;
        this.launchedHeader = launchedHeader;
        this.aResources = aResources;
    }

    /// <summary>
    /// The player whose resource figures fill this table; the same name field opens every
    /// per-player stats table in this file.
    /// </summary>
    public string playerName;
    public string resourceNameHeader;
    public string tradePurchaseHeader;
    public string autoTradePurchaseHeader;
    public string tradeSoldHeader;
    public string autoTradeSoldHeader;
    public string offworldSoldHeader;
    public string producedHeader;
    public string constructionConsumedHeader;
    public string buildingConsumedHeader;
    public string lifeSupportConsumedHeader;
    public string launchedHeader;
    /// <summary>
    /// Row entries, in display order; a null or empty list gives a table with headers only.
    /// </summary>
    public List<UIResourceStatsLineInfo> aResources;
}

/// <summary>
/// One building row in the post-game building table; the count and revenue come in as text, not
/// numbers, so any formatting such as separators or currency is done before construction.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIBuildingStatsLineInfo
{
    public UIBuildingStatsLineInfo(string buildingName, string numConstructed, string entertainmentRevenue)
    {
        this.buildingName = buildingName;
        this.numConstructed = numConstructed;
        this.entertainmentRevenue = entertainmentRevenue;
    }

    public string buildingName;
    public string numConstructed;
    public string entertainmentRevenue;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIBuildingStatsInfo
{
    /// <summary>
    /// Header strings label the three columns of aBuildings rows; each row struct supplies exactly
    /// the three cells that match these three headers.
    /// </summary>
    public UIBuildingStatsInfo(string playerName, string buildingNameHeader, string numConstructedHeader, string entertainmentRevenueHeader, List<UIBuildingStatsLineInfo> aBuildings)
    {
        this.playerName = playerName;
        this.buildingNameHeader = buildingNameHeader;
        this.numConstructedHeader = numConstructedHeader;
        this.entertainmentRevenueHeader = entertainmentRevenueHeader;
        this.aBuildings = aBuildings;
    }

    public string playerName;
    public string buildingNameHeader;
    public string numConstructedHeader;
    public string entertainmentRevenueHeader;
    public List<UIBuildingStatsLineInfo> aBuildings;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceFluctuationStatsLineInfo
{
    /// <summary>
    /// One resource row counting surpluses and shortages, both already formatted as text.
    /// </summary>
    public UIResourceFluctuationStatsLineInfo(string resourceName, string numSurpluses, string numShortages)
    {
        this.resourceName = resourceName;
        this.numSurpluses = numSurpluses;
        this.numShortages = numShortages;
    }

    public string resourceName;
    public string numSurpluses;
    public string numShortages;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceFluctuationStatsInfo
{
    /// <summary>
    /// The constructor parameter is named aResourceFluctuations but lands in the field
    /// aResourceFluctuation, so code that reads the bound field must use the singular name.
    /// </summary>
    public UIResourceFluctuationStatsInfo(string playerName, string resourceNameHeader, string numSurplusesHeader, string numShortagesHeader, List<UIResourceFluctuationStatsLineInfo> aResourceFluctuations)
    {
        this.playerName = playerName;
        this.resourceNameHeader = resourceNameHeader;
        this.numSurplusesHeader = numSurplusesHeader;
        this.numShortagesHeader = numShortagesHeader;
        this.aResourceFluctuation = aResourceFluctuations;
    }

    public string playerName;
    public string resourceNameHeader;
    public string numSurplusesHeader;
    public string numShortagesHeader;
    /// <summary>
    /// Field name is singular even though it holds the whole list of rows, and it differs from the
    /// constructor parameter name.
    /// </summary>
    public List<UIResourceFluctuationStatsLineInfo> aResourceFluctuation;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIBlackMarketStatsLineInfo
{
    /// <summary>
    /// Four text cells for a black market row; targeted is a string like every other cell, so the
    /// caller decides how that column reads.
    /// </summary>
    public UIBlackMarketStatsLineInfo(string blackMarketName, string numPurchased, string amountSpent, string targeted)
    {
        this.blackMarketName = blackMarketName;
        this.numPurchased = numPurchased;
        this.amountSpent = amountSpent;
        this.targeted = targeted;
    }

    public string blackMarketName;
    public string numPurchased;
    public string amountSpent;
    public string targeted;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIBlackMarketStatsInfo
{
    /// <summary>
    /// Header strings pair one-to-one with the four cells of each UIBlackMarketStatsLineInfo row,
    /// in the same order.
    /// </summary>
    public UIBlackMarketStatsInfo(string playerName, string blackMarketNameHeader, string numPurchasedHeader, string amountSpentHeader, string targetedHeader, List<UIBlackMarketStatsLineInfo> aBlackMarkets)
    {
        this.playerName = playerName;
        this.blackMarketNameHeader = blackMarketNameHeader;
        this.numPurchasedHeader = numPurchasedHeader;
        this.amountSpentHeader = amountSpentHeader;
        this.targetedHeader = targetedHeader;
        this.aBlackMarkets = aBlackMarkets;
    }

    public string playerName;
    public string blackMarketNameHeader;
    public string numPurchasedHeader;
    public string amountSpentHeader;
    public string targetedHeader;
    public List<UIBlackMarketStatsLineInfo> aBlackMarkets;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UISabotageStatsLineInfo
{
    /// <summary>
    /// Here playerName is the opponent named in the row, matched by opponentNameHeader in
    /// UISabotageStatsInfo, not the owner of the table.
    /// </summary>
    public UISabotageStatsLineInfo(string playerName, string numTransgressions)
    {
        this.playerName = playerName;
        this.numTransgressions = numTransgressions;
    }

    public string playerName;
    public string numTransgressions;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UISabotageStatsInfo
{
    /// <summary>
    /// The table owner is playerName; each entry in lines names an opponent and a transgression
    /// count.
    /// </summary>
    public UISabotageStatsInfo(string playerName, string opponentNameHeader, string numTransgressionsHeader, List<UISabotageStatsLineInfo> lines)
    {
        this.playerName = playerName;
        this.opponentNameHeader = opponentNameHeader;
        this.numTransgressionsHeader = numTransgressionsHeader;
        this.lines = lines;
    }

    public string playerName;
    public string opponentNameHeader;
    public string numTransgressionsHeader;
    /// <summary>
    /// Named lines rather than following the aXxx pattern used by the other stats tables.
    /// </summary>
    public List<UISabotageStatsLineInfo> lines;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UITechnologyStatsLineInfo
{
    /// <summary>
    /// Technology row: name and research count, both as text.
    /// </summary>
    public UITechnologyStatsLineInfo(string technologyName, string numResearched)
    {
        this.technologyName = technologyName;
        this.numResearched = numResearched;
    }

    public string technologyName;
    public string numResearched;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UITechnologyStatsInfo
{
    /// <summary>
    /// Two-column table; aTechs rows supply the cells under technologyNameHeader and
    /// numResearchedHeader.
    /// </summary>
    public UITechnologyStatsInfo(string playerName, string technologyNameHeader, string numResearchedHeader, List<UITechnologyStatsLineInfo> aTechs)
    {
        this.playerName = playerName;
        this.technologyNameHeader = technologyNameHeader;
        this.numResearchedHeader = numResearchedHeader;
        this.aTechs = aTechs;
    }

    public string playerName;
    public string technologyNameHeader;
    public string numResearchedHeader;
    public List<UITechnologyStatsLineInfo> aTechs;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPatentStatsLineInfo
{
    /// <summary>
    /// Patent row: name and acquisition count, both as text.
    /// </summary>
    public UIPatentStatsLineInfo(string patentName, string numAcquired)
    {
        this.patentName = patentName;
        this.numAcquired = numAcquired;
    }

    public string patentName;
    public string numAcquired;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPatentStatsInfo
{
    /// <summary>
    /// Two-column table; aPatents rows supply the cells under patentNameHeader and
    /// numAcquiredHeader.
    /// </summary>
    public UIPatentStatsInfo(string playerName, string patentNameHeader, string numAcquiredHeader, List<UIPatentStatsLineInfo> aPatents)
    {
        this.playerName = playerName;
        this.patentNameHeader = patentNameHeader;
        this.numAcquiredHeader = numAcquiredHeader;
        this.aPatents = aPatents;
    }

    public string playerName;
    public string patentNameHeader;
    public string numAcquiredHeader;
    public List<UIPatentStatsLineInfo> aPatents;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIGraphLineInfo
{
    /// <summary>
    /// Parameter names differ from field names: lineName is stored as label and aaGraphInfo as
    /// data, and only the field names are what this struct exposes.
    /// </summary>
    public UIGraphLineInfo(string lineName, List<List<float>> aaGraphInfo)
    {
        this.label = lineName;
        this.data = aaGraphInfo;
    }

    public string label;
    /// <summary>
    /// A list of float lists; each inner list is passed through untouched, so its length and
    /// meaning are set entirely by the caller.
    /// </summary>
    public List<List<float>> data;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIGraphInfo
{
    /// <summary>
    /// Holds every line of one graph; aColors is a separate list of strings rather than a field on
    /// each line, so a caller must keep colors lined up with aLines by position.
    /// </summary>
    public UIGraphInfo(string label, List<UIGraphLineInfo> aLines, List<string> aColors, int graphType)
    {
        this.label = label;
        this.aLines = aLines;
        this.aColors = aColors;
        this.graphType = graphType;
    }

    public string label;
    public List<UIGraphLineInfo> aLines;
    public List<string> aColors;
    /// <summary>
    /// Integer kind selector copied from the caller; nothing in this struct checks its range.
    /// </summary>
    public int graphType;
}

//
//  In Game Stats
//

[SolrovioType(PropertyBindingFlags.All)]
public struct UISpecialBuildingInfo
{
    /// <summary>
    /// Apart from id, every field is preformatted text, including number, progress, countdown and
    /// selected, so the receiver compares or shows strings rather than numbers or booleans.
    /// </summary>
    public UISpecialBuildingInfo(int id, string name, string number, string progress, string countdown, string state, string actionInfo, string whatsWrong, string selected, string resource, string surplusOrShortage)
    {
        this.id = id;
        this.name = name;
        this.number = number;
        this.progress = progress;
        this.countdown = countdown;
        this.state = state;
        this.actionInfo = actionInfo;
        this.whatsWrong = whatsWrong;
        this.selected = selected;
        this.resource = resource;
        this.surplusOrShortage = surplusOrShortage;
    }

    /// <summary>
    /// Numeric key for the building entry, the only non-string value here.
    /// </summary>
    public int id;
    public string name;
    public string number;
    public string progress;
    public string countdown;
    public string state;
    public string actionInfo;
    public string whatsWrong;
    public string selected;
    public string resource;
    public string surplusOrShortage;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UISabotageInfo
{
    /// <summary>
    /// Both id and count are ints, while the icon, state and action text are strings.
    /// </summary>
    public UISabotageInfo(int id, int count, string icon, string state, string actionInfo)
    {
        this.id = id;
        this.count = count;
        this.icon = icon;
        this.state = state;
        this.actionInfo = actionInfo;
    }

    public int id;
    public int count;
    public string icon;
    public string state;
    public string actionInfo;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIToDoInfo
{
    /// <summary>
    /// One to-do entry; type is an int code and the remaining display values are strings formatted
    /// by the caller.
    /// </summary>
    public UIToDoInfo(int id, int type, string progressBar, string countdown, string name, string actionInfo, string buildingName)
    {
        this.id = id;
        this.type = type;
        this.progressBar = progressBar;
        this.countdown = countdown;
        this.name = name;
        this.actionInfo = actionInfo;
        this.buildingName = buildingName;
    }

    public int id;
    public int type;        // 0 = influence, 1 = resupply, 2 = trade, 3 = great project, 4 = special building
    public string progressBar;
    public string countdown;
    public string name;
    public string actionInfo;
    public string buildingName;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIFrankensteinInfo
{
    /// <summary>
    /// Bundles the special-building list and the to-do list so both travel in one struct; either
    /// list may be built independently by the caller.
    /// </summary>
    public UIFrankensteinInfo(List<UISpecialBuildingInfo> aSpecialBuildings, List<UIToDoInfo> aToDos)
    {
        this.aSpecialBuildings = aSpecialBuildings;
        this.aToDos = aToDos;
    }
    
    public List<UISpecialBuildingInfo> aSpecialBuildings;
    public List<UIToDoInfo> aToDos;
};

//
//  Colonies:
//
[SolrovioType(PropertyBindingFlags.All)]
public struct UIColonyShareInfo
{
    /// <summary>
    /// Share panel: owned-shares text, direction text, and the buy button as a UIButton value.
    /// </summary>
    public UIColonyShareInfo(string stringSharesOwned, string stringDirections, UIButton buttonBuy)
    {
        this.stringSharesOwned = stringSharesOwned;
        this.stringDirections = stringDirections;
        this.buttonBuy = buttonBuy;
    }

    public string stringSharesOwned;
    public string stringDirections;
    public UIButton buttonBuy;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIColonyComponentInfo
{
    /// <summary>
    /// label is stored in stringLabel and buildings in buildingButtons, so the field names differ
    /// from the parameter names.
    /// </summary>
    public UIColonyComponentInfo(string label, List<UIButton> buildings)
    {
        this.stringLabel = label;
        this.buildingButtons = buildings;
    }

    public string stringLabel;
    public List<UIButton> buildingButtons;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIBlackMarketInfo
{
    /// <summary>
    /// Parameters state, countdown and actionInfo are stored under string-prefixed field names;
    /// catalogItems is kept under its own name.
    /// </summary>
    public UIBlackMarketInfo(string state, string countdown, string actionInfo, List<UIBlackMarketCatalogInfo> catalogItems)
    {
        this.stringState = state;
        this.stringCountdown = countdown;
        this.stringActionInfo = actionInfo;
        this.catalogItems = catalogItems;
    }

    public string stringState;
    public string stringCountdown;
    public string stringActionInfo;
    public List<UIBlackMarketCatalogInfo> catalogItems;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIFoundOrderInfo
{
    /// <summary>
    /// Each parameter is stored in a field with a string prefix, for example title goes to
    /// stringTitle.
    /// </summary>
    public UIFoundOrderInfo(string title, string claims, string blackMarket, string actionInfo)
    {
        this.stringTitle = title;
        this.stringClaims = claims;
        this.stringBlackMarket = blackMarket;
        this.stringActionInfo = actionInfo;
    }

    public string stringTitle;
    public string stringClaims;
    public string stringBlackMarket;
    public string stringActionInfo;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIRevealMapGameModeInfo
{
    /// <summary>
    /// Ten strings in three label, value and action-info groups for debt, stock price and bond
    /// rating, after one overall label; each parameter maps to the field with the same name plus a
    /// string prefix.
    /// </summary>
    public UIRevealMapGameModeInfo(string label, string debtLabel, string debtValue, string debtActionInfo, 
                                    string stockPriceLabel, string stockPriceValue, string stockPriceActionInfo, 
                                    string bondRatingLabel, string bondRatingValue, string bondRatingActionInfo)
    {
        this.stringLabel = label;
        this.stringDebtLabel = debtLabel;
        this.stringDebtValue = debtValue;
        this.stringDebtActionInfo = debtActionInfo;
        this.stringStockPriceLabel = stockPriceLabel;
        this.stringStockPriceValue = stockPriceValue;
        this.stringStockPriceActionInfo = stockPriceActionInfo;
        this.stringBondRatingLabel = bondRatingLabel;
        this.stringBondRatingValue = bondRatingValue;
        this.stringBondRatingActionInfo = bondRatingActionInfo;
    }

    public string stringLabel;
    public string stringDebtLabel;
    public string stringDebtValue;
    public string stringDebtActionInfo;
    public string stringStockPriceLabel;
    public string stringStockPriceValue;
    public string stringStockPriceActionInfo;
    public string stringBondRatingLabel;
    public string stringBondRatingValue;
    public string stringBondRatingActionInfo;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIFoundOrderMouseoverListInfo
{
    /// <summary>
    /// One entry in the founding-order mouseover list; name, claim, black market and state are all
    /// text.
    /// </summary>
    public UIFoundOrderMouseoverListInfo(string name, string claim, string blackMarket, string state)
    {
        this.stringName = name;
        this.stringClaim = claim;
        this.stringBlackMarket = blackMarket;
        this.stringState = state;
    }

    public string stringName;
    public string stringClaim;
    public string stringBlackMarket;
    public string stringState;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIFoundOrderMouseoverInfo
{
    /// <summary>
    /// Mouseover title and description plus the ordered founding list; list order is the order
    /// shown.
    /// </summary>
    public UIFoundOrderMouseoverInfo(string title, string desc, List<UIFoundOrderMouseoverListInfo> foundingOrder)
    {
        this.stringTitle = title;
        this.stringDesc = desc;
        this.foundingOrder = foundingOrder;
    }

    public string stringTitle;
    public string stringDesc;
    public List<UIFoundOrderMouseoverListInfo> foundingOrder;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIScanInfo
{
    /// <summary>
    /// Scan panel data: seven strings, two nested structs and two button lists. Both nested values
    /// are structs declared in this file, so they are copied by value into this struct and later
    /// changes to the caller's copies do not reach it.
    /// </summary>
    public UIScanInfo(string stringScans, string stringScansState, string stringScansActionInfo, string stringPercentExplored,
                        string stringMapType, string stringMapTypeActionInfo, string stringChooseHQ, UIFoundOrderInfo foundOrder,
                        UIRevealMapGameModeInfo revealMapGameModeInfo, List<UIButton> HQs, List<UIButton> ScanResources)
    {
        this.stringScans = stringScans;
        this.stringScansState = stringScansState;
        this.stringScansActionInfo = stringScansActionInfo;
        this.stringPercentExplored = stringPercentExplored;
        this.stringMapType = stringMapType;
        this.stringMapTypeActionInfo = stringMapTypeActionInfo;
        this.stringChooseHQ = stringChooseHQ;
        this.foundOrder = foundOrder;
        this.revealMapGameModeInfo = revealMapGameModeInfo;
        this.HQs = HQs;
        this.ScanResources = ScanResources;
    }

    public string stringScans;
    public string stringScansState;
    public string stringScansActionInfo;
    public string stringPercentExplored;
    public string stringMapType;
    public string stringMapTypeActionInfo;
    public string stringChooseHQ;
    public UIFoundOrderInfo foundOrder;
    public UIRevealMapGameModeInfo revealMapGameModeInfo;
    /// <summary>
    /// HQ choice buttons; ScanResources below is a second button list, and both start with an
    /// upper-case letter unlike the other fields.
    /// </summary>
    public List<UIButton> HQs;
    public List<UIButton> ScanResources;
};

//
//  Generic HUD elements
//

[SolrovioType(PropertyBindingFlags.All)]
public struct UIDebtData
{
    /// <summary>
    /// Only four of the five arguments are stored as given; payDebtButton and debtLabel are filled
    /// from TextHelpers.TEXT lookups, so those two labels come from the text lookup at construction
    /// time.
    /// </summary>
    public UIDebtData(string debt, string debtActionInfo, string payDebtButton, 
                        string payDebtActionInfo, string payDebtButtonStatus)
    {
        this.debt = debt;
        this.debtActionInfo = debtActionInfo;
        this.payDebtActionInfo = payDebtActionInfo;
        this.payDebtButtonStatus = payDebtButtonStatus;
        //  These need to be here because the UILoc's get wiped out when we go from one scene to the next.
        //  This is the best place to put what we know when the scene is loaded to grab the UILocID and then
        //  grab the loc string.
        this.payDebtButton = TextHelpers.TEXT("TEXT_HUDINFO_PAY_DEBT");
        // The debt label has no constructor parameter at all; this lookup is its only source.
        this.debtLabel = TextHelpers.TEXT("TEXT_HUDINFO_DEBT");
    }

    /// <summary>
    /// Set only by the constructor; a default(UIDebtData) leaves it and every other string field
    /// null.
    /// </summary>
    public string debtLabel;
    public string debt;
    public string debtActionInfo;
    public string payDebtButton;
    public string payDebtActionInfo;
    public string payDebtButtonStatus;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIWorldDisplayResourceInfo
{
    /// <summary>
    /// A resource name paired with its amount text, used as one row of
    /// UIWorldDisplayInfo.aResources.
    /// </summary>
    public UIWorldDisplayResourceInfo(string resource, string resourceAmount)
    {
        this.resource = resource;
        this.resourceAmount = resourceAmount;
    }

    public string resource;
    public string resourceAmount;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIWorldDisplayInfo
{
    /// <summary>
    /// x and y are the only numeric fields; ownership, terrain and geothermal come in as text.
    /// </summary>
    public UIWorldDisplayInfo(int x, int y, string ownership, string terrain, string geothermal, List<UIWorldDisplayResourceInfo> aResources)
    {
        this.x = x;
        this.y = y;
        this.ownership = ownership;
        this.terrain = terrain;
        this.geothermal = geothermal;
        this.aResources = aResources;
    }

    public int x;
    public int y;
    public string ownership;
    public string terrain;
    public string geothermal;
    public List<UIWorldDisplayResourceInfo> aResources;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIWorldTipBuildingStatusInfo
{
    /// <summary>
    /// An icon with its text, one entry of UIWorldTipInfo.aBuildingStatus.
    /// </summary>
    public UIWorldTipBuildingStatusInfo(string icon, string text)
    {
        this.icon = icon;
        this.text = text;
    }

    public string icon;
    public string text;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIWorldTipResourceInfo
{
    /// <summary>
    /// Five text values per resource; useStockpile and percentage are strings too, so the caller
    /// formats them before construction.
    /// </summary>
    public UIWorldTipResourceInfo(string useStockpile, string percentage, string icon, string arrowText, string state)
    {
        this.useStockpile = useStockpile;
        this.percentage = percentage;
        this.icon = icon;
        this.arrowText = arrowText;
        this.state = state;
    }

    public string useStockpile;
    public string percentage;
    public string icon;
    public string arrowText;
    public string state;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIWorldTipInfo
{
    /// <summary>
    /// Tooltip data for one spot: coordinates, eleven strings, three string lists and three lists
    /// of small structs; aInResources and aOutResources use the same row type for inputs and
    /// outputs.
    /// </summary>
    public UIWorldTipInfo(int x, int y, string buildingName, string layoutType, string specialBuildingDescription, string bannerType, string hqIcon, string buildingIcon,
                        string buildingStatus, string power, string originalOwner, 
                        List<string> aStatuses, List<string> aBuildingBonuses, List<string> aOutput, List<UIWorldTipBuildingStatusInfo> aBuildingStatus, 
                        List<UIWorldTipResourceInfo> aInResources, List<UIWorldTipResourceInfo> aOutResources)
    {
        this.x = x;
        this.y = y;
        this.buildingName = buildingName;
        this.layoutType = layoutType;
        this.specialBuildingDescription = specialBuildingDescription;
        this.bannerType = bannerType;
        this.hqIcon = hqIcon;
        this.buildingIcon = buildingIcon;
        this.buildingStatus = buildingStatus;
        this.power = power;
        this.originalOwner = originalOwner;
        this.aStatuses = aStatuses;
        this.aBuildingBonuses = aBuildingBonuses;
        // Assignment order here differs from the field order (aOutput is declared before
        // aBuildingStatus); only declaration order affects the field layout, so this ordering has
        // no effect.
        this.aBuildingStatus = aBuildingStatus;
        this.aOutput = aOutput;
        this.aInResources = aInResources;
        this.aOutResources = aOutResources;
    }

    public int x;
    public int y;
    public string buildingName;
    public string layoutType;
    public string specialBuildingDescription;
    public string bannerType;
    public string hqIcon;
    public string buildingIcon;
    public string buildingStatus;
    public string power;
    public string originalOwner;
    public List<string> aStatuses;
    public List<string> aBuildingBonuses;
    public List<string> aOutput;
    public List<UIWorldTipBuildingStatusInfo> aBuildingStatus;
    public List<UIWorldTipResourceInfo> aInResources;
    public List<UIWorldTipResourceInfo> aOutResources;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPlacementPreviewResourceInfo
{
    public UIPlacementPreviewResourceInfo(string barFillAmount, string resourceIcon, string @yield, List<string> aNotchLocations)
    {
        this.barFillAmount = barFillAmount;
        this.resourceIcon = resourceIcon;
        this.yield = @yield;
        this.aNotchLocations = aNotchLocations;
    }

    public string barFillAmount;
    public string resourceIcon;
    public string yield;
    public List<string> aNotchLocations;
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPlacementPreviewInfo
{
    /// <summary>
    /// x and y are ints; type, text and bonusText are strings; aResources gives one preview bar per
    /// resource.
    /// </summary>
    public UIPlacementPreviewInfo(int x, int y, string type, string text, string bonusText, List<UIPlacementPreviewResourceInfo> aResources)
    {
        this.x = x;
        this.y = y;
        this.type = type;
        this.text = text;
        this.bonusText = bonusText;
        this.aResources = aResources;
    }

    public int x;
    public int y;
    public string type;             // normal = white status and resource icons, special = yellow, shortage = red
    public string text;
    public string bonusText;
    public List<UIPlacementPreviewResourceInfo> aResources;         //  If the status is Special, the resource will say 'BONUS' and the others will be in the Special state
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIMenuBar
{
    /// <summary>
    /// Menu bar with time and speed text, their action-info text, and five buttons passed as
    /// UIButton values.
    /// </summary>
    public UIMenuBar(string stringTime, string stringSpeed, string stringTimeActionInfo, string stringSpeedActionInfo, 
                        UIButton buttonPlayPause, UIButton buttonSpeedUp, UIButton buttonSlowDown, UIButton buttonSeekingQuickmatch,
                        UIButton buttonMenu)
    {
        this.stringTime = stringTime;
        this.stringSpeed = stringSpeed;
        this.stringTimeActionInfo = stringTimeActionInfo;
        this.stringSpeedActionInfo = stringSpeedActionInfo;
        this.buttonPlayPause = buttonPlayPause;
        this.buttonSpeedUp = buttonSpeedUp;
        this.buttonSlowDown = buttonSlowDown;
        this.buttonSeekingQuickmatch = buttonSeekingQuickmatch;
        this.buttonMenu = buttonMenu;
    }

    public string stringTime;
    public string stringSpeed;
    public string stringTimeActionInfo;
    public string stringSpeedActionInfo;
    public UIButton buttonPlayPause;
    public UIButton buttonSpeedUp;
    public UIButton buttonSlowDown;
    public UIButton buttonSeekingQuickmatch;
    public UIButton buttonMenu;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIChatScreenData
{
    /// <summary>
    /// Wraps the chat message list; the list reference is stored as given, so later changes to that
    /// list are visible through this struct.
    /// </summary>
    public UIChatScreenData(List<string> aMessages)
    {
        this.aMessages = aMessages;
    }

    public List<string> aMessages;
};


[SolrovioType(PropertyBindingFlags.All)]
public struct UIPostGameScreenData
{
    /// <summary>
    /// screenType is not a parameter: the constructor always sets it to 10, so every screen built
    /// this way carries the same value, and a default-constructed instance has 0.
    /// </summary>
    public UIPostGameScreenData(string activeTab, string activeTabName, string stringTitle, UIButton buttonAwards, 
                                    UIButton buttonStats, UIButton buttonMap, UIButton buttonKeepPlaying, UIButton buttonObserve, UIButton buttonExit,
                                    UIPostGameStatsTabData postGameStats, UIPostGameAwardsTabData postGameAwards, UIPostGameMapTabData postGameMap)
    {
        this.activeTab = activeTab;
        this.activeTabName = activeTabName;
        this.screenType = 10;
        this.stringTitle = stringTitle;
        this.buttonAwards = buttonAwards;
        this.buttonStats = buttonStats;
        this.buttonMap = buttonMap;
        this.buttonKeepPlaying = buttonKeepPlaying;
        this.buttonObserve = buttonObserve;
        this.buttonExit = buttonExit;
        this.postGameStats = postGameStats;
        this.postGameAwards = postGameAwards;
        this.postGameMap = postGameMap;
    }

    /// <summary>
    /// Declared first even though the constructor assigns it after activeTab and activeTabName;
    /// field declaration order, not assignment order, sets the layout.
    /// </summary>
    public int screenType;
    public string activeTab;
    public string activeTabName;
    public string stringTitle;
    public UIButton buttonAwards;
    public UIButton buttonStats;
    public UIButton buttonMap;
    public UIButton buttonKeepPlaying;
    public UIButton buttonObserve;
    public UIButton buttonExit;
    public UIPostGameStatsTabData postGameStats;
    public UIPostGameAwardsTabData postGameAwards;
    public UIPostGameMapTabData postGameMap;
}

// Note: aTabs needs to be in the same order as postGameStats, postGameAwards, and postGameMap
// above in the UIPostGameScreenData
[SolrovioType(PropertyBindingFlags.All)]
public struct UITabInfo
{
    /// <summary>
    /// Tab caption and its action-info text, shared by the stats, awards and map tab structs.
    /// </summary>
    public UITabInfo(string title, string tabActionInfo)
    {
        this.title = title;
        this.tabActionInfo = tabActionInfo;
    }

    public string title;
    public string tabActionInfo;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPostGameStatsTabData
{
    /// <summary>
    /// The stats tab pairs its tab caption with the full charts-and-graphs payload.
    /// </summary>
    public UIPostGameStatsTabData(UITabInfo tabInfo, UIChartsAndGraphs statData)
    {
        this.tabInfo = tabInfo;
        this.statData = statData;
    }

    public UITabInfo tabInfo;
    public UIChartsAndGraphs statData;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPostGameAwardsTabData
{
    /// <summary>
    /// The awards tab carries only its tab caption.
    /// </summary>
    public UIPostGameAwardsTabData(UITabInfo tabInfo)
    {
        this.tabInfo = tabInfo;
    }

    public UITabInfo tabInfo;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIChartsAndGraphs
{
    /// <summary>
    /// Holds every stats table and the graph together, plus activeChartName and two pull-down
    /// lists, so one struct carries all chart data at once.
    /// </summary>
    public UIChartsAndGraphs(UIResourceStatsInfo resourceStats, UIBuildingStatsInfo buildingStats, UIResourceFluctuationStatsInfo resourceFluctuationStats,
                                UIBlackMarketStatsInfo blackMarketStats, UISabotageStatsInfo sabotageStats, UITechnologyStatsInfo techStats, 
                                UIPatentStatsInfo patentStats, UIGraphInfo graphs, string activeChartName, UIPullDownList players, UIPullDownList screens)
    {
        // Always set to 1 here, independent of the arguments; a default-constructed instance has
        // 0.
        this.screenType = 1;
        this.resourceStats = resourceStats;
        this.buildingStats = buildingStats;
        this.resourceFluctuationStats = resourceFluctuationStats;
        this.blackMarketStats = blackMarketStats;
        this.sabotageStats = sabotageStats;
        this.techStats = techStats;
        this.patentStats = patentStats;
        this.graphs = graphs;
        this.activeChartName = activeChartName;
        this.players = players;
        this.screens = screens;
    }

    public int screenType;
    public UIResourceStatsInfo resourceStats;
    public UIBuildingStatsInfo buildingStats;
    public UIResourceFluctuationStatsInfo resourceFluctuationStats;
    public UIBlackMarketStatsInfo blackMarketStats;
    public UISabotageStatsInfo sabotageStats;
    public UITechnologyStatsInfo techStats;
    public UIPatentStatsInfo patentStats;
    public UIGraphInfo graphs;
    public string activeChartName;
    /// <summary>
    /// Two UIPullDownList values, one for players and one for screens, both stored as passed.
    /// </summary>
    public UIPullDownList players;
    public UIPullDownList screens;
};


[SolrovioType(PropertyBindingFlags.All)]
public struct UIPostGameMapTabData
{
    /// <summary>
    /// The map tab carries only its tab caption.
    /// </summary>
    public UIPostGameMapTabData(UITabInfo tabInfo)
    {
        this.tabInfo = tabInfo;
    }

    public UITabInfo tabInfo;
};

/*
 * Quarterly report
 */
[SolrovioType(PropertyBindingFlags.All)]
public struct UIQuarterlyReportLine
{
    /// <summary>
    /// Unlike most constructors here, this one computes two of its three fields from enum values
    /// and relies on GuiUtils and AppMain.gApp being ready when it runs.
    /// </summary>
    public UIQuarterlyReportLine(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.HQType eHQ, string stringValue)
    {
        // The player enum becomes colored display text through GuiUtils.colorizeName, so callers
        // pass the enum and not a name.
        this.stringPlayer = GuiUtils.colorizeName(ePlayer);
        // HQType.NONE yields null rather than a lookup; any other value is resolved through
        // AppMain.gApp.infos().HQ(eHQ).meName and then AppMain.TEXT, so a player without an HQ
        // gets a null stringHQType.
        this.stringHQType = eHQ != OffworldInterfaces.HQType.NONE ? 
            AppMain.TEXT(AppMain.gApp.infos().HQ(eHQ).meName) : 
            null;
        // Stored as passed, already formatted by the caller.
        this.stringValue = stringValue;
    }

    /** player name with color (company color) */
    public string stringPlayer;

    /** locstring for the HQ type played by this player */
    public string stringHQType;

    /** locstring for the count value for the current quarter */
    public string stringValue;
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UIQuarterlyReport
{
    /// <summary>
    /// Report title, heading, subheading, a dismiss button and the per-player lines, all copied as
    /// given.
    /// </summary>
    public UIQuarterlyReport(string stringTitle, string stringHeading, string stringSubheading, UIButton buttonDismiss, List<UIQuarterlyReportLine> lines)
    {
        this.stringTitle = stringTitle;
        this.stringHeading = stringHeading;
        this.stringSubheading = stringSubheading;
        this.buttonDismiss = buttonDismiss;
        this.lines = lines;
    }

    public string stringTitle;
    public string stringHeading;
    public string stringSubheading;
    public UIButton buttonDismiss;
    /// <summary>
    /// One UIQuarterlyReportLine per listed player, in the order shown.
    /// </summary>
    public List<UIQuarterlyReportLine> lines;
};
