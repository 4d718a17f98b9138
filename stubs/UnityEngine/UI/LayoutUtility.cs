// Stand-in for the Unity engine's UnityEngine.UI.LayoutUtility: the sizes an object asks for along an axis
// (0 horizontal, 1 vertical), read from its LayoutElements; sizes not set count as 0, and the preferred size
// is never below the minimum.
namespace UnityEngine.UI
{
	public static class LayoutUtility
	{
		public static float GetMinSize(RectTransform rect, int axis)
		{
			return GetSize(rect, e => axis == 0 ? e.minWidth : e.minHeight);
		}

		public static float GetPreferredSize(RectTransform rect, int axis)
		{
			return System.Math.Max(GetMinSize(rect, axis), GetSize(rect, e => axis == 0 ? e.preferredWidth : e.preferredHeight));
		}

		private static float GetSize(RectTransform rect, System.Func<LayoutElement, float> property)
		{
			float size = 0;
			foreach (LayoutElement element in rect.GetComponents<LayoutElement>())
			{
				if (element.enabled && !element.ignoreLayout && property(element) >= 0)
					size = System.Math.Max(size, property(element));
			}
			return size;
		}
	}
}
