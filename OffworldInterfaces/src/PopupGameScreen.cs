/*
 * Generic popup screen tagged with an integer id chosen by whoever creates it. Any button click
 * closes the screen and forwards that id, plus the click's three user-data values, to the parent
 * through tellParentAboutPopupResult. The parent's processPopupResult uses the id to tell which
 * popup answered. Escape closes the popup without sending any result.
 */
using UnityEngine;

public class PopupGameScreen : BaseGameScreenOld
{
    private int id;
    public PopupGameScreen( HUDListener listener, int id )
        : base( listener, ScreenType.POPUP, true )
    {
        this.id = id;
    }

    public override void processKeyInput( )
    {
        if ( Input.GetKeyDown( KeyCode.Escape ) )
        {
            closeScreen( );
        }
    }

    public override void processButtonClick( int userData1, int userData2, int userData3 )
    {
        closeScreen( );
        listener.tellParentAboutPopupResult( id, userData1, userData2, userData3 );
    }

    public override void processRightButtonClick( int userData1, int userData2, int userData3 ) { }

    public override void update( ) { }

    public override void processSubmitText( string text ) { }

    public override void loadScreen( ) { }

    public override void processPopupResult( int popupID, int userData1, int userData2, int userData3 ) { }
}
