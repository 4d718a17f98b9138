/*
 * Draws shipment lines between map tiles and the nearest HQ, choosing tiles through a filter
 * delegate that the Show methods or SetPathPredicate install. On each Update with a filter set,
 * GeneratePaths moves every active line into the unused pool and then walks all tiles not
 * connected to an HQ. For each tile it asks the filter for a color and a direction, and places a
 * pooled or newly spawned line object. PostUpdatePaths then hides whatever is still in the pool.
 * Colors come from GetPathColor (the highest-priced resource involved) or, for construction
 * previews, from GetConstructBuildingColor over tiles picked by FindBestTiles. ClearPaths drops
 * the filter and the best-tile highlights, and line objects are pooled rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ShipmentPathRenderer
{
    /// <summary>
    /// World distance covered by one repeat of the path texture; a 12-unit path tiles the texture 3
    /// times.
    /// </summary>
    private const float SHIP_PATH_SEG_DISTANCE = 4f;
    /// <summary>
    /// Returns true when the tile should get a path, and may set its color and isImport; isImport
    /// true draws the line from the HQ to the tile, false from the tile to the HQ.
    /// </summary>
    public delegate bool PathsDelegate(OffworldInterfaces.ITileClient tile, ref Color color, ref bool isImport);

	private AppMain APP;
    private OffworldInterfaces.IGameClient mGame;
	private GameObject mContainer;
	/// <summary>
	/// Active filter; while null, Update generates nothing and only hides pooled objects.
	/// </summary>
	private PathsDelegate mCurrentShipPathPredicate;
	/// <summary>
	/// Line objects placed by the latest generation pass.
	/// </summary>
	private List<GameObject> mShipmentPaths = new List<GameObject>();
	/// <summary>
	/// Spawned line objects free for reuse; PostUpdatePaths deactivates every entry, so anything
	/// left here stays hidden.
	/// </summary>
	private List<GameObject> mUnusedShipmentPaths = new List<GameObject>();
	/// <summary>
	/// Tiles currently flagged on their tile renderers as best construction spots; ClearBestTiles
	/// unflags them before the list is replaced.
	/// </summary>
	private List<OffworldInterfaces.ITileClient> mBestTiles = new List<OffworldInterfaces.ITileClient>();

	public ShipmentPathRenderer(OffworldInterfaces.IGameClient game)
    {
		APP = AppMain.gApp;
		
		mGame = game;
		// Parent object for every spawned line, exposed through Container.
		mContainer = new GameObject("ShipmentPaths");
	}

	public GameObject Container
	{
		get { return mContainer; }
	}
	
	/// <summary>
	/// Order matters: generation first, so the lines it reuses leave the pool, then PostUpdatePaths
	/// hides only the leftovers; after ClearPaths this hides everything.
	/// </summary>
	public void Update()
    {
		if ( mCurrentShipPathPredicate != null )
			GeneratePaths( mCurrentShipPathPredicate );
		
		PostUpdatePaths();
	}
	
	public void ShowPlayerPaths(OffworldInterfaces.PlayerType ePlayer)
    {
		// The anonymous delegate captures ePlayer, so the filter keeps that player until another
		// filter replaces it.
		mCurrentShipPathPredicate = delegate(OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport) {
			return PlayerPathPredicate(ePlayer, tile, ref pathColor, ref isImport);
		};
	}

    public void ShowPlayerResourcePaths(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.ResourceType eResource)
    {
        mCurrentShipPathPredicate = delegate(OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
        {
            return PlayerResourcePathPredicate(ePlayer, eResource, tile, ref pathColor, ref isImport);
        };
    }

    public void ShowPlayerBuildingPaths(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.BuildingType eBuilding)
    {
        mCurrentShipPathPredicate = delegate (OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
        {
            return PlayerBuildingPathPredicate(ePlayer, eBuilding, tile, ref pathColor, ref isImport);
        };
    }

    public void ShowBestResourcePaths(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.BuildingType eBuilding)
    {
        mCurrentShipPathPredicate = delegate (OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
        {
            return PlayerBestResourcePathPredicate(ePlayer, eBuilding, tile, ref pathColor, ref isImport);
        };
    }

    /// <summary>
    /// Builds a construction-preview filter whose lastFrame and bestTileCache are captured per
    /// call, so each call starts with fresh state. GeneratePaths calls the filter once per tile, so
    /// the expensive FindBestTiles runs only on the first tile seen in a new frame. Later tiles use
    /// the tile-ID-indexed cache, sized to the map's tile count. Best tiles get isImport true, so
    /// their lines run from the HQ to the tile.
    /// </summary>
    public void ShowConstructBuildingPaths(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.BuildingType eBuilding)
    {
        int lastFrame = 0;

        // Removes highlights left by any earlier preview before this filter takes over.
        ClearBestTiles();

        bool[] bestTileCache = new bool[mGame.mapClient().numTiles()];
        mCurrentShipPathPredicate = (OffworldInterfaces.ITileClient tile, ref Color color, ref bool isImport) => {
            if (Time.frameCount != lastFrame)
            {
                lastFrame = Time.frameCount;

                // Unflags last frame's tiles before replacing the list; otherwise stale tiles
                // would stay highlighted.
                ClearBestTiles();
                mBestTiles = FindBestTiles(mGame, ePlayer, eBuilding);
                mBestTiles.ForEach(t => APP.GameRenderer.GetTileRenderer(t).SetBestTile(true));

                // Resets the whole cache, since the best tiles can change from frame to frame.
                ArrayUtilities.Fill(bestTileCache, false);
                mBestTiles.ForEach(t => bestTileCache[t.getID()] = true);
            }

            if (bestTileCache[tile.getID()] == true) {
                color = GetConstructBuildingColor(tile, eBuilding, ePlayer);
                isImport = true;
                return true;
            }

            return false;
        };
    }
	
	public void ShowSabotagePaths()
    {
		mCurrentShipPathPredicate = SabotagePathPredicate;
    }

    public void ShowAllPaths()
    {
        mCurrentShipPathPredicate = ShowAllPredicate;
    }
	
	/// <summary>
	/// Active lines go to the pool and are hidden by the next Update's PostUpdatePaths.
	/// </summary>
	public void ClearPaths()
    {
        ClearBestTiles();
        ClearShipmentPaths();
        mCurrentShipPathPredicate = null;
	}

    /// <summary>
    /// Becomes false after ClearPaths, or when a generation pass finds no matching tile.
    /// </summary>
    public bool HasShipmentPaths()
    {
        return mShipmentPaths.Count > 0;
    }

    /// <summary>
    /// Passing null stops generation but, unlike ClearPaths, leaves the current lines active and
    /// best tiles highlighted.
    /// </summary>
    public void SetPathPredicate(PathsDelegate variable)
    {
        mCurrentShipPathPredicate = variable;
    }

    private void ClearBestTiles()
    {
        mBestTiles.ForEach(t => APP.GameRenderer.GetTileRenderer(t).SetBestTile(false));
        mBestTiles.Clear();
    }
	
	/// <summary>
	/// Lines are not deactivated here; they only go inactive in PostUpdatePaths, and GeneratePaths
	/// may reuse them first in the same Update.
	/// </summary>
	private void ClearShipmentPaths()
    {
		mUnusedShipmentPaths.AddRange(mShipmentPaths);
		mShipmentPaths.Clear();
	}
	
	private void PostUpdatePaths()
    {
		mUnusedShipmentPaths.ForEach(go => go.SetActive(false));
	}

    /// <summary>
    /// Picks candidate tiles for a building, with the geothermal check taking precedence over
    /// mining. The geothermal and mining branches take up to 3 top tiles for each resource the
    /// building yields, among its valid construction tiles. The output branch gathers tiles next to
    /// the player's existing buildings of that type that pass canConstruct, then takes up to 3 per
    /// resource across all resources. The result can list a tile more than once; the bool cache and
    /// SetBestTile treat repeats the same.
    /// </summary>
    private static List<OffworldInterfaces.ITileClient> FindBestTiles(OffworldInterfaces.IGameClient game,
                                                                      OffworldInterfaces.PlayerType ePlayer,
                                                                      OffworldInterfaces.BuildingType eBuilding)
    {
        AppMain gameApp = AppMain.gApp;

        OffworldInterfaces.InfoBuilding buildingInfo = gameApp.infos().building(eBuilding);
        OffworldInterfaces.IPlayerClient player = game.playerClient(ePlayer);

        List<OffworldInterfaces.ITileClient> bestTiles;
        if (buildingInfo.mbGeothermal)
        {
            List<OffworldInterfaces.ITileClient> validBuildingTiles = GameHelpers.getValidConstructionTiles(eBuilding, ePlayer);

            bestTiles = gameApp.infos().resources()
                                        .Where(pResource => Utils.isBuildingYield(eBuilding, pResource.meType))
                                        .SelectMany(pResource => GameHelpers.getBestOutputTiles(pResource.meType, eBuilding, ePlayer, validBuildingTiles).Take(3))
                                        .ToList();
        }
        else if (Utils.isBuildingMiningAny(eBuilding))
        {
            List<OffworldInterfaces.ITileClient> validBuildingTiles = GameHelpers.getValidConstructionTiles(eBuilding, ePlayer);

            bestTiles = gameApp.infos().resources()
                                        .Where(pResource => Utils.isBuildingYield(eBuilding, pResource.meType))
                                        .SelectMany(pResource => GameHelpers.getBestMiningTiles(pResource.meType, eBuilding, ePlayer, validBuildingTiles).Take(3))
                                        .ToList();
        }
        else if (Utils.isBuildingOutputAny(eBuilding))
        {
            List<OffworldInterfaces.ITileClient> validBuildingTiles = player.getBuildingList()
                                        .Where(iBuildingID => game.buildingClient(iBuildingID).getType() == eBuilding)
                                        .SelectMany(iBuildingID => game.tileClientAdjacentAll(game.buildingClient(iBuildingID).tileClient()))
                                        .Where(loopTile => player.canConstruct(loopTile, eBuilding, false, true, false, null))
                                        .ToList();

            bestTiles = gameApp.infos().resources()
                                        .SelectMany(pResource => GameHelpers.getBestOutputTiles(pResource.meType, eBuilding, ePlayer, validBuildingTiles).Take(3))
                                        .ToList();
        }
        else
        {
            // Building types matching none of the branches show no best tiles.
            bestTiles = new List<OffworldInterfaces.ITileClient>(); // blank
        }

        return bestTiles;
    }
	
	/// <summary>
	/// Color starts white and isImport false for every tile. A filter that returns true without
	/// setting them, like PlayerBestResourcePathPredicate, therefore draws a white line from the
	/// tile to the HQ.
	/// </summary>
	private void GeneratePaths(PathsDelegate delegateVariable)
    {
		ClearShipmentPaths();
		
		foreach ( OffworldInterfaces.ITileClient loopTile in mGame.tileClientAll() )
        {
			// Tiles already connected to an HQ never get a line.
			if ( loopTile.isConnectedToHQ() )
				continue;
			
			Color tilePathColor = Color.white;
			bool isImport = false;
			
			if ( delegateVariable(loopTile, ref tilePathColor, ref isImport) )
            {
                // Unowned tiles measure to the active player's nearest HQ.
                OffworldInterfaces.IPlayerClient player = loopTile.ownerClient() != null ? loopTile.ownerClient() : APP.activePlayerClient();
				OffworldInterfaces.IHQClient closestHQ = player.findClosestHQClient(loopTile);
			
				// With no HQ found, the tile is skipped.
				if ( closestHQ != null )
                {
                    float highlightIntensity = GetHighlightIntensity(loopTile.getWorldPosition());
					if ( isImport )
						AddShipmentPath(closestHQ.tileClient().getWorldPosition(), loopTile.getWorldPosition(), tilePathColor, highlightIntensity);
					else
						AddShipmentPath(loopTile.getWorldPosition(), closestHQ.tileClient().getWorldPosition(), tilePathColor, highlightIntensity);
				}
			}
		}
	}

    /// <summary>
    /// Dims paths near the screen centre. With no app instance, and for points outside the view, it
    /// returns 1. Otherwise each axis gives its normalized distance from the centre (0 at centre, 1
    /// at the edge), squared. The larger square, or the zoom amount if larger, is remapped from
    /// 0..1 onto 0.35..1. Example: viewport (0.75, 0.5) with zoom 0.1 gives 0.5²=0.25 against 0.1,
    /// so 0.35+0.25·0.65=0.5125.
    /// </summary>
    public static float GetHighlightIntensity(Vector3 worldPosition)
    {
        if (AppMain.gApp == null)
        {
            return 1f;
        }

        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(worldPosition);
		// The z bound of 0 to MaxValue makes points behind the camera, with negative viewport z,
		// count as out of view.
		bool isInView = MathUtilities.InRange(viewportPosition, Vector3.zero, new Vector3(1f, 1f, float.MaxValue));
		
		float highlightIntensity = 1f;
		if ( isInView == true )
		{				
			float xSquared = Mathf.Clamp01( Math.Abs(viewportPosition.x - 0.5f) / 0.5f );
			float ySquared = Mathf.Clamp01( Math.Abs(viewportPosition.y - 0.5f) / 0.5f );
			float zoom = AppMain.gApp.HUDListener.GetMainCamera().GetZoomAmount();
			highlightIntensity = Math.Max(Math.Max(xSquared*xSquared, ySquared*ySquared), zoom);
			
			const float MIN_ALPHA = 0.35f;
			highlightIntensity = MIN_ALPHA + highlightIntensity*(1 - MIN_ALPHA);
		}

        return highlightIntensity;
    }

    /// <summary>
    /// Takes the last pooled object, or spawns one under the container when the pool is empty. The
    /// object is centred between the ends, faces the end point and has its local z scale stretched
    /// to the 2D distance. The texture then repeats along V once per SHIP_PATH_SEG_DISTANCE.
    /// </summary>
    private void AddShipmentPath(Vector3 startPosition, Vector3 endPosition, Color pathColor, float pathIntensity)
    {
		GameObject path = null;
		if ( mUnusedShipmentPaths.Count == 0 )
			path = APP.RenderManager.SpawnAsset(APP.infos().Globals.ASSET_PATH_SHIPPING_PATH, Vector3.zero, mContainer);
		else
        {
			int lastIndex = mUnusedShipmentPaths.Count - 1;
			path = mUnusedShipmentPaths[lastIndex];
			mUnusedShipmentPaths.RemoveAt(lastIndex);
		}

		float distance = Utils.getDistance2D(startPosition, endPosition);

        path.SetActive(true);
        path.transform.position = Vector3.Lerp(startPosition, endPosition, 0.5f);
        // Start and end order sets which way the line faces, and this is how the isImport choice
        // becomes visible.
        path.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(endPosition - startPosition));
        path.transform.localScale = new Vector3(path.transform.localScale.x, path.transform.localScale.y, distance);
        path.GetComponent<Renderer>().material.SetTextureScale("_SourceTexture", new Vector2(1f, distance / SHIP_PATH_SEG_DISTANCE));
        path.GetComponent<Renderer>().material.color = pathColor;
		// Both shader values scale with intensity: at 0.5 they are 0.1 and 3.
		path.GetComponent<Renderer>().material.SetFloat("_BlendAddSlider", 0.2f * pathIntensity);
		path.GetComponent<Renderer>().material.SetFloat("_ColorMultiplier", 6f * pathIntensity);

		// Tracking the object here lets the next ClearShipmentPaths return it to the pool.
		mShipmentPaths.Add(path);
	}

    /// <summary>
    /// For each resource, reads the building's mining, input and output on this tile, zeroing input
    /// the player's building ignores. Among resources with any positive amount it keeps the one
    /// with the highest whole market price, and ties keep the earlier resource. import reflects
    /// only the chosen resource's input. Example: input 5 of a resource priced 10 and output 3 of
    /// one priced 20 picks the second, with import false.
    /// </summary>
    private Color GetPathColor(OffworldInterfaces.ITileClient tile, OffworldInterfaces.BuildingType eBuilding, OffworldInterfaces.PlayerType ePlayer, out bool import)
    {
		OffworldInterfaces.ResourceType primaryResource = OffworldInterfaces.ResourceType.NONE;
		// Starting at -1 lets the first involved resource win even at price 0.
		int primaryPrice = -1;
		
		import = false;
		
		for ( OffworldInterfaces.ResourceType loopResource = (OffworldInterfaces.ResourceType)0; loopResource < APP.infos().resourcesNum(); loopResource++ )
        {
			int mining = APP.gameClient().resourceMiningTile(eBuilding, loopResource, tile, ePlayer, APP.infos().building(eBuilding).maiResourceMining[(int)loopResource], 0, false);
			int input = APP.gameClient().resourceInput(eBuilding, loopResource, tile, ePlayer, false);
			int output = APP.gameClient().resourceOutput(eBuilding, loopResource, tile, ePlayer, 0, false);
			
            if (APP.gameClient().playerClient(ePlayer).isBuildingIgnoresInput(eBuilding, loopResource, tile) == true)
            {
                input = 0;
            }

			if ( mining > 0 || input > 0 || output > 0 )
            {
				int price = APP.gameClient().marketClient().getWholePrice(loopResource);
				if ( price > primaryPrice )
                {
					primaryPrice = price;
					primaryResource = loopResource;
					
					if ( input > 0 )
						import = true;
					else
						import = false;
				}
			}
		}
		
		// With no resource involved, the path is white.
		if (primaryResource == OffworldInterfaces.ResourceType.NONE)
			return Color.white;
		return AppMain.gApp.resourceColors().aResourceColors[(int)primaryResource].container;
	}

    /// <summary>
    /// Among resources the building mines or outputs, picks the one whose larger mining or output
    /// delta on this tile is biggest, with ties keeping the first. Its world-line color gets alpha
    /// yield/4000, clamped, so 1000 gives 0.25 and 5000 gives 1. Deltas all below -1 leave no
    /// resource chosen and return white.
    /// </summary>
    private Color GetConstructBuildingColor(OffworldInterfaces.ITileClient tile, OffworldInterfaces.BuildingType eBuilding, OffworldInterfaces.PlayerType ePlayer)
    {
        using (new UnityProfileScope("ShipementPathRenderer::GetConstructBuildingColor"))
        {
            int bestYield = -1;
            OffworldInterfaces.ResourceType bestResource = OffworldInterfaces.ResourceType.NONE;
            OffworldInterfaces.InfoBuilding buildingInfo = APP.infos().building(eBuilding);
            for (OffworldInterfaces.ResourceType loopResource = (OffworldInterfaces.ResourceType)0; loopResource < APP.infos().resourcesNum(); loopResource++)
            {
                if (buildingInfo.maiResourceMining[(int)loopResource] > 0 || buildingInfo.maiResourceOutput[(int)loopResource] > 0)
                {
                    int mining = Utils.getBuildingMiningDelta(eBuilding, loopResource, tile, ePlayer);
                    int output = Utils.getBuildingOutputDelta(eBuilding, loopResource, tile, ePlayer);
                    int ourYield = Mathf.Max(mining, output);
                    if (ourYield > bestYield)
                    {
                        bestYield = ourYield;
                        bestResource = loopResource;
                    }
                }
            }

            if (bestResource == OffworldInterfaces.ResourceType.NONE)
                return Color.white;

            Color bestColor = APP.resourceColors().aResourceColors[(int)bestResource].worldLine;
            bestColor.a = Mathf.Clamp01(bestYield / 4000f);
            return bestColor;
        }
    }
	
	/// <summary>
	/// Accepts tiles holding a building owned by ePlayer, when the owner is real or the tile's team
	/// is the active team.
	/// </summary>
	private bool PlayerPathPredicate(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
    {
        int buildingId = tile.getBuildingID();
        if (buildingId != -1 && tile.getOwner() == ePlayer)
        {
            if (tile.isOwnerReal() || tile.getTeam() == APP.getActiveTeam())
            {
                pathColor = GetPathColor(tile, mGame.buildingClient(buildingId).getType(), ePlayer, out isImport);
                return true;
            }
        }

        return false;
	}

    /// <summary>
    /// Same ownership test as PlayerPathPredicate, and the building must also mine or output
    /// eResource.
    /// </summary>
    private bool PlayerResourcePathPredicate(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.ResourceType eResource, OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
    {
        int buildingId = tile.getBuildingID();
        if (buildingId != -1 && tile.getOwner() == ePlayer)
        {
            if (tile.isOwnerReal() || tile.getTeam() == APP.getActiveTeam())
            {
                OffworldInterfaces.BuildingType eBuildingType = mGame.buildingClient(buildingId).getType();
                OffworldInterfaces.InfoBuilding infoBuilding = APP.infos().building(eBuildingType);
                if (infoBuilding.maiResourceMining[(int)eResource] > 0 || infoBuilding.maiResourceOutput[(int)eResource] > 0)
                {
                    pathColor = GetPathColor(tile, eBuildingType, ePlayer, out isImport);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same ownership test, and the building's own owner and type must also match.
    /// </summary>
    private bool PlayerBuildingPathPredicate(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.BuildingType eBuildingType, OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
    {
        int buildingId = tile.getBuildingID();
        if (buildingId != -1 && tile.getOwner() == ePlayer)
        {
            if (tile.isOwnerReal() || tile.getTeam() == APP.getActiveTeam())
            {
                OffworldInterfaces.IBuildingClient buildingClient = mGame.buildingClient(buildingId);
                if (buildingClient.getOwner() == ePlayer && buildingClient.getType() == eBuildingType)
                {
                    pathColor = GetPathColor(tile, eBuildingType, ePlayer, out isImport);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Needs no building. It accepts unowned tiles or tiles owned by ePlayer that hold any resource
    /// at a positive level the building mines, with the level counting adjacent mining when the
    /// player has it. It leaves color and isImport alone, so the path is a white line toward the
    /// HQ.
    /// </summary>
    private bool PlayerBestResourcePathPredicate(OffworldInterfaces.PlayerType ePlayer, OffworldInterfaces.BuildingType eBuildingType, OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
    {
        OffworldInterfaces.PlayerType ownerTile = tile.getOwner();
        if(ownerTile != OffworldInterfaces.PlayerType.NONE && ownerTile != ePlayer)
        {
            return false;
        }

        bool adjacentMining = mGame.playerClient(ePlayer).isAdjacentMining();
        OffworldInterfaces.InfoBuilding building = APP.infos().building(eBuildingType);
        return APP.infos().resources().Any(pResource => tile.getResourceLevel(pResource.meType, adjacentMining) > 0
                                                      && building.maiResourceMining[pResource.miType] > 0);
    }

    /// <summary>
    /// Accepts enemy-team buildings on tiles with a real owner who lacks teleportation, when the
    /// building mines or outputs a tradable resource. The color is computed for the owning player.
    /// </summary>
    private bool SabotagePathPredicate(OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
    {
        int buildingId = tile.getBuildingID();
        if(buildingId == -1)
        {
            return false;
        }

        OffworldInterfaces.BuildingType buildingType = mGame.buildingClient(buildingId).getType();
        OffworldInterfaces.IPlayerClient owningPlayer = tile.ownerClient();
        if (owningPlayer.getTeam() != APP.getActiveTeam() &&
            owningPlayer.isTeleportation() == false &&
            tile.isOwnerReal() == true)
        {
            OffworldInterfaces.InfoBuilding buildingInfo = APP.infos().building(buildingType);
            if (APP.infos().resources()
                    .Any(pResource => pResource.mbTrade &&
                                      (buildingInfo.maiResourceMining[pResource.miType] > 0 || buildingInfo.maiResourceOutput[pResource.miType] > 0)))
            {
                pathColor = GetPathColor(tile, buildingType, owningPlayer.getPlayer(), out isImport);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts any building that mines or outputs some resource on a tile with a real owner or on
    /// the active team, colored for the tile's owner.
    /// </summary>
    private bool ShowAllPredicate(OffworldInterfaces.ITileClient tile, ref Color pathColor, ref bool isImport)
    {
        int buildingId = tile.getBuildingID();
        if (buildingId == -1)
        {
            return false;
        }

        if (tile.isOwnerReal() || tile.getTeam() == APP.getActiveTeam())
        {
            OffworldInterfaces.InfoBuilding buildingInfo = APP.infos().building(mGame.buildingClient(buildingId).getType());
            if (APP.infos().resources()
                    .Any(pResource => buildingInfo.maiResourceMining[pResource.miType] > 0 ||
                                      buildingInfo.maiResourceOutput[pResource.miType] > 0))
            {
                pathColor = GetPathColor(tile, mGame.buildingClient(buildingId).getType(), tile.getOwner(), out isImport);
                return true;
            }
        }

        return false;
    }
}
