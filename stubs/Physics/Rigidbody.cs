// Stand-in for UnityEngine.Rigidbody (no Unity here): a body that Physics.Step moves each fixed step.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		float mMass = 1f;
		float mDrag;
		bool mUseGravity = true;
		bool mIsKinematic;

		// Live state: not carried over by Instantiate, as in Unity.
		[NonSerialized] Vector3 mVelocity;
		[NonSerialized] Vector3 mForce, mAcceleration, mImpulse, mVelocityChange;
		[NonSerialized] bool mHasMovePosition, mHasMoveRotation;
		[NonSerialized] Vector3 mMovePosition;
		[NonSerialized] Quaternion mMoveRotation;

		public Vector3 velocity { get { return mVelocity; } set { mVelocity = value; } }
		public float mass { get { return mMass; } set { mMass = Math.Max(value, 1e-7f); } }
		public float drag { get { return mDrag; } set { mDrag = Math.Max(value, 0f); } }
		public bool useGravity { get { return mUseGravity; } set { mUseGravity = value; } }
		public bool isKinematic { get { return mIsKinematic; } set { mIsKinematic = value; } }

		/// Gathered until the next physics step, as Unity does (velocity does not change before it).
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch( mode )
			{
				case ForceMode.Force: mForce += force; break;
				case ForceMode.Acceleration: mAcceleration += force; break;
				case ForceMode.Impulse: mImpulse += force; break;
				case ForceMode.VelocityChange: mVelocityChange += force; break;
			}
		}

		/// Takes effect at the next physics step (the transform keeps its place until then).
		public void MovePosition(Vector3 position)
		{
			mMovePosition = position;
			mHasMovePosition = true;
		}

		public void MoveRotation(Quaternion rot)
		{
			mMoveRotation = rot;
			mHasMoveRotation = true;
		}

		/// One step: pending moves, then (not kinematic) forces, gravity, drag and the motion they give.
		internal void Integrate(float inDt)
		{
			if( mHasMovePosition )
				transform.position = mMovePosition;
			if( mHasMoveRotation )
				transform.rotation = mMoveRotation;
			mHasMovePosition = mHasMoveRotation = false;
			if( !mIsKinematic )
			{
				Vector3 accel = mForce / mMass + mAcceleration + (mUseGravity ? Physics.gravity : Vector3.zero);
				mVelocity += accel * inDt + mImpulse / mMass + mVelocityChange;
				mVelocity *= 1f / (1f + mDrag * inDt);
				transform.position += mVelocity * inDt;
			}
			mForce = mAcceleration = mImpulse = mVelocityChange = Vector3.zero;
		}
	}
}
