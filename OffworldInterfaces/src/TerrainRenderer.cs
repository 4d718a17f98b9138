using System;
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Builds and shows the terrain under the map's tiles. The renderers that put something on a tile
/// hide the tile's terrain piece through their own bit (TerrainHiddenBits); a piece is shown while
/// no bit is set, and Update applies the changes.
/// The terrain is one hex piece (Terrain/EdgedHex, as the map editor uses) per entry of the map's
/// terrain grid, which runs past the map by the same border on every side, all sharing one material.
/// </summary>
public class TerrainRenderer
{
    const string TERRAIN_PIECE_ASSET = "Terrain/EdgedHex";
    const string TERRAIN_PREFAB_PATH = "Assets/Resources/Terrain/TerrainPrefab.asset";

    IMapClient mMap;
    GameObject[] maPieces = new GameObject[0];
    GameObject mTerrainContainer;
    Material mTerrainMaterial;
    Dictionary<int, int> mHiddenBits = new Dictionary<int, int>();
    HashSet<int> mChangedTiles = new HashSet<int>();

    public GameObject TerrainContainer
    {
        get { return mTerrainContainer; }
    }

    public Material TerrainMaterial
    {
        get { return mTerrainMaterial; }
    }

    public bool Visible
    {
        get { return mTerrainContainer != null && mTerrainContainer.activeSelf; }
        set
        {
            if (mTerrainContainer != null)
            {
                mTerrainContainer.SetActive(value);
            }
        }
    }

    public void HideTileAsset(ITileClient tile, TerrainHiddenBits bit, bool hide)
    {
        int bits;
        mHiddenBits.TryGetValue(tile.getID(), out bits);
        int newBits = hide ? (bits | (1 << (int)bit)) : (bits & ~(1 << (int)bit));
        if (newBits != bits)
        {
            mHiddenBits[tile.getID()] = newBits;
            mChangedTiles.Add(tile.getID());
        }
    }

    public void InstantiateTerrain(IMapClient map, List<TileRenderer> tileRenderers, GameObject container)
    {
        mMap = map;
        mTerrainContainer = new GameObject("Terrain");
        mTerrainContainer.transform.parent = container.transform;

        GameObject hexPrefab = Resources.Load<GameObject>(TERRAIN_PIECE_ASSET);
        Renderer prefabRenderer = hexPrefab.GetComponent<Renderer>();
        mTerrainMaterial = (prefabRenderer != null && prefabRenderer.sharedMaterial != null) ? new Material(prefabRenderer.sharedMaterial) : new Material((Shader)null);
        mTerrainMaterial.name = "Terrain";

        maPieces = new GameObject[map.numTerrains()];
        for (int x = 0; x < map.getTerrainWidth(); x++)
        {
            for (int y = 0; y < map.getTerrainLength(); y++)
            {
                int id = map.terrainInfoIDGrid(x, y);
                GameObject piece = UnityEngine.Object.Instantiate(hexPrefab);
                piece.name = "Terrain " + x + "," + y + " " + map.terrainInfo(id).Terrain;
                piece.transform.position = TileClient.getTerrainPosition(id, map);
                piece.transform.parent = mTerrainContainer.transform;
                Renderer pieceRenderer = piece.GetComponent<Renderer>();
                if (pieceRenderer == null)
                {
                    piece.AddComponent<MeshFilter>();
                    pieceRenderer = piece.AddComponent<MeshRenderer>();
                }
                pieceRenderer.sharedMaterial = mTerrainMaterial;
                maPieces[id] = piece;
            }
        }

        // the tile renderers place their assets again, now on the terrain
        foreach (TileRenderer tileRenderer in tileRenderers)
        {
            tileRenderer.SetNeedsUpdate(true);
        }
    }

    // Shows the pieces of the tiles whose bits changed: a piece is visible while no bit is set.
    public void Update()
    {
        foreach (int tileID in mChangedTiles)
        {
            GameObject piece = TerrainPiece(tileID);
            if (piece != null)
            {
                piece.SetActive(mHiddenBits[tileID] == 0);
            }
        }
        mChangedTiles.Clear();
    }

    // The piece under map tile tileID (tiles count row by row; the terrain grid has a border).
    GameObject TerrainPiece(int tileID)
    {
        if (mMap == null || mMap.getMapWidth() == 0)
        {
            return null;
        }
        int borderX = (mMap.getTerrainWidth() - mMap.getMapWidth()) / 2;
        int borderY = (mMap.getTerrainLength() - mMap.getMapLength()) / 2;
        int id = mMap.terrainInfoIDGrid(tileID % mMap.getMapWidth() + borderX, tileID / mMap.getMapWidth() + borderY);
        return (id >= 0 && id < maPieces.Length) ? maPieces[id] : null;
    }

    // Bakes the visible terrain into one mesh and saves it as an asset.
    public void CreatePrefab()
    {
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> triangles = new List<int>();
        foreach (GameObject piece in maPieces)
        {
            MeshFilter filter = (piece != null && piece.activeSelf) ? piece.GetComponent<MeshFilter>() : null;
            if (filter == null || filter.sharedMesh == null)
            {
                continue;
            }
            int first = vertices.Count;
            foreach (Vector3 v in filter.sharedMesh.vertices)
            {
                vertices.Add(piece.transform.TransformPoint(v));
            }
            uvs.AddRange(filter.sharedMesh.uv);
            foreach (int index in filter.sharedMesh.triangles)
            {
                triangles.Add(first + index);
            }
        }
        Mesh mesh = new Mesh();
        mesh.name = "TerrainPrefab";
        mesh.vertices = vertices.ToArray();
        if (uvs.Count == vertices.Count)
        {
            mesh.uv = uvs.ToArray();
        }
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        AssetUtilities.CreateAsset(mesh, TERRAIN_PREFAB_PATH);
        AssetUtilities.SaveAssets();
    }
}
