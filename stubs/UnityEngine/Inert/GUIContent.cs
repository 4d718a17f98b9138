// Stand-in for the Unity engine's GUIContent: the text of an IMGUI control, as set.
namespace UnityEngine
{
	public class GUIContent
	{
		public static GUIContent none
		{
			get { return new GUIContent(string.Empty); }
		}

		public string text { get; set; }

		public GUIContent()
		{
			text = string.Empty;
		}

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
