/*
 * Shows one order button for each building the active player has under construction, and pressing
 * it centres the view on that tile. Buttons come from a pool that is reset before each frame's
 * walk over the player's tiles and post-reset after it, so the set is rebuilt every frame.
 */
using UnityEngine;

using OffworldInterfaces;

public class HUDBuildQueue : HUDPanel {

	public GameObject prefabButtonOrder;

	IInfos mInfo;
	IGameClient mGame;
	private ResetPool<HUDFlyoutOrderButton> poolBuildQueue = null;

	protected override void Start() {
		base.Start();
		this.poolBuildQueue = CreatePool();
	}

	protected override void DoFirstUpdate() {
		base.DoFirstUpdate();
		this.mInfo = APP.infos();
		this.mGame = APP.gameClient();
	}

	protected override void Update() {
		base.Update();
		if(this.poolBuildQueue != null)
			this.poolBuildQueue.Reset();
		UpdateBuildQueue();
		if(this.poolBuildQueue != null)
			this.poolBuildQueue.PostReset();
	}

	private void UpdateBuildQueue() {
		IPlayerClient playerClient = mGame.playerClient( APP.getActivePlayer() );
		foreach(int tileID in playerClient.getTileList()) {
			ITileClient tileClient = mGame.tileClient(tileID);
			int constructionID = tileClient.getConstructionID();
        	int buildingID = tileClient.getBuildingID();
			if(constructionID != MappingDefines.BAD_ID) {
				var constructionClient = tileClient.constructionClient();
				//Don't queue damaged buildings
				if(constructionClient.isDamaged())
					continue;
				var buildingInfo = mInfo.building(constructionClient.getType());
				// Percentage built uses integer division: 30 of a 120 threshold gives 25, and the
				// button then shows the remaining 75.
				int buildPercentage = 100 * constructionClient.getConstruction() / buildingInfo.miConstructionThreshold;
				// Constructing
				var actionInfo = new GuiActionInfo(GUIActionType.CENTER_ON_TILE, tileID);
				var buttonOrder = GetButton();
				buttonOrder.SetPercentNum(100 - buildPercentage);
				buttonOrder.SetIcon(APP.HUDDirector.GetBuildingIcon(constructionClient.getType()));
				buttonOrder.SetData(APP.HUDDirector.GetMainEventHandler(), actionInfo);
			} else if( buildingID != MappingDefines.BAD_ID ) {
				var buildingClient = mGame.buildingClient(buildingID);
				//Don't queue offline buildings
				if( buildingClient.isOff() )
					continue;
			}
		}
	}

	private ResetPool<HUDFlyoutOrderButton> CreatePool()
	{
		System.Func<HUDFlyoutOrderButton> createNewOrderButton = () => { return IxretecUI.CloneUI( this.prefabButtonOrder, this.gameObject ).GetComponent<HUDFlyoutOrderButton>(); };
		// Moving each acquired button to the end keeps on-screen order the same as tile list
		// order; the queue text is hidden because only the percentage is used.
		System.Action<HUDFlyoutOrderButton> acquire = (x) => { x.transform.SetAsLastSibling(); x.gameObject.SetActive(true); x.queueText.gameObject.SetActive(false); };
		// Released buttons are only deactivated, so the pool can reuse them.
		System.Action<HUDFlyoutOrderButton> release = (x) => { x.gameObject.SetActive(false); };
		return new ResetPool<HUDFlyoutOrderButton>(createNewOrderButton, acquire, null, release) { WarningAllocations = 100 };
	}
	private HUDFlyoutOrderButton GetButton()
	{
		if(this.poolBuildQueue != null)
		{
			return this.poolBuildQueue.Acquire();
		}
		else
			return null;
	}
}
