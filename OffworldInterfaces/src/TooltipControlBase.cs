using UnityEngine;

/// Base class for tooltip controls
public abstract class TooltipControlBase : MonoBehaviour {
    /// <summary>
    /// Never assigned by this base, so subclasses or the inspector must set it.
    /// </summary>
    public RectTransform rectTransform;

    /// Updates the control with the specified data
    public abstract void setData(TooltipDataBase data);
}
