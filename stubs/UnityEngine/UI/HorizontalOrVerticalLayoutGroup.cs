// Stand-in for the Unity engine's UnityEngine.UI.HorizontalOrVerticalLayoutGroup: spacing and expansion
// settings, as set.
namespace UnityEngine.UI
{
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
	}
}
