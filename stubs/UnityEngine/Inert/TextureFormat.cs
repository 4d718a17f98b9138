// Stand-in for the Unity engine's TextureFormat (the pixel layouts the game asks for).
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32,
		ARGB32
	}
}
