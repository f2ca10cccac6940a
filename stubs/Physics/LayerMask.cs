// Stand-in for UnityEngine.LayerMask (no Unity here): the layer table (names of the 32 layers) the host sets.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] sNames = new string[32];

		static LayerMask() { StandInReset(); }

		/// Back to Unity's built-in layers only; the project's user layers are set again by the host.
		internal static void StandInReset()
		{
			Array.Clear(sNames, 0, sNames.Length);
			sNames[0] = "Default";
			sNames[1] = "TransparentFX";
			sNames[2] = "Ignore Raycast";
			sNames[4] = "Water";
			sNames[5] = "UI";
		}

		internal static void SetLayerName(int inLayer, string inName) { sNames[inLayer] = inName; }

		public static int NameToLayer(string layerName)
		{
			for( int i = 0; i < sNames.Length; i++ )
				if( !string.IsNullOrEmpty(sNames[i]) && sNames[i] == layerName )
					return i;
			return -1;
		}


		public static int GetMask(params string[] layerNames)
		{
			if( layerNames == null )
				throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach( string n in layerNames )
			{
				int layer = NameToLayer(n);
				if( layer != -1 )
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
