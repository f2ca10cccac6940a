// Stand-in for UnityEngine.Screen (no Unity here): a size the host may set, and the sleep setting.
namespace UnityEngine
{
	public static class Screen
	{
		// Unity's SleepTimeout.SystemSetting.
		const int kSystemSetting = -2;

		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = kSystemSetting;

		internal static void StandInReset()
		{
			width = 1280;
			height = 720;
			sleepTimeout = kSystemSetting;
		}
	}
}
