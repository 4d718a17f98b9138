/// <summary>
/// Terrain hidden-bit slots per renderer kind and UI preview; NUM_BITS is 6.
/// </summary>
public enum TerrainHiddenBits {
    RESOURCE_RENDERER = 0,
    BUILDING_RENDERER,
    MODULE_RENDERER,
    CONSTRUCTION_RENDERER,
    HQ_RENDERER,
    UI_PREVIEW,
    NUM_BITS
}
