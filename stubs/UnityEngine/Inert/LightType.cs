// Stand-in for the Unity engine's LightType.
namespace UnityEngine
{
	public enum LightType
	{
		Spot,
		Directional,
		Point
	}
}
