// Stand-in for UnityEngine.MeshCollider (no Unity here): the triangles of sharedMesh, raycast one-sided
// (front faces only, as Unity's queries); never part of trigger or contact tests.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		Mesh mSharedMesh;

		public Mesh sharedMesh { get { return mSharedMesh; } set { mSharedMesh = value; } }

		/// Tested in the mesh's space, where t stays the world distance (the map is affine). A front face is
		/// clockwise seen from its side: its normal is Cross(v1 - v0, v2 - v0).
		internal override bool Raycast(Vector3 inOrigin, Vector3 inDirection, float inMaxDistance, ref RaycastHit outHit)
		{
			Mesh mesh = mSharedMesh;
			if( mesh == null )
				return false;
			float t = inMaxDistance, u, v;
			int tri;
			if( !mesh.Tree.Raycast(transform.InverseTransformPoint(inOrigin), transform.InverseTransformVector(inDirection), ref t, out tri, out u, out v) )
				return false;
			Vector3[] verts = mesh.mVertices;
			int[] tris = mesh.mTriangles;
			int i0 = tris[tri * 3], i1 = tris[tri * 3 + 1], i2 = tris[tri * 3 + 2];
			Vector3 w0 = transform.TransformPoint(verts[i0]);
			outHit.mPoint = inOrigin + inDirection * t;
			outHit.mNormal = Vector3.Cross(transform.TransformPoint(verts[i1]) - w0, transform.TransformPoint(verts[i2]) - w0).normalized;
			outHit.mDistance = t;
			outHit.mTriangle = tri;
			Vector2[] uv = mesh.mUV;
			outHit.mUV = uv.Length == verts.Length ? uv[i0] * (1f - u - v) + uv[i1] * u + uv[i2] * v : Vector2.zero;
			outHit.mCollider = this;
			return true;
		}
	}
}
