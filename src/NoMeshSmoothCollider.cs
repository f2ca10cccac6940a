/*
 * Builds a smooth surface over a grid-like mesh collider and samples it by UV. Init pairs the
 * mesh's triangles into quads by their UV corners and groups the quads into strips of equal front
 * V sorted by U; these tables, with copies of the UVs, vertices and transform, are serialized.
 * GetCatmullSurfacePos finds the quad under a UV and blends Catmull-Rom curves through
 * neighbouring quads into a world point, which GetSurfaceInfo and the gizmo grid sample. In edit
 * mode OnDrawGizmos rebuilds the tables when the mesh's vertices change and raises
 * HandleMeshChanged.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshCollider))]
public class NoMeshSmoothCollider : MonoBehaviour
{
	#region CLASSES

	/// <summary>
	/// Caller sets mInUV; GetSurfaceInfo clamps it in place and fills the world-space outputs.
	/// </summary>
	public class SurfaceInfoRequest
	{
		//IN
		public Vector2 mInUV;

		//OUT
		public bool mIsInfoFound = false;
		public Vector3 mOutPos;
		public Vector3 mOutForward;
		public Vector3 mOutForwardPos;
		public Vector3 mOutRight;
		public Vector3 mOutRightPos;
		public Vector3 mOutUp;
	}

	/// <summary>
	/// mInTriangle counts triangles as InitQuads does (triangle n uses list entries 3n to 3n+2);
	/// GetQuadStripInfo clamps mInFrontU in place.
	/// </summary>
	public class QuadStripInfoRequest
	{
		//IN
		public float mInFrontU;
		public int mInTriangle;

		//OUT
		public Vector3 mOutFrontUPos;
		public Vector3 mOutBackUPos;
	}

	/// <summary>
	/// Two triangles sharing a UV rectangle; front means the larger V and left the smaller U, as
	/// InitQuads assigns them.
	/// </summary>
	[System.Serializable]
	class Quad
	{
		public int mTriangleIndex0;
		public int mTriangleIndex1;
		public int mFrontLeftVertIndex;
		public int mFrontRightVertIndex;
		public int mBackLeftVertIndex;
		public int mBackRightVertIndex;
	}

	/// <summary>
	/// Indexes into mQuads for one row of equal front V, in ascending front-left U.
	/// </summary>
	[System.Serializable]
	class QuadStrip
	{
		public int[] mQuadIndexes;
	}

	#endregion
	#region DELEGATES

	public delegate void OnAction();

	public event OnAction HandleMeshChanged;

	#endregion
	#region EDITOR VARIABLES

	/// <summary>
	/// Absolute tolerance for UV comparisons, also the lower UV clamp in GetCatmullSurfacePos.
	/// </summary>
	const float kTolerance = 0.00001f;

	public bool mIsDebug = false;

	/// <summary>
	/// Serialized so tables built in the editor are saved with the component and usable in play
	/// mode.
	/// </summary>
	[SerializeField]
	Quad[] mQuads;

	[SerializeField]
	QuadStrip[] mQuadStrips;

	[SerializeField]
	Transform mTransform;
	[SerializeField]
	Vector2[] mUVs;
	[SerializeField]
	Vector3[] mVerts;
	
	/// <summary>
	/// Vertex snapshot for the change check in OnDrawGizmos; null until the first editor draw,
	/// which therefore runs Init.
	/// </summary>
	Vector3[] mLastVerts;

	public int mDebugU = 10;
	public int mDebugV = 100;

	#endregion

	/// <summary>
	/// Needs at least two strips, at least two quads per strip, and neighbouring strips with quads
	/// at matching positions, since neighbours are read by the same side index in adjacent strips.
	/// </summary>
	public Vector3 GetCatmullSurfacePos(Vector2 inUV)
	{
		float aFrontT = 0f;
		float aSideT = 0f;

		float aFrontU0 = 0f;
		float aFrontU1 = 0f;
		float aSideU0 = 0f;
		float aSideU1 = 0f;

		int aFrontIndex = 0;
		int aSideIndex = 0;

		// The searches below use a strict upper bound, so on a mesh spanning 0 to 1 a UV of
		// exactly 1 would match no cell.
		inUV.y = Mathf.Clamp(inUV.y, kTolerance, 0.99999f);
		inUV.x = Mathf.Clamp(inUV.x, kTolerance, 0.99999f);

		// Strip whose first quad spans V, back edge inclusive, front exclusive; with no match
		// strip 0 is used, and likewise the first quad in the U search.
		for(int i0 = 0; i0 < mQuadStrips.Length; i0++)
		{
			if(	mUVs[mQuads[mQuadStrips[i0].mQuadIndexes[0]].mBackLeftVertIndex].y <= inUV.y &&
				mUVs[mQuads[mQuadStrips[i0].mQuadIndexes[0]].mFrontLeftVertIndex].y > inUV.y)
			{
				aFrontIndex = i0;
				break;
			}
		}

		for(int i0 = 0; i0 < mQuadStrips[aFrontIndex].mQuadIndexes.Length; i0++)
		{
			if(	mUVs[mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[i0]].mFrontLeftVertIndex].x <= inUV.x && 
				mUVs[mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[i0]].mFrontRightVertIndex].x > inUV.x)
			{
				aSideIndex = i0;
				break;
			}
		}

		Quad aFrontQuad, aMiddleQuad, aMiddleQuad2, aLeftQuad, aRightQuad;
		// The next strip gives the front neighbour and the previous strip gives aMiddleQuad2; at
		// either end the middle quad stands in, duplicating the curve's end control point. The U
		// neighbours below follow the same rule.
		if(aFrontIndex == 0)
		{
			aFrontQuad = mQuads[mQuadStrips[aFrontIndex+1].mQuadIndexes[aSideIndex]];
			aMiddleQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex]];
			aMiddleQuad2 = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex]];
		}
		else if(aFrontIndex == mQuadStrips.Length-1)
		{
			aFrontQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex]];
			aMiddleQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex]];
			aMiddleQuad2 = mQuads[mQuadStrips[aFrontIndex-1].mQuadIndexes[aSideIndex]];
		}
		else
		{
			aFrontQuad = mQuads[mQuadStrips[aFrontIndex+1].mQuadIndexes[aSideIndex]];
			aMiddleQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex]];
			aMiddleQuad2 = mQuads[mQuadStrips[aFrontIndex-1].mQuadIndexes[aSideIndex]];
		}

		if(aSideIndex == 0)
		{
			aLeftQuad = aMiddleQuad;
			aRightQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex+1]];
		}
		else if(aSideIndex == mQuadStrips[aFrontIndex].mQuadIndexes.Length-1)
		{
			aLeftQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex-1]];
			aRightQuad = aMiddleQuad;
		}
		else
		{
			aLeftQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex-1]];
			aRightQuad = mQuads[mQuadStrips[aFrontIndex].mQuadIndexes[aSideIndex+1]];
		}

		// p0 to p3 run along V on the left edge, from the previous strip's back corner to the next
		// strip's front corner; p4 to p7 do the same on the right edge.
		Vector3 p0 = mVerts[aMiddleQuad2.mBackLeftVertIndex];
		Vector3 p1 = mVerts[aMiddleQuad.mBackLeftVertIndex];
		Vector3 p2 = mVerts[aMiddleQuad.mFrontLeftVertIndex];
		Vector3 p3 = mVerts[aFrontQuad.mFrontLeftVertIndex];

		Vector3 p4 = mVerts[aMiddleQuad2.mBackRightVertIndex];
		Vector3 p5 = mVerts[aMiddleQuad.mBackRightVertIndex];
		Vector3 p6 = mVerts[aMiddleQuad.mFrontRightVertIndex];
		Vector3 p7 = mVerts[aFrontQuad.mFrontRightVertIndex];

		// Example: back V 0.2, front V 0.4 and UV y 0.25 give aFrontT = 0.05 / 0.2 = 0.25; aSideT
		// is found the same way across U.
		aFrontU1 = mUVs[aMiddleQuad.mFrontLeftVertIndex].y;
		aFrontU0 = mUVs[aMiddleQuad.mBackLeftVertIndex].y;
		aFrontT = (inUV.y - aFrontU0) / (aFrontU1 - aFrontU0);

		aSideU1 = mUVs[aMiddleQuad.mFrontRightVertIndex].x;
		aSideU0 = mUVs[aMiddleQuad.mFrontLeftVertIndex].x;
		aSideT = (inUV.x - aSideU0)/(aSideU1 - aSideU0);

		// Curved along V, straight across U.
		Vector3 aFrontRow = NoUtil.GetCatmullRomPoint(p0, p1, p2, p3, aFrontT);
		Vector3 aBackRow = NoUtil.GetCatmullRomPoint(p4, p5, p6, p7, aFrontT);

		Vector3 aRelPos = Vector3.Lerp(aFrontRow, aBackRow, aSideT);

		// Reused for curves along U: p0 to p3 on the front edge through the side neighbours, p4 to
		// p7 on the back edge; aRelPos2 is curved along U and straight along V.
		p0 = mVerts[aLeftQuad.mFrontLeftVertIndex];
		p1 = mVerts[aMiddleQuad.mFrontLeftVertIndex];
		p2 = mVerts[aMiddleQuad.mFrontRightVertIndex];
		p3 = mVerts[aRightQuad.mFrontRightVertIndex];

		p4 = mVerts[aLeftQuad.mBackLeftVertIndex];
		p5 = mVerts[aMiddleQuad.mBackLeftVertIndex];
		p6 = mVerts[aMiddleQuad.mBackRightVertIndex];
		p7 = mVerts[aRightQuad.mBackRightVertIndex];

		aFrontRow = NoUtil.GetCatmullRomPoint(p0, p1, p2, p3, aSideT);
		aBackRow = NoUtil.GetCatmullRomPoint(p4, p5, p6, p7, aSideT);

		Vector3 aRelPos2 = Vector3.Lerp(aBackRow, aFrontRow, aFrontT);

		// Bilinear patch of the middle quad's corners. Adding aRelPos2 minus it to aRelPos adds
		// the U-direction bend without counting the shared linear part twice; if both blends equal
		// the bilinear point, so does the result.
		Vector3 aLinearLerpPos = Vector3.Lerp(Vector3.Lerp(p5, p6, aSideT), Vector3.Lerp(p1, p2, aSideT), aFrontT);
		Vector3 aRelativePos = aRelPos + (aRelPos2 - aLinearLerpPos);

		// Vertices are in mesh space, so the point is moved to world space.
		return mTransform.TransformPoint(aRelativePos);
	}

	/// <summary>
	/// Strict: a difference equal to the tolerance counts as unequal.
	/// </summary>
	bool GetIsEqual(float inA, float inB, float inTolerance)
	{
		if(Mathf.Abs(inA-inB) < inTolerance)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Returns world points on the front and back edges of the strip holding mInTriangle, at
	/// mInFrontU; if no quad uses the triangle, strip 0 is used.
	/// </summary>
	public void GetQuadStripInfo(ref QuadStripInfoRequest inInfo)
	{
		bool aIsStripFound = false;
		float aPercentToNext = 0f;
		int aQuadStripIndex = 0;

		List<Vector2> aFrontUVs = new List<Vector2>();
		List<Vector3> aFrontVerts = new List<Vector3>();
		List<Vector3> aBackVerts = new List<Vector3>();
		for(int i0 = 0; i0 < mQuadStrips.Length; i0++)
		{
			for(int i1 = 0; i1 < mQuadStrips[i0].mQuadIndexes.Length; i1++)
			{	
				Quad aQuad = mQuads[mQuadStrips[i0].mQuadIndexes[i1]];
				
				if(aQuad.mTriangleIndex0 == inInfo.mInTriangle || aQuad.mTriangleIndex1 == inInfo.mInTriangle)
				{
					aQuadStripIndex = i0;
					aIsStripFound = true;
					break;
				}
			}

			if(aIsStripFound)
				break;
		}

		//left most
		aBackVerts.Add(mVerts[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[0]].mBackLeftVertIndex]);
		// The first quad gives both corners per edge and later quads only their right corners,
		// forming left-to-right polylines that assume neighbouring quads share edge vertices.
		aBackVerts.Add(mVerts[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[0]].mBackRightVertIndex]);
		aFrontVerts.Add(mVerts[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[0]].mFrontLeftVertIndex]);
		aFrontVerts.Add(mVerts[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[0]].mFrontRightVertIndex]);
		aFrontUVs.Add(mUVs[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[0]].mFrontLeftVertIndex]);
		aFrontUVs.Add(mUVs[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[0]].mFrontRightVertIndex]);

		//rest of the row
		for(int i1 = 1; i1 < mQuadStrips[aQuadStripIndex].mQuadIndexes.Length; i1++)
		{
			aBackVerts.Add(mVerts[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[i1]].mBackRightVertIndex]);
			aFrontVerts.Add(mVerts[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[i1]].mFrontRightVertIndex]);
			aFrontUVs.Add(mUVs[mQuads[mQuadStrips[aQuadStripIndex].mQuadIndexes[i1]].mFrontRightVertIndex]);
		}

		inInfo.mInFrontU = Mathf.Clamp(inInfo.mInFrontU, aFrontUVs[0].x, aFrontUVs[aFrontUVs.Count-1].x);

		// Example: front U values 0, 0.5, 1 and input 0.75 pick segment 2 with aPercentToNext =
		// 0.25 / 0.5 = 0.5; an input of 1.2 was clamped to 1 first.
		for(int i0 = 1; i0 < aFrontUVs.Count; i0++)
		{
			if(inInfo.mInFrontU >= aFrontUVs[i0-1].x)
			{
				if(inInfo.mInFrontU <= aFrontUVs[i0].x)
				{
					aPercentToNext = (inInfo.mInFrontU - aFrontUVs[i0-1].x)/(aFrontUVs[i0].x - aFrontUVs[i0-1].x);

					inInfo.mOutFrontUPos = Vector3.Lerp(mTransform.TransformPoint(aFrontVerts[i0-1]),
					                                     mTransform.TransformPoint(aFrontVerts[i0]),
					                                     aPercentToNext);

					// The back edge reuses the fraction measured on the front UVs.
					inInfo.mOutBackUPos = Vector3.Lerp(mTransform.TransformPoint(aBackVerts[i0-1]),
					                                   mTransform.TransformPoint(aBackVerts[i0]),
					                                   aPercentToNext);

					return;
				}
			}
		}
	}

	/// <summary>
	/// Samples the base UV and steps of 0.0001 in +V and +U, giving finite-difference forward and
	/// right vectors; mIsInfoFound is always set true.
	/// </summary>
	public void GetSurfaceInfo(ref SurfaceInfoRequest inInfo)
	{
		// The neighbour samples start from the clamped UV, so they stay a step away from it.
		inInfo.mInUV.x = Mathf.Clamp(inInfo.mInUV.x, 0f, 0.999f);
		inInfo.mInUV.y = Mathf.Clamp(inInfo.mInUV.y, 0f, 0.999f);
		Vector2 aU = inInfo.mInUV;
		inInfo.mOutPos = GetCatmullSurfacePos(inInfo.mInUV);

		//do forward
		aU.y += 0.0001f;

		Vector3 aPos = GetCatmullSurfacePos(aU);

		inInfo.mOutForward = Vector3.Normalize(aPos - inInfo.mOutPos);
		inInfo.mOutForwardPos = aPos;

		//do right
		aU.y = inInfo.mInUV.y;
		// V is restored first, so the right sample differs from the base in U only.
		aU.x += 0.0001f;
		
		aPos = GetCatmullSurfacePos(aU);
		
		// Up is Cross(forward, right): forward +Z and right +X give +Y. The tangents need not be
		// perpendicular, hence the normalize.
		inInfo.mOutRight = Vector3.Normalize(aPos - inInfo.mOutPos);
		inInfo.mOutRightPos = aPos;

		//do up
		inInfo.mOutUp = Vector3.Normalize(Vector3.Cross(inInfo.mOutForward, inInfo.mOutRight));

		inInfo.mIsInfoFound = true;
		return;

	}

	/// <summary>
	/// A second triangle qualifies when every UV x matches some x of the first triangle and every y
	/// some y, per axis within kTolerance; only the first match is taken. Example: first UVs (0,0),
	/// (1,0), (1,1) accept a triangle holding (0,1).
	/// </summary>
	void InitQuads(Mesh inMesh)
	{
		bool aIsTriangleUsed;
		float aMaxU, aMinU, aMaxV, aMinV;

		int aStart0, aStart1;

		List<Quad> aQuads = new List<Quad>();

		Quad aQuad;
		Vector2 aU0, aU1, aU2, aU3, aU4, aU5;

		int[] aTriangles = inMesh.triangles;
		int aNumTriangles = aTriangles.Length/3;

		Vector2[] aUVs = inMesh.uv;

		// A triangle already in a quad is not used again as a first triangle.
		for(int i0 = 0; i0 < aNumTriangles; i0++)
		{
			aStart0 = i0*3;

			aIsTriangleUsed = false;
			for(int i1 = 0; i1 < aQuads.Count; i1++)
			{
				if(aQuads[i1].mTriangleIndex0 == i0 || aQuads[i1].mTriangleIndex1 == i0)
				{
					aIsTriangleUsed = true;
					break;
				}
			}

			if(aIsTriangleUsed)
				continue;

			aU0 = aUVs[aTriangles[aStart0]];
			aU1 = aUVs[aTriangles[aStart0+1]];
			aU2 = aUVs[aTriangles[aStart0+2]];

			aMaxU = 0;
			aMinU = 1;
			aMaxV = 0;
			aMinV = 1;

			aMaxU = Mathf.Max(new float[] { aU0.x, aU1.x, aU2.x } );
			aMinU = Mathf.Min(new float[] { aU0.x, aU1.x, aU2.x } );
			aMaxV = Mathf.Max(new float[] { aU0.y, aU1.y, aU2.y } );
			aMinV = Mathf.Min(new float[] { aU0.y, aU1.y, aU2.y } );

			for(int i1 = 0; i1 < aNumTriangles; i1++)
			{
				aStart1 = i1*3;
				
				if(aStart1 == aStart0)
					continue;
				
				aU3 = aUVs[aTriangles[aStart1]];
				aU4 = aUVs[aTriangles[aStart1+1]];
				aU5 = aUVs[aTriangles[aStart1+2]];

				if(!(GetIsEqual(aU3.x, aU0.x, kTolerance) || GetIsEqual(aU3.x, aU1.x, kTolerance) || GetIsEqual(aU3.x, aU2.x, kTolerance)))
					continue;
				
				if(!(GetIsEqual(aU3.y, aU0.y, kTolerance) || GetIsEqual(aU3.y, aU1.y, kTolerance) || GetIsEqual(aU3.y, aU2.y, kTolerance)))
					continue;

				if(!(GetIsEqual(aU4.x, aU0.x, kTolerance) || GetIsEqual(aU4.x, aU1.x, kTolerance) || GetIsEqual(aU4.x, aU2.x, kTolerance)))
					continue;

				if(!(GetIsEqual(aU4.y, aU0.y, kTolerance) || GetIsEqual(aU4.y, aU1.y, kTolerance) || GetIsEqual(aU4.y, aU2.y, kTolerance)))
					continue;

				if(!(GetIsEqual(aU5.x, aU0.x, kTolerance) || GetIsEqual(aU5.x, aU1.x, kTolerance) || GetIsEqual(aU5.x, aU2.x, kTolerance)))
					continue;

				if(!(GetIsEqual(aU5.y, aU0.y, kTolerance) || GetIsEqual(aU5.y, aU1.y, kTolerance) || GetIsEqual(aU5.y, aU2.y, kTolerance)))
					continue;

				//we got a quad
				aQuad = new Quad();
			
				aQuad.mTriangleIndex0 = i0;
				aQuad.mTriangleIndex1 = i1;

				//first triangle uvs
				if(GetIsEqual(aU0.x, aMinU, kTolerance) && GetIsEqual(aU0.y, aMaxV, kTolerance))
				{
					// Corners come from the first triangle's UV bounds: min U and max V is front
					// left, max U and max V front right, min U and min V back left, max U and min
					// V back right. A shared corner is written by both triangles, the second one's
					// index last.
					aQuad.mFrontLeftVertIndex = aTriangles[aStart0];
				}
				else if(GetIsEqual(aU0.x, aMaxU, kTolerance) && GetIsEqual(aU0.y, aMaxV, kTolerance))
				{
					aQuad.mFrontRightVertIndex = aTriangles[aStart0];
				}
				else if(GetIsEqual(aU0.x, aMinU, kTolerance) && GetIsEqual(aU0.y, aMinV, kTolerance))
				{
					aQuad.mBackLeftVertIndex = aTriangles[aStart0];
				}
				else if(GetIsEqual(aU0.x, aMaxU, kTolerance) && GetIsEqual(aU0.y, aMinV, kTolerance))
				{
					aQuad.mBackRightVertIndex = aTriangles[aStart0];
				}
				
				if(GetIsEqual(aU1.x, aMinU, kTolerance) && GetIsEqual(aU1.y, aMaxV, kTolerance))
				{
					aQuad.mFrontLeftVertIndex = aTriangles[aStart0+1];
				}
				else if(GetIsEqual(aU1.x, aMaxU, kTolerance) && GetIsEqual(aU1.y, aMaxV, kTolerance))
				{
					aQuad.mFrontRightVertIndex = aTriangles[aStart0+1];
				}
				else if(GetIsEqual(aU1.x, aMinU, kTolerance) && GetIsEqual(aU1.y, aMinV, kTolerance))
				{
					aQuad.mBackLeftVertIndex = aTriangles[aStart0+1];
				}
				else if(GetIsEqual(aU1.x, aMaxU, kTolerance) && GetIsEqual(aU1.y, aMinV, kTolerance))
				{
					aQuad.mBackRightVertIndex = aTriangles[aStart0+1];
				}
				
				if(GetIsEqual(aU2.x, aMinU, kTolerance) && GetIsEqual(aU2.y, aMaxV, kTolerance))
				{
					aQuad.mFrontLeftVertIndex = aTriangles[aStart0+2];
				}
				else if(GetIsEqual(aU2.x, aMaxU, kTolerance) && GetIsEqual(aU2.y, aMaxV, kTolerance))
				{
					aQuad.mFrontRightVertIndex = aTriangles[aStart0+2];
				}
				else if(GetIsEqual(aU2.x, aMinU, kTolerance) && GetIsEqual(aU2.y, aMinV, kTolerance))
				{
					aQuad.mBackLeftVertIndex = aTriangles[aStart0+2];
				}
				else if(GetIsEqual(aU2.x, aMaxU, kTolerance) && GetIsEqual(aU2.y, aMinV, kTolerance))
				{
					aQuad.mBackRightVertIndex = aTriangles[aStart0+2];
				}
				
				//second triangle uvs
				if(GetIsEqual(aU3.x, aMinU, kTolerance) && GetIsEqual(aU3.y, aMaxV, kTolerance))
				{
					aQuad.mFrontLeftVertIndex = aTriangles[aStart1];
				}
				else if(GetIsEqual(aU3.x, aMaxU, kTolerance) && GetIsEqual(aU3.y, aMaxV, kTolerance))
				{
					aQuad.mFrontRightVertIndex = aTriangles[aStart1];
				}
				else if(GetIsEqual(aU3.x, aMinU, kTolerance) && GetIsEqual(aU3.y, aMinV, kTolerance))
				{
					aQuad.mBackLeftVertIndex = aTriangles[aStart1];
				}
				else if(GetIsEqual(aU3.x, aMaxU, kTolerance) && GetIsEqual(aU3.y, aMinV, kTolerance))
				{
					aQuad.mBackRightVertIndex = aTriangles[aStart1];
				}
				
				if(GetIsEqual(aU4.x, aMinU, kTolerance) && GetIsEqual(aU4.y, aMaxV, kTolerance))
				{
					aQuad.mFrontLeftVertIndex = aTriangles[aStart1+1];
				}
				else if(GetIsEqual(aU4.x, aMaxU, kTolerance) && GetIsEqual(aU4.y, aMaxV, kTolerance))
				{
					aQuad.mFrontRightVertIndex = aTriangles[aStart1+1];
				}
				else if(GetIsEqual(aU4.x, aMinU, kTolerance) && GetIsEqual(aU4.y, aMinV, kTolerance))
				{
					aQuad.mBackLeftVertIndex = aTriangles[aStart1+1];
				}
				else if(GetIsEqual(aU4.x, aMaxU, kTolerance) && GetIsEqual(aU4.y, aMinV, kTolerance))
				{
					aQuad.mBackRightVertIndex = aTriangles[aStart1+1];
				}
				
				if(GetIsEqual(aU5.x, aMinU, kTolerance) && GetIsEqual(aU5.y, aMaxV, kTolerance))
				{
					aQuad.mFrontLeftVertIndex = aTriangles[aStart1+2];
				}
				else if(GetIsEqual(aU5.x, aMaxU, kTolerance) && GetIsEqual(aU5.y, aMaxV, kTolerance))
				{
					aQuad.mFrontRightVertIndex = aTriangles[aStart1+2];
				}
				else if(GetIsEqual(aU5.x, aMinU, kTolerance) && GetIsEqual(aU5.y, aMinV, kTolerance))
				{
					aQuad.mBackLeftVertIndex = aTriangles[aStart1+2];
				}
				else if(GetIsEqual(aU5.x, aMaxU, kTolerance) && GetIsEqual(aU5.y, aMinV, kTolerance))
				{
					aQuad.mBackRightVertIndex = aTriangles[aStart1+2];
				}
				
				aQuads.Add(aQuad);

				break;
			}
		}

		mQuads = aQuads.ToArray();
	}

	/// <summary>
	/// Reads mQuads, so InitQuads must run first. One strip per distinct V except the lowest; each
	/// such V must be the front V of some quad, as the first match is read directly.
	/// </summary>
	void InitQuadStrips(Mesh inMesh)
	{
		bool aIsFound;
		List<float> aRowVs = new List<float>();
		List<int> aIndexes = new List<int>();
		List<int> aSortedIndexes = new List<int>();
		List<QuadStrip> aQuadStrips = new List<QuadStrip>();

		QuadStrip aQuadStrip;

		Vector2[] aUVs = inMesh.uv;
		//find all of the different rows
		for(int i0 = 0; i0 < aUVs.Length; i0++)
		{
			aIsFound = false;
			for(int i1 = 0; i1 < aRowVs.Count; i1++)
			{
				if(GetIsEqual(aRowVs[i1], aUVs[i0].y, kTolerance))
				{
					aIsFound = true;
					break;
				}
			}

			if(!aIsFound)
				aRowVs.Add(aUVs[i0].y);
		}

		// Ascending order puts strip 0 at the back of the grid.
		aRowVs.Sort();

		for(int i0 = 1; i0 < aRowVs.Count; i0++)
		{
			aIndexes.Clear();
			aSortedIndexes.Clear();
			for(int i1 = 0; i1 < mQuads.Length; i1++)
			{
				if(GetIsEqual(aUVs[mQuads[i1].mFrontLeftVertIndex].y, aRowVs[i0], kTolerance))
				{
					aIndexes.Add(i1);
				}
			}

			// Insertion sort: each quad goes before the first with a larger U, else at the end, so
			// equal U keeps arrival order.
			aSortedIndexes.Add(aIndexes[0]);

			for(int i2 = 1; i2 < aIndexes.Count; i2++)
			{
				aIsFound = false;
				for(int i1 = 0; i1 < aSortedIndexes.Count; i1++)
				{
					if(aUVs[mQuads[aIndexes[i2]].mFrontLeftVertIndex].x < aUVs[mQuads[aSortedIndexes[i1]].mFrontLeftVertIndex].x)
					{
						aSortedIndexes.Insert(i1, aIndexes[i2]);
						aIsFound = true;
						break;
					}
				}

				if(!aIsFound)
					aSortedIndexes.Add(aIndexes[i2]);
			}

			aQuadStrip = new QuadStrip();
			aQuadStrip.mQuadIndexes = aSortedIndexes.ToArray();
			aQuadStrips.Add(aQuadStrip);
		}

		mQuadStrips = aQuadStrips.ToArray();
	}

	[ContextMenu("Init")]
	public void Init()
	{
		// Mesh.uv and Mesh.vertices return copies, which are stored in the serialized fields.
		Mesh aMesh = GetComponent<MeshCollider>().sharedMesh;

		if(aMesh == null)
			return;

		mTransform = transform;
		mUVs = aMesh.uv;
		mVerts = aMesh.vertices;

		InitQuads(aMesh);
		InitQuadStrips(aMesh);
	}

	/// <summary>
	/// The change check runs only while not playing and compares vertices exactly; the snapshot is
	/// stored before Init, so the next draw sees no change.
	/// </summary>
	void OnDrawGizmos()
	{
		bool aIsMeshChanged = false;
		MeshCollider aCollider = GetComponent<MeshCollider>();

		if(!Application.isPlaying && aCollider != null && aCollider.sharedMesh != null)
		{
			if(mLastVerts == null || mLastVerts.Length != aCollider.sharedMesh.vertices.Length)
			{
				aIsMeshChanged = true;
			}
			else
			{
				for(int i0 = 0; i0 < aCollider.sharedMesh.vertexCount; i0++)
				{
					if(aCollider.sharedMesh.vertices[i0] != mLastVerts[i0])
					{
						aIsMeshChanged = true;
						break;
					}
				}
			}

			if(aIsMeshChanged)
			{
				mLastVerts = aCollider.sharedMesh.vertices;
				Init();
				if(HandleMeshChanged != null)
				{
					HandleMeshChanged();
				}
			}
		}

		if(!mIsDebug)
			return;

		Gizmos.color = Color.red;

		int aMaxU = mDebugU;
		int aMaxV = mDebugV;

		// With mDebugU 10 each step is 0.1, so a row holds ten segments from U 0 to 1; rows run
		// from V 0 to 1 inclusive.
		float aPartitionU = 1f/(float)aMaxU;
		float aPartitionV = 1f/(float)aMaxV;

		Vector2 aUVCur = new Vector2();

		for(int i0 = 0; i0 <= aMaxV; i0++)
		{
			aUVCur.y = (float)i0*aPartitionV;

			for(int i1 = 1; i1 <= aMaxU; i1++)
			{
				aUVCur.x = (float)(i1-1)*aPartitionU;
				Vector3 aPoint0 = GetCatmullSurfacePos(aUVCur);

				aUVCur.x = (float)(i1)*aPartitionU;
				Vector3 aPoint1 = GetCatmullSurfacePos(aUVCur);

				Gizmos.DrawWireSphere(aPoint0, 0.1f);
				Gizmos.DrawWireSphere(aPoint1, 0.1f);
				Gizmos.DrawLine(aPoint0, aPoint1);
			}
		}
	}
}
