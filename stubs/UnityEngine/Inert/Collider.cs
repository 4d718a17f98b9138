// Stand-in for the Unity engine's Collider: the base of the colliders Physics.Raycast hits (BoxCollider).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
