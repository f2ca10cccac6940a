// Stand-in for UnityEngine.Physics (no Unity here): raycasts against the scene's colliders, and the fixed
// step that moves rigidbodies, parts touching spheres and sends OnTriggerEnter/Exit and OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		/// How far apart (beyond touching) two spheres still count as one contact (Unity's default contact offset).
		const float kContactOffset = 0.01f;

		static HashSet<(Collider, Collider)> sTriggerPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> sContactPairs = new HashSet<(Collider, Collider)>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		internal static void StandInReset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			sTriggerPairs.Clear();
			sContactPairs.Clear();
			Collider.sAll.Clear();
		}

		/// Nearest hit within maxDistance on an enabled collider of an active object whose layer is in
		/// layerMask; triggers count (Unity 5's queriesHitTriggers); a ray starting inside a shape misses it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = ray.direction.normalized;
			if( dir.sqrMagnitude < 0.5f || !(maxDistance > 0f) )
				return false;
			bool found = false;
			float best = maxDistance;
			Collider.sAll.RemoveAll(c => c.mDestroyed);
			foreach( Collider c in Collider.sAll )
			{
				if( c.mGameObject == null || (layerMask & (1 << c.mGameObject.layer)) == 0 || !c.IsLive )
					continue;
				RaycastHit hit = new RaycastHit();
				if( c.Raycast(ray.origin, dir, best, ref hit) )
				{
					hitInfo = hit;
					best = hit.distance;
					found = true;
				}
			}
			return found;
		}

		/// Called by the player loop after each FixedUpdate pass.
		internal static void Step(float dt)
		{
			foreach( Rigidbody body in Engine.Active<Rigidbody>().ToList() )
				body.Integrate(dt);

			Collider.sAll.RemoveAll(c => c.mDestroyed);
			List<Collider> live = Collider.sAll.Where(c => c.IsLive && !(c is MeshCollider)).ToList();
			List<Rigidbody> bodies = live.Select(c => c.attachedRigidbody).ToList();
			List<KeyValuePair<GameObject, KeyValuePair<string, object>>> messages = new List<KeyValuePair<GameObject, KeyValuePair<string, object>>>();

			// Solid spheres: contacts, with a push apart and the approaching velocity removed.
			HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
			for( int i = 0; i < live.Count; i++ )
				for( int j = i + 1; j < live.Count; j++ )
				{
					SphereCollider a = live[i] as SphereCollider, b = live[j] as SphereCollider;
					Rigidbody ra = bodies[i], rb = bodies[j];
					if( a == null || b == null || a.isTrigger || b.isTrigger || ra == rb || !(Dynamic(ra) || Dynamic(rb)) )
						continue;
					var key = Key(a, b);
					bool was = sContactPairs.Contains(key);
					Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
					float reach = a.WorldRadius + b.WorldRadius, dist = (cb - ca).magnitude;
					if( dist >= reach + (was ? kContactOffset : 0f) )
						continue;
					contacts.Add(key);
					Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
					if( !was )
					{
						Queue(messages, a, "OnCollisionEnter", new Collision { mCollider = b, mRelativeVelocity = vb - va });
						Queue(messages, b, "OnCollisionEnter", new Collision { mCollider = a, mRelativeVelocity = va - vb });
					}
					Separate(ra, rb, ca, cb, dist, reach, va, vb);
				}
			sContactPairs = contacts;

			// Triggers: a trigger and any other collider of another body, at least one side with a Rigidbody.
			HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
			for( int i = 0; i < live.Count; i++ )
				for( int j = i + 1; j < live.Count; j++ )
				{
					Collider a = live[i], b = live[j];
					if( !(a.isTrigger || b.isTrigger) || bodies[i] == bodies[j] || !Overlap(a, b) )
						continue;
					var key = Key(a, b);
					overlaps.Add(key);
					if( !sTriggerPairs.Contains(key) )
					{
						Queue(messages, a, "OnTriggerEnter", b);
						Queue(messages, b, "OnTriggerEnter", a);
					}
				}
			// A pair that stopped overlapping exits; one whose collider is gone (destroyed, inactive,
			// disabled) is dropped without a message, as Unity 5 does.
			HashSet<Collider> alive = new HashSet<Collider>(live);
			foreach( var pair in sTriggerPairs )
				if( !overlaps.Contains(pair) && alive.Contains(pair.Item1) && alive.Contains(pair.Item2) )
				{
					Queue(messages, pair.Item1, "OnTriggerExit", pair.Item2);
					Queue(messages, pair.Item2, "OnTriggerExit", pair.Item1);
				}
			sTriggerPairs = overlaps;

			foreach( var m in messages )
				if( m.Key != null && m.Key.activeInHierarchy )
					Engine.Send(m.Key, m.Value.Key, m.Value.Value);
		}

		static bool Dynamic(Rigidbody inBody) { return inBody != null && !inBody.isKinematic; }

		static (Collider, Collider) Key(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

		/// The message goes to the collider's object and, when different, to its rigidbody's object.
		static void Queue(List<KeyValuePair<GameObject, KeyValuePair<string, object>>> ioList, Collider inTo, string inMethod, object inArg)
		{
			ioList.Add(new KeyValuePair<GameObject, KeyValuePair<string, object>>(inTo.gameObject, new KeyValuePair<string, object>(inMethod, inArg)));
			Rigidbody body = inTo.attachedRigidbody;
			if( body != null && body.gameObject != inTo.gameObject )
				ioList.Add(new KeyValuePair<GameObject, KeyValuePair<string, object>>(body.gameObject, new KeyValuePair<string, object>(inMethod, inArg)));
		}

		/// Pushes the spheres apart along the centre line and removes their approaching speed (no bounce),
		/// shared by inverse mass; kinematic or static sides do not move.
		static void Separate(Rigidbody ra, Rigidbody rb, Vector3 ca, Vector3 cb, float dist, float reach, Vector3 va, Vector3 vb)
		{
			float wa = Dynamic(ra) ? 1f / ra.mass : 0f, wb = Dynamic(rb) ? 1f / rb.mass : 0f;
			Vector3 n = dist > 1e-6f ? (cb - ca) / dist : Vector3.up;
			float depth = reach - dist;
			if( depth > 0f )
			{
				if( wa > 0f )
					ra.transform.position -= n * (depth * wa / (wa + wb));
				if( wb > 0f )
					rb.transform.position += n * (depth * wb / (wa + wb));
			}
			float approach = Vector3.Dot(vb - va, n);
			if( approach < 0f )
			{
				float j = -approach / (wa + wb);
				if( wa > 0f )
					ra.velocity = va - n * (j * wa);
				if( wb > 0f )
					rb.velocity = vb + n * (j * wb);
			}
		}

		/// Sphere–sphere and sphere–box exactly; box–box as each box against the other's bounding sphere.
		static bool Overlap(Collider a, Collider b)
		{
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			BoxCollider ba = a as BoxCollider, bb = b as BoxCollider;
			if( sa != null && sb != null )
			{
				float reach = sa.WorldRadius + sb.WorldRadius;
				return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= reach * reach;
			}
			if( sa != null && bb != null )
				return bb.Touches(sa.WorldCenter, sa.WorldRadius);
			if( ba != null && sb != null )
				return ba.Touches(sb.WorldCenter, sb.WorldRadius);
			if( ba != null && bb != null )
				return ba.Touches(bb.WorldCenter, bb.WorldHalfDiagonal) && bb.Touches(ba.WorldCenter, ba.WorldHalfDiagonal);
			return false;
		}
	}
}
