// Stand-in for UnityEngine.Debug (no Unity here): log lines go to the output and to Host.Log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string inLine)
		{
			StandIn.Host.Log.Add(inLine);
			Console.Out.WriteLine(inLine);
		}

		public static void Log(object inMessage) { Write(inMessage == null ? "Null" : inMessage.ToString()); }
		public static void Log(object inMessage, Object inContext) { Log(inMessage); }
		public static void LogWarning(object inMessage) { Write("Warning: " + inMessage); }
		public static void LogError(object inMessage) { Write("Error: " + inMessage); }
		public static void LogException(Exception inException) { Write("Exception: " + inException); }
	}
}
