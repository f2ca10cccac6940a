// Stand-in for UnityEngine.Time (no Unity here): game time advanced by the engine loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }

		internal static void StandInReset()
		{
			time = 0f;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
