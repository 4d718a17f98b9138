// Stand-in for the Unity engine's UnityEngine.Ray (origin and normalized direction).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
		public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }

		public Vector3 GetPoint(float distance) { return mOrigin + mDirection * distance; }

		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", mOrigin, mDirection); }
	}
}
