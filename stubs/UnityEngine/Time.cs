// Stand-in for Unity's engine: Time. One frame is 1/50 s; scaled time follows timeScale, realtimeSinceStartup does not.
namespace UnityEngine
{
	public sealed class Time
	{
		internal const float FrameSeconds = 0.02f;
		internal static double timeD, realtimeD, fixedTimeD, levelLoadTimeD;
		internal static float scaledDelta;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time { get { return inFixedStep ? (float)fixedTimeD : (float)timeD; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
		public static float smoothDeltaTime { get { return scaledDelta; } }
		public static float unscaledDeltaTime { get { return FrameSeconds; } }
		public static float unscaledTime { get { return (float)realtimeD; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime { get; set; } = FrameSeconds;
		public static float fixedTime { get { return (float)fixedTimeD; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float realtimeSinceStartup { get { return (float)realtimeD; } }
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadTimeD); } }

		internal static void ResetClock()
		{
			timeD = realtimeD = fixedTimeD = levelLoadTimeD = 0;
			scaledDelta = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = FrameSeconds;
			frameCount = 0;
		}
	}
}
