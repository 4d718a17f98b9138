using LansaNix.Binding;

/// <summary>
/// An icon button of an HTML panel frame (e.g. "help", "close"), sent to the page as it stands.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIIconButton
{
	public int id;
	public string icon;
	public string actionInfo;

	public UIIconButton(int id, string icon, string actionInfo)
	{
		this.id = id;
		this.icon = icon;
		this.actionInfo = actionInfo;
	}
}
