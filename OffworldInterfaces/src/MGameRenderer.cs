/*
 * Drives the game's visual layer: it listens for game events and updates every world renderer once
 * per frame. init builds named container objects, creates the sub-renderers that draw into them,
 * and then registers itself as a game event listener. Each Update sets Time.timeScale from the
 * game's pause, delay and speed state. It then creates the tile renderers and terrain on the first
 * frame the map has tiles, and updates each sub-renderer in a fixed order. HQ events spawn and
 * animate HQ models, which are kept in a dictionary by HQ ID. HexGridRenderer projects a masked
 * hex grid texture over the map, built once tiles exist and hidden by default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;

using LansaNix;
using LansaNix.Binding;
using UnityEngine;

/// <summary>
/// Holds the map-wide renderers and the container objects they draw into; the visibility properties
/// below toggle a whole category by activating or deactivating its container.
/// </summary>
public class MGameRenderer : GameEventAdapter
{
	private AppMain APP;
	
	private IInfos mInfos;
	private IGameClient mGame;
	private MRenderManager mRenderManager;
	
	private TerrainRenderer mTerrainRenderer = null;
	private ConstructionManager mConstructionManager = null;
	private StockpileManager mStockpileManager = null;
	private DeliveryManager mDeliveryManager = null;
	private UnitManager mUnitManager = null;
	private List<TileRenderer> mTileRenderers = null;
	private SabotageRenderer mSabotageRenderer = null;
	private BorderRenderer mBorderRenderer = null;
	private TrackRenderer mTrackRenderer = null;
	private ConnectionRenderer mConnectionRenderer = null;
	private FogOfWarRenderer mFogOfWarRenderer = null;
	private HexGridRenderer mHexGridRenderer = null;
	private ShipmentPathRenderer mShipmentPathRenderer = null;
	private EventStateRenderer mEventStateRenderer = null;
	private RenderingProperties mRenderingProperties;
	
	/// <summary>
	/// Spawned HQ models keyed by HQ ID; an ID already here is treated as rendered, so UpdateHQs
	/// skips it.
	/// </summary>
	private Dictionary<int, GameObject> mHQDictionary = new Dictionary<int, GameObject>();
	
	private GameObject mTerrainContainer = null;
	private GameObject mResourceContainer = null;
	private GameObject mWorldTextContainer = null;
	private GameObject mBorderContainer = null;
	private GameObject mWindContainer = null;
	private GameObject mHeightContainer = null;
	private GameObject mTileColorContainer = null;
	private GameObject mBuildingContainer = null;
	private GameObject mTemporaryBuildingsContainer = null;
	private GameObject mUnitContainer = null;
	private GameObject mDeliveryContainer = null;
	private GameObject mEffectsContainer = null;
	private GameObject mTemplateContainer = null;
	private GameObject mConnectionContainer = null;
	
	/// <summary>
	/// Scratch list of tile IDs that asked for a post-update during the current frame's tile pass;
	/// cleared at the start of each UpdateTiles.
	/// </summary>
	private List<int> mPostUpdateTiles = new List<int>();
	
	/// <summary>
	/// One bit per BuildingHiddenBits reason; buildings count as hidden while any bit is set.
	/// </summary>
	private BitMask mBuildingHiddenBits = new BitMask();
	
	/// <summary>
	/// Tile currently forced to show a claim flag, or null; kept so the old tile can be cleared
	/// when the highlight moves.
	/// </summary>
	private ITileClient mClaimFlagTile = null;
	
	//Team Color Coding
	private bool mColorCodeTeamAssets = false;
	

	/// <summary>
	/// Resource types chosen by the UI to be drawn larger; the list passed in is stored as is, not
	/// copied.
	/// </summary>
	private List<ResourceType> maeSuperSizeResources = new List<ResourceType>();
	
	// Constructor
	public MGameRenderer()
	{
	}
	
	// init to snap into the game as a listener
	public void init(IInfos infos, IGameClient game, MRenderManager renderManager)
	{
		// APP must be set before PreloadAssets, which reads building suffixes through it.
		APP = AppMain.gApp;
		
		mInfos = infos;
		mGame = game;
		mRenderManager = renderManager;
		
		// Preload all building prefabs
		PreloadAssets();
		
		// Create gameplay containers and set settings
		mBorderContainer = new GameObject("Borders");
		// Containers are created before the renderers below because several constructors take a
		// container as their parent.
		mTerrainContainer = new GameObject("Terrain");
		mResourceContainer = new GameObject("Resources");
		mWorldTextContainer = new GameObject("WorldText");
		mWindContainer = new GameObject("Winds");
		mHeightContainer = new GameObject("Heights");
		mTileColorContainer = new GameObject("TileColors");
		mBuildingContainer = new GameObject("Buildings");
		mTemporaryBuildingsContainer = new GameObject("TemporaryBuildings");
		mUnitContainer = new GameObject("Units");
		mDeliveryContainer = new GameObject("Deliveries");
		mEffectsContainer = new GameObject("Effects");
		mTemplateContainer = new GameObject("Templates");
		mConnectionContainer = new GameObject("Connectors");
		
		// Initialize gameplay renderers
		mBorderRenderer = new BorderRenderer(game, mBorderContainer);
		mTrackRenderer = new TrackRenderer(game);
		mFogOfWarRenderer = new FogOfWarRenderer(game);
		mHexGridRenderer = new HexGridRenderer(game);
		mShipmentPathRenderer = new ShipmentPathRenderer(game);
		mEventStateRenderer = new EventStateRenderer(game);
		mSabotageRenderer = new SabotageRenderer(mEffectsContainer);
		mConstructionManager = new ConstructionManager(mTemporaryBuildingsContainer);
		mStockpileManager = new StockpileManager(infos, mTemplateContainer, mGame);
		mDeliveryManager = new DeliveryManager(mDeliveryContainer);
		// RenderingProperties is a spawned asset whose flags gate stockpile updates and HQ upgrade
		// animation and audio.
		mRenderingProperties = mRenderManager.SpawnAsset("InternalData/Properties/RenderingProperties", Vector3.zero, null).GetComponent<RenderingProperties>();
		mUnitManager = new UnitManager(mUnitContainer);
		mConnectionRenderer = new ConnectionRenderer(game, mConnectionContainer);
		
		// Connectors, winds, heights and tile colours start hidden until their visibility property
		// is set to true.
		mConnectionContainer.SetActive(false);
		mWindContainer.SetActive(false);
		mHeightContainer.SetActive(false);
		mTileColorContainer.SetActive(false);
		
		// Add this to the game client as a GameEventListener
		mGame.gameEventsClient().addGameEventListener(this);

		// Shows sabotage effects that are already active, after the renderer has been registered
		// as a listener.
		mSabotageRenderer.RefreshActiveSabotageEffects();
	}
	
	// Allow each renderer to do things on a per frame basis
	public void Update()
	{
		// Control time speed
		if(mGame.isGameOver())
		{
			// A finished game runs at normal speed even if it is paused or delayed.
			Time.timeScale = 1.0f;
		}
		else if((int)mGame.getGameSpeed() < 0 || mGame.isDelay() || mGame.isAuction())
		{	// Pause always wins, then the delay timer
			// A negative speed value means paused; a pause, delay or auction stops all Unity
			// time-based motion.
			Time.timeScale = 0.0f;
		}
		else
		{
			// Base rate of 20 divided by the speed's skip count; for example, a miSkipUpdates of 4
			// gives a time scale of 5, and replay playback then multiplies that by the replay
			// rate.
			Time.timeScale = 20.0f;
			Time.timeScale /= mInfos.gameSpeed(mGame.getGameSpeed()).miSkipUpdates;
			
			// Update replay playback rate
			if((AppMain.gApp != null) && AppMain.gApp.IsPlayback == true)
			{
				Time.timeScale *= ReplayFile.GetReplayRate();
			}
		}
			
		// Initialize the map renderers, if they haven't...
		InitTiles();
		
		// Do general updates
		UpdateConstructions();
		// Tiles are updated after InitTiles in the same frame, so tile renderers exist before they
		// are iterated.
		UpdateTiles();
		UpdateHQs();
		UpdateUnits();
		UpdateHexGrid();
		UpdateShipmentPaths();
		UpdateEventStates();
		
		// Specific updates
		UpdateTimeOfDay();
 		// The terrain is updated last, after the tile, border and fog passes have run for this
 		// frame.
 		UpdateBorders();
		UpdateFogOfWar();
		UpdateBuildingConnections();
		UpdateResourceStockpiles();
		UpdateSabotages();
		UpdateTerrain();
	}
	
	public void OnGUI()
	{
		// Shows the win-condition progress text only when it is not empty, anchored 200 pixels
		// from the right edge and a third of the way down the screen.
		string progress = mGame.conditionManagerClient().GetConditionsProgressText();
		
		if(progress.Length > 0)
		{
			int x = Screen.width - 200;
			int y = Screen.height / 3;
			GUI.Label(new Rect(x, y, 500, 500), progress);
		}
	}
	
	public TileRenderer GetTileRenderer(ITileClient tile)
	{
		// Indexes by tile ID, which relies on InitTiles building the list in tile ID order; this
		// throws if called before the tiles are initialized.
		return mTileRenderers[tile.getID()];
	}

	public Dictionary<int, GameObject> HQDictionary
	{
		get
		{
			return mHQDictionary;
		}
	}
	
	#region Visibility Properties
	
	public bool WindVisible
	{
		get
		{
			return mWindContainer.activeSelf;
		}
		set
		{
			mWindContainer.SetActive(value);
		}
	}
	
	public bool HeightVisible
	{
		get
		{
			return mHeightContainer.activeSelf;
		}
		set
		{
			mHeightContainer.SetActive(value);
		}
	}
	
	public bool TileColorsVisible
	{
		get
		{
			return mTileColorContainer.activeSelf;
		}
		set
		{
			mTileColorContainer.SetActive(value);
		}
	}
	
	public bool EventStatesVisible
	{
		get
		{
			// The overlay properties read false and ignore writes while their renderer is null.
			return mEventStateRenderer == null ? false : mEventStateRenderer.Visible;
		}
		set
		{
			if(mEventStateRenderer != null)
			{
				mEventStateRenderer.Visible = value;
			}
		}
	}
	
	public bool HexGridVisible
	{
		get
		{
			return mHexGridRenderer == null ? false : mHexGridRenderer.Visible;
		}
		set
		{
			if(mHexGridRenderer != null)
			{
				mHexGridRenderer.Visible = value;
			}
		}
	}
	
	public bool FogOfWarVisible
	{
		get
		{
			return mFogOfWarRenderer == null ? false : mFogOfWarRenderer.Visible;
		}
		set
		{
			if(mFogOfWarRenderer != null)
			{
				mFogOfWarRenderer.Visible = value;
			}
		}
	}
	
	public bool ResourcesVisible
	{
		get
		{
			return mResourceContainer.activeSelf;
		}
		set
		{
			mResourceContainer.SetActive(value);
		}
	}
	
	public bool BuildingConnectorsVisible
	{
		get
		{
			return mConnectionContainer.activeSelf;
		}
		set
		{
			mConnectionContainer.SetActive(value);
		}
	}
	
	public bool UnitsVisible
	{
		get
		{
			return mUnitContainer.activeSelf;
		}
		set
		{
			mUnitContainer.SetActive(value);
		}
	}
	
	public bool DeliveriesVisible
	{
		get
		{
			return mDeliveryContainer.activeSelf;
		}
		set
		{
			mDeliveryContainer.SetActive(value);
		}
	}
	
	public bool WorldTextVisible
	{
		get
		{
			return mWorldTextContainer.activeSelf;
		}
		set
		{
			mWorldTextContainer.SetActive(value);
		}
	}
	
	public bool BordersVisible
	{
		get
		{
			return mBorderContainer.activeSelf;
		}
		set
		{
			mBorderContainer.SetActive(value);
		}
	}
	
	public bool ColorCodeTeamAssets
	{
		get
		{
			return mColorCodeTeamAssets;
		}
		set
		{
			mColorCodeTeamAssets = value;
		}
	}
	
	#endregion
	
	#region Containers
	
	public GameObject WorldTextContainer
	{
		get
		{
			return mWorldTextContainer;
		}
	}
	
	public GameObject EffectsContainer
	{
		get
		{
			return mEffectsContainer;
		}
	}
	
	public GameObject TemplateContainer
	{
		get
		{
			return mTemplateContainer;
		}
	}
	
	// A game loaded in place gets a renderer of its own; this one's world goes, as it would with the scene.
	public void DestroyWorld()
	{
		GameObject[] aRoots = { mBorderContainer, mTerrainContainer, mResourceContainer, mWorldTextContainer, mWindContainer, mHeightContainer,
		                        mTileColorContainer, mBuildingContainer, mTemporaryBuildingsContainer, mUnitContainer, mDeliveryContainer,
		                        mEffectsContainer, mTemplateContainer, mConnectionContainer, mRenderingProperties.gameObject,
		                        mTrackRenderer.TrackContainer, mFogOfWarRenderer.Container, mShipmentPathRenderer.Container, mEventStateRenderer.Container };
		foreach(GameObject root in aRoots)
		{
			GameObject.Destroy(root);
		}
	}
	
	#endregion

	#region Renderers	
	public TerrainRenderer TerrainRenderer
	{
		get
		{
			return mTerrainRenderer;
		}
	}
	
	public StockpileManager StockpileManager
	{
		get
		{
			return mStockpileManager;
		}
	}
	
	public DeliveryManager DeliveryManager
	{
		get
		{
			return mDeliveryManager;
		}
	}
	
	public UnitManager UnitManager
	{
		get
		{
			return mUnitManager;
		}
	}
	
	public SabotageRenderer SabotageRenderer
	{
		get
		{
			return mSabotageRenderer;
		}
	}

	public BorderRenderer BorderRenderer
	{
		get
		{
			return mBorderRenderer;
		}
	}
	
	public TrackRenderer TrackRenderer
	{
		get
		{
			return mTrackRenderer;
		}
	}
	
	public ShipmentPathRenderer ShipmentPathRenderer
	{
		get
		{
			return mShipmentPathRenderer;
		}
	}
	public RenderingProperties RenderingProperties
	{
		get
		{
			return mRenderingProperties;
		}
	}

	#endregion
	
	#region Updates
	
	private void UpdateTiles()
	{
		// The first loop lets each tile queue its own ID for a post-update; the second loop then
		// post-updates only the queued tiles.
		mPostUpdateTiles.Clear();
		
		// Update tiles
		for(int i = 0; i < mTileRenderers.Count; ++i)
		{
			mTileRenderers[i].Update(mPostUpdateTiles);
		}
		
		// Do post updates...
		for(int i = 0; i < mPostUpdateTiles.Count; ++i)
		{
			int tileID = mPostUpdateTiles[i];
			mTileRenderers[tileID].PostUpdate(mPostUpdateTiles);
		}
	}

	private void UpdateHQs()
	{
		// Catches HQs in the game that have no model yet by replaying a synthetic HQ-found event
		// for each one through onHQFoundEvent.
		mGame.getHQDictionary().
		       Select(entry => entry.Key).
		       Where(id => mHQDictionary.ContainsKey(id) == false).
		       Select(id => new GameEventHQFound(id)).
		       ForEach(e => this.onHQFoundEvent(e));
	}

	private void InitTiles()
	{
		// Runs once: the null check keeps the renderers from being rebuilt, and the tile count
		// check waits for the map to be loaded.
		if(mTileRenderers == null && mGame.mapClient().numTiles() > 0)
		{
			// Tile renderers need to be created before terrain and projected mesh
			mTileRenderers = mGame.tileClientAll().Select(loopTile =>
					new TileRenderer(loopTile, mGame, mResourceContainer, mWorldTextContainer,
					                 mWindContainer, mHeightContainer, mTileColorContainer, mBuildingContainer)).ToList();
			
			// Create terrain
			mTerrainRenderer = new TerrainRenderer();
			// Terrain is built from the tile renderers, so it has to come after them.
			mTerrainRenderer.InstantiateTerrain(mGame.mapClient(), mTileRenderers, mTerrainContainer);
		}
	}
	
	private void UpdateConstructions()
	{
		mConstructionManager.Update();
	}

	private void UpdateUnits()
	{
		mUnitManager.Update();
	}
	
	private void UpdateSabotages()
	{
		mSabotageRenderer.Update();
	}
	
	private void UpdateTimeOfDay()
	{
		// Maps the clock to a 0..1 day fraction; for example, hour 6 with 30 of 60 minutes in a
		// 24-hour day gives (6 + 0.5) / 24 ≈ 0.27.
		int hour = (int)mGame.getHour();
		int minutes = mGame.getMinutes();
		int hoursNum = (int)mInfos.hoursNum();
		int minutesNum = mInfos.hour((HourType)hour).miMinutes;

		float t = ((float)hour + ((float)minutes / (float)minutesNum)) / (float)hoursNum;
		IxretecLighting.SetTimeOfDay(t);
	}
	
	private void UpdateBorders()
	{
		if(mBorderRenderer != null)
		{
			mBorderRenderer.Update();
		}
	}
	
	private void UpdateFogOfWar()
	{
		if(mFogOfWarRenderer != null)
		{
			mFogOfWarRenderer.Update();
		}
	}
	
	private void UpdateTerrain()
	{
		if(mTerrainRenderer != null)
		{
			mTerrainRenderer.Update();
		}
	}
	
	private void UpdateHexGrid()
	{
		if(mHexGridRenderer != null)
		{
			mHexGridRenderer.Update();
		}
	}
	
	private void UpdateShipmentPaths()
	{
		if(mShipmentPathRenderer != null)
		{
			mShipmentPathRenderer.Update();
		}
	}
	
	private void UpdateEventStates()
	{
		if(mEventStateRenderer != null)
		{
			mEventStateRenderer.Update();
		}
	}
	
	private void UpdateResourceStockpiles()
	{
// The if applies only to the call below it; stockpiles update only while the
// updateShippingContainers flag is set.
if(mRenderingProperties.updateShippingContainers)
		// Adjust resource stockpiles
		mStockpileManager.Update();
	}
	
	private void UpdateDeliveries()
	{
if(mRenderingProperties.updateShippingContainers)
		// Adjust resource deliveres
		mDeliveryManager.Update();
	}
	
	private void UpdateTracks()
	{
		// Adjust tracks
		mTrackRenderer.Update();
	}
	
	private void UpdateBuildingConnections()
	{
		mConnectionRenderer.Update();
	}
	
	#endregion
	
	#region UI Control
	
	public void SetSuperSizeResources(List<ResourceType> aeResources)
	{
		maeSuperSizeResources = aeResources;
	}
	
	public void ClearSuperSizeResources()
	{
		maeSuperSizeResources.Clear();
	}
	
	public List<ResourceType> GetSuperSizeResources()
	{
		return maeSuperSizeResources;
	}
	
	// Highlights a tile if you're on the claim flag dialog
	public void SetClaimFlagTile(ITileClient tile)
	{
		// Does nothing when the same tile is passed again; otherwise it clears the old flag first,
		// so at most one tile shows a forced flag.
		if(mClaimFlagTile != tile)
		{
			if(mClaimFlagTile != null)
			{
				// Clear out the old tile first...
				mTileRenderers[mClaimFlagTile.getID()].ForceClaimFlag(false);
			}
			
			mClaimFlagTile = tile;
			
			if(tile != null)
			{
				Debug.Log("Claim Flag Tile: " + tile.getX() + " " + tile.getY());
			}
			else
			{
				Debug.Log("Null Claim Flag tile!");
			}
			
			if(mClaimFlagTile != null)
			{
				mTileRenderers[mClaimFlagTile.getID()].ForceClaimFlag(true);
			}
		}
	}
	
	public void SetScannedTile(ITileClient tile)
	{
		// Plays the scan effect at the tile and then hands the tile to fog of war so that it is
		// revealed.
		APP.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_SCAN_EFFECT, tile.getWorldPosition(), APP.GameRenderer.EffectsContainer);
		mFogOfWarRenderer.SetScannedTile(tile);
	}
	
	public void OnActivePlayerChanged()
	{
		// Scanned-tile reveals belong to one player, so they are dropped when the active player
		// changes.
		mFogOfWarRenderer.ClearScannedTiles();
	}

	
	public bool GetBuildingsHidden()
	{
		return !mBuildingHiddenBits.IsEmpty();
	}
	
	public void SetBuildingsHidden(BuildingHiddenBits hiddenBits, bool bHide)
	{
		// World text is toggled only when the set of hide reasons goes from empty to non-empty or
		// back. For example, the first hide hides the text, and clearing the last reason shows it
		// again.
		bool isEmpty = mBuildingHiddenBits.IsEmpty();
		
		mBuildingHiddenBits.SetBit((int)hiddenBits, bHide);
		
		bool isNowEmpty = mBuildingHiddenBits.IsEmpty();
		
		if(isNowEmpty != isEmpty)
		{
			mWorldTextContainer.SetActive(isNowEmpty);
		}
		
		// While any hide bit is set, resources are forced visible on every tile; otherwise that
		// forcing is lifted.
		UpdateResourceVisibility(GetBuildingsHidden());
	}
	
	public void UpdateResourceVisibility(bool forceVisible)
	{
		foreach(TileRenderer tileRenderer in mTileRenderers)
		{
			tileRenderer.ForceResourceVisibility(forceVisible);
		}
	}
	
	#endregion
	
	#region GameEvents
	
	public override void onResourceTradedEvent(GameEventResourceTraded resourceTradedEvent)
	{
		if (mInfos.resource(resourceTradedEvent.meResource).mbTrade == true)
		{
		}
	}
	
	public override void onOrderCompleteEvent(GameEventOrderComplete orderCompleteEvent)
	{
		IBuildingClient building = APP.gameClient().buildingClient(orderCompleteEvent.miBuildingID);
		
		if(building != null)
		{
			int tileID = building.getTileID();
			// Tile renderers are indexed by the building's tile ID; events for buildings the
			// client no longer knows are ignored.
			mTileRenderers[tileID].OrderCompleted();
		}
	}
	
	public override void onHQFoundEvent(GameEventHQFound hqEvent)
	{
		// Makes sure tiles and terrain exist, because the footprint code below reaches
		// TerrainRenderer; this matters when the event arrives before the first Update.
		InitTiles();
		
		IHQClient hq = mGame.hqClient(hqEvent.miHQID);
		
		// Each HQ may be spawned only once; UpdateHQs relies on the dictionary check to keep that
		// true.
		MAssert.IsFalse(mHQDictionary.ContainsKey(hq.getID()), string.Empty);
		
		InfoHQ hqInfo = mInfos.HQ(hq.getOriginalType());
		string assetPath = hqInfo.mzAsset;
		
		ITileClient hqTile = hq.tileClient();
		
		GameObject hqAsset = mRenderManager.SpawnAsset(assetPath, hqTile.getWorldPosition(), mBuildingContainer);
		
		MRenderManager.AddBuildingVisibilityController(hqAsset);
		MRenderManager.AddTeamColorController(hqAsset);
		MRenderManager.SetTeamColor(hqAsset, hq.getOwner());
		
		// The starting animation is picked by level name; for example, level 2 plays "Size_2".
		string animName = "Size_" + (int)hq.getLevel();
		MAnimationController.AnimateAsset(hqAsset, animName, false);
		
		mHQDictionary[hq.getID()] = hqAsset;
		
		// Make ALL the tiles under the hq not show the terrain...
		if(hqInfo.mbReplacesTerrain == true)
		{
			// The footprint is the adjacent tiles in each direction flagged in mabFootprint, with
			// off-map neighbours dropped, plus the HQ's own tile.
			List<ITileClient> footprintTiles = mInfos.directions().Where(d => hqInfo.mabFootprint[d.miType]).
			                                   Select(d => mGame.mapClient().tileClientAdjacent(hqTile, d.meType)).
			                                   Where(t => t != null).ToList();
			footprintTiles.Add(hqTile);
			
			foreach(ITileClient tile in footprintTiles)
			{
				this.TerrainRenderer.HideTileAsset(tile, TerrainHiddenBits.HQ_RENDERER, true);
			}
			
			// Update the terrain immediately!
			this.TerrainRenderer.Update();
		}
		
		//HatchAttachNode
		Transform hatchAttach = RenderUtilities.FindChild(hqAsset.transform, APP.infos().Globals.ATTACH_NODE_HATCH);
		
		if(hatchAttach != null)
		{
			GameObject hatchObject = mRenderManager.SpawnAsset(mInfos.HQ(hq.getOriginalType()).mzHatchAsset, hatchAttach.position, hqAsset);
			// The hatch takes only the attach node's yaw, so it stays upright whatever the node's
			// tilt.
			hatchObject.transform.rotation = Quaternion.Euler(Vector3.up * hatchAttach.rotation.eulerAngles.y);
		}
		
		IHQClient realhq = APP.gameClient().hqClient(hqEvent.miHQID);
		int level = (int)realhq.getLevel();
		
		// The upgrade audio table is indexed by the HQ's current level; an entry of NONE plays
		// nothing.
		if(hqInfo.mezUpgradeAnimationAudio[level] != WorldAudioType.NONE)
		{
			APP.HUDListener.GetHUDAudio().AddWorld(hqAsset, hqInfo.mezUpgradeAnimationAudio[level]);
		}
	}
	
	public override void onHQUpgradeEvent(GameEventHQUpgrade hqEvent)
	{
		int hqID = hqEvent.miHQID;
		
		// Upgrades for HQs that were never spawned are ignored.
		GameObject hqAsset = mHQDictionary.ContainsKey(hqID) ? mHQDictionary[hqID] : null;
		
		if(hqAsset != null)
		{
			if(mRenderingProperties.printAnimData)
			{
				Debug.Log ("HQ Size" + hqEvent.meHQSize);
			}
			if(mRenderingProperties.changeAnimStates)
			{
				MAnimationController animController = MAnimationController.GetAnimationController(hqAsset);
				
				if(animController != null)
				{
					int animSizeKey = MAnimationController.StringToHash("Size");
					// The animator's "Size" integer takes the new HQ size, letting the animator
					// move to the matching size state.
					animController.SetInt(animSizeKey, (int)hqEvent.meHQSize);
				}
				
				IHQClient realhq = APP.gameClient().hqClient(hqEvent.miHQID);
				InfoHQ hqInfo = APP.infos().HQ(realhq.getOriginalType());
				int level = (int)realhq.getLevel();
				
				if(hqInfo.mezUpgradeAnimationAudio[level] != WorldAudioType.NONE)
				{
					APP.HUDListener.GetHUDAudio().AddWorld(hqAsset, hqInfo.mezUpgradeAnimationAudio[level]);
				}
			}
		}
	}
	
	public override void onHQFoundResourcePoppedEvent(GameEventHQFoundResourcePopped hqEvent)
	{
		IHQClient realhq = APP.gameClient().hqClient(hqEvent.miHQID);
		
		// Floating resource text is shown only for the active player's own HQ.
		if(realhq.getOwner() != APP.getActivePlayer())
		{
			return;
		}
		
		ITileClient hqTile = APP.gameClient().tileClient(hqEvent.mTileID);
		
		for(ResourceType eResType = ResourceType.FIRST; eResType < APP.infos().resourcesNum(); eResType++)
		{
			if(hqEvent.mResourceAmounts[(int)eResType] > 0)
			{
				Vector3 tileAbovePos = hqTile.getWorldPosition();
				
				GameObject text = APP.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_BUILDING_RESOURCE_TEXT,
				                                               tileAbovePos,
				                                               APP.GameRenderer.WorldTextContainer);
				text.transform.rotation = Camera.main.transform.rotation;
									
				// Amounts are shown in thousands using integer division; for example, 2500 shows
				// as "+2". The text is rotated to face the main camera.
				text.GetComponent<IxretecText>().text = "+" + hqEvent.mResourceAmounts[(int)eResType] / 1000 + " " +
				AppMain.TEXT(APP.infos().resource(eResType).meShortName);
				
				text.GetComponent<IxretecText>().color = APP.resourceColors().GetWorldTextColor(eResType);
			}
		}
	}
	
	#endregion


	/// <summary>
	/// Warms the render manager's prefab cache by requesting every building, unit and sabotage
	/// asset up front.
	/// </summary>
	public void PreloadAssets()
	{
		IEnumerable<InfoBuilding> buildings = mInfos.buildings();
		
		foreach(InfoBuilding building in buildings)
		{
			if(building.mbUsesLevelSuffix)
			{
				// Buildings that use level suffixes load every suffixed variant of their building,
				// construction and destroyed assets, while other buildings load the bare paths.
				// The transport asset is loaded either way.
				for(BuildingSuffixType suffix = BuildingSuffixType.FIRST; suffix < APP.infos().buildingSuffixesNum(); ++suffix)
				{
					mRenderManager.GetPrefab(building.mzBuildingAsset + mInfos.buildingSuffix(suffix).mzSuffix);
					mRenderManager.GetPrefab(building.mzConstructionAsset + mInfos.buildingSuffix(suffix).mzSuffix);
					mRenderManager.GetPrefab(building.mzDestroyedAsset + mInfos.buildingSuffix(suffix).mzSuffix);
				}
			}
			else
			{
				mRenderManager.GetPrefab(building.mzBuildingAsset);
				mRenderManager.GetPrefab(building.mzConstructionAsset);
				mRenderManager.GetPrefab(building.mzDestroyedAsset);
			}
			
			mRenderManager.GetPrefab(building.mzTransportAsset);
		}
		
		IEnumerable<InfoUnit> units = mInfos.units();
		
		foreach(InfoUnit unit in units)
		{
			mRenderManager.GetPrefab(unit.mzAsset);
		}
		
		IEnumerable<InfoSabotage> sabotages = mInfos.sabotages();
	
		foreach(InfoSabotage sabotage in sabotages)
		{
			// A sabotage may leave any of its four asset paths empty; empty paths are skipped.
			if(sabotage.mzAsset != String.Empty)
			{
				mRenderManager.GetPrefab(sabotage.mzAsset);
			}
			
			if(sabotage.mzTileAsset != String.Empty)
			{
				mRenderManager.GetPrefab(sabotage.mzTileAsset);
			}
			
			if(sabotage.mzChainAsset != String.Empty)
			{
				mRenderManager.GetPrefab(sabotage.mzChainAsset);
			}
			
			if(sabotage.mzUnitAsset != String.Empty)
			{
				mRenderManager.GetPrefab(sabotage.mzUnitAsset);
			}
		}
	}

}


// Projects a masked hex grid texture onto the ENTIRE map
public class HexGridRenderer
{
	private IGameClient game;
	
	/// <summary>
	/// Holds the hex grid projector quad, mask camera and mask mesh, so Visible shows or hides all
	/// three together.
	/// </summary>
	private GameObject parentContainer;		// Contains the projector "quad" and the masking mesh (so they can be activated and deactivated together)
	private GameObject projector;			// Usually called a quad, this is the actual object that projects the masked texture onto the map/world
	private GameObject meshCamera;			// Renders the masking mesh (top down) into a "texture" that is used by the projector's fragment shader to alpha out select pixels
	
	// Constructor
	public HexGridRenderer(IGameClient game)
	{
		this.game = game;
		this.parentContainer = new GameObject("HexGridOverlay");

		// Builds the overlay immediately if the map already has tiles; otherwise the build is
		// retried on each Update.
		this.Update();
	}
	
	public bool Visible
	{
		set
		{
			parentContainer.SetActive(value);
		}
		
		get
		{
			return parentContainer.activeSelf;
		}
	}
	
	
	// Allow this overlay renderer to do things on a per frame basis
	public void Update()
	{
		if(game.mapClient().numTiles() == 0)
		{	// Your tiles aren't initialized yet... wait for the MGameRenderer to initialize their renderers...
			return;
		}
		
		UpdateHexGrid();
	}
	
	private void UpdateHexGrid()
	{
		// A null projector marks the overlay as not yet built, so the build runs once.
		if(projector == null)
		{	// Only do this once tiles are initialized
			projector = CreateProjector(parentContainer, game);
			// The camera is sized from the projector's x and z scale, so the rendered mask covers
			// the same area the projector covers.
			meshCamera = CreateMeshCamera(parentContainer, projector.transform.localScale .x, projector.transform.localScale.z);
			
			// Get the material from the projector object ...
			MQuadTileRenderScript projectorRender = projector.GetComponent<MQuadTileRenderScript>();

			// ... and set it as the destination texture material
			CreateDestinationMesh("HexGridMaskMesh", parentContainer, game, meshCamera.GetComponent<Camera>().cullingMask, projectorRender.destinationMeshMaterial);	
			
			// Turn off and hidden by default...
			Visible = false;
		}
	}
	
	private static GameObject CreateProjector(GameObject container, IGameClient game)
	{
		// Pads the map by 4 tiles in each dimension and scales the quad by 8.66 per tile across x
		// and 7.5 per tile along z.
		int width = game.getMapWidth() + 4;
		int height = game.getMapHeight() + 4;
		
		Vector3 scale = new Vector3((8.66f * width), 50.0f, (7.5f * height));
		
		GameObject projector = AppMain.gApp.RenderManager.SpawnAsset
			(AppMain.gApp.infos().Globals.ASSET_PATH_HEX_GRID_PROJECTOR, Vector3.zero, container);
		
		projector.transform.localScale = scale;
		projector.transform.localPosition = new Vector3(0, 10, 0);
		
		Vector3 system01 = game.tileClient(0).getWorldPosition(); 						// Find Tile (0, 0) position in world coordinates (most out of screen visibility)
		Vector3 tile01 = projector.transform.worldToLocalMatrix.MultiplyPoint(system01);// Find that coordinate in local space (relative to the projector)
		// Adding 0.5 moves tile (0, 0)'s position in the quad's local space into the 0..1 texture
		// range.
		Vector2 tileOffset = new Vector2(tile01.x + 0.5f, tile01.z + 0.5f);
		
		// The texture repeats once every two tiles; for example, a 40-wide map pads to 44, giving
		// a scale of 381.04 and 22 repeats across.
		Vector2 textureScale = new Vector2(scale.x / 8.66f / 2f, scale.z / 7.5f / 2f);
		Vector2 textureOffset = new Vector2(0.5f - (tileOffset.x * textureScale.x), 0.5f - (tileOffset.y * textureScale.y));
		// Only the fractional part of the offset matters for a repeating texture; this aligns a
		// grid cell with tile (0, 0).
		textureOffset = MathUtilities.Frac(textureOffset);

		// The material is copied so the per-map scale and offset do not change the shared asset
		// material; the render queue is copied explicitly as well.
		Material mat = new Material(projector.GetComponent<Renderer>().sharedMaterial);
		mat.renderQueue = projector.GetComponent<Renderer>().sharedMaterial.renderQueue;
		
		mat.SetTextureScale("_SourceTexture", textureScale);
		mat.SetTextureOffset("_SourceTexture", textureOffset);
		projector.GetComponent<Renderer>().sharedMaterial = mat;
				
		return projector;
	}
	
	// Masking mesh with tile usability stored in the vertex colors
	private static GameObject CreateDestinationMesh(string meshName, GameObject container, OffworldInterfaces.IGameClient game,
	                                                LayerMask layerMask, Material material)
	{
		// A 4×4 point-filtered lookup texture with pixel (0,0) pure red and pixel (1,0) pure
		// green, passed to the mask shader as _FogTexture.
		Texture2D colorBufferTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false, true);
		colorBufferTexture.filterMode = FilterMode.Point;
		colorBufferTexture.wrapMode = TextureWrapMode.Clamp;
		colorBufferTexture.SetPixel(0, 0, new Color(1, 0, 0, 0));
		colorBufferTexture.SetPixel(1, 0, new Color(0, 1, 0, 0));
		colorBufferTexture.Apply();
		
		int tileCount = game.mapClient().numTiles();

		Vector3[] vertexBuffer = new Vector3[tileCount];
		Color32[] colorBuffer = new Color32[tileCount];
		
		int counterVertexColor = 0;
		for(int i = 0; i < game.mapClient().numTiles(); i++)
		{	
			ITileClient tile = game.tileClient(i);

			vertexBuffer[counterVertexColor] = tile.getWorldPosition();
			// Vertices are flattened to y = 0 so the mask camera, looking down from above, sees
			// one flat layer.
			vertexBuffer[counterVertexColor].y = 0;

			// The red channel is 1 for an unusable tile and 0 for a usable one; green is always 0
			// here.
			int user1Chanel = tile.usable() ? 0 : 1;
			int user2Chanel = 0;
			
		
			colorBuffer[counterVertexColor] = new Color32((byte)user1Chanel, (byte)user2Chanel, 0, 0);
			counterVertexColor += 1;
		}
		
		MAssert.Equal(counterVertexColor, tileCount, string.Empty);
		
		Mesh colorMesh = MeshUtilities.CreateQuadMesh(vertexBuffer, colorBuffer);
		
		// Build GameObject
		GameObject meshObject = new GameObject(meshName);
		meshObject.AddComponent<MeshRenderer>();
		meshObject.AddComponent<MeshFilter>();
		
		// Set the mesh (from our renderer classes)
		meshObject.GetComponent<MeshFilter>().sharedMesh = colorMesh;
		
		meshObject.GetComponent<Renderer>().sharedMaterial = new Material(material);
		meshObject.GetComponent<Renderer>().sharedMaterial.SetTexture("_FogTexture", colorBufferTexture);
		meshObject.GetComponent<Renderer>().sharedMaterial.SetVector("_FogTextureSize", ShaderUtilities.GetSizeVector(colorBufferTexture));
		
		// Parent the mesh
		meshObject.transform.parent = container.transform;
		// The mesh is placed on the first layer in the mask camera's culling mask so that camera
		// renders it.
		meshObject.layer = RenderUtilities.GetFirstLayer(layerMask);
		
		return meshObject;        
	}
	
	
	private static GameObject CreateMeshCamera(GameObject container, float width, float height)
	{
		// Create the mesh camera that is rendering the mask
		GameObject gameCamera = AppMain.gApp.RenderManager.SpawnAsset(
			AppMain.gApp.infos().Globals.ASSET_PATH_HEX_GRID_CAMERA, Vector3.up * 100, container);
		
		// The camera asset must carry a Camera with a target texture, because the mask is read
		// from that texture.
		MAssert.NotNull(gameCamera.GetComponent<Camera>(), string.Empty);
		MAssert.NotNull(gameCamera.GetComponent<Camera>().targetTexture, string.Empty);
		
		// Set the mesh camera's parameters
		gameCamera.GetComponent<Camera>().orthographicSize = height / 2.0f;
		// An aspect of width over height stretches the view to the projector's x extent.
		gameCamera.GetComponent<Camera>().aspect = width / height;
		
		return gameCamera;
	}
}
