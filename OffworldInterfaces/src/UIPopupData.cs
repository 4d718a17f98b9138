using System.Collections.Generic;
using LansaNix.Binding;

/// <summary>
/// A popup of the HTML HUD: a title, a body text and its buttons.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIPopupData
{
	public string stringTitle;
	public string stringBody;
	public List<UIButton> buttons;

	/// <summary>
	/// Stored as int so the UI receives a plain number; always POPUP.
	/// </summary>
	public int screenType;

	public UIPopupData(string stringTitle, string stringBody, List<UIButton> buttons)
	{
		this.stringTitle = stringTitle;
		this.stringBody = stringBody;
		this.buttons = buttons;
		this.screenType = (int)ScreenType.POPUP;
	}
}
