/*
 * Static helpers that build UI controls from prefab paths in the global config, attach them under
 * a parent, and wire handlers and default interface sounds. Each factory spawns through the render
 * manager, reads the expected component off the new object, fills in label, state and options,
 * then applies audio looked up by name from the audio infos. Objects created outside the spawn
 * path, such as clones and new layout groups, are registered with GrandMasterScaler through
 * AddScalableComponent. PlayUIAudio plays a sound panned by where the control sits on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;

public static class IxretecUI
{
    public enum ButtonType
    {
        NORMAL,
        SMALL,
        TEXT_ICON,
        GLOSSY,
        TUTORIAL_CHECK
    };

    /// <summary>
    /// Cached font settings; loaded lazily on first access.
    /// </summary>
    private static MohawkFontSettings _fontSettings;
    public static MohawkFontSettings fontSettings
    {
        get
        {
            if (_fontSettings == null)
            {
                // If the resource is missing the field stays null, so every later access tries the
                // load again and returns null.
                _fontSettings = Resources.Load<MohawkFontSettings>("HUDFontSettings");
            }
            return _fontSettings;
        }
    }

    /// <summary>
    /// Copies a UI object under a new parent and registers its whole tree for scaling. Returns null
    /// when Instantiate does not yield a GameObject.
    /// </summary>
    public static GameObject CloneUI(GameObject original, GameObject parent)
    {
        GameObject clone = GameObject.Instantiate(original) as GameObject;
        if (clone != null)
        {
            // SetParent without the false flag keeps the world position, so the local scale and
            // position are reset right after, putting the clone at the parent's origin at unit
            // scale.
            clone.transform.SetParent(parent.transform);
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
            AddScalableComponent(clone);
        }
        return clone;
    }

    /// <summary>
    /// Collects every relevant component in the subtree, including inactive children (the true
    /// argument), and hands them to the scaler in one call. GridLayoutGroup is a LayoutGroup, so
    /// grids appear in both arrays.
    /// </summary>
    public static void AddScalableComponent(GameObject scalable)
    {
        Text[] texts = scalable.GetComponentsInChildren<Text>(true);
        LayoutElement[] layoutElements = scalable.GetComponentsInChildren<LayoutElement>(true);
        LayoutGroup[] layoutGroups = scalable.GetComponentsInChildren<LayoutGroup>(true);
        GridLayoutGroup[] gridLayoutGroups = scalable.GetComponentsInChildren<GridLayoutGroup>(true);
        Image[] images = scalable.GetComponentsInChildren<Image>(true);
        PanelControl[] panelControls = scalable.GetComponentsInChildren<PanelControl>(true);
        GrandMasterScaler.instance.AddScalableUI(texts, layoutElements, layoutGroups, gridLayoutGroups, images, panelControls);
    }

    public static Text createLabel(string strLabel, GameObject parent)
    {
        // Requires AppMain.gApp and its render manager to exist; there is no null check here.
        GameObject objLabel = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_LABEL, parent);
        Text label = objLabel.GetComponent<Text>();
        label.text = strLabel;
        return label;
    }

    public static Text createLabel(string strLabel, GameObject parent, TextAnchor anchor)
    {
        Text textLine = createLabel(strLabel, parent);
        textLine.alignment = anchor;
        return textLine;
    }

    public static void wrapHorizontally(GameObject parent, GameObject child1, GameObject child2)
    {
        GameObject line = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_INPUT_HORIZONTAL_GROUP, parent);
        // Passing false keeps each child's local layout values rather than its world position.
        child1.transform.SetParent(line.transform, false);
        child2.transform.SetParent(line.transform, false);
    }

    /// <summary>
    /// Builds a bare vertical layout object in code, parents it, resets its scale to 1 and
    /// registers it for scaling. createHLayout does the same for horizontal.
    /// </summary>
    public static VerticalLayoutGroup createVLayout(bool forceChildExpandWidth, bool forceChildExpandHeight, float spacing, GameObject parent)
    {
        GameObject obj = new GameObject();
        VerticalLayoutGroup layoutGroup = obj.AddComponent<VerticalLayoutGroup>();
        layoutGroup.childForceExpandWidth = forceChildExpandWidth;
        layoutGroup.childForceExpandHeight = forceChildExpandHeight;
        layoutGroup.spacing = spacing;
        // Parented with world position kept; only the scale is reset, not the local position.
        layoutGroup.transform.SetParent(parent.transform);
        layoutGroup.transform.localScale = new Vector3(1f, 1f, 1f);

        AddScalableComponent(layoutGroup.gameObject);
        return layoutGroup;
    }

    public static HorizontalLayoutGroup createHLayout(bool forceChildExpandWidth, bool forceChildExpandHeight, float spacing, GameObject parent)
    {
        GameObject obj = new GameObject();
        HorizontalLayoutGroup layoutGroup = obj.AddComponent<HorizontalLayoutGroup>();
        layoutGroup.childForceExpandWidth = forceChildExpandWidth;
        layoutGroup.childForceExpandHeight = forceChildExpandHeight;
        layoutGroup.spacing = spacing;
        layoutGroup.transform.SetParent(parent.transform);
        layoutGroup.transform.localScale = new Vector3(1f, 1f, 1f);

        AddScalableComponent(layoutGroup.gameObject);
        return layoutGroup;
    }

    public static ToggleControl createToggleControl(IIxretecEventHandler eventHandler, string toggleLabel, GuiActionInfo actionInfo, bool isChecked, bool isInteractable, GameObject parent)
    {
        GameObject objLabel = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOGGLEINPUT, parent);
        ToggleControl toggleControl = objLabel.GetComponent<ToggleControl>();
        // The toggle prefab must carry a ToggleControl component; setData receives the handler and
        // action that the toggle reports through.
        toggleControl.setData(eventHandler, toggleLabel, isChecked, isInteractable, actionInfo);
        assignDefaultSounds(toggleControl);

        return toggleControl;
    }

    public static void assignDefaultSounds(ToggleControl control)
    {
        AppMain app = AppMain.gApp;
        // Audio is looked up by type name each call; the toggle gets on and off sounds, and null
        // for its third sound.
        AudioTypeT audio_on = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_TOGGLE_ON");
        string audioMzOn = app.infos().audio(audio_on).mzAsset;
        AudioTypeT audio_off = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_TOGGLE_OFF");
        string audioMzOff = app.infos().audio(audio_off).mzAsset;
        control.setAudio(audioMzOn, audioMzOff, null);
    }

    /// <summary>
    /// Creates the button with label and interactable state, then SetData passes the label and
    /// state again together with the handler and action.
    /// </summary>
    public static TextButton createButtonControl(IxretecUI.ButtonType buttonType, IIxretecEventHandler eventHandler, string buttonLabel, GuiActionInfo actionInfo, GameObject parent, bool isInteractable)
    {
        TextButton textButton = createTextButton(buttonType, buttonLabel, parent, isInteractable);
        textButton.SetData(eventHandler, buttonLabel, actionInfo, isInteractable);
        return textButton;
    }

    public static TextButton createTextButton(IxretecUI.ButtonType buttonType, string buttonLabel, GameObject parent, bool isInteractable)
    {
        string templateName = null;
        // Each ButtonType maps to its own prefab path in the global config.
        switch (buttonType)
        {
            case IxretecUI.ButtonType.NORMAL: templateName = AppMain.gApp.infos().Globals.ASSET_PATH_UI_MENUBUTTON; break;
            case IxretecUI.ButtonType.SMALL: templateName = AppMain.gApp.infos().Globals.ASSET_PATH_UI_SMALLBUTTON; break;
            case IxretecUI.ButtonType.TEXT_ICON: templateName = AppMain.gApp.infos().Globals.ASSET_PATH_UI_TEXTICONBUTTON; break;
            case IxretecUI.ButtonType.GLOSSY: templateName = AppMain.gApp.infos().Globals.ASSET_PATH_UI_GLOSSYBUTTON; break;
            case IxretecUI.ButtonType.TUTORIAL_CHECK: templateName = AppMain.gApp.infos().Globals.ASSET_PATH_UI_TUTORIALCHECKBUTTON; break;
        }
        GameObject objLabel = AppMain.gApp.RenderManager.SpawnUIAsset(templateName, parent);
        TextButton textButton = objLabel.GetComponent<TextButton>();
        // The prefab's TextButton must have its label assigned, since it is written without a
        // check.
        textButton.label.text = buttonLabel;
        textButton.SetInteractable(isInteractable);
        assignDefaultSounds(textButton);

        return textButton;
    }

    public static void assignDefaultSounds(TextButton button)
    {
        AppMain app = AppMain.gApp;
        // Buttons get a click sound and a hover sound.
        AudioTypeT audio_click = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_BUTTON_CLICK");
        string audioMzClick = app.infos().audio(audio_click).mzAsset;
        AudioTypeT audio_hover = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_BUTTON_HOVER");
        string audioMzHover = app.infos().audio(audio_hover).mzAsset;
        button.SetAudio(audioMzClick, audioMzHover);
    }

    public static DropdownControl createDropdownControl(IIxretecEventHandler eventHandler, GuiActionInfo baseControlActionInfo, List<DropdownOption> options, int selectedIndex, GameObject parent, bool isInteractable = true)
    {
        // A null parent returns null before anything is spawned, so callers must check the result.
        if (parent == null)
        {
            return null;
        }
        GameObject controlObject = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_DROPDOWN, parent);
        DropdownControl control = controlObject.GetComponent<DropdownControl>();
        // Order: interactable state, then options with the initial selection, then the handler,
        // then sounds.
        control.interactable = isInteractable;
        control.setOptions(options, selectedIndex);
        assignEventHandler(control, eventHandler, baseControlActionInfo);
        assignDefaultSounds(control);

        return control;
    }

    public static void assignEventHandler(DropdownControl dropdown, IIxretecEventHandler eventHandler, GuiActionInfo baseControlActionInfo)
    {
        dropdown.SetEventHandler(eventHandler);
    }

    public static void assignDefaultSounds(DropdownControl dropdown)
    {
        AppMain app = AppMain.gApp;
        // Four sounds are set: open, close, item hover and item select.
        AudioTypeT audio_open = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_DROPDOWN_OPEN");
        dropdown.audioOpen = app.infos().audio(audio_open).mzAsset;
        AudioTypeT audio_close = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_DROPDOWN_CLOSE");
        dropdown.audioClose = app.infos().audio(audio_close).mzAsset;
        AudioTypeT audio_itemHover = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_DROPDOWN_ITEM_HOVER");
        dropdown.audioListItemHover = app.infos().audio(audio_itemHover).mzAsset;
        AudioTypeT audio_itemSelect = app.infos().getType<AudioTypeT>("AUDIO_INTERFACE_DROPDOWN_ITEM_SELECT");
        dropdown.audioListItemSelect = app.infos().audio(audio_itemSelect).mzAsset;
    }

    public static SliderControl createSliderControl(IIxretecEventHandler eventHandler, GuiActionInfo actionInfo, GameObject parent, float minValue, float maxValue, bool wholeNumbersOnly, float defaultValue, bool isInteractive)
    {
        // A null parent returns null before anything is spawned.
        if (parent == null)
        {
            return null;
        }
        // wholeNumbersOnly picks the notched slider prefab; otherwise the plain slider is used.
        // The same flag is also passed to Init.
        GameObject controlObject = AppMain.gApp.RenderManager.SpawnUIAsset(
                                        wholeNumbersOnly ?
                                                AppMain.gApp.infos().Globals.ASSET_PATH_UI_NOTCHED_SLIDER
                                            : AppMain.gApp.infos().Globals.ASSET_PATH_UI_SLIDER, parent);

        MAssert.NotNull(controlObject, string.Empty);

        SliderControl control = controlObject.GetComponent<SliderControl>();

        MAssert.NotNull(control, string.Empty);

        control.Init(eventHandler, actionInfo, minValue, maxValue, wholeNumbersOnly, defaultValue, isInteractive);

        return control;
    }

    public static InputField createInputFieldControl(GuiActionInfo actionInfo, GameObject parent, string defaultString, string emptyFieldHelper, InputField.ContentType contentType, bool isInteractive)
    {
        if (parent == null)
        {
            return null;
        }
        GameObject controlObject = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_INPUT_FIELD, parent);
        MAssert.NotNull(controlObject, string.Empty);
        if (controlObject == null)
        {
            return null;
        }
        InputField control = controlObject.GetComponent<InputField>();
        MAssert.NotNull(control, string.Empty);
        control.text = defaultString;
        control.contentType = contentType;
        control.interactable = isInteractive;
        // Scans only direct children for one named "Placeholder" and sets the hint shown while the
        // field is empty.
        foreach (Transform childTransform in control.transform)
        {
            if (childTransform.name == "Placeholder")
            {
                childTransform.GetComponent<Text>().text = emptyFieldHelper;
            }
        }
        return control;
    }


    /// <summary>
    /// Plays a UI sound panned by where the control sits on screen; null or empty audio plays
    /// nothing.
    /// </summary>
    public static void PlayUIAudio(GameObject control, string audio)
    {
        if (!string.IsNullOrEmpty(audio))
        {
            float pan = 0.0f;
            if (control != null)
            {
                // Maps viewport x from 0..1 to pan -1..1. Example: x = 0.75 gives (0.75 - 0.5) /
                // 0.5 = 0.5, right of center; a null control stays at 0.
                pan = (Camera.main.WorldToViewportPoint(control.transform.position).x - 0.5f) / 0.5f;
            }
            AppMain.gApp.AudioManager.Play(audio, false, pan);
        }
    }
}
