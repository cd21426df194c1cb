// Stand-in for Unity's engine: Time. One frame is 1/50 s; scaled time follows timeScale.
namespace UnityEngine
{
	public sealed class Time
	{
		/// <summary>
		/// Each frame advances a fixed 0.02 s; Unity's deltaTime follows real elapsed time instead.
		/// </summary>
		internal const float FrameSeconds = 0.02f;
		internal static double timeD, fixedTimeD;
		internal static float scaledDelta;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time { get { return inFixedStep ? (float)fixedTimeD : (float)timeD; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static float fixedDeltaTime { get; set; } = FrameSeconds;
		public static int frameCount { get; internal set; }

		internal static void ResetClock()
		{
			timeD = fixedTimeD = 0;
			scaledDelta = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = FrameSeconds;
			frameCount = 0;
		}
	}
}
