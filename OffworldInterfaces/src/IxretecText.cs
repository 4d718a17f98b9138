/*
 * Maps enum choices onto the shared font settings to set a uGUI Text's colour and font. Each
 * setter stores the choice first and applies it only when those settings exist.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A uGUI text whose colour and font are picked by name from the shared font settings
/// (IxretecUI.fontSettings).
/// </summary>
public class IxretecText : Text
{
    public enum FontColor
    {
        NORMAL,
        HEADING,
        POSITIVE,
        NEGATIVE,
        VALUE_POS,
        VALUE_NEG,
        TEXT_MAIN,
        TEXT_GREEN,
        GENERIC_3,
        GENERIC_4
    }

    public enum FontStyle
    {
        HEADING,
        NUMERIC
    }

    FontColor meFontColor = FontColor.NORMAL;
    FontStyle meFontStyle = FontStyle.HEADING;

    /// <summary>
    /// Several choices share a colour. POSITIVE, VALUE_POS and TEXT_GREEN take the positive colour,
    /// NEGATIVE and VALUE_NEG take the negative one, and NORMAL, TEXT_MAIN, GENERIC_4 and any
    /// unlisted value fall to the secondary colour.
    /// </summary>
    public FontColor ixretecFontColor
    {
        get { return meFontColor; }
        set
        {
            meFontColor = value;
            MohawkFontSettings settings = IxretecUI.fontSettings;
            if (settings == null)
            {
                // Without settings the choice is still kept, so the getter reports it, but the
                // colour shown is left unchanged.
                return;
            }
            switch (value)
            {
                case FontColor.HEADING: color = settings.headingColor; break;
                case FontColor.POSITIVE:
                case FontColor.VALUE_POS:
                case FontColor.TEXT_GREEN: color = settings.positiveColor; break;
                case FontColor.NEGATIVE:
                case FontColor.VALUE_NEG: color = settings.negativeColor; break;
                case FontColor.GENERIC_3: color = settings.tertiaryColor; break;
                default: color = settings.secondaryColor; break;
            }
        }
    }

    public FontStyle ixretecFontStyle
    {
        get { return meFontStyle; }
        set
        {
            meFontStyle = value;
            MohawkFontSettings settings = IxretecUI.fontSettings;
            if (settings == null)
            {
                return;
            }
            // Only NUMERIC picks the numeric font; every other style takes the heading font. A
            // missing entry leaves the font and line spacing unchanged.
            MohawkFontDefaults defaults = (value == FontStyle.NUMERIC) ? settings.numericFont : settings.headingFont;
            if (defaults != null)
            {
                font = defaults.font;
                lineSpacing = defaults.lineSpacing;
            }
        }
    }
}
