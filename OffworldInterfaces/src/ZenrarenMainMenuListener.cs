/*
 * A main-menu listener that registers itself with the GuiEventHandler on its GameObject. When the
 * GUI loads, it tags three named widgets with numeric IDs. On a button click, it maps the first
 * user-data value back to one of those IDs and logs it.
 */
using UnityEngine;

/// <summary>
/// These values must match the first setUserData argument given to each widget in onGuiLoaded.
/// </summary>
public enum JMainMenuWidgetIDs
{
    ID_QUICK_PLAY = 0,
    ID_HOST_GAME = 1,
    ID_JOIN_GAME = 2
}

public class ZenrarenMainMenuListener : MonoBehaviour, IGuiListener
{

    private GuiEventHandler guiEventHandler = null;

    void Start()
    {
        guiEventHandler = GetComponent<GuiEventHandler>();
        // GetComponent assumes a GuiEventHandler on the same GameObject; the listener is
        // registered during Start.
        guiEventHandler.addListener(this);
    }


    public void onGuiLoaded()
    {  
        guiEventHandler.setUserData("quickplay", 0, 0, 0);
        guiEventHandler.setUserData("hostgame", 1, 0, 0);
        guiEventHandler.setUserData("joingame", 2, 0, 0);
    }

    public void onGuiReloaded()
    {
    }


    public void onButtonClick(int userData1, int userData2, int userData3)
    {
        // A first value outside 0–2 matches no case, and the click is ignored.
        switch ((JMainMenuWidgetIDs)userData1)
        {
            case JMainMenuWidgetIDs.ID_QUICK_PLAY:
                Debug.Log("qp");
                break;

            case JMainMenuWidgetIDs.ID_HOST_GAME:
                Debug.Log("host");
                break;

            case JMainMenuWidgetIDs.ID_JOIN_GAME:
                Debug.Log("join");
                break;
        }
    }

    public void setCursorState(string cursorState)
    {
    }

    public void onButtonRightClick(int userData1, int userData2, int userData3)
    {
    }
    
    public void onInputChange(GetInputData inputData)
    {
    }

    public void onHover(int userData1, int userData2, int userData3)
    {
    }

    public void onSubmitText(string text)
    {
    }

    public void onSubmitTextwithMetaData(int userData1, int userData2, int userData3, string text)
    {
    }
}
