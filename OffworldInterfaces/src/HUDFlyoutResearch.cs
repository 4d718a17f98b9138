/*
 * Research flyout with one row per technology. Each frame it shows the technology name and either
 * the level being researched or a fully researched note, and it enables the research button when
 * the active player can research. DoOrders places each queued research order as a cancel button on
 * its technology's row, with progress and queue position.
 */
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public class HUDFlyoutResearch : HUDFlyoutBase
{
	HUDSubFlyoutSpecial specialBuildingSubflyout;
	
	protected override void CreateFlyout()
	{
		base.CreateFlyout();
		
		foreach(OffworldInterfaces.InfoTechnology technology in this.info.technologies())
		{
			HUDResearchRow row = IxretecUI.CloneUI( this.mRowPrefab, this.gameObject ).GetComponent<HUDResearchRow>();
			row.buttonResearch.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_RESEARCH, (int)technology.meType));

			this.rows.Add(row);
		}
	}
	
	protected override void UpdateFlyout()
	{
		base.UpdateFlyout();
		
		var playerClient = game.playerClient(APP.getActivePlayer());

		foreach(HUDResearchRow row in this.rows)
		{
			// The technology is read back from the button's action info set in CreateFlyout, so
			// the row needs no field of its own.
			var data = (TechnologyType)(row.buttonResearch.actionInfo.data2);
			
			// True while the researching level is below the last one; with 4 levels, level 3
			// counts as fully researched.
			bool hasNext = playerClient.getTechnologyLevelResearching( data ) < this.info.technologyLevelsNum() - 1;
			
			string responseTitle = AppMain.TEXT( info.technology(data).meName );
			string responseStatus = null;

			if( !hasNext )
			{
				responseStatus = HUDPanel.TEXT( "TEXT_HUDINFO_FULLY_RESEARCHED" );
			}
			else
			{
				// Shows the name of the level now being researched.
				responseStatus = HUDPanel.TEXT( info.technologyLevel( playerClient.getTechnologyLevelResearching( data ) ).meName );
			}
			
			row.textResearchTitle.text = responseTitle;
			row.textResearchStatus.text = responseStatus;

			// canResearch is given the discovered level, not the researching level used for the
			// text.
			row.buttonResearch.SetInteractable( playerClient.canResearch( data, playerClient.getTechnologyLevelDiscovered(data), true) );
		}

		DoOrders();
	}
	
	protected override void CreateSubflyout()
	{
		base.CreateSubflyout();
		specialBuildingSubflyout = mSubflyout.GetComponent<HUDSubFlyoutSpecial>();
		specialBuildingSubflyout.Init(OffworldInterfaces.OrderType.RESEARCH);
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

		int totalOrders = playerClient.getOrderInfos(OffworldInterfaces.OrderType.RESEARCH).Count;
		int numOrders = 0;
		foreach( OffworldInterfaces.OrderInfo order in playerClient.getOrderInfos(OffworldInterfaces.OrderType.RESEARCH) )
		{
			OffworldInterfaces.TechnologyType data = (OffworldInterfaces.TechnologyType)order.miData;
			var techInfo = info.technology(data);
			
			// Finds the first resource that the technology's production flags mark; it only
			// decides whether the order is drawn, not on which row.
			var relevantResource = (from pResource in info.resources()
									let resourceLoop = pResource.meType
									where techInfo.mabResouceProduction[(int)resourceLoop]
									select resourceLoop).FirstOrDefault();
			
			if( relevantResource != OffworldInterfaces.ResourceType.NONE )
			{
				int screenTimePercentage;
				if( techInfo.miTime != 0 )
				{
					// With miTime 20 and a total of 80, this gives 100 - 2000/80 = 75.
					screenTimePercentage = 100 - order.miTime * 100 / techInfo.miTime;
				}
				else
				{
					screenTimePercentage = -1; //If -1, don't display
				}
				
				numOrders++;
				// The order goes on the row of its technology, as rows were
				// built one per technology.
				HUDFlyoutOrderButton button = rows[(int)data].getOrderButton();
				button.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.BUTTON_CANCEL, (int)order.meType, order.miIndex));
				button.SetText("+");
				button.SetQueueNum(totalOrders > 1 ? numOrders : 0);
				button.SetPercentNum(screenTimePercentage);
			}
		}
	}
}
