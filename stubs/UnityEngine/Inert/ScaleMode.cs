// Stand-in for the Unity engine's ScaleMode (how GUI.DrawTexture fits a texture in its rectangle).
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}
}
