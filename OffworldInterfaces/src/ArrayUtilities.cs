/*
 * Generic helpers for plain arrays: filling, resizing, copying, comparing, formatting and swapping
 * elements in place.
 */
using UnityEngine;
using System.Linq;

public static class ArrayUtilities
{

    public static void Fill<T>(T[] array, T value)
    {
        for(int i = 0; i < array.Length; i++)
            array[i] = value;
    }

    public static void SetSize<T>(ref T[] array, int size)
    {
        // Reallocates only when null or a different length, so a same-size array keeps its
        // contents while a resized one comes back with default values.
        if(array == null || array.Length != size)
			array = new T[size];
    }

    public static void Copy<T>(T[] source, T[] destination)
    {
        // Copies source.Length elements, so destination must be at least that long.
        System.Array.Copy(source, destination, source.Length);
    }

    public static bool Equals<T>(T[] lhs, T[] rhs)
    {
        // Same reference, including both null, counts as equal; otherwise elements are compared
        // pairwise in order.
        if(lhs == rhs)
			return true;
		if(lhs == null || rhs == null)
			return false;
        return lhs.SequenceEqual(rhs);
    }

    public static string ToString<T>(T[] array)
    {
        string strArray = string.Empty;
        foreach(T element in array)
        {
            if(strArray.Length == 0)
                strArray += "{" + element;
            else
                strArray += ", " + element;
        }
        strArray += "}";
        return strArray;
    }

    public static void Swap<T>(T[] array, int index1, int index2)
    {
        T temp = array[index1];
        array[index1] = array[index2];
        array[index2] = temp;
    }

	public static bool IsEmpty<T>(this T[] array)
	{
		// A null array throws here rather than counting as empty.
		return array.Length == 0;
	}
}
