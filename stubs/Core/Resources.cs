// Stand-in for UnityEngine.Resources (no Unity here): loads the prefab templates and assets that the host
// registered by their Resources path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Func<Object>> sMakers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		public static Object Load(string inPath)
		{
			Object o;
			if( sLoaded.TryGetValue(inPath, out o) && o )
				return o;
			Func<Object> make;
			if( !sMakers.TryGetValue(inPath, out make) )
				return null;
			Engine.sBuildingAsset++;
			try { o = make(); }
			finally { Engine.sBuildingAsset--; }
			if( o != null && o.name == "" )
				o.name = inPath.Substring(inPath.LastIndexOf('/') + 1);
			sLoaded[inPath] = o;
			return o;
		}

		public static void UnloadUnusedAssets() {}

		internal static void StandInReset()
		{
			sMakers.Clear();
			sLoaded.Clear();
		}
	}
}
