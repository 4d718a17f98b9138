/*
 * Settings screen that builds its options data through OptionsScreenCommon and hands it to the
 * event handler. Clicks go through OptionsScreenCommon and may switch the game language and close
 * the screen. Each click then schedules a reload through needsReload, which update carries out on
 * a later frame.
 */
using OffworldInterfaces;


using UnityEngine;


public class SettingsScreen : BaseGameScreenOld
{
    public SettingsScreen( HUDListener listener )
        : base( listener, ScreenType.SETTINGS, true )
    {
        // int.MaxValue means no reload is pending, because Time.frameCount never exceeds it.
        updateTick = int.MaxValue;
    }

    public override void processKeyInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closeScreen( );
        }
    }

    public override void onClick( GuiActionInfo actionInfo )
    {
        bool execute,
            close,
            quitter,
            mainMenu;

        LanguageType language;
        OptionsScreenCommon.onOptionsButtonClick( actionInfo, out execute, out mainMenu, out close, out quitter, out language );

        // The new language is applied only when the click actually changed it.
        if ( language != APP.GameOptions.language )
        {
            APP.GameOptions.language = language;
            APP.GameOptions.ApplyOptions( );
        }

        if ( close )
        {
            closeScreen( );
        }

        needsReload( );
    }

    void needsReload( )
    {
        // Storing the current frame makes update reload on the next frame. For example, a click in
        // frame 100 stores 100, and frame 101 passes the check; several clicks in one frame still
        // cause only one reload.
        updateTick = Time.frameCount;
    }

    public override void processButtonClick( int userData1, int userData2, int userData3 )
    {
        bool close, needsRefresh;
        OptionsScreenCommon.onOptionsButtonClick( mData, userData1, userData2, userData3, out needsRefresh, out close );

        if ( close )
        {
            closeScreen( );
        }

        needsReload( );
    }

    public override void processRightButtonClick( int userData1, int userData2, int userData3 ) { }

    public override void update( ) 
    {
        if ( Time.frameCount > updateTick )
        {
            // Reset before loading so that each request reloads exactly once.
            updateTick = int.MaxValue;
            loadScreen( );
        }
    }

    OptionsScreenUIData mData;
    int updateTick = int.MaxValue;

    public override void loadScreen( )
    {
        mData = OptionsScreenCommon.CreateOptionScreenData( );

        listener.getEventHandler().showSettingsMenu( mData ) ;
    }

    public override void processSubmitText( string text ) { }

    public override void processPopupResult( int popupID, int userData1, int userData2, int userData3 ) { }
}
