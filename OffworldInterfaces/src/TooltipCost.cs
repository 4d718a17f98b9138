/*
 * Fills the cost tooltip view from a TooltipCostData: title, hotkey, totals, blocking text, a
 * mixed list of description text and yield blocks, and the requirement rows. Each optional part is
 * hidden when its string is null or empty or its list is empty. Description items and requirement
 * rows come from three pools that are refilled on every setData call.
 */
using UnityEngine;

public class TooltipCost : TooltipControlBase
{
    public IxretecText title;
    public IxretecText hotkey;
    public IxretecText requirementHeader;
    public IxretecText totalCostTitle;
    public IxretecText totalCostValue;
    public IxretecText blockingText;
    public GameObject descriptionsGameObject;
    public GameObject requirementsGameObject;
    /// <summary>
    /// Each pool spawns its items as children of the parent given in Awake. Text and yield items
    /// share descriptionsGameObject.
    /// </summary>
    private ResetPool<GameObject> requirementsPool;
    private ResetPool<GameObject> descriptionTextPool;
    private ResetPool<GameObject> descriptionYieldPool;

    private void Awake()
    {
        requirementsPool = GuiUtils.CreateUIGameObjectResourcePool(AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOOLTIP_COST_REQUIREMENT, requirementsGameObject);
        descriptionTextPool = GuiUtils.CreateUIGameObjectResourcePool(AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOOLTIP_DESCRIPTION_TEXT, descriptionsGameObject);
        descriptionYieldPool = GuiUtils.CreateUIGameObjectResourcePool(AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOOLTIP_COST_DESCRIPTION_YIELDS, descriptionsGameObject);
    }

    public override void setData(TooltipDataBase baseData)
    {
        // Expects a TooltipCostData; TooltipControl routes only that exact type here.
        TooltipCostData data = baseData as TooltipCostData;
        bool hasTitle = !string.IsNullOrEmpty(data.title);
        bool hasHotkey = !string.IsNullOrEmpty(data.hotkey);
        bool hasDescriptions = data.descriptions.Count > 0;
        bool hasTotalCostTitle = !string.IsNullOrEmpty(data.totalCostTitle);
        bool hasTotalCostValue = !string.IsNullOrEmpty(data.totalCostValue);
        bool hasBlockingText = !string.IsNullOrEmpty(data.GetBlockingText());
        bool flag = data.requirements.Count > 0;
        title.gameObject.SetActive(hasTitle);
        title.text = data.title;
        hotkey.gameObject.SetActive(hasHotkey);
        hotkey.text = data.hotkey;
        totalCostTitle.gameObject.SetActive(hasTotalCostTitle);
        totalCostTitle.text = data.totalCostTitle;
        totalCostValue.gameObject.SetActive(hasTotalCostValue);
        totalCostValue.text = data.totalCostValue;
        // An unaffordable total is drawn in the negative color.
        totalCostValue.ixretecFontColor = data.totalCostCanAfford ? IxretecText.FontColor.NORMAL : IxretecText.FontColor.NEGATIVE;
        blockingText.gameObject.SetActive(hasBlockingText);
        blockingText.text = data.GetBlockingText();
        descriptionsGameObject.SetActive(hasDescriptions);
        // Each pool is reset before its items are acquired and post-reset afterwards, the same
        // bracket used by every pool in these views.
        descriptionTextPool.Reset();
        descriptionYieldPool.Reset();
        // The loop index goes on to SetSiblingIndex so the items keep the list order.
        for (int index = 0; index < data.descriptions.Count; ++index)
            processDescriptionData( data.descriptions[index], index );
        descriptionTextPool.PostReset();
        descriptionYieldPool.PostReset();
        requirementsGameObject.SetActive(flag);
        requirementHeader.gameObject.SetActive(flag);
        requirementsPool.Reset();
        foreach ( var requirement in data.requirements )
            requirementsPool.Acquire().GetComponent<TooltipCostRequirement>().setData( requirement );
        requirementsPool.PostReset();
    }

    /// <summary>
    /// Entries of any other data type are skipped without output.
    /// </summary>
    private void processDescriptionData(TooltipDataBase data, int index) {
        if (data.GetDataType() == TooltipDataBase.DataType.DESC_TEXT)
            createDescriptionText((data as TooltipDescTextData), index);
        else if (data.GetDataType() == TooltipDataBase.DataType.COST_YIELDS)
            createDescriptionYield((data as TooltipCostDescYieldData), index);
    }

    private void createDescriptionText(TooltipDescTextData data, int index)
    {
        TooltipDescriptionText component = descriptionTextPool.Acquire().GetComponent<TooltipDescriptionText>();
        component.setData(data);
        // Text and yield items come from separate pools but share a parent, so the sibling index
        // restores list order. Example: descriptions [text, yields, text] put the text items at
        // positions 0 and 2 and the yield block at 1.
        component.gameObject.transform.SetSiblingIndex(index);
    }

    private void createDescriptionYield(TooltipCostDescYieldData data, int index)
    {
        TooltipCostDescriptionYields component = descriptionYieldPool.Acquire().GetComponent<TooltipCostDescriptionYields>();
        component.setData(data);
        component.gameObject.transform.SetSiblingIndex(index);
    }
}
