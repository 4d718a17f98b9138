using System.Collections.Generic;

/// <summary>
/// Extension methods on lists.
/// </summary>
public static class ListExtensions
{
    // A copy that shares no object with the original list.
    public static List<T> DeepClone<T>(this List<T> list)
    {
        return ClassUtilities.DeepClone(list);
    }

    public static bool IsEmpty<T>(this List<T> list)
    {
        return list.Count == 0;
    }

    // Cuts the list to count items or pads it with fill.
    public static void Resize<T>(this List<T> list, int count, T fill)
    {
        if (list.Count > count)
        {
            list.RemoveRange(count, list.Count - count);
        }
        while (list.Count < count)
        {
            list.Add(fill);
        }
    }
}
