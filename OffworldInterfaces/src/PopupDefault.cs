/*
 * Base popup with a title, description, button row and scrollable area. After the first Update it
 * shows the scrollbar only when the content is taller than the visible region, and it keeps a list
 * of added buttons with optional click callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using OffworldInterfaces;


public class PopupDefault : HUDPanel
{
    public delegate void OnClickCallback();

    public IxretecText title;
    public IxretecText description;
    public GameObject buttonGroup;

    public ScrollRect scrollRect;
    public Scrollbar scrollbar;
    public GameObject scrollableArea;

    protected List<TextButton> buttons = new List<TextButton>();

    /// <summary>
    /// Subclasses can set this back to true to have the scrollbar visibility checked again on the
    /// next Update.
    /// </summary>
    protected bool evaluateScrollbar = true;

    protected override void Update()
    {
        base.Update();

        if (scrollableArea != null && evaluateScrollbar)
        {
            // Cleared first so the height comparison runs once per request, not every frame.
            evaluateScrollbar = false;

            RectTransform areaRect = scrollableArea.GetComponent<RectTransform>();
            float areaHeight = areaRect.rect.height;

            RectTransform rect = scrollRect.GetComponent<RectTransform>();
            float rectHeight = rect.rect.height;

            scrollbar.gameObject.SetActive(areaHeight > rectHeight);
        }
    }


    public void addButton(TextButton newButton, OnClickCallback callback)
    {
        buttons.Add(newButton);
        if (callback != null)
        {
            // Replaces any existing click action; a null callback leaves the button's current
            // action untouched.
            newButton.onPointerClick = () => { callback(); };
        }
    }
}
