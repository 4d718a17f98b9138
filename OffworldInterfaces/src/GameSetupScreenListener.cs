/*
 * Builds the localized tooltip strings shown on game setup screens for handicaps, terrain types,
 * map sizes and a lobby's rule set. Each builder gathers text from the shared game data reached
 * through APP.infos() and localizes it with TEXT. It then passes the finished markup through
 * TextManager.ConvertMarkupToUnityUI before returning it. APP has to be set before any instance
 * method runs, since each one reads the game data through it; getHandicapValueTooltip is static
 * and takes the data source as a parameter instead. The terrain, map size and handicap tips share
 * one shape: an optional generic header and bold name, then the specific description.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using OffworldInterfaces;

public class GameSetupScreenListener : BaseScreenListener
{
    protected AppMain APP;

    /// <summary>
    /// Lists a handicap's effects separated by &lt;br&gt; markup. It starts with the description
    /// and a blank line, then starting cash with the currency sign and starting claims. Shares
    /// appear only when above zero, and the stockpile and production modifiers only when nonzero,
    /// shown with their sign. The debt multiplier always ends the list. For example, a handicap
    /// with zero shares, a zero stockpile modifier and a nonzero production modifier yields cash,
    /// claims, production and debt lines.
    /// </summary>
    static public string getHandicapValueTooltip(IInfos info, HandicapType handicap)
    {
        InfoHandicap infoHandicap = info.handicap(handicap);

        string tooltip = IxretecEventHandlerMonoBehavior.TEXT(infoHandicap.meDesc);
        tooltip += "<br>";

        tooltip += "<br>";
        tooltip += IxretecEventHandlerMonoBehavior.TEXT("TEXT_HANDICAP_MODIFIER_STARTING_CASH", infoHandicap.miMoney.ToText(NumberFormatOptions.SHOW_CURRENCY));
        tooltip += "<br>";
        tooltip += IxretecEventHandlerMonoBehavior.TEXT("TEXT_HANDICAP_MODIFIER_STARTING_CLAIMS", infoHandicap.miClaims.ToText());

        if (infoHandicap.miShares > 0)
        {
            tooltip += "<br>";
            tooltip += IxretecEventHandlerMonoBehavior.TEXT("TEXT_HANDICAP_MODIFIER_STARTING_SHARES", infoHandicap.miShares.ToText());
        }

        if (infoHandicap.miStockpileModifier != 0)
        {
            tooltip += "<br>";
            tooltip += IxretecEventHandlerMonoBehavior.TEXT("TEXT_HANDICAP_MODIFIER_STOCKPILE_MODIFIER", infoHandicap.miStockpileModifier.ToText(NumberFormatOptions.SHOW_SIGN));
        }

        if(infoHandicap.miProductionModifier != 0)
        {
            tooltip += "<br>";
            tooltip += IxretecEventHandlerMonoBehavior.TEXT("TEXT_HANDICAP_MODIFIER_PRODUCTION_MODIFIER", infoHandicap.miProductionModifier.ToText(NumberFormatOptions.SHOW_SIGN));
        }

        tooltip += "<br>";
        tooltip += IxretecEventHandlerMonoBehavior.TEXT("TEXT_HANDICAP_MODIFIER_DEBT_MULTIPLIER", infoHandicap.miDebtMultiplier.ToText());
        
        return TextManager.ConvertMarkupToUnityUI(tooltip);
    }

    /// <summary>
    /// A type equal to terrainClassesNum() is treated as the random choice and gets fixed text; any
    /// other type is looked up through terrainClass.
    /// </summary>
    protected string getTerrainTypeName(TerrainClassType type)
    {
        if (type == APP.infos().terrainClassesNum())
        {
            return IxretecEventHandlerMonoBehavior.TEXT("TEXT_TERRAINCLASS_RANDOM");
        }

        return IxretecEventHandlerMonoBehavior.TEXT(APP.infos().terrainClass(type).meName);
    }

    /// <summary>
    /// Uses the same random case as getTerrainTypeName, but returns the description.
    /// </summary>
    protected string getTerrainTypeDesc(TerrainClassType type)
    {
        if (type == APP.infos().terrainClassesNum())
        {
            return IxretecEventHandlerMonoBehavior.TEXT("TEXT_TERRAINCLASS_RANDOM_DESC");
        }

        return IxretecEventHandlerMonoBehavior.TEXT(APP.infos().terrainClass(type).meDesc);
    }
    /// <summary>
    /// Assembles the rules summary in this order: the intro text, then whether the settings count
    /// as standard or custom. Next come headed lines for game speed, resource minimum, resource
    /// presence and latitude. The active and inactive rule lists close it. A value is highlighted
    /// when it differs from its default in Globals.
    /// </summary>
    protected string getGameRulesTip(MLobbyEntry settings, bool isMultiplayer)
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_DESC"));
        text.AppendLine();
        text.AppendLine(settings.areDefaultSettings(isMultiplayer)
                         ? IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_STANDARD_DESC")
                         : IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_CUSTOM_DESC"));
        text.AppendLine();
       
        // game speed
        text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_SPEED_HEADER"));
        string gameSpeed = IxretecEventHandlerMonoBehavior.TEXT(APP.infos().gameSpeed(settings.GameSpeedIndex).meName);
        if (settings.GameSpeedIndex != APP.infos().Globals.DEFAULT_GAMESPEED)
        {
            gameSpeed = GuiUtils.HIGHLIGHT(gameSpeed);
        }
        text.AppendLine(gameSpeed);
        
        // starting resource min
        text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_RESOURCE_MIN_HEADER"));
        string resourceMinimum = IxretecEventHandlerMonoBehavior.TEXT(APP.infos().resourceMinimum(settings.ResourceMinimum).meName);
        if (settings.ResourceMinimum != APP.infos().Globals.DEFAULT_RESOURCEMINIMUM)
        {
            resourceMinimum = GuiUtils.HIGHLIGHT(resourceMinimum);
        }
        text.AppendLine(resourceMinimum);
        
        // resource presence
        text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_RESOURCE_PRESENCE_HEADER"));
        string resourcePresence = IxretecEventHandlerMonoBehavior.TEXT(APP.infos().resourcePresence(settings.ResourcePresence).meName);
        if (settings.ResourcePresence != APP.infos().Globals.DEFAULT_RESOURCEPRESENCE)
        {
            resourcePresence = GuiUtils.HIGHLIGHT(resourcePresence);
        }
        text.AppendLine(resourcePresence);
        
        // latitude setting
        text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_LATITUDE_HEADER"));
        string latitudeSetting = string.Empty;
        // Latitude is not compared to a default. A value equal to latitudesNum() shows the random
        // text unhighlighted, and any specific latitude is highlighted.
        if (settings.Latitude == APP.infos().latitudesNum())
        {
            // random
            latitudeSetting = IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_LATITUDE_RANDOM");
        }
        else
        {
            latitudeSetting = IxretecEventHandlerMonoBehavior.TEXT(APP.infos().latitude(settings.Latitude).meName);
            latitudeSetting = GuiUtils.HIGHLIGHT(latitudeSetting);
        }
        text.AppendLine(latitudeSetting);
        
        text.AppendLine();
        
        // list game rules
        List<string> activeRules = new List<string>();
        List<string> inactiveRules = new List<string>();

        IEnumerable<InfoGameOption> gameOptions = APP.infos().gameOptions();
        foreach(InfoGameOption option in gameOptions)
        {
            // Multiplayer-only options are left out of single-player summaries, and priority
            // options are left out in both modes.
            if (option.mbMultiPlayerOption && isMultiplayer == false)
            {
                continue;
            }

            if (option.mbPriorityOption)
            {
                continue;
            }

            string optionName = IxretecEventHandlerMonoBehavior.TEXT(option.meName);
            bool isActive = settings.GameOptions(option.miType);
            // The default is chosen per mode, so identical settings can highlight an option in
            // single player and leave it plain in multiplayer.
            if (isActive != (isMultiplayer ? option.mbDefaultValueMP : option.mbDefaultValueSP))
            {
                optionName = GuiUtils.HIGHLIGHT(optionName);
            }
            if (isActive)
            {
                activeRules.Add(optionName);
            }
            else
            {
                inactiveRules.Add(optionName);
            }
        }
        
        text.AppendLine(GuiUtils.BOLD(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_ACTIVE_DESC")));
        if (activeRules.Count() > 0)
        {
            // The last name is appended without a line break, so the two AppendLine calls after
            // the block end the list and leave exactly one blank line. With rules "A" and "B" the
            // text becomes "A", newline, "B", newline, blank line. An empty list shows the none
            // text instead.
            for (int i = 0; i < activeRules.Count(); ++i)
            {
                if (i == activeRules.Count() - 1)
                {
                    text.Append(activeRules[i]);
                }
                else
                {
                    text.AppendLine(activeRules[i]);
                }
            }
        }
        else
        {
            text.Append(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_NONE_DESC"));
        }
        
        text.AppendLine();
        text.AppendLine();
        
        // Same layout as the active list, but the last entry is followed directly by the return,
        // so the tip ends without a trailing newline.
        text.AppendLine(GuiUtils.BOLD(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_INACTIVE_DESC")));
        if (inactiveRules.Count() > 0)
        {
            for (int i = 0; i < inactiveRules.Count(); ++i)
            {
                if (i == inactiveRules.Count() - 1)
                {
                    text.Append(inactiveRules[i]);
                }
                else
                {
                    text.AppendLine(inactiveRules[i]);
                }
            }
        }
        else
        {
            text.Append(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_GAME_RULES_NONE_DESC"));
        }
        return TextManager.ConvertMarkupToUnityUI(text.ToString());
    }
    
    /// <summary>
    /// With includeHeader the tip opens with the generic map size description, a blank line and the
    /// bold size name; without it only the size's own description is returned.
    /// </summary>
    protected string getMapSizeTip(MapSizeType type, bool includeHeader)
    {
        InfoMapSize mapSize = APP.infos().mapSize(type);
        StringBuilder text = new StringBuilder();
        if (includeHeader)
        {
            text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_MAP_SIZE_TT_DESC"));
            text.AppendLine();
            text.AppendLine(GuiUtils.BOLD(IxretecEventHandlerMonoBehavior.TEXT(mapSize.meName)));
        }
        text.Append(IxretecEventHandlerMonoBehavior.TEXT(mapSize.meDesc));
        return TextManager.ConvertMarkupToUnityUI(text.ToString());
    }

    /// <summary>
    /// Same shape as getMapSizeTip, but the name and description come from the terrain helpers, so
    /// the random terrain choice is covered too.
    /// </summary>
    protected string getTerrainTypeTip(TerrainClassType type, bool includeHeader)
    {
        StringBuilder text = new StringBuilder();
        if (includeHeader)
        {
            text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_TERRAIN_TYPE_TT_DESC"));
            text.AppendLine();
            text.AppendLine(GuiUtils.BOLD(getTerrainTypeName(type)));
        }
        text.Append(getTerrainTypeDesc(type));

        return TextManager.ConvertMarkupToUnityUI(text.ToString());
    }
    
    /// <summary>
    /// The body comes from getHandicapValueTooltip, which has already converted its own markup; the
    /// combined text is converted once more before returning.
    /// </summary>
    protected string getHandicapTip(HandicapType type, bool includeHeader)
    {
        StringBuilder text = new StringBuilder();
        InfoHandicap handicap = APP.infos().handicap(type);
        if (includeHeader)
        {
            text.AppendLine(IxretecEventHandlerMonoBehavior.TEXT("TEXT_GAMESETUP_HANDICAP_TT_DESC"));
            text.AppendLine();
            text.AppendLine(GuiUtils.BOLD(IxretecEventHandlerMonoBehavior.TEXT(handicap.meName)));
        }
        text.Append(getHandicapValueTooltip(APP.infos(), type));
        return TextManager.ConvertMarkupToUnityUI(text.ToString());
    }
}
