/*
 * Builds the tooltip data for the HUD's menu-bar controls (pause, speed up and down, the speed and
 * clock readouts, quickmatch and the menu button) and routes any highlighted HUD item to the
 * builder for its tooltip. Each builder here fills the same nine constructor arguments of
 * UIObjectCostInfo, leaves the fields it does not use null, and passes an empty requirements list.
 * It picks localized text keys from live state read through mGame and mInfo. guiGetObjectCostInfo
 * reads the highlighted item type from mListener and returns the result of the matching builder.
 * The file also declares two private enums and a comparer that puts the local team and player
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

using OffworldInterfaces;


public partial class HUDInfoBuilder : TextHelpers
{
    /// <summary>
    /// The tooltip describes what clicking will do, so its title and description depend on the
    /// current pause state rather than being fixed.
    /// </summary>
    private UIObjectCostInfo buildPauseInfo()
    {
        // These locals follow the UIObjectCostInfo constructor's parameter order; any left null
        // here reaches the tooltip as null.
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        // While the game is paused the button offers to resume, otherwise it offers to pause.
        if (mGame.isPaused())
        {
            sDisplayName = TEXT("TEXT_HUDINFO_RESUME_GAME_TITLE");
            sDescription = TEXT("TEXT_HUDINFO_RESUME_GAME_DESCRIPTION");
        }
        else
        {
            sDisplayName = TEXT("TEXT_HUDINFO_PAUSE_GAME_TITLE");
            sDescription = TEXT("TEXT_HUDINFO_PAUSE_GAME_DESCRIPTION");
        }

        // Eight of the arguments are strings, so swapping two of them would still compile but put
        // text in the wrong slot; keep this order in step with the constructor.
        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }

    /// <summary>
    /// The title never changes, and the description tells the player when the game is already at
    /// its fastest speed.
    /// </summary>
    private UIObjectCostInfo buildSpeedUpInfo()
    {
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        sDisplayName = TEXT("TEXT_HUDINFO_SPEED_UP_TITLE");
        // Speeds are indexed from 0, so the fastest is gameSpeedsNum() - 1. For example, with 5
        // speeds, index 4 shows the cannot-speed-up text and indexes 0 to 3 show the normal text.
        // Only equality is tested, so an index above the last one would get the normal text.
        if ((int)mGame.getGameSpeed() == (int)mInfo.gameSpeedsNum() - 1)
        {
            sDescription = TEXT("TEXT_HUDINFO_CANT_SPEED_UP_DESCRIPTION");
        }
        else
        {
            sDescription = TEXT("TEXT_HUDINFO_SPEED_UP_DESCRIPTION");
        }
        

        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }

    /// <summary>
    /// Mirrors buildSpeedUpInfo, but the limit checked is the slowest speed.
    /// </summary>
    private UIObjectCostInfo buildSlowDownInfo()
    {
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        sDisplayName = TEXT("TEXT_HUDINFO_SLOW_DOWN_TITLE");
        // Index 0 is the slowest speed, so only that value selects the cannot-slow-down text.
        if ((int)mGame.getGameSpeed() == 0)
        {
            sDescription = TEXT("TEXT_HUDINFO_CANT_SLOW_DOWN_DESCRIPTION");
        }
        else
        {
            sDescription = TEXT("TEXT_HUDINFO_SLOW_DOWN_DESCRIPTION");
        }

        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }

    /// <summary>
    /// Fixed title and description; no game state is read.
    /// </summary>
    private UIObjectCostInfo buildMenuInfo()
    {
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        sDisplayName = TEXT("TEXT_HUDINFO_MENU_TITLE");
        sDescription = TEXT("TEXT_HUDINFO_MENU_DESCRIPTION");

        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }

    /// <summary>
    /// Shows either the paused label or the name of the current speed, with a description that
    /// matches.
    /// </summary>
    private UIObjectCostInfo buildSpeedDisplayInfo()
    {
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        if (mGame.isPaused())
        {
            sDisplayName = TEXT("TEXT_HUDINFO_PAUSED");
        }
        else
        {
            // The speed's meName from mInfo is passed to TEXT as a text key, so each speed entry
            // needs a matching localized string.
            sDisplayName = TEXT(mInfo.gameSpeed(mGame.getGameSpeed()).meName);
        }
        
        // Tests the same pause state as the title above, so the title and description always
        // describe the same mode.
        if (mGame.isPaused())
        {
            sDescription = TEXT("TEXT_HUDINFO_PAUSED_DESCRIPTION");
        }
        else
        {
            sDescription = TEXT("TEXT_HUDINFO_CURRENT_SPEED_DESCRIPTION");
        }

        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }

    /// <summary>
    /// The title is the formatted clock, and the description adds the hour, minutes and day count
    /// to the text.
    /// </summary>
    private UIObjectCostInfo buildTimeDisplayInfo()
    {
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        // The hour from mGame is looked up in mInfo, and its miValue is formatted with the raw
        // minutes from mGame.
        sDisplayName = GuiUtils.FormatTimeHoursMinutes(mInfo.hour(mGame.getHour()).miValue, mGame.getMinutes());
        // The day is shown counting from 1, so getDays() returning 0 shows as 1. The seven-days
        // option flag and the literal 7 are passed as extra arguments for the text to use.
        sDescription = TEXT("TEXT_HUDINFO_TIME_DESCRIPTION", mGame.getHour().ToString().ToText(), mGame.getMinutes().ToText(), (mGame.getDays() + 1).ToText(), mGame.isGameOption(GameOptionType.SEVEN_DAYS).ToText(), 7.ToText());        

        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }

    /// <summary>
    /// Fixed text that uses the top-right-menu keys rather than the HUDINFO keys used by the other
    /// builders in this file.
    /// </summary>
    private UIObjectCostInfo buildSeekingQuickmatchInfo()
    {
        string sDisplayName = null;
        string pLetter = null;
        string sDescription = null;
        string sFlavorText = null;
        string sRequirements = null;
        string sEffects = null;
        string sSecondaryEffects = null;
        string sColor = null;
        List<UIRequirementInfo> pRequirements = new List<UIRequirementInfo>();

        
        sDisplayName = TEXT("TEXT_TOPRIGHTMENU_QUICKMATCH");
        sDescription = TEXT("TEXT_TOPRIGHTMENU_QUICKMATCH_DESC");
        

        return new UIObjectCostInfo(
                                    sDisplayName,
                                    pLetter,
                                    sDescription,
                                    sFlavorText,
                                    sRequirements,
                                    sEffects,
                                    sSecondaryEffects,
                                    sColor,
                                    pRequirements);
    }



    /// <summary>
    /// Every case returns the result of its builder. Several item types share a builder, for
    /// example CONSTRUCT_BUILDING and CONSTRUCT, PLAYER_INFO and OBSERVER_CHANGE_PLAYER, SCRAP and
    /// SCRAP_ALL, and the three REVEAL_MAP types.
    /// </summary>
    private UIObjectCostInfo guiGetObjectCostInfo()
    {
        switch(mListener.getHighlightItemType())
        {
            case ItemType.CONSTRUCT_BUILDING:
            case ItemType.CONSTRUCT:            return buildConstructCostInfo();
            case ItemType.UPGRADE:              return buildUpgradeCostInfo();
            case ItemType.RESEARCH:             return buildResearchCostInfo();
            case ItemType.PATENT:               return buildPatentCostInfo();
            case ItemType.ESPIONAGE:            return buildEspionageCostInfo();
            case ItemType.LAUNCH:               return buildLaunchCostInfo();
            case ItemType.BLACK_MARKET:         return buildBlackMarketCostInfo();
            case ItemType.BLACK_MARKET_COOLDOWN:return buildBlackMarketCooldownInfo();
            case ItemType.FOUND:                return buildFoundInfo();
            case ItemType.STOCK:                return buildStockInfo();
            case ItemType.STOCK_LINE:           return buildStockLineInfo();
            case ItemType.SPECIAL_BUILDING_SELECT:return buildSpecialBuildingSelectInfo();
            case ItemType.CLAIM_TILE:           return buildClaimTileInfo();
            case ItemType.PLAYER_INFO:
            case ItemType.OBSERVER_CHANGE_PLAYER:return buildPlayerInfo();
            case ItemType.BOUGHT_PLAYER:        return buildBoughtPlayerInfo();
            case ItemType.CLAIM:                return buildClaimInfo();
            case ItemType.BUILDING_TOGGLE:      return buildBuildingToggleInfo();
            case ItemType.SABOTAGE:             return buildSabotageInfo();
            case ItemType.SV_EMPTY_TILE:        return buildEmptyTileInfo();
            case ItemType.SV_DESTROYED_BUILDING:return buildDestroyedBuildingInfo();
            case ItemType.SV_CONSTRUCTING_BUILDING:return buildConstructingBuildingInfo();
            case ItemType.SV_MUTINY:            return buildMutinyInfo();
            case ItemType.SV_TURNED_OFF:        return buildTurnedOffInfo();
            case ItemType.CLOSE_FLYOUT:         return buildCloseFlyoutInfo();
            case ItemType.RESOURCE_BUILDING_DISPLAY:return buildResourceBuildingDisplayInfo();
            case ItemType.ORDER:                return buildOrderInfo();
            case ItemType.TOGGLE_OFF:
            case ItemType.TOGGLE_OFF_ALL:       return buildToggleOffInfo();
            case ItemType.AUTO_PURCHASE_BUILDING_INPUT:return buildToggleAutoSupplyBuildingInput();
            case ItemType.SCRAP:
            case ItemType.SCRAP_ALL:            return buildScrapInfo();
            case ItemType.SEND_RESOURCES:       return buildSendResourcesInfo();
            case ItemType.SEND_RESOURCES_ALL:   return buildSendResourcesAllInfo();
            case ItemType.SUPPLY_BUILDING:      return buildSupplyBuildingInfo();
            case ItemType.PAY_DEBT:             return buildPayDebtInfo();
            case ItemType.DEBT:                 return buildDebtInfo();
            case ItemType.RESOURCE:             return buildResourceInfo();
            case ItemType.RESOURCE_MONEY_CHANGE:return buildResourceMoneyChangeInfo();
            case ItemType.RESOURCE_PRICE:       return buildResourcePriceInfo();
            case ItemType.RESOURCE_QUANTITY:    return buildResourceQuantityInfo();
            case ItemType.RESOURCE_RATE:        return buildResourceRateInfo();
            case ItemType.RESOURCE_SHORTAGE:    return buildResourceShortageInfo();
            case ItemType.RESOURCE_SURPLUS:     return buildResourceSurplusInfo();
            case ItemType.TERRAIN_TYPE:         return buildTerrainTypeInfo();
            case ItemType.PERK:                 return buildPerkInfo();
            case ItemType.REPAIR:               return buildRepairInfo();
            case ItemType.TOGGLE_SHARE_RESOURCE:return buildToggleShareResourceInfo();
            case ItemType.BUY_COLONY_STOCK:     return buildColonyStockInfo();
            case ItemType.BUY_COLONY_MODULE:    return buildColonyModuleInfo();
            case ItemType.SHARED_RESOURCE:      return buildSharedResourceInfo();
            // TOGGLE_HOLD_RESOURCE is handled by the auto-sell builder, which produces its
            // tooltip.
            case ItemType.TOGGLE_HOLD_RESOURCE: return buildAutoSellResourceInfo(); 
            case ItemType.BUYOUT_THREAT:        return buildBuyoutThreatInfo();
            // The menu-bar types from here down are built by the methods above.
            case ItemType.TOGGLE_PAUSE:         return buildPauseInfo();
            case ItemType.SPEED_UP:             return buildSpeedUpInfo();
            case ItemType.SLOW_DOWN:            return buildSlowDownInfo();
            case ItemType.SPEED_DISPLAY:        return buildSpeedDisplayInfo();
            case ItemType.TIME_DISPLAY:         return buildTimeDisplayInfo();
            case ItemType.SEEKING_QUICKMATCH:   return buildSeekingQuickmatchInfo();
            case ItemType.MENU:                 return buildMenuInfo();
            case ItemType.REVEAL_MAP_DEBT:                     
            case ItemType.REVEAL_MAP_STOCK_PRICE:
            case ItemType.REVEAL_MAP_BOND_RATING:      return buildRevealMapGameModeInfo();
            // An unlisted type gets an info whose fields are all null, including the requirements
            // list, which the builders above always create as empty. Code that reads this result
            // has to allow for a null list.
            default:                            return new UIObjectCostInfo(null, null, null, null, null, null, null, null, null);
        }
    }

    /// <summary>
    /// NUM_TYPES comes after the real values, so its numeric value equals their count, which is 3.
    /// </summary>
    private enum BuildingDisabledType
    {
        NONE,
        RESOURCE_BLOCK,
        DISABLED,
        NUM_TYPES,
    }

    /// <summary>
    /// NUM_TYPES likewise equals the count of the values before it, which is 5.
    /// </summary>
    private enum ToDoType
    {
        CONSTRUCTING,
        MUTINY,
        OPEN_TILE,
        DESTROYED,
        TURNED_OFF,
        NUM_TYPES
    } 

    /// <summary>
    /// Orders players by team and then by color, and moves the local team and local player to the
    /// front unless the app is in observer mode.
    /// </summary>
    private class playerSorterClass : IComparer<PlayerType>
    {
        public playerSorterClass() { }

        public int Compare(PlayerType eFirst, PlayerType eSecond)
        {
            // The app and game client are read again on every comparison, so the order reflects
            // the active player and team at the time of the sort.
            AppMain pApp = AppMain.gApp;
            IGameClient pGame = pApp.gameClient();
            // The active team is mapped to -1, so it sorts ahead of every real team index. In
            // observer mode no team is moved, and teams sort by their plain index.
            int iFirstTeam = (pGame.playerClient(eFirst).getTeam() == pApp.getActiveTeam() && !pApp.IsObserver) ? -1 : (int)pGame.playerClient(eFirst).getTeam();
            int iSecondTeam = (pGame.playerClient(eSecond).getTeam() == pApp.getActiveTeam() && !pApp.IsObserver) ? -1 : (int)pGame.playerClient(eSecond).getTeam();
            // The active player's color key becomes -1, so that player leads within their own
            // team. Everyone else sorts by color type.
            int iFirstColor = (eFirst == pApp.getActivePlayer() && !pApp.IsObserver) ? -1 : (int)pGame.playerClient(eFirst).getColorType();
            int iSecondColor = (eSecond == pApp.getActivePlayer() && !pApp.IsObserver) ? -1 : (int)pGame.playerClient(eSecond).getColorType();
            // Team decides the order first. For example, with active team 2, a team-2 player
            // scores -1 against a team-0 player's 0, giving -1, so the team-2 player comes first.
            if(iFirstTeam != iSecondTeam)
            {
                return iFirstTeam - iSecondTeam;
            }
            // Players on the same team are ordered by color. Two players with the same team and
            // color compare as equal (0).
            return iFirstColor - iSecondColor;
        }
    }
}
