/// <summary>
/// Frame-rate options: three fixed caps and two vertical-sync settings.
/// </summary>
public enum FrameLimit {
    LIMIT_100FPS = 0,
    LIMIT_60FPS,
    LIMIT_30FPS,
    LIMIT_V_SYNC_1,
    LIMIT_V_SYNC_2
}
