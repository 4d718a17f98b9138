using UnityEngine;

/// <summary>
/// A panel whose size and offset GrandMasterScaler rescales. The values go to the RectTransform
/// (sizeDelta, anchoredPosition); -1 in a size dimension leaves that dimension as it is.
/// </summary>
public class PanelControl : MonoBehaviour
{
    [SerializeField]
    Vector2 panelSize = new Vector2(-1, -1);
    [SerializeField]
    Vector2 panelOffset;

    public Vector2 size
    {
        get { return panelSize; }
        set
        {
            panelSize = value;
            RectTransform rect = GetComponent<RectTransform>();
            if (rect != null)
            {
                Vector2 sizeDelta = rect.sizeDelta;
                if (value.x != -1) sizeDelta.x = value.x;
                if (value.y != -1) sizeDelta.y = value.y;
                rect.sizeDelta = sizeDelta;
            }
        }
    }

    public Vector2 offset
    {
        get { return panelOffset; }
        set
        {
            panelOffset = value;
            RectTransform rect = GetComponent<RectTransform>();
            if (rect != null)
            {
                rect.anchoredPosition = value;
            }
        }
    }
}
