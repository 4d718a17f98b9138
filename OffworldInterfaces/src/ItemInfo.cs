
/// <summary>
/// A HUD item (its ItemType and two data values), e.g. what is highlighted or selected.
/// </summary>
public class ItemInfo
{
    public ItemType meType = ItemType.NONE;
    public int miData1;
    public int miData2;
}
