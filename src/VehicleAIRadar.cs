/*
 * Tracks other vehicles near this one and picks the closest in four directions for the AI. Awake
 * builds a child object with a kinematic Rigidbody and a trigger sphere of radius kRange on the
 * Sensor layer, whose VehicleAIRadarCollision calls OnPlayerEnter and OnPlayerExit to keep
 * mVehicleTargets current. GetPlayerTargets reads that list into a PlayerTargets, and TrafficCheck
 * turns the left and right results into a state change on VehicleAI, using the state type recorded
 * from HandleChangeState.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleAIRadar : MonoBehaviour {

	/// <summary>
	/// Radar reach in meters: the trigger radius and the length of each direction lane.
	/// </summary>
	private const float kRange = 20f;
	private const float kRadius = 0.5f;
	/// <summary>
	/// Half width of the front/back and left/right lanes.
	/// </summary>
	private const float kWidth = 4f;
	// Subclass
	public class Target {
		public Rigidbody mRigidbody;
		public Transform mTransform;

		/// <summary>
		/// Built from a root transform; its Rigidbody supplies the velocity GetTargetInfo reads.
		/// </summary>
		public Target(Transform inRootTransform) {
			mTransform = inRootTransform;
			mRigidbody = inRootTransform.GetComponent<Rigidbody>();
		}
	}

	public class PlayerTargets {
		public TargetInfo mBackTarget;
		public TargetInfo mFrontTarget;
		public TargetInfo mLeftTarget;
		public TargetInfo mRightTarget;

		public PlayerTargets() {
			mBackTarget = new TargetInfo();
			mFrontTarget = new TargetInfo();
			mLeftTarget = new TargetInfo();
			mRightTarget = new TargetInfo();
		}
	}

	public class TargetInfo {
		/// <summary>
		/// True when no target filled this slot on the last scan; the other fields then still hold
		/// an earlier scan's values.
		/// </summary>
		public bool mIsEmpty;
		/// <summary>
		/// 1 at 1 m or closer, falling to 0 at kRange + kRadius.
		/// </summary>
		public float mStrength;
		public Vector3 mForward;
		/// <summary>
		/// Expressed in this vehicle's local space: x to the right, z forward.
		/// </summary>
		public Vector3 mLocalPos;
		public Vector3 mLocalVel;
		public Vector3 mPos;
		public Vector3 mRight;
		public Vector3 mUp;
	}

	/// <summary>
	/// Instance ID of this vehicle's transform, compared with the root transform the sensor reports
	/// so the vehicle never targets itself.
	/// </summary>
	private int mID;
	private List<Target> mVehicleTargets;

	private VehicleAI mVehicleAI;
	private System.Type mCurrentState;
	private Transform mTransform;

	private void Awake() {
		mID = transform.GetInstanceID();

		mVehicleAI = GetComponent<VehicleAI>();
		mTransform = transform;

		mVehicleTargets = new List<Target>();

		// I don't want too many scripts in same gameobject, so I create a child object for sensor only
		GameObject obj = new GameObject("AIRadar");
		// Parented and aligned so the sensor moves with the vehicle.
		obj.transform.parent = transform;
		obj.transform.position = transform.position;
		obj.transform.rotation = transform.rotation;

		// A kinematic body lets the trigger receive enter and exit events without being moved by
		// physics.
		Rigidbody rbody = obj.AddComponent<Rigidbody>();
		rbody.isKinematic = true;

		obj.layer = LayerMask.NameToLayer("Sensor");
		SphereCollider sc = obj.AddComponent<SphereCollider>();
		sc.radius = kRange;
		sc.isTrigger = true;

		// we want someone can let us know if the object is enter or exit the sensor
		VehicleAIRadarCollision collision = obj.AddComponent<VehicleAIRadarCollision>();
		collision.HandlePlayerEnter += OnPlayerEnter;
		collision.HandlePlayerExit += OnPlayerExit;

		// Subscribe callback
		mVehicleAI.HandleChangeState += OnChangeState;
	}

	/// <summary>
	/// Marks all four slots empty, then tests each tracked vehicle against two lanes: |x| &lt;
	/// kWidth is the front/back lane and |z| &lt; kWidth the left/right lane. A vehicle near a
	/// corner can fill both a front/back slot and a side slot. In every slot the one nearest along
	/// the lane wins.
	/// </summary>
	public void GetPlayerTargets(ref PlayerTargets inPlayerTargets) {
		inPlayerTargets.mBackTarget.mIsEmpty = true;
		inPlayerTargets.mFrontTarget.mIsEmpty = true;
		inPlayerTargets.mLeftTarget.mIsEmpty = true;
		inPlayerTargets.mRightTarget.mIsEmpty = true;

		// Get the nearest target on the front/back/left/right
		Vector3 localTarget;
		for (int i = 0; i < mVehicleTargets.Count; i++) {
			// I need localTarget for detecting target is in front, back, left, right
			localTarget = mTransform.InverseTransformPoint(mVehicleTargets[i].mTransform.position);
			if (localTarget.x > -kWidth && localTarget.x < kWidth) {
				if (localTarget.z >= 0f && localTarget.z < kRange) {
					// Front keeps the smallest non-negative z; back keeps the negative z closest
					// to zero.
					if (inPlayerTargets.mFrontTarget.mIsEmpty || localTarget.z < inPlayerTargets.mFrontTarget.mLocalPos.z) {
						GetTargetInfo(ref inPlayerTargets.mFrontTarget, mVehicleTargets[i]);
					}
				} else if (localTarget.z < 0f && localTarget.z > -kRange) {
					if (inPlayerTargets.mBackTarget.mIsEmpty || localTarget.z > inPlayerTargets.mBackTarget.mLocalPos.z) {
						GetTargetInfo(ref inPlayerTargets.mBackTarget, mVehicleTargets[i]);
					}
				}
			}

			if (localTarget.z > -kWidth && localTarget.z < kWidth) {
				if (localTarget.x >= 0f && localTarget.x < kRange) {
					if (inPlayerTargets.mRightTarget.mIsEmpty || localTarget.x < inPlayerTargets.mRightTarget.mLocalPos.x) {
						GetTargetInfo(ref inPlayerTargets.mRightTarget, mVehicleTargets[i]);
					}
				} else if (localTarget.x < 0f && localTarget.x > -kRange) {
					if (inPlayerTargets.mLeftTarget.mIsEmpty || localTarget.x > inPlayerTargets.mLeftTarget.mLocalPos.x) {
						GetTargetInfo(ref inPlayerTargets.mLeftTarget, mVehicleTargets[i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills one slot from a target and rates its nearness. Example: at 10.75 m, (10.75 - 1) / 19.5
	/// = 0.5, so mStrength is 0.5.
	/// </summary>
	private void GetTargetInfo(ref TargetInfo inTargetInfo, Target inTarget) {
		inTargetInfo.mIsEmpty = false;
		inTargetInfo.mPos = inTarget.mTransform.position;
		inTargetInfo.mLocalPos = mTransform.InverseTransformPoint(inTarget.mTransform.position);
		inTargetInfo.mForward = inTarget.mTransform.forward;
		inTargetInfo.mRight = inTarget.mTransform.right;
		inTargetInfo.mLocalVel = mTransform.InverseTransformVector(inTarget.mRigidbody.velocity);
		inTargetInfo.mUp = inTarget.mTransform.up;

		float currentDis = Vector3.Distance(inTargetInfo.mPos, mTransform.position);
		currentDis = Mathf.Clamp(currentDis, 1f, kRange + kRadius); // 20.5 is make sure don't divide by 0
		inTargetInfo.mStrength = Mathf.Lerp(1f, 0f, (currentDis - 1f) / (kRange + kRadius - 1f));
	}

	private void OnDrawGizmos() {
		if (mVehicleTargets != null) {
			Gizmos.color = Color.cyan;
			for (int i = 0; i < mVehicleTargets.Count; i++) {
				Gizmos.DrawWireSphere(mVehicleTargets[i].mTransform.position, 1f);
			}
		}
	}

	private void OnChangeState(System.Type inT) {
		mCurrentState = inT;
	}

	private void OnPlayerEnter(Transform inT) {
		// The sensor reports root transforms, so this check drops this vehicle's own colliders.
		if (inT.GetInstanceID() == mID) {
			return;
		}

		mVehicleTargets.Add(new Target(inT));
	}

	private void OnPlayerExit(Transform inT) {
		if (inT.GetInstanceID() == mID) {
			return;
		}

		// Removes only the first entry holding this transform.
		for (int i = 0; i < mVehicleTargets.Count; i++) {
			if (mVehicleTargets[i].mTransform == inT) {
				mVehicleTargets.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Chooses a traffic state from the side slots only: both sides occupied, left only, right
	/// only, or neither, which asks for Recover unless the state is already Race or Recover.
	/// Returns true only when a state change was fired; already being in the matching state returns
	/// false. Front and back slots are not read.
	/// </summary>
	public bool TrafficCheck(PlayerTargets inRadarInfo) {
		if (inRadarInfo.mRightTarget.mIsEmpty == false && inRadarInfo.mLeftTarget.mIsEmpty == false) {
			if (mCurrentState != typeof(RacerAIStateTrafficLeftRight)) {
				mVehicleAI.FireChangeState(typeof(RacerAIStateTrafficLeftRight));
				return true;
			}
			return false;
		} else if (inRadarInfo.mLeftTarget.mIsEmpty == false) {
			if (mCurrentState != typeof(RacerAIStateTrafficLeft)) {
				mVehicleAI.FireChangeState(typeof(RacerAIStateTrafficLeft));
				return true;
			}
			return false;
		} else if (inRadarInfo.mRightTarget.mIsEmpty == false) {
			if (mCurrentState != typeof(RacerAIStateTrafficRight)) {
				mVehicleAI.FireChangeState(typeof(RacerAIStateTrafficRight));
				return true;
			}
			return false;
		} else if (inRadarInfo.mRightTarget.mIsEmpty && inRadarInfo.mLeftTarget.mIsEmpty) {
			if (mCurrentState != typeof(RacerAIStateRace) && mCurrentState != typeof(RacerAIStateRecover)) {
				mVehicleAI.FireChangeState(typeof(RacerAIStateRecover));
				return true;
			}
		}
		return false;
	}
}
