/*
 * Converts a target point into a turn input for the Vehicle. TurnOnPath moves a signed side offset
 * toward the goal at a limited rate and turns it into a point across the path; Turn stores any
 * point, and UpdateTurning maps its bearing to a smoothed input in -1..1, sent only while
 * HandleIsGrounded last reported true.
 */
using UnityEngine;

public class VehicleAISteering : MonoBehaviour {

	private const float kReactionSpeed = 7.5f; // Higher number lets computer have faster turning speed

	private bool mIsGrounded;
	private float mLastOffset;
	private float mLastInput;
	/// <summary>
	/// Line last steered on; a change resets mLastOffset to where the vehicle is now. Both start at
	/// 0.
	/// </summary>
	private int mLastTrackLineIndex;
	private int mLastTrackLineGroupID;

	private Vehicle mVehicle;
	private Transform mTransform;

	private Vector3 mCurrentPathPos;
	private Vector3 mGoalPathPos;
	private Vector3 mTurnPos;

	private void Awake() {
		mTransform = transform;
		mVehicle = GetComponent<Vehicle>();
		mVehicle.HandleIsGrounded += OnIsGrounded;
	}

	private void OnDrawGizmos() {
		float wSize = 0.25f;

		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(mCurrentPathPos, wSize);

		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(mTurnPos, wSize * 2.5f);

		Gizmos.color = Color.red;
		Gizmos.DrawSphere(mGoalPathPos, wSize);
	}

	private void OnIsGrounded(bool inT) {
		mIsGrounded = inT;
	}

	public void Turn(Vector3 inT) {
		mTurnPos = inT;

		UpdateTurning();
	}

	public void TurnForward() {
		Turn(mTransform.position + mTransform.forward);
	}

	public void TurnOnPath(VehicleAIPath.Info inPathInfo, 
						   VehicleAIPath.Position inCurrentPathPos,
						   VehicleAIPath.Position inGoalPathPos, 
						   float inSpeed = 1f) {
		mCurrentPathPos = inCurrentPathPos.mPos;
		mGoalPathPos = inGoalPathPos.mPos;

		int trackLineIndex = inPathInfo.mTrackLineIndex;
		int trackLineGroupID = inPathInfo.mTrackLineGroupID;

		if (trackLineIndex != mLastTrackLineIndex || trackLineGroupID != mLastTrackLineGroupID) {
			mLastTrackLineIndex = trackLineIndex;
			mLastTrackLineGroupID = trackLineGroupID;

			// Signed offset: right of center positive, left negative.
			mLastOffset = inCurrentPathPos.mIsRightOfCenter ? inCurrentPathPos.mDisToCenter : -inCurrentPathPos.mDisToCenter;
		}

		float goalOffset = inGoalPathPos.mIsRightOfCenter ? inGoalPathPos.mDisToCenter : -inGoalPathPos.mDisToCenter;
		float currentOffset = mLastOffset;

		// Moves at most inSpeed per second and never past the goal. Example: current -2, goal 1,
		// inSpeed 1 and deltaTime 0.02 give -1.98.
		float deltaSpeed = Mathf.Min(inSpeed * Time.deltaTime, Mathf.Abs(goalOffset - currentOffset));
		if (currentOffset > goalOffset) {
			currentOffset -= deltaSpeed;
		} else if (currentOffset < goalOffset) {
			currentOffset += deltaSpeed;
		}
		mLastOffset = currentOffset;
				
		if (currentOffset > 0f) {
			mTurnPos = inPathInfo.mCenterPos + inPathInfo.mRightDir * (currentOffset);
		} else if (currentOffset < 0f) {
			mTurnPos = inPathInfo.mCenterPos + inPathInfo.mLeftDir * Mathf.Abs(currentOffset);
		} else {
			mTurnPos = inPathInfo.mCenterPos;
		}
		
		Turn(mTurnPos);
	}

	private void UpdateTurning() {
		float angle;
		float dot;
		float maxTurnAngle = 0f;

		// The target is flattened into the vehicle's horizontal plane so height differences don't
		// change the angle; the dot with right gives the side.
		Vector3 localPos = mTransform.InverseTransformPoint(mTurnPos);
		localPos.y = 0; // Only Plane Vector
		Vector3 turnDir = Vector3.Normalize(mTransform.TransformPoint(localPos) - mTransform.position);
		dot = Vector3.Dot(turnDir, mTransform.right);

		mVehicle.RequestMaxTurnAngle(ref maxTurnAngle);
		// With no max angle reported no input is computed and mLastInput keeps its value.
		if (maxTurnAngle == 0f) {
			return;
		}

		angle = Mathf.Sign(dot) * Vector3.Angle(mTransform.forward, turnDir);

		float input = angle / maxTurnAngle;
		// Example: 5° off with a 30° max gives 0.167, divided by a fixedDeltaTime of 0.02 it is
		// 8.3; it is then eased from the last input by kReactionSpeed * deltaTime and clamped to
		// 1.
		input /= Time.fixedDeltaTime;
		input = Mathf.Clamp(Mathf.Lerp(mLastInput, input, kReactionSpeed * Time.deltaTime), -1f, 1f);
		mLastInput = input;

		// Since we don't want fire Turn inputs when vehicle stucked in air
		// We can make Vehicle face with the correct angle smoothly, when vehicle back to ground
		if (mIsGrounded) {
			mVehicle.FireTurn(input);
		}
	}
}
