// Stand-in for UnityEngine.Collision (no Unity here): the other side of a contact, sent with OnCollisionEnter.
namespace UnityEngine
{
	public class Collision
	{
		internal Collider mCollider;
		internal Vector3 mRelativeVelocity;

		public Vector3 relativeVelocity { get { return mRelativeVelocity; } }
		public Collider collider { get { return mCollider; } }
		public Rigidbody rigidbody { get { return mCollider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : mCollider.transform; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : mCollider.gameObject; } }
	}
}
