using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The six track scenes share one placeholder track: a closed loop, flat with banked edges (a circle driven clockwise,
	/// starting at (-R, 0, 0) heading +z) swept from splines by NoMeshRail in the editor pass, where its
	/// NoMeshSmoothCollider is Init'ed and its TrackLine measured; ten spawn points just ahead of the
	/// finish line, the tutorial spawns, and /Ocean below. Infinity holds an ice sheet and OvalUp a death trigger
	/// below the loop, where a ski that flies over the outer rim falls.
	/// </summary>
	public static class TrackScene
	{
		public static readonly string[] kNames = { "Oval", "Infinity", "OvalUp", "LoopForest", "Cliff", "Peak" };

		public const float kRadius = 150f;
		public const float kHalfWidth = 20f;
		public const float kBank = 10f;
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

		public static void Build(string inName)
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
			Trigger(finish, new Vector3(2f * (kHalfWidth + kBank) + 10f, 2f * kBank + 10f, 8f), new Vector3(0f, kBank, 0f), ItemTrigger.Type.kFinish);

			Obj("Ocean").T().position = new Vector3(0f, -10f, 0f);

			// Below the loop, its top 5 under the track's bottom, wide enough for any fall from the rim.
			Vector3 below = new Vector3(0f, -10f, 0f), size = new Vector3(1200f, 10f, 1200f);
			if( inName == "Infinity" )
			{
				GameObject ice = Place("Ice", null, below, Quaternion.identity, typeof(BoxCollider));
				ice.layer = LayerMask.NameToLayer("Ice");
				ice.Get<BoxCollider>().size = size;
			}
			else if( inName == "OvalUp" )
				Trigger(Place("Death", null, below, Quaternion.identity, typeof(BoxCollider), typeof(Item), typeof(ItemTrigger)),
					size, Vector3.zero, ItemTrigger.Type.kDeath);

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
			rail.mColums = 17;

			TrackLine line = Obj("TrackLine", track.T(), typeof(TrackLine)).Get<TrackLine>();
			line.mSmoothCollider = col.Get<NoMeshSmoothCollider>();
			List<TrackLine.Point> points = new List<TrackLine.Point>();
			for( int i = 0; i <= 4; i++ )
				points.Add(new TrackLine.Point { mV = i / 4f, mWidthLeft = 0.2f, mWidthRight = 0.2f }); // the flat bottom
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

		/// <summary>The cross-section from the left rim (U 0) to the right rim (U 1): a flat bottom kHalfWidth each side,
		/// banked up in a quarter circle of radius kBank to a wall kBank high. A ski with no steering slips outward
		/// (its traction keeps only part of each turn), some 40 units in its first lap whatever the radius, so a
		/// flat loop throws it off; on the bank it rides where gravity balances the slip.</summary>
		static NoSpline Profile(Transform inParent)
		{
			NoSpline spline = Obj("Profile", inParent, typeof(NoSpline)).Get<NoSpline>();
			float w = kHalfWidth, r = kBank, c = 0.5523f * kBank;
			foreach( float side in new[] { -1f, 1f } )
			{
				Vector3 rim = new Vector3(side * (w + r), 2f * r, 0f), wall = new Vector3(side * (w + r), r, 0f), edge = new Vector3(side * w, 0f, 0f);
				Vector3 down = wall + new Vector3(0f, -c, 0f), outward = edge + new Vector3(side * c, 0f, 0f);
				if( side < 0f )
					spline.points.AddRange(new[] { Point(spline.transform, "LeftRim", rim, rim, rim),
						Point(spline.transform, "LeftWall", wall, wall, down), Point(spline.transform, "Left", edge, outward, edge) });
				else
					spline.points.AddRange(new[] { Point(spline.transform, "Right", edge, edge, outward),
						Point(spline.transform, "RightWall", wall, down, wall), Point(spline.transform, "RightRim", rim, rim, rim) });
			}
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
