/*
 * Serializable data holders for terrain pieces. Edge, crater, chasm and hill chunks each pair
 * prefab transforms with arrays of edge directions. A crater set refers to chunks by integer ID
 * and adds a diameter, an X/Z offset, a rarity weight and a name. None of these classes has
 * behaviour; they only carry fields Unity can serialize.
 */
using UnityEngine;
using System;
using OffworldInterfaces;

[System.Serializable]
public class TerrainEdgeChunk
{
    public Transform plateauPrefab;
    public Transform meshPrefab;
    public Transform canyonPrefab;

    public DirectionType[] edgeDirections;
}

[System.Serializable]
public class TerrainCraterChunk
{
    public Transform craterPrefab;
    public DirectionType[] edgeDirections;
    public DirectionType[] additionalTiles;
}

[System.Serializable]
public class TerrainCraterSet
{
    public int diameter;
    public int[] craterChunkIDs;
    public int offsetX;
    public int offsetZ;
    /// <summary>
    /// Rarity defaults to 1.0 unless serialized data overrides it.
    /// </summary>
    public float rarity = 1.0f;
    public string name = "CraterPrefab";
}

[System.Serializable]
public class TerrainChasmChunk
{
    public Transform chasmPrefab;
    public DirectionType[] additionalTiles;
    public float rarity = 1.0f;
}

[System.Serializable]
public class TerrainHillChunk
{
    public Transform hillPrefab;
    public DirectionType[] additionalTiles;
    public DirectionType[] exclusiveTiles;
    public bool plateauType;
}
