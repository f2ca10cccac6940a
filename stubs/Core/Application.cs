// Stand-in for UnityEngine.Application (no Unity here): level loading at the end of the frame, Quit, OpenURL
// (logged) and the player's settings, which the host sets.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isEditor { get; internal set; }
		public static bool isPlaying { get; internal set; } = true;
		/// <summary>
		/// Settable here and defaults to LinuxPlayer; Unity's platform is read-only.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string inName) { Engine.sPendingLevel = inName; }
		public static void LoadLevel(int inIndex) { Engine.sPendingLevel = Engine.SceneName(inIndex); }

		public static void Quit() { Engine.sQuit = true; }
		/// <summary>
		/// Only logs the link; Unity opens it in the system's handler.
		/// </summary>
		public static void OpenURL(string inUrl) { Debug.Log("OpenURL: " + inUrl); }

		internal static void StandInReset()
		{
			isEditor = false;
			isPlaying = true;
			platform = RuntimePlatform.LinuxPlayer;
			targetFrameRate = -1;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevel = -1;
			loadedLevelName = "";
		}
	}
}
