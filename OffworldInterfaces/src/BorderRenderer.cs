/*
 * Draws territory outlines as spline meshes on the map. Update compares each tile's visible owner
 * with a cached array. When anything differs or the map size changes, UpdateBorders retraces every
 * outline: TraverseBorders walks each unvisited border edge into a closed spline, and
 * AddBorderObject shows it on a pooled object. There are two pools, one for the active team and
 * one for everyone else. Objects left over from the previous rebuild are hidden rather than
 * destroyed, and the longest HQ-connected outline per player is kept for GetPlayerBorder.
 */
using UnityEngine;
using OffworldInterfaces;
using System.Collections.Generic;
using System.Linq;
    
public class BorderRenderer
{
    private AppMain APP;
    private IGameClient game;

    private bool isDirty = true;

    /// <summary>
    /// Two pools of border objects, indexed by BorderSplineType: 0 for the active team's borders, 1
    /// for all others. Objects persist between rebuilds and are destroyed only by ReloadBorders.
    /// </summary>
    private List<GameObject>[] splineObjects;
    private GameObject borderContainer;
    /// <summary>
    /// Visible owner per tile ID as of the last Update; any difference from the live value triggers
    /// a rebuild.
    /// </summary>
    private PlayerType[] ownerCache;
    /// <summary>
    /// Per player, the outline with the most nodes among tiles connected to their HQ. It is rebuilt
    /// by each UpdateBorders, with null for players that have none.
    /// </summary>
    private List<Spline> hqBorders;

    public BorderRenderer(IGameClient game, GameObject container)
    {
        APP = AppMain.gApp;
        this.game = game;
        borderContainer = container;
        splineObjects = Enumerable.Repeat(0, 2).Select(x => new List<GameObject>()).ToArray();
    }

    /// <summary>
    /// Destroys every pooled object and empties both pools, so the next rebuild spawns fresh
    /// objects from the reset prefabs; the rebuild itself waits for the next Update.
    /// </summary>
    public void ReloadBorders()
    {
        // Delete splines
        foreach (List<GameObject> splines in splineObjects)
        {
            splines.ForEach(x => Object.Destroy(x));
            splines.Clear();
        }
        // Reset Prefabs
        APP.RenderManager.ResetPrefabs();
        // update borders
        isDirty = true;
    }

    public void Update()
    {
        // A resized map gets a new cache, and a rebuild is forced because the cached owners no
        // longer describe it.
        if (ownerCache == null || ownerCache.Length != game.mapClient().numTiles())
        {
            isDirty = true;
            ownerCache = new PlayerType[game.mapClient().numTiles()];
        }

        // Get tile owners
        foreach (ITileClient tile in game.tileClientAll())
        {
            PlayerType tileOwner = GetVisibleOwner(tile);
            if (ownerCache[tile.getID()] != tileOwner)
            {
                ownerCache[tile.getID()] = tileOwner;
                isDirty = true;
            }
        }

        if (isDirty)
        {
            isDirty = false;
            UpdateBorders();
        }
    }

    private void UpdateBorders()
    {
        hqBorders = Enumerable.Repeat<Spline>(null, (int)game.getNumPlayers()).ToList();

        // Per-pool count of objects used in this rebuild; AddBorderObject advances it and
        // HideUnusedBorderObjects hides everything past it.
        int[] splineIndices = new int[2];
        // Marks edges already covered by an outline, so each closed border is traced once even
        // though every tile along it reaches this loop.
        bool[,] visitedTiles = new bool[game.mapClient().numTiles(),(int)DirectionType.NUM_TYPES];

        // Traverse all tiles and generate borders for their external edges
        foreach (ITileClient tile in game.tileClientAll())
        {
            PlayerType tileOwner = ownerCache[tile.getID()];
            
            // Unowned tiles start no outline; their edges appear only as the outer side of an
            // owned neighbor's border.
            if (tileOwner == PlayerType.NONE)
                continue;

            for (DirectionType edge = DirectionType.NW; edge < DirectionType.NUM_TYPES; ++edge)
            {
                if (visitedTiles[tile.getID(), (int)edge])
                    continue;
                visitedTiles[tile.getID(), (int)edge] = true;
                
                ITileClient adjacentTile = game.mapClient().tileClientAdjacent(tile, edge);
                // An edge shared with a connected neighbor is interior and gets no border.
                if (IsAdjacentConnected(tile, adjacentTile))
                    continue;

                Spline spline = TraverseBorders(tile, edge, visitedTiles);
                Color color = GetTileColor(tileOwner);
                BorderSplineType splineType = GetBorderSplineType(tile);

                AddBorderObject(splineIndices, spline, color, splineType);

                // Check if we have the longest border yet to this hq
                if (tile.isConnectedToHQ() && tileOwner != PlayerType.UNKNOWN)
                {
                    if (hqBorders[(int)tileOwner] == null || spline.GetNodeCount() > hqBorders[(int)tileOwner].GetNodeCount())
                    {
                        hqBorders[(int)tileOwner] = spline;
                    }
                }
            }
        }

        HideUnusedBorderObjects(splineIndices);
    }

    public Spline GetPlayerBorder(PlayerType ePlayer)
    {
        return hqBorders[(int)ePlayer];
    }

    /// <summary>
    /// Walks around one connected territory from a border edge and returns a closed spline with one
    /// node per border edge. Each step records the current edge and turns to the next direction. If
    /// the tile that way is connected, the walk moves onto it and turns back two directions to
    /// follow the same outline; otherwise it stays and takes that edge next. It stops on returning
    /// to the starting tile and edge, marking every passed edge in visitedTiles.
    /// </summary>
    private Spline TraverseBorders(ITileClient startTile, DirectionType startDirection, bool[,] visitedTiles)
    {
        RenderingProperties properties = APP.GameRenderer.RenderingProperties;

        Spline spline = new Spline();
        spline.ShouldLoop = true;
        spline.AutomaticTangents = false;

        ITileClient tile = startTile;
        DirectionType edgeDir = startDirection;
        do
        {
            // Nodes sit further out against free land, and use the internal offset against other
            // owners, height changes, unusable tiles or the map edge.
            float adjacentOffset = properties.externalAdjacentOffset;

            ITileClient adjacentTile = game.mapClient().tileClientAdjacent(tile, edgeDir);
            if (!IsAdjacentFree(tile, adjacentTile))
            {
                adjacentOffset = properties.internalAdjacentOffset;
            }

            visitedTiles[tile.getID(), (int)edgeDir] = true;

            Vector3 position = TileClient.getAdjacentTileOffset(edgeDir);
            Quaternion rotation = TileClient.getEdgeRotation(edgeDir);
            // Tangents come from the edge rotation and a fixed length because automatic tangents
            // are off for this spline.
            spline.AddNode(tile.getWorldPosition() + position * adjacentOffset, rotation * Vector3.back * properties.splineTangentLength);
            edgeDir = Utils.wrapDirection(edgeDir, 1);

            ITileClient nextAdjacentTile = game.mapClient().tileClientAdjacent(tile, edgeDir);
            if (IsAdjacentConnected(tile, nextAdjacentTile))
            {
                tile = nextAdjacentTile;
                edgeDir = Utils.wrapDirection(edgeDir, -2);
            }
        } while (tile != startTile || edgeDir != startDirection);

        return spline;
    }

    /// <summary>
    /// Spawns only when the pool has no unused object left; otherwise it reuses the object at the
    /// pool's current index. Example: with 3 pooled objects and the index at 3, a fourth is spawned
    /// and then filled in.
    /// </summary>
    private void AddBorderObject(int[] splineIndices, Spline spline, Color color, BorderSplineType splineType)
    {
        int iSplineType = (int)splineType;

        if (splineIndices[iSplineType] == splineObjects[iSplineType].Count)
        {
            string prefabName = (int)splineType == 0 ? APP.infos().Globals.ASSET_PATH_BORDER_SPLINE_LOCAL : APP.infos().Globals.ASSET_PATH_BORDER_SPLINE_OPPONENT;
            GameObject spawnedObject = APP.RenderManager.SpawnAsset(prefabName, Vector3.zero, borderContainer);
            splineObjects[iSplineType].Add(spawnedObject);

            MAssert.NotNull(spawnedObject.GetComponent<SplineMesh>(), string.Empty);
        }

        RenderingProperties properties = APP.GameRenderer.RenderingProperties;

        // A property block sets color per renderer without touching the shared material, with
        // alpha replaced by the configured border alpha.
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        block.AddColor("_Color", new Color(color.r, color.g, color.b, properties.borderAlpha));

        int index = splineIndices[iSplineType];
        splineObjects[iSplineType][index].GetComponent<SplineComponent>().SetSpline(spline);
        splineObjects[iSplineType][index].GetComponent<Renderer>().SetPropertyBlock(block);
        splineObjects[iSplineType][index].SetActive(true);

        splineIndices[iSplineType]++;
    }

    /// <summary>
    /// Connected means both tiles show the same known owner at the same height; a missing neighbor
    /// never counts. Owners are read live here, not from the cache.
    /// </summary>
    private bool IsAdjacentConnected(ITileClient startTile, ITileClient adjacentTile)
    {
        if (adjacentTile == null)
            return false;

        PlayerType owner = GetVisibleOwner(startTile);
        PlayerType adjacentOwner = GetVisibleOwner(adjacentTile);

        if (owner != adjacentOwner)
            return false;

        if (owner == PlayerType.UNKNOWN || adjacentOwner == PlayerType.UNKNOWN)
            return false;

        if (adjacentTile.getHeight() != startTile.getHeight())
            return false;

        return true;
    }

    /// <summary>
    /// Free means the neighbor exists, shows no owner, matches height and is usable; it selects the
    /// outer node offset.
    /// </summary>
    private bool IsAdjacentFree(ITileClient startTile, ITileClient adjacentTile)
    {
        if (adjacentTile == null)
            return false;

        if (GetVisibleOwner(adjacentTile) != PlayerType.NONE)
            return false;

        if (adjacentTile.getHeight() != startTile.getHeight())
            return false;

        if (!adjacentTile.usable())
            return false;

        return true;
    }

    /// <summary>
    /// Shows the real owner only when the tile reports it as real or when it is the active player.
    /// Every other owner appears as UNKNOWN, which never counts as connected.
    /// </summary>
    public static PlayerType GetVisibleOwner(ITileClient tile)
    {
        AppMain app = AppMain.gApp;

        PlayerType realOwner = tile.getOwner();
        if (tile.isOwnerReal())
            return realOwner;

        if (realOwner == app.getActivePlayer())
            return realOwner;

        return PlayerType.UNKNOWN;
    }

    /// <summary>
    /// Returns the getTeam value when it matches getRealTeam or the active team, and NONE
    /// otherwise.
    /// </summary>
    private TeamType GetVisibleTeam(ITileClient tile)
    {
        TeamType realTeam = tile.getTeam();

        TeamType trueTeam = tile.getRealTeam();

        if (realTeam == trueTeam)
            return realTeam;

        if (realTeam == APP.getActiveTeam())
            return realTeam;

        return TeamType.NONE;
    }

    public static Color GetTileColor(PlayerType owner)
    {
        AppMain app = AppMain.gApp;

        if (owner == PlayerType.NONE || owner == PlayerType.UNKNOWN)
            return new Color(0.1f, 0.1f, 0.1f, 1.0f);
        
        return app.playerColors().GetTileColor(app.gameClient().playerClient(owner).getColorType());
    }

    /// <summary>
    /// Example: a tile whose team reads as NONE lands in pool 1 unless the active team is itself
    /// NONE.
    /// </summary>
    private BorderSplineType GetBorderSplineType(ITileClient tile)
    {
        TeamType visibleTeam = GetVisibleTeam(tile);

        return (BorderSplineType)(visibleTeam == APP.getActiveTeam() ? 0 : 1);
    }

    /// <summary>
    /// Deactivates pooled objects past this rebuild's count. Example: a pool of 5 with 3 used hides
    /// objects 3 and 4.
    /// </summary>
    private void HideUnusedBorderObjects(int[] splineIndices)
    {
        for (int i = 0; i < splineIndices.Length; ++i)
        {
            List<GameObject> objects = splineObjects[i];
            int remainingSplines = splineIndices[i];
            for (int j = remainingSplines; j < objects.Count; ++j)
            {
                objects[j].SetActive(false);
            }
        }
    }
}
