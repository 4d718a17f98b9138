/*
 * Espionage flyout with one row per resource, where each row's surplus and shortage buttons send
 * INPUT_ESPIONAGE for the espionage whose game event raises or lowers that resource. Each frame it
 * enables the buttons the active player can use. DoOrders then places every queued espionage order
 * as a cancel button on the row of the resource its event changes, with progress and queue
 * position.
 */
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public class HUDFlyoutEspionage : HUDFlyoutBase
{
	public Sprite spriteShortage;
	public Sprite spriteSurplus;

	HUDSubFlyoutSpecial specialBuildingSubflyout;

	protected override void CreateFlyout()
	{
		base.CreateFlyout();

		foreach(OffworldInterfaces.InfoResource resource in this.info.resources())
		{
			HUDEspionageRow row = IxretecUI.CloneUI( this.mRowPrefab, this.gameObject ).GetComponent<HUDEspionageRow>();
			row.resourceType = resource.meType;
			
			foreach( OffworldInterfaces.InfoEspionage espionage in this.info.espionages() )
			{
				OffworldInterfaces.InfoEventGame infoEventGame = this.info.eventGame(espionage.meEventGame);
				// The sign of the event's change picks the button; a later espionage with the same
				// sign overwrites an earlier one, and a zero change touches neither.
				if( infoEventGame.maiResourceChange[resource.miType] > 0 )
				{
					row.espionageSurplusType = espionage.meType;
					row.buttonSurplus.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_ESPIONAGE, (int)espionage.meType));
				}
				else if( infoEventGame.maiResourceChange[resource.miType] < 0 )
				{
					row.espionageShortageType = espionage.meType;
					row.buttonShortage.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_ESPIONAGE, (int)espionage.meType));
				}
			}
			
			this.rows.Add(row);
		}
	}

	protected override void UpdateFlyout()
	{
		base.UpdateFlyout();

        var playerClient = APP.activePlayerClient();

		foreach(HUDEspionageRow row in this.rows)
		{
			row.buttonSurplus.SetInteractable( playerClient.canEspionage( row.espionageSurplusType, true ) );
			row.buttonShortage.SetInteractable( playerClient.canEspionage( row.espionageShortageType, true ) );
		}
		
		DoOrders();
	}
	
	protected override void CreateSubflyout()
	{
		base.CreateSubflyout();
		specialBuildingSubflyout = mSubflyout.GetComponent<HUDSubFlyoutSpecial>();
		specialBuildingSubflyout.Init(OffworldInterfaces.OrderType.ESPIONAGE);
	}
	
	protected override void UpdateSubflyout()
	{
		base.UpdateSubflyout();
	}

	protected override void UpdateOrders()
	{
		var APP = AppMain.gApp;
		var playerClient = APP.activePlayerClient();
		var info = APP.infos();

		// Used only to decide whether queue numbers show: with a single order, SetQueueNum gets 0
		// and hides the label.
		int totalOrders = playerClient.getOrderInfos(OffworldInterfaces.OrderType.ESPIONAGE).Count;
		int numOrders = 0;
		foreach( OffworldInterfaces.OrderInfo order in playerClient.getOrderInfos(OffworldInterfaces.OrderType.ESPIONAGE) )
		{
			OffworldInterfaces.EspionageType data = (OffworldInterfaces.EspionageType)order.miData;
			OffworldInterfaces.InfoEspionage info2 = info.espionage(data);

			int screenTimePercentage = -1; //If -1, don't display
			if( info2.miTime != 0 )
			{
				// Integer math: with miTime 15 and a total of 60, this gives 100 - 1500/60 = 75.
				screenTimePercentage = 100 - order.miTime * 100 / info2.miTime;
			}

			var eventGameType = info2.meEventGame;
			var eventInfo = info.eventGame(eventGameType);
            // Takes the first resource, in info order, that the event changes in either direction.
            var attackedResource = (from pResource in info.resources()
										let resourceLoop = pResource.meType
										where eventInfo.maiResourceChange[(int)resourceLoop] != 0
										select resourceLoop).First();

			if( attackedResource != OffworldInterfaces.ResourceType.NONE )
			{
				numOrders++;
				// Indexes rows by resource type, relying on rows having been added in resource
				// order.
				HUDFlyoutOrderButton button = rows[(int)attackedResource].getOrderButton();
				button.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.BUTTON_CANCEL, (int)order.meType, order.miIndex));
				// The icon comes from the espionage info's surplus flag, not from the sign found
				// above.
				button.icon.sprite = info2.mbSurplus ? this.spriteSurplus : this.spriteShortage;
				button.SetQueueNum(totalOrders > 1 ? numOrders : 0);
				button.SetPercentNum(screenTimePercentage);
			}
		}
	}
}
