// Stand-in for the Unity engine's Cubemap (an environment texture asset; nothing is sampled here).
namespace UnityEngine
{
	public sealed class Cubemap : Texture
	{
	}
}
