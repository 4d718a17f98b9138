/*
 * These are plain holders for the unscaled values GrandMasterScaler captures per component. They
 * store fields only, and the scaler multiplies them by its current factor on every rescale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPadding
{
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;


    /// <summary>
    /// Arguments are in left, right, top, bottom order.
    /// </summary>
    public UIPadding(int left, int right, int top, int bottom)
    {
        paddingLeft = left;
        paddingRight = right;
        paddingTop = top;
        paddingBottom = bottom;
    }
}

public class UITextDefaults
{
    public int fontSize;
    public bool bestFit;
    public int minSize;
    public int maxSize;
}

public class LayoutElementDefaults
{
    public int preferredWidth;
    public int preferredHeight;
    public int minWidth;
    public int minHeight;
}

public class LayoutGroupDefaults
{
    /// <summary>
    /// Every side starts at -1, the value the scaler treats as skip, until real padding is copied
    /// in; spacing defaults to 0.
    /// </summary>
    public UIPadding padding = new UIPadding(-1, -1, -1, -1);
    public int spacing;
}

public class GridDefaults
{
    public UIPadding padding;
    public Vector2 cellSize;
    public Vector2 spacing;

    public GridDefaults(UIPadding padding, Vector2 cellSize, Vector2 spacing)
    {
        this.padding = padding;
        this.cellSize = cellSize;
        this.spacing = spacing;
    }
}

public class PanelDefaults
{
    public Vector2 size;
    public Vector2 offset;

    public PanelDefaults(Vector2 size, Vector2 offset)
    {
        this.size = size;
        this.offset = offset;
    }
}
