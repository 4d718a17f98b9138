using UnityEngine;

/// <summary>
/// Small math helpers: easing, interpolation, wrapping, clamping and range tests.
/// </summary>
public static class MathUtilities
{
    public const float cEPSILON = 0.00001f;

    // Cubic ease from 0 to 1 over [0,1].
    public static float SmoothStep(float from, float to, float t)
    {
        t = Mathf.Clamp01(t);
        t = t * t * (3.0f - 2.0f * t);
        return from + (to - from) * t;
    }

    // x in [0,1]: rises with slope 0 at 0, is linear between easeIn and easeOut, and settles at 1.
    public static float EaseInOut(float easeIn, float easeOut, float x)
    {
        x = Mathf.Clamp01(x);
        easeIn = Mathf.Clamp01(easeIn);
        easeOut = Mathf.Clamp(easeOut, easeIn, 1.0f);
        // Velocity rises linearly to v over [0,easeIn], stays v, and falls to 0 over [easeOut,1];
        // v makes the total distance 1.
        float v = 2.0f / (1.0f + easeOut - easeIn);
        if (x < easeIn)
        {
            return (easeIn > 0.0f) ? 0.5f * v * x * x / easeIn : 0.0f;
        }
        float start = 0.5f * v * easeIn;
        if (x <= easeOut)
        {
            return start + v * (x - easeIn);
        }
        float tail = 1.0f - easeOut;
        float s = x - easeOut;
        return start + v * (easeOut - easeIn) + v * s - 0.5f * v * s * s / tail;
    }

    public static float Frac(float value)
    {
        return value - Mathf.Floor(value);
    }

    public static Vector2 Frac(Vector2 value)
    {
        return new Vector2(Frac(value.x), Frac(value.y));
    }

    public static bool InRange(int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    public static bool InRange(Vector3 value, Vector3 min, Vector3 max)
    {
        return value.x >= min.x && value.x <= max.x && value.y >= min.y && value.y <= max.y && value.z >= min.z && value.z <= max.z;
    }

    public static Vector3 Clamp(Vector3 value, Vector3 min, Vector3 max)
    {
        return new Vector3(Mathf.Clamp(value.x, min.x, max.x), Mathf.Clamp(value.y, min.y, max.y), Mathf.Clamp(value.z, min.z, max.z));
    }

    public static float Interpolate(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    public static float LerpUnclamped(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    public static float InverseLerpUnclamped(float from, float to, float value)
    {
        return (to == from) ? 0.0f : (value - from) / (to - from);
    }

    public static float InverseLerp(float from, float to, float value)
    {
        return Mathf.Clamp01(InverseLerpUnclamped(from, to, value));
    }

    // Into [0,360).
    public static float WrapAngle(float degrees)
    {
        float wrapped = degrees % 360.0f;
        return (wrapped < 0.0f) ? wrapped + 360.0f : wrapped;
    }

    // Into [0,count).
    public static int WrapInt(int value, int count)
    {
        int wrapped = value % count;
        return (wrapped < 0) ? wrapped + count : wrapped;
    }

    // (normal, distance), as shaders take a plane.
    public static Vector4 PlaneToVector(Plane plane)
    {
        return new Vector4(plane.normal.x, plane.normal.y, plane.normal.z, plane.distance);
    }
}
