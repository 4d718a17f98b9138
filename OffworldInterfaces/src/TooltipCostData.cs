/*
 * Holds the content of a cost tooltip. Descriptions come from TooltipMainDataBase, and the
 * blocking message can only be set while it is empty.
 */
using System.Collections.Generic;

public class TooltipCostData : TooltipMainDataBase
{
    public bool totalCostCanAfford;
    public string title;
    public string hotkey;
    public string totalCostTitle;
    public string totalCostValue;
    public List<TooltipCostRequirementData> requirements;
    private string blockingText;

    public TooltipCostData()
    {
        // A freshly built cost counts as affordable.
        totalCostCanAfford = true;
        requirements = new List<TooltipCostRequirementData>();
    }

    /// <summary>
    /// The lists are stored by reference and replace the descriptions list created by the base
    /// constructor.
    /// </summary>
    public TooltipCostData(bool totalCostCanAfford, string title, string hotkey, string description, string totalCostTitle, string totalCostValue, string blockingText, List<TooltipDataBase> descriptions, List<TooltipCostRequirementData> requirements)
    {
        this.totalCostCanAfford = totalCostCanAfford;
        this.title = title;
        this.hotkey = hotkey;
        this.totalCostTitle = totalCostTitle;
        this.totalCostValue = totalCostValue;
        this.blockingText = blockingText;
        this.descriptions = descriptions;
        this.requirements = requirements;
    }

    /// <summary>
    /// The first non-empty value wins. Later calls are ignored until Clear resets the message to
    /// empty.
    /// </summary>
    public void SetBlockingText(string newBlockingText)
    {
        if (!string.IsNullOrEmpty(blockingText))
        {
            return;
        }
        blockingText = newBlockingText;
    }

    public string GetBlockingText()
    {
        return blockingText;
    }

    public override void Clear()
    {
        base.Clear();
        // After Clear the total counts as unaffordable, unlike a newly constructed instance.
        totalCostCanAfford = false;
        title = string.Empty;
        hotkey = string.Empty;
        totalCostTitle = string.Empty;
        totalCostValue = string.Empty;
        blockingText = string.Empty;
        requirements.Clear();
    }

    public override DataType GetDataType()
    {
        return DataType.COST;
    }
}
