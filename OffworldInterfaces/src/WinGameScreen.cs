/*
 * Victory screen. loadScreen composes a banner, subtitle and results text from the game client and
 * shows them through the event handler. When a winning HQ and a camera animation both exist, it
 * also points the camera at that HQ, spawns a fireworks asset, and hides the map overlays after
 * saving their visibility. closeScreen undoes this: it returns to the post-game screen, clears the
 * camera animation, destroys the fireworks and restores the saved flags. Every click, right-click,
 * Escape or Space calls closeScreen.
 */
using System.Collections.Generic;

using OffworldInterfaces;

using UnityEngine;

public class WinGameScreen : BaseGameScreenOld
{
    float realLoadTime = 0;
    GameObject fireworksShow = null;
    float waitTime = 1f;

    /// <summary>
    /// These default to true, so if loadScreen never hides the overlays, closeScreen sets all four
    /// visible.
    /// </summary>
    bool previousResourcesVisible = true;
    bool previousHexGridVisible = true;
    bool previousWorldTextVisible = true;
    bool previousSelectionVisible = true;

    public WinGameScreen( HUDListener listener )
        : base( listener, ScreenType.WIN, false )
    {
        // Unscaled time ignores Time.timeScale; canExitScreen measures against this timestamp.
        realLoadTime = UnityEngine.Time.unscaledTime;
    }

    public override void processKeyInput( )
    {
        if ( Input.GetKeyDown( KeyCode.Escape ) || Input.GetKeyDown( KeyCode.Space ) )
        {
            closeScreen( );
        }
    }

    public override void loadScreen( )
    {
        IGameClient gameClient = APP.gameClient( );
        string bannerString = string.Empty;
        string subtitleString = string.Empty;

        IHQClient winningHQ = null;

        if ( gameClient.isTeamGame( ) )
        {
            // Team games name the winning team and leave both the subtitle and winningHQ empty.
            bannerString = TextHelpers.TEXT("TEXT_GAME_TEAM_WINS", gameClient.getTeamName(gameClient.getWinningTeam( )).ToText());
        }
        else
        {
            PlayerType player = GameHelpers.GetFirstWinningPlayer();
            MAssert.IsTrue( player != PlayerType.NONE, "When the game has been won, there must be a winning player" );
            bannerString = TextHelpers.TEXT("TEXT_GAME_PLAYER_WINS", APP.gameClient( ).playerClient( player ).getNameText( ));
            // The subtitle is the display name of the winner's starting HQ original type, and only
            // when that HQ is found.
            winningHQ = GameHelpers.getStartingHQ( player );

            if ( winningHQ != null )
            {
                subtitleString = TextHelpers.TEXT( APP.infos().HQ(winningHQ.getOriginalType()).meName );
            }
        }

        string specialResults = string.Empty;

        // The SEVEN_DAYS option shows share results instead of the plain TEXT_GAME_YOU_WIN text.
        if ( APP.gameClient( ).isGameOption( GameOptionType.SEVEN_DAYS ) )
        {
            if ( APP.gameClient( ).isCampaign( ) )
            {
                foreach ( IPlayerClient player in APP.gameClient( ).getPlayerClientAll( ) )
                {
                    // Campaign: each player's colony shares in enumeration order, with a comma
                    // after every player whose index is below numPlayers - 1.
                    specialResults += player.getNameText( ).Evaluate( TextManager.CurrentLanguage ) + ": " + player.getColonySharesOwned() + ((int)player.getPlayer( ) < (int)APP.gameClient( ).getNumPlayers() - 1 ? ", " : string.Empty);
                }
            }
            else
            {
                // Ranks players by share price through repeated selection, one pass per listed
                // player. bestScoreSoFar starts at 0 and the comparison is strict, so a player
                // priced 0 or lower is never listed, and ties go to the earlier player. For
                // example, prices 30, 50, 30 give #1 the second player, #2 the first and #3 the
                // third.
                HashSet<IPlayerClient> added = new HashSet<IPlayerClient>( );
                int index = 1;
                while ( true )
                {
                    IPlayerClient bestSoFar = null;
                    int bestScoreSoFar = 0;
                    foreach ( IPlayerClient player in APP.gameClient( ).getPlayerClientAll( ) )
                    {
                        if ( !added.Contains( player ) )
                        {
                            int playerScore = player.getSharePrice();
                            if ( playerScore > bestScoreSoFar )
                            {
                                bestSoFar = player;
                                bestScoreSoFar = playerScore;
                            }
                        }
                    }

                    if ( bestSoFar != null )
                    {
                        // A comma follows while index is below numPlayers, so none follows the
                        // entry numbered numPlayers.
                        specialResults += "#" + index + ". " + bestSoFar.getNameText( ).Evaluate( TextManager.CurrentLanguage ) + ": " + Utils.getShareString(bestSoFar.getSharePrice()) + (index < (int)APP.gameClient( ).getNumPlayers() ? ", " : string.Empty);
                        added.Add( bestSoFar );
                        ++index;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            specialResults = TextHelpers.TEXT( "TEXT_GAME_YOU_WIN" );
        }

        List<UIButton> buttons = new List< UIButton >();
        UIButton okayContinue = new UIButton(TextHelpers.TEXT("TEXT_WINLOSE_CONTINUE"), string.Empty, GuiUtils.buildActionInfo(0), string.Empty);
        buttons.Add( okayContinue );
        UIWinScreenData win = new UIWinScreenData( bannerString, specialResults, subtitleString, buttons );
        listener.getEventHandler().showWinScreen( win );

        MMainCameraAnimation winGameCameraAnimation = listener.mWinGameCameraAnimation;
        
        // Camera focus, fireworks and overlay hiding happen only when both the winning HQ and the
        // animation exist.
        if (winningHQ != null && winGameCameraAnimation != null)
        {
            winGameCameraAnimation.TargetLookAt = winningHQ.getAverageWorldPosition();
            listener.GetMainCamera().TargetAnimation = winGameCameraAnimation;
            
            fireworksShow = APP.RenderManager.SpawnAsset("Buildings/WinGameFireworksShow", winningHQ.tileClient().getWorldPosition());

            // Saved before hiding so that closeScreen can restore the earlier state.
            previousResourcesVisible = APP.GameRenderer.ResourcesVisible;
            previousHexGridVisible = APP.GameRenderer.HexGridVisible;
            previousWorldTextVisible = APP.GameRenderer.WorldTextVisible;
            previousSelectionVisible = listener.getSelectionManager().SelectionVisible;

            APP.GameRenderer.ResourcesVisible = false;
            APP.GameRenderer.HexGridVisible = false;
            APP.GameRenderer.WorldTextVisible = false;
            listener.getSelectionManager().SelectionVisible = false;
        }
    }

    public override void closeScreen( )
    {
        listener.PopAndShowNextScreen( ScreenType.POST_GAME );
        // Clearing the target animation releases the camera from the winning HQ.
        listener.GetMainCamera().targetAnimation = null;

        // Called with ref, so the fireworks field is passed by reference to be torn down here.
        RenderUtilities.Destroy(ref fireworksShow);

        APP.GameRenderer.ResourcesVisible = previousResourcesVisible;
        APP.GameRenderer.HexGridVisible = previousHexGridVisible;
        APP.GameRenderer.WorldTextVisible = previousWorldTextVisible;
        listener.getSelectionManager().SelectionVisible = previousSelectionVisible;
    }

    public override void update( ) { }

    public override void processButtonClick( int userData1, int userData2, int userData3 )
    {
        this.closeScreen( );
    }

    public override void processRightButtonClick( int userData1, int userData2, int userData3 )
    {
        this.closeScreen( );
    }

    public override void processSubmitText( string text ) { }

    public override void processPopupResult( int popupID, int userData1, int userData2, int userData3 ) { }

    bool canExitScreen( )
    {
        // Becomes true once more than waitTime seconds, 1 by default, have passed in unscaled time
        // since construction.
        return ( UnityEngine.Time.unscaledTime - waitTime ) > realLoadTime;
    }

    public override CameraOffsetType getCameraOffsetType()
    {
        return CameraOffsetType.CENTERED;
    }
}
