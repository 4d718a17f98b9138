using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using LansaNix;
using LansaNix.Binding;

using OffworldInterfaces;


/// <summary>
/// Solrovio binds all public fields, so renaming one changes the name the UI script sees.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct OptionsScreenUIData {
    public string stringTitle;
    public UIPullDownList resolution;
    public UICheckBox fullscreen, edgeScrolling;
    public UIPullDownList frameLimit, quality, language;
    public UICheckBox mute, muteMusic;
    public UISpinbox musicVolume, fxVolume;
    public UIButton buttonCredits, buttonBack;
}
