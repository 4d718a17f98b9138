using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open popups; its object is the parent of every spawned popup. Only the top
/// popup is shown. The default and hotkey popups are copies of the prefabs set on this component.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public GameObject popupDefaultPrefab;
    public GameObject popupEditHotkeyPrefab;

    static PopupManager sInstance;

    List<GameObject> mPopups = new List<GameObject>();

    void Awake()
    {
        sInstance = this;
    }

    public static PopupManager getPopupManager()
    {
        if (sInstance == null)
        {
            sInstance = FindObjectOfType<PopupManager>();
        }
        return sInstance;
    }

    // One button per label; a missing or null callback leaves that button's own click action.
    public static PopupDefault addPopup(string title, string body, List<string> buttonLabels, List<PopupDefault.OnClickCallback> callbacks)
    {
        PopupManager manager = getPopupManager();
        PopupDefault popup = manager.createPopup<PopupDefault>(manager.popupDefaultPrefab, title, body, buttonLabels, callbacks);
        manager.AddPopup(popup.gameObject);
        return popup;
    }

    public static PopupEditHotkey addPopupEditHotkey(string title, string body, List<string> buttonLabels, List<PopupDefault.OnClickCallback> callbacks)
    {
        PopupManager manager = getPopupManager();
        PopupEditHotkey popup = manager.createPopup<PopupEditHotkey>(manager.popupEditHotkeyPrefab, title, body, buttonLabels, callbacks);
        manager.AddPopup(popup.gameObject);
        return popup;
    }

    // A message with one OK button that closes it.
    public static void addWarning(string title, string body)
    {
        addPopup(title, body,
            new List<string> { HUDPanel.TEXT("TEXT_GENERIC_OK") },
            new List<PopupDefault.OnClickCallback> { removeTopPopup });
    }

    public static void removeTopPopup()
    {
        PopupManager manager = getPopupManager();
        if (manager != null)
        {
            manager.RemoveTopPopup();
        }
    }

    T createPopup<T>(GameObject prefab, string title, string body, List<string> buttonLabels, List<PopupDefault.OnClickCallback> callbacks) where T : PopupDefault
    {
        T popup = IxretecUI.CloneUI(prefab, gameObject).GetComponent<T>();
        popup.title.text = title;
        popup.description.text = body;
        if (buttonLabels != null)
        {
            for (int i = 0; i < buttonLabels.Count; i++)
            {
                TextButton button = IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, buttonLabels[i], popup.buttonGroup, true);
                popup.addButton(button, (callbacks != null && i < callbacks.Count) ? callbacks[i] : null);
            }
        }
        return popup;
    }

    public void AddPopup(GameObject popup)
    {
        if (mPopups.Count > 0)
        {
            mPopups[mPopups.Count - 1].SetActive(false);
        }
        mPopups.Add(popup);
        popup.SetActive(true);
    }

    public void RemoveTopPopup()
    {
        mPopups.RemoveAll(p => p == null);
        if (mPopups.Count == 0)
        {
            return;
        }
        RemovePopup(mPopups[mPopups.Count - 1]);
    }

    // Removes this popup wherever it is in the stack; the one on top is shown.
    public void RemovePopup(GameObject popup)
    {
        mPopups.Remove(popup);
        Destroy(popup);
        if (mPopups.Count > 0)
        {
            mPopups[mPopups.Count - 1].SetActive(true);
        }
    }

    public void setCamera(Camera camera)
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.worldCamera = camera;
        }
    }
}
