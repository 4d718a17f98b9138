// Stand-in for the Unity engine's GUIStyle. Nothing is drawn: the settings are kept and copied, and CalcSize
// measures text with a simple model (a character is 0.6 of the font size wide, a line 1.2 of it high; a fixed
// size set on the style wins).
namespace UnityEngine
{
	public class GUIStyle
	{
		private const int cDefaultFontSize = 12;

		public string name { get; set; } = string.Empty;
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public GUIStyleState normal { get; private set; } = new GUIStyleState();
		public GUIStyleState hover { get; private set; } = new GUIStyleState();
		public GUIStyleState active { get; private set; } = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
		}

		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : cDefaultFontSize;
			string[] lines = (content != null && content.text != null ? content.text : string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = System.Math.Max(longest, line.Length);
			float width = fixedWidth > 0 ? fixedWidth : longest * size * 0.6f;
			float height = fixedHeight > 0 ? fixedHeight : lines.Length * size * 1.2f;
			return new Vector2(width, height);
		}
	}
}
