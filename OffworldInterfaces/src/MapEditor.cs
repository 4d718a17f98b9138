/*
 * Runs an in-scene hex terrain editor in Unity. It keeps an IMapClient grid mirrored by one hex
 * GameObject per tile, moves a cursor that follows the mouse, and applies height or terrain-type
 * brushes while the left button is held. Releasing the button re-derives slope and canyon types,
 * drops any crater group that now sits on an edge, and refreshes every tile object. Crater presets
 * are previewed through a placer object and stamped into the map, which hides the covered tiles. A
 * separate preview builds full terrain geometry and suspends all editing input until DestroyTiles
 * is called.
 */
using System.Collections.Generic;
using OffworldInterfaces;
using UnityEngine;

public class MapEditor : MonoBehaviour
{
    public GameObject cursorThing;

    /// <summary>
    /// Cursor object scale for each brush size, indexed by currentScale and chosen through
    /// SetCursorSize.
    /// </summary>
    private readonly Vector3[] cursorScales = new[]
    {
        new Vector3(8.0f, 0.2f, 8.0f),
        new Vector3(12.0f, 0.2f, 12.0f),
        new Vector3(20.0f, 0.2f, 20.0f),
        new Vector3(34.0f, 0.2f, 34.0f)
    };

    /// <summary>
    /// Step paths for each brush size, walked by GetBrushTiles from the cursor tile. Index 0 is
    /// empty, so that brush covers only the centre tile.
    /// </summary>
    private readonly DirectionType[][] cursorTiles = new[]
    {
        new DirectionType[] { },
        new[] { DirectionType.NE, DirectionType.SE },
        new[]
        {
            DirectionType.NE, DirectionType.SE, DirectionType.SW, DirectionType.W, DirectionType.NW, DirectionType.NE
        },
        new[]
        {
            DirectionType.NW, DirectionType.E, DirectionType.SE, DirectionType.SW, DirectionType.W, DirectionType.NW,
            DirectionType.W, DirectionType.NE, DirectionType.NE, DirectionType.E, DirectionType.E, DirectionType.SE,
            DirectionType.SE, DirectionType.SW, DirectionType.SW, DirectionType.W, DirectionType.W, DirectionType.NW
        }
    };

    private int currentScale;
    /// <summary>
    /// Tile under the mouse; it may lie outside the grid, so every reader checks bounds or
    /// cursorIsValid.
    /// </summary>
    private Vector3i cursorTileCoords = new Vector3i(0, 0, 0);

    /// <summary>
    /// One hex object per terrain tile, indexed [x, z] like map.terrainInfoGrid; rebuilt by
    /// SetMapSize.
    /// </summary>
    private GameObject[,] tileObjs;

    private MapEditorListener listener;

    /// <summary>
    /// Marks tiles already handled in the current brush stroke so each tile is changed at most once
    /// per stroke; reallocated on each click.
    /// </summary>
    private bool[,] paintedTiles;
    private bool isPainting;
    private bool cursorMoved;
    private bool cursorIsValid;

    private TerrainType paintType = TerrainType.NONE;
    /// <summary>
    /// Height of the tile clicked to start a height stroke; all brush modes compare against it for
    /// the whole stroke.
    /// </summary>
    private int flattenHeight;

    public Color32[] typeColors = new Color32[10];
    public Color32[] typeFades = new Color32[10];

    private GameObject tilesParent;

    // Actual data
    private IMapClient map;

    private TerrainGenerator gen;
    private TerrainCraterPreset[] craterPresets = new TerrainCraterPreset[0];
    private GameObject previewObjs;
    public MapEditorMode mode;
    public TerrainCollector collector;

    /// <summary>
    /// Index into collector.craterSets for the active placer; stays -1 until SetPlacer is called.
    /// </summary>
    public int placerID = -1;
    public List<CraterGroup> placedCraters = new List<CraterGroup>();
    /// <summary>
    /// Crater group owning each terrain ID, or null; sized to map.numTerrains() in SetMapSize.
    /// </summary>
    public CraterGroup[] terrainCraterGroups = new CraterGroup[0];
    public GameObject placerObj;

    // Use this for initialization
    private void Start()
    {
        // listener may be missing, but the click handling below calls it without a null check.
        listener = GetComponent<MapEditorListener>();

        // Empty array so the first SetMapSize can loop over "old" tiles without a null check.
        tileObjs = new GameObject[0, 0];
        tilesParent = new GameObject("TilesParent");
		
        gen = new TerrainGenerator();
        // Crater presets must be loaded before any crater is placed, checked or removed, since
        // those generator calls take this array.
        craterPresets = gen.ReadCraterPresetXML();
		
		// map is still null here, so SetMapSize takes its fresh-Infos branch and builds a flat
		// 48x48 map.
		SetMapSize(48, 48);
    }

    // Update is called once per frame
    private void Update()
    {
        // The cursor is updated first so the brush calls below see this frame's tile and
        // cursorMoved flag.
        UpdateCursor();
        UpdatePlacer();

        if (listener != null)
        {
            listener.SetCursorCoords(cursorTileCoords);
            cursorThing.SetActive(!listener.IsMouseOnUI());
        }

        // A non-null previewObjs means the geometry preview from CreateTiles is showing, so all
        // editing input is ignored.
        if (previewObjs == null)
        {
            if (Input.GetKeyDown("mouse 0"))
            {
                if (!listener.IsMouseOnUI())
                {
                    // Left-clicked on map
                    switch (mode)
                    {
                        case MapEditorMode.HEIGHT:
                            // A height stroke needs a real starting tile to read flattenHeight
                            // from, so clicks outside the grid start nothing.
                            if ((cursorTileCoords.x < 0) || (cursorTileCoords.z < 0) ||
                                (cursorTileCoords.x >= map.getTerrainWidth()) ||
                                (cursorTileCoords.z >= map.getTerrainLength()))
                                break;
                            isPainting = true;
                            paintedTiles = new bool[map.getTerrainWidth(), map.getTerrainLength()];
                            flattenHeight = (int) map.terrainInfoGrid(cursorTileCoords.x, cursorTileCoords.z).Height;
                            ApplyHeightBrush();
                            break;
                        case MapEditorMode.TYPE:
                            isPainting = true;
                            paintedTiles = new bool[map.getTerrainWidth(), map.getTerrainLength()];
                            ApplyTypeBrush();
                            break;
                        case MapEditorMode.CRATERS:
                            PlacePreset();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Left-clicked off map
                    isPainting = false;
                }
            }
            else if (Input.GetKey("mouse 0") && cursorMoved && isPainting)
            {
                // Holding the paint button and we've moved
                switch (mode)
                {
                    case MapEditorMode.HEIGHT:
                        ApplyHeightBrush();
                        break;
                    case MapEditorMode.TYPE:
                        ApplyTypeBrush();
                        break;
                    default:
                        break;
                }
            }
            else if (!Input.GetKey("mouse 0") && isPainting)
            {
                ResetTypes();
                var isEdge = gen.postProcessTileHeights(map);
                CheckCraterValidity(isEdge);
                ReapplyPlacerSlopes();
                UpdateTileObjs();
                isPainting = false;
            }


            // Debug shortcut that flattens the whole map and resets every type to normal.
            if (Input.GetKeyDown("k"))
            {
                SetHeightsAgain();
                UpdateTileObjs();
            }
        }
    }

    public void UseMapGenerator()
    {
        // Set all tiles to normal and plain
        SetHeightsAgain();

        // Stores a fresh seed, drawn from Random.value, in the map settings before generating.
        map.settings().miSeed = Mathf.FloorToInt(UnityEngine.Random.value*2147483647 - 0.001f);
        gen.generateRandomTerrain(null, map);
        // Post-process tiles to affect type
        gen.postProcessTileHeights(map);

        UpdateTileObjs();
    }

    public void PrepCollector()
    {
        collector = Resources.Load<TerrainCollector>("Terrain/TerrainCollector");
    }

    /// <summary>
    /// Any previous placer object is destroyed before a new one is built for crater set i.
    /// </summary>
    public void SetPlacer(int i)
    {
        if (placerObj != null)
        {
            Destroy(placerObj.gameObject);
        }

        placerID = i;
        placerObj = new GameObject("Placer Object");
        // The chunks are laid out from tile (0, 0) and then the whole parent is moved under the
        // cursor, so the chunk positions keep their layout relative to the parent.
        placerObj.transform.position = TileClient.getTerrainPosition2D(0, 0, map);
        NextPlacerChunk(placerObj, collector.craterSets[i], 0, DirectionType.E, 0, 0);
        placerObj.transform.position = cursorThing.transform.position;
    }

    /// <summary>
    /// Builds one chunk of a crater set and recurses to the next until all craterChunkIDs are used.
    /// eDirection is the set's current heading: it rotates the chunk by -60 degrees per turn away
    /// from E and rotates the chunk's edge directions before they are walked to find where the next
    /// chunk goes.
    /// </summary>
    private void NextPlacerChunk(GameObject parent, TerrainCraterSet craterSet, int pieceNum,
        DirectionType eDirection, int x, int z)
    {
        Transform newChunk = Instantiate(collector.craterChunks[craterSet.craterChunkIDs[pieceNum]].craterPrefab);
        newChunk.transform.position = TileClient.getTerrainPosition2D(x, z, map);
        newChunk.transform.rotation = Quaternion.Euler(new Vector3(-90,
            -60*Utils.turnsFromDirToDir(eDirection, DirectionType.E), 0));
        newChunk.transform.SetParent(parent.transform);

        Renderer r = newChunk.GetComponent<Renderer>();
        // Borrows the material of tile (0, 0), so the map must hold at least one tile object.
        r.material = tileObjs[0, 0].GetComponent<Renderer>().material;

        if (pieceNum + 1 >= craterSet.craterChunkIDs.Length)
            return;

        var dirs = collector.craterChunks[craterSet.craterChunkIDs[pieceNum]].edgeDirections;
        // Steps x and z along each rotated edge direction. The X offset depends on the current z,
        // so the order of the steps matters.
        for (int i = 0; i < dirs.Length; ++i)
        {
            DirectionType dir = Utils.wrapDirection(dirs[i], Utils.turnsFromDirToDir(DirectionType.E, eDirection));
            x += Utils.directionOffsetX(dir, z);
            z += Utils.directionOffsetY(dir);
        }
        // The next heading is the current one turned by the last edge direction's offset from E.
        eDirection = Utils.wrapDirection(eDirection, Utils.turnsFromDirToDir(DirectionType.E, dirs[dirs.Length - 1]));
        NextPlacerChunk(parent, craterSet, pieceNum + 1, eDirection, x, z);
    }

    private void UpdatePlacer()
    {
        if (placerObj == null)
            return;

        placerObj.transform.position = cursorThing.transform.position;
    }

    public void HidePlacer()
    {
        if (placerObj != null)
        {
            Destroy(placerObj.gameObject);
            placerObj = null;
        }
    }

    /// <summary>
    /// Stamps the active crater set at the cursor when the generator accepts the spot. The root
    /// grid position is the cursor shifted by the set's offsets, with a correction that depends on
    /// row parity. For example, cursor (10, 5) with offsetX 2 and offsetZ 1 gives gridX = 10 + 2 -
    /// ((2 % 2) + (5 % 2)) = 11 and gridY = 6.
    /// </summary>
    private void PlacePreset()
    {
        int gridX = cursorTileCoords.x + collector.craterSets[placerID].offsetX -
                    ((collector.craterSets[placerID].offsetZ + 1)%2 + cursorTileCoords.z%2);
        int gridY = cursorTileCoords.z + collector.craterSets[placerID].offsetZ;

        if (gen.CheckCraterPlacement(map, placerID, gridX, gridY, craterPresets))
        {
            CraterGroup placed = new CraterGroup();
            placed.prefabID = placerID;
            placed.rootTerrainID = map.terrainInfoIDGrid(gridX, gridY);
            placed.pivotTerrainID = map.terrainInfoIDGrid(cursorTileCoords.x, cursorTileCoords.z);
            placed.groupTerrainIDs = gen.PlaceCrater(map, placerID, gridX, gridY, craterPresets);
            // Copies the placer as the visible crater and pins it to the pivot tile, which is the
            // cursor tile.
            placed.groupObject = Instantiate(placerObj);
            placed.groupObject.transform.position = TileClient.getTerrainPosition(placed.pivotTerrainID, map);
            placed.hiddenTerrains = new GameObject[placed.groupTerrainIDs.Length];
            // Hides every covered hex object, keeps it for later re-showing, and records the group
            // under each terrain ID so edge checks can find it.
            for (int i = 0; i < placed.groupTerrainIDs.Length; ++i)
            {
                int indX = map.getTerrainInfoX(placed.groupTerrainIDs[i]);
                int indY = map.getTerrainInfoY(placed.groupTerrainIDs[i]);
                placed.hiddenTerrains[i] = tileObjs[indX, indY];
                tileObjs[indX, indY].gameObject.SetActive(false);
                terrainCraterGroups[placed.groupTerrainIDs[i]] = placed;
            }
            placedCraters.Add(placed);
            UpdateTileObjs();
        }
    }

    /// <summary>
    /// Follows ResetTypes on stroke end: moves each crater object to its pivot tile's new height
    /// and marks all its tiles slope again.
    /// </summary>
    private void ReapplyPlacerSlopes()
    {
        TerrainType terrSlope = map.infos().getType<TerrainType>("TERRAIN_SLOPE");
        foreach (CraterGroup cg in placedCraters)
        {
            cg.groupObject.transform.position = TileClient.getTerrainPosition(cg.pivotTerrainID, map);

            foreach (int i in cg.groupTerrainIDs)
            {
                map.terrainInfo(i).Terrain = terrSlope;
            }
        }
    }

    /// <summary>
    /// isEdge is indexed by terrain ID and comes from postProcessTileHeights. A crater group with
    /// any tile on an edge is removed entirely. The Contains check keeps a group from being listed
    /// twice when several of its tiles are edges.
    /// </summary>
    private void CheckCraterValidity(bool[] isEdge)
    {
        TerrainType terrSlope = map.infos().getType<TerrainType>("TERRAIN_SLOPE");
        List<CraterGroup> removeCraters = new List<CraterGroup>();

        for (int i = 0; i < map.numTerrains(); ++i)
        {
            if ((isEdge[i]) && (terrainCraterGroups[i] != null))
            {
                map.terrainInfo(i).Terrain = terrSlope;
                if (!removeCraters.Contains(terrainCraterGroups[i]))
                {
                    removeCraters.Add(terrainCraterGroups[i]);
                }
            }
        }

        // Undoes PlacePreset for each listed group: clears the per-tile owner links, shows the
        // hidden hexes, drops the group from the list, asks the generator to remove the crater at
        // its root tile, and destroys its object.
        foreach (CraterGroup cg in removeCraters)
        {
            foreach (int i in cg.groupTerrainIDs)
            {
                terrainCraterGroups[i] = null;
            }

            foreach (GameObject go in cg.hiddenTerrains)
            {
                go.SetActive(true);
            }

            placedCraters.Remove(cg);

            int gridX = map.getTerrainInfoX(cg.rootTerrainID);
            int gridY = map.getTerrainInfoY(cg.rootTerrainID);
            gen.RemoveCrater(map, cg.prefabID, gridX, gridY, craterPresets);
            Destroy(cg.groupObject.gameObject);
        }
    }

    /// <summary>
    /// Turns every slope or canyon tile back to normal. These types are derived from heights, so
    /// they must be cleared before postProcessTileHeights recomputes them.
    /// </summary>
    private void ResetTypes()
    {
        TerrainType terrNormal = map.infos().getType<TerrainType>("TERRAIN_NORMAL");
        TerrainType terrSlope = map.infos().getType<TerrainType>("TERRAIN_SLOPE");
        TerrainType terrCanyon = map.infos().getType<TerrainType>("TERRAIN_CANYON");

        foreach (TerrainInfo ti in map.terrainInfoAll())
        {
            if ((ti.Terrain == terrSlope) || (ti.Terrain == terrCanyon))
            {
                ti.Terrain = terrNormal;
            }
        }
    }

    public void UpdateCursor()
    {
        Ray screenRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit rayHit;
        Vector3 mousePos;
        // Hits a collider when one is under the mouse; otherwise falls back to the y = 0 plane.
        if (Physics.Raycast(screenRay, out rayHit))
        {
            mousePos = rayHit.point;
        }
        else
        {
            Plane plane = new Plane(Vector3.up, Vector3.zero);
            float hitDist;
            plane.Raycast(screenRay, out hitDist);
            mousePos = screenRay.GetPoint(hitDist);
        }

        // Only brush size 1 shifts the lookup point. The offset is taken off before the tile
        // lookup and added back to the cursor's display position.
        Vector3 offset = new Vector3(4.33f, 0, 2.5f);
        if (currentScale != 1)
            offset = Vector3.zero;

        Vector3i newTileCoords = GetTerrainCoords(mousePos - offset, map.getTerrainWidth(), map.getTerrainLength());
        // Validity is recomputed only when the tile changes, so otherwise it keeps its previous
        // value.
        if ((cursorTileCoords.x != newTileCoords.x) || (cursorTileCoords.z != newTileCoords.z))
        {
            cursorMoved = true;
            cursorTileCoords = newTileCoords;

            cursorIsValid = ((cursorTileCoords.x >= 0) && (cursorTileCoords.z >= 0) &&
                             (cursorTileCoords.x < map.getTerrainWidth()) &&
                             (cursorTileCoords.z < map.getTerrainLength()));
        }
        else
        {
            cursorMoved = false;
        }

        // Inside the grid the cursor sits just above the tile's terrain position. Outside it, the
        // cursor is placed on a flat world position one unit up.
        if (cursorIsValid)
        {
            cursorThing.transform.position = TileClient.getTerrainPosition(
                map.terrainInfoIDGrid(cursorTileCoords.x, cursorTileCoords.z),
                map) + Vector3.up*0.01f + offset;
        }
        else
        {
            cursorThing.transform.position =
                TileClient.getWorldPosition2D(cursorTileCoords.x, cursorTileCoords.z, map.getMapWidth(),
                    map.getMapLength()) + offset + Vector3.up;
        }
    }

    /// <summary>
    /// Moves every hex object to its tile's height and recolors it. Used after any change that can
    /// touch many tiles.
    /// </summary>
    public void UpdateTileObjs()
    {
        for (int x = 0; x < map.getTerrainWidth(); x++)
        {
            for (int y = 0; y < map.getTerrainLength(); y++)
            {
                tileObjs[x, y].transform.position =
                    TileClient.getTerrainPosition(map.terrainInfoIDGrid(x, y), map);
                Renderer r = tileObjs[x, y].GetComponent<Renderer>();
                r.material.SetColor("_TopColor",
                    GetTypeColor(map.terrainInfoGrid(x, y).Terrain, typeColors));
                r.material.SetColor("_Fade",
                    GetTypeColor(map.terrainInfoGrid(x, y).Terrain, typeFades));
            }
        }
    }

    /// <summary>
    /// Flattens every tile to HexFlatGround and sets it to TERRAIN_NORMAL.
    /// </summary>
    public void SetHeightsAgain()
    {
        for (int x = 0; x < map.getTerrainWidth(); x++)
        {
            for (int y = 0; y < map.getTerrainLength(); y++)
            {
                map.terrainInfoGrid(x, y).Height = HeightType.HexFlatGround;
                map.terrainInfoGrid(x, y).Terrain = map.infos().getType<TerrainType>("TERRAIN_NORMAL");
            }
        }
    }

    /// <summary>
    /// Maps a terrain type to a slot in the given color array. Lakebed and riverbed share slot 7.
    /// Types not listed get black.
    /// </summary>
    public Color32 GetTypeColor(TerrainType t, Color32[] colors)
    {
        if (t == map.infos().getType<TerrainType>("TERRAIN_NORMAL"))
            return colors[0];
        if (t == map.infos().getType<TerrainType>("TERRAIN_ROCKY"))
            return colors[1];
        if (t == map.infos().getType<TerrainType>("TERRAIN_CRACK"))
            return colors[2];
        if (t == map.infos().getType<TerrainType>("TERRAIN_CRATER"))
            return colors[3];
        if (t == map.infos().getType<TerrainType>("TERRAIN_SAND"))
            return colors[4];
        if (t == map.infos().getType<TerrainType>("TERRAIN_VOLCANIC"))
            return colors[5];
        if (t == map.infos().getType<TerrainType>("ICE_WATER"))
            return colors[6];
        if ((t == map.infos().getType<TerrainType>("TERRAIN_LAKEBED")) ||
            (t == map.infos().getType<TerrainType>("TERRAIN_RIVERBED")))
            return colors[7];
        if (t == map.infos().getType<TerrainType>("TERRAIN_SLOPE"))
            return colors[8];
        if (t == map.infos().getType<TerrainType>("TERRAIN_CANYON"))
            return colors[9];
        if (t == map.infos().getType<TerrainType>("TERRAIN_HILLS"))
            return colors[10];
        return Color.black;
    }

    /// <summary>
    /// For each in-grid brush tile not yet painted this stroke, applies the listener's height mode
    /// relative to flattenHeight. With flattenHeight 2: mode 0 lifts tiles at 2 or lower to 3
    /// (capped at 4), mode 1 drops tiles at 2 or higher to 1 (floored at 0), and mode 2 sets every
    /// tile to 2. Only the tile position is updated here; colors wait for the stroke's end.
    /// </summary>
    public void ApplyHeightBrush()
    {
        Vector3i[] affectedTiles = GetBrushTiles(cursorTileCoords, cursorTiles[currentScale]);
        foreach (Vector3i tileOffset in affectedTiles)
        {
            if ((tileOffset.x >= 0) && (tileOffset.z >= 0) && (tileOffset.x < map.getTerrainWidth()) &&
                (tileOffset.z < map.getTerrainLength()) && (!paintedTiles[tileOffset.x, tileOffset.z]))
            {
                switch (listener.CurrentHeightMode)
                {
                    case 0:
                        if ((int) map.terrainInfoGrid(tileOffset.x, tileOffset.z).Height <= flattenHeight)
                        {
                            map.terrainInfoGrid(tileOffset.x, tileOffset.z).Height =
                                (HeightType) Mathf.Min(flattenHeight + 1, 4);
                        }
                        break;
                    case 1:
                        if ((int) map.terrainInfoGrid(tileOffset.x, tileOffset.z).Height >= flattenHeight)
                        {
                            map.terrainInfoGrid(tileOffset.x, tileOffset.z).Height =
                                (HeightType) Mathf.Max(flattenHeight - 1, 0);
                        }
                        break;
                    case 2:
                        map.terrainInfoGrid(tileOffset.x, tileOffset.z).Height = (HeightType) flattenHeight;
                        break;
                }
                tileObjs[tileOffset.x, tileOffset.z].transform.position =
                    TileClient.getTerrainPosition(
                        map.terrainInfoIDGrid(tileOffset.x, tileOffset.z), map);
                paintedTiles[tileOffset.x, tileOffset.z] = true;
            }
        }
    }

    /// <summary>
    /// Paints paintType onto in-grid brush tiles not yet painted this stroke and recolors them at
    /// once. Slope tiles are skipped but still marked as painted.
    /// </summary>
    public void ApplyTypeBrush()
    {
        Vector3i[] affectedTiles = GetBrushTiles(cursorTileCoords, cursorTiles[currentScale]);
        TerrainType terrSlope = map.infos().getType<TerrainType>("TERRAIN_SLOPE");
        foreach (Vector3i tileOffset in affectedTiles)
        {
            if ((tileOffset.x >= 0) && (tileOffset.z >= 0) && (tileOffset.x < map.getTerrainWidth()) &&
                (tileOffset.z < map.getTerrainLength()) && (!paintedTiles[tileOffset.x, tileOffset.z]))
            {
                if (map.terrainInfoGrid(tileOffset.x, tileOffset.z).Terrain != terrSlope)
                {
                    map.terrainInfoGrid(tileOffset.x, tileOffset.z).Terrain = paintType;
                    Renderer r =
                        tileObjs[tileOffset.x, tileOffset.z].GetComponent<Renderer>();
                    r.material.SetColor("_TopColor",
                        GetTypeColor(map.terrainInfoGrid(tileOffset.x, tileOffset.z).Terrain, typeColors));
                    r.material.SetColor("_Fade",
                        GetTypeColor(map.terrainInfoGrid(tileOffset.x, tileOffset.z).Terrain, typeFades));
                }
                paintedTiles[tileOffset.x, tileOffset.z] = true;
            }
        }
    }

    public void SetPaintingType(string newType)
    {
        paintType = map.infos().getType<TerrainType>(newType);
    }

    /// <summary>
    /// Converts a world point to tile coordinates centred on the grid. The row comes from z;
    /// odd-offset rows subtract 0.5 before rounding x. For example, on a 48x48 map, point (8.66, 0,
    /// 7.5) gives z = 24 + 1 = 25, then (26 % 2) = 0, so x = 24 + 1 = 25. Results can fall outside
    /// the grid.
    /// </summary>
    private Vector3i GetTerrainCoords(Vector3 point, int width, int height)
    {
        Vector3i temp = new Vector3i(0, 0, 0);

        temp.z = map.getTerrainLength() / 2 + Mathf.RoundToInt(point.z / 7.5f);
        temp.x = map.getTerrainWidth() / 2 + Mathf.RoundToInt(-0.5f * ((temp.z + 1) % 2) + point.x / 8.66f);

        return temp;
    }

    /// <summary>
    /// Replaces the map with one of the given size and rebuilds all tile objects. Crater objects
    /// and the list are cleared, but the new map keeps old heights and types.
    /// </summary>
    public void SetMapSize(int width, int length)
    {
        // Destroy old tiles
        foreach (GameObject go in tileObjs)
        {
            Destroy(go);
        }
        foreach (CraterGroup cg in placedCraters)
        {
            Destroy(cg.groupObject);
        }
        placedCraters.Clear();

        // Create new map
        GameSettings newSettings = new GameSettings();
        newSettings.miWidth = width;
        newSettings.miHeight = length;

        IMapClient newMap = new MapClient();
        // Copies old tiles, clamping to the old edge. When growing from 48 to 60 wide, new columns
        // 48 to 59 repeat old column 47.
        if (map != null)
        {
            newSettings.meTerrainClass = map.infos().getType<TerrainClassType>("TERRAINCLASS_NORMAL");
            newMap.initClient(map.infos(), newSettings);
            newMap.randomizeTerrainThicknesses();

            // Transfer old height data
            for (int x = 0; x < newMap.getTerrainWidth(); x++)
            {
                int oldX = Mathf.Min(x, map.getTerrainWidth() - 1);
                for (int y = 0; y < newMap.getTerrainLength(); y++)
                {
                    int oldY = Mathf.Min(y, map.getTerrainLength() - 1);

                    TerrainInfo oldTerr = map.terrainInfoGrid(oldX, oldY);
                    TerrainInfo newTerr = newMap.terrainInfoGrid(x, y);

                    newTerr.Height = oldTerr.Height;
                    newTerr.Terrain = oldTerr.Terrain;
                }
            }
        }
        else
        {
            IInfos newInfos = new Infos();
            newSettings.meTerrainClass = newInfos.getType<TerrainClassType>("TERRAINCLASS_NORMAL");
            newMap.initClient(newInfos, newSettings);
            newMap.randomizeTerrainThicknesses();

            for (int x = 0; x < newMap.getTerrainWidth(); x++)
            {
                for (int y = 0; y < newMap.getTerrainLength(); y++)
                {
                    newMap.terrainInfoGrid(x, y).Height = HeightType.HexFlatGround;
                }
            }
        }

        map = newMap;

        // Create tile objects
        tileObjs = new GameObject[map.getTerrainWidth(), map.getTerrainLength()];
        // Owner table is reset to empty, matching the cleared crater list.
        terrainCraterGroups = new CraterGroup[map.numTerrains()];

        GameObject hexPrefab = Resources.Load<GameObject>("Terrain/EdgedHex");

        for (int x = 0; x < map.getTerrainWidth(); x++)
        {
            for (int y = 0; y < map.getTerrainLength(); y++)
            {
                tileObjs[x, y] = Instantiate(hexPrefab);
                tileObjs[x, y].transform.position =
                    TileClient.getTerrainPosition(map.terrainInfoIDGrid(x, y), map);
                tileObjs[x, y].transform.parent = tilesParent.transform;
            }
        }
        // Derives slope and canyon types for the new grid before the first color refresh.
        ResetTypes();
        gen.postProcessTileHeights(map);
        UpdateTileObjs();
    }

    public void SetCursorSize(int newSize)
    {
        // Clamps to the available sizes, so for example 7 becomes 3.
        newSize = Mathf.Clamp(newSize, 0, cursorScales.Length - 1);
        cursorThing.transform.localScale = cursorScales[newSize];
        currentScale = newSize;
    }

    /// <summary>
    /// Returns the centre tile followed by one tile for each step along directions. X steps depend
    /// on the current row, so the path must be walked in order. The result is not bounds-checked
    /// and may repeat tiles; the brushes filter both cases.
    /// </summary>
    public Vector3i[] GetBrushTiles(Vector3i center, DirectionType[] directions)
    {
        Vector3i[] tileList = new Vector3i[directions.Length + 1];

        tileList[0] = new Vector3i(center.x, 0, center.z);
        var currentTile = center;
        for (int i = 0; i < directions.Length; ++i)
        {
            currentTile.x += Utils.directionOffsetX(directions[i], currentTile.z);
            currentTile.z += Utils.directionOffsetY(directions[i]);

            tileList[i + 1] = new Vector3i(currentTile.x, 0, currentTile.z);
        }

        return tileList;
    }

    /// <summary>
    /// Hides the editing hexes and crater objects and builds full terrain geometry under
    /// previewObjs. Update stops editing while that object exists.
    /// </summary>
    public void CreateTiles()
    {
        foreach (GameObject go in tileObjs)
        {
                go.gameObject.SetActive(false);
        }
        foreach (CraterGroup cg in placedCraters)
        {
            cg.groupObject.SetActive(false);
        }

        previewObjs = new GameObject("GeometryParent");

        TerrainRenderer terrainRenderer = new TerrainRenderer();
        terrainRenderer.InstantiateTerrain(map, new List<TileRenderer>(), previewObjs);
        terrainRenderer.Update();
    }

    /// <summary>
    /// Ends the preview and shows the editing hexes again. The hexes under each crater are then
    /// hidden again, because the loop above reactivated them.
    /// </summary>
    public void DestroyTiles()
    {
        Destroy(previewObjs);
        previewObjs = null;
        foreach (GameObject go in tileObjs)
        {
            go.gameObject.SetActive(true);
        }

        foreach (CraterGroup cg in placedCraters)
        {
            cg.groupObject.SetActive(true);
            foreach (GameObject go in cg.hiddenTerrains)
            {
                go.gameObject.SetActive(false);
            }
        }
    }
}
