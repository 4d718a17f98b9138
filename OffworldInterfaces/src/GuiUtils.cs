/*
 * Turns game data into display strings: HTML markup (spans, inline icons, lists), uGUI rich-text
 * colour tags, comma-separated action info and construction progress figures. Most HTML wrappers
 * go through buildSpan, and both colour forms share the hex string from getColor. Names, icons,
 * thresholds and colours are looked up at call time through AppMain.gApp, so those methods need
 * the app and its game client set up first. No state is kept between calls; the tooltip helpers
 * only hand objects to pools that the app owns.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Helpers that build the game's UI text: action strings and HTML markup for the LansaNix pages,
/// rich text for the uGUI screens, and the pools and corners the uGUI tooltips use.
/// </summary>
public static class GuiUtils
{
    /// <summary>
    /// POSITIVE maps to the CSS class "positive", and every other value to "negative".
    /// </summary>
    public enum SpanClassType
    {
        POSITIVE,
        NEGATIVE
    }

    /// <summary>
    /// SMALL adds the class "smallIcon" to an img tag, and any other size adds "mediumIcon".
    /// </summary>
    public enum IconSize
    {
        SMALL,
        MEDIUM
    }

    // The order is that of RectTransform.GetWorldCorners, which TooltipControl indexes with it.
    public enum RectTransformCorners
    {
        BOTTOM_LEFT,
        TOP_LEFT,
        TOP_RIGHT,
        BOTTOM_RIGHT
    }

    const string GEOTHERMAL_ICON = "images/icons/inline/geothermal.svg";
    const string WIND_ICON = "images/icons/inline/wind.svg";
    const string HEIGHT_ICON = "images/icons/inline/height.svg";

    // Always three fields: the pages hand back "d1,d2,d3" and anything else reads as -1,-1,-1.
    public static string buildActionInfo(int data1, int data2 = 0, int data3 = 0)
    {
        // For example, buildActionInfo(5) gives "5,0,0" and buildActionInfo(5, 2, 7) gives
        // "5,2,7".
        return data1 + "," + data2 + "," + data3;
    }

    public static string buildActionInfo(ItemType eItem, int data2 = 0, int data3 = 0)
    {
        // The item is sent as its underlying integer value in the first field.
        return buildActionInfo((int)eItem, data2, data3);
    }

    public static string ConvertToSolrovioLineEndings(string text)
    {
        // CRLF pairs are cut to "\n" first so that each becomes a single "<br>"; in the other
        // order "a\r\nb" would give "a\r<br>b" and not "a<br>b". Null comes back as null.
        return (text == null) ? null : text.Replace("\r\n", "\n").Replace("\n", "<br>");
    }

    public static string buildSpan(string text, string cssClass)
    {
        // A null text gives an empty span, e.g. buildSpan(null, "warning") gives "<span
        // class='warning'></span>".
        return "<span class='" + cssClass + "'>" + (text ?? string.Empty) + "</span>";
    }

    public static string buildSpan(string text, SpanClassType eClass)
    {
        return buildSpan(text, (eClass == SpanClassType.POSITIVE) ? "positive" : "negative");
    }

    public static string BOLD(string text)
    {
        return "<b>" + text + "</b>";
    }

    /// <summary>
    /// As an extension method this can be called as text.ITALICS().
    /// </summary>
    public static string ITALICS(this string text)
    {
        return "<i>" + text + "</i>";
    }

    public static string HIGHLIGHT(string text)
    {
        return buildSpan(text, "highlight");
    }

    public static string WARNING(string text)
    {
        return buildSpan(text, "warning");
    }

    // "#RRGGBB"
    public static string getColor(Color color)
    {
        return "#" + HTMLColorConverter.RGBToHex(color);
    }

    // HTML: the text in the given colour.
    public static string colorize(string text, Color color)
    {
        return "<span style='color:" + getColor(color) + "'>" + text + "</span>";
    }

    // uGUI rich text: the text in the given colour.
    public static string BuildColorText(this string text, Color color)
    {
        return "<color=" + getColor(color) + ">" + text + "</color>";
    }

    static string getPlayerName(PlayerType ePlayer)
    {
        // The name is evaluated in the language that is current at the time of the call, so a
        // string built before a language change keeps the old text.
        return AppMain.gApp.gameClient().playerClient(ePlayer).getNameText().Evaluate(TextManager.CurrentLanguage);
    }

    // HTML: the player's name in the player's colour class.
    public static string colorizeName(PlayerType ePlayer)
    {
        // The class is "player-" followed by the enum member's name, as produced by string
        // concatenation.
        return buildSpan(getPlayerName(ePlayer), "player-" + ePlayer);
    }

    // uGUI rich text: the player's name in the player's text colour.
    public static string unityColorizeName(PlayerType ePlayer)
    {
        ColorType eColor = AppMain.gApp.gameClient().playerClient(ePlayer).getColorType();
        // The player's colour type is first read from the game client and then mapped to a text
        // colour.
        return BuildColorText(getPlayerName(ePlayer), AppMain.gApp.playerColors().GetTextColor(eColor));
    }

    public static string buildChatText(PlayerType ePlayer, string message)
    {
        return colorizeName(ePlayer) + ": " + message;
    }

    static string buildIcon(string source, string cssClass, IconSize eSize)
    {
        // For example, buildIcon("a.svg", "icon wind", IconSize.SMALL) gives "<img class='icon
        // wind smallIcon' src='a.svg'>".
        return "<img class='" + cssClass + ((eSize == IconSize.SMALL) ? " smallIcon" : " mediumIcon") + "' src='" + source + "'>";
    }

    public static string getHTMLIcon(ResourceType eResource, IconSize eSize)
    {
        InfoResource info = AppMain.gApp.infos().resource(eResource);
        return buildIcon(info.mzInlineIcon, "icon " + info.mzType, eSize);
    }

    public static string getHTMLIcon(ResourceType eResource, ResourceLevelType eLevel, IconSize eSize)
    {
        InfoResource info = AppMain.gApp.infos().resource(eResource);
        // The class list holds the resource's type and then the level's type, so the page can
        // style the icon by both.
        return buildIcon(info.mzInlineIcon, "icon " + info.mzType + " " + AppMain.gApp.infos().resourceLevel(eLevel).mzType, eSize);
    }

    public static string getHTMLWindIcon(IconSize eSize)
    {
        return buildIcon(WIND_ICON, "icon wind", eSize);
    }

    public static string getHTMLHeightIcon(IconSize eSize)
    {
        return buildIcon(HEIGHT_ICON, "icon height", eSize);
    }

    public static string getHTMLGeothermalIcon(IconSize eSize)
    {
        return buildIcon(GEOTHERMAL_ICON, "icon geothermal", eSize);
    }

    public static string resourceIconAndText(ResourceType eResource, IconSize eSize)
    {
        return getHTMLIcon(eResource, eSize) + TextHelpers.TEXT(AppMain.gApp.infos().resource(eResource).meName);
    }

    public static string resourceIconAndText(ResourceType eResource, ResourceLevelType eLevel, IconSize eSize)
    {
        return getHTMLIcon(eResource, eLevel, eSize) + TextHelpers.TEXT(AppMain.gApp.infos().resource(eResource).meName);
    }

    // uGUI text has no inline images, so this is the resource's name in its text colour.
    public static string resourceUnityIconAndText(ResourceType eResource)
    {
        string name = TextHelpers.TEXT(AppMain.gApp.infos().resource(eResource).meName);
        return BuildColorText(name, AppMain.gApp.resourceColors().GetTextColor(eResource));
    }

    public static string buildResourceLevelString(ResourceType eResource, ResourceLevelType eLevel)
    {
        return getHTMLIcon(eResource, eLevel, IconSize.SMALL) + TextHelpers.TEXT(AppMain.gApp.infos().resourceLevel(eLevel).meName);
    }

    // "a, b and c"
    public static string buildCommaAndList(List<string> items)
    {
        return buildList(items, " and ");
    }

    // "a, b or c"
    public static string buildCommaOrList(List<string> items)
    {
        return buildList(items, " or ");
    }

    /// <summary>
    /// Tracing ["a","b","c"] with " and ": "a", then ", b", then " and c" gives "a, b and c". Two
    /// items give "a and b", one item gives "a" alone, and an empty list gives "".
    /// </summary>
    static string buildList(List<string> items, string lastSeparator)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < items.Count; i++)
        {
            if (i > 0)
            {
                sb.Append((i == items.Count - 1) ? lastSeparator : ", ");
            }
            sb.Append(items[i]);
        }
        return sb.ToString();
    }

    // "done/needed" construction points.
    public static string buildConstructionRatio(IConstructionClient pConstruction)
    {
        int threshold = AppMain.gApp.infos().building(pConstruction.getType()).miConstructionThreshold;
        // The threshold is looked up from the building info for the construction's type, e.g. 40
        // points done of 100 needed gives "40/100".
        return pConstruction.getConstruction() + "/" + threshold;
    }

    public static int getConstructionPercentage(ITileClient pTile)
    {
        IConstructionClient pConstruction = pTile.constructionClient();
        if (pConstruction == null)
        {
            return 0;
        }
        int threshold = AppMain.gApp.infos().building(pConstruction.getType()).miConstructionThreshold;
        // Integer division truncates, so 37 of 40 points gives 3700 / 40 = 92. A threshold of zero
        // or less counts as complete (100) and avoids dividing by zero, and a tile with no
        // construction gives 0.
        return (threshold > 0) ? (pConstruction.getConstruction() * 100) / threshold : 100;
    }

    public static bool buildingUsesWind(BuildingType eBuilding)
    {
        return Utils.isBuildingPowerEffectedByWind(eBuilding);
    }

    public static bool buildingUsesHeight(BuildingType eBuilding)
    {
        return Utils.isBuildingEffectedByHeight(eBuilding);
    }

    public static string convertKeyCodeToText(KeyCode eKey)
    {
        return KeycodeDictionary.GetKeyCodeString(eKey);
    }

    // "h:mm"
    public static string FormatTimeHoursMinutes(int hour, int minutes)
    {
        // Only the minutes are padded to two digits, so (9, 5) gives "9:05" and (12, 30) gives
        // "12:30".
        return hour + ":" + minutes.ToString("00");
    }

    public static void TooltipDescAdd(List<TooltipDataBase> list, string text)
    {
        list.Add(AppMain.gApp.PoolManager.AcquireTooltipDescTextData(text));
    }

    // A pool of copies of the UI asset under parent; unused copies are hidden.
    public static ResetPool<GameObject> CreateUIGameObjectResourcePool(string assetPath, GameObject parent)
    {
        // New copies are spawned under parent. The second delegate moves a copy to the last
        // sibling, which draws it above its siblings in uGUI, and then activates it. The fourth
        // delegate deactivates it.
        return new ResetPool<GameObject>(
            () => AppMain.gApp.RenderManager.SpawnUIAsset(assetPath, parent),
            go => { go.transform.SetAsLastSibling(); go.SetActive(true); },
            null,
            go => go.SetActive(false));
    }
}
