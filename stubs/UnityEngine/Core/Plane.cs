// Stand-in for the Unity engine's UnityEngine.Plane (normal and distance from the origin; ray casts).
using System;

namespace UnityEngine
{
	public struct Plane
	{
		Vector3 mNormal;
		float mDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			mNormal = Vector3.Normalize(inNormal);
			mDistance = -Vector3.Dot(mNormal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			mNormal = Vector3.Normalize(inNormal);
			mDistance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			mNormal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
			mDistance = -Vector3.Dot(mNormal, a);
		}

		public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
		public float distance { get { return mDistance; } set { mDistance = value; } }

		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, mNormal);
			float ndot = -Vector3.Dot(ray.origin, mNormal) - mDistance;
			if (Math.Abs(vdot) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
