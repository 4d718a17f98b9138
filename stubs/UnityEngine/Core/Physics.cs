// Stand-in for the Unity engine's Physics: ray casts against the box colliders of the loaded scenes (no rigid bodies).
namespace UnityEngine
{
	public static class Physics
	{
		// The nearest hit, in front of the ray's origin, among the enabled colliders of active objects.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			bool hit = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				float distance;
				if (box.enabled && box.Raycast(ray, out distance) && (!hit || distance < hitInfo.distance))
				{
					hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = box };
					hit = true;
				}
			}
			return hit;
		}
	}
}
