using LansaNix.Binding;

/// <summary>
/// What an HTML page shows for the element under the mouse.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIMouseoverData
{
	public UIObjectCostInfo highlight;

	public UIMouseoverData(UIObjectCostInfo highlight)
	{
		this.highlight = highlight;
	}
}
