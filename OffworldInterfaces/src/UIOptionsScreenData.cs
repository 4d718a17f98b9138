using System.Collections.Generic;
using LansaNix.Binding;

/// <summary>
/// The in-game options screen of the HTML HUD.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIOptionsScreenData
{
	public string stringTitle;
	public List<UIOptionScreenSlider> sliders;
	public List<UIOptionScreenButton> buttons;

	public UIOptionsScreenData(string stringTitle, List<UIOptionScreenSlider> sliders, List<UIOptionScreenButton> buttons)
	{
		this.stringTitle = stringTitle;
		this.sliders = sliders;
		this.buttons = buttons;
	}
}
