/*
 * A scan-result button with a count label, an icon, and the colours used when the count is zero or
 * not.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScanWorldResourceFound : TextButton
{
    public Color foundTextColor;

    public Color foundIconColor;

    public Color notFoundTextColor;

    public Color notFoundIconColor;

    public Text countText;

    public Image worldThingImage;
}
