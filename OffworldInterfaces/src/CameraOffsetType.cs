/// <summary>
/// Camera offset choices: use the parent's setting, centered, or off-centered.
/// </summary>
public enum CameraOffsetType {
    USE_PARENT_SETTING,
    CENTERED,
    OFF_CENTERED
}
