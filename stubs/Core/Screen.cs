// Stand-in for UnityEngine.Screen (no Unity here): a size the host may set, and the sleep setting.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void StandInReset()
		{
			width = 1280;
			height = 720;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
