// Stand-in for UnityEngine.RaycastHit (no Unity here): what Physics.Raycast found.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 mPoint;
		internal Vector3 mNormal;
		internal float mDistance;
		internal Vector2 mUV;
		internal int mTriangle;
		internal Collider mCollider;

		public Vector3 point { get { return mPoint; } }
		public Vector3 normal { get { return mNormal; } }
		public float distance { get { return mDistance; } }
		/// The mesh's uv at the hit (barycentric blend of the triangle's corners); zero for other colliders.
		public Vector2 textureCoord { get { return mUV; } }
		/// Index of the hit triangle in the mesh's triangles/3; -1 for other colliders.
		public int triangleIndex { get { return mTriangle; } }
		public Collider collider { get { return mCollider; } }
		public Rigidbody rigidbody { get { return mCollider != null ? mCollider.attachedRigidbody : null; } }

		/// As Unity: the rigidbody's transform when the collider belongs to one, else the collider's.
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : mCollider != null ? mCollider.transform : null;
			}
		}
	}
}
