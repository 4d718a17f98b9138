using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one shared drop-down list (also used as a right-click context menu): a column of buttons,
/// one per option, placed at a world position. Picking an entry calls the given callback with the
/// option's action info and closes the list.
/// </summary>
public class DropdownList : MonoBehaviour
{
    static DropdownList sInstance;

    Canvas mCanvas;
    MonoBehaviour mSourceControl;
    Action<GuiActionInfo> mOnSelect;
    string mzAudioSelect;
    List<TextButton> mButtons = new List<TextButton>();

    public static DropdownList getDropdownList()
    {
        if (sInstance == null)
        {
            GameObject go = new GameObject("DropdownList");
            go.AddComponent<RectTransform>();
            sInstance = go.AddComponent<DropdownList>();
            sInstance.mCanvas = go.AddComponent<Canvas>();
            sInstance.mCanvas.sortingOrder = 3000;
            IxretecUI.createVLayout(true, false, 0.0f, go);
            go.SetActive(false);
        }
        return sInstance;
    }

    public MonoBehaviour getSourceControl()
    {
        return mSourceControl;
    }

    public void setCamera(Camera camera)
    {
        if (mCanvas != null)
        {
            mCanvas.worldCamera = camera;
        }
    }

    // sourceControl: the control the list was opened for (null for a context menu);
    // audioSelect: the sound played when an entry is picked.
    public void setInfo(Vector3 position, Action<GuiActionInfo> onSelect, List<DropdownOption> options, int selectedIndex, MonoBehaviour sourceControl, string audioSelect)
    {
        transform.position = position;
        mOnSelect = onSelect;
        mSourceControl = sourceControl;
        mzAudioSelect = audioSelect;

        foreach (TextButton button in mButtons)
        {
            Destroy(button.gameObject);
        }
        mButtons.Clear();

        for (int i = 0; i < options.Count; i++)
        {
            DropdownOption option = options[i];
            TextButton button = IxretecUI.createTextButton(IxretecUI.ButtonType.SMALL, option.label, gameObject, i != selectedIndex);
            button.onPointerClick = () => select(option.actionInfo);
            mButtons.Add(button);
        }
    }

    public void setActive(bool active, bool playSound)
    {
        if (playSound && gameObject.activeSelf != active)
        {
            DropdownControl dropdown = mSourceControl as DropdownControl;
            if (dropdown != null)
            {
                IxretecUI.PlayUIAudio(dropdown.gameObject, active ? dropdown.audioOpen : dropdown.audioClose);
            }
        }
        gameObject.SetActive(active);
    }

    void select(GuiActionInfo actionInfo)
    {
        IxretecUI.PlayUIAudio(gameObject, mzAudioSelect);
        setActive(false, false);
        if (mOnSelect != null)
        {
            mOnSelect(actionInfo);
        }
    }
}
