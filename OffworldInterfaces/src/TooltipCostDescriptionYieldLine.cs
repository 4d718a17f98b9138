/*
 * Renders one yield category: a label plus one resource row per amount and name pair, pooled under
 * yieldList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipCostDescriptionYieldLine : MonoBehaviour
{
    public IxretecText category;
    public GameObject yieldList;
    /// <summary>
    /// Set by TooltipCostDescriptionYields when it creates this line, and applied to every amount.
    /// </summary>
    public IxretecText.FontColor amountFontColor;
    private ResetPool<GameObject> requirementsPool;

    private void Awake()
    {
        requirementsPool = GuiUtils.CreateUIGameObjectResourcePool( AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOOLTIP_COST_DESCRIPTION_YIELD_RESOURCE_LINE, yieldList );
    }

    public void setData(List<Pair<string, string>> yieldResources)
    {
        // An empty list still goes through reset and post-reset, so rows from an earlier call are
        // recycled.
        requirementsPool.Reset();
        foreach ( Pair<string, string> yieldResource in yieldResources ) {
            TooltipCostDescriptionYieldResourceLine component = requirementsPool.Acquire().GetComponent<TooltipCostDescriptionYieldResourceLine>();
            component.amount.text = yieldResource.First;
            component.amount.ixretecFontColor = amountFontColor;
            component.resourceName.text = yieldResource.Second;
        }
        requirementsPool.PostReset();
    }
}
