// Stand-in for UnityEngine.BoxCollider (no Unity here): a box in the object's space (oriented and scaled with it).
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		Vector3 mSize = Vector3.one;
		Vector3 mCenter;

		public Vector3 size { get { return mSize; } set { mSize = value; } }
		public Vector3 center { get { return mCenter; } set { mCenter = value; } }

		internal Vector3 WorldCenter { get { return transform.TransformPoint(mCenter); } }

		/// Half of the box's world diagonal: the radius of a sphere around it.
		internal float WorldHalfDiagonal { get { return Vector3.Scale(mSize * 0.5f, transform.lossyScale).magnitude; } }

		/// Whether the sphere (world centre, radius) touches the box.
		internal bool Touches(Vector3 inCenter, float inRadius)
		{
			Vector3 p = transform.InverseTransformPoint(inCenter);
			Vector3 min = mCenter - mSize * 0.5f, max = mCenter + mSize * 0.5f;
			Vector3 closest = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
			return (transform.TransformPoint(closest) - inCenter).sqrMagnitude <= inRadius * inRadius;
		}

		internal override bool Raycast(Vector3 inOrigin, Vector3 inDirection, float inMaxDistance, ref RaycastHit outHit)
		{
			// In the box's space t stays the world distance, since the map is affine.
			Vector3 o = transform.InverseTransformPoint(inOrigin);
			Vector3 d = transform.InverseTransformVector(inDirection);
			Vector3 min = mCenter - mSize * 0.5f, max = mCenter + mSize * 0.5f;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 normal = Vector3.zero;
			if( !Slab(o.x, d.x, min.x, max.x, Vector3.right, ref tMin, ref tMax, ref normal)
				|| !Slab(o.y, d.y, min.y, max.y, Vector3.up, ref tMin, ref tMax, ref normal)
				|| !Slab(o.z, d.z, min.z, max.z, Vector3.forward, ref tMin, ref tMax, ref normal) )
				return false;
			// A start inside the box (tMin < 0) is no hit, as in Unity.
			if( tMin < 0f || tMin > tMax || tMin > inMaxDistance )
				return false;
			outHit.mPoint = inOrigin + inDirection * tMin;
			outHit.mNormal = transform.TransformDirection(normal).normalized;
			outHit.mDistance = tMin;
			outHit.mUV = Vector2.zero;
			outHit.mTriangle = -1;
			outHit.mCollider = this;
			return true;
		}

		static bool Slab(float inO, float inD, float inMin, float inMax, Vector3 inAxis, ref float ioMin, ref float ioMax, ref Vector3 ioNormal)
		{
			if( Math.Abs(inD) < 1e-12f )
				return inO >= inMin && inO <= inMax;
			float t0 = (inMin - inO) / inD, t1 = (inMax - inO) / inD;
			Vector3 n = -inAxis;
			if( t0 > t1 )
			{
				float s = t0; t0 = t1; t1 = s;
				n = inAxis;
			}
			if( t0 > ioMin )
			{
				ioMin = t0;
				ioNormal = n;
			}
			ioMax = Math.Min(ioMax, t1);
			return ioMin <= ioMax;
		}
	}
}
