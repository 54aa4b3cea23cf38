// Stand-in for UnityEngine.Time (Unity engine, absent here): simulated clocks advanced by the player loop, a fixed
// 1/60 s frame and a fixed step on scaled time, so that every run gives the same times.
namespace UnityEngine
{
	public static class Time
	{
		internal const double Frame = 1.0 / 60.0;
		internal static double frameNow, fixedNow, unscaledNow, levelLoad;
		internal static float frameDelta;
		internal static bool inFixedStep;

		internal static double now { get { return inFixedStep ? fixedNow : frameNow; } }

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return (float)Frame; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoad); } }
		public static float fixedTime { get { return (float)fixedNow; } }
		public static int frameCount { get; private set; }

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledNow += Frame;
			frameDelta = (float)Frame * timeScale;
			frameNow += Frame * timeScale;
		}

		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedNow + fixedDeltaTime > frameNow + 1e-6)
				return false;
			fixedNow += fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			frameNow = fixedNow = unscaledNow = levelLoad = 0;
			frameDelta = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
