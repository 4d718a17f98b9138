/*
 * Makes a mouseover send HOVER_STOCK_BUTTON for its player to the main event handler; player must
 * be set before Start runs.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDPlayerListingStockInfo : IxretecMouseover
{
    [HideInInspector()]
    public PlayerType player;

    public void Start()
    {
        this.eventHandler = AppMain.gApp.HUDDirector.GetMainEventHandler();
        this.actionInfo = new GuiActionInfo(GUIActionType.HOVER_STOCK_BUTTON, (int)this.player, 0);
    }
}
