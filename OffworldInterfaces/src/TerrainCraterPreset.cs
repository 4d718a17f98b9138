/*
 * Crater preset: a width plus arrays of slopes, center tiles, chunk IDs and chunk directions.
 */
using OffworldInterfaces;


public struct TerrainCraterPreset {
    public int width;
    public bool[] slopes;
    public bool[] centerTiles;
    public int[] craterChunkIDs;
    public int[] craterChunkDirections;
}
