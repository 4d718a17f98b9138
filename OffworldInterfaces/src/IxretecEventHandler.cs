/*
 * Routes GUI events from controls to handler objects and adds double-click detection on top of
 * single clicks. IxretecEventHandler and its MonoBehaviour twin turn each OnClick or
 * OnToggleChange into a call to the shared static CheckForDoubleClicks, which keeps the last
 * click's time and action in a per-handler IxretecEventHandlerDoubleClickData and calls back
 * OnDoubleClick when a repeat comes soon enough. The adapter has only empty callbacks, so its
 * subclasses must call CheckForDoubleClicks themselves. The remaining components register objects
 * with the UI scaler, keep a label's text in step with the game language, and give an Image its
 * own team-colored material.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using OffworldInterfaces;

/// <summary>
/// Per-handler memory for double-click detection; each handler owns one instance, so handlers never
/// see each other's clicks.
/// </summary>
public class IxretecEventHandlerDoubleClickData
{
    public float lastClickTime;
    public GuiActionInfo lastClickActionInfo;
    public float doubleClickThreshold = 0.25f;

    public IxretecEventHandlerDoubleClickData()
    {
        // Starting at -1 means the first click can never count as a repeat, because Time.time is
        // at least 0 and 0 is later than -1 + 0.25.
        lastClickTime = -1.0f;
        lastClickActionInfo = null;
    }
}

/// <summary>
/// Empty implementation of every callback, so a subclass overrides only the events it cares about.
/// OnClick here does not detect double clicks.
/// </summary>
public class IxretecEventHandlerAdapter : IIxretecEventHandler
{
    public IxretecEventHandlerAdapter() { }

    virtual public void OnHover(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnDisabledClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnRightClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnDoubleClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue) { }
    virtual public void OnSliderChange(GuiActionInfo actionInfo, RectTransform rect, float newValue) { }

    /// <summary>
    /// Fires OnDoubleClick when this call repeats the previous action within the threshold, then
    /// records this call as the new previous one. The ordinary click has already been handled by
    /// the caller, so a double click yields two OnClick calls plus one OnDoubleClick. Example:
    /// clicks on one action at 10.0 and 10.2 give 10.2 &lt;= 10.25, so it fires. Because the time
    /// is updated even after a match, a third click at 10.4 fires again.
    /// </summary>
    public static void CheckForDoubleClicks(IIxretecEventHandler eventHandler, GuiActionInfo actionInfo, RectTransform rect, IxretecEventHandlerDoubleClickData data)
    {
        float currentTime = Time.time;
        // The casts to object compare references, so two separate but equal-looking GuiActionInfo
        // instances never pair up; a control must pass the same instance on each click.
        if (currentTime <= data.lastClickTime + data.doubleClickThreshold &&
            (object)data.lastClickActionInfo == (object)actionInfo)
        {
            // Goes through the interface, so a subclass override of OnDoubleClick receives it.
            eventHandler.OnDoubleClick(actionInfo, rect);
        }
        data.lastClickTime = currentTime;
        data.lastClickActionInfo = actionInfo;
    }
}

public class IxretecEventHandler : IIxretecEventHandler
{
    /// <summary>
    /// Held per instance, so every handler tracks its own last click.
    /// </summary>
    private IxretecEventHandlerDoubleClickData doubleClickData = new IxretecEventHandlerDoubleClickData();

    public IxretecEventHandler() : base() { }

    /// <summary>
    /// These overloads only forward to AppMain.TEXT, letting subclasses look up localized text
    /// without naming AppMain.
    /// </summary>
    static public string TEXT(string key) { return AppMain.TEXT(key); }
    static public string TEXT(TextType type) { return AppMain.TEXT(type); }
    static public string TEXT(string key, params ITextVariable[] arguments) { return AppMain.TEXT(key, arguments); }
    static public string TEXT(TextType type, params ITextVariable[] arguments) { return AppMain.TEXT(type, arguments); }

    virtual public void OnHover(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        // Turns the second of two quick clicks on the same action into an extra OnDoubleClick
        // call. A subclass that overrides OnClick loses this unless it calls base.OnClick.
        IxretecEventHandlerAdapter.CheckForDoubleClicks(this, actionInfo, rect, doubleClickData);
    }
    virtual public void OnDisabledClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnRightClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnDoubleClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue) 
    {
        // Toggle changes go through the same check and share the same click memory as OnClick.
        IxretecEventHandlerAdapter.CheckForDoubleClicks(this, actionInfo, rect, doubleClickData);
    }
    virtual public void OnSliderChange(GuiActionInfo actionInfo, RectTransform rect, float newValue) {  }
}


/// <summary>
/// MonoBehaviour form of IxretecEventHandler with the same double-click rules.
/// </summary>
public class IxretecEventHandlerMonoBehavior : MonoBehaviour, IIxretecEventHandler
{
    /// <summary>
    /// Same per-instance click memory as in IxretecEventHandler, kept separately for each
    /// component.
    /// </summary>
    private IxretecEventHandlerDoubleClickData doubleClickData = new IxretecEventHandlerDoubleClickData();
    static public string TEXT(string key) { return AppMain.TEXT(key); }
    static public string TEXT(TextType type) { return AppMain.TEXT(type); }
    static public string TEXT(string key, params ITextVariable[] arguments) { return AppMain.TEXT(key, arguments); }
    static public string TEXT(TextType type, params ITextVariable[] arguments) { return AppMain.TEXT(type, arguments); }

    virtual public void OnHover(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        IxretecEventHandlerAdapter.CheckForDoubleClicks(this, actionInfo, rect, doubleClickData);
    }
    virtual public void OnDisabledClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnRightClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnDoubleClick(GuiActionInfo actionInfo, RectTransform rect) { }
    virtual public void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue)
    {
        IxretecEventHandlerAdapter.CheckForDoubleClicks(this, actionInfo, rect, doubleClickData);
    }
    virtual public void OnSliderChange(GuiActionInfo actionInfo, RectTransform rect, float newValue) { }
}

// Add this script component to everything you want the GrandMasterScaler to scale.
public class IxretecScalableUI : MonoBehaviour
{
    /// <summary>
    /// Registers the whole object tree with the scaler once, when the component wakes. Children
    /// added later are not picked up by this call.
    /// </summary>
    void Awake()
    {
        IxretecUI.AddScalableComponent(this.gameObject);
    }
}

/// <summary>
/// Sets the text from textType at Start and again whenever the game language changes. A Text and a
/// IxretecText on the same object are both set; TextMesh only when there is no IxretecText.
/// </summary>
public class IxretecTextLocalizer : MonoBehaviour
{
    /// <summary>
    /// Key passed to TextHelpers.TEXT; the same lookup result is written to every text component
    /// that gets set.
    /// </summary>
    public string textType = string.Empty;
    /// <summary>
    /// Starts at NUM_TYPES so that, if AppMain.gApp is missing at Start, the first Update after it
    /// appears sees a mismatch and localizes again, unless the option itself holds NUM_TYPES.
    /// </summary>
    private LanguageType language = LanguageType.NUM_TYPES;

    void Start()
    {
        LocalizeText();
    }

    void LocalizeText()
    {
        if (this.gameObject.GetComponent<Text>() != null)
        {
            this.gameObject.GetComponent<Text>().text = TextHelpers.TEXT(textType);
        }
        // The else below means a TextMesh is written only when no IxretecText is present. A plain
        // Text is written regardless of both.
        if (this.gameObject.GetComponent<IxretecText>() != null)
        {
            this.gameObject.GetComponent<IxretecText>().text = TextHelpers.TEXT(textType);
        }
        else if (this.gameObject.GetComponent<TextMesh>() != null)
        {
            this.gameObject.GetComponent<TextMesh>().text = TextHelpers.TEXT(textType);
        }
        // Records the language the text was built for; Update compares against it to detect a
        // change.
        if (AppMain.gApp != null)
        {
            language = AppMain.gApp.GameOptions.language;
        }
    }

    void Update()
    {
        // Polls every frame; the text is rebuilt only on the frame the language option differs
        // from the recorded one.
        if (AppMain.gApp != null && (language != AppMain.gApp.GameOptions.language))
            LocalizeText();
    }
}


/// <summary>
/// Runs in the editor too, so team color and mask edits show without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class IxretecUIMaterial : MonoBehaviour
{
    public Material material;
    public Texture2D teamColorMask;
    public Color teamColor = Color.white;
    private Material newMaterial;

    /// <summary>
    /// Shader property IDs are looked up once, on the first OnEnable of any instance, and shared by
    /// all instances through these statics.
    /// </summary>
    static int cTEAM_COLOR_MASK_HANDLE = -1;
    static int cTEAM_COLOR_HANDLE = -1;

    void OnEnable()
    {
        if (cTEAM_COLOR_MASK_HANDLE == -1)
        {
            cTEAM_COLOR_MASK_HANDLE = Shader.PropertyToID("_TeamColorMask");
            cTEAM_COLOR_HANDLE = Shader.PropertyToID("_TeamColor");
        }

        Image img = this.GetComponent<Image>();
        if (material != null && img != null)
        {
            // Copies the assigned material so that setting this object's team color does not
            // change the shared asset or other Images.
            newMaterial = new Material(material);
            newMaterial.name += " (Instance)";
            // DontSave keeps the runtime copy out of saved scenes, which matters because the
            // component also runs in edit mode.
            newMaterial.hideFlags = HideFlags.DontSave;
            img.material = newMaterial;
        }
    }

    void OnDisable()
    {
        // Destroys this object's copy on disable; OnEnable makes a fresh copy, so enable and
        // disable always pair up.
        DestroyImmediate(newMaterial);
        newMaterial = null;
    }

    void Update()
    {
        // Without an Image or a source material no copy exists and nothing is updated. Otherwise
        // the mask and color are written every frame, so Inspector changes apply at once.
        if (newMaterial != null)
        {
            newMaterial.SetTexture(cTEAM_COLOR_MASK_HANDLE, teamColorMask);
            newMaterial.SetColor(cTEAM_COLOR_HANDLE, teamColor);
        }
    }
}
