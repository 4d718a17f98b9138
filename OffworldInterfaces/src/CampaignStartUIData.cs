/*
 * Plain data structs marked SolrovioType that describe the campaign start page.
 * CampaignUIExecutiveData describes one executive and CampaignUIPerksData one perk line.
 * CampaignUIStartData gathers the page's titles, the selected executive's details, the
 * headquarters type, the difficulty pull-down, the start and exit buttons, and lists of both kinds
 * of entry. Constructors only assign fields. They do no validation, and list arguments are stored
 * by reference.
 */
using LansaNix.Binding;
using System.Collections.Generic;

[SolrovioType]
public struct CampaignUIExecutiveData {
	/// <summary>
	/// All five fields are strings assigned in declaration order, so two swapped constructor
	/// arguments still compile and silently put text in the wrong field.
	/// </summary>
	public string stringName, stringDesc, stringIcon, stringSelected, stringActionInfo;
	public CampaignUIExecutiveData(string stringName, string stringDesc, string stringIcon, string stringSelected, string stringActionInfo) {
		this.stringName = stringName;
		this.stringDesc = stringDesc;
		this.stringIcon = stringIcon;
		this.stringSelected = stringSelected;
		this.stringActionInfo = stringActionInfo;
	}
}

[SolrovioType]
public struct CampaignUIPerksData {
	/// <summary>
	/// Same pattern: three string fields filled positionally by the constructor.
	/// </summary>
	public string stringName, stringQuantity, stringActionInfo;
	public CampaignUIPerksData(string stringName, string stringQuantity, string stringActionInfo) {
		this.stringName = stringName;
		this.stringQuantity = stringQuantity;
		this.stringActionInfo = stringActionInfo;
	}
}

[SolrovioType]
public struct CampaignUIStartData {
    public string stringTitle, stringDesc, stringDifficultyTitle;

    public string stringSelectedCEOName, stringSelectedCEODesc, stringSelectedCEOIcon, stringPerksLabel;
    public string stringHQTypeIcon, stringHQType;

    public UIPullDownList pulldownDifficulty;
    public UIButton buttonStart, buttonExit;

    /// <summary>
    /// A struct copy still shares these List objects, so adding to a list after building the struct
    /// changes what every copy holds.
    /// </summary>
    public List<CampaignUIExecutiveData> ceos;
    public List<CampaignUIPerksData> ceoPerks;

    /// <summary>
    /// The fourteen parameters follow the field declaration order exactly.
    /// </summary>
    public CampaignUIStartData(
        string stringTitle, string stringDesc, string stringDifficultyTitle,
        string stringSelectedCEOName, string stringSelectedCEODesc, string stringSelectedCEOIcon, string stringPerksLabel,
        string stringHQTypeIcon, string stringHQType,

        UIPullDownList pulldownDifficulty, UIButton buttonStart, UIButton buttonExit,

        List<CampaignUIExecutiveData> ceos,
        List<CampaignUIPerksData> ceoPerks) {
        
        this.stringTitle = stringTitle;
        this.stringDesc = stringDesc;
        this.stringDifficultyTitle = stringDifficultyTitle;

        this.stringSelectedCEOName = stringSelectedCEOName;
        this.stringSelectedCEODesc = stringSelectedCEODesc;
        this.stringSelectedCEOIcon = stringSelectedCEOIcon;
        this.stringPerksLabel = stringPerksLabel;
        this.stringHQTypeIcon = stringHQTypeIcon;
        this.stringHQType = stringHQType;

        this.pulldownDifficulty = pulldownDifficulty;
        this.buttonStart = buttonStart;
        this.buttonExit = buttonExit;

        this.ceos = ceos;
        this.ceoPerks = ceoPerks;
    }
}
