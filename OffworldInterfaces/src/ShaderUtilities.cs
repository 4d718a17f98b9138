using UnityEngine;

/// <summary>
/// Vectors in the layout the shaders read.
/// </summary>
public static class ShaderUtilities
{
    // (width, height, 1/width, 1/height)
    public static Vector4 GetSizeVector(Texture2D texture)
    {
        return new Vector4(texture.width, texture.height, 1.0f / texture.width, 1.0f / texture.height);
    }

    // (t/20, t, 2t, 3t), the layout of the engine's shader time.
    public static Vector4 GetTimeVector(float time)
    {
        return new Vector4(time / 20.0f, time, time * 2.0f, time * 3.0f);
    }
}
