/*
 * Runs the multiplayer lobby screen: Init builds the option controls and a fixed pool of eight
 * player rows and eight empty-slot rows, and Begin reads the current lobby from the Steam manager.
 * Update reads lobby messages for kicks and game start, rebuilds the member list and AI rows, and
 * recomputes what is stopping the game from starting. FixedUpdate pushes lobbySettings into the
 * controls, tracks changes of lobby ownership and, for non-hosts, adopts settings the host has
 * changed. The host owns the shared settings and the AI team numbers and writes them to the lobby,
 * while other members read them back. Init must run before Begin, because Init sets APP, which
 * Begin and everything after it use. A game starts either directly through NetworkP2P or, in
 * internal builds, through a stand-alone server connection that Update waits for.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

using Steamworks;
using OffworldInterfaces;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LobbyScreenListener : GameSetupScreenListener
{
    /// <summary>
    /// Visual state of one player row, chosen in FillInLobbyMembersData. LOBBY_HOST wins over
    /// OBSERVER when the member owns the lobby, and NONE blanks a row that is not in use.
    /// </summary>
    public enum PlayerDisplayState
    {
        NONE = 0,
        LOBBY_HOST,
        NORMAL_PLAYER,
        AI_PLAYER,
        OBSERVER
    }

    /// <summary>
    /// Written only in this class: set in BuildLobbyData and flipped in FixedUpdate when the Steam
    /// manager reports a change of ownership. The read-only property keeps other classes from
    /// changing it.
    /// </summary>
    private bool isLobbyOwnerInternal;

    public bool isLobbyOwner
    {
        get { return isLobbyOwnerInternal; }
    }

    /// <summary>
    /// Overwritten on every Update by ReadLobbyMessages. When it is true, Update leaves the lobby
    /// and returns to the find-lobby screen.
    /// </summary>
    private bool beenKicked;
    /// <summary>
    /// Set when this user starts the game or leaves. While it is true, Update still reads messages
    /// and still waits for the stand-alone server, but it no longer rebuilds the member list or the
    /// ready status.
    /// </summary>
    private bool leavingLobby;

    /// <summary>
    /// Length in seconds of the host's start lockout. It is set in OnClick when the host changes
    /// handicap while everyone is ready. Example: a change at unscaled time 10.0 gives a
    /// coolDownTimer of 13.0.
    /// </summary>
    const float COOLDOWN_TIME = 3.0f;

    public UnityEngine.UI.Text screenTitle;
    public UnityEngine.UI.Text textLobbyReadyStatus;

    public GameObject stackGameOptions;
    public GameObject stackPlayers;
    public GameObject stackButtons;

    /// <summary>
    /// Prefab rows cloned by CreatePlayerListing and CreateEmptySlot. BuildLayout hides the
    /// templates after cloning, so only the clones show.
    /// </summary>
    public LobbyPlayerListing lobbyPlayerTemplate;
    public LobbyPlayerListing emptySlotTemplate;

    public Sprite avatarAISprite;

    public LobbyPlayerStateInfo playerStateNone;
    public LobbyPlayerStateInfo playerStateReady;
    public LobbyPlayerStateInfo playerStateNotReady;
    public LobbyPlayerStateInfo playerStateHost;
    public LobbyPlayerStateInfo playerStateAI;
    public LobbyPlayerStateInfo playerStateObserver;

    public ToggleControl toggleReady;

    public ChatControl chatControl;
    public InputField inputChat;
    public GameObject stackChatMessages;

    public GameObject screenControlsLayout;
    public GameObject playReadyLayout;

    public Sprite backSprite;
    public Sprite inviteFriendsSprite;

    /// <summary>
    /// Starts out invalid. Internal builds fill it lazily from RakNetManager in UpdateUIControls
    /// until a valid ID comes back, and the stand-alone start button stays disabled until then.
    /// </summary>
    private CombinedID standAloneServerID = new CombinedID(0);

    private TextButton buttonBack;
    private TextButton buttonInviteFriends;
    public TextButton buttonStartGame;

    private DropdownControl dropdownMapSize;
    private DropdownControl dropdownTerrainType;

    private TextButton gameRulesButton;

    private TextButton playGameOnStandAloneServer;

    private ToggleControl toggleAIPlayers;

    /// <summary>
    /// One toggle for each priority multiplayer option, keyed by its info. UpdateUIControls copies
    /// lobbySettings.GameOptions(miType) into each toggle on every fixed step.
    /// </summary>
    private Dictionary<InfoGameOption, ToggleControl> toggleDynamicOptions = new Dictionary<InfoGameOption, ToggleControl>();

    /// <summary>
    /// Indexed by row. Human members fill rows 0 to Count-1, with the local user always in row 0
    /// after BuildLobbyMemberListData, and AI players fill the rows after them.
    /// </summary>
    private List<LobbyPlayerListing> playerListings = new List<LobbyPlayerListing>();
    /// <summary>
    /// Placeholder rows labelled as empty. FillInLobbyMembersData shows them only when AI players
    /// are off, so the lobby's unused seats stay visible.
    /// </summary>
    private List<LobbyPlayerListing> emptySlots = new List<LobbyPlayerListing>();

    private PopupGameRules popupGameRules;
    private PopupLobbyInviteFriends popupInviteFriends;

    /// <summary>
    /// The host edits this copy and pushes each change through the Steam manager. Non-hosts replace
    /// it with the lobby's own info in FixedUpdate whenever the two differ.
    /// </summary>
    private MLobbyEntry lobbySettings;

    /// <summary>
    /// One team number per AI seat. Entry i matches AI seat i in the lobby data, as written by
    /// UpdateAIteamNumber(i, ...). It is null after OnDisable until BuildLobbyData rebuilds it.
    /// </summary>
    private List<sbyte> AIplayersTeam;

    /// <summary>
    /// Holds the member chosen for a kick while the confirmation popup is open. confirmedKick reads
    /// it, and cleanupKick sets it back to Nil.
    /// </summary>
    private CSteamID kickTarget = CSteamID.Nil;

    /// <summary>
    /// Maps each terrain dropdown position to its terrain type, so UpdateUIControls can turn
    /// lobbySettings.TerrainClassIndex back into a position.
    /// </summary>
    private List<TerrainClassType> terrainClassIndexes = new List<TerrainClassType>();

    /// <summary>
    /// While true, the next Update rebuilds the status text and the start button through
    /// BuildPlayData. It starts true so the first frame builds them.
    /// </summary>
    private bool mLobbyReadyPlayDirty = true;

    /// <summary>
    /// Replaced on every Update from the Steam manager. After BuildLobbyMemberListData the local
    /// user is first in the list.
    /// </summary>
    private List<MLobbyMember> lobbyMembers = new List<MLobbyMember>();

    /// <summary>
    /// Friends of the local user who are not in this lobby. It is rebuilt each time the invite list
    /// is made.
    /// </summary>
    List<CSteamID> friendsList;

    /// <summary>
    /// The first check that blocks a start, as returned by getStartGameObstacle. The checks run in
    /// a fixed order, so only one obstacle is reported at a time.
    /// </summary>
    enum Obstacle
    {
        NONE = 0,
        NOT_ENOUGH_PLAYERS,
        ACTIVE_PLAYER_NOT_READY,
        OTHER_PLAYERS_NOT_READY,
        TOO_FEW_TEAMS,
        /// <summary>
        /// Sentinel that getStartGameObstacle never returns, so the first comparison in Update
        /// always counts as a change.
        /// </summary>
        THIS_VARIABLE_NEEDS_INITIALIZATION
    };

    Obstacle lastObstacle = Obstacle.THIS_VARIABLE_NEEDS_INITIALIZATION;

    /// <summary>
    /// Set up for MULTIPLAYER in Init, refreshed from lobbySettings in BuildLobbyData and after the
    /// rules popup, and handed to the rules popup when it is built.
    /// </summary>
    SecondarySettings secondarySettings = new SecondarySettings();

    /// <summary>
    /// Computed in BuildPlayData. It is true only for the host when there is no obstacle and no
    /// cooldown. It gates both start clicks and the start button's tooltip.
    /// </summary>
    bool canStartGame;

    /// <summary>
    /// Set when a non-host using RakNet gets the start message, or when the host connects to the
    /// stand-alone server. While it is set, Update returns early every frame until the connection
    /// is up.
    /// </summary>
    bool waitForConnectionToStandAloneServer;
    /// <summary>
    /// Server ID handed to RakNetManager.SetServer in Begin. It is separate from
    /// standAloneServerID, which the stand-alone start path uses.
    /// </summary>
    CombinedID testingStandAloneServerID = new CombinedID( "203.0.113.10", 25001);
    /// <summary>
    /// Absolute Time.unscaledTime deadline for the start lockout. A value of 0 means no cooldown is
    /// running.
    /// </summary>
    float coolDownTimer;

    /// <summary>
    /// The value travels as GuiActionInfo.data1 on every control, and OnClick, OnHover,
    /// OnToggleChange and onContextMenuSelected cast it back. Because the values are stored as ints
    /// in prefabs and actions, the order matters: NONE is -1, so HANDICAP is 0.
    /// </summary>
    public enum LobbyUIItem
    {
        NONE = -1,
        HANDICAP, // used by:  prefab Lobby_Player_Layout
        MAP_SIZE, // used by:  prefab Game_Rules_Header_Layout
        TERRAIN_TYPE, // used by:  prefab Game_Rules_Header_Layout
        AI_PLAYERS, // used by:  prefab Game_Rules_Left_Header_Layout
        GAME_OPTION, // used by:  prefab Game_Rules_Left_Header_Layout
        CHANGE_GAME_OPTIONS, // used by:  prefab Game_Rules_Footer_Layout
        LOG_FILE, // used by:  prefab Lobby_Play_Ready_Layout
        TEAM, // used by:  prefab Lobby_Player_Layout
        KICK, // used by: which is a context menu item dynamically built from a list of items that are buttons
        CHAT, // used by:  prefab Lobby_Chat_Control
        READY, // used by:  prefab Lobby_Play_Ready_Layout
        START_GAME, // used by:  prefab Lobby_Play_Ready_Layout
        INVITE_FRIENDS, // used by:  prefab Lobby_Screen_Controls_Layout
        INVITE, // used by:  prefab Lobby_Invite_List_Item_Control
        CANCEL_INVITE, // used by:  prefab Lobby_Invite_List_Item_Control
        BACK, // used by: prefab Lobby_Screen_Controls_Layout
        START_GAME_STAND_ALONE_SERVER,// used by:  prefab Lobby_Play_Ready_Layout
        NUM_ITEMS
    };

    /// <summary>
    /// Clears per-visit state so the next visit starts fresh. The dirty flag goes back on, the
    /// member list becomes empty, the AI teams and friends are dropped, the chat is cleared and
    /// every row is blanked.
    /// </summary>
    private void OnDisable()
    {
        mLobbyReadyPlayDirty = true;

        // An empty list rather than null, so the next BuildLobbyMemberListData takes its update
        // branch with no old members to compare. No change messages are posted for the members
        // already present.
        lobbyMembers = new List<MLobbyMember>();
        AIplayersTeam = null;
        friendsList = null;

        chatControl.ClearMessages();
        ResetAllPlayerListings();
    }

    /// <summary>
    /// Registers the parent as the lobby listener, which End removes again. It then reads the lobby
    /// and sets timeScale back to 1 so the screen's timing runs at normal speed.
    /// </summary>
    public override void Begin(MainScreenListener parent)
    {
        mParent = parent;
        APP.SteamManager.AddLobbyListener(mParent);
        APP.SteamManager.lobbySettings.NumPlayersInLobby = 1;

        waitForConnectionToStandAloneServer = false;
        // Has to run before the first Update, because FillInLobbyMembersData and the team code
        // read lobbySettings and AIplayersTeam.
        BuildLobbyData();
        APP.RakNetManager.SetServer(testingStandAloneServerID);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Caches the app and builds every control once. Chat submissions from the input field's
    /// onEndEdit go to onSubmitText.
    /// </summary>
    public override void Init()
    {
        APP = AppMain.gApp;

        secondarySettings.Init(SecondarySettings.SecondarySettingsType.MULTIPLAYER);
        BuildLayout();

        chatControl.inputMessageField.onEndEdit.AddListener(onSubmitText);
    }

    /// <summary>
    /// Refreshes the lobby snapshot and the ownership flag. The host either computes fresh AI team
    /// numbers or clears the AI entries in the lobby, while a non-host reads the AI team numbers
    /// back from the lobby data. Resets the kick, leave and cooldown state.
    /// </summary>
    private void BuildLobbyData()
    {
        lobbySettings = APP.SteamManager.GetLobbyInfo();

        APP.SteamManager.InitializeLobbyMemberSettings();


        isLobbyOwnerInternal = APP.SteamManager != null && APP.SteamManager.IsLobbyOwner();

        beenKicked = false;
        leavingLobby = false;

        if (isLobbyOwner)
        {
            if (lobbySettings.WantAIplayers)
            {
                SetupAIplayerTeamNumbers();
            }
            else
            {
                ClearAIplayerTeamNumbersOnSteam();
            }
        }
        else
        {
            GetAIteamNumbersFromLobbyData();
        }

        // The replay choice comes from the Steam manager's local settings, not from the lobby
        // info. FixedUpdate copies it into every incoming settings object, so a difference in the
        // replay choice never shows up as a lobby change.
        lobbySettings.WantReplayFile = APP.SteamManager.lobbySettings.WantReplayFile;

        // Keeps the rules popup's starting values in line with the lobby just read.
        secondarySettings.Update(lobbySettings);

        coolDownTimer = 0;
    }

    /// <summary>
    /// Creates controls under stackGameOptions in display order. It runs from Init, before Begin
    /// sets the ownership flag, so the interactable flags given here can be out of date.
    /// UpdateUIControls reapplies them from the current ownership on every fixed step.
    /// </summary>
    private void BuildLayout()
    {
        screenTitle.text = TEXT("TEXT_LOBBYSCREEN_TITLE");

        List<DropdownOption> infoMapSizes = new List<DropdownOption>();

        // Each map-size entry carries its miType in data2, which OnClick writes into MapSizeIndex
        // and OnHover uses for that entry's tip.
        infoMapSizes.AddRange(APP.infos().mapSizes().Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)LobbyUIItem.MAP_SIZE, (int)info.miType, 0))));
        IxretecUI.createLabel(TEXT("TEXT_GAMESETUP_MAP_SIZE"), stackGameOptions);
        // The dropdown's own action uses -1 in data2, so hovering the closed dropdown shows the
        // tip for the lobby's current map size rather than for one entry.
        dropdownMapSize = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)LobbyUIItem.MAP_SIZE, -1, -1), infoMapSizes, 0, stackGameOptions, isLobbyOwner);

        List<DropdownOption> TerrainTypes = new List<DropdownOption>();
        // The first terrain entry uses terrainClassesNum() as its type value, with its label from
        // getTerrainTypeName, ahead of one entry for each terrain class.
        TerrainTypes.Add(new DropdownOption(getTerrainTypeName(APP.infos().terrainClassesNum()), new GuiActionInfo((int)LobbyUIItem.TERRAIN_TYPE, (int)APP.infos().terrainClassesNum(), 0)));
        TerrainTypes.AddRange(APP.infos().terrainClasses().Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)LobbyUIItem.TERRAIN_TYPE, (int)info.miType, 0))).ToList());
        // Records each entry's data2 in list order. Example: if the lobby's terrain class is the
        // value stored at position 3, UpdateUIControls selects position 3.
        terrainClassIndexes = TerrainTypes.Select(value => (TerrainClassType)value.actionInfo.data2).ToList();
        IxretecUI.createLabel(TEXT("TEXT_GAMESETUP_TERRAIN_TYPE"), stackGameOptions);
        dropdownTerrainType = IxretecUI.createDropdownControl(this, new GuiActionInfo((int)LobbyUIItem.TERRAIN_TYPE, -1, -1), TerrainTypes, 0, stackGameOptions, isLobbyOwner);

        IxretecUI.createLabel(TEXT("TEXT_GAMESETUP_GAME_RULES"), stackGameOptions);
        // Created with empty text; updateGameRulesText fills it with the standard or custom label
        // on each UI update.
        gameRulesButton = IxretecUI.createButtonControl(IxretecUI.ButtonType.SMALL, this, string.Empty, new GuiActionInfo((int)LobbyUIItem.CHANGE_GAME_OPTIONS, -1, -1), stackGameOptions, true);

        // Only options flagged as both priority and multiplayer get a toggle on the screen. The
        // rest are changed through the game rules popup.
        APP.infos().gameOptions().Where(option => option.mbPriorityOption && option.mbMultiPlayerOption).ForEach(option =>
        {
            toggleDynamicOptions.Add(option,
                IxretecUI.createToggleControl(this, TEXT(option.meName), new GuiActionInfo((int)LobbyUIItem.GAME_OPTION, option.miType, 0), true, isLobbyOwner, stackGameOptions));
        });

        toggleAIPlayers = IxretecUI.createToggleControl(this, TEXT("TEXT_GAMESETUP_AI_PLAYERS"), new GuiActionInfo((int)LobbyUIItem.AI_PLAYERS, -1, -1), true, isLobbyOwner, stackGameOptions);

        // The number of rows is fixed at eight here. Later code only shows, hides and fills these
        // rows and never creates more.
        playerListings = Enumerable.Range(0, 8).Select(i => buildPlayerListing(i)).ToList();
        emptySlots = Enumerable.Range(0, 8).Select(i => CreateEmptySlot()).ToList();

        lobbyPlayerTemplate.gameObject.SetActive(false);
        emptySlotTemplate.gameObject.SetActive(false);

        toggleReady.setData(this, TEXT("TEXT_LOBBYSCREEN_READY"), false, true, new GuiActionInfo((int)LobbyUIItem.READY, 0, 0));

        // Starts non-interactable. UpdateUIControls shows the button only to the host and enables
        // it from canStartGame.
        buttonStartGame = IxretecUI.createButtonControl(IxretecUI.ButtonType.GLOSSY, this, TEXT("TEXT_LOBBYSCREEN_START_GAME"), new GuiActionInfo((int)LobbyUIItem.START_GAME, 0, 0), playReadyLayout, false);
        buttonBack = IxretecUI.createButtonControl(IxretecUI.ButtonType.TEXT_ICON, this, TEXT("TEXT_LOBBYSCREEN_BACK"), new GuiActionInfo((int)LobbyUIItem.BACK, 0, 0), screenControlsLayout, true);
        buttonBack.SetIcon(backSprite);
        buttonInviteFriends = IxretecUI.createButtonControl(IxretecUI.ButtonType.TEXT_ICON, this, TEXT("TEXT_LOBBYSCREEN_INVITE_FRIENDS"), new GuiActionInfo((int)LobbyUIItem.INVITE_FRIENDS, 0, 0), screenControlsLayout, true);
        buttonInviteFriends.SetIcon(inviteFriendsSprite);

        // Created only in internal builds. UpdateUIControls touches it only under the same
        // condition, so it stays null in other builds.
        if (Version.IsInternalBuild)
        {
            playGameOnStandAloneServer = IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, TEXT("TEXT_LOBBYSCREEN_PLAY_STANDALONE_SERVER"),
                        new GuiActionInfo((int)LobbyUIItem.START_GAME_STAND_ALONE_SERVER, 0, 0), stackButtons, false);
        }
    }

    /// <summary>
    /// Rebuilds row i's team list as eight entries labelled 1 to 8, carrying team index 0 to 7 in
    /// data3. For human rows in lobbies that allow observers, it adds a last entry whose action is
    /// HANDICAP with OBSERVER, so choosing it goes through the handicap path in OnClick.
    /// FillInLobbyMembersData relies on the observer entry being last.
    /// </summary>
    private void RebuildTeamDropdownOptions(int i, bool isHumanPlayer)
    {
        LobbyPlayerListing playerListing = playerListings[i];
        List<DropdownOption> teamOptions = Enumerable.Range(0, 8).Select(t => new DropdownOption((t + 1).ToString(), new GuiActionInfo((int)LobbyUIItem.TEAM, i, t))).ToList();

        if (lobbySettings.AllowObserver && isHumanPlayer)
        {
            teamOptions.Add(new DropdownOption(TEXT("TEXT_LOBBYSCREEN_OBSERVER"), new GuiActionInfo((int)LobbyUIItem.HANDICAP, i, (int)HandicapType.OBSERVER)));
        }

        playerListing.dropdownTeam.setOptions(teamOptions, i);
        i++;
    }

    /// <summary>
    /// Clones one row and gives it difficulty entries (handicap miType in data3) and team entries,
    /// both tagged with row index i in data2. The dropdowns' own actions carry -1, which OnHover
    /// reads as the row's current value. The closing SetDisplayState NONE call hides the dropdowns
    /// and shows the text labels on every row.
    /// </summary>
    private LobbyPlayerListing buildPlayerListing(int i)
    {
        LobbyPlayerListing listing = CreatePlayerListing();

        IxretecUI.assignEventHandler(listing.dropdownDifficulty, this, new GuiActionInfo((int)LobbyUIItem.HANDICAP, -1, -1));
        IxretecUI.assignDefaultSounds(listing.dropdownDifficulty);
        var handicapOptions =
            APP.infos().handicaps().Select(info => new DropdownOption(TEXT(info.meName), new GuiActionInfo((int)LobbyUIItem.HANDICAP, i, info.miType))).ToList();
        listing.dropdownDifficulty.setOptions(handicapOptions, i);

        IxretecUI.assignEventHandler(listing.dropdownTeam, this, new GuiActionInfo((int)LobbyUIItem.TEAM, -1, -1));
        IxretecUI.assignDefaultSounds(listing.dropdownTeam);
        var teamOptions = Enumerable.Range(0, 8).Select(t => new DropdownOption((t + 1).ToString(), new GuiActionInfo((int)LobbyUIItem.TEAM, i, t))).ToList();
        listing.dropdownTeam.setOptions(teamOptions, i);

        if (i == 0)
        {
            listing.textDifficulty.gameObject.SetActive(false);
            listing.textTeam.gameObject.SetActive(false);
        }
        else
        {
            listing.dropdownTeam.gameObject.SetActive(false);
            listing.dropdownDifficulty.gameObject.SetActive(false);
        }

        SetDisplayState(listing, PlayerDisplayState.NONE, false, null);
        listing.isEmpty = false;
        listing.isAI = false;
        listing.listener = this;
        return listing;
    }

    /// <summary>
    /// Runs every fixed step. It copies lobbySettings into the controls and reapplies who may edit
    /// them. The host gets the start button, and other members get the ready toggle, which mirrors
    /// the Steam manager's IsReady flag.
    /// </summary>
    private void UpdateUIControls()
    {
        if (lobbySettings == null)
        {
            return;
        }
        // update Play/Ready button

        updateGameRulesText();

        buttonStartGame.gameObject.SetActive(isLobbyOwner);
        toggleReady.gameObject.SetActive(!isLobbyOwner);

        if (isLobbyOwner)
        {
            buttonStartGame.SetInteractable(canStartGame);
        }
        else
        {
            toggleReady.isOn = APP.SteamManager.lobbyMemberSettings.IsReady;
        }

        if (Version.IsInternalBuild)
        {
            if (!standAloneServerID.IsValid())
            {
                standAloneServerID = APP.RakNetManager.GetStandAloneServerID();
            }
            playGameOnStandAloneServer.SetInteractable(canStartGame && standAloneServerID.IsValid());
            playGameOnStandAloneServer.gameObject.SetActive(isLobbyOwner);
        }

        dropdownMapSize.changeOption((int)lobbySettings.MapSizeIndex);
        dropdownMapSize.interactable = isLobbyOwner;

        // Linear search for the lobby's terrain class. If no entry matches, index stays 0 and the
        // first entry is shown.
        int index = 0;
        for (int i = 0; i < terrainClassIndexes.Count(); ++i)
        {
            if (terrainClassIndexes[i] == lobbySettings.TerrainClassIndex)
            {
                index = i;
                break;
            }
        }
        dropdownTerrainType.changeOption(index);
        dropdownTerrainType.interactable = isLobbyOwner;

        toggleAIPlayers.isOn = lobbySettings.WantAIplayers;
        toggleAIPlayers.interactable = isLobbyOwner;

        foreach (var kvp in toggleDynamicOptions)
        {
            kvp.Value.isOn = lobbySettings.GameOptions(kvp.Key.miType);
            kvp.Value.interactable = isLobbyOwner;
        }
    }

    /// <summary>
    /// Shows the standard label when areDefaultSettings(true) holds for the lobby, and the custom
    /// label otherwise.
    /// </summary>
    private void updateGameRulesText()
    {
        gameRulesButton.SetText(lobbySettings.areDefaultSettings(true) ? TEXT("TEXT_LOBBYSCREEN_GAME_RULES_STANDARD") : TEXT("TEXT_LOBBYSCREEN_GAME_RULES_CUSTOM"));
    }

    /// <summary>
    /// Posts one system chat line for each field that differs between two snapshots of the same
    /// member. An observer gets its own message because the name comes from handicap info, and
    /// teams are shown 1-based, so team 0 appears as 1.
    /// </summary>
    private void writeOutPlayerComparison(MLobbyMember oldMember, MLobbyMember newMember)
    {
        if (oldMember.Name != newMember.Name)
        {
            addSystemChat(TEXT("TEXT_LOBBYSCREEN_UPDATE_NAME_CHANGE", oldMember.Name.ToText(), newMember.Name.ToText()));
        }

        if (oldMember.IsOwner != newMember.IsOwner)
        {
            addSystemChat(TEXT("TEXT_LOBBYSCREEN_UPDATE_LOBBY_OWNER_CHANGE", newMember.Name.ToText()));
        }

        if (oldMember.Handicap != newMember.Handicap)
        {
            if (newMember.Handicap == (sbyte)OffworldInterfaces.HandicapType.OBSERVER)
            {
                addSystemChat(TEXT("TEXT_LOBBYSCREEN_UPDATE_OBSERVER_CHANGE", newMember.Name.ToText()));
            }
            else
            {
                var info = APP.infos().handicap((HandicapType)newMember.Handicap);
                addSystemChat(TEXT("TEXT_LOBBYSCREEN_UPDATE_HANDICAP_CHANGE", newMember.Name.ToText(), info.meName.ToText()));
            }
        }

        if (oldMember.TeamNumber != newMember.TeamNumber)
        {
            addSystemChat(TEXT("TEXT_LOBBYSCREEN_UPDATE_TEAM_CHANGE", newMember.Name.ToText(), (newMember.TeamNumber + 1).ToText()));
        }
    }

    /// <summary>
    /// Compares only members found in both lists, matched by ID. Members present in just one of the
    /// lists get no message here.
    /// </summary>
    private void sendMessagesAboutChangedPlayers(List<MLobbyMember> oldMembers, List<MLobbyMember> newMembers)
    {
        foreach (var oldMember in oldMembers)
        {
            var newMember = newMembers.Find(member => oldMember.ID == member.ID);
            if (newMember == null)
            {
                continue;
            }

            writeOutPlayerComparison(oldMember, newMember);
        }
    }

    /// <summary>
    /// Returns early when ImportantEquals holds. Otherwise it collects one message per changed
    /// field, with game options compared by index across every option info. Messages are joined
    /// under a header naming the host, or an unknown-host header, in italics with a line break
    /// between them and none after the last. Example: two changes give the header, then change 1,
    /// then change 2.
    /// </summary>
    private void writeOutLobbyComparison(MLobbyEntry oldLobby, MLobbyEntry newLobby)
    {
        if (newLobby.ImportantEquals(oldLobby))
        {
            return;
        }
        List<string> changes = new List<string>();
        if (oldLobby.MaxPlayers != newLobby.MaxPlayers)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_MAX_PLAYERS", newLobby.MaxPlayers.ToText()).ToString());
        }
        if (oldLobby.WantAIplayers != newLobby.WantAIplayers)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_WANTAIPLAYERS", newLobby.WantAIplayers.ToText()));
        }
        if (oldLobby.MapSizeIndex != newLobby.MapSizeIndex)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_MAPSIZE", APP.infos().mapSize(newLobby.MapSizeIndex).meName.ToText()));
        }
        if (oldLobby.TerrainClassIndex != newLobby.TerrainClassIndex)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_TERRAINCLASS", APP.infos().terrainClass(newLobby.TerrainClassIndex).meName.ToText()));
        }
        if (oldLobby.GameSpeedIndex != newLobby.GameSpeedIndex)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_GAMESPEED", APP.infos().gameSpeed(newLobby.GameSpeedIndex).meName.ToText()));
        }
        if (oldLobby.ResourceMinimum != newLobby.ResourceMinimum)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_RESOURCEMININUM", APP.infos().resourceMinimum(newLobby.ResourceMinimum).meName.ToText()));
        }
        if (oldLobby.ResourcePresence != newLobby.ResourcePresence)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_RESOURCEPRESENCE", APP.infos().resourcePresence(newLobby.ResourcePresence).meName.ToText()));
        }
        if (oldLobby.Latitude != newLobby.Latitude)
        {
            changes.Add(TEXT("TEXT_LOBBYSETTINGSCHANGE_LATITUDE", APP.infos().latitude(newLobby.Latitude).meName.ToText()));
        }

        var gameOptions = APP.infos().gameOptions();
        for (int i = 0; i < gameOptions.Count(); i++)
        {
            if (oldLobby.GameOptions(i) != newLobby.GameOptions(i))
            {
                changes.Add(TEXT(APP.infos().gameOption((GameOptionType)i).meLobbyToggleOutput, newLobby.GameOptions(i).ToText()));
            }
        }

        var output =  APP.PoolManager.AcquireScratchStringBuilder();

        if(changes.Count() > 0)
        {
            var host = getHost();
            if (host != null)
            {
                output.AppendLine(TEXT("TEXT_LOBBYSETTINGSCHANGE_ANNOUNCE", host.Name.ToText()));
            }
            else
            {
                output.AppendLine(TEXT("TEXT_LOBBYSETTINGSCHANGE_ANNOUNCE_UNKNOWN_HOST"));
            }
        }

        for (int i = 0; i < changes.Count(); i++)
        {
            if(i != changes.Count()-1)
            {
                output.AppendLine(changes[i].ITALICS());
            }
            else
            {
                output.Append(changes[i].ITALICS());
            }
        }

        // When the lobbies differ only in fields not checked above, changes stays empty, the
        // output stays empty and nothing is posted.
        if (output.Length > 0)
        {
            addSystemChat(output.ToString());
        }
    }

    /// <summary>
    /// Runs on every Update. A null list is fetched in full. Otherwise copies of the old members
    /// are taken before UpdateLobbyPlayerList, so the comparison sees the values from before the
    /// update.
    /// </summary>
    private void BuildLobbyMemberListData()
    {
        if(lobbyMembers == null)
        {
            lobbyMembers = APP.SteamManager.GetAllLobbyPlayers();
        }
        else
        {
            List<MLobbyMember> oldMembers = new List<MLobbyMember>();

            foreach (var member in lobbyMembers)
            {
                oldMembers.Add(new MLobbyMember(member));
            }

            lobbyMembers = APP.SteamManager.UpdateLobbyPlayerList(lobbyMembers);

            sendMessagesAboutChangedPlayers(oldMembers, lobbyMembers);
        }

        var myID = APP.SteamManager.GetSteamID;
        // Moves the local user to the front. Example: [A, me, B] becomes [me, A, B]. An index of 0
        // or -1 leaves the order alone.
        int index = lobbyMembers.FindIndex(m => m.ID == myID);
        if (index > 0)
        {
            var me = lobbyMembers[index];
            lobbyMembers.RemoveAt(index);
            lobbyMembers.Insert(0, me);
        }

        // Only the host assigns teams to new members and tops up the AI seats. Everyone else
        // reloads the AI teams from the lobby data on every frame.
        if (isLobbyOwner)
        {
            AssignedNewMembersATeam();
            FillInAIPlayers();
        }
        else
        {
            GetAIteamNumbersFromLobbyData();
        }

        FillInLobbyMembersData();
    }

    /// <summary>
    /// Shows rows 0 to MaxPlayers-1 when AI players are on, and rows 0 to Count-1 otherwise. Empty
    /// slots then cover the seats from Count to MaxPlayers-1 when AI players are off. Example:
    /// MaxPlayers 4 with 2 humans and no AI shows player rows 0 and 1 and empty slots 2 and 3.
    /// </summary>
    private void FillInLobbyMembersData()
    {
        int i = 0;
        int aiPlayersOffset = lobbySettings.WantAIplayers ? lobbySettings.MaxPlayers - 1 : lobbyMembers.Count - 1;
        foreach (var playerListing in playerListings)
        {
            playerListing.gameObject.SetActive( i <= aiPlayersOffset);
            ++i;
        }

        int j = 0;
        int emptySlotsNeeded = lobbySettings.WantAIplayers ? 0 : lobbySettings.MaxPlayers;

        foreach (var emptySlot in emptySlots)
        {
            bool isNeeded = lobbySettings.WantAIplayers ? false : (j >= lobbyMembers.Count && j < emptySlotsNeeded);
            emptySlot.gameObject.SetActive(isNeeded);
            ++j;
        }
        int k = 0;
        foreach(MLobbyMember member in lobbyMembers)
        {
            LobbyPlayerListing playerListing = playerListings[k];
            // Row 0 always holds the local user after the reorder, so only that row gets editable
            // dropdowns.
            bool isLobbyHost = (k == 0);
            bool isObserver = member.Handicap == (sbyte)OffworldInterfaces.HandicapType.OBSERVER;
            PlayerDisplayState state = isObserver ? PlayerDisplayState.OBSERVER : PlayerDisplayState.NORMAL_PLAYER;
            // Ownership decides the row state ahead of observer status.
            state = member.IsOwner ? PlayerDisplayState.LOBBY_HOST : state;
            SetDisplayState(playerListing, state, isLobbyHost, member);
            RebuildTeamDropdownOptions(k, true);
            playerListing.SetPlayerName(member.Name);
            if (!isObserver)
            {
                playerListing.SetDifficultyDropdownSelection(member.Handicap);
                playerListing.SetDifficultyText(TEXT(APP.infos().handicaps()[member.Handicap].meName)); // This must come after SetDifficultyDropdownSelection.
                playerListing.dropdownDifficulty.interactable = true;
            }
            else
            {
                playerListing.dropdownDifficulty.interactable = false;
            }
            // An observer selects the last team entry, which is the observer entry that
            // RebuildTeamDropdownOptions appends.
            playerListing.SetTeamDropdownSelection(isObserver ? playerListing.dropdownTeam.getOptions().Count - 1 : member.TeamNumber);
            playerListing.SetTeamText(isObserver ? TEXT("TEXT_LOBBYSCREEN_TEAM_CHOICE_OBSERVER") : TEXT("TEXT_LOBBYSCREEN_TEAM_CHOICE", (member.TeamNumber + 1).ToText()));
            playerListing.isAI = false;
            // Lazy load avatars.
            if ((playerListing.imageSteamAvatar.sprite == null) || (member.ID.m_SteamID != playerListing.SteamID))
            {
                if (member.Avatar != null)
                {
                    playerListing.SteamID = member.ID.m_SteamID;
                    playerListing.imageSteamAvatar.sprite = member.getSteamSprite();
                }
            }

            ++k;
        }

        // AI rows start right after the human rows and use AIplayersTeam in order. Example:
        // MaxPlayers 4 with 3 humans fills row 3 from AIplayersTeam[0]. The rows are filled only
        // when the list holds enough entries, and only the host gets an AI team dropdown.
        if (lobbySettings.WantAIplayers)
        {
            int numberOfAIplayers = lobbySettings.MaxPlayers - lobbyMembers.Count;
            if (AIplayersTeam.Count >= numberOfAIplayers)
            {
                for (int aiIndex = 0; aiIndex < numberOfAIplayers; aiIndex++)
                {
                    LobbyPlayerListing AIplayerListing = playerListings[k];
                    AIplayerListing.gameObject.SetActive(true);
                    AIplayerListing.SetPlayerName(TEXT("TEXT_LOBBYSCREEN_AI_PLAYER"));
                    AIplayerListing.isAI = true;
                    SetDisplayState(AIplayerListing, PlayerDisplayState.AI_PLAYER, isLobbyOwner, null);
                    RebuildTeamDropdownOptions(k, false);
                    if (isLobbyOwner)
                    {
                        AIplayerListing.SetTeamDropdownSelection(AIplayersTeam[aiIndex]);
                    }
                    else
                    {
                        AIplayerListing.SetTeamText((AIplayersTeam[aiIndex] + 1).ToString());
                    }
                    ++k;
                }
            }
        }
    }

    /// <summary>
    /// APP is checked because OnDisable can reach this before Init has set it. Every row is reset
    /// to the blank state.
    /// </summary>
    private void ResetAllPlayerListings()
    {
        if (APP != null)
        {
            APP.SteamManager.lobbySettings.NumPlayersInLobby = 1;
        }
        foreach (var playerListing in playerListings)
        {
            SetDisplayState(playerListing, PlayerDisplayState.NONE, false, null);
        }
    }

    /// <summary>
    /// First shows either the dropdowns or the text labels, according to bShowPulldownControls, and
    /// clears the avatar. Then it applies the per-state visibility, and finally the text colour,
    /// avatar tint and main icon from the chosen state info. player must be non-null for LOBBY_HOST
    /// and NORMAL_PLAYER.
    /// </summary>
    public void SetDisplayState(LobbyPlayerListing lobbyPlayerListing, PlayerDisplayState eNewDisplayState, bool bShowPulldownControls, MLobbyMember player)
    {
        LobbyPlayerStateInfo newStateInfo = null;
        lobbyPlayerListing.dropdownDifficulty.gameObject.SetActive(bShowPulldownControls);
        lobbyPlayerListing.dropdownTeam.gameObject.SetActive(bShowPulldownControls);

        lobbyPlayerListing.textDifficulty.gameObject.SetActive(!bShowPulldownControls);
        lobbyPlayerListing.textTeam.gameObject.SetActive(!bShowPulldownControls);

        lobbyPlayerListing.imageSteamAvatar.sprite = null;

        switch (eNewDisplayState)
        {
            case PlayerDisplayState.NONE:
                {
                    newStateInfo = playerStateNone;

                    lobbyPlayerListing.isReady = false;
                    lobbyPlayerListing.imageStatusIcon.gameObject.SetActive(false);
                    lobbyPlayerListing.imageStatusIcon2.gameObject.SetActive(false);
                    break;
                }
            case PlayerDisplayState.LOBBY_HOST:
                {
                    newStateInfo = playerStateHost;

                    bool isObserver = player.Handicap == (sbyte)OffworldInterfaces.HandicapType.OBSERVER;

                    lobbyPlayerListing.SetReadyStatus(TEXT("TEXT_LOBBYSCREEN_HOST"));
                    lobbyPlayerListing.textReadyStatus.gameObject.SetActive(true);
                    lobbyPlayerListing.imageStatusIcon.gameObject.SetActive(true);

                    lobbyPlayerListing.imageStatusIcon2.gameObject.SetActive(isObserver);
                    // The second icon, which marks an owner who is observing, always takes the
                    // observer sprite and is shown only for observers.
                    lobbyPlayerListing.imageStatusIcon2.sprite = playerStateObserver.spriteIcon;
                    break;
                }
            case PlayerDisplayState.NORMAL_PLAYER:
                {
                    newStateInfo = player.IsReady ? playerStateReady : playerStateNotReady;

                    lobbyPlayerListing.SetReadyStatus(player.IsReady ? TEXT("TEXT_LOBBYSCREEN_READY") : TEXT("TEXT_LOBBYSCREEN_NOT_READY"));
                    lobbyPlayerListing.textReadyStatus.gameObject.SetActive(true);
                    lobbyPlayerListing.imageStatusIcon.gameObject.SetActive(player.IsReady);
                    lobbyPlayerListing.imageStatusIcon2.gameObject.SetActive(false);
                    break;
                }
            case PlayerDisplayState.AI_PLAYER:
                {
                    newStateInfo = playerStateAI;

                    lobbyPlayerListing.imageStatusIcon.gameObject.SetActive(true);
                    lobbyPlayerListing.imageStatusIcon2.gameObject.SetActive(false);
                    lobbyPlayerListing.SetReadyStatus(TEXT("TEXT_LOBBYSCREEN_AI_READY"));
                    lobbyPlayerListing.textReadyStatus.gameObject.SetActive(true);
                    // AI rows never offer a difficulty choice. They always show the name of the
                    // default handicap.
                    lobbyPlayerListing.dropdownDifficulty.gameObject.SetActive(false);

                    lobbyPlayerListing.textDifficulty.text = TEXT(APP.infos().handicap(APP.infos().Globals.DEFAULT_HANDICAP).meName);
                    lobbyPlayerListing.textDifficulty.gameObject.SetActive(true);
                    lobbyPlayerListing.imageSteamAvatar.sprite = avatarAISprite;
                    break;
                }
            case PlayerDisplayState.OBSERVER:
                {
                    newStateInfo = playerStateObserver;

                    lobbyPlayerListing.imageStatusIcon.gameObject.SetActive(true);
                    lobbyPlayerListing.imageStatusIcon2.gameObject.SetActive(false);
                    lobbyPlayerListing.dropdownDifficulty.gameObject.SetActive(false);
                    lobbyPlayerListing.textDifficulty.gameObject.SetActive(false);
                    break;
                }
        }

        lobbyPlayerListing.textReadyStatus.color = newStateInfo.textColor;
        lobbyPlayerListing.imageSteamAvatar.color = newStateInfo.avatarColor;
        lobbyPlayerListing.imageStatusIcon.sprite = newStateInfo.spriteIcon;
    }

    /// <summary>
    /// Sets the status text for everyone, and the start button's text and canStartGame for the
    /// host. The countdown rounds up. Example: a deadline of 13.0 at time 10.4 leaves 2.6, which
    /// truncates to 2 and becomes 3. A negative remainder shows 0.
    /// </summary>
    private void BuildPlayData()
    {
        if (lobbyMembers == null)
        {
            return;
        }

        Obstacle obstacle = getStartGameObstacle();

        string statusText = getObstacleReadyStatus(obstacle);

        canStartGame = false;

        if (isLobbyOwner)
        {
            string buttonText = TEXT("TEXT_LOBBYSCREEN_START_GAME");
            canStartGame = true;
            if ( obstacle != Obstacle.NONE)
            {
                canStartGame = false;
            }
            else if(coolDownTimer != 0)
            {
                canStartGame = false;
                float countdownTime = coolDownTimer - Time.unscaledTime;
                int seconds = (int)countdownTime;
                if(seconds < 0)
                {
                    seconds = 0;
                }
                else if(countdownTime > seconds)
                {
                    ++seconds;
                }
                buttonText = TEXT("TEXT_LOBBYSCREEN_START_GAME_WITH_COUNTDOWN", seconds.ToText());
            }
            buttonStartGame.SetText(buttonText);
        }

        textLobbyReadyStatus.text = statusText;
    }

    /// <summary>
    /// Explains a blocked start in the tooltip. For unready players it lists the name of each
    /// non-owner who is not ready, one per line with no trailing newline. NONE and the sentinel
    /// give null.
    /// </summary>
    private string getObstacleStartTooltip(Obstacle obstacle)
    {
        switch (obstacle)
        {
            case Obstacle.ACTIVE_PLAYER_NOT_READY:
                return TEXT("TEXT_LOBBYSCREEN_MESSAGE_NOT_READY");
            case Obstacle.OTHER_PLAYERS_NOT_READY:
                {
                    var sb = APP.PoolManager.AcquireScratchStringBuilder();
                    sb.AppendLine(TEXT("TEXT_LOBBYSCREEN_MESSAGE_WAITING_FOR_READY"));
                    var names = lobbyMembers.Where(member => !member.IsOwner && !member.IsReady).Select(member => member.Name).ToArray();
                    for (int i = 0; i < names.Count(); i++)
                    {
                        sb.Append(names[i]);
                        if (i != names.Count() - 1)
                        {
                            sb.AppendLine();
                        }
                    }
                    return sb.ToString();
                }
            case Obstacle.NOT_ENOUGH_PLAYERS:
                return TEXT("TEXT_LOBBYSCREEN_MESSAGE_NOT_ENOUGH_PLAYERS");
            case Obstacle.TOO_FEW_TEAMS:
                return TEXT("TEXT_LOBBYSCREEN_MESSAGE_NOT_ENOUGH_TEAMS");
        }
        return null;
    }

    /// <summary>
    /// Status line under the player list. OTHER_PLAYERS_NOT_READY uses the plural text when
    /// getNumHumanUnreadyPlayers exceeds 1. Otherwise it names the first non-owner who is not
    /// ready, and it returns null if there is no such member.
    /// </summary>
    private string getObstacleReadyStatus(Obstacle obstacle)
    {
        switch (obstacle)
        {
            case Obstacle.NONE:
                if (!isLobbyOwner)
                {
                    var host = getHost();
                    if (host != null)
                    {
                        return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_WAITING_FOR_HOST", host.Name.ToText());
                    }
                    else
                    {
                        return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_WAITING_FOR_HOST_NO_NAME");
                    }
                }
                else
                {
                    return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_READY_TO_PLAY");
                }
            case Obstacle.NOT_ENOUGH_PLAYERS:
                return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_NOT_ENOUGH_PLAYERS");
            case Obstacle.ACTIVE_PLAYER_NOT_READY:
                return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_SELF_NOT_READY");
            case Obstacle.OTHER_PLAYERS_NOT_READY:
                {
                    if (getNumHumanUnreadyPlayers() > 1)
                    {
                        return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_NOT_READY");
                    }
                    else
                    {
                        var unreadyPlayer = lobbyMembers.Find(member => !member.IsReady && !member.IsOwner);
                        if (unreadyPlayer != null)
                        {
                            return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_NOT_READY_INDIVIDUAL", unreadyPlayer.Name.ToText());
                        }
                    }
                    break;
                }
            case Obstacle.TOO_FEW_TEAMS:
                return TEXT("TEXT_LOBBYSCREEN_LOBBY_STATUS_TOO_FEW_TEAMS");
        }
        return null;
    }

    /// <summary>
    /// A non-host is only checked for its own ready flag. The host is checked in order for
    /// readiness, player count and team count. Example: a host and one ready human on the same team
    /// with AI off gives EveryoneReady true and 2 players but only 1 team, so the result is
    /// TOO_FEW_TEAMS.
    /// </summary>
    private Obstacle getStartGameObstacle()
    {
        if (!isLobbyOwner)
        {
            if (!APP.SteamManager.lobbyMemberSettings.IsReady)
            {
                return Obstacle.ACTIVE_PLAYER_NOT_READY;
            }
        }
        else
        {
            if (!EveryoneReady())
            {
                return Obstacle.OTHER_PLAYERS_NOT_READY;
            }
            if (getNumPlayers() < 2)
            {
                return Obstacle.NOT_ENOUGH_PLAYERS;
            }
            if (getNumDifferentTeams() < 2)
            {
                return Obstacle.TOO_FEW_TEAMS;
            }
        }

        return Obstacle.NONE;
    }

    /// <summary>
    /// Stores the friends who are not in the lobby in friendsList and wraps their names for the UI.
    /// Unlike createInviteFriendsPopup, it does not filter by online state.
    /// </summary>
    private UIFriendsData BuildFriendsList()
    {
        var lobbyFriends = APP.SteamManager.GetListFriendsInLobby();

        friendsList = APP.SteamManager.GetFriendsID().Where(friend => !lobbyFriends.Contains(friend)).ToList();

        List<string> friendNames = friendsList.Select(friend => APP.SteamManager.GetPlayersName(friend)).ToList();

        UIFriendsData friendsData = new UIFriendsData(friendNames);

        return friendsData;
    }

    /// <summary>
    /// The order matters. Messages are read first so that a kick leaves before anything else runs.
    /// A start message switches screens at once, unless a non-host on RakNet must first wait for
    /// the stand-alone server. After that come the leave guard, the cooldown refresh, the member
    /// rebuild and the obstacle check.
    /// </summary>
    public void Update()
    {
        bool startGame;
        APP.SteamManager.ReadLobbyMessages(out startGame, out beenKicked);
        if (beenKicked)
        {
            LeaveTheLobby();
            mParent.SwitchScreens(MainScreenListener.MenuScreen.FindLobby);
            return;
        }

        if (startGame)
        {
            // The host, or anyone not on RakNet, goes straight to the starting screen.
            if (isLobbyOwner || !APP.NetworkP2P.UsingRakNet())
            {
                AppMain.gApp.GameMode = GameModeType.MULTIPLAYER;
                mParent.SwitchScreens(MainScreenListener.MenuScreen.GameStarting);
                return;
            }
            else
            {
                waitForConnectionToStandAloneServer = true;
            }
        }

        if (waitForConnectionToStandAloneServer)
        {
            // Returns every frame until RakNet reports a connection. Once connected, the host
            // hands the game to the server before switching screens.
            if (!APP.RakNetManager.ConnetcedToServer)
            {
                return;
            }
            waitForConnectionToStandAloneServer = false;
            if (isLobbyOwner)
            {
                PassGameOverToStandAloneServer();
            }
            AppMain.gApp.GameMode = GameModeType.MULTIPLAYER;
            mParent.SwitchScreens(MainScreenListener.MenuScreen.GameStarting);
            return;
        }

        if (leavingLobby)
        {
            return;
        }


        // While a cooldown runs, the status is marked dirty every frame so the countdown text
        // changes. Once the deadline passes, the timer goes back to 0.
        if(coolDownTimer > 0)
        {
            if(coolDownTimer < Time.unscaledTime)
            {
                coolDownTimer = 0;
            }
            mLobbyReadyPlayDirty = true;
        }

        BuildLobbyMemberListData();

        var obstacle = getStartGameObstacle();
        if (lastObstacle != obstacle)
        {
            mLobbyReadyPlayDirty = true;
            lastObstacle = obstacle;
        }

        if (mLobbyReadyPlayDirty)
        {
            BuildPlayData();
            mLobbyReadyPlayDirty = false;
        }

        // Return focuses the chat field unless it already has focus.
        if (Input.GetKeyDown(KeyCode.Return) && !chatControl.IsFocused())
        {
            chatControl.SetFocused(true);
        }
    }

    /// <summary>
    /// Refreshes the names, sets the local member's PlayerID to its own RakNet address and port,
    /// and loads the connection data into NetworkP2P before broadcasting the start to clients. Then
    /// it sends the start to the stand-alone server, makes RakNetManager the P2P object and copies
    /// the lobby settings into the network's copy.
    /// </summary>
    private void PassGameOverToStandAloneServer()
    {
        FillInLobbyNames();
        foreach (var member in lobbyMembers)
        {
            if(member.ID == APP.SteamManager.GetSteamID)
            {
                member.PlayerID = new CombinedID( APP.RakNetManager.GetIPaddressString(), APP.RakNetManager.GetPort() );
                break;
            }
        }
        APP.NetworkP2P.SetServer(standAloneServerID);
        APP.NetworkP2P.ConnectionData.FillInConnectionDataFromLobby(lobbySettings, lobbyMembers, AIplayersTeam, null);
        APP.NetworkP2P.BroadcastGameStaringMessageToClients();

        APP.RakNetManager.SetServer(standAloneServerID);
        APP.RakNetManager.SendStartStandAloneServer(lobbySettings, lobbyMembers, AIplayersTeam, null);
        APP.NetworkP2P.AssignP2PObject(APP.RakNetManager);

        APP.NetworkP2P.GetLobbySettings().CopyValues(lobbySettings);
    }

    public override void FixedUpdate()
    {
        // If you unpause the game with menubutton 0 quickly one of the fixed updates gets called without the gApp being initialized. Unity bug.
        if (APP == null)
        {
            return;
        }
        if (APP.SteamManager == null)
        {
            return;
        }

        UpdateUIControls();

        //On rare occasion when leaving a lobby we can become lobby owner before this screen is destroyed.
        if (isLobbyOwner != APP.SteamManager.IsLobbyOwner())
        {
            // Flips the cached flag to the manager's current answer. A new host takes the lobby's
            // current info as its own editable settings.
            isLobbyOwnerInternal = !isLobbyOwner;
            if (isLobbyOwner)
            {
                lobbySettings = APP.SteamManager.GetLobbyInfo();
            }
        }

        // Publishes this member's settings, including any ready or team changes made since the
        // last step.
        APP.SteamManager.UpdateLobbyData();

        // A non-host adopts any change the host made to the settings. Its own replay choice is
        // copied in first, so that choice is never counted as a difference. When an important
        // field changed, ready is cleared, with the unready sound if it was set, so the player has
        // to confirm again.
        if (!isLobbyOwner)
        {
            var settings = APP.SteamManager.GetLobbyInfo();
            if(settings != null)
            {
                settings.WantReplayFile = lobbySettings.WantReplayFile;
                if (settings != null && !lobbySettings.StrictEquals(settings))
                {
                    bool shouldReset = !lobbySettings.ImportantEquals(settings);
                    writeOutLobbyComparison(lobbySettings, settings);
                    lobbySettings = settings;
                    if (shouldReset)
                    {
                        if (APP.SteamManager.lobbyMemberSettings.IsReady)
                        {
                            playReadyStateAudio(toggleReady.gameObject, false);
                        }
                        APP.SteamManager.lobbyMemberSettings.IsReady = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the item in data1. data2 holds a row or value, and data3 holds a team or
    /// handicap. Settings items only take effect when the value actually changed, and every change
    /// is written through the Steam manager.
    /// </summary>
    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnClick(actionInfo, rect);

        LobbyUIItem uiItem = (LobbyUIItem)actionInfo.data1;
        switch (uiItem)
        {
            case LobbyUIItem.MAP_SIZE:
                {

                    if ((int)lobbySettings.MapSizeIndex != actionInfo.data2)
                    {
                        lobbySettings.MapSizeIndex = (MapSizeType)actionInfo.data2;
                        // A new map size clears the map name.
                        lobbySettings.MapName = string.Empty;
                        APP.SteamManager.SetMapSize((int)lobbySettings.MapSizeIndex);
                    }
                    break;
                }

            case LobbyUIItem.TERRAIN_TYPE:
                {
                    if ((int)lobbySettings.TerrainClassIndex != actionInfo.data2)
                    {
                        lobbySettings.TerrainClassIndex = (TerrainClassType)actionInfo.data2;
                        APP.SteamManager.SetTerrainClass((int)lobbySettings.TerrainClassIndex);
                    }

                    break;
                }

            case LobbyUIItem.CHANGE_GAME_OPTIONS:
                {
                    if (lobbySettings == null)
                    {
                        break;
                    }
                    createGameOptionsPopup();
                    break;
                }
            // Changes only the local member's handicap. A non-host loses ready status. A host who
            // changes handicap while the ready check passes starts the COOLDOWN_TIME lockout that
            // BuildPlayData shows on the start button.
            case LobbyUIItem.HANDICAP:
                {
                    if (APP.SteamManager.lobbyMemberSettings.Handicap != actionInfo.data3)
                    {
                        APP.SteamManager.lobbyMemberSettings.Handicap = (sbyte)actionInfo.data3;
                        if (!APP.SteamManager.IsLobbyOwner())
                        {
                            APP.SteamManager.lobbyMemberSettings.IsReady = false;
                        }
                        else if (getNumHumanReadyPlayers() > 1 && EveryoneReady())
                        {
                            coolDownTimer = Time.unscaledTime + COOLDOWN_TIME;
                        }
                        mLobbyReadyPlayDirty = true;
                    }
                    break;
                }
            // Rows below lobbyMembers.Count are humans, and the rows after them are AI seats at
            // row minus Count. Example: with 3 humans, row 4 is AI index 1. Choosing a team also
            // ends observer status by restoring the default handicap. The manager's member
            // settings change only when the row is the local user.
            case LobbyUIItem.TEAM:
                {
                    sbyte newTeam = (sbyte)actionInfo.data3;
                    if (actionInfo.data2 < lobbyMembers.Count)
                    {
                        if (lobbyMembers[actionInfo.data2].TeamNumber != newTeam ||
                            lobbyMembers[actionInfo.data2].Handicap == (sbyte)HandicapType.OBSERVER)
                        {
                            if (lobbyMembers[actionInfo.data2].Handicap == (sbyte)HandicapType.OBSERVER)
                            {
                                lobbyMembers[actionInfo.data2].Handicap = (sbyte)APP.infos().Globals.DEFAULT_HANDICAP;
                            }
                            if (lobbyMembers[actionInfo.data2].ID == APP.SteamManager.GetSteamID)
                            {
                                APP.SteamManager.lobbyMemberSettings.TeamNumber = newTeam;
                                APP.SteamManager.lobbyMemberSettings.Handicap = lobbyMembers[actionInfo.data2].Handicap;
                            }

                            APP.SteamManager.UpdateLobbyData();
                        }
                    }
                    else
                    {
                        var AIteamIndex = actionInfo.data2 - lobbyMembers.Count;
                        var oldAIteamNumber = AIplayersTeam[AIteamIndex];
                        if (newTeam != oldAIteamNumber)
                        {
                            APP.SteamManager.UpdateAIteamNumber(AIteamIndex, newTeam);
                            AIplayersTeam[AIteamIndex] = newTeam;
                        }
                    }
                    break;
                }
            case LobbyUIItem.CHAT:
                {
                    break;
                }
            // Marks the lobby as being left, closes it to joins, refreshes the names and sets up
            // the network server with the current settings, members and AI teams before moving to
            // the starting screen.
            case LobbyUIItem.START_GAME:
                {
                    if (canStartGame)
                    {
                        leavingLobby = true;
                        APP.SteamManager.SetActiveLobbyJoinable(false);
                        FillInLobbyNames();
                        APP.NetworkP2P.SetupServer(lobbySettings, lobbyMembers, AIplayersTeam, null, GameModeType.MULTIPLAYER);
                        mParent.SwitchScreens(MainScreenListener.MenuScreen.GameStarting);
                    }
                    break;
                }
            // Needs a valid server ID. On a successful connect, Update waits for the connection
            // and then passes the game over. On failure it only logs.
            case LobbyUIItem.START_GAME_STAND_ALONE_SERVER:
                {
                    if(canStartGame && standAloneServerID.IsValid())
                    {
                        leavingLobby = true;
                        APP.SteamManager.SetActiveLobbyJoinable(false);
                        if (AppMain.gApp.RakNetManager.ConnectToServer(standAloneServerID.IPaddress, standAloneServerID.port))
                        {
                            waitForConnectionToStandAloneServer = true;
                        }
                        else
                        {
                            Debug.LogError("Failed to connect to stand alone server");
                        }
                    }
                    break;
                }

            case LobbyUIItem.INVITE_FRIENDS:
                {
                    createInviteFriendsPopup();
                    break;
                }

            case LobbyUIItem.BACK:
                {
                    if (APP.SteamManager != null)
                    {
                        LeaveTheLobby();
                    }
                    mParent.SwitchScreens(MainScreenListener.MenuScreen.FindLobby);
                    break;
                }
        }
    }

    /// <summary>
    /// A value of -1 in the data fields means the hover is on the closed control, so the current
    /// lobby value is shown with the override flag set. Any other value describes the hovered
    /// entry. The start tooltip appears only while the game cannot start, and HIDDEN_IDENTITIES is
    /// the only option toggle with a tooltip.
    /// </summary>
    public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnHover(actionInfo, rect);

        LobbyUIItem uiItem = ( LobbyUIItem)actionInfo.data1;

        switch (uiItem)
        {

            case LobbyUIItem.HANDICAP:
                // Lobby Player List linking.
                {
                    HandicapType handicap;
                    bool bIsPlayerHandicap = false;
                    if (actionInfo.data3 == -1)
                    {
                        handicap = (HandicapType)lobbyMembers[actionInfo.data1].Handicap;
                        bIsPlayerHandicap = true;
                    }
                    else
                    {
                        handicap = (HandicapType)actionInfo.data3;
                    }
                    string tooltipDescription;
                    if (handicap == HandicapType.OBSERVER)
                    {
                        if (bIsPlayerHandicap)
                        {
                            tooltipDescription = TEXT("TEXT_GAMESETUP_HANDICAP_TT_DISABLED_DESC");
                        }
                        else
                        {
                            tooltipDescription = TEXT("TEXT_GAMESETUP_HANDICAP_TT_OBSERVER_DESC");
                        }
                    }
                    else
                    {
                        tooltipDescription = getHandicapTip(handicap, bIsPlayerHandicap);
                    }
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, tooltipDescription));
                    break;
                }

            case LobbyUIItem.MAP_SIZE:
                {
                    MapSizeType mapSize;
                    bool mapSizeOverride = false;
                    if (actionInfo.data2 == -1)
                    {
                        mapSize = lobbySettings.MapSizeIndex;
                        mapSizeOverride = true;
                    }
                    else
                    {
                        mapSize = (MapSizeType)actionInfo.data2;
                    }

                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getMapSizeTip(mapSize, mapSizeOverride)));
                    break;
                }

            case LobbyUIItem.TERRAIN_TYPE:
                {
                    TerrainClassType terrainType;
                    bool terrainClassOverride = false;
                    if (actionInfo.data2 == -1)
                    {
                        terrainType = lobbySettings.TerrainClassIndex;
                        terrainClassOverride = true;
                    }
                    else
                    {
                        terrainType = (TerrainClassType)actionInfo.data2;
                    }

                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getTerrainTypeTip(terrainType, terrainClassOverride)));
                    break;
                }
            case LobbyUIItem.GAME_OPTION:
                {
                    GameOptionType optionType = (GameOptionType)actionInfo.data2;
                    if (optionType == GameOptionType.HIDDEN_IDENTITIES)
                    {
                        TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_GAMESETUP_HIDDEN_IDENTITIES_TT")));
                    }
                    break;
                }
            case LobbyUIItem.AI_PLAYERS:
                {
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, TEXT("TEXT_GAMESETUP_AI_PLAYERS_TT_DESC")));
                    break;
                }
            case LobbyUIItem.CHANGE_GAME_OPTIONS:
                {
                    TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getGameRulesTip(lobbySettings, true)));
                    break;
                }
            case LobbyUIItem.START_GAME:
                {
                    if(!canStartGame)
                    {
                        TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(null, getObstacleStartTooltip(getStartGameObstacle())));
                    }

                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// The AI toggle orders its calls differently: turning it on computes the team numbers before
    /// writing the flag, and turning it off writes the flag before clearing the lobby's AI entries.
    /// LOG_FILE flips the stored value instead of using newValue. READY writes the flag and plays
    /// the matching sound.
    /// </summary>
    public override void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue)
    {
        base.OnToggleChange(actionInfo, rect, newValue);

        LobbyUIItem uiItem = (LobbyUIItem)actionInfo.data1;
        switch (uiItem)
        {
            case LobbyUIItem.AI_PLAYERS:
                {
                    lobbySettings.WantAIplayers = newValue;
                    if (lobbySettings.WantAIplayers)
                    {
                        SetupAIplayerTeamNumbers();

                        APP.SteamManager.SetWantAIplayers(lobbySettings.WantAIplayers);
                    }
                    else
                    {
                        APP.SteamManager.SetWantAIplayers(lobbySettings.WantAIplayers);
                        ClearAIplayerTeamNumbersOnSteam();
                    }

                    mLobbyReadyPlayDirty = true;
                    break;
                }
            case LobbyUIItem.GAME_OPTION:
                {
                    lobbySettings.GameOptions(actionInfo.data2, newValue);

                    APP.SteamManager.SetGameOption(actionInfo.data2, newValue);
                    break;
                }
            case LobbyUIItem.LOG_FILE:
                {
                    lobbySettings.WantReplayFile = !lobbySettings.WantReplayFile;
                    APP.SteamManager.SetWantReplayFile(lobbySettings.WantReplayFile);
                    break;
                }

            case LobbyUIItem.READY:
                {

                    APP.SteamManager.lobbyMemberSettings.IsReady = newValue;
                    playReadyStateAudio(toggleReady.gameObject, newValue);

                    break;
                }
        }
    }

    /// <summary>
    /// onEndEdit also fires when the field loses focus, so an edit that ends while the left mouse
    /// button is pressed returns without sending. Otherwise the text goes to the lobby chat and the
    /// field is cleared and unfocused.
    /// </summary>
    public override void onSubmitText(string text)
    {
        if (Input.GetMouseButtonDown(0))
        {
            return;
        }
        APP.SteamManager.SendLobbyChat(text);
        chatControl.inputMessageField.text = string.Empty;
        chatControl.SetFocused(false);
    }

    /// <summary>
    /// Closes the open dropdown list first. KICK finds the member whose Steam ID, cast to int,
    /// equals data2 and asks for confirmation.
    /// </summary>
    public void onContextMenuSelected(GuiActionInfo actionInfo)
    {
        LobbyUIItem uiItem = (LobbyUIItem)actionInfo.data1;
        DropdownList.getDropdownList().setActive(false, false);
        switch (uiItem)
        {
            case LobbyUIItem.INVITE_FRIENDS:
                {
                    createInviteFriendsPopup();
                    break;
                }
            case LobbyUIItem.KICK:
                {
                    int index = lobbyMembers.FindIndex(member => (int)member.ID.m_SteamID == actionInfo.data2);
                    if (index != -1)
                    {
                        createKickConfirmPopup(lobbyMembers[index].ID);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Clones the row template under stackPlayers and resets its scale to one after reparenting.
    /// </summary>
    private LobbyPlayerListing CreatePlayerListing()
    {
        GameObject listingObject = GameObject.Instantiate(lobbyPlayerTemplate.gameObject) as GameObject;
        listingObject.transform.SetParent(stackPlayers.transform);
        listingObject.transform.localScale = Vector3.one;

        IxretecUI.AddScalableComponent(listingObject);
        return listingObject.GetComponent<LobbyPlayerListing>();
    }

    private LobbyPlayerListing CreateEmptySlot()
    {
        GameObject slotObject = GameObject.Instantiate(emptySlotTemplate.gameObject) as GameObject;
        slotObject.transform.SetParent(stackPlayers.transform);
        slotObject.transform.localScale = Vector3.one;

        IxretecUI.AddScalableComponent(slotObject);
        LobbyPlayerListing emptySlot = slotObject.GetComponent<LobbyPlayerListing>();
        emptySlot.SetPlayerName(TEXT("TEXT_LOBBYSCREEN_EMPTY"));
        emptySlot.isEmpty = true;
        emptySlot.listener = this;
        return emptySlot;
    }

    /// <summary>
    /// Builds the rules popup, which is editable only for the host. Confirming copies its values
    /// back, and cancelling only closes it.
    /// </summary>
    private void createGameOptionsPopup()
    {
        PopupManager popupManager = PopupManager.getPopupManager();

        GameObject popupObject = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_POPUP_GAMERULES, popupManager.gameObject);
        popupGameRules = popupObject.GetComponent<PopupGameRules>();
        popupGameRules.build(PopupGameRules.GameOptionsScreenType.MULTIPLAYER, isLobbyOwner,
                             new System.Action(copyGameOptionsAndClosePopup),
                             new System.Action(closePopup), secondarySettings
                            );

        popupManager.AddPopup(popupObject);
    }

    /// <summary>
    /// Pushes to the Steam manager only the values that differ from lobbySettings: options by
    /// index, then speed, resource minimum, resource presence and latitude. It then refreshes
    /// secondarySettings and the rules label.
    /// </summary>
    private void copyGameOptionsAndClosePopup()
    {
        for (int i = 0; i < popupGameRules.settings.options.Count(); i++)
        {
            if (lobbySettings.GameOptions(i) != popupGameRules.settings.options[i])
            {
                UnityEngine.Debug.Log(i);
                lobbySettings.GameOptions(i, popupGameRules.settings.options[i]);
                APP.SteamManager.SetGameOption(i, lobbySettings.GameOptions(i));
            }
        }

        if(lobbySettings.GameSpeedIndex != popupGameRules.settings.speed)
        {
            lobbySettings.GameSpeedIndex = popupGameRules.settings.speed;
            APP.SteamManager.SetGameSpeed((int)lobbySettings.GameSpeedIndex);
        }

        if(lobbySettings.ResourceMinimum != popupGameRules.settings.resourceMin)
        {
            lobbySettings.ResourceMinimum = popupGameRules.settings.resourceMin;
            APP.SteamManager.SetResourceMinimum((int)lobbySettings.ResourceMinimum);
        }
        
        if(lobbySettings.ResourcePresence != popupGameRules.settings.resourcePresence)
        {
            lobbySettings.ResourcePresence = popupGameRules.settings.resourcePresence;
            APP.SteamManager.SetResourcePresence((int)lobbySettings.ResourcePresence);
        }

        if(lobbySettings.Latitude != popupGameRules.settings.latitude)
        {
            lobbySettings.Latitude = popupGameRules.settings.latitude;
            APP.SteamManager.SetLatitude((int)lobbySettings.Latitude);
        }

        secondarySettings.Update(lobbySettings);

        updateGameRulesText();

        closePopup();
    }

    /// <summary>
    /// Offers only friends who are not in this lobby and whose persona state is neither offline nor
    /// invisible.
    /// </summary>
    private void createInviteFriendsPopup()
    {
        PopupManager popupManager = PopupManager.getPopupManager();

        GameObject popupObject = AppMain.gApp.RenderManager.SpawnUIAsset(AppMain.gApp.infos().Globals.ASSET_PATH_UI_POPUP_LOBBY_INVITE_FRIENDS, popupManager.gameObject);

        popupInviteFriends = popupObject.GetComponent<PopupLobbyInviteFriends>();

        var lobbyFriends = APP.SteamManager.GetListFriendsInLobby();


        friendsList = APP.SteamManager.GetFriendsID().Where(friend => !lobbyFriends.Contains(friend)
            && APP.SteamManager.GetPlayerState(friend) != EPersonaState.k_EPersonaStateOffline && APP.SteamManager.GetPlayerState(friend) != EPersonaState.k_EPersonaStateInvisible).ToList();
        popupInviteFriends.build(friendsList, new System.Action(inviteFriendsAndClosePopup), new System.Action(closePopup));

        popupManager.AddPopup(popupObject);
    }

    private void inviteFriendsAndClosePopup()
    {
        popupInviteFriends.invitedPlayers.ForEach(player => APP.SteamManager.InviteFriend(player));

        closePopup();
    }

    /// <summary>
    /// The button labels and callbacks pair up by position, so yes leads to confirmedKick and no to
    /// cleanupKick.
    /// </summary>
    private void createKickConfirmPopup(CSteamID kickTarget)
    {
        this.kickTarget = kickTarget;
        var playerName = APP.SteamManager.GetPlayersName(kickTarget);

        var buttons = new List<string> { TEXT("TEXT_LOBBYKICKPLAYER_YES"), TEXT("TEXT_LOBBYKICKPLAYER_NO") };
        var buttonCallbacks = new List<PopupDefault.OnClickCallback> { confirmedKick, cleanupKick };
        PopupManager.addPopup(TEXT("TEXT_LOBBYKICKPLAYER_TITLE", playerName.ToText()),
            TEXT("TEXT_LOBBYKICKPLAYER_DESC", playerName.ToText()),
            buttons , buttonCallbacks);
    }

    private void confirmedKick()
    {
        APP.SteamManager.KickPlayerFromLobby(kickTarget);
        cleanupKick();
    }

    private void cleanupKick()
    {
        kickTarget = CSteamID.Nil;
        closePopup();
    }

    /// <summary>
    /// Removes the top popup and destroys whichever popup components are still referenced, then
    /// drops the references.
    /// </summary>
    private void closePopup()
    {
        PopupManager.removeTopPopup();

        if (popupGameRules != null)
        {
            Destroy(popupGameRules);
            popupGameRules = null;
        }

        if (popupInviteFriends != null)
        {
            Destroy(popupInviteFriends);
            popupInviteFriends = null;
        }
    }

    /// <summary>
    /// A team number of -1 marks a member with no team, such as one who just joined. If there are
    /// AI players, the first AI entry is dropped and the lobby's AI entries are rewritten from the
    /// shorter list. The member then takes the lowest team unused by members and AI. Example:
    /// members {0, -1} with AI {1, 2} leave AI {2} and assign team 1.
    /// </summary>
    void AssignedNewMembersATeam()
    {
        foreach (var member in lobbyMembers)
        {
            if (member.TeamNumber == -1)
            {
                if (AIplayersTeam.Count >= 1)
                {
                    AIplayersTeam.RemoveAt(0);
                    APP.SteamManager.UpdateAIteamNumber(0, -1);

                    for (int i = 0; i < AIplayersTeam.Count; ++i)
                    {
                        APP.SteamManager.UpdateAIteamNumber(i, AIplayersTeam[i]);
                    }
                }

                sbyte initialTeamNumber = 0;

                while (lobbyMembers.Any(m => m.TeamNumber == initialTeamNumber) || AIplayersTeam.Contains(initialTeamNumber))
                {
                    ++initialTeamNumber;
                }

                member.TeamNumber = initialTeamNumber;

                APP.SteamManager.UpdateTeamNumber(member.ID, member.TeamNumber);
            }
        }
    }

    /// <summary>
    /// Tops AIplayersTeam up to MaxPlayers minus Count, inserting each new entry at the front with
    /// the lowest free team. Example: members on {0, 1} with MaxPlayers 4 give [2], then [3, 2].
    /// The lobby is rewritten only if something was added. With AI off, any entries left are
    /// cleared.
    /// </summary>
    void FillInAIPlayers()
    {
        if (lobbySettings.WantAIplayers)
        {
            int numberOfAIplayers = lobbySettings.MaxPlayers - lobbyMembers.Count;
            bool madeChanges = false;
            while (numberOfAIplayers > AIplayersTeam.Count)
            {
                sbyte teamNumber = 0;

                while (lobbyMembers.Any(m => m.TeamNumber == teamNumber) || AIplayersTeam.Contains(teamNumber))
                {
                    ++teamNumber;
                }

                AIplayersTeam.Insert(0, teamNumber);

                madeChanges = true;
            }

            if (madeChanges)
            {
                for (int i = 0; i < AIplayersTeam.Count; ++i)
                {
                    APP.SteamManager.UpdateAIteamNumber(i, AIplayersTeam[i]);
                }
            }
        }
        else if (AIplayersTeam.Count > 0)
        {
            ClearAIplayerTeamNumbersOnSteam();
        }
    }

    /// <summary>
    /// Reads MaxPlayers lobby slots and skips those holding -1, so the list stays in seat order
    /// with the gaps closed up.
    /// </summary>
    private void GetAIteamNumbersFromLobbyData()
    {
        AIplayersTeam = new List<sbyte>();

        for (int i = 0; i < lobbySettings.MaxPlayers; ++i)
        {
            sbyte teamNumber = APP.SteamManager.GetAITeamNumberFromLobby(i);
            if (teamNumber != -1)
            {
                AIplayersTeam.Add(teamNumber);
            }
        }
    }

    /// <summary>
    /// Undoes the listener registration made in Begin. It does nothing when the app or the Steam
    /// manager is gone.
    /// </summary>
    public override void End()
    {
        if (AppMain.gApp != null && AppMain.gApp.SteamManager != null)
        {
            AppMain.gApp.SteamManager.RemoveLobbyListener(mParent);
        }
    }

    /// <summary>
    /// Clears ready and sets the team to -1, which AssignedNewMembersATeam treats as unassigned,
    /// and publishes these with UpdateLobbyData before leaving.
    /// </summary>
    private void LeaveTheLobby()
    {
        leavingLobby = true;
        APP.SteamManager.lobbyMemberSettings.IsReady = false;
        APP.SteamManager.lobbyMemberSettings.TeamNumber = -1;
        APP.SteamManager.UpdateLobbyData();
        APP.SteamManager.LeaveActiveLobby();
    }

    /// <summary>
    /// Reserves the teams of members whose handicap is not NONE, then gives each AI seat the lowest
    /// free team and writes it to lobby slot i. Example: two members on team 0 with MaxPlayers 4
    /// give AI teams [1, 2].
    /// </summary>
    void SetupAIplayerTeamNumbers()
    {
        List<sbyte> teamNumbers = new List<sbyte>(9);
        for (int i = 0; i < lobbyMembers.Count; ++i)
        {
            if (lobbyMembers[i].Handicap != (sbyte)HandicapType.NONE)
            {
                teamNumbers.Add(lobbyMembers[i].TeamNumber);
            }
        }

        AIplayersTeam = new List<sbyte>();
        int numberOfAIPlayers = lobbySettings.MaxPlayers - lobbyMembers.Count;
        for (int i = 0; i < numberOfAIPlayers; ++i)
        {

            sbyte teamNumber = 0;
            while (teamNumbers.Contains(teamNumber))
            {
                ++teamNumber;
            }
            APP.SteamManager.UpdateAIteamNumber(i, teamNumber);
            AIplayersTeam.Add(teamNumber);
            teamNumbers.Add(teamNumber);
        }
    }

    /// <summary>
    /// Writes -1 to every MaxPlayers slot, however many AI entries there were.
    /// </summary>
    void ClearAIplayerTeamNumbersOnSteam()
    {
        AIplayersTeam = new List<sbyte>();
        for (int i = 0; i < lobbySettings.MaxPlayers; ++i)
        {
            APP.SteamManager.UpdateAIteamNumber(i, -1);
        }
    }

    bool EveryoneReady()
    {
        // The owner and observers count as ready, and an empty list counts as everyone ready.
        return lobbyMembers.All(m => m.IsReady || m.IsOwner || m.Handicap == (sbyte)HandicapType.OBSERVER);
    }

    int getNumPlayers()
    {
        // Non-observer humans plus the AI entries, the latter only while AI players are wanted.
        return lobbyMembers.Where(m => m.Handicap != (sbyte)OffworldInterfaces.HandicapType.OBSERVER).Count() + (lobbySettings.WantAIplayers ? AIplayersTeam.Count() : 0);
    }

    int getNumHumanReadyPlayers()
    {
        return lobbyMembers.Where(m => m.IsReady || m.IsOwner || m.Handicap != (sbyte)OffworldInterfaces.HandicapType.OBSERVER).Count();
    }

    int getNumHumanUnreadyPlayers()
    {
        return lobbyMembers.Where(m => !m.IsReady && !m.IsOwner && m.Handicap == (sbyte)OffworldInterfaces.HandicapType.OBSERVER).Count();
    }

    /// <summary>
    /// Counts the distinct team numbers across members, observers included, and AI entries.
    /// Example: members {0, 0} with AI {1} give 2.
    /// </summary>
    int getNumDifferentTeams()
    {
        List<sbyte> teams = lobbyMembers.Select(m => m.TeamNumber).ToList();
        teams.AddRange(AIplayersTeam);
        return teams.Distinct().Count();
    }

    /// <summary>
    /// Chat lines use the member's Steam avatar, with the name and text in the chat control's
    /// colours.
    /// </summary>
    private void addPlayerChat(MLobbyMember lobbyPlayer, string text)
    {
        string output = TEXT("TEXT_LOBBYSCREEN_PLAYER_CHAT_FORMAT", GuiUtils.BuildColorText(lobbyPlayer.Name, chatControl.playerNameColor).ToText(), GuiUtils.BuildColorText(text, chatControl.messageColor).ToText());
        chatControl.AddMessage(lobbyPlayer.getSteamSprite(),
                               output);
    }

    void addSystemChat(string text)
    {
        string output = GuiUtils.BuildColorText(text, chatControl.messageColor);
        chatControl.AddMessage(null, output);
    }

    /// <summary>
    /// Finds the sender among the current members by Steam ID.
    /// </summary>
    public override void OnLobbyChatMessage(MLobbyChatMessage message)
    {
        var CMidKey = message.GetSteamID();
        var lobbyPlayer = lobbyMembers.Find(member => member.ID.m_SteamID == CMidKey); // index needs to be preconverted to a cast CMid key from CSteamID.m_SteamID
        addPlayerChat(lobbyPlayer, message.GetMessage());
    }

    /// <summary>
    /// Maps the membership change to a join, leave, disconnect, kick or ban message. Any other
    /// change passes null to addSystemChat.
    /// </summary>
    public override void OnLobbyChatUpdate(MLobbyChatUpdate lobbyChatUpdate)
    {
        string username = lobbyChatUpdate.GetUserName();
        string changeString = null;
        switch ((UserChanges)lobbyChatUpdate.GetStateChange())
        {
            case (UserChanges.ENTERED):
                changeString = TEXT("TEXT_LOBBYSCREEN_CHAT_MESSAGE_JOINED", username.ToText());
                break;
            case (UserChanges.LEFT):
                changeString = TEXT("TEXT_LOBBYSCREEN_CHAT_MESSAGE_LEFT", username.ToText());
                break;
            case (UserChanges.DISCONNECTED):
                changeString = TEXT("TEXT_LOBBYSCREEN_CHAT_MESSAGE_DISCONNECTED", username.ToText());
                break;
            case (UserChanges.KICKED):
                changeString = TEXT("TEXT_LOBBYSCREEN_CHAT_MESSAGE_KICKED", username.ToText());
                break;
            case (UserChanges.BANNED):
                changeString = TEXT("TEXT_LOBBYSCREEN_CHAT_MESSAGE_BANNED", username.ToText());
                break;
        }
        addSystemChat(changeString);
    }

    /// <summary>
    /// Invitations to the current lobby are ignored. Any other lobby opens the join dialog through
    /// its static fields.
    /// </summary>
    public override void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t request)
    {
        if (!APP.SteamManager.IsCurrentLobby(request.m_steamIDLobby))
        {
            JoinLobbyDialog.friendID = request.m_steamIDFriend;
            JoinLobbyDialog.lobbyID = request.m_steamIDLobby;
            JoinLobbyDialog.displayDialog = true;
        }
    }

    /// <summary>
    /// Checks the change flags bit by bit. An avatar change reloads the avatar, and a first-set or
    /// changed name reloads the name, but only for someone who is already in lobbyMembers.
    /// </summary>
    public override void OnPersonaStateChanged(PersonaStateChange_t stateChange)
    {
        var member = FindLobbyMember(new CSteamID(stateChange.m_ulSteamID));
        if (member != null)
        {
            if (((EPersonaChange)stateChange.m_nChangeFlags & EPersonaChange.k_EPersonaChangeAvatar) != 0)
            {
                member.Avatar = APP.SteamManager.GetAvatar(member.ID);
            }

            if (((EPersonaChange)stateChange.m_nChangeFlags & (EPersonaChange.k_EPersonaChangeNameFirstSet | EPersonaChange.k_EPersonaChangeName)) != 0)
            {
                member.Name = APP.SteamManager.GetPlayersName(member.ID);
            }
        }
    }

    private MLobbyMember FindLobbyMember(CSteamID id)
    {
        if (lobbyMembers == null)
        {
            return null;
        }
        return lobbyMembers.Find(m => m.ID == id);
    }

    private MLobbyMember getHost()
    {
        // Returns the first member marked as owner, or null if there is none.
        return lobbyMembers.Find(m => m.IsOwner);
    }

    private void playReadyStateAudio(GameObject gameObject, bool newState)
    {
        // Looks up the ready or unready interface sound by its type name and plays its asset on
        // the given object.
        AudioTypeT audioType = AppMain.gApp.infos().getType<AudioTypeT>(newState ? "AUDIO_INTERFACE_LOBBY_READY" : "AUDIO_INTERFACE_LOBBY_UNREADY");
        string audioAsset = AppMain.gApp.infos().audio(audioType).mzAsset;
        IxretecUI.PlayUIAudio(gameObject, audioAsset);
    }

    /// <summary>
    /// Refreshes each valid member's name from Steam before the list is handed to network setup.
    /// </summary>
    void FillInLobbyNames()
    {
        for (int i = 0; i < lobbyMembers.Count; i++)
        {
            if (lobbyMembers[i].ID.IsValid())
            {
                lobbyMembers[i].Name = APP.SteamManager.GetPlayersName(lobbyMembers[i].ID);
            }
        }
    }
}
