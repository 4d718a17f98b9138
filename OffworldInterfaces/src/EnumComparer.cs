using System;
using System.Collections.Generic;

/// <summary>
/// Equality of enum keys for dictionaries, shared as one instance per enum type.
/// </summary>
public sealed class EnumComparer<T> : IEqualityComparer<T> where T : struct, Enum
{
	public static readonly EnumComparer<T> Instance = new EnumComparer<T>();

	private EnumComparer() { }

	public bool Equals(T x, T y)
	{
		return EqualityComparer<T>.Default.Equals(x, y);
	}

	public int GetHashCode(T obj)
	{
		return EqualityComparer<T>.Default.GetHashCode(obj);
	}
}
