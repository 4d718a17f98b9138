/// <summary>
/// Debug categories numbered from 0, with NUM_DEBUG_CATEGORIES as their count.
/// </summary>
public enum DebugCategory {
    DC_TRACKS = 0,
    DC_UI = 1,
    NUM_DEBUG_CATEGORIES
}
