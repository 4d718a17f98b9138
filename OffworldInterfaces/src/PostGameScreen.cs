/*
 * Post-game screen with awards, stats and map tabs. Switching tabs rebuilds the whole screen data
 * through PostGameInfoBuilder and hands it to the event handler. Choosing a stats display or
 * player rebuilds only the chart data inside the data already held. The chosen display and player
 * are kept in public fields with getters, and the builder receives this screen when it is
 * constructed. Leaving either returns to play or flags the current game for exit, and an
 * END_HOSTING popup answered with PROCEED_QUIT also exits.
 */
using System.Collections.Generic;

using OffworldInterfaces;

public class PostGameScreen : BaseGameScreenOld
{
    public enum Popups
    {
        END_HOSTING
    }

    public enum PostGameScreenItemTypes
    {
        VIEW_AWARDS,
        VIEW_STATS,
        VIEW_MAP,
        STATS_CHOOSE_PLAYER,
        STATS_CHOOSE_DISPLAY,
        KEEP_PLAYING,
        OBSERVE,
        EXIT_GAME,
        PROCEED_QUIT,
        CANCEL_QUIT,
        NUM_TYPES,
        //CONVIENENCE START AND END MARKERS FOR IMPORTANT BITS
        TAB_BEGIN = VIEW_STATS,
        TAB_END = STATS_CHOOSE_PLAYER
    }

    public enum StatsDisplay
    {
        NONE,
        STOCK_GRAPH,
        RESOURCE_GRAPH,
        RESOURCES,
        BUILDINGS,
        RESOURCE_FLUCTUATION,
        BLACK_MARKET,
        SABOTAGE_TARGETING,
        TECHNOLOGY,
        PATENTS,
        NUM_STATS,
        /// <summary>
        /// These markers alias existing members: GRAPH_END and CHART_START both equal RESOURCES,
        /// and CHART_END equals NUM_STATS.
        /// </summary>
        GRAPH_START = STOCK_GRAPH,
        GRAPH_END = RESOURCES,
        CHART_START = RESOURCES,
        CHART_END = NUM_STATS
    }

    public StatsDisplay mStatsDisplay;
    public PlayerType mStatsPlayer;

    private UIPostGameScreenData mPostGameData;
    private PostGameInfoBuilder mInfoBuilder;
    /// <summary>
    /// Only the map tab turns camera input back on; see isCameraInputDisabled.
    /// </summary>
    private PostGameScreenItemTypes mActiveTab = PostGameScreenItemTypes.VIEW_STATS;

    public PostGameScreen( HUDListener listener )
        : base( listener, ScreenType.POST_GAME, true )
    {
        // default(PlayerType) is the enum's zero value.
        mStatsPlayer = default( PlayerType );
        mStatsDisplay = StatsDisplay.STOCK_GRAPH;
        mInfoBuilder = new PostGameInfoBuilder( this );
    }

    public override void loadScreen( )
    {
        changeActiveTab( PostGameScreenItemTypes.VIEW_STATS );
    }

    private void changeActiveTab( PostGameScreenItemTypes activeTab )
    {
        mActiveTab = activeTab;
        mPostGameData = mInfoBuilder.buildPostGameScreenData( activeTab );
        listener.getEventHandler().ShowPostGameScreen( mPostGameData );
    }

    /// <summary>
    /// Requires mPostGameData to have been built by changeActiveTab, which loadScreen does;
    /// otherwise the field is still null here.
    /// </summary>
    private void updateStatsData( )
    {
        mPostGameData.postGameStats.statData = mInfoBuilder.buildChartsAndGraphs( );
        listener.getEventHandler().ShowPostGameScreen( mPostGameData );
    }

    public StatsDisplay getStatsDisplay( )
    {
        return mStatsDisplay;
    }

    void setStatsDisplay( StatsDisplay newDisplay )
    {
        mStatsDisplay = newDisplay;
    }

    public PlayerType getStatsPlayer( )
    {
        return mStatsPlayer;
    }

    void setStatsPlayer( PlayerType ePlayer )
    {
        mStatsPlayer = ePlayer;
    }

    public override void processKeyInput( )
    {
    }

    public override void processButtonClick( int userData1, int userData2, int userData3 )
    {
        switch ( ( PostGameScreenItemTypes )userData1 )
        {
        case PostGameScreenItemTypes.VIEW_AWARDS:
            changeActiveTab( PostGameScreenItemTypes.VIEW_AWARDS );
            break;
        case PostGameScreenItemTypes.VIEW_MAP:
            changeActiveTab( PostGameScreenItemTypes.VIEW_MAP );
            break;
        case PostGameScreenItemTypes.VIEW_STATS:
            changeActiveTab( PostGameScreenItemTypes.VIEW_STATS );
            break;
        case PostGameScreenItemTypes.KEEP_PLAYING:
            {
                listener.requestPopScreen( );
            }
            break;
        case PostGameScreenItemTypes.OBSERVE:
            {
                APP.IsObserver = true;
                listener.requestPopScreen( );
            }
            break;
        case PostGameScreenItemTypes.STATS_CHOOSE_DISPLAY:
            {
                // userData2 carries the chosen StatsDisplay; picking the one already shown skips
                // the rebuild.
                if ( mStatsDisplay != ( StatsDisplay )userData2 )
                {
                    setStatsDisplay( ( StatsDisplay )userData2 );
                    updateStatsData( );
                }
            }
            break;
        case PostGameScreenItemTypes.STATS_CHOOSE_PLAYER:
            {
                // Same rule for the player: userData2 is the chosen PlayerType, and a rebuild
                // happens only when it differs.
                if ( mStatsPlayer != ( PlayerType )userData2 )
                {
                    setStatsPlayer( ( PlayerType )userData2 );
                    updateStatsData( );
                }
            }
            break;
        case PostGameScreenItemTypes.EXIT_GAME:
            {
                // While the game is still running for this player, the button only pops the screen
                // back to play; the current game is exited only once it is over for them.
                if ( !APP.gameOverForPlayer( ) )
                {
                    listener.requestPopScreen( );
                }
                else
                {
                    exitGame( );
                }
            }
            break;
        }
    }

    public override void processPopupResult( int popupID, int userData1, int userData2, int userData3 )
    {
        if ( popupID == ( int )Popups.END_HOSTING )
        {
            // CANCEL_QUIT, or any other answer, leaves the game running.
            if ( userData1 == ( int )PostGameScreenItemTypes.PROCEED_QUIT )
            {
                exitGame( );
            }
        }
    }

    public override void processRightButtonClick( int userData1, int userData2, int userData3 ) { }

    public override void update( ) { }

    public override void processSubmitText( string text ) { }

    void exitGame( )
    {
        APP.setExitCurrentGame( true );
    }

    void promptExitGame( )
    {
        // The two buttons carry CANCEL_QUIT and PROCEED_QUIT as their action data. The
        // PopupGameScreen pushed below is tagged END_HOSTING, so the click comes back to
        // processPopupResult on this screen.
        List< UIButton > buttons = new List< UIButton >();
        buttons.Add(new UIButton("Ok, I'll wait", null, 
            GuiUtils.buildActionInfo(( int )PostGameScreenItemTypes.CANCEL_QUIT)));

        buttons.Add(new UIButton("Abort game", null,
            GuiUtils.buildActionInfo((int)PostGameScreenItemTypes.PROCEED_QUIT)));

        listener.getEventHandler().OpenPopup(new UIPopupData("Beware! Caution! Alert!", "You hosting this multiplayer game. If you quit, the game will end and the other players will not be able to continue playing. Are you sure you want to stop the game?", buttons));


        listener.pushScreen( new PopupGameScreen( listener, ( int )Popups.END_HOSTING ), true );
    }

    public override bool isCameraInputDisabled( )
    {
        return mActiveTab != PostGameScreenItemTypes.VIEW_MAP;
    }
}
