// Stand-in for the Unity engine's UnityEngine.Random: an own xorshift128 generator with a fixed start seed so
// runs repeat (set `seed` to change it). Range(int, int) excludes max; Range(float, float) and value include it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int sSeed;

		static Random() { seed = 12345; }

		public static int seed
		{
			get { return sSeed; }
			set
			{
				sSeed = value;
				// spread the seed over the state with a 32-bit mixer; the state must not be all zero
				uint x = (uint)value;
				s0 = Mix(ref x); s1 = Mix(ref x); s2 = Mix(ref x); s3 = Mix(ref x);
				if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
			}
		}

		static uint Mix(ref uint x)
		{
			x += 0x9E3779B9u;
			uint z = x;
			z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
			z = (z ^ (z >> 13)) * 0xC2B2AE35u;
			return z ^ (z >> 16);
		}

		static uint NextUInt()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static float value { get { return NextUInt() / (float)uint.MaxValue; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(NextUInt() % (uint)((long)max - min));
			if (min > max) return min - (int)(NextUInt() % (uint)((long)min - max));
			return min;
		}
	}
}
