/*
 * DeepClone hands Clone one dictionary, keyed by reference identity, that maps each original to
 * its copy, so an object reached twice is copied once and a cycle ends instead of recursing
 * forever. Arrays get a new array of the same element type, filled element by element. Other
 * objects get a shallow MemberwiseClone whose fields are then replaced by their clones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Copies an object graph field by field, so the copy shares no object with the original
/// (strings and other immutable values excepted).
/// </summary>
public static class ClassUtilities
{
    static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    public static T DeepClone<T>(T source)
    {
        return (T)Clone(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
    }

    static object Clone(object source, Dictionary<object, object> copies)
    {
        if (source == null)
        {
            return null;
        }
        Type type = source.GetType();
        if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
        {
            return source;
        }
        object copy;
        if (copies.TryGetValue(source, out copy))
        {
            return copy;
        }
        if (type.IsArray)
        {
            Array array = (Array)source;
            Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
            // Registered before the elements are cloned, so an element that refers back to this
            // array receives the copy.
            copies[source] = arrayCopy;
            for (int i = 0; i < array.Length; i++)
            {
                arrayCopy.SetValue(Clone(array.GetValue(i), copies), i);
            }
            return arrayCopy;
        }
        copy = sMemberwiseClone.Invoke(source, null);
        copies[source] = copy;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Reads the shallow copy, which still holds the original's references, and swaps
                // each for its clone; DeclaredOnly plus the base-type walk visits each inherited
                // private field once.
                field.SetValue(copy, Clone(field.GetValue(copy), copies));
            }
        }
        return copy;
    }
}
