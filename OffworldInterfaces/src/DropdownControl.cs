/*
 * The control keeps its own option list and selected index, and the shown label follows the index
 * through changeOption. A left click while interactable toggles the shared list: if the list is
 * already open for this control, it closes with the close sound. Otherwise it is rebuilt at this
 * control's position with onOptionSelected as its callback, and then opened. A pick maps the
 * action info back to an index and forwards it to the event handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A drop-down selector. A click opens the shared DropdownList with the options; picking one
/// selects it and sends the option's action info to the event handler as OnClick.
/// </summary>
public class DropdownControl : IxretecMouseover, IPointerClickHandler
{
    public IxretecText label;

    public string audioOpen;
    public string audioClose;
    public string audioListItemHover;
    public string audioListItemSelect;

    List<DropdownOption> mOptions = new List<DropdownOption>();
    int miSelected = -1;
    bool mbInteractable = true;

    public bool interactable
    {
        get { return mbInteractable; }
        set { mbInteractable = value; }
    }

    public void setOptions(List<DropdownOption> options, int selectedIndex)
    {
        mOptions = options ?? new List<DropdownOption>();
        changeOption(selectedIndex);
    }

    public List<DropdownOption> getOptions()
    {
        return mOptions;
    }

    // Selects without sending an event.
    public void changeOption(int index)
    {
        miSelected = index;
        if (label == null)
        {
            // If no label is assigned, it is looked up among the children on the first selection;
            // if none is found, only miSelected changes.
            label = GetComponentInChildren<IxretecText>();
        }
        if (label != null)
        {
            // An index out of range, such as -1, blanks the label while miSelected still keeps
            // that index.
            label.text = (index >= 0 && index < mOptions.Count) ? mOptions[index].label : string.Empty;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!mbInteractable || eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        DropdownList list = DropdownList.getDropdownList();
        if (list.getSourceControl() == this && list.gameObject.activeSelf)
        {
            list.setActive(false, true);
            return;
        }
        // Closes silently first, so a list still open for another control plays no close sound;
        // the open sound then comes from this control, the new source.
        list.setActive(false, false);
        Canvas canvas = GetComponentInParent<Canvas>();
        if (canvas != null)
        {
            list.setCamera(canvas.worldCamera);
        }
        list.setInfo(transform.position, onOptionSelected, mOptions, miSelected, this, audioListItemSelect);
        list.setActive(true, true);
    }

    void onOptionSelected(GuiActionInfo actionInfo)
    {
        // Matches with == on actionInfo; when nothing matches, the index is -1 and the label
        // blanks, but OnClick is still sent.
        int index = mOptions.FindIndex(o => o.actionInfo == actionInfo);
        changeOption(index);
        if (eventHandler != null)
        {
            eventHandler.OnClick(actionInfo, (RectTransform)transform);
        }
    }
}
