/*
 * Sets up a child uGUI Slider's range, step, start value and interactivity, then forwards each
 * value change to the handler set by SetData, with its action info and this RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A uGUI slider that reports every change of its value to its event handler (OnSliderChange).
/// </summary>
public class SliderControl : IxretecMouseover
{
    public Slider slider;

    public void Init(IIxretecEventHandler eventHandler, GuiActionInfo actionInfo, float minValue, float maxValue, bool wholeNumbersOnly, float defaultValue, bool isInteractive)
    {
        if (slider == null)
        {
            slider = GetComponentInChildren<Slider>();
        }
        SetData(eventHandler, actionInfo);
        // Drops listeners from earlier Init calls so a reused control reports each change once;
        // value is set before the new listener is added, so the default is not reported.
        slider.onValueChanged.RemoveAllListeners();
        slider.minValue = minValue;
        slider.maxValue = maxValue;
        slider.wholeNumbers = wholeNumbersOnly;
        slider.value = defaultValue;
        slider.interactable = isInteractive;
        slider.onValueChanged.AddListener((value) =>
        {
            if (this.eventHandler != null)
            {
                this.eventHandler.OnSliderChange(this.actionInfo, (RectTransform)transform, value);
            }
        });
    }
}
