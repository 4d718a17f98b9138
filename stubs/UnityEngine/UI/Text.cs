// Stand-in for the Unity engine's UnityEngine.UI.Text: the string and its font settings, as set; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		private string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
	}
}
