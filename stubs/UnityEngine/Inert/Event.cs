// Stand-in for the Unity engine's Event (the IMGUI event being handled). No input reaches IMGUI here, so
// current is one Layout event whose fields keep what is set on them.
namespace UnityEngine
{
	public class Event
	{
		public static Event current { get; set; } = new Event();

		public EventType type { get; set; } = EventType.Layout;
		public Vector2 mousePosition { get; set; }
		public KeyCode keyCode { get; set; }

		// The type before any control marked the event used; nothing uses events here, so it is type.
		public EventType rawType
		{
			get { return type; }
		}
	}
}
