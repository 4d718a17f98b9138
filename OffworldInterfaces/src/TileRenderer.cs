/*
 * Keeps the Unity objects drawn on one map tile in step with the game state the active player can
 * see. These objects are resource cubes, wind and height markers, geothermal vents, buildings,
 * modules, an ownership tint, status icons and world status text. Each frame, Update counts down a
 * per-tile frame budget; when the budget runs out or SetNeedsUpdate was called, DoUpdate runs
 * every Update* check. Each check compares fresh game state with cached fields and spawns or
 * destroys assets only when they differ. When anything changed, adjacent tile IDs go into a
 * caller-supplied list for refreshing through PostUpdate, which alreadyUpdated limits to one
 * refresh per tile per frame. Buildings and modules hide terrain and resource assets through bit
 * flags that are cleared again when they go away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.UI;

public class TileRenderer : TextHelpers
{
	/// <summary>
	/// Spacing for periodic refreshes: the constructor seeds the countdown in 1..13 from the tile
	/// ID, and Update resets it to this value plus one. Each tile therefore rechecks itself every
	/// 14 Update calls, and different tiles fall on different frames.
	/// </summary>
	private const int cMAX_SKIP_FRAMES = 13;

	/// <summary>
	/// Cached application singleton, used for the active player and team, game data tables, asset
	/// spawning and the other renderers.
	/// </summary>
	private AppMain APP;
	private ITileClient mTile;
	private IGameClient mGame;
	/// <summary>
	/// Parent objects that spawned assets are placed under, passed in by the owner of this renderer
	/// and never replaced afterwards.
	/// </summary>
	private GameObject mResourceContainer;
	private GameObject mWindContainer;
	private GameObject mHeightContainer;
	private GameObject mTileColorContainer;
	private GameObject mBuildingContainer;
	private GameObject mWorldTextContainer;

	// Frame counter to avoid updating all tiles every frame
	private int skipFrames;

	/// <summary>
	/// Set by UpdateList and cleared at the start of each Update, so a tile queued by several
	/// neighbours is only rechecked once in the same frame.
	/// </summary>
	private bool alreadyUpdated;

	/// <summary>
	/// Set by SetNeedsUpdate or by the frame countdown; consumed and cleared inside Update.
	/// </summary>
	private bool needsUpdate;

	/// <summary>
	/// When true, resource cubes are shown even while hide bits are set; see
	/// UpdateResourceVisibility.
	/// </summary>
	private bool forceResourceVisible;

	// Claim flag
	private bool mForceClaimFlag = false;

	// Best Tile
	private bool mIsBestTile = false;

	// Geothermal
	private bool mIsGeothermal = false;

	// Scan Hint
	private bool mIsScanHint = false;

	// Animated Buildings
	private bool mBuildingWorking = false;
	/// <summary>
	/// One bit per reason the resource cubes should be hidden (for example a building that uses
	/// level suffixes); cubes show only while no bit is set.
	/// </summary>
	private BitMask mResourceHiddenBits = new BitMask();
	private WindType mWindType = WindType.NONE;
	private HeightType mHeightType = HeightType.NONE;
	/// <summary>
	/// Last owner applied to the tile tint; compared in UpdateVisibleOwner so the tint is only
	/// recolored when the owner changes.
	/// </summary>
	private PlayerType mVisibleOwner = PlayerType.NONE;
	/// <summary>
	/// Resource list currently rendered as cubes, kept to detect changes in SetTileResources.
	/// </summary>
	private List<ResourceLevelData> mResources = new List<ResourceLevelData>();
	/// <summary>
	/// Scratch list refilled on each UpdateResources call to avoid allocating a new list every
	/// check; its contents are copied into mResources, never kept by reference.
	/// </summary>
	private List<ResourceLevelData> mTempResources = new List<ResourceLevelData>();
	private BuildingType mBuildingType = BuildingType.NONE;
	private float mBuildingAnimRate = 1f;
	/// <summary>
	/// Last status text pushed to the world text asset; an empty string means no text asset should
	/// exist.
	/// </summary>
	private string mTileStatusText = string.Empty;
	private ModuleType mModuleType = ModuleType.NONE;

	// Tile Resources
	private GameObject mWindResource;
	private GameObject mHeightResource;
	private GameObject mTileColorResource;
	private GameObject mHintResource;
	private GameObject mGeothermalResource;
	private GameObject mBuildingResource;
	private GameObject mTileTextResource;
	private GameObject mClaimFlagResource;
	private GameObject mBestTileResource;
	private GameObject mNeedsRepairResource;
	private GameObject mMutinyResource;
	private GameObject mGoonSquadResource;
	private GameObject mModuleResource;
	/// <summary>
	/// Resource cube objects in spawn order; their count also drives the x offset of the next cube
	/// while laying them out.
	/// </summary>
	private List<GameObject> mTileResources = new List<GameObject>();


	/// <summary>
	/// Stores the tile, game client and asset containers; no assets are created until the first
	/// update runs.
	/// </summary>
	public TileRenderer (ITileClient tile, IGameClient game, GameObject resourceContainer, GameObject worldTextContainer, GameObject windContainer,
		GameObject heightContainer, GameObject tileColorContainer, GameObject buildingContainer)
	{
		// Staggers tiles: for example, tile ID 27 gives 27 % 13 + 1 = 2, so its first periodic
		// refresh happens on the second Update call.
		skipFrames = (tile.getID () % cMAX_SKIP_FRAMES) + 1;
		this.APP = AppMain.gApp;
		this.mTile = tile;
		this.mGame = game;
		this.mResourceContainer = resourceContainer;
		this.mWorldTextContainer = worldTextContainer;
		this.mWindContainer = windContainer;
		this.mHeightContainer = heightContainer;
		this.mTileColorContainer = tileColorContainer;
		this.mBuildingContainer = buildingContainer;
	}


	/// <summary>
	/// Requests a full recheck on this tile's next Update call, regardless of the frame countdown.
	/// </summary>
	public void SetNeedsUpdate (bool updateValue)
	{
		this.needsUpdate = updateValue;
	}


	/// <summary>
	/// Per-frame entry point. Clears the once-per-frame guard, advances the countdown, and runs a
	/// recheck when it is due or was requested; neighbours that must follow are appended to
	/// postUpdateTiles.
	/// </summary>
	public void Update (List<int> postUpdateTiles)
	{
		alreadyUpdated = false;
		// Counts down toward a forced refresh; once it hits zero it is reset to 14, so the refresh
		// repeats every 14 calls.
		if (skipFrames > 0)
		{
			--skipFrames;
		}

		if (skipFrames <= 0)
		{
			skipFrames = (cMAX_SKIP_FRAMES + 1);
			needsUpdate = true;
		}

		if (needsUpdate)
		{
			UpdateList (postUpdateTiles);
			needsUpdate = false;
		}
	}


	/// <summary>
	/// Second pass for tiles queued by a changed neighbour. It does nothing if this tile already
	/// ran UpdateList since the last Update call.
	/// </summary>
	public void PostUpdate (List<int> postUpdateTiles)
	{
		if (alreadyUpdated)
		{
			return;
		}

		UpdateList (postUpdateTiles);
	}


	/// <summary>
	/// Runs DoUpdate at most once per frame and, if anything visible changed, queues every existing
	/// neighbour. postUpdateTiles can receive the same ID more than once; the alreadyUpdated guard
	/// keeps that from causing repeated work.
	/// </summary>
	private void UpdateList (List<int> postUpdateTiles)
	{
		if (!alreadyUpdated)
		{
			alreadyUpdated = true;

			bool updateChanged = DoUpdate ();

			if (updateChanged)
			{
				// If this tile's update caused it to change, go through all of it's direct neighbors and mark them as needing updates as well
				for (DirectionType e = DirectionType.NW; (int)e < (int)DirectionType.NUM_TYPES; ++e)
				{
					// Returns null for directions that lead off the map, and those are skipped.
					ITileClient tile = mGame.mapClient ().tileClientAdjacent (mTile, e);
					if (tile != null)
					{
						postUpdateTiles.Add (tile.getID ());
					}
				}
			}
		}
	}


	/// Check for any state changes, and return true if there was any change
	private bool DoUpdate ()
	{
		// Every check runs even after an earlier one reports a change, because bool |= does not
		// short-circuit; each check both refreshes its assets and reports a difference.
		bool anyChanged = false;

		// Resources go first because their result forces the building to be respawned. For
		// instance, new resource levels may need a different level-suffix prefab or tank colors.
		bool forceBuildingUpdate = UpdateResources ();

		anyChanged |= forceBuildingUpdate;

		anyChanged |= UpdateBuilding (forceBuildingUpdate);

		anyChanged |= UpdateModule ();

		anyChanged |= UpdateClaimFlag ();

		anyChanged |= UpdateBestTile ();

		anyChanged |= UpdateRepairState ();

		anyChanged |= UpdateSabotageState ();

		anyChanged |= UpdateVisibleOwner ();

		anyChanged |= UpdateStatusText ();

		return anyChanged;
	}


	/// <summary>
	/// Lets outside code keep the claim flag up with no claim mission; applied by UpdateClaimFlag
	/// on the next recheck.
	/// </summary>
	public void ForceClaimFlag (bool value)
	{
		mForceClaimFlag = value;
	}


	/// <summary>
	/// Marks this tile as the highlighted best tile. The value feeds both the highlight asset and
	/// the animated cubes of super-size resources on the next recheck.
	/// </summary>
	public void SetBestTile (bool value)
	{
		mIsBestTile = value;
	}


	//Animation was completed, the tile is no longer considered "new"
	public void OrderCompleted ()
	{
		// Only acts when a building asset exists; otherwise there is no animation to mark as done.
		if (mBuildingResource != null)
		{
			MAnimationController controller = MAnimationController.GetAnimationController (mBuildingResource);
			controller.SetCompleted ();
		}
	}


	// Update resource assets, TERRAIN
	// Returns 'true' if there was any change that would require the building to be refreshed
	private bool UpdateResources ()
	{
		// Starts from an empty list, so unless the tile is VISIBLE the cubes are removed by
		// SetTileResources.
		mTempResources.Clear ();

		VisibilityType tileVis = mTile.getVisibility (APP.getActivePlayer ());
		// Counts as owned when the active player owns the tile or nobody does. Only then are wind,
		// height and super-size markings shown, so rivals' tiles only show plain resource cubes.
		bool tileIsOwned = mTile.getOwner () == APP.getActivePlayer() || mTile.getOwner () == PlayerType.NONE;
		if (tileVis == VisibilityType.VISIBLE)
		{
			WindType windType = WindType.NONE;
			HeightType heightType = HeightType.NONE;
			if (tileIsOwned)
			{
				TerrainInfo terrainInfo = mTile.getTerrainInfo ();
				windType = terrainInfo.Wind;
				heightType = terrainInfo.Height;
			}

			List<ResourceLevelType> resourceLevels = mTile.getResourceLevels ();
			// The list index is the resource type, so index i is cast to ResourceType; levels of
			// NONE or below get no cube.
			for (int i = 0; i < resourceLevels.Count; i++)
			{
				ResourceLevelType resourceLevel = resourceLevels [i];
				if (resourceLevel > ResourceLevelType.NONE)
				{
					bool isSuperSize = false;
					bool isBestResource = false;
					if (tileIsOwned)
					{
						// A resource is drawn super-sized when it appears in the game renderer's
						// super-size list. It also animates only if this tile is flagged as best
						// tile.
						List<ResourceType> significantResources = APP.GameRenderer.GetSuperSizeResources ();
						for (int resIndex = 0; resIndex < significantResources.Count; resIndex ++)
						{
							if (significantResources [resIndex] == (ResourceType)i)
							{
								isSuperSize = true;
								isBestResource = mIsBestTile;
								break;
							}
						}
					}
					mTempResources.Add (new ResourceLevelData ((ResourceType)i, resourceLevel, isSuperSize, isBestResource));
				}
			}

			bool hideGeothermal = false;
			// A construction visible to the active player whose building replaces terrain
			// suppresses the geothermal vent before the building itself appears.
			if (mTile.isConstruction ())
			{
				IConstructionClient construction = mGame.constructionClient (mTile.getConstructionID ());
				if (!construction.isHidden (APP.getActivePlayer ()))
				{
					hideGeothermal = APP.infos ().building (construction.getType ()).mbReplacesTerrain;
				}
			}

			bool isGeothermal = mTile.isGeothermal ();
			// && binds tighter than ||, so this reads: (a building is shown and it replaces
			// terrain) or the construction check above. mBuildingType is still last check's value
			// because UpdateBuilding runs later.
			if (mBuildingType != BuildingType.NONE && APP.infos().building(mBuildingType).mbReplacesTerrain || hideGeothermal)
			{
				isGeothermal = false;
			}

			return SetTileResources (isGeothermal, windType, heightType, mTempResources, false);
		}
		else if (tileVis == VisibilityType.REVEALED)
		{
			// Revealed but not visible tiles show only a generic hint marker, never the cube
			// details. The hint appears when any resource is present or the tile is geothermal.
			bool scanHintDisplayValue = false;
			List<ResourceLevelType> resourceLevels = mTile.getResourceLevels ();
			for (int i = 0; i < resourceLevels.Count; i++)
			{
				ResourceLevelType resourceLevel = resourceLevels [i];
				if (resourceLevel > ResourceLevelType.NONE)
				{
					scanHintDisplayValue = true;
					break;
				}
			}

			bool isGeothermal = (scanHintDisplayValue || mTile.isGeothermal ());
			// The combined hint flag goes in as isScanHint, while the geothermal, wind and height
			// arguments are all off.
			return SetTileResources (false, WindType.NONE, HeightType.NONE, mTempResources, isGeothermal);
		}
		else
		{
			// Hidden tiles clear every terrain overlay; mTempResources is empty here.
			return SetTileResources (false, WindType.NONE, HeightType.NONE, mTempResources, false);
		}
	}


	private bool UpdateBuilding (bool forceUpdate)
	{
		// Only display building stuff in the visible range
		bool visible = mTile.getVisibility (APP.getActivePlayer ()) == VisibilityType.VISIBLE;

		int id = mTile.getBuildingID ();
		// A building ID of -1 or a tile outside the visible range both tear the building down
		// through SetBuilding with NONE.
		if (id != -1 && visible)
		{
			IBuildingClient building = mGame.buildingClient (id);
			// Uses the type as seen by the active team, which getVisibleType may report
			// differently from getType; the status text uses the same visible type.
			BuildingType eBuilding = building.getVisibleType (APP.getActiveTeam ());
			float animRate = GetBuildingAnimRate (building, eBuilding);
			return SetBuilding (forceUpdate, eBuilding, animRate, building.isWorked ());
		}
		else
		{
			return SetBuilding (forceUpdate, BuildingType.NONE, 1f, false);
		}
	}


	private bool UpdateModule ()
	{
		// Modules are always visible, so no need to do any spoofing
		ModuleType eModule = ModuleType.NONE;
		// Only the module's own anchor tile (the one whose tileClient matches this tile) reports a
		// type. Other tiles in its footprint report NONE, so the module asset is spawned once.
		if (mTile.getVisibility (APP.getActivePlayer ()) == VisibilityType.VISIBLE)
		{
			IModuleClient module = mTile.moduleClient ();
			if (module != null && module.tileClient () == mTile)
			{
				eModule = module.getType ();
			}
		}
		return SetModule (eModule);
	}


	private bool UpdateClaimFlag ()
	{
		// Counts claim, claim-and-construct and construct missions by the active player's units
		// headed to this tile; any one of them raises the flag.
		int missionCount = mTile.getUnitMissionCount (APP.getActivePlayer (), MissionType.CLAIM) +
							mTile.getUnitMissionCount (APP.getActivePlayer (), MissionType.CLAIM_CONSTRUCT) +
							mTile.getUnitMissionCount (APP.getActivePlayer (), MissionType.CONSTRUCT);

		bool changed = false;
		bool needClaimFlag = missionCount > 0 || mForceClaimFlag;
		if (needClaimFlag && mClaimFlagResource == null)
		{
			changed = true;
			// The flag is tinted with the active player's color, since it only reflects that
			// player's own missions.
			mClaimFlagResource = APP.RenderManager.SpawnAsset (APP.infos ().Globals.ASSET_PATH_CLAIM_FLAG, mTile.getWorldPosition(), mBuildingContainer);
			MRenderManager.AddBuildingVisibilityController(mClaimFlagResource);
			MRenderManager.AddTeamColorController (mClaimFlagResource);
			MRenderManager.SetTeamColor (mClaimFlagResource, APP.getActivePlayer ());
		}
		else if (!needClaimFlag && mClaimFlagResource != null)
		{
			changed = true;
			RenderUtilities.Destroy (ref mClaimFlagResource);
		}

		return changed;
	}


	private bool UpdateBestTile ()
	{
		bool changed = false;
		if (mIsBestTile && mBestTileResource == null)
		{
			changed = true;
			mBestTileResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_HIGHLIGHT_BEST_TILE, mTile.getWorldPosition (), mResourceContainer);
		}
		else if (!mIsBestTile && mBestTileResource != null)
		{
			changed = true;
			RenderUtilities.Destroy (ref mBestTileResource);
		}
		return changed;
	}


	private bool UpdateRepairState ()
	{
		bool changed = false;
		IConstructionClient construction = mTile.constructionClient ();
		// The repair icon appears only on damaged constructions owned by the active player, and is
		// tinted with the tile owner's color.
		bool needsRepair = (construction != null && construction.isDamaged () && construction.getOwner () == APP.getActivePlayer());
		if (needsRepair && mNeedsRepairResource == null)
		{
			changed = true;
			mNeedsRepairResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_ICON_NEEDS_REPAIR, mTile.getWorldPosition (), mBuildingContainer);
			MRenderManager.AddBuildingVisibilityController (mNeedsRepairResource);
			MRenderManager.AddTeamColorController (mNeedsRepairResource);
			MRenderManager.SetTeamColor (mNeedsRepairResource, mTile.getOwner ());
		}
		else if (!needsRepair && mNeedsRepairResource != null)
		{
			changed = true;
			RenderUtilities.Destroy (ref mNeedsRepairResource);
		}
		return changed;
	}


	private bool UpdateSabotageState ()
	{
		bool changed = false;
		// Any positive takeover time counts as mutiny in progress; the icon is removed once it
		// reaches zero.
		bool inMutiny = (mTile.getTakeoverTime () > 0);
		if (inMutiny && mMutinyResource == null)
		{
			changed = true;
			mMutinyResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_ICON_MUTINY, mTile.getWorldPosition (), mBuildingContainer);
			// The icon is turned to face the main camera once, at spawn time; later camera moves
			// do not rotate it again.
			mMutinyResource.transform.rotation = Camera.main.transform.rotation;
			MRenderManager.AddBuildingVisibilityController (mMutinyResource);
		}
		else if (!inMutiny && mMutinyResource != null)
		{
			changed = true;
			RenderUtilities.Destroy (ref mMutinyResource);
		}

		// The defence icon needs both an active defend sabotage and that sabotage being revealed
		// to the active team.
		bool inDefense = (mTile.getDefendSabotage () != SabotageType.NONE && mTile.isRevealDefendSabotage (APP.getActiveTeam ()));
		if (inDefense && mGoonSquadResource == null)
		{
			changed = true;
			mGoonSquadResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_ICON_GOON_SQUAD, mTile.getWorldPosition (), mBuildingContainer);
			mGoonSquadResource.transform.rotation = Camera.main.transform.rotation;
			MRenderManager.AddBuildingVisibilityController (mGoonSquadResource);
		}
		else if (!inDefense && mGoonSquadResource != null)
		{
			changed = true;
			RenderUtilities.Destroy (ref mGoonSquadResource);
		}
		return changed;
	}


	// Update the owner of the tile.
	private bool UpdateVisibleOwner ()
	{
		bool changed = false;
		// Owner as shown to the active player, from BorderRenderer; nothing is done unless it
		// differs from the cached owner.
		PlayerType visibleOwner = BorderRenderer.GetVisibleOwner (mTile);
		if (mVisibleOwner != visibleOwner)
		{
			changed = true;
			mVisibleOwner = visibleOwner;

			bool ownerVisible = (mVisibleOwner != PlayerType.NONE);
			// The tint object is created once and then only shown or hidden; losing the owner
			// deactivates it rather than destroying it.
			if (ownerVisible && mTileColorResource == null)
			{
				mTileColorResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_HIGHLIGHT_TEAM_COLOR_TILE, mTile.getWorldPosition (), mTileColorContainer);
			}
			else if (!ownerVisible && mTileColorResource != null)
			{
				mTileColorResource.SetActive (false);
			}

			if (ownerVisible)
			{
				// Recolors the tint for the new owner and re-tints the building to match.
				Color colorToSet = BorderRenderer.GetTileColor (mVisibleOwner);
				mTileColorResource.SetActive (true);
				mTileColorResource.GetComponent<Renderer> ().material.color = colorToSet;
				UpdateBuildingTeamColor ();
			}
		}
		return changed;
	}


	// Update Status Text
	private bool UpdateStatusText ()
	{
		// Builds the world text for the tile in priority order: a running tile auction on this
		// tile wins over claimed-tile details, which win over the active player's claim-block
		// countdown. Anything else gives empty text.
		AppMain APP = AppMain.gApp;

		StringBuilder sb = null;
		if (APP.gameClient().getAuction() == AuctionType.TILE && mTile.getID () == APP.gameClient().getAuctionData())
		{
			// Uses the pool's shared scratch builder, so the text is copied out with ToString
			// below before anything else can take the builder.
			sb = APP.PoolManager.AcquireScratchStringBuilder ();
			sb.AppendLine (TEXT ("TEXT_TILE_BID_ON_THIS_TILE"));
		}
		else if (mTile.isClaimed ())
		{
			sb = APP.PoolManager.AcquireScratchStringBuilder ();

			//Frozen timer
			if (mTile.isFrozen ())
			{
				// Timers are stored in turns and converted to seconds for display; each active
				// effect adds its own line.
				sb.AppendLine (TEXT ("TEXT_TILE_FROZEN_TIME", Utils.getSecondsFromTurns (mTile.getFrozenTime (), APP.gameClient ()).ToText ()));
			}

			//Double timer
			if (mTile.isDouble ())
			{
				sb.AppendLine (TEXT ("TEXT_TILE_DOUBLE_TIME", Utils.getSecondsFromTurns (mTile.getDoubleTime (), APP.gameClient ()).ToText ()));
			}

			//Half timer
			if (mTile.isHalf ())
			{
				sb.AppendLine (TEXT ("TEXT_TILE_HALF_TIME", Utils.getSecondsFromTurns (mTile.getHalfTime (), APP.gameClient ()).ToText ()));
			}

			//Overload timer
			if (mTile.isOverload ())
			{
				sb.AppendLine (TEXT("TEXT_TILE_OVERLOAD_TIME", Utils.getSecondsFromTurns (mTile.getOverloadTime (), APP.gameClient ()).ToText ()));
			}

			//Virus timer
			if (mTile.isVirus ())
			{
				sb.AppendLine (TEXT ("TEXT_TILE_VIRUS_TIME", Utils.getSecondsFromTurns (mTile.getVirusTime (), APP.gameClient ()).ToText ()));
			}

			//Mutiny timer
			if (mTile.isTakeover ())
			{
				sb.AppendLine (TEXT ("TEXT_TILE_MUTINY_TIME", Utils.getSecondsFromTurns (mTile.getTakeoverTime (), APP.gameClient ()).ToText ()));
			}

			//Goon Squad timer
			if (mTile.isDefend ())
			{
				sb.AppendLine (TEXT ("TEXT_TILE_DEFENDED_TIME", Utils.getSecondsFromTurns (mTile.getDefendTime (), APP.gameClient ()).ToText ()));
			}

			//Server Down sabotage
			if (mTile.isRevealBuilding (APP.getActiveTeam ()))
			{
				sb.AppendLine (TEXT ("TEXT_TILE_REVEAL_BUILDING"));
			}


			IBuildingClient building = mTile.buildingClient ();
			IConstructionClient construction = mTile.constructionClient ();
			if (building != null)
			{
				BuildingType eBuilding = building.getVisibleType (APP.getActiveTeam ());

				//Profit display
				if (building.isOff ())
				{
					sb.AppendLine (TEXT ("TEXT_TILE_OFF"));
				}
				else if (building.isClosed (APP.getActiveTeam ()))
				{
					sb.AppendLine (TEXT ("TEXT_TILE_NIGHTTIME"));
				}
				else if (!building.isFrozen ())
				{
					int entertainmentProfit = APP.gameClient ().entertainmentProfit (eBuilding, APP.infos ().building (eBuilding).miEntertainment, mTile, building.getOwner (), false, false);
					if (entertainmentProfit > 0)
					{
						sb.AppendLine (TEXT ("TEXT_TILE_PROFIT", entertainmentProfit.ToText ()));
					}
				}

				// showCorrectBuilding gates the details that depend on the building's real state;
				// otherwise only a generic working line can appear.
				if (mTile.showCorrectBuilding(APP.getActiveTeam()))
				{
					//Wrong building timer
					if (mTile.isWrongBuilding())
					{
						sb.AppendLine(TEXT("TEXT_TILE_WRONG_BUILDING", TEXT(APP.infos().building(building.getVisibleType()).meName).ToText()));
					}

					//Show whether a building is not working because a given resource is empty
					if (!building.isStopped() && !building.isWorked())
					{
						for (ResourceType resource = 0; resource < APP.infos().resourcesNum(); ++resource)
						{
							if (building.wantsInput(resource) && APP.gameClient().resourceInput(building.getType(), resource, mTile, building.getOwner(), false) > building.getResourceStockpile(resource) &&
							   !Utils.isBuildingBeingResupplied(building, resource, APP.gameClient()))
							{
								sb.AppendLine(TEXT("TEXT_TILE_NEEDS_RESOURCE", APP.infos().resource(resource).meShortName.ToText()));
							}
						}
					}

					//Order timers
					if (APP.infos().buildingClass(building.getClass()).meOrderType != OrderType.NONE)
					{
						// Scans all of the owner's orders of this building class's order type and
						// keeps only those placed at this building.
						foreach (OrderInfo info in building.ownerClient().getOrderInfos(APP.infos().buildingClass(building.getClass()).meOrderType))
						{
							if (info.miBuildingID == building.getID())
							{
								switch (info.meType)
								{
									case OrderType.PATENT:
										// Remaining time is the order's miTime divided by the
										// active player's order rate for this building, giving
										// turns. For example, a miTime of 300 at rate 3 gives 100
										// turns before the seconds conversion.
										sb.AppendLine(TEXT("TEXT_TILE_ORDER", APP.infos ().patent ((PatentType)info.miData).meName.ToText (), Utils.getSecondsFromTurns (info.miTime / APP.activePlayerClient ().getOrderRate (OrderType.PATENT, info.miBuildingID), APP.gameClient ()).ToText ()));
										break;
									case OrderType.RESEARCH:
										sb.AppendLine(TEXT("TEXT_TILE_ORDER", APP.infos ().technology ((TechnologyType) info.miData).meName.ToText (), Utils.getSecondsFromTurns (info.miTime / APP.activePlayerClient ().getOrderRate (OrderType.RESEARCH, info.miBuildingID), APP.gameClient ()).ToText ()));
										break;
									case OrderType.ESPIONAGE:
										sb.AppendLine(TEXT("TEXT_TILE_ORDER", APP.infos ().espionage ((EspionageType)info.miData).meName.ToText (), Utils.getSecondsFromTurns (info.miTime / APP.activePlayerClient ().getOrderRate (OrderType.ESPIONAGE, info.miBuildingID), APP.gameClient ()).ToText ()));
										break;
									case OrderType.LAUNCH:
										sb.AppendLine(TEXT("TEXT_TILE_ORDER", APP.infos ().resource ((ResourceType)info.miData).meName.ToText (), Utils.getSecondsFromTurns (info.miTime / APP.activePlayerClient ().getOrderRate (OrderType.LAUNCH, info.miBuildingID), APP.gameClient ()).ToText ()));
										break;
								}
							}
						}
					}
				}
				else
				{
					// Without the correct-building view, only order-type buildings that are worked
					// get a short working line.
					if (APP.infos().buildingClass(APP.infos().building(eBuilding).meClass).meOrderType != OrderType.NONE && building.isWorked())
					{
						sb.AppendLine(TEXT("TEXT_TILE_WORKING"));
					}
				}

				//Building animation profit/rate data, if debugging is enabled
				RenderingProperties RenderProperties = APP.GameRenderer.RenderingProperties; // get the current RenderingProperties instance from the GameRenderer
				// Debug aid: when the rendering property is on, the computed animation rate is
				// added to the text.
				if (RenderProperties.showAnimationNames) {
					sb.AppendLine(TEXT("TEXT_TILE_ON_ANIMATION_NAME", GetBuildingAnimRate(building, building.getVisibleType(APP.getActiveTeam())).ToText(1, 1, NumberFormatOptions.NONE)));
				}
			}
			else if (mTile.showCorrectBuilding (APP.getActiveTeam()) && mTile.isWrongBuilding ())
			{
				//If we know there's a building here but there isn't, that means it's a building we must've classified invisible, so we need to show the "not working" status
				sb.AppendLine (TEXT ("TEXT_TILE_WRONG_INVISIBLE"));
			}

			//Construction progress
			if (construction != null && !construction.isHidden (APP.getActivePlayer ()) && !construction.isDamaged ())
			{
				InfoBuilding info = APP.infos ().building (construction.getType ());
				if (construction.getOwner () == APP.getActivePlayer () && info.mbShowConstructionText)
				{
					sb.AppendLine (TEXT ("TEXT_HUDINFO_PROGRESS_FRACTION", construction.getConstruction ().ToText (), info.miConstructionThreshold.ToText ()));
				}
			}

		}
		else if (mTile.isClaimBlock () && mTile.getClaimBlockPlayer () == APP.getActivePlayer ())
		{
			sb = APP.PoolManager.AcquireScratchStringBuilder ();
			// Shows only the remaining seconds with an "s" suffix.
			sb.AppendLine (Utils.getSecondsFromTurns (mTile.getClaimBlockTime (), APP.gameClient ()) + "s");
		}

		string tileStatusText = (sb != null ? sb.ToString () : string.Empty);
		// The text asset is touched only when the string differs from the last one. Returning true
		// then also queues the neighbours for a recheck.
		if (mTileStatusText != tileStatusText)
		{
			mTileStatusText = tileStatusText;
			if (mTileStatusText != string.Empty)
			{
				if (mTileTextResource == null)
				{
					// Created lazily on first non-empty text and destroyed when the text becomes
					// empty.
					mTileTextResource = APP.RenderManager.SpawnAsset (APP.infos ().Globals.ASSET_PATH_BUILDING_DEBUG_TEXT, mTile.getWorldPosition (), mWorldTextContainer);
				}
				mTileTextResource.GetComponent<IxretecText> ().text = mTileStatusText;
			}
			else
			{
				RenderUtilities.Destroy (ref mTileTextResource);
			}
			return true;
		}
		return false;
	}


	/// <summary>
	/// Replaces the building asset when the type changes, or when forceUpdate is set while a
	/// building exists. The second case respawns the same type so the level-suffix prefab and tank
	/// colors follow new resource levels. Returns true when the asset or its animation state
	/// changed.
	/// </summary>
	private bool SetBuilding (bool forceUpdate, BuildingType eBuildingType, float animRate, bool buildingWorking)
	{
		bool changed = false;
		bool newBuilding = false;

		if ((forceUpdate && mBuildingType != BuildingType.NONE) || mBuildingType != eBuildingType)
		{
			// Stop using old building
			if (mBuildingType != BuildingType.NONE)
			{
				InfoBuilding oldInfo = APP.infos ().building (mBuildingType);

				if (oldInfo.mbReplacesTerrain)
				{
                    APP.GameRenderer.TerrainRenderer.HideTileAsset(mTile, TerrainHiddenBits.BUILDING_RENDERER, false);
				}
				if (oldInfo.mbUsesLevelSuffix)
				{
					SetResourcesHidden (ResourceHiddenBits.BUILDING, false);
				}
			}

			changed = true;
			newBuilding = true;
			mBuildingType = eBuildingType;
			// The world sound is detached before the object is destroyed, so the sound entry does
			// not outlive its object.
			APP.AudioManager.RemoveWorld (mBuildingResource);
			RenderUtilities.Destroy (ref mBuildingResource);

			// Begin using new building
			if (mBuildingType != BuildingType.NONE)
			{
				InfoBuilding buildingInfo = APP.infos ().building (mBuildingType);
				mBuildingResource = SpawnBuildingAsset (buildingInfo);
				// Tints the new asset right away, since UpdateVisibleOwner only recolors when the
				// owner changes.
				UpdateBuildingTeamColor ();

				// BUILDING SOUND
				APP.HUDListener.GetHUDAudio ().AddWorld (mBuildingResource, buildingInfo.meWorldAudio);

				if (buildingInfo.mbReplacesTerrain)
				{
                    APP.GameRenderer.TerrainRenderer.HideTileAsset(mTile, TerrainHiddenBits.BUILDING_RENDERER, true);
				}
				if (buildingInfo.mbUsesLevelSuffix)
				{
					SetResourcesHidden (ResourceHiddenBits.BUILDING, true);
				}
			}
		}

		// Set animation rate if changed
		if (mBuildingResource != null && (newBuilding ||
			mBuildingAnimRate != animRate || mBuildingWorking != buildingWorking))
		{
			changed = true;
			mBuildingAnimRate = animRate;
			mBuildingWorking = buildingWorking;

			RenderingProperties RenderProperties = APP.GameRenderer.RenderingProperties; // get the current RenderingProperties instance from the GameRenderer
			if(RenderProperties.changeAnimStates){
				MAnimationController animController = MAnimationController.GetAnimationController (mBuildingResource);
				animController.SetAnimationRate (mBuildingAnimRate);
				animController.SetWorking (mBuildingWorking);
			}
		}

		return changed;
	}


	/// <summary>
	/// Swaps the module asset when the shown module type changes. It restores the terrain under the
	/// old footprint before hiding the terrain under the new one.
	/// </summary>
	private bool SetModule (ModuleType eModuleType)
	{
		bool changed = false;
		if (mModuleType != eModuleType)
		{
			changed = true;

			// Stop using old module
			if (mModuleType != ModuleType.NONE)
			{
				InfoModule oldInfo = APP.infos ().module (mModuleType);
				RenderUtilities.Destroy (ref mModuleResource);
				if (oldInfo.mbReplacesTerrain)
				{
					IEnumerable<ITileClient> occupiedTiles = GetModuleFootprint (mTile, mGame, oldInfo);
					occupiedTiles.ForEach (t => APP.GameRenderer.TerrainRenderer.HideTileAsset (t, TerrainHiddenBits.MODULE_RENDERER, false));
				}
			}

			mModuleType = eModuleType;

			// Begin using new module
			if (mModuleType != ModuleType.NONE)
			{
				InfoModule moduleInfo = APP.infos ().module (mModuleType);
				mModuleResource = APP.RenderManager.SpawnAsset (moduleInfo.mzAsset, mTile.getWorldPosition (), mBuildingContainer);
				MRenderManager.AddBuildingVisibilityController (mModuleResource);
				if(moduleInfo.mbRandomRotation)
				{
					// Random.Range with int bounds excludes the upper bound, so the module gets
					// one of six turns: 0, 60, ..., 300 degrees.
					mModuleResource.transform.Rotate(new Vector3(0, (60 * UnityEngine.Random.Range(0, 6)), 0));
				}
				if (moduleInfo.mbReplacesTerrain)
				{
					IEnumerable<ITileClient> occupiedTiles = GetModuleFootprint (mTile, mGame, moduleInfo);
					occupiedTiles.ForEach (t => APP.GameRenderer.TerrainRenderer.HideTileAsset (t, TerrainHiddenBits.MODULE_RENDERER, true));
				}
			}
		}
		return changed;
	}


	/// <summary>
	/// Lazy sequence: the anchor tile first, then each adjacent tile whose direction is flagged in
	/// the module footprint, skipping directions that leave the map. Nothing is evaluated until the
	/// caller enumerates it.
	/// </summary>
	private static IEnumerable<ITileClient> GetModuleFootprint (ITileClient tile, IGameClient game, InfoModule moduleInfo)
	{
		yield return tile;
		DirectionType eDirection = DirectionType.NW;
		while ((int)eDirection < (int)DirectionType.NUM_TYPES)
		{
			if (moduleInfo.mabFootprint [(int)eDirection])
			{
				ITileClient loopTile = game.mapClient ().tileClientAdjacent (tile, eDirection);
				if (loopTile != null)
				{
					yield return loopTile;
				}
			}
			eDirection = (DirectionType)((int)eDirection + 1);
		}
	}


	/// <summary>
	/// Picks the prefab name and tank tints from the tile's resources via GetBuildingResourceData.
	/// It then spawns the asset and attaches the visibility and team-color controllers.
	/// </summary>
	private GameObject SpawnBuildingAsset(InfoBuilding buildingInfo)
	{
		BuildingResourceData buildingResourceData = GetBuildingResourceData( buildingInfo, mTile, buildingInfo.mzBuildingAsset );

		string path = buildingResourceData.prefabName;
		GameObject buildingResource = APP.RenderManager.SpawnAsset( path, mTile.getWorldPosition(), mBuildingContainer );

		// Set Color Tint
		MRenderManager.AddBuildingVisibilityController( buildingResource );
		MRenderManager.AddTeamColorController( buildingResource );
		MRenderManager.SetColorTints( buildingResource, buildingResourceData.resourceColors );
		return buildingResource;
	}


	private void UpdateBuildingTeamColor ()
	{
		// Recomputes the visible owner instead of using mVisibleOwner, so it also works when
		// called from SetBuilding before the owner check runs.
		PlayerType visibleOwner = BorderRenderer.GetVisibleOwner (mTile);
		Color visibleOwnerColor = BorderRenderer.GetTileColor (visibleOwner);
		MRenderManager.SetTeamColor (mBuildingResource, visibleOwnerColor);
	}


	/// <summary>
	/// Animation speed for a building. Order-type buildings always run at 1 and unworked buildings
	/// at 0. Otherwise it is profit * 0.01 plus the highest per-resource mining or output rate /
	/// 1000; e.g. profit 40 and best rate 2500 give 0.4 + 2.5 = 2.9.
	/// </summary>
	private static float GetBuildingAnimRate (IBuildingClient building, BuildingType eBuilding)
	{
		AppMain APP = AppMain.gApp;
		OrderType eOrder = APP.infos ().buildingClass (APP.infos ().building (eBuilding).meClass).meOrderType;
		if (eOrder != OrderType.NONE)
		{
			return 1.0f;
		}

		if (!building.isWorked ())
		{
			return 0f;
		}

		int maxRate = 0;
		ITileClient tile = building.tileClient ();
		PlayerType owner = building.getOwner ();
		// Connection count is taken for the active player and team, and passed into each mining
		// estimate.
		int connections = tile.countConnections (eBuilding, APP.getActivePlayer (), false, false, APP.getActiveTeam ());
		for (ResourceType eResource = 0; eResource < APP.infos ().resourcesNum(); ++eResource)
		{
			int mining = APP.gameClient ().resourceMiningTile (eBuilding, eResource, tile, owner, APP.infos ().building(eBuilding).maiResourceMining[(int)eResource], connections, false);
			int input = APP.gameClient ().resourceOutput(eBuilding, eResource, tile, owner, connections, false);
			maxRate = Mathf.Max (maxRate, Mathf.Max (mining, input));
		}

		float percentBonusFactor = .01f;
		float entertainmentProfitBase = APP.gameClient ().entertainmentProfit (eBuilding, APP.infos ().building (eBuilding).miEntertainment, tile, owner, false, false);

		float percentProfit = entertainmentProfitBase * percentBonusFactor;
		float profitProductionRate = maxRate / 1000.0f;
		return percentProfit + profitProductionRate;
	}


	// Update Tile Resources
	// Returns 'true' if any changes occurred
	private bool SetTileResources (bool isGeothermal, WindType eWindType, HeightType eHeightType, List<ResourceLevelData> resources, bool isScanHint)
	{
		bool changed = false;

		// Perform detailed check for changes to the resources, too
		bool resourcesChanged = !CompareResourceLists (this.mResources, resources);
		if (mIsGeothermal != isGeothermal ||
			mWindType != eWindType ||
			mHeightType != eHeightType ||
			resourcesChanged ||
			mIsScanHint != isScanHint)
		{
			changed = true;

			// Uses the previous geothermal flag to un-hide the terrain that the old vent covered,
			// before the flag is overwritten.
			if (mIsGeothermal)
			{
                APP.GameRenderer.TerrainRenderer.HideTileAsset(mTile, TerrainHiddenBits.RESOURCE_RENDERER, false);
			}
			mIsGeothermal = isGeothermal;
			mIsScanHint = isScanHint;
			mWindType = eWindType;
			mHeightType = eHeightType;

			mResources.Clear ();
			mResources.AddRange (resources);

			RenderUtilities.Destroy (ref mWindResource);
			RenderUtilities.Destroy (ref mHeightResource);
			RenderUtilities.Destroy (ref mHintResource);
			RenderUtilities.Destroy (ref mGeothermalResource);

			mTileResources.ForEach (tileResource => GameObject.Destroy (tileResource));
			mTileResources.Clear ();

			// Show new tile assets
			Vector3 position = mTile.getWorldPosition ();
			if (mIsGeothermal)
			{
				mGeothermalResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_GEOTHERMAL_VENT, position, APP.GameRenderer.TerrainRenderer.TerrainContainer);
                APP.GameRenderer.TerrainRenderer.HideTileAsset(mTile, TerrainHiddenBits.RESOURCE_RENDERER, true);
			}

			// Wind, height and hint markers are only drawn on terrain whose info marks it usable.
			InfoTerrain info = APP.infos ().terrain (mTile.getTerrain ());

			if (mWindType != WindType.NONE && info.mbUsable)
			{
				string assetPath = APP.infos ().wind (mWindType).mzAsset;
				// An empty asset name in the data means no marker for that value.
				if (assetPath != String.Empty)
				{
					assetPath = "InGame_Interface/" + assetPath;
					mWindResource = APP.RenderManager.SpawnAsset (assetPath, position, mWindContainer);
				}
			}

			if (mHeightType != HeightType.NONE && info.mbUsable)
			{
				string assetPath = APP.infos ().height (mHeightType).mzAsset;
				if (assetPath != String.Empty)
				{
					assetPath = "InGame_Interface/" + assetPath;
					mHeightResource = APP.RenderManager.SpawnAsset (assetPath, position, mHeightContainer);
				}
			}

			if (mIsScanHint && info.mbUsable)
			{
				mHintResource = APP.RenderManager.SpawnAsset (APP.infos().Globals.ASSET_PATH_RESOURCE_HINT, position, mResourceContainer);
			}

			const float cRESOURCE_SEPARATION = 2f;
			// Cubes are laid out in a row along x, centered on the tile. With 3 resources the
			// offset is (3 - 1) * 2 / 2 = 2, giving positions x - 2, x and x + 2.
			float offset = (((mResources.Count - 1) * cRESOURCE_SEPARATION) / 2f);
			foreach (ResourceLevelData data in mResources)
			{
				Vector3 resourcePosition = new Vector3 (position.x + cRESOURCE_SEPARATION * mTileResources.Count - offset, position.y, position.z);
				// The path is built from the resource's asset folder and the level asset name
				// joined to the resource asset name.
				string resourceAssetPath = "BaseResources/" + APP.infos ().resource (data.mResourceType).mzAsset + "/" + APP.infos ().resourceLevel (data.mResourceLevel).mzAsset + "_" + APP.infos ().resource (data.mResourceType).mzAsset;
				GameObject tileResource = APP.RenderManager.SpawnAsset (resourceAssetPath, resourcePosition, mResourceContainer);
				// Super-size cubes are scaled by 3, normal cubes by 2 (the separation constant
				// reused as a scale).
				float scaleByResourceValue = (data.mbSuperSized ? 3f : cRESOURCE_SEPARATION);
				tileResource.transform.localScale *= scaleByResourceValue;
				if(data.mbBestResource)
				{
					tileResource.AddComponent<ResourceCubeAnimator> ();
				}
				mTileResources.Add (tileResource);
			}

			// Freshly spawned cubes start active, so current hide bits and the force flag are
			// reapplied here.
			UpdateResourceVisibility ();
		}
		return changed;
	}


	/// <summary>
	/// Sets or clears one hide reason. Visibility is only reapplied when the mask flips between
	/// empty and non-empty; for example, adding a second reason while one is already set changes
	/// nothing visible.
	/// </summary>
	public void SetResourcesHidden (ResourceHiddenBits bit, bool hidden)
	{
		var wasEmpty = mResourceHiddenBits.IsEmpty ();
		mResourceHiddenBits.SetBit ((int)bit, hidden);

		var isEmpty = mResourceHiddenBits.IsEmpty ();
		if (wasEmpty != isEmpty)
		{
			UpdateResourceVisibility ();
		}
	}


	/// <summary>
	/// Overrides all hide reasons while true; reapplied only when the value actually changes.
	/// </summary>
	public void ForceResourceVisibility (bool force)
	{
		if (forceResourceVisible != force)
		{
			forceResourceVisible = force;
			UpdateResourceVisibility ();
		}
	}


	/// <summary>
	/// Affects only the resource cubes; wind, height, hint and geothermal assets are not touched.
	/// </summary>
	private void UpdateResourceVisibility ()
	{
		bool isVisible = mResourceHiddenBits.IsEmpty () || forceResourceVisible;

		foreach (GameObject go in mTileResources)
		{
			go.SetActive (isVisible);
		}
	}


	/// <summary>
	/// Order-sensitive equality: lists of different length, or any position where IsMatch fails,
	/// count as different.
	/// </summary>
	private bool CompareResourceLists (List<ResourceLevelData> lhs, List<ResourceLevelData> rhs)
	{
		if (lhs.Count != rhs.Count)
		{
			return false;
		}

		for (int i = 0; i < lhs.Count; ++i)
		{
			ResourceLevelData left = lhs[i];
			ResourceLevelData right = rhs[i];
			if (!left.IsMatch (ref right))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Tank tints for a building shown without a tile, using the first suffix entry. Each resource
	/// the building mines fills one tank, in resource order, up to that suffix's tank count. With 3
	/// tanks and mining of resources 1 and 4, the result is [color 1, color 4, default]. The colors
	/// stay null if the building mines nothing or has no suffix.
	/// </summary>
	public static BuildingResourceData GetBuildingDisabledResourceData( InfoBuilding building )
	{
		string prefabName = building.mzBuildingAsset;
		Color[] resourceColors = null;
		if ( building.mbUsesLevelSuffix && AppMain.gApp.infos().buildingSuffixes().Count > 0 )
		{
			InfoBuildingSuffix buildingSuffix = AppMain.gApp.infos().buildingSuffixes()[0];
			prefabName += buildingSuffix.mzSuffix;

			int resourceTankCount = 0;
			for( ResourceType eResource = ( ResourceType ) 0; eResource < ( ResourceType ) AppMain.gApp.infos().resourcesNum(); ++eResource )
			{
				if ( resourceTankCount >= buildingSuffix.miBuildingTanks )
				{
					break;
				}

				if ( building.maiResourceMining [ ( int ) eResource ] > 0 )
				{
					if ( resourceColors == null )
					{
						resourceColors = new Color[ buildingSuffix.miBuildingTanks ];
					}

					resourceColors [ resourceTankCount ] = AppMain.gApp.resourceColors().aResourceColors [ ( int ) eResource ].container;
					++resourceTankCount;
				}
			}
		}

		return new BuildingResourceData( prefabName, resourceColors );
	}

	public static BuildingResourceData GetBuildingResourceData( InfoBuilding building, ITileClient tile, string baseString )
	{
		// Check for a building-level suffix and find what level should be spawned based on the resources available to this tile
		if ( !building.mbUsesLevelSuffix || AppMain.gApp.infos().buildingSuffixes().Count == 0 )
		{
			return new BuildingResourceData( baseString, null );
		}

		int numBuildingTanks = 0;
		List<Pair<ResourceType, int>> resourceToTanks = new List<Pair<ResourceType, int>>();
		List<int> miningRates = building.maiResourceMining;
		List<ResourceLevelType> resourcesLevels = tile.getResourceLevels();
		// Collects the tile's resources that have a level and that this building mines, with the
		// tank count of each level, and adds those counts into the total.
		for ( int i = 0; i < resourcesLevels.Count; ++i )
		{
			if ( resourcesLevels[ i ] > ResourceLevelType.NONE &&
				 miningRates[ i ] > 0 )
			{
				int numTanks = AppMain.gApp.infos().resourceLevel( resourcesLevels[ i ] ).miBuildingTanks;
				numBuildingTanks += numTanks;
				resourceToTanks.Add( new Pair<ResourceType, int>( ( ResourceType )i, numTanks ) );
			}
		}

		// Chooses the suffix whose tank count is nearest the total. OrderBy is stable, so on a tie
		// the earlier suffix in the table wins; for example, a total of 5 with suffixes of 2 and 4
		// tanks picks 4.
		InfoBuildingSuffix buildingSuffix = AppMain.gApp.infos().buildingSuffixes()
			.OrderBy( suffix => Mathf.Abs( numBuildingTanks - suffix.miBuildingTanks ) )
			.First();

		string prefabName = baseString + buildingSuffix.mzSuffix;

		Color[] resourceColors = null;
		int maxNumTanks = buildingSuffix.miBuildingTanks;
		resourceColors = new Color[ maxNumTanks ];
		// Keeps the resources with the most tanks first, at most one resource per available tank.
		List<Pair<ResourceType, int>> orderedResourceToTanks = resourceToTanks.OrderByDescending( value => value.Second ).Take( maxNumTanks ).ToList();
		int resourceTankCount = 0;
		for ( int i = 0; i < orderedResourceToTanks.Count; ++i )
		{
			// Reserves at least one tank for each remaining resource. With 4 tanks and resources
			// needing 3 and 2, the first gets min(3, 4 - 1) = 3 and the second min(2, 1) = 1. Any
			// unfilled slots stay at the default color.
			int numExtraTanksForEveryoneElse = orderedResourceToTanks.Count - i - 1;
			int numTanksRemainingInBuilding = maxNumTanks - resourceTankCount;
			int numberOfTanksForResource = Mathf.Min( orderedResourceToTanks[ i ].Second, numTanksRemainingInBuilding - numExtraTanksForEveryoneElse );

			for ( int d = 0; d < numberOfTanksForResource; ++d )
			{
				ResourceType eResource = orderedResourceToTanks[ i ].First;
				resourceColors[ resourceTankCount ] = AppMain.gApp.resourceColors().aResourceColors[ ( int ) eResource ].container;
				++resourceTankCount;
			}
		}

		return new BuildingResourceData( prefabName, resourceColors );
	}
}
