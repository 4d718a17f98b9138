/*
 * Drives the lobby-creation menu screen. The chosen name, player cap and visibility are kept in
 * static fields so they persist between visits; they are packed into binding structs that are
 * pushed to the HTML UI, and button and text events are turned back into settings. Begin must run
 * first: it creates default settings and registers the parent MainScreenListener for Steam lobby
 * callbacks, and End removes that registration. Update sends data only after the GUI reports it
 * has loaded, using dirty flags to resend either the full data or just the hover tooltip. Pressing
 * create copies the settings into the network lobby settings and asks Steam for a lobby; the
 * parent relays the resulting OnLobbyCreated, which moves on to the Lobby screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
/// <summary>
/// The whole payload sent to the UI through updateCreateLobbyScreenData; Begin fills the text
/// fields and the back button, and BuildCreateLobbyData fills the rest.
/// </summary>
[LansaNix.Binding.SolrovioType(LansaNix.Binding.PropertyBindingFlags.All)]
public struct CreateLobbyScreenUIData
{
    public string title;
    public string rendererName;
    public string version;
    public UITextEntry LobbyName;
    public UICreateLobbyData	LobbyOptions;
    public UIButton buttonCreate;
    public UIButton buttonBack;

    public CreateLobbyScreenUIData(string title, string rendererName, string version, UITextEntry LobbyName, UICreateLobbyData LobbyOptions, UIButton buttonCreate, UIButton buttonBack)
    {
        this.title = title;
        this.rendererName = rendererName;
        this.version = version;
        this.LobbyName = LobbyName;
        this.LobbyOptions = LobbyOptions;
        this.buttonCreate = buttonCreate;
        this.buttonBack = buttonBack;
    
    }
}

/// <summary>
/// Pull-down and checkbox controls grouped under LobbyOptions; BuildCreateLobbyData replaces this
/// with a new instance each time it runs.
/// </summary>
[LansaNix.Binding.SolrovioType(LansaNix.Binding.PropertyBindingFlags.All)]
public struct UICreateLobbyData
{
    public UIPullDownList MaxPlayers;
    public UIPullDownList LobbyType;
    public UICheckBox AllowObservers;

    public UICreateLobbyData(UIPullDownList MaxPlayers, UIPullDownList LobbyType, UICheckBox AllowObservers)
    {
        this.MaxPlayers = MaxPlayers;
        this.LobbyType = LobbyType;
        this.AllowObservers = AllowObservers;
    }
}


[LansaNix.Binding.SolrovioType(LansaNix.Binding.PropertyBindingFlags.All)]
public struct UIFriendsData
{
    public List<string> names;

    public UIFriendsData(List<string> names)
    {
        this.names = names;
    }
};


public class CreateLobbyScreenListener : BaseScreenListener
{
    private AppMain APP;

    /// <summary>
    /// Starts true so that the first Update after the GUI loads sends the full data.
    /// </summary>
    private bool mInfoDirty = true;
    private const int DefaultLobbySize = 4;
    /// <summary>
    /// Static, so the settings survive leaving and re-entering this screen; Begin creates them only
    /// while they are still null.
    /// </summary>
    private static MLobbyEntry multiPlayerLobbySettings = null;
    private static int multiPlayerLobbyType = 0; //0=public, 1=friends

    /// <summary>
    /// Each value is sent as the first action-info number and cast back in the event handlers; NONE
    /// at -1 means nothing is hovered.
    /// </summary>
    private enum CreateLobbyUIItem
    {
        NONE= -1,

        LOBBY_NAME,
        MAX_PLAYERS,
        LOBBY_TYPE,
        CREATE_LOBBY,
        BACK,

        NUM_ITEMS
    }

    private CreateLobbyUIItem mHighlightItem = CreateLobbyUIItem.NONE;

    private CreateLobbyScreenUIData mData;
    private UIMouseoverData mMouseoverData;
    private bool mMouseoverDirty = true;

    /// <summary>
    /// Set by onGuiLoaded and onGuiReloaded; until then Update sends nothing.
    /// </summary>
    private bool mCoherenetIsLoaded = false;
    /// <summary>
    /// Raised when max players or lobby type changes, so the pull-downs are rebuilt with the new
    /// selection.
    /// </summary>
    private bool mLobbyCreationOptionsDirty = false;

	/// <summary>
	/// Indexed by highlight item plus one, so entry 0 belongs to NONE.
	/// </summary>
	UIObjectCostInfo[] tooltips;


    /// <summary>
    /// Entries follow the enum order, so an item added to CreateLobbyUIItem needs a matching entry
    /// here or the hover tooltips shift.
    /// </summary>
    private UIObjectCostInfo[] buildTooltips()
    {
        return new UIObjectCostInfo[]
		{
			new UIObjectCostInfo(null,null),  // CreateLobbyUIItem.NONE

			new UIObjectCostInfo(
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_NAME"), 
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_NAME_TT_DESC")),

			new UIObjectCostInfo(
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_MAX_PLAYERS"), 
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_MAX_PLAYERS_TT_DESC")),

			new UIObjectCostInfo(
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_TYPE"), 
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_TYPE_TT_DESC")),

			new UIObjectCostInfo(
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_CREATE_LOBBY"), 
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_CREATE_LOBBY_TT_DESC")),

			new UIObjectCostInfo(
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_BACK"), 			
				IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_BACK_TT_DESC")),

        };
    }
    public override void Begin(MainScreenListener parent)
    {
        mParent = parent;

		tooltips = buildTooltips();

        SetSolrovio("coui://uiresources/MarsGameUI/createlobby.html");

        APP = AppMain.gApp;

		buildTooltips();

        // The first visit starts with 4 players and observers allowed.
        if (multiPlayerLobbySettings == null)
        {
            multiPlayerLobbySettings = new MLobbyEntry(DefaultLobbySize, MLobbyEntry.LobbyDefaultType.MULTIPLAYER);
            multiPlayerLobbySettings.AllowObserver = true;
        }

        APP.SteamManager.AddLobbyListener(mParent);

        // A stored name is kept across visits; only an empty one is replaced with the Steam
        // default name.
        if (multiPlayerLobbySettings.Name == String.Empty)
        {
            multiPlayerLobbySettings.Name = APP.SteamManager.GetDefaultLobbyName();
        }

        mData.title = IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_TITLE");
        mData.rendererName = RenderUtilities.GetRendererName();
        mData.version = ModPath.VersionPlusMod;

        BuildCreateLobbyData();

        mData.buttonBack.set(
            IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_BACK"), 
            null,
            GuiUtils.buildActionInfo((int)CreateLobbyUIItem.BACK), null);

        mMouseoverData = new UIMouseoverData();

    }

    /// <summary>
    /// Rebuilds the name entry, both pull-downs and the create button from the static settings;
    /// each control carries action info whose first number is its CreateLobbyUIItem.
    /// </summary>
    private void BuildCreateLobbyData()
    {
        mData.LobbyName.set(
            IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_NAME"),
            GuiUtils.buildActionInfo((int)CreateLobbyUIItem.LOBBY_NAME),
            multiPlayerLobbySettings.Name);


        mData.LobbyOptions = new UICreateLobbyData();

        //   MaxPlayers
        List<UIPullDownOption> MaxPlayerOptions = new List<UIPullDownOption>();
        // i runs from 1 to 7, so the options offer 2 to 8 players; each option's action info
        // carries the count as its second value, which onButtonClick stores.
        for (int i = 1; i < 8; i++)
            MaxPlayerOptions.Add(new UIPullDownOption((i + 1).ToString(), GuiUtils.buildActionInfo((int)CreateLobbyUIItem.MAX_PLAYERS, i + 1)));
        // The list's own action info carries the current MaxPlayers, for example 4 by default, to
        // mark the selected option.
        mData.LobbyOptions.MaxPlayers = new UIPullDownList(IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_MAX_PLAYERS"), MaxPlayerOptions, GuiUtils.buildActionInfo((int)CreateLobbyUIItem.MAX_PLAYERS, multiPlayerLobbySettings.MaxPlayers));
     
        //   LobbyType
        List<UIPullDownOption> LobbyTypeOptions = new List<UIPullDownOption>();
        // Option values 0 and 1 match the meaning of multiPlayerLobbyType.
        LobbyTypeOptions.Add(new UIPullDownOption(IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_TYPE_PUBLIC"), GuiUtils.buildActionInfo((int)CreateLobbyUIItem.LOBBY_TYPE, 0)));
        LobbyTypeOptions.Add(new UIPullDownOption(IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_TYPE_FRIEND"), GuiUtils.buildActionInfo((int)CreateLobbyUIItem.LOBBY_TYPE, 1))); 
        mData.LobbyOptions.LobbyType = new UIPullDownList(IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_LOBBY_TYPE"), LobbyTypeOptions, GuiUtils.buildActionInfo((int)CreateLobbyUIItem.LOBBY_TYPE, multiPlayerLobbyType));

        mData.buttonCreate.set(
            IxretecEventHandlerMonoBehavior.TEXT("TEXT_CREATELOBBY_CREATE_LOBBY"), 
            null,
            GuiUtils.buildActionInfo((int)CreateLobbyUIItem.CREATE_LOBBY), null);
    }

    /// <summary>
    /// Unregisters the parent from lobby callbacks only when both the app and its Steam manager
    /// exist.
    /// </summary>
    public override void End()
    {
        if (AppMain.gApp != null && AppMain.gApp.SteamManager != null)
            AppMain.gApp.SteamManager.RemoveLobbyListener(mParent);
    }
    
    public void Update()
    {

        if (!SolrovioIsReady())
			return;

        if (mInfoDirty)
        {
            eventHandler.updateCreateLobbyScreenData(mData);
            mInfoDirty = false;
        }

        // A change of options is rebuilt before resending, so the pull-downs show the new
        // selection.
        if (mLobbyCreationOptionsDirty)
        {
            BuildCreateLobbyData();
            eventHandler.updateCreateLobbyScreenData(mData);
            mLobbyCreationOptionsDirty = false;

        }

        // Hover changes send only the mouseover part of the data.
        if (mMouseoverDirty)
        {
            eventHandler.updatePartialData(GetMouseoverData());
            mMouseoverDirty = false;
        }
    }

    /// <summary>
    /// Reached through the parent, which Begin registered with the Steam manager; SwitchScreens
    /// only records the Lobby request, and the parent applies it in its own Update.
    /// </summary>
    public override void OnLobbyCreated()
    {
        APP.SteamManager.ClearMessagesBuffer();
        mParent.SwitchScreens(MainScreenListener.MenuScreen.Lobby);
    }

    private UIMouseoverData GetMouseoverData()
    {
        // Hovering MAX_PLAYERS (1), for example, picks tooltips[2]; hover ids must lie between
        // NONE and BACK because the array holds six entries.
        mMouseoverData.highlight = tooltips[(int)mHighlightItem+1];
        return mMouseoverData;
    }

    /// <summary>
    /// Stores the friend and lobby ids in JoinLobbyDialog's static fields and raises its display
    /// flag; the parent's OnGUI draws that dialog every frame.
    /// </summary>
    public override void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t request)
    {
        JoinLobbyDialog.friendID = request.m_steamIDFriend;
        JoinLobbyDialog.lobbyID = request.m_steamIDLobby;
        JoinLobbyDialog.displayDialog = true;
    }

    /// <summary>
    /// Only the item is kept; data1 and data2 are not used.
    /// </summary>
    private void setHighlighted(CreateLobbyUIItem item, int data1, int data2)
    {
        mHighlightItem = item;
        mMouseoverDirty = true;
    }

    private bool SolrovioIsReady()
    {
        return mCoherenetIsLoaded;
    }

    public override void onGuiLoaded()
    {
        mCoherenetIsLoaded = true;
    }
    /// <summary>
    /// A reload also marks the full data dirty so that Update resends it.
    /// </summary>
    public override void onGuiReloaded()
    {
        mInfoDirty = true;
        mCoherenetIsLoaded = true;
    }

    public override void onButtonClick(int userData1, int userData2, int userData3)
    {
        CreateLobbyUIItem id = (CreateLobbyUIItem)userData1;
        switch (id)
        {
            // Clicks on the name do nothing; the name arrives through onSubmitTextwithMetaData.
            case CreateLobbyUIItem.LOBBY_NAME:
                break;
            case CreateLobbyUIItem.MAX_PLAYERS:

                // userData2 is the count from the chosen option, 2 to 8.
                multiPlayerLobbySettings.MaxPlayers = (int) userData2;
                mLobbyCreationOptionsDirty = true;
                break;
            case CreateLobbyUIItem.LOBBY_TYPE:
                
                multiPlayerLobbyType = (int)userData2;
                mLobbyCreationOptionsDirty = true;
                break;

            case CreateLobbyUIItem.CREATE_LOBBY:

                // For now, MapSizeIndex is restricted based on number of players
                int[] map = { 0, 0, 0, 1, 2, 3, 3, 4, 4 };

                // Indexed by MaxPlayers, so the array needs 9 entries for counts 0 to 8; 4 players
                // give map[4] = 2, and 7 or 8 players give 4.
                multiPlayerLobbySettings.MapSizeIndex = (OffworldInterfaces.MapSizeType)map[multiPlayerLobbySettings.MaxPlayers];
                multiPlayerLobbySettings.TerrainClassIndex = APP.infos().terrainClassesNum();//default is custom

                // Trim off any whitespace
                multiPlayerLobbySettings.Name = multiPlayerLobbySettings.Name.Trim();

                // The name is trimmed and defaulted here rather than on submit, so input of only
                // spaces still ends with the default name.
                if (multiPlayerLobbySettings.Name == String.Empty)
                {
                    multiPlayerLobbySettings.Name = APP.SteamManager.GetDefaultLobbyName();
                }

                // The static settings are copied into the network layer's lobby settings before
                // the lobby is requested.
                APP.NetworkP2P.GetLobbySettings().CopyValues(multiPlayerLobbySettings);

                //setup default lobby member settings
                APP.SteamManager.lobbyMemberSettings.Handicap = (sbyte)AppMain.gApp.infos().Globals.DEFAULT_HANDICAP;
                // The host's member settings get the default handicap and team -1, then are
                // flagged dirty.
                APP.SteamManager.lobbyMemberSettings.TeamNumber = -1;
                APP.SteamManager.lobbyMemberSettings.IsDirty = true;

                // Type 0 maps to a public Steam lobby and any other value to friends-only; the
                // result comes back through OnLobbyCreated.
                APP.SteamManager.CreateNewLobby(multiPlayerLobbyType == 0 ? ELobbyType.k_ELobbyTypePublic : ELobbyType.k_ELobbyTypeFriendsOnly);

                break;
            case CreateLobbyUIItem.BACK:
                // Back always returns to the FindLobby screen.
                mParent.SwitchScreens(MainScreenListener.MenuScreen.FindLobby);
                break;
        }
    }


    public override void onHover(int userData1, int userData2, int userData3)
    {
        setHighlighted((CreateLobbyUIItem)userData1, userData2, userData3);
    }

    /// <summary>
    /// Stores submitted text for LOBBY_NAME as typed, untrimmed; every other item ignores the text.
    /// </summary>
    public override void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text)
    {
        CreateLobbyUIItem id = (CreateLobbyUIItem)userData1;
        switch (id)
        {
            case CreateLobbyUIItem.LOBBY_NAME:
                string name = text;
                multiPlayerLobbySettings.Name = name;
                break;
            default:
                break;
        }
    }

}
