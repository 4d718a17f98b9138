/*
 * Handles clicks on the won-game screen: after the base handler runs, a CONTINUE click replaces
 * the current HUD screen with the charts and graphs screen.
 */
using UnityEngine;

public class WonGameScreenEventHandler : IxretecEventHandlerAdapter
{
   
    public enum ItemType
    {
        CONTINUE
    }   
      
    private AppMain APP;
    
    public WonGameScreenEventHandler()
    {
        APP = AppMain.gApp;
    }

    override public void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnClick(actionInfo,rect);

        // data1 is cast to ItemType, so a value other than CONTINUE matches no case and only the
        // base handling runs.
        ItemType type = (ItemType)actionInfo.data1;
        switch (type)
        {
          case ItemType.CONTINUE:
                APP.HUDDirector.PopScreen(); //throw away screen
                APP.HUDDirector.PushScreen(ScreenType.CHARTS_AND_GRAPHS); 
                break;
        }
    }
}
