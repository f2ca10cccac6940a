// Stand-in for UnityEngine.Input (no Unity here): keys, axes and the device tilt, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		internal static HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		internal static Dictionary<string, float> sAxes = new Dictionary<string, float>();

		public static Vector3 acceleration { get; internal set; }
		public static bool GetKeyDown(KeyCode inKey) { return sDown.Contains(inKey); }
		public static bool GetKeyUp(KeyCode inKey) { return sUp.Contains(inKey); }

		/// <summary>
		/// An axis that was never set gives 0 in this stub, while Unity throws for an axis that is
		/// missing from its input settings.
		/// </summary>
		public static float GetAxis(string inName)
		{
			float v;
			return sAxes.TryGetValue(inName, out v) ? v : 0f;
		}

		internal static void EndFrame()
		{
			sDown.Clear();
			sUp.Clear();
		}

		internal static void StandInReset()
		{
			EndFrame();
			sAxes.Clear();
			acceleration = Vector3.zero;
		}
	}
}
