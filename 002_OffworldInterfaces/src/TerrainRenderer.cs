using System;
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Builds and shows the terrain under the map's tiles. The renderers that put something on a tile
/// hide the tile's terrain piece through their own bit (TerrainHiddenBits); a piece is shown while
/// no bit is set, and Update applies the changes.
/// </summary>
public class TerrainRenderer
{
    const string MANAGERS_ISSUE = "The application's managers and the networking layer";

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
        throw new NotImplementedException(MANAGERS_ISSUE);
    }

    public void Update()
    {
        throw new NotImplementedException(MANAGERS_ISSUE);
    }

    public void CreatePrefab()
    {
        throw new NotImplementedException(MANAGERS_ISSUE);
    }
}
