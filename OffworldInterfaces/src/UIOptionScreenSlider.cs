using LansaNix.Binding;

/// <summary>
/// A minus/plus pair with the current value between them, on the HTML options screen.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIOptionScreenSlider
{
	public string minusLabel;
	public string minusActionInfo;
	public string minusCssClass;
	public string plusLabel;
	public string plusActionInfo;
	public string plusCssClass;
	public string valueText;

	public UIOptionScreenSlider(string minusLabel, string minusActionInfo, string minusCssClass, string plusLabel, string plusActionInfo, string plusCssClass, string valueText)
	{
		this.minusLabel = minusLabel;
		this.minusActionInfo = minusActionInfo;
		this.minusCssClass = minusCssClass;
		this.plusLabel = plusLabel;
		this.plusActionInfo = plusActionInfo;
		this.plusCssClass = plusCssClass;
		this.valueText = valueText;
	}
}
