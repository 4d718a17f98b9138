// Stand-in for the Unity engine's UnityEngine.UI.VerticalLayoutGroup. Nothing is drawn, so its settings are only
// kept; the layout passes place nothing.
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		public override void CalculateLayoutInputVertical() { }
		public override void SetLayoutHorizontal() { }
		public override void SetLayoutVertical() { }
	}
}
