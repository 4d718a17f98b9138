namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Helpers for lists compared, hashed and printed by their elements.
	/// </summary>
	public static class ListUtilities
	{
		public static void Swap<T>(List<T> list, int iIndex1, int iIndex2)
		{
			T temp = list[iIndex1];
			list[iIndex1] = list[iIndex2];
			list[iIndex2] = temp;
		}

		/// <summary>
		/// Same length and equal elements in the same order.
		/// </summary>
		public static bool Equals<T>(List<T> listA, List<T> listB)
		{
			return listA.Count == listB.Count && listA.SequenceEqual(listB);
		}

		public static int GetHashCode<T>(List<T> list)
		{
			int iHash = 17;
			foreach (T element in list)
			{
				iHash = iHash * 31 + EqualityComparer<T>.Default.GetHashCode(element);
			}
			return iHash;
		}

		/// <summary>
		/// The elements in brackets, separated by commas: "[a, b, c]".
		/// </summary>
		public static string ToString<T>(List<T> list)
		{
			return "[" + string.Join(", ", list) + "]";
		}
	}
}
