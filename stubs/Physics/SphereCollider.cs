// Stand-in for UnityEngine.SphereCollider (no Unity here): a sphere in the object's space.
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		float mRadius = 0.5f;
		Vector3 mCenter;

		public float radius { get { return mRadius; } set { mRadius = value; } }
		public Vector3 center { get { return mCenter; } set { mCenter = value; } }

		internal Vector3 WorldCenter { get { return transform.TransformPoint(mCenter); } }

		/// As Unity: the radius scaled by the largest axis of the lossy scale.
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return mRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override bool Raycast(Vector3 inOrigin, Vector3 inDirection, float inMaxDistance, ref RaycastHit outHit)
		{
			Vector3 c = WorldCenter;
			float r = WorldRadius;
			Vector3 m = inOrigin - c;
			float b = Vector3.Dot(m, inDirection);
			float k = Vector3.Dot(m, m) - r * r;
			if( k <= 0f || b > 0f )
				return false;
			float disc = b * b - k;
			if( disc < 0f )
				return false;
			float t = -b - (float)Math.Sqrt(disc);
			if( t < 0f || t > inMaxDistance )
				return false;
			outHit.mPoint = inOrigin + inDirection * t;
			outHit.mNormal = (outHit.mPoint - c).normalized;
			outHit.mDistance = t;
			outHit.mUV = Vector2.zero;
			outHit.mTriangle = -1;
			outHit.mCollider = this;
			return true;
		}
	}
}
