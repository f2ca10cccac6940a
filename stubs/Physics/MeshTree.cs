// Stand-in helper (no Unity here; PhysX keeps a tree like it): a bounding-box tree over a Mesh's triangles,
// so that MeshCollider raycasts test only the triangles near the ray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class MeshTree
	{
		const int kLeafSize = 4;

		readonly Vector3[] mVerts;
		readonly int[] mTris;
		readonly List<Vector3> mMin = new List<Vector3>(), mMax = new List<Vector3>();
		readonly List<int> mFirst = new List<int>(), mCount = new List<int>(), mRight = new List<int>();
		readonly int[] mOrder;
		readonly Vector3[] mCentre;

		internal MeshTree(Vector3[] inVerts, int[] inTris)
		{
			mVerts = inVerts;
			mTris = inTris;
			int n = inTris.Length / 3;
			mOrder = new int[n];
			mCentre = new Vector3[n];
			for( int i = 0; i < n; i++ )
			{
				mOrder[i] = i;
				mCentre[i] = (inVerts[inTris[i * 3]] + inVerts[inTris[i * 3 + 1]] + inVerts[inTris[i * 3 + 2]]) / 3f;
			}
			Build(0, n);
		}

		/// Node over mOrder[inFirst .. inFirst+inCount); an inner node's left child follows it, mRight names the other.
		int Build(int inFirst, int inCount)
		{
			int node = mMin.Count;
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for( int i = inFirst; i < inFirst + inCount; i++ )
				for( int k = 0; k < 3; k++ )
				{
					Vector3 v = mVerts[mTris[mOrder[i] * 3 + k]];
					min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
					max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
				}
			mMin.Add(min);
			mMax.Add(max);
			mFirst.Add(inFirst);
			mCount.Add(inCount);
			mRight.Add(-1);
			if( inCount <= kLeafSize )
				return node;
			// Split at the median centre along the box's longest side.
			Vector3 e = max - min;
			Comparison<int> byAxis = e.x >= e.y && e.x >= e.z ? (a, b) => mCentre[a].x.CompareTo(mCentre[b].x)
				: e.y >= e.z ? (Comparison<int>)((a, b) => mCentre[a].y.CompareTo(mCentre[b].y))
				: (a, b) => mCentre[a].z.CompareTo(mCentre[b].z);
			Array.Sort(mOrder, inFirst, inCount, Comparer<int>.Create(byAxis));
			int half = inCount / 2;
			mCount[node] = 0;
			Build(inFirst, half);
			mRight[node] = Build(inFirst + half, inCount - half);
			return node;
		}

		/// Nearest front-face hit closer than ioBest (Möller–Trumbore); a front face's normal is Cross(v1 - v0, v2 - v0).
		internal bool Raycast(Vector3 inO, Vector3 inD, ref float ioBest, out int outTri, out float outU, out float outV)
		{
			outTri = -1;
			outU = outV = 0f;
			if( mMin.Count == 0 )
				return false;
			Stack<int> stack = new Stack<int>();
			stack.Push(0);
			while( stack.Count > 0 )
			{
				int node = stack.Pop();
				if( !Crosses(inO, inD, mMin[node], mMax[node], ioBest) )
					continue;
				if( mRight[node] >= 0 )
				{
					stack.Push(mRight[node]);
					stack.Push(node + 1);
					continue;
				}
				for( int i = mFirst[node]; i < mFirst[node] + mCount[node]; i++ )
				{
					int tri = mOrder[i];
					Vector3 v0 = mVerts[mTris[tri * 3]];
					Vector3 e1 = mVerts[mTris[tri * 3 + 1]] - v0, e2 = mVerts[mTris[tri * 3 + 2]] - v0;
					Vector3 p = Vector3.Cross(inD, e2);
					float det = Vector3.Dot(e1, p);
					if( det <= 1e-12f )
						continue;
					float inv = 1f / det;
					Vector3 s = inO - v0;
					float u = Vector3.Dot(s, p) * inv;
					if( u < 0f || u > 1f )
						continue;
					Vector3 q = Vector3.Cross(s, e1);
					float v = Vector3.Dot(inD, q) * inv;
					if( v < 0f || u + v > 1f )
						continue;
					float t = Vector3.Dot(e2, q) * inv;
					if( t < 0f || t > ioBest )
						continue;
					ioBest = t;
					outTri = tri;
					outU = u;
					outV = v;
				}
			}
			return outTri >= 0;
		}

		/// Whether the ray's stretch [0, inMaxT] passes through the box (padded a little against rounding).
		static bool Crosses(Vector3 inO, Vector3 inD, Vector3 inMin, Vector3 inMax, float inMaxT)
		{
			float t0 = 0f, t1 = inMaxT;
			return Slab(inO.x, inD.x, inMin.x, inMax.x, ref t0, ref t1)
				&& Slab(inO.y, inD.y, inMin.y, inMax.y, ref t0, ref t1)
				&& Slab(inO.z, inD.z, inMin.z, inMax.z, ref t0, ref t1);
		}

		static bool Slab(float inO, float inD, float inMin, float inMax, ref float ioT0, ref float ioT1)
		{
			const float kPad = 1e-4f;
			if( Math.Abs(inD) < 1e-12f )
				return inO >= inMin - kPad && inO <= inMax + kPad;
			float a = (inMin - kPad - inO) / inD, b = (inMax + kPad - inO) / inD;
			ioT0 = Math.Max(ioT0, Math.Min(a, b));
			ioT1 = Math.Min(ioT1, Math.Max(a, b));
			return ioT0 <= ioT1;
		}
	}
}
