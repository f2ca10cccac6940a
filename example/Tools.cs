using System;
using UnityEngine;
using UnityEngine.StandIn;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The project's parts that no game scene uses: the Tools scene (after Results in the build order) holds a
	/// NoMeshBirail, a NoMeshPlane and a CarExplosion; the `data` and `lan` commands do what a scene with remote data and a LAN
	/// menu would.
	/// </summary>
	public static class Tools
	{
		public static void Scene()
		{
			// A straight ribbon between two rails 10 apart and 20 long, built in the editor pass.
			NoMeshBirail birail = Obj("Birail", typeof(NoMeshBirail)).Get<NoMeshBirail>();
			birail.mType = NoMeshBirail.Type.kUserDefined;
			birail.mInsideSpline = Spline(birail.transform, "Inside", new Vector3(5f, 0f, 0f), new Vector3(5f, 0f, 20f));
			birail.mOutsideSpline = Spline(birail.transform, "Outside", new Vector3(-5f, 0f, 0f), new Vector3(-5f, 0f, 20f));
			birail.mProfileSpline = Spline(birail.transform, "Profile", new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f));
			birail.mRows = 5;

			// A 4 x 3 grid of 2-unit quads, built by its own Start.
			NoMeshPlane plane = Obj("Plane", typeof(NoMeshPlane)).Get<NoMeshPlane>();
			plane.mColums = 4;
			plane.mRows = 3;
			plane.mSize = 2f;

			// An explosion, inactive until played, its particles its first child; the scene's sounds (Game/Sounds).
			GameObject explosion = Obj("Explosion", Obj("Car").T(), typeof(CarExplosion));
			Obj("Particles", explosion.T(), typeof(ParticleSystem));
			explosion.SetActive(false);
			Obj("Sounds", typeof(GameSounds));
		}

		/// <summary>A straight spline: two control points, their handles a third of the way along.</summary>
		static NoSpline Spline(Transform inParent, string inName, Vector3 inFrom, Vector3 inTo)
		{
			NoSpline spline = Obj(inName, inParent, typeof(NoSpline)).Get<NoSpline>();
			Vector3 third = (inTo - inFrom) / 3f;
			foreach( Vector3 p in new[] { inFrom, inTo } )
			{
				Transform root = Place("Point", spline.transform, p, Quaternion.identity).T();
				spline.points.Add(new NoSplinePoint {
					mRoot = root,
					mHandle0 = Place("In", root, p - third, Quaternion.identity).T(),
					mHandle1 = Place("Out", root, p + third, Quaternion.identity).T() });
			}
			return spline;
		}

		/// <summary>`data XML TAG TYPE`: a NoNetworkLoadData fetching XML (logged) and a NoNetworkDataStat applying TAG
		/// to the stat of that name and TYPE (int, float, string or bool); prints the stat once the fetch is done.</summary>
		public static void Data(string inXml, string inTag, string inType)
		{
			GameObject go = Obj("Data", typeof(NoNetworkLoadData));
			NoNetworkLoadData load = go.Get<NoNetworkLoadData>();
			load.mXML = inXml;
			load.mIsDebug = true;
			NoNetworkDataStat stat = Obj(inTag, go.T(), typeof(NoNetworkDataStat)).Get<NoNetworkDataStat>();
			stat.mTag = inTag;
			NoStats stats = NoStats.Instance();
			Func<object> value;
			switch( inType )
			{
				case "int": stat.mIntStat = stats.GetIntStat(inTag); value = () => stat.mIntStat.value; break;
				case "float": stat.mFloatStat = stats.GetFloatStat(inTag); value = () => stat.mFloatStat.value; break;
				case "string":
					stat.mStringStat = go.AddComponent<NoStatString>();
					stat.mStringStat.mName = inTag;
					value = () => PlayerPrefs.GetString(inTag);
					break;
				case "bool": stat.mBoolStat = stats.GetBoolStat(inTag); value = () => stat.mBoolStat.value; break;
				default:
					UnityEngine.Object.DestroyImmediate(go);
					throw new ArgumentException("a stat is int, float, string or bool, not " + inType);
			}
			Host.Run(0.1f);
			Console.Out.WriteLine("Stat " + inTag + ": " + value());
		}

		/// <summary>`lan ADDRESS`: a LAN game as a menu would start it: NoNetwork's server on the port that
		/// NoNetworkClient connects to, then its client, with ADDRESS as its server's address; the menu logs
		/// NoNetwork's started and connected events.</summary>
		public static void Lan(string inAddress)
		{
			NoNetwork network = NoNetwork.sInstance;
			if( network == null )
			{
				network = Obj("Network", typeof(NoNetwork), typeof(NoNetworkServer), typeof(NoNetworkClient)).Get<NoNetwork>();
				network.HandleServerStarted += () => Debug.Log("LAN: server started");
				network.HandleClientConnected += () => Debug.Log("LAN: client connected");
			}
			network.GetComponent<NoNetworkClient>().mServerIP = inAddress;
			network.FireStartServer("JetSki", "Race", 4, 25000);
			network.FireStartClient("JetSki");
		}
	}
}
