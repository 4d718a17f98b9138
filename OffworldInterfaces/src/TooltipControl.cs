/*
 * Shows one hover tooltip at a time and keeps it next to the hovered UI element. BuildTooltip
 * picks the general or cost view by the data's runtime type, fills it and records the hovered
 * RectTransform. Each frame, Update re-measures the active view and calls PositionTooltip, and it
 * hides the tooltip once the hovered element is gone or inactive. Positioning tries eight
 * candidate top-left points around the element in index order and takes the first whose four
 * corners lie inside the canvas. If none fits, DetermineBestPosition picks the side with more
 * room, pulls the box back inside and clamps it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipControl : MonoBehaviour
{
    /// <summary>
    /// Values match the slots of preferredPositions, which is also the order PositionTooltip tries
    /// them in. Each slot holds the tooltip's top-left corner.
    /// </summary>
    private enum PreferredPositions
    {
        RIGHT_UPPER = 0,
        RIGHT_LOWER = 1,
        LEFT_UPPER = 2,
        LEFT_LOWER = 3,
        TOP_LEFT = 4,
        TOP_RIGHT = 5,
        BOTTOM_LEFT = 6,
        BOTTOM_RIGHT = 7,
        NUM_POSITIONS = 8
    }

    /// <summary>
    /// Values double as indices into tooltipTypes. NUM_TOOLTIP_TYPES means no view has been chosen
    /// yet.
    /// </summary>
    private enum TooltipTypes
    {
        GENERAL,
        COST,
        NUM_TOOLTIP_TYPES
    }

    private static TooltipControl _instance;
    public RectTransform tooltipParent;
    private Canvas canvas;
    private RectTransform canvasRectTransform;
    private RectTransform hoveredRectTransform;
    private Vector3[] hoveredWorldCorners = new Vector3[4];
    /// <summary>
    /// Top-left world positions of the tooltip for each PreferredPositions slot, rebuilt on every
    /// positioning pass.
    /// </summary>
    private Vector3[] preferredPositions = new Vector3[8];
    /// <summary>
    /// Four corners for each slot of preferredPositions, filled by the same call. PositionTooltip
    /// reads them by matching index.
    /// </summary>
    private Vector3[][] preferredPositionCorners = new Vector3[8][];
    /// <summary>
    /// World-space size of the active view, refreshed in Update before each pass, because every
    /// candidate offset uses it.
    /// </summary>
    private float ttipWidth;
    private float ttipHeight;
    private TooltipControlBase[] tooltipTypes = new TooltipControlBase[2];
    private TooltipTypes activeTooltipType = TooltipTypes.NUM_TOOLTIP_TYPES;
    /// <summary>
    /// A gap in screen pixels. GetTooltipSpacing turns it into a world distance.
    /// </summary>
    private float tooltipPixelSpacing = 14f;

    public static TooltipControl instance
    {
        get
        {
            // Created on first access by spawning the tooltip base asset, then cached. Sorting
            // order 3000 draws it above canvases with a lower order.
            if ((Object)TooltipControl._instance == (Object)null)
            {
                TooltipControl._instance = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOOLTIP_BASE).GetComponent<TooltipControl>();
                TooltipControl._instance.GetComponent<Canvas>().sortingOrder = 3000;
            }
            return TooltipControl._instance;
        }
    }

    private void Awake()
    {
        // canvas has to be assigned before SetTooltipCamera writes its worldCamera.
        canvas = this.GetComponent<Canvas>();
        SetTooltipCamera( Camera.main );
        // Stays hidden until BuildTooltip is called.
        ToggleTooltip(false);
        canvasRectTransform = this.transform as RectTransform;
        initTooltips();
    }

    private void Update()
    {
        // The tooltip follows the hovered element every frame, so a target that moves or resizes
        // stays covered. When the target is destroyed or deactivated, the tooltip is hidden
        // instead.
        if ((Object)hoveredRectTransform != (Object)null && hoveredRectTransform.gameObject.activeInHierarchy)
        {
            // Nothing is positioned until BuildTooltip has chosen a view.
            if (activeTooltipType != TooltipTypes.NUM_TOOLTIP_TYPES)
            {
                ttipWidth = tooltipTypes[(int)activeTooltipType].rectTransform.getWorldWidth();
                ttipHeight = tooltipTypes[(int)activeTooltipType].rectTransform.getWorldHeight();
                PositionTooltip();
            }
        }
        else if (tooltipParent.gameObject.activeSelf)
            ToggleTooltip(false);
    }

    public void ToggleTooltip(bool val)
    {
        tooltipParent.gameObject.SetActive(val);
    }

    public void SetTooltipCamera(Camera camera)
    {
        canvas.worldCamera = camera;
    }

    public void BuildTooltip(RectTransform hovered, TooltipDataBase data)
    {
        // A null hovered element returns early and leaves the current tooltip untouched.
        if ((Object)hovered == (Object)null)
            return;
        System.Type type = data.GetType();
        TooltipTypes tooltipTypes = TooltipTypes.NUM_TOOLTIP_TYPES;
        // Matching uses the exact runtime type, so a subclass of TooltipGeneralData or
        // TooltipCostData selects no view.
        if (type == typeof(TooltipGeneralData))
            tooltipTypes = TooltipTypes.GENERAL;
        else if (type == typeof(TooltipCostData))
            tooltipTypes = TooltipTypes.COST;
        activeTooltipType = tooltipTypes;
        // Only the chosen view stays active, so the other one doesn't show inside tooltipParent.
        for (TooltipTypes index = TooltipTypes.GENERAL; index < TooltipTypes.NUM_TOOLTIP_TYPES; ++index)
            this.tooltipTypes[(int)index].gameObject.SetActive(index == activeTooltipType);
        this.tooltipTypes[(int)activeTooltipType].setData(data);
        ToggleTooltip(true);
        // Set after the view is filled, so the next Update measures the new content before
        // positioning it.
        hoveredRectTransform = hovered;
    }

    private void initTooltips()
    {
        AppMain appMain = AppMain.gApp;
        // Slot order must match TooltipTypes: index 0 is GENERAL and index 1 is COST. Both views
        // start inactive.
        tooltipTypes[0] = appMain.RenderManager.SpawnUIAsset(appMain.infos().Globals.ASSET_PATH_UI_TOOLTIP_GENERAL, tooltipParent.gameObject).GetComponent<TooltipControlBase>();
        tooltipTypes[1] = appMain.RenderManager.SpawnUIAsset(appMain.infos().Globals.ASSET_PATH_UI_TOOLTIP_COST, tooltipParent.gameObject).GetComponent<TooltipControlBase>();
        EnumerableUtilities.ForEach((IEnumerable<TooltipControlBase>)tooltipTypes, (System.Action<TooltipControlBase>) (tooltip => tooltip.gameObject.SetActive(false)));
    }

    private void PositionTooltip()
    {
        int index = 0;
        // GetPreferredPositions runs once before the loop and also fills preferredPositionCorners,
        // so index walks both arrays together. The first fit wins: right side, then left, then
        // above, then below.
        foreach (Vector3 positionCorner in GetPreferredPositions())
        {
            if (canvas.isWithinCanvas(preferredPositionCorners[index]))
            {
                tooltipParent.setPixelPosition(positionCorner);
                return;
            }
            ++index;
        }
        // Reached only when none of the eight candidates fits inside the canvas.
        DetermineBestPosition();
    }

    private Vector3[] GetPreferredPositions()
    {
        hoveredRectTransform.GetWorldCorners(hoveredWorldCorners);
        // Example with spacing s and a tooltip w by h: slot 4 raises the top-left by h + s above
        // the hovered top-left, so the box's bottom edge sits s above the element. Slot 5 also
        // shifts left by w, which right-aligns the box with the element.
        preferredPositions[4] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.TOP_LEFT) + new Vector3(0.0f, ttipHeight + GetTooltipSpacing(), 0.0f);
        preferredPositions[5] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.TOP_RIGHT) + new Vector3(-ttipWidth, ttipHeight + GetTooltipSpacing(), 0.0f);
        preferredPositions[6] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.BOTTOM_LEFT) + new Vector3(-GetTooltipSpacing(), 0.0f, 0.0f);
        preferredPositions[7] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.BOTTOM_RIGHT) + new Vector3(-ttipWidth - GetTooltipSpacing(), 0.0f, 0.0f);
        // Slot 0 starts s to the right of the hovered top-right, aligned with the element's top.
        preferredPositions[0] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.TOP_RIGHT) + new Vector3(GetTooltipSpacing(), 0.0f, 0.0f);
        // Raising by h lines the box's bottom edge up with the hovered element's bottom edge.
        preferredPositions[1] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.BOTTOM_RIGHT) + new Vector3(GetTooltipSpacing(), ttipHeight, 0.0f);
        preferredPositions[2] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.TOP_LEFT) + new Vector3(-ttipWidth - GetTooltipSpacing(), 0.0f, 0.0f);
        preferredPositions[3] = GetWorldCorner(hoveredRectTransform, GuiUtils.RectTransformCorners.BOTTOM_LEFT) + new Vector3(-ttipWidth - GetTooltipSpacing(), ttipHeight, 0.0f);
        int index = 0;
        foreach (Vector3 preferredPosition in preferredPositions)
        {
            preferredPositionCorners[index] = GetPossibleCorners(preferredPosition);
            ++index;
        }
        return preferredPositions;
    }

    private void DetermineBestPosition()
    {
        // Each distance runs from the hovered element's pivot to a canvas edge.
        float distanceToLeft = Mathf.Abs(hoveredRectTransform.position.x - GetLeftEdge());
        float distanceToRight = Mathf.Abs(hoveredRectTransform.position.x - GetRightEdge());
        float distanceToTop = Mathf.Abs(hoveredRectTransform.position.y - GetTopEdge());
        float distanceToBottom = Mathf.Abs(hoveredRectTransform.position.y - GetBottomEdge());
        // Near the left edge the box goes to the right side (slot 0), otherwise to the left (slot
        // 2). Near the top it takes slot 6's y (below), otherwise slot 4's (above). These values
        // come from the PositionTooltip pass that just failed.
        float x = (double)distanceToLeft < (double)distanceToRight ? preferredPositions[0].x : preferredPositions[2].x;
        float y = (double)distanceToTop < (double)distanceToBottom ? preferredPositions[6].y : preferredPositions[4].y;
        float z = canvasRectTransform.position.z;
        Vector3[] corners = GetPossibleCorners(new Vector3(x, y, z));
        // Corner overlaps are pulled back first. The clamp then keeps the top-left corner inside
        // the canvas even when the box is larger than the canvas.
        Vector3 adjustedPosition = AdjustForOverdraw(corners);
        tooltipParent.setPixelPosition(new Vector3()
        {
            x = Mathf.Clamp(adjustedPosition.x, GetLeftEdge(), GetRightEdge()),
            y = Mathf.Clamp(adjustedPosition.y, GetBottomEdge(), GetTopEdge()),
            z = z
        });
    }

    private Vector3 GetWorldCorner(RectTransform rect, GuiUtils.RectTransformCorners whichCorner)
    {
        // Allocates a fresh array on each call. The index follows Unity's corner order:
        // bottom-left, top-left, top-right, bottom-right.
        Vector3[] worldCorners = new Vector3[4];
        rect.GetWorldCorners(worldCorners);
        return worldCorners[(int)whichCorner];
    }

    /// <summary>
    /// Returns corners in the same order as GetWorldCorners, so index 1 is the given top-left.
    /// Example: top-left (10, 50), w 30, h 20 gives (10, 30), (10, 50), (40, 50), (40, 30).
    /// </summary>
    private Vector3[] GetPossibleCorners(Vector3 topLeftCorner)
    {
        return new Vector3[4]
    {
      topLeftCorner + new Vector3(0.0f, -ttipHeight, 0.0f),
      topLeftCorner,
      topLeftCorner + new Vector3(ttipWidth, 0.0f, 0.0f),
      topLeftCorner + new Vector3(ttipWidth, -ttipHeight, 0.0f)
    };
    }

    /// <summary>
    /// Each corner outside the canvas adds half of its distance back inside. Example: a box 10
    /// units past the right edge gives -10 for both right-hand corners, which halve and sum to -10
    /// and move the top-left 10 units left.
    /// </summary>
    private Vector3 AdjustForOverdraw(Vector3[] fourCorners)
    {
        Vector3 correction = Vector3.zero;
        foreach (Vector3 corner in fourCorners)
        {
            float xOffset = GetXOffset(corner.x);
            float yOffset = GetYOffset(corner.y);
            correction += new Vector3(xOffset / 2f, yOffset / 2f, 0.0f);
        }
        return fourCorners[1] + correction;
    }

    /// <summary>
    /// Positive when the point is left of the canvas, negative when it is right of it, and zero
    /// inside. GetYOffset does the same vertically.
    /// </summary>
    private float GetXOffset(float xPosition)
    {
        if ((double)xPosition < (double)GetLeftEdge())
            return GetLeftEdge() - xPosition;
        return (double)xPosition > (double)GetRightEdge() ? GetRightEdge() - xPosition : 0.0f;
    }

    private float GetYOffset(float yPosition)
    {
        if ((double)yPosition < (double)GetBottomEdge())
            return GetBottomEdge() - yPosition;
        return (double)yPosition > (double)GetTopEdge() ? GetTopEdge() - yPosition : 0.0f;
    }

    private float GetTooltipSpacing()
    {
        // Maps two screen points tooltipPixelSpacing apart into world space, using the hovered
        // element's z as depth, and returns their distance. This keeps the gap in the same units
        // as the corner positions.
        Vector3 vector3_1 = canvas.worldCamera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, hoveredRectTransform.transform.position.z));
        Vector3 vector3_2 = canvas.worldCamera.ScreenToWorldPoint(new Vector3(tooltipPixelSpacing, 0.0f, hoveredRectTransform.transform.position.z));
        return Vector3.Distance(vector3_1, vector3_2);
    }

    private float GetTopEdge()
    {
        // Each edge getter reads the canvas corners fresh on every call, so the edges follow
        // canvas resizes.
        return GetWorldCorner(canvasRectTransform, GuiUtils.RectTransformCorners.TOP_RIGHT).y;
    }

    private float GetLeftEdge()
    {
        return GetWorldCorner(canvasRectTransform, GuiUtils.RectTransformCorners.TOP_LEFT).x;
    }

    private float GetRightEdge()
    {
        return GetWorldCorner(canvasRectTransform, GuiUtils.RectTransformCorners.TOP_RIGHT).x;
    }

    private float GetBottomEdge()
    {
        return GetWorldCorner(canvasRectTransform, GuiUtils.RectTransformCorners.BOTTOM_LEFT).y;
    }
}
