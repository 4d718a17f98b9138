// Stand-in for the Unity engine's Collider. There is no physics world here, so nothing collides with it.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
