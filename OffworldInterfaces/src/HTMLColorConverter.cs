using UnityEngine;

/// <summary>
/// Colours as hex digits for HTML and rich text ("RRGGBB", without the '#').
/// </summary>
public static class HTMLColorConverter
{
    public static string RGBToHex(Color color)
    {
        int r = Mathf.Clamp(Mathf.RoundToInt(color.r * 255.0f), 0, 255);
        int g = Mathf.Clamp(Mathf.RoundToInt(color.g * 255.0f), 0, 255);
        int b = Mathf.Clamp(Mathf.RoundToInt(color.b * 255.0f), 0, 255);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }
}
