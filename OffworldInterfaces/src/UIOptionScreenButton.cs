using LansaNix.Binding;

/// <summary>
/// A button of the HTML options or resource-building screen; cssClass is null or e.g. "hidden".
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIOptionScreenButton
{
	public string label;
	public string actionInfo;
	public string cssClass;

	public UIOptionScreenButton(string label, string actionInfo, string cssClass)
	{
		this.label = label;
		this.actionInfo = actionInfo;
		this.cssClass = cssClass;
	}
}
