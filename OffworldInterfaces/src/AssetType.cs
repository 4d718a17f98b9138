/// <summary>
/// Kinds of game asset, with UNDEFINED at -1 ahead of the zero-based kinds.
/// </summary>
public enum AssetType {
    UNDEFINED = -1, 
    BUILDING = 0, HQ, RESOURCE, TILE, UNIT
}
