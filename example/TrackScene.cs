using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The six track scenes share one placeholder track: a flat closed loop (a circle driven clockwise,
	/// starting at (-R, 0, 0) heading +z) swept from splines by NoMeshRail in the editor pass, where its
	/// NoMeshSmoothCollider is Init'ed and its TrackLine measured; ten spawn points just ahead of the
	/// finish line, the tutorial spawns, and /Ocean below.
	/// </summary>
	public static class TrackScene
	{
		public static readonly string[] kNames = { "Oval", "Infinity", "OvalUp", "LoopForest", "Cliff", "Peak" };

		public const float kRadius = 150f;
		public const float kHalfWidth = 20f;
		public static readonly float kLength = 2f * Mathf.PI * kRadius;

		/// <summary>World point s units along the loop's centre line and inLateral to its right.</summary>
		public static Vector3 Loop(float inS, float inLateral = 0f)
		{
			float a = inS / kRadius;
			return new Vector3(-kRadius * Mathf.Cos(a), 0f, kRadius * Mathf.Sin(a)) + Right(inS) * inLateral;
		}

		public static Vector3 Forward(float inS) { float a = inS / kRadius; return new Vector3(Mathf.Sin(a), 0f, Mathf.Cos(a)); }
		static Vector3 Right(float inS) { return Vector3.Cross(Vector3.up, Forward(inS)); }
		static Quaternion Facing(float inS) { return Quaternion.LookRotation(Forward(inS)); }

		public static void Build()
		{
			Obj("Game", typeof(Game), typeof(GameRace), typeof(GameGates), typeof(GameCountdown), typeof(GamePlace),
				typeof(GameQuit), typeof(GameReset), typeof(GameAnalytics), typeof(GameSounds))
				.Get<GameRace>().mLapOverride = RaceSchedule.kRaceLengths[0];
			Track();

			// Ten start positions, two abreast, just ahead of the finish line.
			SpawnRacers spawn = Place("SpawnRacers", null, Loop(0f), Facing(0f), typeof(SpawnRacers)).Get<SpawnRacers>();
			for( int i = 0; i < RaceSchedule.kRacerCount; i++ )
				Place("Spawn" + i, spawn.transform, Loop(5f + 6f * (i / 2), i % 2 == 0 ? -5f : 5f), Facing(0f));
			Transform tutorial = Obj("Tutorial").T();
			spawn.mIsTutorialCheck = true;
			spawn.mTutorialTrans0 = Place("Player", tutorial, Loop(17f), Facing(0f)).T();
			spawn.mTutorialTrans1 = Place("Follower", tutorial, Loop(29f), Facing(0f)).T();

			// The finish line just behind the grid, deep enough that no step jumps it.
			GameObject finish = Place("Finish", null, Loop(-3f), Facing(0f), typeof(BoxCollider), typeof(Item), typeof(ItemTrigger));
			Trigger(finish, new Vector3(2f * kHalfWidth + 10f, 10f, 8f), new Vector3(0f, 3f, 0f), ItemTrigger.Type.kFinish);

			Obj("Ocean").T().position = new Vector3(0f, -10f, 0f);

			// What the author's editor did before saving the scene: build the mesh, Init the smooth
			// collider and measure the track line.
			Host.EditorPass();
		}

		/// <summary>The object's box as an item trigger of that type.</summary>
		public static void Trigger(GameObject inGo, Vector3 inSize, Vector3 inCenter, ItemTrigger.Type inType)
		{
			BoxCollider box = inGo.Get<BoxCollider>();
			box.isTrigger = true;
			box.size = inSize;
			box.center = inCenter;
			inGo.Get<ItemTrigger>().mType = inType;
		}

		static void Track()
		{
			GameObject track = Obj("Track", typeof(Track), typeof(TrackLineGroup), typeof(TrackVis));
			Mesh mesh = new Mesh();
			mesh.name = "Track";

			GameObject col = Obj("Col", track.T(), typeof(MeshFilter), typeof(MeshCollider), typeof(NoMeshRail), typeof(NoMeshSmoothCollider));
			col.layer = LayerMask.NameToLayer("Ground");
			col.Get<MeshFilter>().sharedMesh = mesh;
			col.Get<MeshCollider>().sharedMesh = mesh;
			NoMeshRail rail = col.Get<NoMeshRail>();
			rail.mType = NoMeshRail.Type.kUserDefined;
			rail.mPathSpline = Path(track.T());
			rail.mProfileSpline = Profile(track.T());
			rail.mRows = 101;
			rail.mColums = 5;

			TrackLine line = Obj("TrackLine", track.T(), typeof(TrackLine)).Get<TrackLine>();
			line.mSmoothCollider = col.Get<NoMeshSmoothCollider>();
			List<TrackLine.Point> points = new List<TrackLine.Point>();
			for( int i = 0; i <= 4; i++ )
				points.Add(new TrackLine.Point { mV = i / 4f, mWidthLeft = 0.45f, mWidthRight = 0.45f });
			line.mPoints = points.ToArray();

			GameObject vis = Obj("Vis", track.T(), typeof(MeshFilter));
			vis.Get<MeshFilter>().sharedMesh = mesh;
			Renderer(vis, "Track");
			track.Get<TrackVis>().mTrackLine = line;
		}

		/// <summary>The centre line: four Bezier quarter circles, the last point closing on the first.</summary>
		static NoSpline Path(Transform inParent)
		{
			NoSpline spline = Obj("Path", inParent, typeof(NoSpline)).Get<NoSpline>();
			float handle = 0.5523f * kRadius;
			for( int i = 0; i < 4; i++ )
			{
				float s = kLength * i / 4f;
				spline.points.Add(Point(spline.transform, "P" + i, Loop(s), Loop(s) - Forward(s) * handle, Loop(s) + Forward(s) * handle));
			}
			spline.points.Add(spline.points[0]);
			return spline;
		}

		/// <summary>The cross-section: a straight line from the left edge (U 0) to the right edge (U 1).</summary>
		static NoSpline Profile(Transform inParent)
		{
			NoSpline spline = Obj("Profile", inParent, typeof(NoSpline)).Get<NoSpline>();
			foreach( float x in new[] { -kHalfWidth, kHalfWidth } )
				spline.points.Add(Point(spline.transform, x < 0f ? "Left" : "Right", new Vector3(x, 0f, 0f), new Vector3(x, 0f, 0f), new Vector3(x, 0f, 0f)));
			return spline;
		}

		static NoSplinePoint Point(Transform inParent, string inName, Vector3 inRoot, Vector3 inHandle0, Vector3 inHandle1)
		{
			Transform root = Place(inName, inParent, inRoot, Quaternion.identity).T();
			return new NoSplinePoint {
				mRoot = root,
				mHandle0 = Place("In", root, inHandle0, Quaternion.identity).T(),
				mHandle1 = Place("Out", root, inHandle1, Quaternion.identity).T() };
		}
	}
}
