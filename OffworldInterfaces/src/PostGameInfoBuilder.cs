/*
    MobilePostGameScreen.cs
    GUI screen for displaying the post game screen on the mobile version.
*/

using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

/// <summary>
/// Mobile post game screen. Uses JSON data for everything except the map and some formatting.
/// </summary>
public class PostGameInfoBuilder : TextHelpers
{
	/// <summary>
	/// Game application captured once in the constructor; every builder reads players, infos and
	/// stats through it.
	/// </summary>
	private AppMain APP = null;
	/// <summary>
	/// Screen whose current stats display and stats player decide which table gets rows, the chart
	/// title and the selected dropdown entries.
	/// </summary>
	private PostGameScreen mScreen = null;

	/// <summary>
	/// Holds on to the given screen and the global app; nothing is built until a build method is
	/// called.
	/// </summary>
	public PostGameInfoBuilder(PostGameScreen screen)
	{
		APP = AppMain.gApp;
		mScreen = screen;
	}

	/// <summary>
	/// Builds the whole post-game screen model in one pass: six tab buttons, three tab payloads and
	/// the active-tab action. The stats payload is computed here through buildChartsAndGraphs, so
	/// the screen's stats display and stats player should already hold the wanted values, and each
	/// call rebuilds every table from the stats client.
	/// </summary>
	public UIPostGameScreenData buildPostGameScreenData(PostGameScreen.PostGameScreenItemTypes activeTab)
	{
		// The title is the enum member's name from ToString, not a localized string; for example
		// VIEW_STATS gives the text "VIEW_STATS".
		string playerTitle = activeTab.ToString();

		// left tabs
		UIButton awardsTab = new UIButton(TextHelpers.TEXT("TEXT_POSTGAME_AWARDS"),null,GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.VIEW_AWARDS,0,0),"hidden");
		// Stats and map tabs get the selected state only when they match activeTab, and a null
		// state otherwise.
		UIButton statsTab  = new UIButton(TextHelpers.TEXT("TEXT_POSTGAME_STATS"),null,GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.VIEW_STATS,0,0),activeTab == PostGameScreen.PostGameScreenItemTypes.VIEW_STATS ? "selected" : null);
		UIButton mapTab = new UIButton(TextHelpers.TEXT("TEXT_POSTGAME_MAP"),null,GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.VIEW_MAP,0,0),activeTab == PostGameScreen.PostGameScreenItemTypes.VIEW_MAP ? "selected" : null);

		// Stats data
		UITabInfo statsTabInfo = new UITabInfo(TextHelpers.TEXT("TEXT_POSTGAME_STATS"),GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.VIEW_STATS,0,0));
		UIPostGameStatsTabData statsTabData = new UIPostGameStatsTabData(statsTabInfo,buildChartsAndGraphs());

		// Awards data
		UITabInfo awardsTabInfo = new UITabInfo(TextHelpers.TEXT("TEXT_POSTGAME_AWARDS"),GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.VIEW_AWARDS,0,0));
		// Awards and map payloads carry only their tab info; the map tab's label is an empty
		// string.
		UIPostGameAwardsTabData awardsTabData = new UIPostGameAwardsTabData(awardsTabInfo);

		// Map data
		UITabInfo mapTabInfo = new UITabInfo("",GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.VIEW_MAP,0,0));
		UIPostGameMapTabData mapTabData = new UIPostGameMapTabData(mapTabInfo);

		// right tabs
		UIButton continueTab = new UIButton(TextHelpers.TEXT("TEXT_POSTGAME_CONTINUE_PLAYING"),null,GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.KEEP_PLAYING,0,0),"hidden");
		// Observe is shown only for an observer, a playback, or when the game is over for this
		// player; in every other case it is hidden.
		UIButton observeTab = new UIButton(TextHelpers.TEXT("TEXT_POSTGAME_OBSERVE"),null,GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.OBSERVE,0,0), APP.IsObserver || APP.IsPlayback || APP.gameOverForPlayer() ? null : "hidden");
		// Exit has a null state, so it carries neither a hidden nor a selected marker.
		UIButton exitTab = new UIButton(AppMain.TEXT("TEXT_POST_GAME_EXIT_GAME_BUTTON"), null, GuiUtils.buildActionInfo((int)PostGameScreen.PostGameScreenItemTypes.EXIT_GAME,0,0), null);

		// The first action info carries the active tab's id, the same value used for that tab's
		// button action.
		return new UIPostGameScreenData(GuiUtils.buildActionInfo((int)activeTab, 0, 0),playerTitle,TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_TITLE"),awardsTab,statsTab,mapTab,continueTab,observeTab,exitTab,statsTabData,awardsTabData,mapTabData);
	}
	/// <summary>
	/// Builds the stats display dropdown by walking every display value from NONE up to but not
	/// including NUM_STATS and keeping those that get a name; NONE and any value without a case
	/// keep a null name and are left out.
	/// </summary>
	public UIPullDownList getStatScreens()
	{
		List<UIPullDownOption> options = new List<UIPullDownOption>();
		
		for(PostGameScreen.StatsDisplay iScreen = PostGameScreen.StatsDisplay.NONE; iScreen < PostGameScreen.StatsDisplay.NUM_STATS; iScreen++)
		{
			string screenName = null;
			
			switch(iScreen)
			{
				case PostGameScreen.StatsDisplay.STOCK_GRAPH: 				screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_STOCK_GRAPH"); break;
				case PostGameScreen.StatsDisplay.RESOURCE_GRAPH: 			screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_RESOURCE_GRAPH"); break;
				case PostGameScreen.StatsDisplay.RESOURCES: 				screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_RESOURCES"); break;
				case PostGameScreen.StatsDisplay.BUILDINGS:					screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_BUILDINGS"); break;
				case PostGameScreen.StatsDisplay.RESOURCE_FLUCTUATION:		screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_RESOURCE_FLUCTUATION"); break;
				case PostGameScreen.StatsDisplay.BLACK_MARKET:				screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_BLACK_MARKET"); break;
				case PostGameScreen.StatsDisplay.SABOTAGE_TARGETING:		screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_SABOTAGE_TARGET"); break;
				case PostGameScreen.StatsDisplay.TECHNOLOGY:				screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_TECHNOLOGY"); break;
				case PostGameScreen.StatsDisplay.PATENTS:					screenName = TextHelpers.TEXT("TEXT_POSTGAME_DROPDOWN_PATENTS"); break;
			}
			
			if(screenName != null)
			{
				// Action id 4 marks a stats-screen choice, and the display value travels in the
				// second slot. The list's own action below uses the same id with the current
				// display, which is what marks the selected entry.
				UIPullDownOption screen = new UIPullDownOption(screenName, GuiUtils.buildActionInfo(4, (int)iScreen, 0));
				options.Add(screen);
			}
		}
		// The list's label is empty and its state null, so it is never disabled; the screen's
		// current display is passed as the selected value.
		UIPullDownList dropdown = new UIPullDownList(string.Empty, options, GuiUtils.buildActionInfo(4, (int)mScreen.getStatsDisplay(), 0), null);
		return dropdown;
    }
	
	/// <summary>
	/// Builds the player dropdown with one option per player index from 0 to the player count minus
	/// one, each labelled with that player's name in the current language and tagged with action id
	/// 3 and the index.
	/// </summary>
	public UIPullDownList getStatPlayers()
	{
		List<UIPullDownOption> options = new List<UIPullDownOption>();
		for(OffworldInterfaces.PlayerType iType = 0; iType < APP.gameClient().getNumPlayers(); iType++)
		{
			UIPullDownOption player = new UIPullDownOption(APP.gameClient().playerClient(iType).getNameText().Evaluate(TextManager.CurrentLanguage, 0),GuiUtils.buildActionInfo(3, (int)iType, 0));
			options.Add(player);
		}
		// The list is disabled while the display lies from STOCK_GRAPH up to but not including
		// RESOURCES in enum order; buildChartsAndGraphs uses the exact complement of this range to
		// decide when to prefix the player name, so the two checks have to change together.
		string dropComState = mScreen.mStatsDisplay >= PostGameScreen.StatsDisplay.STOCK_GRAPH && mScreen.mStatsDisplay < PostGameScreen.StatsDisplay.RESOURCES ? "disabled" : null;
		// The selected option is the screen's current stats player.
		UIPullDownList dropdown = new UIPullDownList(string.Empty, options, GuiUtils.buildActionInfo(3, (int)mScreen.getStatsPlayer(), 0), dropComState);
		return dropdown;
	}

	    /// <summary>
	    /// Picks a localized title for the current display, prefixes the player name for per-player
	    /// displays, then calls every table builder and both dropdown builders. Each table builder
	    /// checks the display itself and fills rows only when it matches, so at most one table
	    /// carries rows and the rest arrive with headers and an empty line list.
	    /// </summary>
	    public UIChartsAndGraphs buildChartsAndGraphs()
    {
        string title = null;

        // A display with no case here, such as NONE, leaves the title null.
        switch (mScreen.mStatsDisplay)
        {
            case PostGameScreen.StatsDisplay.STOCK_GRAPH:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_STOCK_GRAPH");
                break;
            case PostGameScreen.StatsDisplay.RESOURCE_GRAPH:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_RESOURCE_GRAPH");
                break;
            case PostGameScreen.StatsDisplay.RESOURCES:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_RESOURCES");
                break;
            case PostGameScreen.StatsDisplay.BUILDINGS:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_BUILDINGS");
                break;
            case PostGameScreen.StatsDisplay.RESOURCE_FLUCTUATION:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_RESOURCE_FLUCTUATION");
                break;
            case PostGameScreen.StatsDisplay.BLACK_MARKET:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_BLACK_MARKET");
                break;
            case PostGameScreen.StatsDisplay.SABOTAGE_TARGETING:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_SABOTAGE_TARGET");
                break;
            case PostGameScreen.StatsDisplay.TECHNOLOGY:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_TECHNOLOGY");
                break;
            case PostGameScreen.StatsDisplay.PATENTS:
                title = TextHelpers.TEXT("TEXT_POSTGAME_CHART_PATENTS");
                break;
        }

        // True for displays before STOCK_GRAPH or from RESOURCES on. For example, with display
        // BUILDINGS and a title T, the result is the colorized name, a colon, a space, then T; if
        // the title is null, C# concatenation treats it as empty and leaves just the name and the
        // colon.
        if (mScreen.mStatsDisplay < PostGameScreen.StatsDisplay.STOCK_GRAPH || mScreen.mStatsDisplay >= PostGameScreen.StatsDisplay.RESOURCES)
        {
            string playerString = GuiUtils.colorizeName(mScreen.getStatsPlayer());
            title = playerString + ": " + title;
        }

        UIChartsAndGraphs chartsAndGraphs = new UIChartsAndGraphs(guiGetResourceStatsInfo(),
            guiGetBuildingStatsInfo(),
            guiGetResourceFluctuationStatsInfo(),
            guiGetBlackMarketStatsInfo(),
            getSabotageStatsInfo(),
            guiGetTechnologyStatsInfo(),
            guiGetPatentStatsInfo(),
            getGraphInfo(),
            title,
            getStatPlayers(),
            getStatScreens()
            );

        return chartsAndGraphs;
    }
	
	/// <summary>
	/// Fills one row per resource plus a total row, but only when the display is RESOURCES and the
	/// stats player is not NONE and is below the player count; otherwise playerName stays null and
	/// the list empty, while the column headers are still returned.
	/// </summary>
	private UIResourceStatsInfo guiGetResourceStatsInfo()
	{
		List<UIResourceStatsLineInfo> lines = new List<UIResourceStatsLineInfo>();

		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.RESOURCES && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_PurchasedFromSuppliers = 0;
			int totals_AutoPurchasedFromBuildings = 0;
			int totals_SoldToSurplus = 0;
			int totals_AutoSoldToBuildings = 0;
			int totals_SoldOffworld = 0;
			int totals_Produced = 0;
		    int totals_ConstructionConsumed = 0;
			int totals_UsedInOrders = 0;
			int totals_UsedInBuildings = 0;
			int totals_UsedInLifeSupport = 0;
			// Each pass reads value and percent pairs for stat subtypes 0 to 5 and 10 to 12 of the
			// RESOURCE kind, plus the construction-consumed pair from its own calls.
			for(OffworldInterfaces.ResourceType i = 0; i < APP.infos().resourcesNum(); i++)
			{
				int purchasedFromSuppliersValue 		= stats.getStat(StatsType.RESOURCE,0,player,(int)i);
				int purchasedFromSuppliersPercent 		= stats.getStatPercent(StatsType.RESOURCE,0,player,(int)i);
				int automaticallyPurchasedValue 		= stats.getStat(StatsType.RESOURCE,1,player,(int)i);
				int automaticallyPurchasedPercent 		= stats.getStatPercent(StatsType.RESOURCE,1,player,(int)i);
				int soldToSurplusValue 					= stats.getStat(StatsType.RESOURCE,2,player,(int)i);
				int soldToSurplusPercent 				= stats.getStatPercent(StatsType.RESOURCE,2,player,(int)i);
				int automaticallySoldValue 				= stats.getStat(StatsType.RESOURCE,3,player,(int)i);
				int automaticallySoldPercent 			= stats.getStatPercent(StatsType.RESOURCE,3,player,(int)i);
				int soldOffworldValue 					= stats.getStat(StatsType.RESOURCE,4,player,(int)i);
				int soldOffworldPercent 				= stats.getStatPercent(StatsType.RESOURCE,4,player,(int)i);
				// Produced, used-in-orders and used-in-buildings are divided by 1000 with integer
				// division, which truncates toward zero: a stored 2999 shows as 2.
				int producedValue 						= stats.getStat(StatsType.RESOURCE,5,player,(int)i)/1000;
				int producedPercent 					= stats.getStatPercent(StatsType.RESOURCE,5,player,(int)i);
				
				// Construction use comes from dedicated stats methods that take the resource type
				// directly, not from getStat.
				int constructionConsumedValue 			= stats.getConstructionConsumed(player,i);
				int constructionConsumedPercent 		= stats.getConstructionConsumedPercent(player,i);
				
				int usedInOrdersValue 					= stats.getStat(StatsType.RESOURCE,10,player,(int)i)/1000;
				int usedInOrdersPercent 				= stats.getStatPercent(StatsType.RESOURCE,10,player,(int)i);
				int usedInBuildingsValue 				= stats.getStat(StatsType.RESOURCE,11,player,(int)i)/1000;
				int usedInBuildingsPercent 				= stats.getStatPercent(StatsType.RESOURCE,11,player,(int)i);
				int usedInLifeSupportValue 				= stats.getStat(StatsType.RESOURCE,12,player,(int)i);
				int usedInLifeSupportPercent 			= stats.getStatPercent(StatsType.RESOURCE,12,player,(int)i);
				
				// Totals add the values as already divided, so they can differ from dividing a raw
				// sum: a raw produced 1500 for two resources gives 1 + 1 = 2, while 3000 / 1000
				// would give 3.
				totals_PurchasedFromSuppliers 		+= purchasedFromSuppliersValue;
				totals_AutoPurchasedFromBuildings 	+= automaticallyPurchasedValue;
				totals_SoldToSurplus 				+= soldToSurplusValue;
				totals_AutoSoldToBuildings 			+= automaticallySoldValue;
				totals_SoldOffworld 				+= soldOffworldValue;
				totals_Produced 					+= producedValue;
				totals_ConstructionConsumed 		+= constructionConsumedValue;
				totals_UsedInOrders 				+= usedInOrdersValue;
				totals_UsedInBuildings 				+= usedInBuildingsValue;
				totals_UsedInLifeSupport 			+= usedInLifeSupportValue;
				
				// The five trade columns go through Utils.makeMoney and the quantity columns
				// through Utils.addCommas; each percent is shown with ToString exactly as
				// returned.
				lines.Add(new UIResourceStatsLineInfo(TextHelpers.TEXT(APP.infos().resource(i).meName),
														Utils.makeMoney(purchasedFromSuppliersValue,false,true,true), purchasedFromSuppliersPercent.ToString(),
														Utils.makeMoney(automaticallyPurchasedValue,false,true,true), automaticallyPurchasedPercent.ToString(),
														Utils.makeMoney(soldToSurplusValue,false,true,true), soldToSurplusPercent.ToString(),
														Utils.makeMoney(automaticallySoldValue,false,true,true), automaticallySoldPercent.ToString(),
														Utils.makeMoney(soldOffworldValue,false,true,true), soldOffworldPercent.ToString(),
														Utils.addCommas(producedValue), producedPercent.ToString(),
														Utils.addCommas(constructionConsumedValue), constructionConsumedPercent.ToString(),
														Utils.addCommas(usedInOrdersValue), usedInOrdersPercent.ToString(),
														Utils.addCommas(usedInBuildingsValue), usedInBuildingsPercent.ToString(),
														Utils.addCommas(usedInLifeSupportValue),usedInLifeSupportPercent.ToString()));
			}
			// The total row has no percent figures: each percent slot is passed as null, as no
			// percent is summed.
			lines.Add(new UIResourceStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_TOTAL"),
												Utils.makeMoney(totals_PurchasedFromSuppliers,false,true,true),		null,
												Utils.makeMoney(totals_AutoPurchasedFromBuildings,false,true,true),		null,
												Utils.makeMoney(totals_SoldToSurplus,false,true,true),		null,
												Utils.makeMoney(totals_AutoSoldToBuildings,false,true,true),		null,
												Utils.makeMoney(totals_SoldOffworld,false,true,true),		null,
												Utils.addCommas(totals_Produced),null,
												Utils.addCommas(totals_ConstructionConsumed),null,
												Utils.addCommas(totals_UsedInOrders),null,
				                                Utils.addCommas(totals_UsedInBuildings),null,
				    Utils.addCommas(totals_UsedInLifeSupport),		null));
		}
		// The localized column headers are passed even when no rows were built, so the header set
		// is returned for every display.
		return new UIResourceStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_RESOURCE"), TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_PURCHASED"), TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_AUTO_PURCHASED"),TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_SOLD"), TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_AUTO_SOLD"),TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_SOLD_OFFWORLD"),TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_PRODUCED"), TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_USED"), TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_BUILDING_INPUT"),TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_LIFE_SUPPORT"),TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_LAUNCHED"), lines);
	}
	/// <summary>
	/// Same guard as the resource table, keyed on BUILDINGS: one row per building type with its
	/// constructed count and entertainment amount, then a total row.
	/// </summary>
	private UIBuildingStatsInfo guiGetBuildingStatsInfo()
	{
		List<UIBuildingStatsLineInfo> lines = new List<UIBuildingStatsLineInfo>();
		
		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.BUILDINGS && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_BuildingConstructed = 0;
			int totals_EntertainmentValue = 0;
			
			for(OffworldInterfaces.BuildingType i = 0; i < APP.infos().buildingsNum(); i++)
			{
				// Subtype 0 of BUILDING gives the count and subtype 1 the entertainment amount,
				// which is shown through makeMoney.
				int numConstructedValue = stats.getStat(StatsType.BUILDING,0,player,(int)i);
				int entertainmentValue = stats.getStat(StatsType.BUILDING,1,player,(int)i);
			
				totals_BuildingConstructed 		+= numConstructedValue;
				totals_EntertainmentValue		+= entertainmentValue;

				lines.Add(new UIBuildingStatsLineInfo(TextHelpers.TEXT(APP.infos().building(i).meName),
				                                      Utils.addCommas(numConstructedValue), Utils.makeMoney(entertainmentValue,false)));
			}
			lines.Add(new UIBuildingStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_TOTAL"),
			                                       Utils.addCommas(totals_BuildingConstructed), Utils.makeMoney(totals_EntertainmentValue,false)));
		}
		return new UIBuildingStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_BUILDING"), TextHelpers.TEXT("TEXT_POSTGAME_NUM_CONSTRUCTED"),TextHelpers.TEXT("TEXT_POSTGAME_ENTERTAINMENT"), lines);
	}
	/// <summary>
	/// Same guard keyed on RESOURCE_FLUCTUATION: one row per resource with its surplus and shortage
	/// counts, then a total row.
	/// </summary>
	private UIResourceFluctuationStatsInfo guiGetResourceFluctuationStatsInfo()
	{
		List<UIResourceFluctuationStatsLineInfo> lines = new List<UIResourceFluctuationStatsLineInfo>();
		
		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.RESOURCE_FLUCTUATION && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_surpluses = 0;
			int totals_shortages = 0;
			
			for(OffworldInterfaces.ResourceType i = 0; i < APP.infos().resourcesNum(); i++)
			{
				// Surpluses are read from subtype 14 and shortages from subtype 13, then passed in
				// surplus, shortage order to match the headers.
				int resourceSurpluses = stats.getStat(StatsType.RESOURCE,14,player,(int)i);
				int resourceShortages = stats.getStat(StatsType.RESOURCE,13,player,(int)i);
			
				totals_surpluses 		+= resourceSurpluses;
				totals_shortages		+= resourceShortages;

				lines.Add(new UIResourceFluctuationStatsLineInfo(TextHelpers.TEXT(APP.infos().resource(i).meName),
						Utils.addCommas(resourceSurpluses),Utils.addCommas(resourceShortages)));
			}
			
			lines.Add(new UIResourceFluctuationStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_TOTAL"),
			                                                 Utils.addCommas(totals_surpluses),Utils.addCommas(totals_shortages)));
		}
		return new UIResourceFluctuationStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_RESOURCE"), 
		                                          TextHelpers.TEXT("TEXT_POSTGAME_NUM_SURPLUSES"),TextHelpers.TEXT("TEXT_POSTGAME_NUM_SHORTAGES"), lines);
	}
	/// <summary>
	/// Same guard keyed on BLACK_MARKET, but rows follow the black market info list rather than an
	/// index range, and the stat key is each entry's type.
	/// </summary>
	private UIBlackMarketStatsInfo guiGetBlackMarketStatsInfo()
	{
		List<UIBlackMarketStatsLineInfo> lines = new List<UIBlackMarketStatsLineInfo>();
		
		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.BLACK_MARKET && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_num_actions = 0;
			int totals_total_paid = 0;
			int totals_targeted = 0;
		    foreach (InfoBlackMarket infoBlackMarket in APP.infos().blackMarkets())
			{
				int num_actions_value = stats.getStat(StatsType.BLACK_MARKET,0,player,(int)infoBlackMarket.miType);
				int total_paid_value = stats.getStat(StatsType.BLACK_MARKET,1,player,(int)infoBlackMarket.miType);
				// Targeted stays 0 for an entry whose sabotage type is NONE; otherwise it is the
				// SABOTAGE subtype 0 stat for the selected player keyed by that sabotage type.
				int targeted_value = 0;
		        SabotageType in_infoBlackMarketSabotage = infoBlackMarket.meSabotage;
		        if (in_infoBlackMarketSabotage != SabotageType.NONE){
			       targeted_value += stats.getStat(StatsType.SABOTAGE,0,player,(int)in_infoBlackMarketSabotage);
		        }
			
				totals_num_actions 		+= num_actions_value;
				totals_total_paid		+= total_paid_value;
				totals_targeted			+= targeted_value;

				lines.Add(new UIBlackMarketStatsLineInfo(TextHelpers.TEXT(infoBlackMarket.meName),
				                                         Utils.addCommas(num_actions_value), Utils.makeMoney(total_paid_value,false),Utils.addCommas(targeted_value)));
			}
			
			// The totals row uses its own black-market totals label rather than the shared total
			// text.
			lines.Add(new UIBlackMarketStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_BLACKMARKET_TOTALS"),
			                                         Utils.addCommas(totals_num_actions), Utils.makeMoney(totals_total_paid,false),Utils.addCommas(totals_targeted)));
		}
		return new UIBlackMarketStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_BLACKMARKET_ITEM_HEADER"), TextHelpers.TEXT("TEXT_POSTGAME_BLACKMARKET_NUM_PURCHASED"),TextHelpers.TEXT("TEXT_POSTGAME_BLACKMARKET_TOTAL_PAID"),TextHelpers.TEXT("TEXT_POSTGAME_BLACKMARKET_TARGETED"), lines);
	}
	/// <summary>
	/// Same guard keyed on SABOTAGE_TARGETING: rows list every player, the selected one included,
	/// each with the SABOTAGE_TARGET stat stored for the selected player against that player's
	/// index, then a total row.
	/// </summary>
	private UISabotageStatsInfo getSabotageStatsInfo()
	{
		List<UISabotageStatsLineInfo> lines = new List<UISabotageStatsLineInfo>();
		
		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.SABOTAGE_TARGETING && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_num_targeted = 0;
		
			for(OffworldInterfaces.PlayerType i = 0; i < APP.gameClient().getNumPlayers(); i++)
			{
				int num_targeted = stats.getStat(StatsType.SABOTAGE_TARGET,0,player,(int)i);
				totals_num_targeted += num_targeted;
				// Counts here are shown with plain ToString rather than the Utils.addCommas used
				// by the other tables.
				lines.Add(new UISabotageStatsLineInfo(APP.gameClient().playerClient(i).getNameText().Evaluate(TextManager.CurrentLanguage, 0),
				                                      num_targeted.ToString()));
			}
			
			lines.Add(new UISabotageStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_SABOTAGE_TOTALS"),
			                                      totals_num_targeted.ToString()));
		}
		return new UISabotageStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_SABOTAGE_PLAYER_HEADER"), TextHelpers.TEXT("TEXT_POSTGAME_SABOTAGE_TARGETED_HEADER"), lines);

	}
	/// <summary>
	/// Same guard keyed on TECHNOLOGY: one row per technology type with its TECHNOLOGY subtype 0
	/// stat, then a total row.
	/// </summary>
	private UITechnologyStatsInfo guiGetTechnologyStatsInfo()
	{
		List<UITechnologyStatsLineInfo> lines = new List<UITechnologyStatsLineInfo>();
		
		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.TECHNOLOGY && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_purchased = 0;
		
			for(OffworldInterfaces.TechnologyType i = 0; i < APP.infos().technologiesNum(); i++)
			{
				int purchased = stats.getStat(StatsType.TECHNOLOGY,0,player,(int)i);
				totals_purchased += purchased;
				lines.Add(new UITechnologyStatsLineInfo(TextHelpers.TEXT(APP.infos().technology(i).meName),
				                                        Utils.addCommas(purchased)));
			}
			lines.Add(new UITechnologyStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_TOTAL"),
			                                        Utils.addCommas(totals_purchased)));
		}
		return new UITechnologyStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_TECHNOLOGY"), TextHelpers.TEXT("TEXT_POSTGAME_NUM_PURCHASED"), lines);
	}
	/// <summary>
	/// Same guard keyed on PATENTS: one row per patent type with its PATENT subtype 0 stat, then a
	/// total row.
	/// </summary>
	private UIPatentStatsInfo guiGetPatentStatsInfo()
	{
		List<UIPatentStatsLineInfo> lines = new List<UIPatentStatsLineInfo>();
		
		OffworldInterfaces.PlayerType player = mScreen.getStatsPlayer();
		string playerName = null;
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.PATENTS && player != OffworldInterfaces.PlayerType.NONE && player < APP.gameClient().getNumPlayers())
		{
			playerName = (APP.gameClient().playerClient(player).getNameText()).Evaluate(TextManager.CurrentLanguage, 0);
			IStatsClient stats = APP.gameClient().statsClient();
			int totals_acquired = 0;
		
			for(OffworldInterfaces.PatentType i = 0; i < APP.infos().patentsNum(); i++)
			{
				int acquired = stats.getStat(StatsType.PATENT,0,player,(int)i);
				totals_acquired += acquired;
				lines.Add(new UIPatentStatsLineInfo(TextHelpers.TEXT(APP.infos().patent(i).meName),
				                                    Utils.addCommas(acquired)));
			}
			lines.Add(new UIPatentStatsLineInfo(TextHelpers.TEXT("TEXT_POSTGAME_SCREEN_TOTAL"),
			                                    Utils.addCommas(totals_acquired)));
		}
		return new UIPatentStatsInfo(playerName, TextHelpers.TEXT("TEXT_POSTGAME_PATENTS"), TextHelpers.TEXT("TEXT_POSTGAME_NUM_ACQUIRED"), lines);
	}
	/// <summary>
	/// Builds the line graph for the two graph displays; for any other display it returns a null
	/// title, empty lists and activeGraph -1. activeGraph is 0 for resource prices and 1 for stock
	/// prices, and lineColors holds one colour per line at the same index.
	/// </summary>
	private UIGraphInfo getGraphInfo()
	{
		string title = null;
		List<UIGraphLineInfo> lines = new List<UIGraphLineInfo>();
		List<string> lineColors = new List<string>();
		int activeGraph = -1;
		
		if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.RESOURCE_GRAPH)
		{
			title = TextHelpers.TEXT("TEXT_POSTGAME_RESOURCE_PRICES_OVER_TIME_TITLE");
			
			for(OffworldInterfaces.ResourceType i = 0; i < APP.gameClient().infos().resourcesNum(); i++)
			{
				OffworldInterfaces.InfoResource resource = APP.infos().resource(i);
				List<List<float>> resPrice = new List<List<float>>();
				// Each stored sample becomes an x, y pair: x is the sample index and y the stored
				// price divided by 100, so a stored 1250 at index 3 plots as (3, 12.5). Resources
				// may hold different sample counts, giving lines of different lengths.
				for(int j = 0; j < APP.gameClient().statsClient().ResourcePrices[(int)i].Count; j++)
				{
					List<float> xyData = new List<float>();
					xyData.Add(j);
					xyData.Add(APP.gameClient().statsClient().ResourcePrices[(int)i][j]/100f);
					resPrice.Add( xyData );
				}
				lines.Add(new UIGraphLineInfo(TextHelpers.TEXT(resource.meName), resPrice));
				// The colour is the hex string from RGBToHex with a leading # added.
				lineColors.Add("#" + HTMLColorConverter.RGBToHex(APP.resourceColors().GetGraphColor(i)));
			}
			activeGraph = 0;
		}
		else if(mScreen.getStatsDisplay() == PostGameScreen.StatsDisplay.STOCK_GRAPH)
		{
			title = TextHelpers.TEXT("TEXT_POSTGAME_STOCK_PRICES_OVER_TIME_TITLE");
			// One line per player index, in the same order as the player dropdown.
			for(OffworldInterfaces.PlayerType i = 0; i < APP.gameClient().getNumPlayers(); i++)
			{
				OffworldInterfaces.IPlayerClient player = APP.gameClient().playerClient(i);
				List<List<float>> stockPrice = new List<List<float>>();
				for(int j = 0; j < APP.gameClient().statsClient().StockPrices[(int)i].Count; j++)
				{
					List<float> xyData = new List<float>();
					xyData.Add(j);
					// Stock samples are divided by 1000 instead, so a stored 12500 plots as 12.5.
					xyData.Add(APP.gameClient().statsClient().StockPrices[(int)i][j]/1000f);
					stockPrice.Add( xyData );
				}
				lines.Add(new UIGraphLineInfo(player.getNameText().Evaluate(TextManager.CurrentLanguage, 0), stockPrice));
				// Stock lines take the player's text colour for that player's colour type.
				Color color = APP.playerColors().GetTextColor(player.getColorType());
				lineColors.Add("#" + HTMLColorConverter.RGBToHex(color));
			}
			activeGraph = 1;
		}
		
		return new UIGraphInfo(title,lines,lineColors,activeGraph);
	}
}
