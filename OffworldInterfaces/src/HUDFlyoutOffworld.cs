/*
 * Offworld launch flyout with one row per resource. Each frame it shows the offworld price and the
 * player's profit for that resource, and it enables the launch button if the player can launch;
 * holding shift changes that check. Rows for resources not marked for trade have their widgets
 * hidden. DoOrders then adds a cancel button for each queued launch order, showing progress
 * against the global launch time and a repeat marker.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDFlyoutOffworld : HUDFlyoutBase
{
	HUDSubFlyoutSpecial specialBuildingSubflyout;
	
	protected override void CreateFlyout()
	{
		base.CreateFlyout();
		
        for (ResourceType resource = (ResourceType)0; resource < this.info.resourcesNum(); resource++)
		{
			HUDOffworldRow row = IxretecUI.CloneUI( this.mRowPrefab, this.gameObject ).GetComponent<HUDOffworldRow>();
			OffworldInterfaces.InfoResource infoResource = AppMain.gApp.infos().resource(resource);
			row.resourceType = resource;
			row.buttonLaunch.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_LAUNCH, (int)resource));
			
			// When mbTrade is false, the price, profit and launch button are hidden.
			row.SetUnused(!infoResource.mbTrade);
			
			this.rows.Add(row);
		}
	}
	
	protected override void UpdateFlyout()
	{
		base.UpdateFlyout();

		// Either shift key counts, and the flag is passed on to canLaunch.
		bool shiftHeld = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        var playerClient = APP.activePlayerClient();
		var marketClient = this.game.marketClient();

		foreach(HUDOffworldRow row in this.rows)
		{
			// The whole price is divided by ten before formatting, and a k is appended.
			row.textOffworldPrice.text = Utils.makeMoney( marketClient.getWholeOffworldPrice(row.resourceType) / 10, true ) + "k";
			int profit = GameHelpers.GetOffworldProfit(playerClient.getPlayer(), row.resourceType);
			row.textOffworldProfit.text = Utils.makeMoney( profit, true, true, true );
			// Zero profit gets the positive colour.
			row.textOffworldProfit.ixretecFontColor = profit >= 0 ? IxretecText.FontColor.POSITIVE : IxretecText.FontColor.NEGATIVE;
			row.buttonLaunch.SetInteractable( playerClient.canLaunch(row.resourceType, shiftHeld, true) );
		}
		
		DoOrders();
	}
	
	protected override void CreateSubflyout()
	{
		base.CreateSubflyout();
		specialBuildingSubflyout = mSubflyout.GetComponent<HUDSubFlyoutSpecial>();
		specialBuildingSubflyout.Init(OffworldInterfaces.OrderType.LAUNCH);
	}
	
	protected override void UpdateOrders()
	{
		var APP = AppMain.gApp;
		var playerClient = APP.activePlayerClient();
		var info = APP.infos();

		int totalOrders = playerClient.getOrderInfos(OffworldInterfaces.OrderType.LAUNCH).Count;
		int numOrders = 0;
		foreach( OffworldInterfaces.OrderInfo order in playerClient.getOrderInfos(OffworldInterfaces.OrderType.LAUNCH) )
		{
			OffworldInterfaces.ResourceType data = (OffworldInterfaces.ResourceType)order.miData;
			
			int screenTimePercentage = -1; //If -1, don't display
			if( info.Globals.LAUNCH_TIME != 0 )
			{
				// With LAUNCH_TIME 40 and miTime 10, this gives 100 - 1000/40 = 75; a zero
				// LAUNCH_TIME keeps -1, which hides the fill.
				screenTimePercentage = 100 - order.miTime * 100 / info.Globals.LAUNCH_TIME;
			}
			
			numOrders++;
			// miData holds the resource type, which picks the row.
			HUDFlyoutOrderButton button = rows[(int)data].getOrderButton();
			button.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.BUTTON_CANCEL, (int)order.meType, order.miIndex));
			button.SetText("+");
			button.SetQueueNum(totalOrders > 1 ? numOrders : 0);
			button.SetPercentNum(screenTimePercentage);
			// mbRepeat turns on both infinity images.
			button.SetInfinity(order.mbRepeat);
		}
	}
}
