// Stand-in for the Unity engine's Profiler: samples are only counted open and closed, nothing is measured.
namespace UnityEngine
{
	public static class Profiler
	{
		public static int openSamples { get; private set; }

		public static void BeginSample(string name) { openSamples++; }

		public static void EndSample() { openSamples--; }
	}
}
