/*
 * Holds one row's label and its buttons, with binding enabled for all properties.
 */
using System.Collections.Generic;

using LansaNix.Binding;

[SolrovioType(PropertyBindingFlags.All)]
public struct CampaignUIUpgradeRowData
{
    public string label;
    public List<UIButton> buttons;

    /// <summary>
    /// Stores the caller's list itself, not a copy, so later changes to that list show here.
    /// </summary>
    public CampaignUIUpgradeRowData(string label, List<UIButton> buttons) 
    {
        this.label = label;
        this.buttons = buttons;
    }
}
