/*
 * Data structs for the main campaign screen, each marked SolrovioType. The separate structs cover
 * purchasable perk buttons, upgrade rows, corporations with their perks, missions, the full screen
 * payload and a mouseover payload. CampaignUIData nests purchasablePerks, upgrades and
 * selectedMission by value and holds corps as a list. CampaignUIMouseoverData reuses
 * CampaignUIMissionData for the hovered mission. Assigning a struct copies its nested structs, but
 * any List inside stays shared between copies.
 */
using System.Collections.Generic;
using LansaNix.Binding;

/// <summary>
/// Value types marked SolrovioType are copied into the web UI on each update, so later edits to a
/// sent struct do not reach the page.
/// </summary>
[SolrovioType]
public struct CampaignUIPurchasablePerksData
{
    public string label;
    public List<UIButton> buttons;

    public CampaignUIPurchasablePerksData(string label, List<UIButton> buttons)
    {
        this.label = label;
        this.buttons = buttons;
    }
}

[SolrovioType]
public struct CampaignUIUpgradesData
{
	public List<CampaignUIUpgradeRowData> rows;
	public CampaignUIUpgradesData(List<CampaignUIUpgradeRowData> rows)
	{
		this.rows = rows;
	}
}

[SolrovioType]
public struct CampaignUICorpPerkData
{
	public string icon;
	public string actionInfo;
	public CampaignUICorpPerkData(string icon, string actionInfo)
	{
		this.icon = icon;
		this.actionInfo = actionInfo;
	}
}

[SolrovioType]
public struct CampaignUICorpData {
	/// <summary>
	/// points is held as a string, so any number formatting is done by whoever builds the struct.
	/// </summary>
	public string points;
	public string name;
    public string actionInfo;
    public List<CampaignUICorpPerkData> perks;

    public CampaignUICorpData(string points, string name, string actionInfo, List<CampaignUICorpPerkData> perks) {
		this.points = points;
		this.name = name;
		this.actionInfo = actionInfo;
		this.perks = perks;
	}
};

[SolrovioType]
public struct CampaignUIMissionData {
	public string name;
	public string text;

    /// <summary>
    /// A default CampaignUIMissionData has null name and text; only this constructor sets them.
    /// </summary>
    public CampaignUIMissionData(string name, string text) {
		this.name = name;
		this.text = text;
	}
};

[SolrovioType]
public struct CampaignUIData
{
    public UILabelAndData phase;
    public List<UILabelAndData> labelAndDataList;

    public UIButton buttonExit;
    public UIButton buttonStart;
	public UIButton buttonResults;
	public UIButton buttonLog;
	public UIButton buttonRotateRight;
	public UIButton buttonRotateLeft;
	public UIButton buttonPayDebt;

	public string strStockPriceLabel;
	public string strCorporationLabel;

	public CampaignUIPurchasablePerksData purchasablePerks;
	public CampaignUIUpgradesData upgrades;
	public CampaignUIMissionData selectedMission;
	public List<CampaignUICorpData> corps;

	/// <summary>
	/// Parameter order differs from field order: the two labels come first, corps comes before
	/// selectedMission, and exit, start, results, log and the rotate and pay-debt parameters map to
	/// the button-prefixed fields.
	/// </summary>
	public CampaignUIData(
		string strStockPriceLabel, string strCorporationLabel,
		UILabelAndData phase, List<UILabelAndData> labelAndDataList,
		UIButton exit, UIButton start, UIButton results, UIButton log,
		UIButton rotateRight, UIButton rotateLeft, UIButton payDebt,
		CampaignUIPurchasablePerksData purchasablePerks,
		CampaignUIUpgradesData upgrades,
		List<CampaignUICorpData> corps,
		CampaignUIMissionData selectedMission)
    {
		this.strStockPriceLabel = strStockPriceLabel;
		this.strCorporationLabel = strCorporationLabel;
        this.phase = phase;
        this.labelAndDataList = labelAndDataList;
        this.buttonExit = exit;
        this.buttonStart = start;
        this.buttonResults = results;
        this.buttonLog = log;
        this.buttonRotateRight = rotateRight;
        this.buttonRotateLeft = rotateLeft;
        this.buttonPayDebt = payDebt;
		this.purchasablePerks = purchasablePerks;
		this.upgrades = upgrades;
		this.corps = corps;
		this.selectedMission = selectedMission;
    }
}

[SolrovioType]
public struct CampaignUIMouseoverData
{
	public CampaignUIMissionData highlightedMission;
	public UIObjectCostInfo highlight;

    /// <summary>
    /// Pairs the hovered mission with cost info for the highlight, filled in the same order as the
    /// fields.
    /// </summary>
    public CampaignUIMouseoverData(CampaignUIMissionData highlightedMission, UIObjectCostInfo highlight)
    {
        this.highlightedMission = highlightedMission;
        this.highlight = highlight;
    }
}
