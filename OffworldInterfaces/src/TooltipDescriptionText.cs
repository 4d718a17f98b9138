/*
 * Copies a description entry's text into one pooled text row.
 */
using UnityEngine;

public class TooltipDescriptionText : MonoBehaviour
{
    public IxretecText text;

    public void setData(TooltipDescTextData data)
    {
        text.text = data.text;
    }
}
