/*
 * Each method walks its sequence once, in order, keeping a running result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods on sequences.
/// </summary>
public static class EnumerationExtensions
{
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (T item in items)
        {
            action(item);
        }
    }

    // 1 for an empty sequence.
    public static float Product(this IEnumerable<float> values)
    {
        // Starting at 1 lets the first value pass through unchanged; e.g. {2, 0.5, 3} gives 1 × 2
        // × 0.5 × 3 = 3.
        float product = 1.0f;
        foreach (float value in values)
        {
            product *= value;
        }
        return product;
    }

    // Vector3.zero for an empty sequence.
    public static Vector3 Average(this IEnumerable<Vector3> points)
    {
        Vector3 sum = Vector3.zero;
        int count = 0;
        foreach (Vector3 point in points)
        {
            sum += point;
            count++;
        }
        // Dividing only when count > 0 avoids dividing by zero; e.g. (0,0,0) and (2,4,0) average
        // to (1,2,0).
        return (count > 0) ? sum / count : Vector3.zero;
    }
}
