/*
 * Patent flyout with one row per patent, showing its name and help text and a buy button that
 * sends INPUT_PATENT. Each frame the button is enabled if the active player can patent it.
 * DoOrders then places each queued patent order as a cancel button on that patent's row, with
 * progress and queue position.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDFlyoutPatents : HUDFlyoutBase
{
	HUDSubFlyoutSpecial specialBuildingSubflyout;
	
	protected override void CreateFlyout()
	{
		base.CreateFlyout();

		for (PatentType patent = (PatentType)0; patent < this.info.patentsNum(); patent++)
		{
			HUDPatentRow row = IxretecUI.CloneUI( this.mRowPrefab, this.gameObject ).GetComponent<HUDPatentRow>();
			OffworldInterfaces.InfoPatent infoPatent = this.info.patent(patent);
			row.patentType = patent;
			// The title and description are set once here; only the button state is refreshed
			// later.
			row.textTitle.text = HUDPanel.TEXT( infoPatent.meName );
			row.textDescription.text = HUDHelpText.BuildPatentInfo(patent);
			row.buttonBuyPatent.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_PATENT, (int)patent));

			this.rows.Add(row);
		}
	}
	
	protected override void UpdateFlyout()
	{
		base.UpdateFlyout();

        var playerClient = APP.activePlayerClient();

		foreach(HUDPatentRow row in this.rows)
		{
			row.buttonBuyPatent.SetInteractable( playerClient.canPatent(row.patentType, true) );
		}
		
		DoOrders();
	}
	
	protected override void CreateSubflyout()
	{
		base.CreateSubflyout();
		specialBuildingSubflyout = mSubflyout.GetComponent<HUDSubFlyoutSpecial>();
		specialBuildingSubflyout.Init(OffworldInterfaces.OrderType.PATENT);
	}
	
	protected override void UpdateOrders()
	{
		var APP = AppMain.gApp;
		var playerClient = APP.activePlayerClient();
		var info = APP.infos();

		int totalOrders = playerClient.getOrderInfos(OffworldInterfaces.OrderType.PATENT).Count;
		int numOrders = 0;
		foreach( OffworldInterfaces.OrderInfo order in playerClient.getOrderInfos(OffworldInterfaces.OrderType.PATENT) )
		{
			OffworldInterfaces.PatentType data = (OffworldInterfaces.PatentType)order.miData;
			OffworldInterfaces.InfoPatent infoPatent = info.patent(data);
			
			int screenTimePercentage = -1; //If -1, don't display
			if( infoPatent.miTime != 0 )
			{
				// With miTime 30 and a total of 120, this gives 100 - 3000/120 = 75; a zero total
				// keeps -1 and hides the fill.
				screenTimePercentage = 100 - order.miTime * 100 / infoPatent.miTime;
			}
			
			numOrders++;
			// Rows were added in patent order from zero, so the patent type indexes its row.
			HUDFlyoutOrderButton button = rows[(int)data].getOrderButton();
			button.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.BUTTON_CANCEL, (int)order.meType, order.miIndex));
			button.SetText("+");
			// Passing 0 hides the queue number when only one patent order exists.
			button.SetQueueNum(totalOrders > 1 ? numOrders : 0);
			button.SetPercentNum(screenTimePercentage);
		}
	}
}
