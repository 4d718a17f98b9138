/*
 * Handles clicks on the loss screen. After the base adapter's OnClick runs, data1 is read as an
 * ItemType. CONTINUE pops the current screen and then pushes the charts-and-graphs screen; any
 * other value does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LostGameScreenEventHandler : IxretecEventHandlerAdapter
{
    private AppMain APP;

    public LostGameScreenEventHandler()
    {
        APP = AppMain.gApp;
    }


    public enum ItemType
    {
        CONTINUE,
    }

    public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
        base.OnClick(actionInfo, rect);

        ItemType iType = (ItemType)actionInfo.data1;
        switch (iType)
        {
            case ItemType.CONTINUE:
                {
                    APP.HUDDirector.PopScreen();
                    APP.HUDDirector.PushScreen(ScreenType.CHARTS_AND_GRAPHS);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
}
