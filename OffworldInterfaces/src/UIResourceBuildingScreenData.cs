using System.Collections.Generic;
using LansaNix.Binding;

/// <summary>
/// The resource-building screen of the HTML HUD.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIResourceBuildingScreenData
{
	public List<UIOptionScreenButton> buttons;

	public UIResourceBuildingScreenData(List<UIOptionScreenButton> buttons)
	{
		this.buttons = buttons;
	}
}
