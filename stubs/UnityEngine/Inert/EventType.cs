// Stand-in for the Unity engine's EventType (the kind of an IMGUI event); the mouse-down value goes by the older
// lowercase name the game uses.
namespace UnityEngine
{
	public enum EventType
	{
		mouseDown,
		MouseUp,
		MouseMove,
		MouseDrag,
		KeyDown,
		KeyUp,
		ScrollWheel,
		Repaint,
		Layout,
		Used
	}
}
