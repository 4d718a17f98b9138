// Stand-in for the Unity engine's UnityEngine.AnimationCurve: keys sorted by time, cubic Hermite between keys
// (out-tangent of the left key, in-tangent of the right), clamped to the first/last value outside them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		readonly List<Keyframe> mKeys = new List<Keyframe>();

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) foreach (Keyframe k in keys) AddKey(k);
		}

		public Keyframe[] keys
		{
			get { return mKeys.ToArray(); }
			set { mKeys.Clear(); if (value != null) foreach (Keyframe k in value) AddKey(k); }
		}

		public int length { get { return mKeys.Count; } }

		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < mKeys.Count && mKeys[i].time < key.time) i++;
			if (i < mKeys.Count && mKeys[i].time == key.time) return -1;
			mKeys.Insert(i, key);
			return i;
		}

		/// <summary>
		/// Outside the keys this always clamps. Unity does so only under its default wrap modes;
		/// its preWrapMode and postWrapMode, absent here, can also loop or ping-pong.
		/// </summary>
		public float Evaluate(float time)
		{
			int n = mKeys.Count;
			if (n == 0) return 0f;
			if (n == 1 || time <= mKeys[0].time) return mKeys[0].value;
			if (time >= mKeys[n - 1].time) return mKeys[n - 1].value;
			int i = 1;
			while (mKeys[i].time < time) i++;
			Keyframe a = mKeys[i - 1], b = mKeys[i];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
