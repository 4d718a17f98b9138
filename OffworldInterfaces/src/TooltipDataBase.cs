/*
 * Defines the tooltip data classes: a base with Clear and a type tag, a base for main tooltips
 * that owns a description list, and the plain text description item.
 */
using System.Collections.Generic;

public abstract class TooltipDataBase
{
    /// <summary>
    /// TooltipCost dispatches description entries on this tag, while TooltipControl selects views
    /// by runtime type.
    /// </summary>
    public enum DataType
    {
        GENERAL,
        DESC_TEXT,
        COST,
        COST_YIELDS
    }

    public abstract void Clear();
    public abstract DataType GetDataType();
}

public abstract class TooltipMainDataBase : TooltipDataBase
{
    public List<TooltipDataBase> descriptions;

    public TooltipMainDataBase()
    {
        descriptions = new List<TooltipDataBase>();
    }

    public override void Clear()
    {
        descriptions.Clear();
    }

    public void AddDescriptionLine(string desc)
    {
        // The text item comes from the app's pool manager rather than being constructed here.
        descriptions.Add(AppMain.gApp.PoolManager.AcquireTooltipDescTextData(desc));
    }
}

public class TooltipDescTextData : TooltipDataBase
{
    public string text;

    public TooltipDescTextData()
    {
    }

    public override void Clear()
    {
        text = string.Empty;
    }

    public override DataType GetDataType()
    {
        return DataType.DESC_TEXT;
    }
}
