/*
 * Handles widget input events, each given the action info and the widget's RectTransform; slider
 * and toggle changes also pass the new value.
 */
using UnityEngine;
using LansaNix;

public interface IIxretecEventHandler {
    void OnHover(GuiActionInfo actionInfo, RectTransform rect);
    void OnClick(GuiActionInfo actionInfo, RectTransform rect);
    /// <summary>
    /// Clicks on a disabled widget arrive here, apart from OnClick.
    /// </summary>
    void OnDisabledClick(GuiActionInfo actionInfo, RectTransform rect);
    void OnRightClick(GuiActionInfo actionInfo, RectTransform rect);
    void OnDoubleClick(GuiActionInfo actionInfo, RectTransform rect);

    void OnSliderChange(GuiActionInfo actionInfo, RectTransform rect, float newValue);
    void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue);
}
