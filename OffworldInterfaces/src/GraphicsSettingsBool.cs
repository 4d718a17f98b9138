/// <summary>
/// Graphics presets, with CUSTOM after the fixed levels, and on/off post-processing settings
/// indexed from 0.
/// </summary>
public enum GraphicsPreset {
    LOW = 0,
    MEDIUM,
    HIGH,

    CUSTOM
}

public enum GraphicsSettingsBool {
    BLOOM = 0,
    SSAO,
    ANTIALIASING,
    VIGNETTING,
    MOTION_BLUR,
    DEPTH_OF_FIELD
}
