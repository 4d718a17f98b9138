// Stand-in for the Unity engine's UnityEngine.Time. Driven by EngineLoop with a simulated frame time
// (EngineLoop.FrameTime), so runs repeat exactly; realtimeSinceStartup is the simulated unscaled time too.
// During FixedUpdate, time and deltaTime are the fixed-step values, as in the engine.
namespace UnityEngine
{
	public static class Time
	{
		static double sTime;
		static float sDeltaTime;
		static double sUnscaledTime;
		static float sUnscaledDeltaTime;
		static double sFixedTime;
		static bool sInFixedStep;
		static float sTimeScale = 1f;

		public static float time { get { return (float)(sInFixedStep ? sFixedTime : sTime); } }
		public static float deltaTime { get { return sInFixedStep ? fixedDeltaTime : sDeltaTime; } }
		public static float unscaledTime { get { return (float)sUnscaledTime; } }
		public static float unscaledDeltaTime { get { return sUnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)sUnscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.333333343f;
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			sUnscaledDeltaTime = frameTime;
			sUnscaledTime += frameTime;
			sDeltaTime = Mathf.Min(frameTime, maximumDeltaTime) * sTimeScale;
			sTime += sDeltaTime;
		}

		// one more fixed step is due while the fixed clock trails the frame clock
		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || sFixedTime + fixedDeltaTime > sTime + 1e-5f) { sInFixedStep = false; return false; }
			sFixedTime += fixedDeltaTime;
			sInFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() { sInFixedStep = false; }

		// a fresh clock for another start in the same process (EngineLoop.Reset)
		internal static void Reset()
		{
			sTime = sUnscaledTime = sFixedTime = 0;
			sDeltaTime = sUnscaledDeltaTime = 0f;
			sInFixedStep = false;
			sTimeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.333333343f;
			frameCount = 0;
		}
	}
}
