// Stand-in for the Unity engine's BoxCollider: a box (center and size in its transform's space) that Physics.Raycast hits.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// The distance along the ray to where it enters the box; the ray is taken into the box's space, where the
		// distance stays that of the world ray.
		internal bool Raycast(Ray ray, out float distance)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 origin = toLocal.MultiplyPoint(ray.origin) - center;
			Vector3 direction = toLocal.MultiplyVector(ray.direction);
			float near = 0f;
			float far = float.MaxValue;
			distance = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float half = size[axis] * 0.5f;
				if (Mathf.Abs(direction[axis]) < 1e-8f)
				{
					if (Mathf.Abs(origin[axis]) > half) return false;
					continue;
				}
				float t1 = (-half - origin[axis]) / direction[axis];
				float t2 = (half - origin[axis]) / direction[axis];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return near > 0f;	// a ray that starts inside the box does not hit it
		}
	}
}
