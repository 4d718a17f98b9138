/*
 * Drives the map cursor for the active player: each frame it reads mouse clicks and the hovered
 * tile, turns clicks into found, claim, construct, sabotage, scan or select actions, and redraws
 * tile highlights and preview models. One selection mode, held as a type plus an integer whose
 * meaning depends on the type, picks one of six nested highlight behaviors. SetSelectionMode swaps
 * these behaviors through an end/start pair, and Update then drives the active one every frame.
 * The behaviors reach back into the manager's hovered tile, highlight manager, hidden-terrain list
 * and owned preview object, so they all share that state. Static helpers build per-tile boolean
 * masks in one reused array to show where a chosen building can go.
 */
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;

/// <summary>
/// Registered as a game event listener on its first ready frame, so it reacts to HQ founding
/// through the adapter override near the end.
/// </summary>
public class MSelectionManager : OffworldInterfaces.GameEventAdapter
{
	/// <summary>
	/// Shared scratch mask indexed by tile ID; every Get*Tiles call resizes, clears and refills
	/// this same array and returns it, so a caller must finish with one result before asking for
	/// another.
	/// </summary>
	private static bool[] s_interestingTiles = null;

	private AppMain APP;

	private ISelectionDirector selectionDirector;
	private SelectionHighlightManager mHighlights;

	/// <summary>
	/// Preview object currently owned by the manager; setSelectedAsset destroys the previous one
	/// before taking a new one, and RenderSelection moves it onto the hovered tile.
	/// </summary>
	private GameObject mSelectedAsset;
	/// <summary>
	/// Arc drawn from the hovered tile to the nearest HQ while placing some buildings; spawned
	/// lazily and destroyed whenever it is not needed.
	/// </summary>
	private GameObject mShipmentIndicator;
	/// <summary>
	/// Text label the sabotage mode uses to explain why a tile can't be targeted; RenderSelection
	/// hides it while a preview object is active.
	/// </summary>
	private GameObject mBuildingDebugText;
	/// <summary>
	/// Parent of the selection visuals, so SelectionVisible can show or hide them together.
	/// </summary>
	private GameObject mSelectionContainer;

	/// <summary>
	/// Screen positions at button press; a release within fMouseClickDistance pixels of them counts
	/// as a click rather than a drag.
	/// </summary>
	private Vector3 mouseDownRight = Vector3.zero;
	private Vector3 mouseDownLeft = Vector3.zero;
	private float fMouseClickDistance = 10f;

	private SelectionType mSelectionType = SelectionType.NONE;
	/// <summary>
	/// Meaning depends on mSelectionType: a building, HQ or sabotage type cast to int, or -1 with
	/// no mode.
	/// </summary>
	private int mSelectionData = -1;
	/// <summary>
	/// Tile under the cursor, or null when the mouse is over the UI; changed only through
	/// SetMouseOverTile.
	/// </summary>
	private ITileClient mouseoverTile;

	/// <summary>
	/// Tiles drawn in mcSelectedGroup grey: the selected HQ with its footprint, or the tile of the
	/// selected building, construction or plain tile.
	/// </summary>
	private List<ITileClient> maSelectedGroup;
	/// <summary>
	/// Tiles whose terrain art is hidden under a building or HQ preview; clearHiddenTerrain
	/// restores and empties it.
	/// </summary>
	private List<ITileClient> maHiddenTerrain;
	/// <summary>
	/// Last selections seen from the director; updateSelected compares against these so the group
	/// is rebuilt only on change.
	/// </summary>
	private ITileClient mSelectedTile;
	private IHQClient mSelectedHQ;
	private IBuildingClient mSelectedBuilding;
	private IConstructionClient mSelectedConstruction;

	private Color mcTileHighlightColor = new Color( 1f, 1f, 1f, 1f );
	private Color mcSelectedGroup      = new Color(0.8f, 0.8f, 0.8f, 1f);
	private Color mcUnusableColor      = Color.red;

	private NormalHighlight      mNormalHighlight;
	private ScanHighlight        mScanHighlight;
	private ConstructionHighlight mConstructionHighlight;
	private FoundHighlight       mFoundHighlight;
	private SabotageHighlight    mSabotageHighlight;
	private ClaimHighlight       mClaimHighlight;
	/// <summary>
	/// Behavior driven by Update; swapped through setActiveHighlight so end runs on the old one
	/// before start on the new one.
	/// </summary>
	private HighlightBehavior    mActiveHighlight;

	/// <summary>
	/// Starts true so the first frame off the UI reactivates the current behavior rather than
	/// updating it; firstFrame delays event registration and the initial mode until the game is
	/// ready.
	/// </summary>
	private bool lastFrameOnUI = true;
	private bool firstFrame = true;

	public enum SelectionType
	{
		NONE,
		CLAIM_TILE,
		FOUND_HQ,
		CONSTRUCT_BUILDING,
		DO_SABOTAGE
	}

	private class MouseOverElement
	{
		public ITileClient mTile;
		public Color mColor;

		public MouseOverElement( ITileClient tile, Color color )
		{
			mTile = tile;
			mColor = color;
		}
	}



	/// <summary>
	/// Builds the container, debug label and one instance of each behavior up front; no behavior is
	/// active until Update's first ready frame calls SetSelectionMode.
	/// </summary>
	public MSelectionManager( ISelectionDirector selectionDirector )
	{
		this.APP = AppMain.gApp;
		this.selectionDirector = selectionDirector;

		mSelectionContainer = new GameObject( "Selection" );

		mBuildingDebugText = APP.RenderManager.SpawnAsset( APP.infos().Globals.ASSET_PATH_BUILDING_DEBUG_TEXT, Vector3.zero, mSelectionContainer );
		mBuildingDebugText.SetActive( false );

		maSelectedGroup = new List<ITileClient>();
		maHiddenTerrain = new List<ITileClient>();
		mHighlights = new SelectionHighlightManager( mSelectionContainer );

		mNormalHighlight = new NormalHighlight( this );
		mScanHighlight = new ScanHighlight( this );
		mConstructionHighlight = new ConstructionHighlight( this );
		mFoundHighlight = new FoundHighlight( this );
		mSabotageHighlight = new SabotageHighlight( this );
		mClaimHighlight = new ClaimHighlight( this );
		mActiveHighlight = null;
		lastFrameOnUI = true;
		firstFrame = true;
	}

	public SelectionType GetSelectionType()
	{
		return mSelectionType;
	}

	public int GetSelectionData()
	{
		return mSelectionData;
	}

	public bool SelectionVisible
	{
		get { return mSelectionContainer.activeSelf; }
		set { mSelectionContainer.SetActive( value ); }
	}

	public SelectionHighlightManager GetHighlightManager()
	{
		return mHighlights;
	}

	/// <summary>
	/// Per-frame driver. Order matters: input runs first so a click can change the mode, highlights
	/// are cleared before the behavior and RenderSelection add this frame's set, and Cleanup runs
	/// last.
	/// </summary>
	public void Update()
	{
		using ( new UnityProfileScope("MSelectionManager::Update") )
		{
			// Nothing runs until the game is ready, including listener registration.
			if ( !Utils.isGameReady() )
			{
				return;
			}

			if ( firstFrame )
			{
				// Registering here rather than in the constructor ties it to the first ready
				// frame; SetSelectionMode then starts the normal or scan behavior.
				APP.gameClient().gameEventsClient().addGameEventListener( this );
				SetSelectionMode( SelectionType.NONE, -1 );
				firstFrame = false;
			}

			// Mouse handling runs only while player option 3 is set; otherwise clicks are ignored
			// and the hovered tile is not refreshed.
			if ( APP.GameOptions != null && APP.GameOptions.playerOptions[3] )
			{
				handleMouseInput();
			}

			mHighlights.Clear();

			bool onUI = selectionDirector.IsMouseOnUI();

			// On entering the UI the behavior is hidden, the cursor reset and the hovered tile
			// dropped; while the mouse stays on the UI nothing more happens.
			if ( onUI )
			{
				if ( !lastFrameOnUI )
				{
					if ( mActiveHighlight != null )
					{
						mActiveHighlight.setActive( false );
					}
					CursorCollection.SetCursor( selectionDirector.GetCursorCollection().normal );
					SetMouseOverTile( null );
				}
			}
			else
			{
				// On the frame the mouse leaves the UI the behavior is only reactivated; its
				// update waits until the next frame.
				if ( lastFrameOnUI && mActiveHighlight != null )
				{
					mActiveHighlight.setActive( true );
				}
				else if ( mActiveHighlight != null )
				{
					mActiveHighlight.update();
				}
			}

			lastFrameOnUI = onUI;

			updateSelected();

			// The spline is rebuilt every frame it is shown and destroyed as soon as its
			// conditions fail.
			if ( shouldShowSpline() )
			{
				SplineSelectionToHQ();
			}
			else
			{
				DestroySplineSelectionToHQ();
			}

			// Selection group, auction pulse and buildable tiles are drawn only when the cursor is
			// over the map.
			if (!onUI)
			{
				RenderSelection();
			}

			mHighlights.Cleanup();
		}
	}

	/// <summary>
	/// A release counts only if the mouse moved less than 10 pixels since the press; press at
	/// (100,100) and release at (106,108) is exactly 10 away and so is ignored.
	/// </summary>
	private void handleMouseInput()
	{
		if( !selectionDirector.IsMouseOnUI() )
		{
			if ( Input.GetMouseButtonDown(1) )
			{
				mouseDownRight = Input.mousePosition;
			}

			if ( Input.GetMouseButtonDown(0) )
			{
				mouseDownLeft = Input.mousePosition;
			}

			// A right click leaves any mode and clears the director's selection.
			if ( Input.GetMouseButtonUp(1) && (Input.mousePosition - mouseDownRight).magnitude < fMouseClickDistance )
			{
				ClearSelectionMode();
				selectionDirector.ClearSelection();
			}

			if ( Input.GetMouseButtonUp(0) && (Input.mousePosition - mouseDownLeft ).magnitude < fMouseClickDistance )
			{
				ApplySelection();
			}

			// Hover is refreshed after the click is handled, so ApplySelection acts on the tile
			// hovered last frame.
			SetMouseOverTile( selectionDirector.GetMainCamera().GetMouseOverTile() );
		}
	}

	/// <summary>
	/// True only while placing a building the player can construct on the hovered tile, when the
	/// player has an HQ and no teleportation, mbRequiresHQ is false, the tile has no potential HQ
	/// connection, and the building contributes a resource.
	/// </summary>
	private bool shouldShowSpline()
	{
		using(new UnityProfileScope("MSelectionManager::shouldShowSpline"))
		{
			if( mSelectionType == SelectionType.CONSTRUCT_BUILDING )
			{
				IPlayerClient playerClient = APP.gameClient().playerClient( APP.getActivePlayer() );
				if( playerClient.getHQ() != HQType.NONE && mouseoverTile != null )
				{
					BuildingType type = (BuildingType)mSelectionData;
					InfoBuilding info = APP.infos().building( type );
					if( playerClient.canConstruct( mouseoverTile, type, false, true, false) )
					{
						// Grouping matters: traded resources count only through mining, while
						// output of any resource counts whether traded or not.
						bool resourceContributer = APP.infos().resources().Any( pResource => (pResource.mbTrade && info.maiResourceMining[(int)pResource.miType] > 0) || info.maiResourceOutput[(int)pResource.miType] > 0 );
						if( !info.mbRequiresHQ && !mouseoverTile.potentialHQConnection( APP.getActivePlayer() ) && !playerClient.isTeleportation() && resourceContributer )
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}

	/// <summary>
	/// While any mode is active the group stays empty and cached selections are reset, so returning
	/// to no mode compares against null and rebuilds from the director's current picks.
	/// </summary>
	private void updateSelected()
	{
		if( mSelectionType != SelectionType.NONE )
		{
			maSelectedGroup.Clear();
			ClearSelected();
			return;
		}

		// Each category that changed clears the group and refills it; when several change in one
		// frame, the last one processed decides the group.
		IHQClient selectedHQ = selectionDirector.GetSelectedHQ();
		if( selectedHQ != mSelectedHQ )
		{
			mSelectedHQ = selectedHQ;

			maSelectedGroup.Clear();
			if( mSelectedHQ != null )
			{
				maSelectedGroup.Add( selectedHQ.tileClient() );

				InfoHQ hqInfo = APP.infos().HQ( selectedHQ.getOriginalType() );
				// Walks every direction and adds the neighbor wherever the HQ's original type
				// marks that direction in its footprint.
				for ( DirectionType dir = DirectionType.NW; dir < DirectionType.NUM_TYPES; ++dir )
				{
					if ( hqInfo.mabFootprint[(int)dir] )
					{
						ITileClient tileClient = APP.gameClient().mapClient().tileClientAdjacent( selectedHQ.tileClient(), dir );
						maSelectedGroup.Add( tileClient );
					}
				}

				// Shipment paths follow the HQ selection: shown for its owner, cleared when it is
				// deselected.
				APP.GameRenderer.ShipmentPathRenderer.ShowPlayerPaths( selectedHQ.getOwner() );
			}

			if( selectedHQ == null )
			{
				APP.GameRenderer.ShipmentPathRenderer.ClearPaths();
			}
		}

		IBuildingClient selectedBuilding = selectionDirector.GetSelectedBuilding();
		if( selectedBuilding != mSelectedBuilding )
		{
			mSelectedBuilding = selectedBuilding;

			maSelectedGroup.Clear();
			if( mSelectedBuilding != null )
			{
				maSelectedGroup.Add( selectedBuilding.tileClient() );
			}
		}

		IConstructionClient selectedConstruction = selectionDirector.GetSelectedConstruction();
		if( selectedConstruction != mSelectedConstruction )
		{
			mSelectedConstruction = selectedConstruction;

			maSelectedGroup.Clear();
			if( mSelectedConstruction != null )
			{
				maSelectedGroup.Add( selectedConstruction.tileClient() );
			}
		}

		// A plain tile counts only when no construction, building or HQ is selected.
		if( selectedConstruction == null && selectedBuilding == null && selectedHQ == null )
		{
			ITileClient selectedTile = selectionDirector.GetSelectedTile();
			if( selectedTile != mSelectedTile )
			{
				mSelectedTile = selectedTile;

				maSelectedGroup.Clear();
				if( selectedTile != null )
				{
					maSelectedGroup.Add( selectedTile );
				}
			}
		}
	}

	/// <summary>
	/// Scan mode replaces normal mode for non-observers who can ever scan, except while founding.
	/// </summary>
	private bool isScanning()
	{
		return (!APP.IsObserver && mSelectionType != SelectionType.FOUND_HQ && APP.gameClient().playerClient( APP.getActivePlayer() ).canEverScan());
	}

	/// <summary>
	/// Only a change is recorded, and only a non-null tile is passed to the director, so leaving
	/// the map keeps the director's last highlighted tile.
	/// </summary>
	public void SetMouseOverTile( ITileClient mouseOverTile )
	{
		if( mouseoverTile != mouseOverTile )
		{
			mouseoverTile = mouseOverTile;

			if( mouseoverTile != null )
			{
				selectionDirector.SetHighlightedTile( mouseoverTile );
			}
		}
	}

	private void ClearSelected()
	{
		mSelectedBuilding = null;
		mSelectedHQ = null;
		mSelectedConstruction = null;
		mSelectedTile = null;
		maSelectedGroup.Clear();
	}

	// Called if you right-click, or when you interact with things
	public void ClearSelectionMode()
	{
		ClearSelected();

		SetSelectionMode( SelectionType.NONE, -1 );
		// Overlays that construction previews may have turned on are forced off here too.
		APP.GameRenderer.HeightVisible = false;
		APP.GameRenderer.WindVisible = false;
		APP.GameRenderer.HexGridVisible = false;

		// Super-size resource display is kept once the game has reached the founded phase.
		if( selectionDirector.GetGamePhase() != GamePhaseType.GAMEPHASE_FOUNDED )
		{
			APP.GameRenderer.ClearSuperSizeResources();
		}

		APP.GameRenderer.ShipmentPathRenderer.ClearPaths();
	}

	// Enables a mode which will restrict the available selectable assets and show only assets of interest for proper interaction
	public void SetSelectionMode( SelectionType type, int data )
	{
		// Re-requesting the current mode does nothing once a behavior exists; on the first call no
		// behavior exists yet, so one is started.
		if (mActiveHighlight != null && mSelectionType == type && mSelectionData == data)
		{
			return;
		}

		if (mActiveHighlight != null)
		{
			mActiveHighlight.end();
		}

		// Observers are held in no mode whatever is requested.
		if (APP.IsObserver)
		{
			type = SelectionType.NONE;
			data = -1;
		}

		mSelectionType = type;
		mSelectionData = data;

		switch( mSelectionType )
		{
			case SelectionType.FOUND_HQ:
				// An out-of-range HQ or building index drops back to no mode through
				// ClearSelectionMode, which calls back into this method with NONE.
				if (mSelectionData >= 0 && mSelectionData < (int)APP.infos().HQsNum())
				{
					setActiveHighlight( mFoundHighlight );
				}
				else
				{
					ClearSelectionMode();
				}
				break;
			case SelectionType.CONSTRUCT_BUILDING:
				if (mSelectionData >= 0 && mSelectionData < (int)APP.infos().buildingsNum())
				{
					setActiveHighlight(mConstructionHighlight);
					APP.GameRenderer.ShipmentPathRenderer.ShowConstructBuildingPaths( APP.getActivePlayer() , (BuildingType)mSelectionData );
				}
				else
				{
					ClearSelectionMode();
				}
				break;
			case SelectionType.DO_SABOTAGE:
				setActiveHighlight(mSabotageHighlight);
				break;
			case SelectionType.CLAIM_TILE:
				setActiveHighlight(mClaimHighlight);
				break;
			case SelectionType.NONE:
				if (isScanning())
				{
					setActiveHighlight(mScanHighlight);
				}
				else
				{
					setActiveHighlight(mNormalHighlight);
				}
				break;
		}
	}

	/// <summary>
	/// Returns the mode's data cast to the matching type, or NONE when another mode is active.
	/// </summary>
	public BuildingType getConstructBuilding()
	{
		return (SelectionType.CONSTRUCT_BUILDING == mSelectionType) ? (BuildingType)mSelectionData : BuildingType.NONE;
	}

	public HQType getFoundHQ()
	{
		return (SelectionType.FOUND_HQ == mSelectionType) ? (HQType)mSelectionData : HQType.NONE;
	}

	public SabotageType getSabotage()
	{
		return (SelectionType.DO_SABOTAGE == mSelectionType) ? (SabotageType)mSelectionData : SabotageType.NONE;
	}

	/// <summary>
	/// Spawns a preview under the container, optionally with the preview effect as a child, tinted
	/// for the active player; the caller owns the result.
	/// </summary>
	private GameObject SpawnSelectedAsset(string assetPath, bool usePreviewMaterial)
	{
		GameObject selectedAsset = APP.RenderManager.SpawnAsset( assetPath, Vector3.zero, mSelectionContainer );

		if ( usePreviewMaterial )
		{
			APP.RenderManager.SpawnAsset( APP.infos().Globals.ASSET_PATH_BUILDING_PREVIEW_EFFECT, Vector3.zero, selectedAsset );
		}

		MRenderManager.SetTeamColor( selectedAsset, APP.getActivePlayer() );

		return selectedAsset;
	}

	/// <summary>
	/// Acts on the hovered tile for the current mode. The flag below is set by every branch that
	/// handles the click; when it stays false, for example a claim on a tile canClaim rejects, the
	/// error sound plays.
	/// </summary>
	public void ApplySelection()
	{
		if( mouseoverTile == null )
		{
			return;
		}

		// Holding Shift keeps claim and construct modes open for repeated placement.
		bool bForceSend = Input.GetKey( KeyCode.LeftShift ) || Input.GetKey( KeyCode.RightShift );
		bool bControlClick = Input.GetKey( KeyCode.LeftControl ) || Input.GetKey( KeyCode.RightControl );
		bool bAltClick = Input.GetKey( KeyCode.LeftAlt ) || Input.GetKey( KeyCode.RightAlt );

		bool anInvalidActionWasTaken = false;
		IPlayerClient playerClient = APP.activePlayerClient();
		switch( mSelectionType )
		{
			// Founding leaves the mode open here; onHQFoundEvent closes it once the active
			// player's HQ is founded.
			case SelectionType.FOUND_HQ:
				if( playerClient.canFound( mouseoverTile, (HQType)mSelectionData, true ) )
				{
					GameAction.sendFound( mouseoverTile, (HQType)mSelectionData );
					anInvalidActionWasTaken = true;
				}
				break;
			case SelectionType.CLAIM_TILE:
				if( playerClient.canClaim( mouseoverTile, true, true, true ) )
				{
					GameAction.sendClaim( mouseoverTile );

					if( !bForceSend )
					{
						ClearSelectionMode();
					}

					anInvalidActionWasTaken = true;
				}
				break;
			case SelectionType.CONSTRUCT_BUILDING:
				if( playerClient.canConstruct( mouseoverTile, (BuildingType)mSelectionData, true, true, true ) )
				{
					GameAction.sendConstruct( mouseoverTile, (BuildingType)mSelectionData );

					if( !bForceSend )
					{
						ClearSelectionMode();
					}

					anInvalidActionWasTaken = true;
				}
				break;
			case SelectionType.DO_SABOTAGE:
				if( playerClient.canSabotage( mouseoverTile, ( SabotageType )mSelectionData ) )
				{
					GameAction.sendSabotage( mouseoverTile, ( SabotageType )mSelectionData );

					// A successful sabotage closes the mode even with Shift held.
					ClearSelectionMode();

					anInvalidActionWasTaken = true;
				}
				break;
			case SelectionType.NONE:
			default:
				// For players who can ever scan, a click scans where allowed; a refused scan picks
				// an audio cue from visibility and remaining scans but still counts as handled, so
				// no error sound follows.
				if( playerClient.canEverScan() )
				{
					if( playerClient.canScan( mouseoverTile ) && !APP.IsObserver )
					{
						GameAction.sendScan( mouseoverTile );

						APP.GameRenderer.SetScannedTile( mouseoverTile );
					}
					else
					{
						VisibilityType visibility = mouseoverTile.getVisibility( APP.getActivePlayer() );
						if( visibility == VisibilityType.VISIBLE )
						{
							selectionDirector.GetHUDAudio().playScanAlreadyDiscovered();
						}
						else if( visibility == VisibilityType.NONE )
						{
							selectionDirector.GetHUDAudio().playScanInvalid();
						}
						else if( playerClient.getScans() == 0 )
						{
							selectionDirector.GetHUDAudio().playScansUsedUp();
						}
					}

					anInvalidActionWasTaken = true;
				}
				else
				{
					// Without scanning, Control or Alt on one's own building goes to the director
					// first; if it reports nothing done, the click toggles tile selection.
					ITileClient selectedTile = selectionDirector.GetSelectedTile();
					bool actionWasPerformed = false;

					// Perform the action on the building!
					IBuildingClient buildingClient = (mouseoverTile != null) ? mouseoverTile.buildingClient() : null;
					if( buildingClient != null && buildingClient.getOwner() == APP.getActivePlayer() )
					{
						if( bControlClick )
						{
							actionWasPerformed = selectionDirector.HandleControlClickBuilding( buildingClient );
						}
						else if( bAltClick )
						{
							actionWasPerformed = selectionDirector.HandleAltClickBuilding( buildingClient );
						}
					}

					// Perform the selection action
					if( actionWasPerformed == false )
					{
						// Clicking the selected tile again, or an unusable tile, clears the
						// selection.
						if( (selectedTile == null || selectedTile != mouseoverTile) && mouseoverTile != null && mouseoverTile.usable() )
						{
							selectionDirector.SetSelectedTile( mouseoverTile );
						}
						else
						{
							selectionDirector.ClearSelection();
						}
					}

					anInvalidActionWasTaken = true;
				}
				break;
		}

		if( !anInvalidActionWasTaken )
		{
			selectionDirector.GetHUDAudio().playErrorSound();
		}
	}

	/// <summary>
	/// Adds the frame's lasting highlights after the behavior's; the preview follows the hovered
	/// tile and stays put when nothing is hovered.
	/// </summary>
	private void RenderSelection()
	{
		if( mSelectedAsset != null && mSelectedAsset.activeInHierarchy )
		{
			mBuildingDebugText.SetActive( false );

			if( mouseoverTile != null )
			{
				mSelectedAsset.transform.position = mouseoverTile.getWorldPosition();
			}
		}

		maSelectedGroup.ForEach( tile => mHighlights.AddHighlight( tile, mcSelectedGroup ) );

		// Highlight the auction tile
		if ( APP.gameClient().getAuction() == AuctionType.TILE )
		{
			ITileClient auctionTile = APP.gameClient().auctionTileClient();
			Color auctionColor = Color.white;
			// Alpha ramps from 0 to 0.99 over 100 frames then restarts; frame 250 gives 50 / 100 =
			// 0.5, so the auction tile pulses.
			auctionColor.a = 1.0f * (Time.frameCount % 100) / 100f;
			mHighlights.AddHighlight(auctionTile, auctionColor);
		}

		HighlightBuildableTiles();
	}

	/// <summary>
	/// While placing a building the player may build, marks candidate tiles at MEDIUM level.
	/// Branches are tried in order and only the first match runs: required ice, mining or
	/// geothermal, mbRequiresHQ, mbSelfInput, then input-taking buildings; each branch also
	/// requires canConstructTile.
	/// </summary>
	private void HighlightBuildableTiles()
	{
		if( mSelectionType == SelectionType.CONSTRUCT_BUILDING )
		{
			IPlayerClient player = APP.activePlayerClient();

			BuildingType eBuilding = (BuildingType)mSelectionData;
			if ( player.canConstructPlayer(eBuilding, false) )
			{
				InfoBuilding buildingInfo = APP.infos().building( eBuilding );
				ResourceType eResourceMax = APP.infos().resourcesNum();

				// Find all good tiles, and mark them
				if (buildingInfo.meRequiredIce != IceType.NONE)
				{
					// Each branch fetches one mask from the shared array and finishes with it, so
					// no two masks are in use at once.
					bool[] aIceTiles = GetIceTiles(buildingInfo.meRequiredIce);
					foreach (ITileClient tile in APP.gameClient().tileClientAll())
					{
						if (aIceTiles[tile.getID()] && player.canConstructTile(tile, eBuilding))
						{
							mHighlights.AddHighlight(tile, Color.white, ResourceLevelType.MEDIUM);
						}
					}
				}
				else if (Utils.isBuildingMiningAny(eBuilding) || buildingInfo.mbGeothermal)
				{
					bool[] aResourcesAdjacentTiles = GetAdjacentResourceTiles();
					foreach (ITileClient tile in APP.gameClient().tileClientAll())
					{
						if (aResourcesAdjacentTiles[tile.getID()] && player.canConstructTile(tile, eBuilding))
						{
							mHighlights.AddHighlight(tile, Color.white, ResourceLevelType.MEDIUM);
						}
					}
				}
				else if (buildingInfo.mbRequiresHQ)
				{
					bool[] aAdjacentBuildingTiles = GetAdjacentBuildingTiles( eBuilding, player );
					foreach ( ITileClient tile in APP.gameClient().tileClientAll() )
					{
						if ( aAdjacentBuildingTiles[tile.getID()] && player.canConstructTile(tile, eBuilding) )
						{
							mHighlights.AddHighlight( tile, Color.white, ResourceLevelType.MEDIUM);
						}
					}
				}
				else if (buildingInfo.mbSelfInput)
				{
					// A tile qualifies if any required input resource has a positive level on it,
					// read with the player's adjacent-mining setting; failing that, for
					// input-taking buildings, if the adjacency mask marks it.
					bool bIsInputting = Utils.isBuildingInputAny( eBuilding );
					bool[] aAdjacentBuildingTiles = GetAdjacentBuildingTiles(eBuilding, player);
					foreach (ITileClient tileClient in APP.gameClient().tileClientAll())
					{
						if (player.canConstructTile(tileClient, eBuilding))
						{
							bool alreadyAdded = false;

							// Add tile with input resources available!
							for (ResourceType resource = 0; resource < eResourceMax; ++resource)
							{
								int inputNeeded = buildingInfo.maiResourceInput[(int) resource];
								if (inputNeeded > 0)
								{
									int availableResource = (int) tileClient.getResourceLevel(resource, player.isAdjacentMining());
									if (availableResource > 0)
									{
										mHighlights.AddHighlight(tileClient, Color.white, ResourceLevelType.MEDIUM);
										alreadyAdded = true;
										// Stopping at the first qualifying resource adds the tile
										// once.
										break;
									}
								}
							}

							// Add nearby tiles if we are inputting stuff
							// Hopper to buildings

							if (!alreadyAdded && bIsInputting && aAdjacentBuildingTiles[tileClient.getID()])
							{
								mHighlights.AddHighlight(tileClient, Color.white, ResourceLevelType.MEDIUM);
							}
						}
					}
				}
				// Hopper from buildings
				else
				{
					bool bIsInputting = Utils.isBuildingInputAny( eBuilding );
					if ( bIsInputting )
					{
						bool[] aAdjacentBuildingTiles = GetAdjacentBuildingTiles( eBuilding, player );
						foreach ( ITileClient tile in APP.gameClient().tileClientAll() )
						{
							if ( aAdjacentBuildingTiles[tile.getID()] && player.canConstructTile(tile, eBuilding) )
							{
								mHighlights.AddHighlight( tile, Color.white, ResourceLevelType.MEDIUM);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Mask of tiles that are geothermal or hold resources, plus their neighbors.
	/// </summary>
	public static bool [] GetAdjacentResourceTiles()
	{
		var appCopy = AppMain.gApp;
		// Resized before filling because the tile count comes from the current game.
		ArrayUtilities.SetSize(ref s_interestingTiles, appCopy.gameClient().numTiles());
		ArrayUtilities.Fill(s_interestingTiles, false);

		FillAdjacentResourceTiles(s_interestingTiles);
		
		return s_interestingTiles;
	}

	/// <summary>
	/// Mask of the player's HQ-connected tiles with their neighbors, plus neighbors of every
	/// building the player owns.
	/// </summary>
	public static bool[] GetAdjacentBuildingTiles(BuildingType eBuilding, IPlayerClient player)
	{
		var appCopy = AppMain.gApp;
		ArrayUtilities.SetSize(ref s_interestingTiles, appCopy.gameClient().numTiles());
		ArrayUtilities.Fill(s_interestingTiles, false);

		FillAdjacentBuildingTiles(s_interestingTiles, eBuilding, player);
		
		return s_interestingTiles;
	}

	/// <summary>
	/// Mask of tiles whose ice equals eIce; neighbors are not added.
	/// </summary>
	public static bool[] GetIceTiles(IceType eIce)
	{
		var appCopy = AppMain.gApp;
		ArrayUtilities.SetSize(ref s_interestingTiles, appCopy.gameClient().numTiles());
		ArrayUtilities.Fill(s_interestingTiles, false);

		FillIceTiles(s_interestingTiles, eIce);
		
		return s_interestingTiles;
	}

	
	private static void FillAdjacentResourceTiles(bool[] interestingTiles)
	{
		AppMain appCopy = AppMain.gApp;
		foreach ( ITileClient tileClient in appCopy.gameClient().tileClientAll() )
		{
			if (tileClient.isGeothermal() || tileClient.hasResources())
			{
				interestingTiles[tileClient.getID()] = true;
				MarkAdjacentTiles(interestingTiles, tileClient);
			}
		}
	}

	private static void FillAdjacentBuildingTiles(bool[] interestingTiles, BuildingType eBuilding, IPlayerClient player )
	{
		AppMain appCopy = AppMain.gApp;
		foreach ( ITileClient tileClient in appCopy.gameClient().tileClientAll() )
		{
			if ( tileClient.getOwner() == player.getPlayer() && tileClient.isConnectedToHQ() )
			{
				interestingTiles[tileClient.getID()] = true;
				MarkAdjacentTiles(interestingTiles, tileClient);
			}
		}
		
		List<int> buildingIds = player.getBuildingList();
		for (int buildingIndex = 0; buildingIndex < buildingIds.Count; ++buildingIndex )
		{
			int buildingId = buildingIds[buildingIndex];
			IBuildingClient buildingClient = appCopy.gameClient().buildingClient(buildingId);
			MarkAdjacentTiles(interestingTiles, buildingClient.tileClient());
		}
	}

	private static void FillIceTiles(bool[] interestingTiles, IceType eIce )
	{
		AppMain appCopy = AppMain.gApp;
		foreach ( ITileClient tileClient in appCopy.gameClient().tileClientAll() )
		{
			if ( tileClient.getIce() == eIce )
			{
				interestingTiles[tileClient.getID()] = true;
			}
		}
	}

	/// <summary>
	/// Marks every existing neighbor in all directions; null neighbors at the map edge are skipped.
	/// </summary>
	private static void MarkAdjacentTiles( bool [] markedTiles, ITileClient tile )
	{
		AppMain appCopy = AppMain.gApp;
		for (DirectionType dir = DirectionType.NW; dir < DirectionType.NUM_TYPES; ++dir)
		{
			ITileClient adjacentTile = appCopy.gameClient().mapClient().tileClientAdjacent(tile, dir);
			if (adjacentTile != null)
			{
				markedTiles[adjacentTile.getID()] = true;
			}
		}
	}

	/// <summary>
	/// Gas for one shipment from the hovered tile to the nearest HQ for the building being placed:
	/// zero with teleportation, next to an HQ, when the building would mine or output nothing here,
	/// or with no HQ found; otherwise the ship unit's gas times its travel time. Needs a hovered
	/// tile, which shouldShowSpline ensures.
	/// </summary>
	private float GetTotalGasRate()
	{
		BuildingType eBuilding = (BuildingType)mSelectionData;
		PlayerType player = APP.getActivePlayer();
		IPlayerClient playerClient = APP.gameClient().playerClient( player );

		if( playerClient.isTeleportation() || mouseoverTile.adjacentToHQ( APP.getActivePlayer() ) )
		{
			return 0;
		}

		// Connection count feeds the mining and output estimates for each resource.
		int iPrereqStructuresInRadius = mouseoverTile.countConnections( eBuilding, player, true );

		bool mining = false;
		for( ResourceType eResourceType = 0; eResourceType < APP.infos().resourcesNum(); eResourceType = eResourceType + 1 )
		{
			int iMining = APP.gameClient().resourceMiningTile( eBuilding, eResourceType, mouseoverTile, player, APP.infos().building( eBuilding ).maiResourceMining[(int)eResourceType], iPrereqStructuresInRadius, false );
			int iOutput = APP.gameClient().resourceOutput( eBuilding, eResourceType, mouseoverTile, player, iPrereqStructuresInRadius, false );

			if( iMining > 0 || iOutput > 0 )
			{
				mining = true;
				break;
			}
		}

		if( mining )
		{
			IHQClient hqTileClient = playerClient.findClosestHQClient( mouseoverTile );
			if( hqTileClient != null )
			{
				int time = APP.gameClient().getTravelTimeForUnit( APP.infos().Globals.SHIP_UNIT, playerClient.getHQ(), mouseoverTile, hqTileClient.tileClient() );

				return APP.infos().unit( APP.infos().Globals.SHIP_UNIT ).miGas * time;
			}
		}

		return 0;
	}

	/// <summary>
	/// Draws a three-point arc from the hovered tile to the nearest HQ and tints it by gas cost;
	/// falls back to the tile at the world origin when nothing is hovered.
	/// </summary>
	private void SplineSelectionToHQ()
	{
		ITileClient mousedOver = mouseoverTile;
		if( mousedOver == null )
		{
			mousedOver = APP.gameClient().tileClient( TileClient.IDFromWorldPosition( Vector3.zero, APP.gameClient() ) );
		}

		IHQClient hq = APP.gameClient().playerClient( APP.getActivePlayer() ).findClosestHQClient( mousedOver );

		ITileClient hqTileClient = hq.tileClient();

		List<Vector3> points = new List<Vector3>();

		Vector3 start = mousedOver.getWorldPosition();
		Vector3 end = hqTileClient.getWorldPosition();
		Vector3 mid = ( start + end ) * 0.5f;

		// Raising the midpoint 5.5 units makes the automatic tangents bow the line upward.
		mid.y += 5.5f;

		points.Add( start );
		points.Add( mid );
		points.Add( end );

		// Spawned once and reused; only its spline and tint change each frame.
		if( mShipmentIndicator == null )
		{
			mShipmentIndicator = APP.RenderManager.SpawnAsset( APP.infos().Globals.ASSET_PATH_SHIPMENT_INDICATOR, Vector3.zero, mSelectionContainer );
		}

		Spline hqSpline = new Spline();

		float tangentScale = 1.6f;
		hqSpline.AutomaticTangentScale = tangentScale;
		hqSpline.AutomaticTangents = true;

		points.ForEach( pos => hqSpline.AddNode( pos, Vector3.forward ) );

		SplineComponent splineComponent = mShipmentIndicator.GetComponent<SplineComponent>();

		if( splineComponent != null )
		{
			splineComponent.SetSpline( hqSpline );
		}

		MeshRenderer indicatorMesh = mShipmentIndicator.GetComponent<MeshRenderer>();

		if( indicatorMesh != null )
		{
			float dist = Utils.getDistance2D( start, end );

			// Time is distance over 20 and cost is rate times time, capped at 1; distance 40 and
			// rate 0.25 give 2 * 0.25 = 0.5 and tint (0.5, 1, 0.5). Zero cost is pure green, full
			// cost white.
			float time = dist / 20f;
			float rate = GetTotalGasRate();

			float gasCost = rate * time;

			if( gasCost > 1 )
			{
				gasCost = 1;
			}

			indicatorMesh.materials[0].SetColor( "_TintColor", new Color( gasCost, 1, gasCost ) );
		}
	}

	private void DestroySplineSelectionToHQ()
	{
		RenderUtilities.Destroy( ref mShipmentIndicator );
	}

	/// <summary>
	/// Ends the outgoing behavior before starting the new one; null is accepted on either side.
	/// </summary>
	private void setActiveHighlight(HighlightBehavior newBehavior)
	{
		if (mActiveHighlight != null)
		{
			mActiveHighlight.end();
		}
		
		mActiveHighlight = newBehavior;
		
		if (mActiveHighlight != null)
		{
			mActiveHighlight.start();
		}
	}

	/// <summary>
	/// Destroys the previous preview before adopting the new one, so the manager owns the current
	/// object; passing null only destroys.
	/// </summary>
	private void setSelectedAsset(GameObject newAsset)
	{
		if ( mSelectedAsset != null )
		{
			RenderUtilities.Destroy(ref mSelectedAsset);
			mBuildingDebugText.SetActive(false);
		}

		mSelectedAsset = newAsset;

		if (mSelectedAsset != null)
		{
			mSelectedAsset.SetActive(true);
		}
	}

	/// <summary>
	/// Undoes every UI_PREVIEW hide recorded, empties the list and refreshes the terrain renderer
	/// once.
	/// </summary>
	private void clearHiddenTerrain()
	{
		maHiddenTerrain.ForEach(t => APP.GameRenderer.TerrainRenderer.HideTileAsset(t, TerrainHiddenBits.UI_PREVIEW, false));
		maHiddenTerrain.Clear();
		APP.GameRenderer.TerrainRenderer.Update();
	}

	#region Event Handlers

	/// <summary>
	/// Only the active player's founding closes the mode; founding by others leaves it open.
	/// </summary>
	public override void onHQFoundEvent( GameEventHQFound hqEvent )
	{
		IHQClient hq = APP.gameClient().hqClient( hqEvent.miHQID );
		if (hq.getOwner() == APP.getActivePlayer())
		{
			ClearSelectionMode();
		}
	}

	#endregion

	#region Modal Behaviors

	/// <summary>
	/// Lifecycle of one mode: start when selected, update each frame off the UI, setActive when the
	/// mouse crosses the UI boundary, end when replaced. Subclasses set the two cursors in their
	/// constructor or in start.
	/// </summary>
	private abstract class HighlightBehavior
	{
		protected MSelectionManager mManager;
		protected bool mActive;

		protected MohawkCursor activeCursor;
		protected MohawkCursor disabledCursor;

		public abstract void start();
		public abstract void update();
		public abstract void end();

		protected HighlightBehavior()
		{
		}

		public virtual void setActive(bool active)
		{
			mActive = active;
		}
	}

	/// <summary>
	/// Default mode: hovering an HQ highlights its whole footprint in white; otherwise the hovered
	/// tile gets a normal highlight marked usable or not, with the disabled cursor over unusable
	/// ground.
	/// </summary>
	private class NormalHighlight : HighlightBehavior
	{
		private IHQClient mColonyHighlighted;

		public NormalHighlight(MSelectionManager manager)
		{
			mManager = manager;
			mColonyHighlighted = null;
			activeCursor = mManager.selectionDirector.GetCursorCollection().normal;
			disabledCursor = mManager.selectionDirector.GetCursorCollection().disabled;
		}

		public override void start()
		{
			setActive(true);
			update();
		}

		public override void update()
		{
			MohawkCursor nextCursor = disabledCursor;
			
			if (mManager.mouseoverTile != null)
			{
				ITileClient tileClient = mManager.mouseoverTile;
				mColonyHighlighted = tileClient.hqClient();
				if (mColonyHighlighted != null)
				{
					nextCursor = activeCursor;
					IPlayerClient player = mManager.APP.gameClient().playerClient(mColonyHighlighted.getOwner());
					// Footprint comes from the owner's client using the HQ's original type, so any
					// player's HQ is highlighted the same way.
					player.getHQTileClientFootprint( mColonyHighlighted.tileClient(), mColonyHighlighted.getOriginalType() ).ForEach(loopTile => mManager.mHighlights.AddHighlight( loopTile, Color.white ) );
				}
				else
				{
					if (mManager.mouseoverTile.usable())
					{
						nextCursor = activeCursor;
					}
					mManager.mHighlights.AddNormalHighlight(mManager.mouseoverTile, mManager.mouseoverTile.usable());
				}
			}
			
			CursorCollection.SetCursor(nextCursor);
		}

		public override void end()
		{
			CursorCollection.SetCursor(mManager.selectionDirector.GetCursorCollection().normal);
		}
	}

	/// <summary>
	/// Scan mode: an outline asset sized by the inner scan range follows the cursor, and tiles
	/// within that range light up where a scan is allowed.
	/// </summary>
	private class ScanHighlight : HighlightBehavior
	{
		private GameObject mScanOutline;

		public ScanHighlight(MSelectionManager manager)
		{
			mManager = manager;
			mScanOutline = null;
			activeCursor = mManager.selectionDirector.GetCursorCollection().scan;
			disabledCursor = mManager.selectionDirector.GetCursorCollection().normal;
		}

		/// <summary>
		/// The outline is handed to setSelectedAsset, which destroys it when end passes null; this
		/// check respawns it whenever the field reads as null.
		/// </summary>
		public override void start()
		{
			if( mScanOutline == null )
			{
				// Asset path is the prefix joined with the inner scan range number.
				mScanOutline = mManager.APP.RenderManager.SpawnAsset( mManager.APP.infos().Globals.ASSET_PATH_HIGHLIGHT_SCAN_OUTLINE_PREFIX + mManager.APP.gameClient().innerScanRange(), Vector3.zero, mManager.mSelectionContainer );
			}
			
			setActive(true);
			mManager.setSelectedAsset(mScanOutline);
			update();
		}
		
		public override void setActive(bool active)
		{
			base.setActive(active);
			
			if (mScanOutline != null)
			{
				mScanOutline.SetActive(active);
			}
		}

		public override void update()
		{
			if (mManager.mouseoverTile != null)
			{
				IPlayerClient player = mManager.APP.activePlayerClient();

				if (player.canScan(mManager.mouseoverTile))
				{
					CursorCollection.SetCursor(activeCursor);
					mManager.APP.gameClient().tileClientRangeIterator(mManager.mouseoverTile, mManager.APP.gameClient().innerScanRange()).ForEach(loopTile => mManager.mHighlights.AddScanHighlight( loopTile ) );
					mScanOutline.SetActive( true );
				}
				else
				{
					CursorCollection.SetCursor(disabledCursor);
					mScanOutline.SetActive(false);
					mManager.mHighlights.AddNormalHighlight(mManager.mouseoverTile, false);
				}
			}
		}

		public override void end()
		{
			CursorCollection.SetCursor(mManager.selectionDirector.GetCursorCollection().normal);
			mManager.setSelectedAsset(null);
		}
	}

	/// <summary>
	/// Construction mode: previews the building on the hovered tile, switching between a normal and
	/// a disabled variant, and turns on the overlays the building depends on.
	/// </summary>
	private class ConstructionHighlight : HighlightBehavior
	{
		private BuildingType meBuilding = BuildingType.NONE;
		private GameObject mParentObject;
		private GameObject mHighlightedBuilding;
		private GameObject mDisabledBuilding;
		/// <summary>
		/// Previews keyed by prefab name; mHighlightedBuilding is the one currently shown.
		/// </summary>
		private Dictionary<string, GameObject> mHighlightedBuildings = new Dictionary<string, GameObject>();

		public ConstructionHighlight(MSelectionManager manager)
		{
			mManager = manager;
		}

		/// <summary>
		/// Rebuilds all previews under a fresh parent: one per suffix with level suffixes,
		/// otherwise one from the building asset. The first entry is the default, and a disabled
		/// variant tinted with its resource colors sits beside them.
		/// </summary>
		private void setBuilding(BuildingType eBuilding)
		{
			meBuilding = eBuilding;
			RenderUtilities.Destroy( ref mParentObject );

			bool usesWindField = false;
			bool usesHeightField = false;

			if (meBuilding != BuildingType.NONE)
			{
				InfoBuilding buildingInfo = mManager.APP.infos().building( meBuilding );

				mParentObject = new GameObject( "Construction Highlight" );

				if ( buildingInfo.mbUsesLevelSuffix )
				{
					foreach(InfoBuildingSuffix suffix in mManager.APP.infos().buildingSuffixes() )
					{
						string prefabBuildingName = buildingInfo.mzPreviewAsset + suffix.mzSuffix;
						mHighlightedBuildings[prefabBuildingName] = mManager.SpawnSelectedAsset( prefabBuildingName, true );
						mHighlightedBuildings[prefabBuildingName].SetActive(false);
						mHighlightedBuildings[prefabBuildingName].transform.parent = mParentObject.transform;
					}
				}
				else
				{
					string prefabBuildingName = buildingInfo.mzBuildingAsset;
					mHighlightedBuildings[prefabBuildingName] = mManager.SpawnSelectedAsset( prefabBuildingName, true );
					mHighlightedBuildings[prefabBuildingName].SetActive(false);
					mHighlightedBuildings[prefabBuildingName].transform.parent = mParentObject.transform;
				}
				mHighlightedBuilding = mHighlightedBuildings.First().Value;

				BuildingResourceData resourcePowerable = TileRenderer.GetBuildingDisabledResourceData( buildingInfo );
				mDisabledBuilding = mManager.SpawnSelectedAsset( resourcePowerable.prefabName, false );
				MRenderManager.SetColorTints( mDisabledBuilding, resourcePowerable.resourceColors );

				mDisabledBuilding.SetActive(false);

				mDisabledBuilding.transform.parent = mParentObject.transform;

				// Height and wind overlays follow whether the building is affected by them.
				usesHeightField = Utils.isBuildingEffectedByHeight(meBuilding);

				usesWindField = Utils.isBuildingPowerEffectedByWind(meBuilding);

				mManager.APP.GameRenderer.HexGridVisible = true;
			}
			else
			{
				mManager.APP.GameRenderer.HexGridVisible = false;
			}

			mManager.APP.GameRenderer.WindVisible = usesWindField;
			mManager.APP.GameRenderer.HeightVisible = usesHeightField;
		}

		public override void start()
		{
			setBuilding((BuildingType)mManager.mSelectionData);
			setActive(true);
			activeCursor = mManager.selectionDirector.GetCursorCollection().build;
			disabledCursor = mManager.selectionDirector.GetCursorCollection().disabled;
			// The parent goes to setSelectedAsset, which owns it and destroys it at end.
			mManager.setSelectedAsset(mParentObject);
			mManager.APP.GameRenderer.HexGridVisible = true;
			update();
		}

		public override void setActive(bool active)
		{
			base.setActive(active);
			
			if (mParentObject != null)
			{
				mParentObject.SetActive(active);
			}
			
			if (!active)
			{
				mManager.clearHiddenTerrain();
			}
		}

		public override void update()
		{
			IPlayerClient player = mManager.APP.activePlayerClient();
			MohawkCursor nextCursor = disabledCursor;
			// Hidden terrain is restored first each frame so only the current tile stays hidden.
			mManager.clearHiddenTerrain();

			if (mManager.mouseoverTile != null)
			{
				bool hideBuilding = true;
				// The preview shows only on tiles the player can claim or already owns empty, and
				// where canConstruct passes; every other tile shows the disabled variant.
				if( player.canClaim( mManager.mouseoverTile, true, true, true ) || (mManager.mouseoverTile.getOwner() == player.getPlayer() && mManager.mouseoverTile.isEmpty()) )
				{
					BuildingType buildingSelected = (BuildingType)mManager.mSelectionData;
					if( player.canConstruct(mManager.mouseoverTile, buildingSelected, true, true, true) )
					{
						nextCursor = activeCursor;
						hideBuilding = false;
						
						InfoBuilding buildingInfo = mManager.APP.infos().building( buildingSelected );
						if (buildingInfo.mbReplacesTerrain)
						{
							mManager.maHiddenTerrain.Add(mManager.mouseoverTile);
							mManager.maHiddenTerrain.ForEach(t => mManager.APP.GameRenderer.TerrainRenderer.HideTileAsset(t, TerrainHiddenBits.UI_PREVIEW, true));
							mManager.APP.GameRenderer.TerrainRenderer.Update();
						}
						
						BuildingResourceData resourcesPowerable = TileRenderer.GetBuildingResourceData( buildingInfo, mManager.mouseoverTile, buildingInfo.mzBuildingAsset );
						
						// Selects the variant matching the prefab this tile would use; an unknown
						// name leaves the current variant and its tint unchanged.
						if (mHighlightedBuildings.ContainsKey( resourcesPowerable.prefabName ))
						{
							if (mHighlightedBuilding != mHighlightedBuildings[resourcesPowerable.prefabName])
							{
								mHighlightedBuilding.SetActive(false);
								mHighlightedBuilding = mHighlightedBuildings[resourcesPowerable.prefabName];
							}
							
							MRenderManager.SetColorTints(mHighlightedBuilding, resourcesPowerable.resourceColors);
						}
					}
				}
				
				mManager.mHighlights.AddNormalHighlight(mManager.mouseoverTile, !hideBuilding);
				mDisabledBuilding.SetActive(hideBuilding);
				mHighlightedBuilding.SetActive(!hideBuilding);
			}
			
			CursorCollection.SetCursor(nextCursor);
		}

		public override void end()
		{
			CursorCollection.SetCursor(mManager.selectionDirector.GetCursorCollection().normal);
			mManager.APP.GameRenderer.HeightVisible = false;
			mManager.APP.GameRenderer.WindVisible = false;
			mManager.clearHiddenTerrain();
			mManager.APP.GameRenderer.HexGridVisible = false;
			// Dictionary entries are dropped here and their parent destroyed through
			// setSelectedAsset(null).
			mHighlightedBuildings.Clear();
			mManager.setSelectedAsset( null );
		}
	}

	/// <summary>
	/// Found mode: previews the HQ asset and colors its footprint with the player's tile color
	/// where founding is allowed, red where not.
	/// </summary>
	private class FoundHighlight : HighlightBehavior
	{
		private GameObject mColonyObject;

		public FoundHighlight(MSelectionManager manager)
		{
			mManager = manager;
		}

		public override void start()
		{
			// Any previous colony preview is destroyed before one is spawned for the chosen HQ
			// type.
			RenderUtilities.Destroy( ref mColonyObject );
			mColonyObject = mManager.SpawnSelectedAsset( mManager.APP.infos().HQ( (HQType)mManager.mSelectionData ).mzAsset, false );
			mManager.APP.GameRenderer.HexGridVisible = true;
			mManager.setSelectedAsset(mColonyObject);
			activeCursor = mManager.selectionDirector.GetCursorCollection().build;
			disabledCursor = mManager.selectionDirector.GetCursorCollection().disabled;
			update();
		}

		public override void setActive(bool active)
		{
			base.setActive(active);
			
			if (mColonyObject != null)
			{
				mColonyObject.SetActive(active);
			}
			
			if(!active)
			{
				mManager.clearHiddenTerrain();
			}
		}

		public override void update()
		{
			MohawkCursor nextCursor = disabledCursor;
			IPlayerClient player = mManager.APP.gameClient().playerClient( mManager.APP.getActivePlayer() );
			mManager.clearHiddenTerrain();
			
			if (mManager.mouseoverTile != null)
			{
				Color highlightColor;
				HQType hqType = (HQType)mManager.mSelectionData;
				IEnumerable<ITileClient> footprint = player.getHQTileClientFootprint(mManager.mouseoverTile,hqType);
				
				if ( player.canFound( mManager.mouseoverTile, hqType, true ) )
				{
					highlightColor = mManager.APP.playerColors().GetTileColor( player.getColorType() );
					
					InfoHQ hqInfo = mManager.APP.infos().HQ( hqType );
					
					// For terrain-replacing HQs, the footprint and hovered tile have their terrain
					// hidden until the next update or end.
					if (hqInfo.mbReplacesTerrain)
					{
						mManager.maHiddenTerrain.AddRange( footprint );
						mManager.maHiddenTerrain.Add( mManager.mouseoverTile );
						mManager.maHiddenTerrain.ForEach(t => mManager.APP.GameRenderer.TerrainRenderer.HideTileAsset(t, TerrainHiddenBits.UI_PREVIEW, true));
						mManager.APP.GameRenderer.TerrainRenderer.Update();
					}
					
					nextCursor = activeCursor;
				}
				else
				{
					highlightColor = mManager.mcUnusableColor;
				}

				footprint.ForEach( tile => mManager.mHighlights.AddHighlight(tile, highlightColor) );
			}
			
			CursorCollection.SetCursor(nextCursor);
		}

		public override void end()
		{
			mManager.setSelectedAsset(null);
			mManager.clearHiddenTerrain();
			mManager.APP.GameRenderer.HexGridVisible = false;

			CursorCollection.SetCursor(mManager.selectionDirector.GetCursorCollection().normal);
		}
	}

	/// <summary>
	/// Sabotage mode: recolors the map by team and highlights the tiles the chosen sabotage would
	/// touch.
	/// </summary>
	private class SabotageHighlight : HighlightBehavior
	{
		public SabotageHighlight(MSelectionManager manager)
		{
			mManager = manager;
		}

		public override void start()
		{
			SabotageType sabType = ( SabotageType )mManager.GetSelectionData();

			// Buildings are hidden under the sabotage bit only for sabotages that change resource
			// level.
			bool teamColorsActive = !( mManager.APP.infos().sabotage( sabType ).miResourceLevelChange == 0 );
			mManager.APP.GameRenderer.SetBuildingsHidden( BuildingHiddenBits.SABOTAGE, teamColorsActive );
			mManager.APP.GameRenderer.ColorCodeTeamAssets = true;
			mManager.APP.GameRenderer.TileColorsVisible = true;
			mManager.APP.GameRenderer.BordersVisible = false;

			activeCursor = mManager.selectionDirector.GetCursorCollection().sabotageTarget;
			disabledCursor = mManager.selectionDirector.GetCursorCollection().disabled;

			update();
		}

		public override void update()
		{
			SabotageType sabType = ( SabotageType )mManager.mSelectionData;
			bool bShowBuildingDebugText = false;
			// Over the UI the cursor stays active; over the map it is disabled unless the tile can
			// be sabotaged.
			MohawkCursor nextCursor = mManager.selectionDirector.IsMouseOnUI() ? activeCursor : disabledCursor;
			
			if (mManager.mouseoverTile != null)
			{
				if ( mManager.APP.activePlayerClient().canSabotage( mManager.mouseoverTile, sabType ) )
				{
					nextCursor = activeCursor;

					int destroyRange = mManager.APP.infos().sabotage( sabType ).miDestroyUnitRange;
					if ( destroyRange > 0 )
					{
						foreach ( ITileClient tileClient in mManager.APP.gameClient().tileClientRangeIterator( mManager.mouseoverTile, destroyRange ) )
						{
							mManager.mHighlights.AddHighlight( tileClient, Color.white );
						}
					}

					int effectRange = mManager.APP.infos().sabotage( sabType ).miEffectRange;
					if ( effectRange > 0 )
					{
						foreach ( ITileClient tileClient in mManager.APP.gameClient().tileClientRangeIterator( mManager.mouseoverTile, effectRange ) )
						{
							Color tileHighlightColor = Color.white;

							// Fades with distance: with effectRange 2 the divisor is 8, so the
							// hovered tile (step 0, plus 1) gets 7/8 = 0.875 and a tile two steps
							// away gets 5/8 = 0.625 on each channel.
							int distanceToMouseover = Utils.stepDistanceTile( mManager.mouseoverTile, tileClient ) + 1;

							tileHighlightColor.r *= ( ( ( effectRange * 4 ) - distanceToMouseover ) );
							tileHighlightColor.r /= ( effectRange * 4 );
							tileHighlightColor.b *= ( ( ( effectRange * 4 ) - distanceToMouseover ) );
							tileHighlightColor.b /= ( effectRange * 4 );
							tileHighlightColor.g *= ( ( ( effectRange * 4 ) - distanceToMouseover ) );
							tileHighlightColor.g /= ( effectRange * 4 );

							mManager.mHighlights.AddHighlight( tileClient, tileHighlightColor );
						}
					}

					// Plunder lights the neighbors and shows sabotage shipment paths, which stay
					// until end clears them.
					if( mManager.APP.infos().sabotage( sabType ).miPlunderQuantity > 0 )
					{
						mManager.APP.gameClient().tileClientAdjacentAll( mManager.mouseoverTile ).ForEach(tile => mManager.mHighlights.AddHighlight( tile, Color.white ) );
						mManager.APP.GameRenderer.ShipmentPathRenderer.ShowSabotagePaths();
					}

					if( mManager.APP.infos().sabotage( sabType ).mbRevealBuilding )
					{
						mManager.APP.gameClient().tileClientAdjacentAll( mManager.mouseoverTile ).ForEach(tile => mManager.mHighlights.AddHighlight( tile, Color.white ) );
					}

					mManager.mHighlights.AddHighlight( mManager.mouseoverTile, mManager.mcTileHighlightColor );
				}
				else
				{
					string sDebugString = null;

					// Only defended tiles produce a message; other refusals just get the red
					// highlight.
					if ( mManager.mouseoverTile.isDefend() )
					{
						sDebugString = "This tile is defended!";
					}

					if ( sDebugString != null )
					{
						mManager.mBuildingDebugText.GetComponent<IxretecText>().text = sDebugString;
						bShowBuildingDebugText = true;
					}

					mManager.mHighlights.AddHighlight( mManager.mouseoverTile, mManager.mcUnusableColor );
				}
			}

			CursorCollection.SetCursor(nextCursor);
			mManager.mBuildingDebugText.SetActive( bShowBuildingDebugText );
		}

		public override void end()
		{
			mManager.APP.GameRenderer.SetBuildingsHidden( BuildingHiddenBits.SABOTAGE, false );
			mManager.APP.GameRenderer.ColorCodeTeamAssets = false;
			mManager.APP.GameRenderer.TileColorsVisible = false;
			mManager.APP.GameRenderer.BordersVisible = true;
			CursorCollection.SetCursor(mManager.selectionDirector.GetCursorCollection().normal);
			mManager.mBuildingDebugText.SetActive( false );
			mManager.APP.GameRenderer.ShipmentPathRenderer.ClearPaths();
		}
	}

	/// <summary>
	/// Claim mode: the hovered tile is white when claimable and red otherwise, and the claim flag
	/// follows the cursor, receiving null when nothing is hovered.
	/// </summary>
	private class ClaimHighlight : HighlightBehavior
	{
		public ClaimHighlight(MSelectionManager manager)
		{
			mManager = manager;
		}

		public override void start()
		{
			activeCursor = mManager.selectionDirector.GetCursorCollection().claim;
			disabledCursor = mManager.selectionDirector.GetCursorCollection().disabled;

			update();
		}

		public override void update()
		{
			MohawkCursor nextCursor = disabledCursor;
			if (mManager.mouseoverTile != null)
			{
				Color tileHighlightColor = mManager.mcUnusableColor;

				IPlayerClient player = mManager.APP.activePlayerClient();
				if (player.canClaim(mManager.mouseoverTile, true, true, true))
				{
					tileHighlightColor = mManager.mcTileHighlightColor;
					nextCursor = activeCursor;
				}

				mManager.mHighlights.AddHighlight(mManager.mouseoverTile, tileHighlightColor);
			}
			
			mManager.APP.GameRenderer.SetClaimFlagTile(mManager.mouseoverTile);
			CursorCollection.SetCursor(nextCursor);
		}

		public override void end()
		{
			CursorCollection.SetCursor(mManager.selectionDirector.GetCursorCollection().normal);
			// Clearing the flag tile removes it once the mode ends.
			mManager.APP.GameRenderer.SetClaimFlagTile(null);
		}
	}

	#endregion
}
