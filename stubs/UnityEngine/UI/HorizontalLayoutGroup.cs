// Stand-in for the Unity engine's UnityEngine.UI.HorizontalLayoutGroup. Nothing is drawn, so its settings are only
// kept; the layout passes place nothing.
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override void CalculateLayoutInputVertical() { }
		public override void SetLayoutHorizontal() { }
		public override void SetLayoutVertical() { }
	}
}
