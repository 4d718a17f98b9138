using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Sequence helpers.
/// </summary>
public static class EnumerableUtilities
{
    public static void ForEach<T>(IEnumerable<T> items, Action<T> action)
    {
        foreach (T item in items)
        {
            action(item);
        }
    }

    // Every value of the enum, in declaration order.
    public static IEnumerable<T> EnumValues<T>()
    {
        return Enum.GetValues(typeof(T)).Cast<T>();
    }

    // Every (a, b) with a from first and b from second.
    public static IEnumerable<Pair<A, B>> AllPairs<A, B>(IEnumerable<A> first, IEnumerable<B> second)
    {
        foreach (A a in first)
        {
            foreach (B b in second)
            {
                yield return new Pair<A, B>(a, b);
            }
        }
    }
}
