using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Extension methods on dictionaries.
/// </summary>
public static class DictionaryExtensions
{
    // Removes every entry the predicate matches; returns how many were removed.
    public static int RemoveAll<K, V>(this Dictionary<K, V> dictionary, Func<KeyValuePair<K, V>, bool> predicate)
    {
        List<K> keys = dictionary.Where(predicate).Select(pair => pair.Key).ToList();
        foreach (K key in keys)
        {
            dictionary.Remove(key);
        }
        return keys.Count;
    }
}
