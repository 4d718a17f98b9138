// Stand-in for the Unity engine's TextureWrapMode (what a texture gives outside 0..1).
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}
}
