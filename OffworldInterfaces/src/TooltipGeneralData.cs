/// <summary>
/// Data for a general tooltip: an optional header plus description lines inherited from
/// TooltipMainDataBase.
/// </summary>
public class TooltipGeneralData : TooltipMainDataBase
{
    public string header;

    public TooltipGeneralData()
    {
    }

    /// <summary>
    /// Adds the description as a single pooled text line.
    /// </summary>
    public TooltipGeneralData(string header, string description)
    {
        this.header = header;
        this.AddDescriptionLine(description);
    }

    public override DataType GetDataType()
    {
        return DataType.GENERAL;
    }

    public override void Clear()
    {
        base.Clear();
        header = string.Empty;
    }
}
