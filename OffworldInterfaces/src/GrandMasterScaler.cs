/*
 * Scales Unity UI components in proportion to screen height against a 1080-pixel reference.
 * Callers register components through AddScalableUI or AddPanel. Each component's original sizes
 * are captured once into a per-type dictionary and immediately re-applied at the current factor.
 * Update polls the screen size every frame; when the size changes, destroyed entries are purged,
 * the factor is recomputed and every stored default is re-applied. Sizes are therefore always
 * derived from the captured originals and never compound across resizes. The single shared
 * instance lives on a GameObject that is created on first access.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class GrandMasterScaler : MonoBehaviour
{
    static GrandMasterScaler _instance;

    public static GrandMasterScaler instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so a new
            // GameObject and component are created once the old one has been destroyed.
            if(_instance == null)
                _instance = new GameObject("GrandMasterUIScaler").AddComponent<GrandMasterScaler>();

            return _instance;
        }
    }



    /// <summary>
    /// This is 1 until the first resize check runs, and Screen.height / 1080 after that.
    /// </summary>
    public float scaleFactor { get { return currentScaleFactor; } } 


    /// <summary>
    /// Starts at 1, so components registered before the first Update are applied unscaled and then
    /// rescaled when that Update detects the size change.
    /// </summary>
    float currentScaleFactor = 1;
    /// <summary>
    /// Only the y component is used, because the factor depends on height alone: a 2560 x 1440
    /// screen gives 1440 / 1080 ≈ 1.333 whatever its width.
    /// </summary>
    Vector2 defaultScreenSize = new Vector2(1920, 1080);
    /// <summary>
    /// Starts as (0, 0), which differs from any nonzero screen size, so the first Update runs
    /// OnScreenSizeChanged.
    /// </summary>
    Vector2 screenSize;

    /// <summary>
    /// Each dictionary maps a registered component to the unscaled values captured when it was
    /// first added; scaling always reads from these and never from the component's current values.
    /// </summary>
    Dictionary<Text, UITextDefaults> uiTextFields = new Dictionary<Text, UITextDefaults>();
    Dictionary<LayoutElement, LayoutElementDefaults> uiLayoutElements = new Dictionary<LayoutElement, LayoutElementDefaults>();
    Dictionary<LayoutGroup, LayoutGroupDefaults> uiLayoutGroups = new Dictionary<LayoutGroup, LayoutGroupDefaults>();
    Dictionary<GridLayoutGroup, GridDefaults> uiGridLayoutGroups = new Dictionary<GridLayoutGroup, GridDefaults>();
    Dictionary<PanelControl, PanelDefaults> uiPanels = new Dictionary<PanelControl, PanelDefaults>();

    /// <summary>
    /// Any change in width or height triggers a full rescale, even though only height affects the
    /// factor.
    /// </summary>
    void Update()
    {
        if(screenSize.x != Screen.width || screenSize.y != Screen.height)
        {
            OnScreenSizeChanged();
        }
    }

    /// <summary>
    /// Multiplies without rounding, unlike the component scalers: 10 at factor 1.5 gives 15.0 and 7
    /// gives 10.5.
    /// </summary>
    public float GetScaledValue(float unscaledSize)
    {
        return unscaledSize * currentScaleFactor;
    }

    /// <summary>
    /// Registers each array in turn. The Add methods skip components that are already registered,
    /// so overlapping calls do not re-capture defaults. A null array throws when enumerated.
    /// </summary>
    public void AddScalableUI(Text[] textFields, LayoutElement[] layoutElements, LayoutGroup[] layoutGroups, GridLayoutGroup[] gridLayoutGroups, Image[] images, PanelControl[] panels)
    {
        foreach(Text uiText in textFields)
        {
            AddScaleText(uiText);
        }

        foreach(LayoutElement layoutElemnt in layoutElements)
        {
            AddLayoutElement(layoutElemnt);
        }

        foreach(LayoutGroup layoutGroup in layoutGroups)
        {
            AddLayoutGroup(layoutGroup);
        }

        foreach(GridLayoutGroup gridLayoutGroup in gridLayoutGroups)
        {
            AddGrid(gridLayoutGroup);
        }

        foreach(PanelControl panel in panels) {
            AddPanel(panel);
        }

    }
#region Scale Text

    void AddScaleText(Text uiText)
    {
        // The first registration wins, so a repeat call keeps the originally captured defaults
        // instead of recording already-scaled values as new ones.
        if(uiTextFields.ContainsKey(uiText))
            return;

        UITextDefaults defaults = new UITextDefaults();
        defaults.fontSize = uiText.fontSize;
        defaults.bestFit = uiText.resizeTextForBestFit;

        // Min and max are captured only for best-fit text; fontSize is captured either way but is
        // applied only when best fit is off.
        if(uiText.resizeTextForBestFit)
        {
            defaults.minSize = uiText.resizeTextMinSize;
            defaults.maxSize = uiText.resizeTextMaxSize;
        }

        uiTextFields.Add(uiText, defaults);
        ScaleText(uiText, defaults);
    }

    void ScaleText(Text uiText, UITextDefaults defaultTextSettings)
    {

        // The casts truncate toward zero: a 14-point size at factor 1.333 gives 18.66, which is
        // stored as 18.
        if(defaultTextSettings.bestFit)
        {
            uiText.resizeTextMinSize = (int) (defaultTextSettings.minSize * currentScaleFactor);
            uiText.resizeTextMaxSize = (int) (defaultTextSettings.maxSize * currentScaleFactor);
        }
        else
        {
            uiText.fontSize = (int) (defaultTextSettings.fontSize * currentScaleFactor);
        }
    }

#endregion
#region Layout Elements

    void AddLayoutElement(LayoutElement layoutElement)
    {
        if(uiLayoutElements.ContainsKey(layoutElement))
            return;

        LayoutElementDefaults defaults = new LayoutElementDefaults();
        // Sizes are truncated to int on capture, so a preferred width of 150.7 is stored as 150
        // before any scaling.
        defaults.preferredWidth = (int)layoutElement.preferredWidth;
        defaults.preferredHeight = (int)layoutElement.preferredHeight;
        defaults.minWidth = (int)layoutElement.minWidth;
        defaults.minHeight = (int)layoutElement.minHeight;


        uiLayoutElements.Add(layoutElement, defaults);
        ScaleLayoutElement(layoutElement, defaults);
    }
    void ScaleLayoutElement(LayoutElement uiLayoutElement, LayoutElementDefaults defaultSettings)
    {

        // LayoutElement uses -1 to mark a dimension as unused, so that value is left alone;
        // scaling it would turn it into -2 at factor 2.
        if(defaultSettings.preferredWidth != -1)
        {
            uiLayoutElement.preferredWidth = (int) (defaultSettings.preferredWidth * currentScaleFactor);
        }

        if(defaultSettings.preferredHeight != -1)
        {
            uiLayoutElement.preferredHeight = (int) (defaultSettings.preferredHeight * currentScaleFactor);
        }

        if(defaultSettings.minWidth != -1)
        {
            uiLayoutElement.minWidth = (int) (defaultSettings.minWidth * currentScaleFactor);
        }

        if(defaultSettings.minHeight != -1)
        {
            uiLayoutElement.minHeight = (int) (defaultSettings.minHeight * currentScaleFactor);
        }

    }

#endregion
#region Layout Group

    void AddLayoutGroup(LayoutGroup layoutGroup)
    {
        if(uiLayoutGroups.ContainsKey(layoutGroup))
            return;

        // The padding object starts at -1 on every side but is overwritten below, so a side is
        // skipped later only if its real padding is -1.
        LayoutGroupDefaults defaults = new LayoutGroupDefaults();



        defaults.padding.paddingLeft = layoutGroup.padding.left;
        defaults.padding.paddingRight = layoutGroup.padding.right;
        defaults.padding.paddingTop = layoutGroup.padding.top;
        defaults.padding.paddingBottom = layoutGroup.padding.bottom;

        // The exact-type test matches only Horizontal and Vertical groups themselves, not
        // subclasses. Any other group keeps a spacing of 0, which is never applied because the
        // same test guards the scaling.
        if(layoutGroup.GetType() == typeof(HorizontalLayoutGroup))
        {
            HorizontalLayoutGroup horizontalLayoutGroup = (HorizontalLayoutGroup) layoutGroup;
            defaults.spacing = (int)horizontalLayoutGroup.spacing;
        }
        else if(layoutGroup.GetType() == typeof(VerticalLayoutGroup))
        {
            VerticalLayoutGroup verticalLayoutGroup = (VerticalLayoutGroup) layoutGroup;
            defaults.spacing = (int)verticalLayoutGroup.spacing;
        }

        uiLayoutGroups.Add(layoutGroup, defaults);
        ScaleLayoutGroup(layoutGroup, defaults);
    }
    /// <summary>
    /// OnScreenSizeChanged passes a LayoutGroup-typed key, so this overload is the one chosen for
    /// every registered group.
    /// </summary>
    void ScaleLayoutGroup(LayoutGroup uiLayoutGroup, LayoutGroupDefaults defaultSettings)
    {

        if(defaultSettings.padding.paddingLeft != -1)
        {
            uiLayoutGroup.padding.left = (int)(defaultSettings.padding.paddingLeft * currentScaleFactor);
        }

        if(defaultSettings.padding.paddingRight != -1)
        {
            uiLayoutGroup.padding.right = (int)(defaultSettings.padding.paddingRight * currentScaleFactor);
        }

        if(defaultSettings.padding.paddingTop != -1)
        {
            uiLayoutGroup.padding.top = (int)(defaultSettings.padding.paddingTop * currentScaleFactor);
        }

        if(defaultSettings.padding.paddingBottom != -1)
        {
            uiLayoutGroup.padding.bottom = (int)(defaultSettings.padding.paddingBottom * currentScaleFactor);
        }

        // Spacing is written only for the two exact types whose spacing was captured, matching the
        // test in AddLayoutGroup.
        if(uiLayoutGroup.GetType() == typeof(HorizontalLayoutGroup))
        {
            HorizontalLayoutGroup horizontalLayoutGroup = (HorizontalLayoutGroup) uiLayoutGroup;
            horizontalLayoutGroup.spacing = (int) (defaultSettings.spacing * currentScaleFactor);
        }

        if(uiLayoutGroup.GetType() == typeof(VerticalLayoutGroup))
        {
            VerticalLayoutGroup verticalLayoutGroup = (VerticalLayoutGroup) uiLayoutGroup;
            verticalLayoutGroup.spacing = (int) (defaultSettings.spacing * currentScaleFactor);
        }
    }

    /// <summary>
    /// This overload is picked only when the argument's compile-time type is HorizontalLayoutGroup.
    /// It applies the same padding rules and writes spacing without a type test.
    /// </summary>
    void ScaleLayoutGroup(HorizontalLayoutGroup uiHorizontalLayoutGroup, LayoutGroupDefaults defaultSettings)
    {

        if(defaultSettings.padding.paddingLeft != -1)
        {
            uiHorizontalLayoutGroup.padding.left = (int)(defaultSettings.padding.paddingLeft * currentScaleFactor);
        }

        if(defaultSettings.padding.paddingRight != -1)
        {
            uiHorizontalLayoutGroup.padding.right = (int)(defaultSettings.padding.paddingRight * currentScaleFactor);
        }

        if(defaultSettings.padding.paddingTop != -1)
        {
            uiHorizontalLayoutGroup.padding.top = (int)(defaultSettings.padding.paddingTop * currentScaleFactor);
        }

        if(defaultSettings.padding.paddingBottom != -1)
        {
            uiHorizontalLayoutGroup.padding.bottom = (int)(defaultSettings.padding.paddingBottom * currentScaleFactor);
        }

        uiHorizontalLayoutGroup.spacing = (int) (defaultSettings.spacing * currentScaleFactor);

    }

#endregion
#region Grid

    void AddGrid(GridLayoutGroup uiGrid)
    {
        if(uiGridLayoutGroups.ContainsKey(uiGrid))
            return;

        UIPadding padding = new UIPadding(uiGrid.padding.left, uiGrid.padding.right, uiGrid.padding.top, uiGrid.padding.bottom);
        GridDefaults defaults = new GridDefaults(padding, uiGrid.cellSize, uiGrid.spacing);

        uiGridLayoutGroups.Add(uiGrid, defaults);
        ScaleGrid(uiGrid, defaults);
    }
    void ScaleGrid(GridLayoutGroup uiGrid, GridDefaults defaultSettings)
    {

        // Unlike layout groups, grid padding is scaled with no -1 check. Cell size and spacing
        // below stay floats, so a 100 x 50 cell at factor 0.5 becomes exactly 50 x 25.
        uiGrid.padding.left = (int)(defaultSettings.padding.paddingLeft * currentScaleFactor);
        uiGrid.padding.right = (int)(defaultSettings.padding.paddingRight * currentScaleFactor);
        uiGrid.padding.top = (int)(defaultSettings.padding.paddingTop * currentScaleFactor);
        uiGrid.padding.bottom = (int)(defaultSettings.padding.paddingBottom * currentScaleFactor);

        uiGrid.cellSize = new Vector2(defaultSettings.cellSize.x * currentScaleFactor, defaultSettings.cellSize.y * currentScaleFactor);
        uiGrid.spacing = new Vector2(defaultSettings.spacing.x * currentScaleFactor, defaultSettings.spacing.y * currentScaleFactor);
        
    }

#endregion
#region Panel

    public void AddPanel(PanelControl uiPanel)
    {
        if(uiPanels.ContainsKey(uiPanel))
            return;

        // Captures the panel's size and offset as they are at registration.
        PanelDefaults defaults = new PanelDefaults(uiPanel.size, uiPanel.offset);

        uiPanels.Add(uiPanel, defaults);
        ScalePanel(uiPanel, defaults);

    }

    void ScalePanel(PanelControl uiPanel, PanelDefaults defaultSettings) {

        // A size component of -1 passes through unchanged. Any other value is scaled, made
        // non-negative and truncated, so -200 at factor 1.5 becomes 300.
        int width = defaultSettings.size.x == -1 ? (int) defaultSettings.size.x : (int) Mathf.Abs(defaultSettings.size.x * currentScaleFactor);
        int height = defaultSettings.size.y == -1 ? (int) defaultSettings.size.y : (int) Mathf.Abs(defaultSettings.size.y * currentScaleFactor);

        
        Vector2 size = new Vector2(width, height);
        // Offsets keep their sign and are truncated toward zero: -15 at 1.5 gives -22.5, which is
        // stored as -22.
        Vector2 offset = new Vector2((int) (defaultSettings.offset.x * currentScaleFactor), (int) (defaultSettings.offset.y * currentScaleFactor));

        uiPanel.size = size;
        uiPanel.offset = offset;
    }

#endregion

    /// <summary>
    /// Rebuilds each dictionary without the entries whose component Unity's == reports as null.
    /// This is how a destroyed component appears while the dictionary still holds it.
    /// </summary>
    void RemoveNullReferences()
    {
        uiTextFields = uiTextFields.Where(kv => kv.Key != null).ToDictionary(kv => kv.Key, kv => kv.Value);
        uiLayoutElements = uiLayoutElements.Where(kv => kv.Key != null).ToDictionary(kv => kv.Key, kv => kv.Value);
        uiLayoutGroups = uiLayoutGroups.Where(kv => kv.Key != null).ToDictionary(kv => kv.Key, kv => kv.Value);
        uiGridLayoutGroups = uiGridLayoutGroups.Where(kv => kv.Key != null).ToDictionary(kv => kv.Key, kv => kv.Value);
        
    }

    /// <summary>
    /// Order matters here. Stale entries are dropped before iterating, and screenSize is updated
    /// before the factor is computed from it, so the next Update sees no change.
    /// </summary>
    void OnScreenSizeChanged()
    {
        // We're going to clean up our references first.
        RemoveNullReferences();

        // We update our saved values for the screensize
        screenSize.Set(Screen.width, Screen.height);
        // and our scale factor.
        currentScaleFactor = (screenSize.y / defaultScreenSize.y);


        // here we want to use these to scale all the ui images and stuff :D
        foreach(var kvp in uiTextFields)
        {
            ScaleText(kvp.Key, kvp.Value);
        }

        foreach(var kvp in uiLayoutElements)
        {
            ScaleLayoutElement(kvp.Key, kvp.Value);
        }

        foreach(KeyValuePair<LayoutGroup, LayoutGroupDefaults> kvp in uiLayoutGroups)
        {
            ScaleLayoutGroup(kvp.Key, kvp.Value);
        }

        foreach(KeyValuePair<GridLayoutGroup, GridDefaults> kvp in uiGridLayoutGroups)
        {
            ScaleGrid(kvp.Key, kvp.Value);
        }

        foreach(KeyValuePair<PanelControl, PanelDefaults> kvp in uiPanels) {
            ScalePanel(kvp.Key, kvp.Value);
        }

        //The dropdown gets mad that its safearea changes, so lets just close it
        DropdownList.getDropdownList().setActive( false, false );
    }
}
