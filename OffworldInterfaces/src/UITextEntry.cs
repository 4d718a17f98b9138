using LansaNix.Binding;

/// <summary>
/// A labelled text box of an HTML page; the page sends the entered text back with actionInfo.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UITextEntry
{
	public string label;
	public string actionInfo;
	public string text;

	public UITextEntry(string label, string actionInfo, string text)
	{
		this.label = label;
		this.actionInfo = actionInfo;
		this.text = text;
	}

	public void set(string label, string actionInfo, string text)
	{
		this.label = label;
		this.actionInfo = actionInfo;
		this.text = text;
	}
}
