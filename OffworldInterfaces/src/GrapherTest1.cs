/*
 * Draws a chosen function as editor gizmos in the object's local space: a gray 30-unit square
 * frame, a lighter grid and a red polyline. The function enum indexes a static delegate table, and
 * a and b are passed to every entry, though only Ease and PerlinNoise use them. Inputs are scaled
 * by domain and outputs divided by range so the curve fits the square.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class GrapherTest1 : MonoBehaviour {
    public enum FunctionOption {
        Zero,
        Linear,
        Quadratic,
        Sine,
        Ease,
        Smoothstep,
        PerlinNoise
    };

    private delegate float FunctionDelegate(float x, float a, float b);
    /// <summary>
    /// Indexed by casting FunctionOption to int, so this order must match the enum; an option
    /// without an entry here throws IndexOutOfRangeException when drawing.
    /// </summary>
    private static FunctionDelegate[] functionDelegates = {
        Zero,
        Linear,
        Quadratic,
        Sine,
        Ease,
        Smoothstep,
        PerlinNoise
    };

    /// <summary>
    /// Zero function.
    /// </summary>
    /// <returns>0</returns>
    private static float Zero(float x, float a, float b) {
        return 0;
    }

    /// <summary>
    /// Linear function.
    /// </summary>
    /// <returns>Linear in the range of 0..1.</returns>
    private static float Linear(float x, float a, float b) {
        return x;
    }

    /// <summary>
    /// The quadratic function.
    /// </summary>
    /// <returns>A quadratic in the range of 0..1 <c>(2x - 1)^2</c>.</returns>
    private static float Quadratic(float x, float a, float b) {
        // Remaps 0..1 to -1..1 before squaring, giving 1 at both ends and 0 at x = 0.5; for
        // example x = 0.25 becomes -0.5 and returns 0.25.
        x = 2 * x - 1;
        return x * x;
    }

    /// <summary>
    /// The sine wave.
    /// </summary>
    /// <returns>A sine function with a period mapped to the unit interval.</returns>
    private static float Sine(float x, float a, float b) {
        // Adding Time.time shifts the phase as time advances, and halving then adding 0.5 keeps
        // the output within 0..1.
        return 0.5f * Mathf.Sin(2 * Mathf.PI * x + Time.time) + 0.5f;
    }

    /// <summary>
    /// Ease in out interpolation from a to b.
    /// </summary>
    private static float Ease(float x, float a, float b) {
        return MathUtilities.EaseInOut(a, b, x);
    }

    /// <summary>
    /// Smoothstep interpolation.
    /// </summary>
    private static float Smoothstep(float x, float a, float b) {
        return MathUtilities.SmoothStep(0.0f, 1.0f, x);
    }

    /// <summary>
    /// Generates Perlin noise.
    /// </summary>
    private static float PerlinNoise(float x, float a, float b) {
        return Mathf.PerlinNoise(x + a, b);
    }

    public FunctionOption function;

    [Range(0.0f, 10.0f)]
    public float a;

    [Range(0.0f, 10.0f)]
    public float b = 1.0f;

    [Range(2, 1000)]
    public int resolution = 100;

    [Range(0.1f, 10.0f)]
    public float domain = 1.0f;

    [Range(0.1f, 10.0f)]
    public float range = 1.0f;

    void OnDrawGizmos() {
        const float scale = 30.0f;

        Gizmos.color = Color.gray;
        Gizmos.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(Vector3.right * scale));
        Gizmos.DrawLine(transform.TransformPoint(Vector3.zero), transform.TransformPoint(Vector3.up * scale));
        Gizmos.DrawLine(transform.TransformPoint(Vector3.right * scale), transform.TransformPoint((Vector3.right + Vector3.up) * scale));
        Gizmos.DrawLine(transform.TransformPoint(Vector3.up * scale), transform.TransformPoint((Vector3.right + Vector3.up) * scale));

        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        // Vertical grid lines fall every 1/domain of the square, so domain 4 draws them at 0,
        // 0.25, 0.5 and 0.75.
        for (float x = 0.0f; x < 1.0f; x = x + 1.0f / domain) {
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(x, 0.0f, 0.0f) * scale), transform.TransformPoint(new Vector3(x, 1.0f, 0.0f) * scale));
        }

        for (float y = 0.0f; y < 1.0f; y = y + 1.0f / range) {
            Gizmos.DrawLine(transform.TransformPoint(new Vector3(0.0f, y, 0.0f) * scale), transform.TransformPoint(new Vector3(1.0f, y, 0.0f) * scale));
        }

        // resolution counts sample points, so there is one segment fewer; resolution 100 draws 99
        // segments.
        int steps = resolution - 1;

        Gizmos.color = Color.red;

        FunctionDelegate f = functionDelegates[(int) function];

        for (int i = 0; i < steps; i++) {
            float x0 = (float) i / (float) steps;
            float x1 = (float) (i + 1) / (float) steps;

            // Inputs span 0..domain and outputs are divided by range, so a value equal to range
            // lands on the top edge.
            float y0 = f(x0 * domain, a, b) / range;
            float y1 = f(x1 * domain, a, b) / range;

            Vector3 p0 = new Vector3(x0, y0, 0.0f);
            Vector3 p1 = new Vector3(x1, y1, 0.0f);

            Gizmos.DrawLine(transform.TransformPoint(p0 * scale), transform.TransformPoint(p1 * scale));
        }
    }
}
