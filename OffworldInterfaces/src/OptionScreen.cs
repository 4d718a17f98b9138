/*
 * In-game menu screen that turns menu clicks into app-level actions: showing the post-game screen,
 * opening settings, conceding, leaving or restarting the current game, or shutting the application
 * down. Menu clicks arrive as POPUP_CHOICE with a Choices value in userData2. A confirmation popup
 * tagged Popups.END_HOSTING reports back through processPopupResult, with CONFIRM_EXIT in
 * userData1 and the pending choice in userData2. Escape and CLOSE_POPUP only close the screen.
 */
using UnityEngine;

public class OptionScreen : BaseGameScreenOld
{
    public enum Choices
    {
        POST_GAME_SCREEN,
        SETTINGS_SCREEN,
        EXIT_OFFWORLD,
        EXIT_GAME,
        CONCEDE,
        CONFIRM_EXIT,
        CANCEL_EXIT,
        RESTART_GAME
    }

    public enum Popups
    {
        END_HOSTING
    }

    public OptionScreen( HUDListener listener )
        : base( listener, ScreenType.GAME_MENU, true ) { }

    public override void processKeyInput( )
    {
        if ( Input.GetKeyDown( KeyCode.Escape ) )
        {
            closeScreen( );
        }
    }

    public override void processButtonClick( int userData1, int userData2, int userData3 )
    {
        switch ( ( ItemType )userData1 )
        {
        case ItemType.CLOSE_POPUP:
            {
                closeScreen( );
            }
            break;
        case ItemType.POPUP_CHOICE:
            {
                if ( userData2 == ( int )Choices.POST_GAME_SCREEN )
                {
                    listener.PopAndShowNextScreen( ScreenType.POST_GAME );
                }
                else if ( userData2 == ( int )Choices.EXIT_OFFWORLD )
                {
                    closeScreen( );
                    // Concede is called only if the player has not already resigned; shutdown is
                    // requested either way.
                    if ( !AppMain.gApp.HasResigned( ) )
                    {
                        listener.Concede( );
                    }
                    AppMain.gApp.setShutdown( true );
                }
                else if ( userData2 == ( int )Choices.CONCEDE )
                {
                    // CONCEDE and EXIT_GAME remove this screen at once with popScreenNow rather
                    // than through closeScreen, and only then act.
                    listener.popScreenNow( );
                    listener.Concede( );
                }
                else if ( userData2 == ( int )Choices.EXIT_GAME )
                {
                    listener.popScreenNow( );
                    APP.setExitCurrentGame( true );
                }
                else if ( userData2 == ( int )Choices.RESTART_GAME )
                {
                    closeScreen( );
                    // RESTART_GAME sets the restart flag together with the exit flag, while
                    // EXIT_GAME sets only the exit flag.
                    APP.setRestart( true );
                    APP.setExitCurrentGame( true );
                } 
                else if ( userData2 == ( int )Choices.SETTINGS_SCREEN )
                {
                    listener.pushScreen(new SettingsScreen(listener), true);
                }
            }
           
            break;
        }
    }

    public override void processRightButtonClick( int userData1, int userData2, int userData3 ) { }

    public override void update( ) { }

    public override void processSubmitText( string text ) { }

    public override void loadScreen( ) { }

    public override void processPopupResult( int popupID, int userData1, int userData2, int userData3 )
    {
        if ( popupID == ( int )Popups.END_HOSTING )
        {
            // Any other userData1, such as CANCEL_EXIT, falls through and changes nothing.
            if ( userData1 == ( int )Choices.CONFIRM_EXIT )
            {
                if ( userData2 == ( int )Choices.EXIT_GAME )
                {
                    // On each confirmed path the MAIN popup is closed first, then this screen, and
                    // only then is the app flag set.
                    listener.getEventHandler( ).ClosePopup( ScreenType.MAIN );
                    closeScreen( );
                    APP.setExitCurrentGame( true );
                }
                else if ( userData2 == ( int )Choices.RESTART_GAME )
                {
                    listener.getEventHandler( ).ClosePopup( ScreenType.MAIN );
                    closeScreen( );
                    APP.setRestart( true );
                    APP.setExitCurrentGame( true );
                }
                else if ( userData2 == ( int )Choices.EXIT_OFFWORLD )
                {
                    listener.getEventHandler( ).ClosePopup( ScreenType.MAIN );
                    closeScreen( );
                    AppMain.gApp.setShutdown( true );
                }
            }
        }
    }
}
