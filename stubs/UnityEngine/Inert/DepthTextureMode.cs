// Stand-in for the Unity engine's DepthTextureMode (which depth textures a camera would make; flags).
namespace UnityEngine
{
	[System.Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1
	}
}
