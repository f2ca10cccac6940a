// Stand-in for UnityEngine.Collider (no Unity here): base of the shapes that Physics raycasts and overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		/// Every collider made (scene, prefab or destroyed ones are filtered at use), so that a raycast
		/// does not walk all the scene's objects.
		internal static readonly List<Collider> sAll = new List<Collider>();

		bool mEnabled = true;
		bool mIsTrigger;

		internal Collider() { sAll.Add(this); }

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { get { return mIsTrigger; } set { mIsTrigger = value; } }

		/// The Rigidbody on this object or the nearest parent, as Unity's compound colliders.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for( Transform t = transform; t != null; t = t.parent )
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if( body != null )
						return body;
				}
				return null;
			}
		}

		/// On an active scene object and enabled: what physics sees (as Engine.Active does, plus enabled).
		internal bool IsLive { get { return !mDestroyed && mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }

		/// Nearest hit of the ray (origin, unit direction) within inMaxDistance, not counting a start inside.
		internal virtual bool Raycast(Vector3 inOrigin, Vector3 inDirection, float inMaxDistance, ref RaycastHit outHit) { return false; }
	}
}
