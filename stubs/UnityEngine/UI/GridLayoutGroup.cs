// Stand-in for the Unity engine's UnityEngine.UI.GridLayoutGroup. Nothing is drawn, so its cell size and
// spacing are only kept; the layout passes place nothing.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }

		public override void CalculateLayoutInputVertical() { }
		public override void SetLayoutHorizontal() { }
		public override void SetLayoutVertical() { }
	}
}
