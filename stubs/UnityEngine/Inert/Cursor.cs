// Stand-in for the Unity engine's Cursor: there is no pointer to show here, so only visible is kept.
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}
}
