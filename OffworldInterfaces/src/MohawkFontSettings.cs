using System;
using UnityEngine;

[System.Serializable]
public class MohawkFontSettings : ScriptableObject
{
    // Need to ensure that this file and its objects are serializable. Try to avoid defaulting
    // member variables or converting them to properties.
    public Color headingColor;
    public Color secondaryColor;
    public Color tertiaryColor;
    public Color positiveColor;
    public Color negativeColor;

    public MohawkFontDefaults headingFont;
    public MohawkFontDefaults secondaryFont;
    public MohawkFontDefaults bodyFont;
    public MohawkFontDefaults numericFont;
}
