// Stand-in for the Unity engine's EventType (the kind of an IMGUI event), with the older lowercase name the
// game still uses.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		MouseMove,
		MouseDrag,
		KeyDown,
		KeyUp,
		ScrollWheel,
		Repaint,
		Layout,
		Used,

		[System.Obsolete("Use MouseDown instead.")]
		mouseDown = MouseDown
	}
}
