// Stand-in for the Unity engine's GUIStyleState: the look of an IMGUI style in one state, as set.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
		public Texture2D background { get; set; }

		internal GUIStyleState Copy()
		{
			return (GUIStyleState)MemberwiseClone();
		}
	}
}
