/*
 * Tracks the player's executive and difficulty choices and the currently hovered item for the
 * campaign start page, and pushes rebuilt page data only when something has changed. Begin must
 * run first: it stores the parent, app and infos, opens the page, and creates the
 * CampaignInfoBuilder around this listener. Update is called repeatedly and does nothing until the
 * page reports it has loaded. After that it fills in default choices and sends the start data and
 * mouseover data, each only when its dirty flag is set. Clicks and hovers from the page arrive
 * through onButtonClick and onHover, which change the state and set the flags for the next Update.
 */
using OffworldInterfaces;

/// <summary>
/// This handles all the behavior for the Campaign start screen. Executive selection and difficulty selection.
/// </summary>
public class CampaignStartScreenListener : BaseScreenListener
{
	private AppMain APP;
    private IInfos infos;
	private CampaignInfoBuilder infoBuilder;

    /// <summary>
    /// Both dirty flags start true, so the first Update after loading sends both payloads.
    /// </summary>
    private bool solrovioIsLoaded = false;
    private bool infoDirty = true;
    private bool mouseoverDirty = true;

    /// <summary>
    /// NONE marks a choice not yet made; Update replaces it with a value from infos.Globals.
    /// </summary>
    private ExecutiveType selectedExec = ExecutiveType.NONE;
    private HandicapType selectedDifficulty = HandicapType.NONE;

	/// <summary>
	/// These start at NUM_ITEMS and -1, so the first hover reporting any other triple counts as a
	/// change and sets mouseoverDirty.
	/// </summary>
	private CampaignUIStartItem item = CampaignUIStartItem.NUM_ITEMS;
	private int data1 = -1, data2 = -1;

	public CampaignStartScreenListener() {}

    public override void Begin(MainScreenListener parent)
    {
        mParent = parent;
        APP = AppMain.gApp;
        infos = APP.infos();
        // Solrovio loads the page asynchronously; nothing is pushed to it until onGuiLoaded sets
        // solrovioIsLoaded.
        SetSolrovio("coui://uiresources/MarsGameUI/ceo-selection.html");

        infoBuilder = new CampaignInfoBuilder(this);
    }

    public void Update()
    {
        // Returning here before the defaults means no selection is made and nothing is sent until
        // onGuiLoaded or onGuiReloaded has run.
        if (!isReady()) return;

        // Defaults go through the setters, so they also set infoDirty and reach the page on this
        // same Update.
        if (selectedExec == ExecutiveType.NONE) setExec(infos.Globals.DEFAULT_EXECUTIVE_HUMAN);
        if (selectedDifficulty == HandicapType.NONE) setDifficulty(infos.Globals.CAMPAIGN_HANDICAP);

        // Each flag is cleared only after its send, so several setter calls between two Updates
        // produce a single send.
        if (infoDirty)
        {
            eventHandler.updateCampaignStartData(infoBuilder.getCampaignStartData());
            infoDirty = false;
        }
        if (mouseoverDirty)
        {
            eventHandler.updateCampaignStartMouseoverData(infoBuilder.getCampaignStartMouseoverData());
            mouseoverDirty = false;
        }
    }
	/// <summary>
	/// No validation: any ExecutiveType is stored, including values cast straight from click data.
	/// </summary>
	public void setExec (ExecutiveType executive) {
        selectedExec = executive;
        infoDirty = true;
    }
    public ExecutiveType getExec () {
        return selectedExec;
    }

    public void setDifficulty (HandicapType difficulty) {
        selectedDifficulty = difficulty;
        infoDirty = true;
    }
    public HandicapType getDifficulty () {
        return selectedDifficulty;
    }

	public void getHighlighted(out CampaignUIStartItem item, out int data1, out int data2) {
		item = this.item;
		data1 = this.data1;
		data2 = this.data2;
	}
	public void setHighlighted(CampaignUIStartItem item, int data1, int data2) {
		// Repeated hover events over the same element leave the flag alone, so the mouseover data
		// is rebuilt only when the item or either data value changes.
		if (item != this.item || data1 != this.data1 || data2 != this.data2) {
			this.item = item; this.data1 = data1; this.data2 = data2;
			mouseoverDirty = true;
		}
	}

    public bool isReady()
    {
        return solrovioIsLoaded;
    }
    public override void onGuiLoaded()
    {
        solrovioIsLoaded = true;
    }
    public override void onGuiReloaded()
    {
        // Both flags are set so the next Update sends everything to the reloaded page again, even
        // if nothing changed since the last send.
        infoDirty = true;
        mouseoverDirty = true;
        solrovioIsLoaded = true;
    }

    public bool isMouseOnUI()
    {
        return eventHandler.isMouseOnUI();
    }

    public override void onButtonClick(int userData1, int userData2, int userData3)
    {
        // userData1 selects the action and userData2 carries the executive or handicap value.
        // userData3 is ignored, and values matching no case do nothing.
        CampaignUIStartItem item = (CampaignUIStartItem) userData1;
        switch (item) {
            case CampaignUIStartItem.START:
                // The current fields are passed as they stand, with no check here.
                APP.NewCampaign();
                APP.Campaign.start(selectedExec, selectedDifficulty);
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Campaign);
                break;
            case CampaignUIStartItem.EXIT:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.SinglePlayer);
                break;
            case CampaignUIStartItem.EXECUTIVE:
                setExec((ExecutiveType) userData2);
                break;
            case CampaignUIStartItem.DIFFICULTY:
                setDifficulty((HandicapType) userData2);
                break;
        }
    }

	public override void onHover(int userData1, int userData2, int userData3) {
		// All three ints are forwarded unchanged; setHighlighted filters out repeats.
		setHighlighted((CampaignUIStartItem)userData1, userData2, userData3);
	}
}
