/*
 * Runs the multiplayer lobby browser: it lists lobbies found through the Steam manager, lets the
 * player filter them, pick one and join or observe it, or move to the create-lobby or multiplayer
 * screens. Init builds the buttons and filter dropdowns once. Begin starts an unfiltered search
 * and registers the parent screen as lobby listener, which End removes again. Search results and
 * per-lobby updates arrive through OnGetLobbyList and OnLobbyDataUpdate, which rewrite lobbyList
 * and raise mLobbyDataDirty. FixedUpdate then rebuilds the listing rows, keeps the selection and
 * Join button in step, and re-searches or refreshes on a timer. Filter choices live in a static
 * LobbyFilter, so they outlast this screen instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using Steamworks;
using OffworldInterfaces;

public class FindLobbyScreenListener : BaseScreenListener
{
    /// <summary>
    /// Each value travels as data1 of a GuiActionInfo and is cast back in OnClick, OnDisabledClick
    /// and OnToggleChange. NONE is -1 so that (int)item + 1 in GetMouseoverData maps NONE to
    /// tooltip slot 0.
    /// </summary>
    public enum FindCreateLobbyUIItem
    {
        NONE = -1,
        LOBBY_LIST,
        REFRESH_LOBBY_LIST,
        JOIN_LOBBY,
        OBSERVE_LOBBY,
        FILTER_LOBBIES,
        MAX_PLAYERS_FILTER,
        AI_PLAYERS_FILTER,
        MAP_SIZE_FILTER,
        TERRAIN_TYPE_FILTER,
        RESOURCE_MIN_FILTER,
        RESOURCE_PRESENCE_FILTER,
        LATITUDE_FILTER,
        GAME_SPEED_FILTER,
        GAME_OPTIONS_FILTER,
        LOBBY_TYPE_FILTER,
        CREATE,
        BACK,
        NUM_ITEMS,
    };

    // Text controls
    public Text textScreenTitle;
    /// <summary>
    /// Shows either the count of lobbies found or a localized searching message when the list is
    /// empty.
    /// </summary>
    public Text textNumberOfServers;

    // Toggle Groups
    public ToggleGroup serverListStack;

    // Scroll Rect
    public ScrollRect serverScrollRect;

    // Layout Panel
    public GameObject filterButtonPanel;
    public GameObject filterOptionsPanel;
    public GridLayoutGroup filterOptionsGrid;

    // Buttons
    public TextButton buttonBack;
    public TextButton buttonCreate;
    public TextButton buttonJoin;
    public TextButton buttonRefresh;

    // List of Server Listings
    List<FindLobbyListing> lobbyListingControls = new List<FindLobbyListing>();

    /// <summary>
    /// Cached from AppMain.gApp in both Init and Begin.
    /// </summary>
    AppMain APP;

    // Lobby List
    List<MFindLobbyEntry> lobbyList;
    /// <summary>
    /// Seconds of unscaled time between automatic refreshes; FixedUpdate uses it for both the
    /// empty-list re-search and the data refresh of known lobbies.
    /// </summary>
    public float emptyLobbyListRefreshTime = 2.0f;
    /// <summary>
    /// Default filter, created fresh in Begin, handed to the Steam manager whenever the filter
    /// panel is hidden.
    /// </summary>
    private LobbyFilter unfilteredLobbyFilter;
    /// <summary>
    /// Static, so dropdown selections survive leaving and re-entering the screen; created lazily by
    /// whichever of Begin or BuildFiltersLayout runs first.
    /// </summary>
    private static LobbyFilter lobbyFilter = null;
    /// <summary>
    /// Set by every search or data refresh; FixedUpdate compares it with Time.unscaledTime to
    /// schedule the next one.
    /// </summary>
    private float lastRefreshTime;

    /// <summary>
    /// Starts true so the first FixedUpdate tries to build rows; if lobbyList is still null then,
    /// BuildLobbyListData returns early and the flag is cleared anyway.
    /// </summary>
    private bool mLobbyDataDirty = true;
    private bool mLobbyFilterDirty = true;

    private FindCreateLobbyUIItem mHighlightItem = FindCreateLobbyUIItem.NONE;
    /// <summary>
    /// For GAME_OPTIONS_FILTER this holds the game option type that GetMouseoverData looks up.
    /// </summary>
    private int mHighlightData1 = -1;
    private bool mMouseoverDirty = true;
    private UIMouseoverData mMouseoverData;
    /// <summary>
    /// Index into lobbyList of the selected lobby, or -1 for none; the row index and lobbyList
    /// index match because row i always shows lobbyList[i].
    /// </summary>
    private int mLobbyIndex = -1;

    /// <summary>
    /// Set by onGuiLoaded and onGuiReloaded, read by SolrovioIsReady.
    /// </summary>
    bool mCoherenetIsLoaded;

    /// <summary>
    /// Indexed by (int)mHighlightItem + 1, so slot 0 belongs to NONE.
    /// </summary>
    UIObjectCostInfo[] tooltips;

    /// <summary>
    /// Builds the layout once; BuildFiltersLayout creates the static filter if needed so each
    /// dropdown can start on its stored value.
    /// </summary>
    public override void Init()
    {

        // Store off the app main
        APP = AppMain.gApp;

        // build UI Layout
        BuildLayout();
        BuildFiltersLayout();
    }

    /// <summary>
    /// Even when the static filter holds earlier choices, the first search here runs with the
    /// unfiltered filter; lobbyFilter is only handed to the Steam manager when the filter panel is
    /// shown or a dropdown changes.
    /// </summary>
    public override void Begin(MainScreenListener parent)
    {
        // Store off the app main
        APP = AppMain.gApp;

        // Set parent that will get the events
        mParent = parent;

        // build UI Layout
        if (lobbyFilter == null) { lobbyFilter = new LobbyFilter(); }
        unfilteredLobbyFilter = new LobbyFilter();
        APP.SteamManager.SetLobbyFilter(unfilteredLobbyFilter);
        // The parent screen, not this listener, is registered; End removes that same object.
        APP.SteamManager.AddLobbyListener(mParent);

        RefreshLobbyList();
        lastRefreshTime = Time.unscaledTime;
    }


    /// <summary>
    /// Join starts interactable only if a lobby is already selected; afterwards UpdateButtonStates
    /// toggles it every FixedUpdate.
    /// </summary>
    void BuildLayout()
    {
        // Create the "Current Lobbies" label
        if (textScreenTitle != null)
            textScreenTitle.text = TEXT("TEXT_FINDLOBBY_TITLE");

        // Create the BACK button
        buttonBack.SetData(this,
                        TEXT("TEXT_FINDLOBBY_BACK"),
                        new GuiActionInfo((int)FindCreateLobbyUIItem.BACK),
                        true);

        // Create the CREATE button
        buttonCreate.SetData(this,
                        TEXT("TEXT_FINDLOBBY_CREATE"),
                        new GuiActionInfo((int)FindCreateLobbyUIItem.CREATE),
                        true);

        // Create the JOIN button
        buttonJoin.SetData(this,
                        TEXT("TEXT_FINDLOBBY_JOIN_LOBBY"),
                        new GuiActionInfo((int)FindCreateLobbyUIItem.JOIN_LOBBY),
                        mLobbyIndex != -1);

        // Create the REFRESH button
        buttonRefresh.SetData(this,
                        TEXT("TEXT_FINDLOBBY_REFRESH_LOBBY_LIST"),
                        new GuiActionInfo((int)FindCreateLobbyUIItem.REFRESH_LOBBY_LIST),
                        true);
    }

    /// <summary>
    /// Chooses the selection from the visible rows: the first active row whose toggle is on, else
    /// the first active row, and forces its toggle on. So whenever any row is visible one is always
    /// selected; with three rows and none on, row 0 becomes selected and mLobbyIndex becomes 0.
    /// </summary>
    void UpdateButtonStates()
    {
        FindLobbyListing selectedList = null;

        if (lobbyListingControls.Count > 0)
        {
            selectedList = lobbyListingControls.FirstOrDefault(lobby => (lobby.toggleControl.isOn && lobby.gameObject.activeInHierarchy));

            if (selectedList == null)
                selectedList = lobbyListingControls.FirstOrDefault(lobby => lobby.gameObject.activeInHierarchy);
        }

        if (lobbyListingControls.Count > 0 && selectedList != null)
        {
            // data2 is the row index given in CreateServerListing, which equals the lobbyList
            // index of the entry the row shows.
            mLobbyIndex = selectedList.actionInfo.data2;
            selectedList.toggleControl.isOn = true;
        }
        else
        {
            // Hidden rows are ignored, so a list of only deactivated rows clears the selection and
            // disables Join.
            mLobbyIndex = -1;
        }

        if (buttonJoin != null)
        {
            buttonJoin.SetInteractable(mLobbyIndex != -1);
        }
    }

    /// <summary>
    /// The time is reset before the null check, so the timer restarts even if no search could be
    /// sent.
    /// </summary>
    void RefreshLobbyList()
    {
        lastRefreshTime = Time.unscaledTime;
        if (APP != null && APP.SteamManager != null)
            APP.SteamManager.SearchForLobbies();
    }

    /// <summary>
    /// Asks for fresh data on the lobbies already listed instead of a new search; unlike
    /// RefreshLobbyList it does not check APP or the Steam manager for null.
    /// </summary>
    void RefreshLobbyData()
    {
        lastRefreshTime = Time.unscaledTime;
        APP.SteamManager.RefreshLobbyData(lobbyList);

    }

    /// <summary>
    /// Unknown and any value not listed both give an empty string.
    /// </summary>
    string GetLobbyKindString(MLobbyEntry.LobbyKind type)
    {
        switch (type)
        {
            case MLobbyEntry.LobbyKind.Unknown: return string.Empty;
            case MLobbyEntry.LobbyKind.Friends: return TEXT("TEXT_FINDLOBBY_LOBBY_TYPE_FRIEND");
            case MLobbyEntry.LobbyKind.Public: return TEXT("TEXT_FINDLOBBY_LOBBY_TYPE_PUBLIC");
        }
        return string.Empty;
    }

    /// <summary>
    /// Reuses row objects: row i is updated in place if it exists, new rows are spawned only when
    /// the list outgrows the existing controls, and surplus rows are hidden rather than destroyed
    /// so later longer lists can reuse them.
    /// </summary>
    void BuildLobbyListData()
    {
        // Verify this has been created
        if (lobbyList == null || serverListStack == null)
            return;

        if (textNumberOfServers != null && lobbyList != null)
        {
            // The count text is built from a literal, while the empty case uses a localized
            // string.
            if (lobbyList.Count > 0) { textNumberOfServers.text = lobbyList.Count.ToString() + " Lobbies Found"; }
            else { textNumberOfServers.text = TEXT("TEXT_FINDLOBBY_LOOKING_FOR_SERVERS"); }
        }

        for (int i = 0; i < lobbyList.Count; i++)
        {
            MFindLobbyEntry entry = lobbyList[i];

            // The ping is scaled by 1000 and truncated to an int, so 0.0456 becomes "45"; anything
            // that truncates to 0, including an entry with no ping yet, shows as "-".
            string strPing = (((int)(entry.averagePingTime * 1000.0f))).ToString();

            if (i >= lobbyListingControls.Count)
            {
                CreateServerListing(entry.Name, entry.NumPlayersInLobby, entry.MaxPlayers, strPing == "0" ? "-" : strPing, i);
            }
            else
            {
                lobbyListingControls[i].SetText(entry.Name, entry.NumPlayersInLobby, entry.MaxPlayers, strPing == "0" ? "-" : strPing);
                lobbyListingControls[i].gameObject.SetActive(true);
            }
        }

        // Hides every row past the current list length, e.g. with five rows and three lobbies rows
        // 3 and 4 are deactivated.
        lobbyListingControls.Skip(lobbyList.Count).ForEach(lobby => lobby.gameObject.SetActive(false));

        // Drops a selection that now points past the end, e.g. index 4 with three lobbies becomes
        // -1; UpdateButtonStates picks a visible row again on the next FixedUpdate.
        if (mLobbyIndex != -1 && (mLobbyIndex + 1) > lobbyList.Count)
            mLobbyIndex = -1;
    }

    /// <summary>
    /// Appends a label and a dropdown per filter to the grid, so the grid order follows the order
    /// of these blocks. In every dropdown value 0 means Any, and the value an option carries is
    /// exactly what OnClick stores in lobbyFilter, so each dropdown can open on the filter's stored
    /// value.
    /// </summary>
    void BuildFiltersLayout()
    {
        if (lobbyFilter == null)
            lobbyFilter = new LobbyFilter();

        var optionsMap = new List<DropdownOption>();

        // Max players: value 0 is Any and values 1 to 7 are labelled 2 to 8, so the label is
        // always value + 1.
        optionsMap.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.MAX_PLAYERS_FILTER, 0)));

        for (int i = 1; i < 8; i++)
            optionsMap.Add(new DropdownOption((i + 1).ToString(), new GuiActionInfo((int)FindCreateLobbyUIItem.MAX_PLAYERS_FILTER, i)));
        
        IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_MAX_PLAYERS_FILTER"), filterOptionsGrid.gameObject);
        IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.MAX_PLAYERS_FILTER), optionsMap, lobbyFilter.maxPlayers, filterOptionsGrid.gameObject);

        // Build AI Players Filter
        {
            var options = new List<DropdownOption>();

            // AI players: 0 is Any, 1 is No, 2 is Yes.
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.AI_PLAYERS_FILTER, 0)));
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_NO"), new GuiActionInfo((int)FindCreateLobbyUIItem.AI_PLAYERS_FILTER, 1)));
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_YES"), new GuiActionInfo((int)FindCreateLobbyUIItem.AI_PLAYERS_FILTER, 2)));

            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_AI_PLAYERS_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.AI_PLAYERS_FILTER), options, lobbyFilter.wantAIPlayers, filterOptionsGrid.gameObject);
        }

        // Build Map Size Filter
        {
            var options = new List<DropdownOption>();

            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.MAP_SIZE_FILTER, 0)));

            // Info-driven options are shifted past the fixed entries, so an info with miType 3
            // gets value 4 here, where Any takes 0.
            int startOffset = options.Count;
            options.AddRange(APP.infos().mapSizes()
                .Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)FindCreateLobbyUIItem.MAP_SIZE_FILTER, startOffset + info.miType))));
        
            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_MAP_SIZE_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.MAP_SIZE_FILTER), options, lobbyFilter.mapSize, filterOptionsGrid.gameObject);
        }

        // Build Terrain Type Filter
        {
            var options = new List<DropdownOption>();

            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.TERRAIN_TYPE_FILTER, 0)));
            // Terrain has two fixed entries, Any at 0 and Random at 1, so startOffset is 2 and a
            // terrain class with miType 0 gets value 2.
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_RANDOM"), new GuiActionInfo((int)FindCreateLobbyUIItem.TERRAIN_TYPE_FILTER, 1)));

            int startOffset = options.Count;
            options.AddRange(APP.infos().terrainClasses()
                .Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)FindCreateLobbyUIItem.TERRAIN_TYPE_FILTER, startOffset + info.miType))));
        
            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_TERRAIN_TYPE_FILTER"), filterOptionsGrid.gameObject);
            // From here on each dropdown's own action also carries the current filter value as
            // data2.
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.TERRAIN_TYPE_FILTER, lobbyFilter.terrainClass), options, lobbyFilter.terrainClass, filterOptionsGrid.gameObject);
        }

        // Build Resource Minimum Filter
        {
            var options = new List<DropdownOption>();

            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.RESOURCE_MIN_FILTER, 0)));

            int startOffset = options.Count;
            options.AddRange(APP.infos().resourceMinimums()
                .Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)FindCreateLobbyUIItem.RESOURCE_MIN_FILTER, startOffset + info.miType))));

            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_RESOURCE_MIN_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.RESOURCE_MIN_FILTER, lobbyFilter.resourceMinimum), options, lobbyFilter.resourceMinimum, filterOptionsGrid.gameObject);
        }

        // Build Resource Presence Filter
        {
            var options = new List<DropdownOption>();

            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.RESOURCE_PRESENCE_FILTER, 0)));

            int startOffset = options.Count;
            options.AddRange(APP.infos().resourcePresences()
                .Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)FindCreateLobbyUIItem.RESOURCE_PRESENCE_FILTER, startOffset + info.miType))));

            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_RESOURCE_PRESENCE_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.RESOURCE_PRESENCE_FILTER, lobbyFilter.resourcePresence), options, lobbyFilter.resourcePresence, filterOptionsGrid.gameObject);
        }

        // Build Latitude Filter
        {
            var options = new List<DropdownOption>();

            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.LATITUDE_FILTER, 0)));

            int startOffset = options.Count;
            options.AddRange(APP.infos().latitudes()
                .Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)FindCreateLobbyUIItem.LATITUDE_FILTER, startOffset + info.miType))));

            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_LATITUDE_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.LATITUDE_FILTER, lobbyFilter.latitude), options, lobbyFilter.latitude, filterOptionsGrid.gameObject);
        }

        // Build Game Speed Filter
        {
            var options = new List<DropdownOption>();

            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_SPEED_FILTER, 0)));

            int startOffset = options.Count;
            options.AddRange(APP.infos().gameSpeeds()
                .Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_SPEED_FILTER, startOffset + info.miType))));

            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_GAME_SPEED_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_SPEED_FILTER, lobbyFilter.gameSpeed), options, lobbyFilter.gameSpeed, filterOptionsGrid.gameObject);
        }

        // Build Game Option Filters
        foreach (var gameOption in APP.infos().gameOptions())
        {
            var options = new List<DropdownOption>();
        
            // For game options data2 is the option type and data3 the choice (0 Any, 1 No, 2 Yes);
            // lobbyFilter.gameOptions is indexed by that type.
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_OPTIONS_FILTER, gameOption.miType, 0)));
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_NO"), new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_OPTIONS_FILTER, gameOption.miType, 1)));
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_YES"), new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_OPTIONS_FILTER, gameOption.miType, 2)));

            IxretecUI.createLabel(TEXT(gameOption.meName), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.GAME_OPTIONS_FILTER, gameOption.miType), options, lobbyFilter.gameOptions[gameOption.miType], filterOptionsGrid.gameObject);
        }

        // Build LobbyType Filter
        {
            var options = new List<DropdownOption>();
        
            // Lobby type: 0 is Any, 1 is Public, 2 is Friends.
            options.Add(new DropdownOption(TEXT("TEXT_GENERIC_ANY"), new GuiActionInfo((int)FindCreateLobbyUIItem.LOBBY_TYPE_FILTER, 0)));
            options.Add(new DropdownOption(TEXT("TEXT_FINDLOBBY_LOBBY_TYPE_PUBLIC"), new GuiActionInfo((int)FindCreateLobbyUIItem.LOBBY_TYPE_FILTER, 1)));
            options.Add(new DropdownOption(TEXT("TEXT_FINDLOBBY_LOBBY_TYPE_FRIEND"), new GuiActionInfo((int)FindCreateLobbyUIItem.LOBBY_TYPE_FILTER, 2)));

            IxretecUI.createLabel(TEXT("TEXT_FINDLOBBY_LOBBY_TYPE_FILTER"), filterOptionsGrid.gameObject);
            IxretecUI.createDropdownControl(this, new GuiActionInfo((int)FindCreateLobbyUIItem.LOBBY_TYPE_FILTER, lobbyFilter.lobbyType), options, lobbyFilter.lobbyType, filterOptionsGrid.gameObject);
        }
        
    }

    /// <summary>
    /// Unregisters the parent listener added in Begin, checking the app and Steam manager for null
    /// first.
    /// </summary>
    public override void End()
    {
        if (AppMain.gApp != null && AppMain.gApp.SteamManager != null)
        {
            AppMain.gApp.SteamManager.RemoveLobbyListener(mParent);
        }
    }

    /// <summary>
    /// Runs in a fixed order: selection and Join state from the current rows, scrollbar visibility,
    /// timed refresh, ping polling, then the row rebuild, so a rebuild's effect on the selection is
    /// only picked up on the next step.
    /// </summary>
    public override void FixedUpdate()
    {
        UpdateButtonStates();

        RectTransform scrollRectTransform = (RectTransform)serverScrollRect.transform;

        // The scrollbar shows only when the content is taller than the viewport by sizeDelta
        // height.
        serverScrollRect.verticalScrollbar.gameObject.SetActive(serverScrollRect.content.sizeDelta.y > scrollRectTransform.sizeDelta.y);

        // With the 2 second default and the last refresh at 10.0, this fires on the first step
        // after 12.0; an empty or missing list triggers a new search, a filled one a data refresh,
        // and both reset lastRefreshTime.
        if (Time.unscaledTime > (lastRefreshTime + emptyLobbyListRefreshTime))
        {
            if (lobbyList == null || lobbyList.Count == 0)
            {
                RefreshLobbyList();
            }
            else
            {
                RefreshLobbyData();
            }
        }

        // Polled every step; lobbyList may still be null here before any results have arrived.
        if (APP != null && APP.SteamManager != null)
            APP.SteamManager.CheckForPingResponse(lobbyList);

        // Set on filter changes and GUI reload; this step only clears it.
        if (mLobbyFilterDirty)
        {
            mLobbyFilterDirty = false;
        }

        if (mMouseoverDirty)
        {
            mMouseoverDirty = false;
        }

        if (mLobbyDataDirty)
        {
            BuildLobbyListData();
            mLobbyDataDirty = false;
        }
    }

    /// <summary>
    /// Only a successful entry switches to the lobby screen; a failure leaves the player on this
    /// list.
    /// </summary>
    public override void OnLobbyEntered(bool result)
    {
        if (result)
        {
            mParent.SwitchScreens(MainScreenListener.MenuScreen.Lobby);
        }
    }

    /// <summary>
    /// The parameter shadows the field, so the sort applies to the incoming list and this.lobbyList
    /// is rebuilt from it, with higher KindOfLobby values first. Every entry is pinged once as it
    /// is added; mLobbyIndex is kept, so after a new search it can point at a different lobby.
    /// </summary>
    public override void OnGetLobbyList(List<MLobbyEntry> lobbyList)
    {
        lobbyList = lobbyList.OrderByDescending(lobby => lobby.KindOfLobby).ToList();
        this.lobbyList = new List<MFindLobbyEntry>();

        foreach (MLobbyEntry info in lobbyList)
        {
            MFindLobbyEntry entry = new MFindLobbyEntry(info);
            APP.SteamManager.SendLobbyPing(entry);
            this.lobbyList.Add(entry);
        }
        mLobbyDataDirty = true;
    }

    /// <summary>
    /// Merges one lobby's update into lobbyList. didChange only becomes true when an entry is
    /// updated, added or removed, and that result becomes the dirty flag for the row rebuild.
    /// </summary>
    public override void OnLobbyDataUpdate(LobbyDataUpdate_t result)
    {
        const bool didUpdate = true;
        bool didChange = false;

        if (result.m_bSuccess == 1)
        {

            if (lobbyList == null)
            {
                lobbyList = new List<MFindLobbyEntry>();
            }

            // A null entry or one with MaxPlayers of 0 is treated as not listable and is removed
            // below.
            MLobbyEntry mLobbyEntry = APP.SteamManager.GetLobbyInfoAndFilter(new CSteamID(result.m_ulSteamIDLobby));

            if (mLobbyEntry != null && mLobbyEntry.MaxPlayers > 0)
            {
                bool updated = false;

                for (int i = 0; i < lobbyList.Count; i++)
                {
                    // Matched by LobbyID, so the entry keeps its position and its ping data while
                    // its values are overwritten.
                    if (lobbyList[i].LobbyID == mLobbyEntry.LobbyID)
                    {
                        lobbyList[i].CopyValues(mLobbyEntry);
                        didChange |= didUpdate;
                        updated = true;
                        break;
                    }
                }

                if (!updated)
                {
                    // Once the list holds MaxLobbiesInList entries, newly reported lobbies are
                    // dropped rather than replacing existing ones.
                    if (lobbyList.Count < APP.SteamManager.MaxLobbiesInList)
                    {
                        MFindLobbyEntry entry = new MFindLobbyEntry(mLobbyEntry);
                        APP.SteamManager.SendLobbyPing(entry);
                        lobbyList.Add(entry);
                        didChange |= didUpdate;
                    }
                }

                // Re-sorts after updates so KindOfLobby ordering holds; a list of one needs no
                // sort.
                if (lobbyList.Count > 1)
                {
                    lobbyList = lobbyList.OrderByDescending(lobby => lobby.KindOfLobby).ToList();
                }
            }
            else
            {
                // Hard to tell what happend since it just told us there was new data for this lobby.
                didChange |= RemoveLobbyFromList(new CSteamID(result.m_ulSteamIDLobby));
            }
        }
        else
        {
            if (lobbyList != null && lobbyList.Count > 0)
            {
                // All we know is this lobby id is invalid... so lets clear it off!
                didChange |= RemoveLobbyFromList(new CSteamID(result.m_ulSteamIDLobby));
            }
        }

        mLobbyDataDirty = didChange;
    }

    /// <summary>
    /// Removes every entry with that ID and reports whether any was removed, so an unknown ID
    /// leaves the dirty flag false.
    /// </summary>
    private bool RemoveLobbyFromList(CSteamID lobbyID)
    {
        return lobbyList.RemoveAll(l => l.LobbyID == lobbyID) > 0;
    }

    /// <summary>
    /// Picks the tooltip for the highlighted item; for a game option filter the title and
    /// description are replaced with that option's localized name and a localized prefix before its
    /// description.
    /// </summary>
    UIMouseoverData GetMouseoverData()
    {
        mMouseoverData.highlight = tooltips[(int)mHighlightItem + 1];
        if (mHighlightItem == FindCreateLobbyUIItem.GAME_OPTIONS_FILTER)
        {
            InfoGameOption info = APP.infos().gameOption((GameOptionType)mHighlightData1);
            mMouseoverData.highlight.title = TEXT(info.meName);
            mMouseoverData.highlight.description = TEXT("TEXT_FINDLOBBY_FILTER_LOBBIES_BY") + TEXT(info.meDescription);
        }
        return mMouseoverData;
    }

    /// <summary>
    /// Only records the friend and lobby IDs in the dialog's static fields and raises its display
    /// flag; the join itself is left to that dialog.
    /// </summary>
    public override void OnGameLobbyJoinRequested(Steamworks.GameLobbyJoinRequested_t request)
    {
        JoinLobbyDialog.friendID = request.m_steamIDFriend;
        JoinLobbyDialog.lobbyID = request.m_steamIDLobby;
        JoinLobbyDialog.displayDialog = true;
    }

    /// <summary>
    /// Records the item and data1 for GetMouseoverData and marks the mouseover as needing update.
    /// </summary>
    void setHighlighted(FindCreateLobbyUIItem item, int data1, int data2)
    {
        mHighlightItem = item;
        mHighlightData1 = data1;
        mMouseoverDirty = true;
    }

    bool SolrovioIsReady()
    {
        return mCoherenetIsLoaded;
    }

    public override void onGuiLoaded()
    {
        mCoherenetIsLoaded = true;
    }
    /// <summary>
    /// Marks lobby data and filter as dirty so the rows are rebuilt on the next FixedUpdate after a
    /// GUI reload.
    /// </summary>
    public override void onGuiReloaded()
    {
        mLobbyDataDirty = true;
        mLobbyFilterDirty = true;
        mCoherenetIsLoaded = true;
    }

    /// <summary>
    /// The base class handles the click first; data1 then selects the action. Every filter case
    /// follows one pattern: ignore a repeat of the current value, store the new one in the static
    /// filter, hand it to the Steam manager and start a new search.
    /// </summary>
    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnClick(actionInfo, rect);
        FindCreateLobbyUIItem item = (FindCreateLobbyUIItem)actionInfo.data1;

        switch (item)
        {
            case FindCreateLobbyUIItem.FILTER_LOBBIES:
                // Toggles the filter panel, then searches with the unfiltered filter when it is
                // hidden or with lobbyFilter when it is shown, so hiding the panel drops the
                // filters without losing the stored choices.
                filterOptionsPanel.SetActive(filterOptionsPanel.activeSelf == false);

                if (filterOptionsPanel.activeSelf == false)
                    APP.SteamManager.SetLobbyFilter(unfilteredLobbyFilter);
                else
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);

                mLobbyFilterDirty = true;
                RefreshLobbyList();

                break;

            case FindCreateLobbyUIItem.REFRESH_LOBBY_LIST:
                RefreshLobbyList();
                break;
            case FindCreateLobbyUIItem.JOIN_LOBBY:
                // Bounds-checked against lobbyList since the selection can lag behind list
                // changes; joining sets the default handicap and team -1 and marks the member
                // settings dirty before the join request.
                if (mLobbyIndex >= 0 && mLobbyIndex < lobbyList.Count)
                {
                    APP.SteamManager.lobbyMemberSettings.Handicap = (sbyte)APP.infos().Globals.DEFAULT_HANDICAP;
                    APP.SteamManager.lobbyMemberSettings.TeamNumber = -1;
                    APP.SteamManager.lobbyMemberSettings.IsDirty = true;
                    APP.SteamManager.JoinLobby(lobbyList[mLobbyIndex].LobbyID);
                }
                break;
            case FindCreateLobbyUIItem.OBSERVE_LOBBY:
                if (mLobbyIndex >= 0 && mLobbyIndex < lobbyList.Count)
                {
                    // Same as JOIN_LOBBY except the handicap is set to -2 instead of the default.
                    APP.SteamManager.lobbyMemberSettings.Handicap = -2;
                    APP.SteamManager.lobbyMemberSettings.TeamNumber = -1;
                    APP.SteamManager.lobbyMemberSettings.IsDirty = true;
                    APP.SteamManager.JoinLobby(lobbyList[mLobbyIndex].LobbyID);
                }
                break;
            case FindCreateLobbyUIItem.MAX_PLAYERS_FILTER:
                if (lobbyFilter.maxPlayers != actionInfo.data2)
                {
                    lobbyFilter.maxPlayers = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.AI_PLAYERS_FILTER:
                if (lobbyFilter.wantAIPlayers != actionInfo.data2)
                {
                    lobbyFilter.wantAIPlayers = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.MAP_SIZE_FILTER:
                if (lobbyFilter.mapSize != actionInfo.data2)
                {
                    lobbyFilter.mapSize = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.TERRAIN_TYPE_FILTER:
                if (lobbyFilter.terrainClass != actionInfo.data2)
                {
                    lobbyFilter.terrainClass = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.RESOURCE_MIN_FILTER:
                if (lobbyFilter.resourceMinimum != actionInfo.data2)
                {
                    lobbyFilter.resourceMinimum = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.RESOURCE_PRESENCE_FILTER:
                if (lobbyFilter.resourcePresence != actionInfo.data2)
                {
                    lobbyFilter.resourcePresence = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.LATITUDE_FILTER:
                if (lobbyFilter.latitude != actionInfo.data2)
                {
                    lobbyFilter.latitude = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.GAME_SPEED_FILTER:
                if (lobbyFilter.gameSpeed != actionInfo.data2)
                {
                    lobbyFilter.gameSpeed = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.GAME_OPTIONS_FILTER:
                // Game options compare and store data3 at index data2 instead of data2 alone.
                if (lobbyFilter.gameOptions[actionInfo.data2] != actionInfo.data3)
                {
                    lobbyFilter.gameOptions[actionInfo.data2] = actionInfo.data3;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.LOBBY_TYPE_FILTER:
                if (lobbyFilter.lobbyType != actionInfo.data2)
                {
                    lobbyFilter.lobbyType = actionInfo.data2;
                    APP.SteamManager.SetLobbyFilter(lobbyFilter);
                    RefreshLobbyList();
                    mLobbyFilterDirty = true;
                }
                break;
            case FindCreateLobbyUIItem.CREATE:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.CreateLobby);
                break;
            case FindCreateLobbyUIItem.BACK:
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Multiplayer);
                break;
        }
    }

    /// <summary>
    /// A click on a disabled lobby-list item joins the selected lobby with the same settings as the
    /// Join button.
    /// </summary>
    public override void OnDisabledClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnDisabledClick(actionInfo, rect);
        FindCreateLobbyUIItem item = (FindCreateLobbyUIItem)actionInfo.data1;

        switch (item)
        {
            case FindCreateLobbyUIItem.LOBBY_LIST:
                if (mLobbyIndex >= 0 && mLobbyIndex < lobbyList.Count)
                {
                    APP.SteamManager.lobbyMemberSettings.Handicap = (sbyte)APP.infos().Globals.DEFAULT_HANDICAP;
                    APP.SteamManager.lobbyMemberSettings.TeamNumber = -1;
                    APP.SteamManager.lobbyMemberSettings.IsDirty = true;
                    APP.SteamManager.JoinLobby(lobbyList[mLobbyIndex].LobbyID);
                }
                break;
        }
    }

    /// <summary>
    /// Only the toggle being switched on updates the selection; off events are ignored, since the
    /// toggle group turns another toggle on alongside them.
    /// </summary>
    public override void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue)
    {
        base.OnToggleChange(actionInfo, rect, newValue);
        FindCreateLobbyUIItem item = (FindCreateLobbyUIItem)actionInfo.data1;

        switch (item)
        {
            case FindCreateLobbyUIItem.LOBBY_LIST:
                if (newValue)
                {
                    mLobbyIndex = actionInfo.data2;
                    // Marks the rows for rebuild on the next FixedUpdate.
                    mLobbyDataDirty = true;
                }
                break;
        }
    }

    /// <summary>
    /// Spawns a listing row under the list stack. If the spawned asset has no FindLobbyListing it
    /// is destroyed and no row is added, so the next rebuild tries that index again.
    /// </summary>
    void CreateServerListing(string strName, int iNumPlayers, int iMaxPlayers, string strPing, int serverIndex)
    {
        GameObject obj = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_FINDLOBBY_SERVER_LISTING, serverListStack.gameObject);
        FindLobbyListing listing = obj.GetComponent<FindLobbyListing>();

        if (listing == null)
        {
            Destroy(obj);
            return;
        }

        // Set the action attribute
        GuiActionInfo actionInfo = new GuiActionInfo((int)FindCreateLobbyUIItem.LOBBY_LIST, serverIndex);
        // data2 holds the row index; UpdateButtonStates and OnToggleChange read it back as the
        // lobbyList index of the selection.
        listing.actionInfo = actionInfo;

        // Set the text
        listing.SetText(strName, iNumPlayers, iMaxPlayers, strPing);

        // Set the Toggle Action
        listing.toggleControl.setData(this, null, false, true, actionInfo);
        // Add to the toggle group
        listing.toggleControl.group = serverListStack;

        // Registering with the group keeps at most one listing toggle on at a time.
        serverListStack.RegisterToggle(listing.toggleControl.toggle);

        // Add it to the list
        lobbyListingControls.Add(listing);
    }
}
