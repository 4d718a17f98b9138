/// <summary>
/// Placeholder screen of type RESOURCE_BUILDING. Escape and a CLOSE_POPUP click both call
/// closeScreen, which this class overrides with an empty body, and every other handler is empty
/// too.
/// </summary>
public class ResourceBuildingScreen : BaseGameScreenOld
{
    public ResourceBuildingScreen( HUDListener listener )
        : base( listener, ScreenType.RESOURCE_BUILDING, false ) { }

    public override void processKeyInput( )
    {
        if ( UnityEngine.Input.GetKeyDown( UnityEngine.KeyCode.Escape ) )
        {
            this.closeScreen( );
        }
    }

    public override void processButtonClick( int userData1, int userData2, int userData3 )
    {
        ItemType type = ( ItemType )userData1;
        switch ( type )
        {
        case ItemType.CLOSE_POPUP:
            {
                this.closeScreen( );
            }
            break;
        }
    }

    public override void processRightButtonClick( int userData1, int userData2, int userData3 ) { }

    public override void update( ) { }

    public override void processSubmitText( string text ) { }

    public override void loadScreen( ) { }

    public override void closeScreen( )
    {
    }

    public override void processPopupResult( int popupID, int userData1, int userData2, int userData3 )
    {
    }
}
