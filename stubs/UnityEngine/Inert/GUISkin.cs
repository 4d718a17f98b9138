// Stand-in for the Unity engine's GUISkin: the set of IMGUI styles, each a plain style named after its
// control; the scrollbars are given a fixed thickness.
namespace UnityEngine
{
	public sealed class GUISkin : ScriptableObject
	{
		private const float cScrollbarThickness = 15;

		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
		public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle { name = "horizontalscrollbar", fixedHeight = cScrollbarThickness };
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { name = "verticalscrollbar", fixedWidth = cScrollbarThickness };
	}
}
