using LansaNix.Binding;

/// <summary>
/// The campaign's results page: the text of the viewed turn and its navigation buttons.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct CampaignUIResultsData
{
	public string strText;
	public UIButton buttonBack;
	public UIButton buttonNext;
	public UIButton buttonContinue;
}
