/*
 * Subflyout for the building whose class has the given order type. Init sets its title and a build
 * button. After that, each frame it counts how many of that building the active player has on
 * their tiles.
 */
using UnityEngine;
using OffworldInterfaces;

public class HUDSubFlyoutSpecial : MonoBehaviour
{
	public IxretecText textTitle;
	public IxretecText textNumOwned;
	public TextButton buttonConstruct;
	
	AppMain APP;
	OffworldInterfaces.IGameClient mGame;
	OffworldInterfaces.IInfos mInfo;

	/// <summary>
	/// Stays false until Init runs, so Update does nothing before the building is known.
	/// </summary>
	bool isReady = false;
	OffworldInterfaces.BuildingType eBuilding;

	public void Init(OffworldInterfaces.OrderType orderType)
	{
		this.APP = AppMain.gApp;
		this.mGame = APP.gameClient();
		this.mInfo = APP.infos();

		foreach(OffworldInterfaces.InfoBuilding infoBuilding in mInfo.buildings())
		{
			// If several buildings match, the last one in info order wins.
			if( mInfo.buildingClass( infoBuilding.meClass ).meOrderType == orderType )
			{
				eBuilding = infoBuilding.meType;
				textTitle.text = AppMain.TEXT( infoBuilding.meName );
				buttonConstruct.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_BUILD, (int)eBuilding));
				buttonConstruct.SetIcon(APP.HUDDirector.GetBuildingIcon(infoBuilding.meType));
			}
		}//foreach building
		isReady = true;
	}

	void Update()
	{
		if(!isReady)
			return;

		var playerClient = this.mGame.playerClient( APP.getActivePlayer() );
		var tileClients = playerClient.getTileList();

		System.Collections.Generic.List<int> buildingsOfThisType = new System.Collections.Generic.List<int>();

		foreach( int tileLoop in tileClients )
		{
			OffworldInterfaces.ITileClient tileClient = this.mGame.tileClient( tileLoop );
			int buildingID = tileClient.getBuildingID();
			// A buildingID of -1 means the tile has no building.
			if( buildingID != -1 )
			{
				OffworldInterfaces.IBuildingClient buildingClient = this.mGame.buildingClient( buildingID );
				if( buildingClient.getType() == this.eBuilding )
				{
					buildingsOfThisType.Add(buildingID);
				}
			}
		}
		// The count is rebuilt from scratch each frame, so three matching tiles show 3.
		this.textNumOwned.text = buildingsOfThisType.Count.ToString();
	}
}
