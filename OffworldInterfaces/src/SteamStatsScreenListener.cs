/*
 * Shows a Unity immediate-mode GUI screen of Steam gameplay statistics for the local player, for
 * another player from a leaderboard list, or for all listed players combined. Begin registers the
 * screen as the Steam manager's leaderboard listener and starts a lookup. The callbacks
 * OnFindLeaderBoard, OnDownloadLeaderBoardEntries and OnStatsReceived then move selectionState
 * from findLeaderboard through loadingSteamIDs and loadUserStats to displayingSelections. OnGUI
 * draws a status label in each waiting state. In displayingSelections it draws the player list,
 * the paging buttons and one of nine table pages taken from the pages list. Picking a player or
 * the closing 'everyone' entry sends the state back to loadUserStats or averagingStats until the
 * next stats callback.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Implements MLeaderboardListener so the Steam manager can deliver leaderboard and stats callbacks
/// here. All of its state lives in the fields below and is reset in Begin.
/// </summary>
public class SteamStatsScreenListener : BaseScreenListener, MLeaderboardListener
{
    /// <summary>
    /// These are the steps of loading and display. OnGUI picks what to draw from the current value,
    /// and the three callbacks move it forward. In averagingStats it fetches one player at a time
    /// until it reaches the sentinel ID at the end of playerIDs.
    /// </summary>
    enum StatsSelectionState { findLeaderboard, loadingSteamIDs, displayingSelections, loadUserStats, averagingStats };

    /// <summary>
    /// Cached from AppMain.gApp in Begin. It supplies the info lists that give most tables their
    /// rows and their order.
    /// </summary>
    AppMain APP;

    /// <summary>
    /// Channels are 0–255 values divided by 255 to fit Color's 0–1 range, so 235 becomes about
    /// 0.92. This colour is used for column headings.
    /// </summary>
    Color columnHeaderColor = new Color(255.0f / 255.0f, 235.0f / 255.0f, 4.0f / 255.0f, 255.0f / 255.0f);

    /// <summary>
    /// Text colour for row headings, applied to rowHeadingStyle in OnGUI.
    /// </summary>
    Color rowHeaderColor = new Color(255.0f / 255.0f, 250.0f / 255.0f, 176.0f / 255.0f, 255.0f / 255.0f);

    /// <summary>
    /// Full white at full alpha for data cells, applied to rightJustifiedEntryStyle.
    /// </summary>
    Color dataColor = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);

    SteamManager mSteam;

    /// <summary>
    /// This is the same list object that the download callback receives. It is reordered so the own
    /// ID comes first, and it ends with an invalid CSteamID that marks the 'everyone' entry. Index
    /// i matches playerList[i].
    /// </summary>
    List<CSteamID> playerIDs;

    /// <summary>
    /// ID whose stats are shown or being fetched. OnGUI compares it with
    /// playerIDs[selectedPlayerIndex] on each call, and any mismatch starts a new stats request.
    /// </summary>
    CSteamID selectedPlayerID;

    /// <summary>
    /// Stored by OnFindLeaderBoard, where a zero handle means the lookup failed.
    /// </summary>
    SteamLeaderboard_t leaderboardHandle;

    /// <summary>
    /// Position in playerIDs of the player being fetched while averaging. It is also shown in the
    /// summing label as the count of players already added.
    /// </summary>
    int indexOfPlayerBeingAveraged;

    /// <summary>
    /// Name shown in the title. It starts as the own name and changes only when a stats result
    /// arrives.
    /// </summary>
    string playersName = string.Empty;

    /// <summary>
    /// Running sum across players during averagingStats. The first result becomes the total, and
    /// later ones are added with +=.
    /// </summary>
    SteamStatsData totalStats;

    /// <summary>
    /// Each page draws one table from statsData, and OnGUI calls pages by index.
    /// </summary>
    delegate void page();

    /// <summary>
    /// These styles are rebuilt from GUI.skin.label at the start of each OnGUI call. The page
    /// methods read them, and those methods only run later in the same call.
    /// </summary>
    GUIStyle titleLabelStyle;

    GUIStyle columnHeadingStyle;

    GUIStyle tableHeadingSytle;

    GUIStyle leftColumnHeadingStyle;

    GUIStyle rowHeadingStyle;

    GUIStyle rightJustifiedEntryStyle;

    /// <summary>
    /// Index into pages. The enabled state of the paging buttons keeps it between 0 and pages.Count
    /// - 1.
    /// </summary>
    int mPage;

    List<page> pages;

    /// <summary>
    /// Pixel anchors for the layout, set in Begin: the top bar, the top of the list and table box,
    /// and the left edge of the table box.
    /// </summary>
    float topBarStartingHeight;

    float baseStartingHeight;

    float baseStartingLeft;

    /// <summary>
    /// Stats shown by the pages. It stays null until the first OnStatsReceived, and OnGUI skips
    /// drawing the page while it is null.
    /// </summary>
    SteamStatsData statsData;

    /// <summary>
    /// Button labels for the selection grid, one per playerIDs entry; the last label is the
    /// 'everyone' text.
    /// </summary>
    GUIContent[] playerList;

    /// <summary>
    /// Shared by both scroll views in OnGUI, so that the separate scrollbar moves the name list.
    /// </summary>
    Vector2 playerListScrollPos;

    /// <summary>
    /// Row picked in the grid. It is reset to 0, the own player, whenever the list is rebuilt.
    /// </summary>
    int selectedPlayerIndex;

    StatsSelectionState selectionState;

    /// <summary>
    /// Resets all screen state and starts the stats lookup. It must run before OnGUI, which reads
    /// pages, the layout anchors and the selection fields set here.
    /// </summary>
    public override void Begin(MainScreenListener parent)
    {
        APP = AppMain.gApp;

        mSteam = APP.SteamManager;

        // cache pointer to parent
        mParent = parent;


        // Specify the HTML document that this LansaNix View will draw.
        SetSolrovio("coui://uiresources/MarsGameUI/mainmenu.html");

        // disable input until solrovio UIView is dismissed
        mLansaNixView.ReceivesInput = false;

        // The order of these calls is the page order: mPage 0 is win/loss and 8 is tutorials,
        // shown to the user as pages 1 to 9.
        pages = new List<page>();
        pages.Add(DisplayWinLossStats);
        pages.Add(DisplaySinglePlayerResourceStats);
        pages.Add(DisplayMultiPlayerResourceStats);
        pages.Add(DisplaySinglePlayerConstructionStats);
        pages.Add(DisplayMultiPlayerConstructionStats);
        pages.Add(DisplayUpgradeStats);
        pages.Add(DisplayBlackMarketStats);
        pages.Add(DisplayPatentsPurchasedStats);
        pages.Add(DisplayTutorialStats);

        mPage = 0;

        topBarStartingHeight = 80;
        baseStartingHeight = 150;
        baseStartingLeft = 350;

        selectedPlayerIndex = 0;

        playerListScrollPos = new Vector2(0,0);

        // Start of the state chain. OnGUI shows the finding label until OnFindLeaderBoard receives
        // a nonzero handle.
        selectionState = StatsSelectionState.findLeaderboard;

        indexOfPlayerBeingAveraged = 0;

        // The screen opens on the own player. The title therefore shows the own name while
        // loading, and the first stats fetched are the player's own.
        selectedPlayerID = mSteam.GetSteamID;
        playersName = mSteam.GetPlayersName(selectedPlayerID);

        // Registered before the lookup starts so its callbacks can reach this screen; End clears
        // the listener again.
        mSteam.SetLeaderBoardListener(this);

        mSteam.FindSteamStatsList();

    }

    // Called when stack changes
    public override void End()
    {
        // Clearing the listener means later callbacks are no longer routed to this screen once it
        // has left.
        mSteam.SetLeaderBoardListener(null);

        // enable input
        mLansaNixView.ReceivesInput = true;
    }


    /// <summary>
    /// Undoes any re-enabling of view input while this screen is active. End is the only place in
    /// this class that sets input back to true.
    /// </summary>
    public void Update()
    {
        // disable input until solrovio UIView is dismissed
        if (mLansaNixView.ReceivesInput == true)
            mLansaNixView.ReceivesInput = false;
    }


    /// <summary>
    /// Draws the whole screen on each GUI call: it rebuilds the styles, draws the title, then takes
    /// one branch chosen by selectionState. In displayingSelections it also detects a new grid
    /// choice and starts the matching stats request, so the following calls show a loading label
    /// instead.
    /// </summary>
    public override void OnGUI()
    {
        // Styles are rebuilt on every call from the current GUI.skin. Because the page methods
        // read these fields, this block must stay before the pages[mPage]() call.
        titleLabelStyle = new GUIStyle(GUI.skin.label);

        titleLabelStyle.fontSize = 32;
        titleLabelStyle.alignment = TextAnchor.UpperCenter;

        GUIStyle methodLabelStyle = new GUIStyle(GUI.skin.label);
        methodLabelStyle.alignment = TextAnchor.UpperCenter;
        methodLabelStyle.fontSize = 20;

        columnHeadingStyle = new GUIStyle(GUI.skin.label);
        columnHeadingStyle.fontSize = 16;
        columnHeadingStyle.normal.textColor = columnHeaderColor;
        columnHeadingStyle.alignment = TextAnchor.UpperRight;

        // Copy of the column heading style that changes only the alignment to centred; it is used
        // for table titles.
        tableHeadingSytle = new GUIStyle(columnHeadingStyle);
        tableHeadingSytle.alignment = TextAnchor.UpperCenter;

        leftColumnHeadingStyle = new GUIStyle(GUI.skin.label);
        leftColumnHeadingStyle.fontSize = 16;
        leftColumnHeadingStyle.normal.textColor = columnHeaderColor;
        leftColumnHeadingStyle.alignment = TextAnchor.UpperLeft;

        rowHeadingStyle = new GUIStyle(GUI.skin.label);
        rowHeadingStyle.fontSize = 16;
        rowHeadingStyle.normal.textColor = rowHeaderColor;
        rowHeadingStyle.alignment = TextAnchor.UpperLeft;

        rightJustifiedEntryStyle = new GUIStyle(GUI.skin.label);
        rightJustifiedEntryStyle.alignment = TextAnchor.UpperRight;
        rightJustifiedEntryStyle.normal.textColor = dataColor;

        // The screen title is centred by placing an 800-wide rect at half the screen width minus
        // 400.
        GUI.Label(new Rect(Screen.width / 2 - 400, 20, 800, 50), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_PLAYER_NAME", TextExtensions.ToText(playersName)), titleLabelStyle);

        // Waiting states show only a centred status label. No list or buttons are drawn, so the
        // selection cannot change in the middle of a load.
        if (selectionState == StatsSelectionState.findLeaderboard)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2, 600, 50), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_FINDING_PLAYER_LIST"), methodLabelStyle);
        }
        else if (selectionState == StatsSelectionState.loadingSteamIDs)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2, 600, 50), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_DOWNLOADING_PLAYER_LIST"), methodLabelStyle);
        }
        else if (selectionState == StatsSelectionState.displayingSelections)
        {
            GUI.Label(new Rect(100, topBarStartingHeight + 20, 200, 50), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SELECT_PLAYER"), methodLabelStyle);


            // Content height is 24 px per entry. For example, 20 entries give 480 px, more than
            // the 450 px view, so the bar can scroll; 18 or fewer entries fit without scrolling.
            float scrollHeight = playerList.Length * 24;
            // A narrow view to the left of the list that shows only the always-on vertical
            // scrollbar. Its returned position is stored here and passed to the list view next.
            playerListScrollPos = GUI.BeginScrollView(new Rect(60, baseStartingHeight + 10, 30, 450), playerListScrollPos, new Rect(0, 0, 10, scrollHeight), false, true);
            GUI.EndScrollView();

            // The list view gets the same scroll position, so moving the separate bar scrolls the
            // names.
            GUIX.BeginScrollView(new Rect(100, baseStartingHeight + 10, 240, 450), playerListScrollPos, new Rect(0, 0, 220, scrollHeight), false, false);
            // Single-column grid of names. It returns the clicked index, and the ID check at the
            // end of this branch turns that choice into a stats request.
            selectedPlayerIndex = GUI.SelectionGrid(new Rect(0, 0, 220, scrollHeight), selectedPlayerIndex, playerList, 1);
            GUIX.EndScrollView();


            // Short-circuit evaluation keeps the clear button hidden unless the own stats are the
            // ones selected.
            if ( selectedPlayerID == mSteam.GetSteamID && GUI.Button(new Rect(350, topBarStartingHeight + 30, 200, 20), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_CLEAR_STATS")) )
            {
                mSteam.ClearCurrentStats();
                // Resetting the ID makes it differ from the selected own row, so the change check
                // below fetches the own stats again after clearing.
                selectedPlayerID = new CSteamID();
            }

            // Only the table needs statsData; the list and the buttons still draw without it.
            if (statsData != null)
            {
                pages[mPage]();
            }


            // Previous is greyed out on the first page and Next on the last, which keeps mPage a
            // valid index into pages.
            GUI.enabled = mPage > 0;
            if (GUI.Button(new Rect(baseStartingLeft, baseStartingHeight + 480, 150, 20), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_PREVIOUS_PAGE")))
            {
                mPage--;
            }

            GUI.enabled = mPage < pages.Count - 1;
            if (GUI.Button(new Rect(baseStartingLeft + 180, baseStartingHeight + 480, 150, 20), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATS_STATSSCREEN_NEXT_PAGE")))
            {
                mPage++;
            }

            // Re-enabled so that the Back button is not left disabled by the Next test.
            GUI.enabled = true;
            if (GUI.Button(new Rect(50, Screen.height - 60, 150, 20), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BACK")))
            {
                // Leaves for the start menu through the parent screen cached in Begin.
                mParent.SwitchScreens(MainScreenListener.MenuScreen.Start);
            }

            
            // Shows mPage + 1, so the user sees pages numbered from 1.
            GUI.Label(new Rect(baseStartingLeft + 750, baseStartingHeight + 480, 200, 200), new GUIContent(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_PAGE_NUMBER", TextExtensions.ToText(mPage + 1))));
            
            // A grid pick is detected here by comparing IDs rather than indexes. With playerIDs
            // [own, a, b, invalid], picking row 1 starts loading a, and picking row 3 hits the
            // invalid sentinel and starts averaging from row 0.
            if (playerList.Length > 0 && selectedPlayerID != playerIDs[selectedPlayerIndex])
            {
                if (playerIDs[selectedPlayerIndex].IsValid() == false)
                {
                    // Averaging walks playerIDs from the start. OnStatsReceived requests each next
                    // ID until it meets the sentinel.
                    selectionState = StatsSelectionState.averagingStats;
                    indexOfPlayerBeingAveraged = 0;
                    selectedPlayerID = playerIDs[indexOfPlayerBeingAveraged];
                    mSteam.GetPlayersStats(selectedPlayerID);
                }
                else
                {
                    selectedPlayerID = playerIDs[selectedPlayerIndex];
                    // The state is set before the request because OnStatsReceived ignores results
                    // unless the state is loadUserStats or averagingStats.
                    selectionState = StatsSelectionState.loadUserStats;
                    mSteam.GetPlayersStats(selectedPlayerID);
                }
            }

        }
        else if (selectionState == StatsSelectionState.loadUserStats)
        {
            GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2, 600, 50), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_DOWNLOADING_STATS"), methodLabelStyle);
        }
        else if (selectionState == StatsSelectionState.averagingStats)
        {
            // The number shown is indexOfPlayerBeingAveraged, the count of players already added
            // to the total.
            GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2, 600, 50), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SUMMING_STATS", TextExtensions.ToText(indexOfPlayerBeingAveraged)), methodLabelStyle);
        }

    }

    /// <summary>
    /// Draws a single-player table and then a multiplayer table of wins and losses, each with one
    /// column per HQ type plus a total. Cells are read by infoHQ.miType, so the per-HQ arrays in
    /// statsData are indexed by that type, not by list position.
    /// </summary>
    void DisplayWinLossStats()
    {
        // Background box that every page draws at the same size, 810 by 460 px, at the layout
        // anchors.
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);


        // GUILayout rows inside this area start 20 px in from the box corner.
        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 20, 700, 1000));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SINGLE_PLAYER_TITLE"), tableHeadingSytle);

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_GAMES_STARTED", TextExtensions.ToText(statsData.NumSinglePlayerGamesStarted)), leftColumnHeadingStyle);

        GUILayout.Space(12);

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_COLONY_TYPE_TITLE"), leftColumnHeadingStyle, GUILayout.Width(110));
        // The heading row and the data rows loop over the same HQ list, so each value column lines
        // up under its heading.
        foreach (InfoHQ infoHQ in APP.infos().HQs())
        {
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(infoHQ.meName), columnHeadingStyle, GUILayout.Width(110));
        }
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_TOTAL_HEADING"), columnHeadingStyle, GUILayout.Width(110));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_WINS"), rowHeadingStyle, GUILayout.Width(110));
        foreach (InfoHQ infoHQ in APP.infos().HQs())
        {
            GUILayout.Label(statsData.numSinglePlayerGamesWonAs[infoHQ.miType].ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        }
        // The total comes from its own field, not from a sum of the cells shown.
        GUILayout.Label(statsData.totalSinglePlayerGamesWon.ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_LOSSES"), rowHeadingStyle, GUILayout.Width(110));
        foreach (InfoHQ infoHQ in APP.infos().HQs())
        {
            GUILayout.Label(statsData.numSinglePlayerGamesLostAs[infoHQ.miType].ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        }
        GUILayout.Label(statsData.totalSinglePlayerGamesLost.ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        GUILayout.EndHorizontal();

        GUILayout.Space(24);

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_MULTIPLAYER_TITLE"), tableHeadingSytle);

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_GAMES_STARTED", TextExtensions.ToText(statsData.NumMultiPlayerGamesStarted)), leftColumnHeadingStyle);

        GUILayout.Space(12);

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_COLONY_TYPE_TITLE"), leftColumnHeadingStyle, GUILayout.Width(110));
        foreach (InfoHQ infoHQ in APP.infos().HQs())
        {
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(infoHQ.meName), columnHeadingStyle, GUILayout.Width(110));
        }
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_TOTAL_HEADING"), columnHeadingStyle, GUILayout.Width(110));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_WINS"), rowHeadingStyle, GUILayout.Width(110));
        foreach (InfoHQ infoHQ in APP.infos().HQs())
        {
            GUILayout.Label(statsData.numMultiPlayerGamesWonAs[infoHQ.miType].ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        }
        GUILayout.Label(statsData.totalMultiPlayerGamesWon.ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_LOSSES"), rowHeadingStyle, GUILayout.Width(110));
        foreach (InfoHQ infoHQ in APP.infos().HQs())
        {
            GUILayout.Label(statsData.numMultiPlayerGamesLostAs[infoHQ.miType].ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        }
        GUILayout.Label(statsData.totalMultiPlayerGamesLost.ToString(), rightJustifiedEntryStyle, GUILayout.Width(110));
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }

    /// <summary>
    /// Single-player resource table with one row per resource, in APP.infos().resources() order.
    /// That row position also indexes the single-player money, shortage and surplus arrays.
    /// </summary>
    void DisplaySinglePlayerResourceStats()
    {
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);

        GUILayout.BeginArea(new Rect(baseStartingLeft+20, baseStartingHeight+20, 810, 1500));

        List<InfoResource> myMexType = APP.infos().resources();

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SINGLE_PLAYER_TITLE"), tableHeadingSytle);

        // Column Headings

        float columnWidth = 155;

        GUILayout.BeginHorizontal();

        // The name column is 60 px narrower than the 155 px value columns.
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_RESOURCE_LABEL"), leftColumnHeadingStyle, GUILayout.Width(columnWidth - 60));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_AVG_MONEY_MADE"), columnHeadingStyle, GUILayout.Width(columnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_AVG_MONEY_SPENT"), columnHeadingStyle, GUILayout.Width(columnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SHORTED"), columnHeadingStyle, GUILayout.Width(columnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SURPLUSED"), columnHeadingStyle, GUILayout.Width(columnWidth));

        GUILayout.EndHorizontal();

        for (int i = 0; i < myMexType.Count; i++)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myMexType[i].meName), rowHeadingStyle, GUILayout.Width(columnWidth - 60));
            // "C0" formats a value as currency with no decimals in the current culture; for
            // example, 1234567 shows as $1,234,567 under en-US.
            GUILayout.Label(statsData.singleMoneyMadeFrom[i].ToString("C0"), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));
            GUILayout.Label(statsData.singleMoneySpentOn[i].ToString("C0"), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));
            GUILayout.Label(statsData.singleShorted[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));
            GUILayout.Label(statsData.singleSurplussed[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));

            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

    }

    /// <summary>
    /// Same layout as the single-player resource page, but it reads the multiplayer arrays, whose
    /// names have no single prefix.
    /// </summary>
    void DisplayMultiPlayerResourceStats()
    {
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);

        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 20, 810, 1500));
        List<InfoResource> myMexType = APP.infos().resources();

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_MULTIPLAYER_TITLE"), tableHeadingSytle);

        // Column Headings

        float columnWidth = 155;

        GUILayout.BeginHorizontal();

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_RESOURCE_LABEL"), leftColumnHeadingStyle, GUILayout.Width(columnWidth - 60));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_AVG_MONEY_MADE"), columnHeadingStyle, GUILayout.Width(columnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_AVG_MONEY_SPENT"), columnHeadingStyle, GUILayout.Width(columnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SHORTED"), columnHeadingStyle, GUILayout.Width(columnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SURPLUSED"), columnHeadingStyle, GUILayout.Width(columnWidth));

        GUILayout.EndHorizontal();

        for (int i = 0; i < myMexType.Count; i++)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myMexType[i].meName), rowHeadingStyle, GUILayout.Width(columnWidth - 60));
            GUILayout.Label(statsData.moneyMadeFrom[i].ToString("C0"), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));
            GUILayout.Label(statsData.moneySpentOn[i].ToString("C0"), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));
            GUILayout.Label(statsData.shorted[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));
            GUILayout.Label(statsData.surplussed[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(columnWidth));

            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();


    }

    /// <summary>
    /// Splits the building list into two side-by-side tables of single-player build counts. The
    /// left table has Count / 2 rows and the right one has the rest, so 15 buildings give 7 on the
    /// left and 8 on the right.
    /// </summary>
    void DisplaySinglePlayerConstructionStats()
    {
        List<InfoBuilding> myBuildingTypes = APP.infos().buildings();
        // Integer division rounds down, so an odd count puts the extra building on the right.
        int numberOfRowsInTheFirstColumn = myBuildingTypes.Count / 2;
        int heightOfFirstColumn;
        float firstColumnWidth = 220;
        float secondColumnWidth = 100;
        
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);

        // The title is drawn with plain GUI across the full box width, above both layout areas.
        GUI.Label(new Rect(baseStartingLeft, baseStartingHeight + 20, 810, 80), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SINGLE_PLAYER_TITLE"), tableHeadingSytle);


        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 50, 500, 1500));

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BUILDING_TYPE"), leftColumnHeadingStyle, GUILayout.Width(firstColumnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_QUANTITY_BUILT"), columnHeadingStyle, GUILayout.Width(secondColumnWidth));
        GUILayout.EndHorizontal();

        // The counter is declared outside the loop so that the second loop carries on from the
        // first building not yet drawn.
        for (heightOfFirstColumn = 0; heightOfFirstColumn < numberOfRowsInTheFirstColumn; heightOfFirstColumn++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myBuildingTypes[heightOfFirstColumn].meName), rowHeadingStyle, GUILayout.Width(firstColumnWidth));
            GUILayout.Label(statsData.singleBuilt[heightOfFirstColumn].ToString(), rightJustifiedEntryStyle, GUILayout.Width(secondColumnWidth));
            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

        ////////////////////////////////////////////////////////////////////////

        GUILayout.BeginArea(new Rect(baseStartingLeft + 440, baseStartingHeight + 50, 500, 1500));

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BUILDING_TYPE"), leftColumnHeadingStyle, GUILayout.Width(firstColumnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_QUANTITY_BUILT"), columnHeadingStyle, GUILayout.Width(secondColumnWidth));
        GUILayout.EndHorizontal();

        // Continues from where the left column stopped, up to the last building.
        for (; heightOfFirstColumn < myBuildingTypes.Count; heightOfFirstColumn++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myBuildingTypes[heightOfFirstColumn].meName), rowHeadingStyle, GUILayout.Width(firstColumnWidth));
            GUILayout.Label(statsData.singleBuilt[heightOfFirstColumn].ToString(), rightJustifiedEntryStyle, GUILayout.Width(secondColumnWidth));
            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

    }

    /// <summary>
    /// Multiplayer version of the construction page, reading statsData.built with the same
    /// two-column split.
    /// </summary>
    void DisplayMultiPlayerConstructionStats()
    {
        List<InfoBuilding> myBuildingTypes = APP.infos().buildings();
        int numberOfRowsInTheFirstColumn = myBuildingTypes.Count / 2;
        int heightOfFirstColumn;
        float firstColumnWidth = 220;
        float secondColumnWidth = 100;

        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);

        GUI.Label(new Rect(baseStartingLeft, baseStartingHeight + 20, 810, 80), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_MULTIPLAYER_TITLE"), tableHeadingSytle);


        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 50, 500, 1500));

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BUILDING_TYPE"), leftColumnHeadingStyle, GUILayout.Width(firstColumnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_QUANTITY_BUILT"), columnHeadingStyle, GUILayout.Width(secondColumnWidth));
        GUILayout.EndHorizontal();

        for (heightOfFirstColumn = 0; heightOfFirstColumn < numberOfRowsInTheFirstColumn; heightOfFirstColumn++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myBuildingTypes[heightOfFirstColumn].meName), rowHeadingStyle, GUILayout.Width(firstColumnWidth));
            GUILayout.Label(statsData.built[heightOfFirstColumn].ToString(), rightJustifiedEntryStyle, GUILayout.Width(secondColumnWidth));
            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

        ////////////////////////////////////////////////////////////////////////

        GUILayout.BeginArea(new Rect(baseStartingLeft + 440, baseStartingHeight + 50, 500, 1500));

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BUILDING_TYPE"), leftColumnHeadingStyle, GUILayout.Width(firstColumnWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_QUANTITY_BUILT"), columnHeadingStyle, GUILayout.Width(secondColumnWidth));
        GUILayout.EndHorizontal();

        for (; heightOfFirstColumn < myBuildingTypes.Count; heightOfFirstColumn++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myBuildingTypes[heightOfFirstColumn].meName), rowHeadingStyle, GUILayout.Width(firstColumnWidth));
            GUILayout.Label(statsData.built[heightOfFirstColumn].ToString(), rightJustifiedEntryStyle, GUILayout.Width(secondColumnWidth));
            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

    }

    /// <summary>
    /// Upgrade counts per technology, with single-player on the left and multiplayer in a second
    /// area 430 px to the right. Both tables use the order of the technologies list as the array
    /// index.
    /// </summary>
    void DisplayUpgradeStats()
    {
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);
        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 20, 350, 1500));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SINGLE_PLAYER_TITLE"), tableHeadingSytle);

        List<InfoTechnology> myUpgradeable = APP.infos().technologies();

        float column1Width = 160;
        float column2Width = 160;

        // Column Headings
        GUILayout.BeginHorizontal();

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_UPGRADE_TYPE"), leftColumnHeadingStyle, GUILayout.Width(column1Width));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_NUM_UPGRADES"), columnHeadingStyle, GUILayout.Width(column2Width));

        GUILayout.EndHorizontal();

        // Stat Rows

        for (int i = 0; i < myUpgradeable.Count; ++i)
        {
            GUILayout.BeginHorizontal();

            // Row names come from SteamStats.GetStatName rather than TEXT, unlike the row names on
            // the other pages.
            GUILayout.Label(SteamStats.GetStatName(myUpgradeable[i].meName), rowHeadingStyle, GUILayout.Width(column1Width));
            GUILayout.Label(statsData.singleUpgraded[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2Width));

            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

        ////////////////////////////////////////////////////////////////////

        GUILayout.BeginArea(new Rect(baseStartingLeft + 430, baseStartingHeight + 20, 350, 1500));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_MULTIPLAYER_TITLE"), tableHeadingSytle);

        List<InfoTechnology> myTech = APP.infos().technologies();

        float column1MultiWidth = 160;
        float column2MultiWidth = 160;

        // Column Headings
        GUILayout.BeginHorizontal();

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_UPGRADE_TYPE"), leftColumnHeadingStyle, GUILayout.Width(column1MultiWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_NUM_UPGRADES"), columnHeadingStyle, GUILayout.Width(column2MultiWidth));

        GUILayout.EndHorizontal();

        // Stat Rows

        for (int i = 0; i < myTech.Count; ++i)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(SteamStats.GetStatName(myTech[i].meName), rowHeadingStyle, GUILayout.Width(column1MultiWidth));
            GUILayout.Label(statsData.upgraded[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2MultiWidth));

            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();
    }

    /// <summary>
    /// Black market purchase counts per sabotage type, with single-player on the left and
    /// multiplayer on the right. Both are indexed by position in the sabotages list.
    /// </summary>
    void DisplayBlackMarketStats()
    {
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);
        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 20, 350, 1500));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SINGLE_PLAYER_TITLE"), tableHeadingSytle);

        List<InfoSabotage> mySabotageTypes = AppMain.gApp.infos().sabotages();
        float column1Width = 160;
        float column2Width = 160;
        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BLACK_MARKET_TYPE"), leftColumnHeadingStyle, GUILayout.Width(column1Width));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_NUMBER_PURCHASED"), columnHeadingStyle, GUILayout.Width(column2Width));
        GUILayout.EndHorizontal();
        for (int i = 0; i < mySabotageTypes.Count; ++i)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(mySabotageTypes[i].meName), rowHeadingStyle, GUILayout.Width(column1Width));
            GUILayout.Label(statsData.singleSabotaged[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2Width));

            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

        ////////////////////////////////////////////////////////////////////
        
        GUILayout.BeginArea(new Rect(baseStartingLeft + 430, baseStartingHeight + 20, 350, 1500));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_MULTIPLAYER_TITLE"), tableHeadingSytle);

        List<InfoSabotage> myMultiMarkets = AppMain.gApp.infos().sabotages();
        float column1MultiWidth = 160;
        float column2MultiWidth = 160;
        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_BLACK_MARKET_TYPE"), leftColumnHeadingStyle, GUILayout.Width(column1MultiWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_NUMBER_PURCHASED"), columnHeadingStyle, GUILayout.Width(column2MultiWidth));
        GUILayout.EndHorizontal();
        for (int i = 0; i < myMultiMarkets.Count; ++i)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myMultiMarkets[i].meName), rowHeadingStyle, GUILayout.Width(column1MultiWidth));
            GUILayout.Label(statsData.sabotaged[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2MultiWidth));

            GUILayout.EndHorizontal();
        }

        GUILayout.EndArea();

    }
    /// <summary>
    /// Patent purchase counts, laid out like the black market page and indexed by the order of the
    /// patents list.
    /// </summary>
    void DisplayPatentsPurchasedStats()
    {
        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);
        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 20, 350, 1500));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_SINGLE_PLAYER_TITLE"), tableHeadingSytle);

        List<InfoPatent> myPatents = AppMain.gApp.infos().patents();

        float column1Width = 160;
        float column2Width = 160;

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_PATENT_NAME"), leftColumnHeadingStyle, GUILayout.Width(column1Width));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_NUMBER_PURCHASED"), columnHeadingStyle, GUILayout.Width(column2Width));
        GUILayout.EndHorizontal();

        for (int i = 0; i < myPatents.Count; ++i)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myPatents[i].meName), rowHeadingStyle, GUILayout.Width(column1Width));
            GUILayout.Label(statsData.singlePatented[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2Width));

            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        ////////////////////////////////////////////////////////////////////

        GUILayout.BeginArea(new Rect(baseStartingLeft + 430, baseStartingHeight + 20, 350, 1500));

        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_MULTIPLAYER_TITLE"), tableHeadingSytle);

        List<InfoPatent> myMultiPatents = AppMain.gApp.infos().patents();

        float column1MultiWidth = 160;
        float column2MultiWidth = 160;

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_PATENT_NAME"), leftColumnHeadingStyle, GUILayout.Width(column1MultiWidth));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_NUMBER_PURCHASED"), columnHeadingStyle, GUILayout.Width(column2MultiWidth));
        GUILayout.EndHorizontal();

        for (int i = 0; i < myMultiPatents.Count; ++i)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(myMultiPatents[i].meName), rowHeadingStyle, GUILayout.Width(column1MultiWidth));
            GUILayout.Label(statsData.patented[i].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2MultiWidth));
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

    }
    /// <summary>
    /// Started, won and lost counts for each scenario flagged as a tutorial, in a single table.
    /// </summary>
    void DisplayTutorialStats()
    {

        float column1Width = 200;
        float column2Width = 100;
        float column3Width = 100;
        float column4Width = 100;

        GUI.Box(new Rect(baseStartingLeft, baseStartingHeight, 810, 460), string.Empty);

        GUI.Label(new Rect(baseStartingLeft, baseStartingHeight + 20, 810, 80), IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_TUTORIALS"), tableHeadingSytle);


        GUILayout.BeginArea(new Rect(baseStartingLeft + 20, baseStartingHeight + 50, 600, 1500));

        GUILayout.BeginHorizontal();
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_TUTORIAL_NAME"), leftColumnHeadingStyle, GUILayout.Width(column1Width));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_STARTED"), columnHeadingStyle, GUILayout.Width(column2Width));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_WON"), columnHeadingStyle, GUILayout.Width(column3Width));
        GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_LOST"), columnHeadingStyle, GUILayout.Width(column4Width));

        GUILayout.EndHorizontal();

        // The tutorial arrays are packed, because arrayIndex advances only for tutorial scenarios.
        // If only scenarios 1 and 3 are tutorials, they read entries 0 and 1.
        int arrayIndex = 0;
        // Casting 0 to ScenarioType lets the enum itself serve as the loop counter, up to
        // scenariosNum().
        for (ScenarioType scenarioType = 0; scenarioType < APP.infos().scenariosNum(); scenarioType++)
        {

            if (APP.infos().scenario(scenarioType).mbTutorial == false)
                continue;

            GUILayout.BeginHorizontal();
            GUILayout.Label(IxretecEventHandlerMonoBehavior.TEXT(APP.infos().scenario(scenarioType).meName), rowHeadingStyle, GUILayout.Width(column1Width));
            GUILayout.Label(statsData.tutorialStarted[arrayIndex].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column2Width));
            GUILayout.Label(statsData.tutorialWon[arrayIndex].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column3Width));
            GUILayout.Label(statsData.tutorialLost[arrayIndex].ToString(), rightJustifiedEntryStyle, GUILayout.Width(column4Width));

            GUILayout.EndHorizontal();

            ++arrayIndex;
        }

        GUILayout.EndArea();
    }

    /// <summary>
    /// Callback for the leaderboard lookup. The handle is stored before it is checked, and zero is
    /// the failure value tested here.
    /// </summary>
    public void OnFindLeaderBoard(SteamLeaderboard_t handle)
    {
        leaderboardHandle = handle;

        if (handle != (SteamLeaderboard_t)0 )
        {
            mSteam.StartDownloadLeaderBoardEntries( 1, 100, leaderboardHandle );

            // Advances only from findLeaderboard, so a repeated callback cannot pull a later state
            // back.
            if ( selectionState == StatsSelectionState.findLeaderboard )
                selectionState = StatsSelectionState.loadingSteamIDs;
        }
        else
        {
            // On failure the state stays at findLeaderboard, and the finding label remains on
            // screen.
            Debug.LogWarning("Failed to find leaderboard");
        }

    }

    /// <summary>
    /// Builds the selectable list from the downloaded IDs. Because playerIDs aliases players, the
    /// edits below change both.
    /// </summary>
    public void OnDownloadLeaderBoardEntries(List<CSteamID> players)
    {
        playerIDs = players;

        // Removing and then inserting puts the own ID first, whether or not it was on the board:
        // [a, own, b] becomes [own, a, b], and [a, b] becomes [own, a, b].
        players.Remove( mSteam.GetSteamID );
        players.Insert ( 0, mSteam.GetSteamID );

        // One extra slot holds the 'everyone' entry, matching the sentinel added to playerIDs
        // below, so both arrays end up the same length.
        playerList = new GUIContent[players.Count + 1];

        for (int i = 0; i < players.Count; i++)
        {
            string name = mSteam.GetPlayersName(players[i]);
            playerList[i] = new GUIContent(name);
        }
        playerList[players.Count] = new GUIContent( IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_EVERYONES_STATS") );
        // Invalid CSteamID used as a sentinel. OnGUI treats picking it as a request to combine
        // everyone, and the averaging loop stops when it reaches it.
        playerIDs.Add( new CSteamID() );

        // After the reorder above, row 0 is the own entry.
        selectedPlayerIndex = 0;

        // Only the first list load fetches stats; any later call just refreshes the list.
        if ( selectionState == StatsSelectionState.loadingSteamIDs )
        {
            // Requests the own stats for the first display, because selectedPlayerID was set to
            // the own ID in Begin.
            mSteam.GetCurrentStats();
            selectionState = StatsSelectionState.loadUserStats;
        }

    }

    /// <summary>
    /// Called when a stats request finishes. What it does depends on selectionState, and results
    /// arriving in any other state are ignored.
    /// </summary>
    public void OnStatsReceived()
    {
        if ( selectionState == StatsSelectionState.loadUserStats )
        {
            // Builds the display data for selectedPlayerID and takes the name from the selected
            // grid row, which is the same player.
            statsData = new SteamStatsData( selectedPlayerID );
            playersName = playerList[selectedPlayerIndex].text;
            selectionState = StatsSelectionState.displayingSelections;
        }
        else if ( selectionState == StatsSelectionState.averagingStats )
        {
            // Each result is folded into totalStats and the next player is requested, until the
            // sentinel ends the loop. With [own, a, b, invalid], own becomes the total, a and b
            // are added, and index 3 is invalid, so three players were summed.
            SteamStatsData stats = new SteamStatsData(selectedPlayerID);

            if ( indexOfPlayerBeingAveraged == 0 )
            {
                totalStats = stats;
            }
            else
            {
                totalStats += stats;
            }

            ++indexOfPlayerBeingAveraged;

            // IsValid is false at the sentinel, which ends the fetch loop.
            if ( playerIDs[indexOfPlayerBeingAveraged].IsValid() )
            {
                selectedPlayerID = playerIDs[indexOfPlayerBeingAveraged];
                mSteam.GetPlayersStats( selectedPlayerID );
            }
            else
            {
                // AverageMoney is applied to the combined totals before they are shown.
                totalStats.AverageMoney();
                statsData = totalStats;
                playersName = IxretecEventHandlerMonoBehavior.TEXT("TEXT_STATSSCREEN_EVERYONE");
                // Matches the sentinel at the selected 'everyone' row, so OnGUI sees no change and
                // does not restart averaging on the next call.
                selectedPlayerID = new CSteamID();
                selectionState = StatsSelectionState.displayingSelections;
            }
        }
    }
}
