/*
 * Wraps a Unity Toggle as a checkbox whose state, interactability and group pass straight through
 * to that Toggle, with a child label set via SetLabel. SetEventHandler routes value changes to the
 * handler's OnToggleChange and stores a click callback that calls its OnClick. OnPointerClick
 * plays click audio and then runs that callback, and hovering plays a hover sound after the base
 * mouseover behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Toggle))]
/// A simple checkbox which has a label component and clickable label
public class ToggleControl : IxretecMouseover, IPointerClickHandler {
    public Toggle toggle;
    public IxretecText label;
    public bool useAllCaps;
    public System.Action onPointerClick;

    public string audioClickOn;
    public string audioClickOff;
    public string audioHover;

    public bool isOn {
        get { return toggle.isOn; }
        set { toggle.isOn = value; }
    }

    public bool interactable {
        get { return toggle.interactable; }
        set { toggle.interactable = value; }
    }

    public ToggleGroup group {
        get { return toggle.group; }
        set { toggle.group = value; }
    }

    /// <summary>
    /// Overwrites inspector-assigned references. Without a IxretecText child, label stays null and
    /// SetLabel does nothing.
    /// </summary>
    void Awake() {
        toggle = GetComponent<Toggle>();
        label = GetComponentInChildren<IxretecText>();
    }

    public override void SetEventHandler(IIxretecEventHandler eventHandler)
    {
        base.SetEventHandler(eventHandler);

        // A null handler is still passed to the base, but the existing toggle listeners and
        // onPointerClick stay as they were.
        if (eventHandler == null) { return; }

        // Clearing first keeps repeated calls from stacking listeners, but it also drops every
        // other listener on onValueChanged.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener((val) => {
            eventHandler.OnToggleChange(actionInfo, (RectTransform)gameObject.transform, isOn);

            if (!isOn) {
                // Unchecking clears the EventSystem selection, so the toggle no longer stays
                // selected.
                EventSystem.current.SetSelectedGameObject(null);
            }
        });

        onPointerClick = () => {
            eventHandler.OnClick(actionInfo, (RectTransform)gameObject.transform);
        };
    }

    public void setData(IIxretecEventHandler eventHandler, string labelText, bool isChecked,
                        bool isInteractable, GuiActionInfo actionInfo)
    {
        isOn = isChecked;
        SetData(eventHandler, actionInfo);
        SetLabel(labelText);
        interactable = isInteractable;
    }

    public void setData(
        IIxretecEventHandler eventHandler,
        string label,
        GuiActionInfo actionInfo,
        ToggleGroup group)
    {
        SetData(eventHandler, actionInfo);
        SetLabel(label);
        this.group = group;
    }

    public void SetLabel(string labelText)
    {
        if (label == null) {
            return;
        }

        // ToUpper uses the current culture, and a null labelText throws here when useAllCaps is
        // set.
        if (useAllCaps){ labelText = labelText.ToUpper(); }

        label.text = labelText;
    }

    public void setAudio(string clickOn, string clickOff, string hover)
    {
        audioClickOn = clickOn;
        audioClickOff = clickOff;
        audioHover = hover;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // When isOn reads false at this moment audioClickOn plays, otherwise audioClickOff.
        IxretecUI.PlayUIAudio(gameObject, !isOn? audioClickOn : audioClickOff);
        if (onPointerClick != null) {
            onPointerClick();
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        IxretecUI.PlayUIAudio(gameObject, audioHover);
    }
}
