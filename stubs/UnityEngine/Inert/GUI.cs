// Stand-in for the Unity engine's GUI (immediate-mode GUI). Nothing is drawn. A button is clicked in the OnGUI of
// the frame in which the left mouse button (Input) is released inside it; the first such button takes the release,
// and later calls of that frame no longer see it. Every other control hands back the value it was given; colour,
// enabled, the skin and the focus are kept.
namespace UnityEngine
{
	public static class GUI
	{
		private static GUISkin s_Skin;
		private static string s_NextControlName = string.Empty;
		private static bool s_ReleaseTaken;

		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null)
					s_Skin = new GUISkin();
				return s_Skin;
			}
			set { s_Skin = value; }
		}

		// The name given to the next control, and the name of the focused one.
		internal static string focusedControl { get; private set; } = string.Empty;

		public static void SetNextControlName(string name) { s_NextControlName = name; }
		public static void FocusControl(string name) { focusedControl = name; }

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, GUIContent content) { }

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(position); }

		// GUI coordinates run from the top of the screen, the mouse's from the bottom.
		static bool Clicked(Rect position)
		{
			if (s_ReleaseTaken || !enabled || !Input.GetMouseButtonUp(0) || !position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				return false;
			s_ReleaseTaken = true;
			return true;
		}

		// a frame's OnGUI calls begin with the mouse's release not yet taken (EngineLoop)
		internal static void BeginFrame() { s_ReleaseTaken = false; }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return scrollPosition;
		}

		public static void EndScrollView() { }

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) { return value; }
		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return value; }

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount) { return selected; }
	}
}
