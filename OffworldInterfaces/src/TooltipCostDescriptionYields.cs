/*
 * Builds a yield block of three lines (consumes, produces and mines), created once in Awake from
 * yieldLinePrefab. setData routes each list to its line by fixed index and hides any line whose
 * list is empty. The TEXT and GetPluralType helpers forward to AppMain and TextManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipCostDescriptionYields : MonoBehaviour
{
    public GameObject yieldLinePrefab;
    private List<TooltipCostDescriptionYieldLine> yieldLines = new List<TooltipCostDescriptionYieldLine>();

    public enum YieldType
    {
        CONSUMES,
        PRODUCES,
        MINES,
        NUM_YIELD_TYPES,
    }

    private void Awake() {
        // Labels and colors are indexed by YieldType, so their order must match the enum. Produced
        // amounts use the positive color; the other two use the heading color.
        string[] array = new string[3]
        {
            TEXT("TEXT_HUDHELP_CONSTRUCT_YIELD_CATEGORY_CONSUMES"),
            TEXT("TEXT_HUDHELP_CONSTRUCT_YIELD_CATEGORY_PRODUCES"),
            TEXT("TEXT_HUDHELP_CONSTRUCT_YIELD_CATEGORY_MINES")
        };

        var array2 = new[]
        {
            IxretecText.FontColor.HEADING,
            IxretecText.FontColor.POSITIVE,
            IxretecText.FontColor.HEADING
        };

        // Lines are added in YieldType order, and setData relies on this through indices 0, 1 and
        // 2.
        for (int i = 0; i < (int)YieldType.NUM_YIELD_TYPES; i++)
        {
            yieldLines.Add(yieldLinePrefab.CloneUI(gameObject).GetComponent<TooltipCostDescriptionYieldLine>());
            yieldLines[i].category.text = array[i];
            yieldLines[i].amountFontColor = array2[i];
        }
    }

    public void setData(TooltipCostDescYieldData data) {
        processYieldLine(data.consumes, yieldLines[0]);
        processYieldLine(data.produces, yieldLines[1]);
        processYieldLine(data.mines, yieldLines[2]);
    }

    private void processYieldLine(List<Pair<string, string>> values, TooltipCostDescriptionYieldLine yieldLine)
    {
        // setData still runs on a hidden line so its pooled rows get reset.
        yieldLine.gameObject.SetActive( values.Count > 0 );
        yieldLine.setData( values );
    }

    #region Copy Paste of TextManager
    public static string TEXT( string key )
    {
        return AppMain.TEXT( key );
    }

    public static string TEXT( OffworldInterfaces.TextType type )
    {
        return AppMain.TEXT( type );
    }

    public static string TEXT( string key, params OffworldInterfaces.ITextVariable[] arguments )
    {
        return AppMain.TEXT( key, arguments );
    }

    public static string TEXT( OffworldInterfaces.TextType type, params OffworldInterfaces.ITextVariable[] arguments )
    {
        return AppMain.TEXT( type, arguments );
    }

    public static OffworldInterfaces.PluralType GetPluralType( int value )
    {
        return TextManager.CurrentLanguageInfo.GetPluralType( value );
    }
    #endregion
}
