// Stand-in for UnityEngine.PlayerPrefs (no Unity here): kept in memory; loaded from and saved to a file when
// the host names one (Host.PrefsFile).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues = new Dictionary<string, object>();
		internal static string sFile;

		static T Get<T>(string inKey, T inDefault)
		{
			object v;
			return sValues.TryGetValue(inKey, out v) && v is T ? (T)v : inDefault;
		}

		public static int GetInt(string inKey, int inDefault = 0) { return Get(inKey, inDefault); }
		public static float GetFloat(string inKey, float inDefault = 0f) { return Get(inKey, inDefault); }
		public static string GetString(string inKey, string inDefault = "") { return Get(inKey, inDefault); }
		public static void SetInt(string inKey, int inValue) { sValues[inKey] = inValue; }
		public static void SetFloat(string inKey, float inValue) { sValues[inKey] = inValue; }
		public static void SetString(string inKey, string inValue) { sValues[inKey] = inValue; }
		public static bool HasKey(string inKey) { return sValues.ContainsKey(inKey); }

		// One line a value: type, key and value separated by tabs (keys and strings escaped).
		public static void Save()
		{
			// When no prefs file has been named, this stub's Save writes nothing and the values
			// live only in memory, unlike Unity, which writes the prefs to the platform's own
			// storage.
			if( sFile == null )
				return;
			List<string> lines = new List<string>();
			foreach( KeyValuePair<string, object> kv in sValues )
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(value));
			}
			File.WriteAllLines(sFile, lines);
		}

		internal static void Load(string inFile)
		{
			sFile = inFile;
			sValues.Clear();
			if( inFile == null || !File.Exists(inFile) )
				return;
			foreach( string line in File.ReadAllLines(inFile) )
			{
				string[] p = line.Split('\t');
				if( p.Length != 3 )
					continue;
				string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
				if( p[0] == "i" )
					sValues[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if( p[0] == "f" )
					sValues[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					sValues[key] = value;
			}
		}

		internal static void StandInReset() { Load(null); }
	}
}
