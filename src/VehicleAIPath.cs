/*
 * Finds where an AI vehicle should drive on the track's line data and where it sits across that
 * line. GetPathInfo asks the Vehicle for its ground and speed, asks the ground's track for a line
 * point a speed-dependent distance ahead, and fills an Info with a center point (optionally
 * shifted toward one edge) plus the left and right edge points. GetPathPosition then projects a
 * position onto the center-to-edge line of that Info. The line index and group ID from the last
 * group change are kept between calls and fed back into every track request, and the last result
 * is kept for gizmos.
 */
using UnityEngine;

public class VehicleAIPath : MonoBehaviour {

	private const float kMinOffsetDis = 20f;
	private const float kMaxOffsetDis = 40f;
	private const float kMinOffsetSpeed = 150f;
	private const float kMaxOffsetSpeed = 300f;

	// Subclass
	public class Info {
		public bool mIsFound;
		public int mTrackLineGroupID;
		public int mTrackLineIndex;
		/// <summary>
		/// Measured from the shifted center, so once an offset is used the two distances are no
		/// longer equal halves of the width.
		/// </summary>
		public float mLeftDis;
		public float mRightDis;
		public Vector3 mCenterPos;
		/// <summary>
		/// The line's own center, kept even when mCenterPos has been moved toward an edge.
		/// </summary>
		public Vector3 mCenterPosNoOffset;
		public Vector3 mLeftDir;
		public Vector3 mLeftPos;
		public Vector3 mRightDir;
		public Vector3 mRightPos;

		/// <summary>
		/// Copies the line index, group and edges, then picks the center: zero keeps the line
		/// center, a negative offset moves it that fraction of the way toward the left edge, a
		/// positive one toward the right edge. With a null line info every field keeps its previous
		/// value.
		/// </summary>
		public void Update(TrackLine.Info inTrackLineInfo, float inCenterOffset = 0) {
			if (inTrackLineInfo == null) {
				return;
			}

			mTrackLineIndex = inTrackLineInfo.mOutTrackLineIndex;
			mTrackLineGroupID = inTrackLineInfo.mOutTrackLineGroupID;
			mLeftPos = inTrackLineInfo.mOutLeft;
			mRightPos = inTrackLineInfo.mOutRight;
			mCenterPosNoOffset = inTrackLineInfo.mOutCenter;

			if (inCenterOffset == 0f) {
				mCenterPos = inTrackLineInfo.mOutCenter;
			} else {
				// Clamping below 1 keeps the center from landing exactly on an edge. Example: -0.5
				// puts it midway between the line center and the left edge; -3 is treated as
				// -0.999.
				inCenterOffset = Mathf.Clamp(inCenterOffset, -0.999f, 0.999f);
				if (inCenterOffset < 0f) {
					mCenterPos = Vector3.Lerp(inTrackLineInfo.mOutCenter, mLeftPos, Mathf.Abs(inCenterOffset));
				} else if (inCenterOffset > 0f) {
					mCenterPos = Vector3.Lerp(inTrackLineInfo.mOutCenter, mRightPos, inCenterOffset);
				}
			}

			// Directions and distances are taken from the shifted center, so GetPathPosition
			// measures relative to the point actually steered at.
			mLeftDis = Vector3.Distance(mLeftPos, mCenterPos);
			mLeftDir = Vector3.Normalize(mLeftPos - mCenterPos);

			mRightDis = Vector3.Distance(mRightPos, mCenterPos);
			mRightDir = Vector3.Normalize(mRightPos - mCenterPos);
		}
	}

	/// <summary>
	/// A place across the path: distance from the center, which side it lies on, and the world
	/// point.
	/// </summary>
	public class Position {
		public bool mIsRightOfCenter;
		public float mDisToCenter;
		public Vector3 mPos;

		public Position() {

		}

		public Position(bool inIsRightOfCenter, float inDisToCenter, Vector3 inPos) {
			mIsRightOfCenter = inIsRightOfCenter;
			mDisToCenter = inDisToCenter;
			mPos = inPos;
		}
	}

	private Info mLastPathInfo;
	/// <summary>
	/// Hints from the last group change, sent with every track request; they change only when the
	/// returned group ID differs.
	/// </summary>
	private int mLastTrackLineIndex;
	private int mLastTrackLineGroupID;

	private Vehicle mVehicle;
	private VehicleAI mVehicleAI;
	private Transform mTransform;

	private TrackLine.Info mTrackLineInfo;

	private void Awake() {
		mLastPathInfo = new Info();

		mTransform = transform;
		mVehicle = GetComponent<Vehicle>();
		mVehicleAI = GetComponent<VehicleAI>();

		mTrackLineInfo = new TrackLine.Info();
	}

	private void OnDrawGizmos() {
		if (mLastPathInfo == null || mVehicleAI == null || mVehicleAI.mIsDebug == false) {
			return;
		}

		float wSize = 0.5f;

		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(mLastPathInfo.mCenterPos, wSize);

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(mLastPathInfo.mLeftPos, wSize);

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(mLastPathInfo.mRightPos, wSize);
	}

	/// <summary>
	/// Sets mIsFound false and leaves the rest of inPathInfo untouched when the vehicle has no
	/// ground track or the track finds no line. inCenterOffset is a fraction toward an edge,
	/// negative for left.
	/// </summary>
	public void GetPathInfo(ref Info inPathInfo, float inCenterOffset) {
        VehiclePhysics.GroundInfo groundInfo = null;
		mVehicle.RequestGroundInfo(ref groundInfo);
		if (groundInfo == null || groundInfo.mTrack == null) {
			inPathInfo.mIsFound = false;
			return;
		}

		float offsetDistance = 0f;
		float speed = 0f;
		mVehicle.RequestSpeed(ref speed);
		// Speed is clamped to 150..300 and mapped onto a look-ahead of 20..40. Example: speed 225
		// gives (225 - 150) / 150 = 0.5 and a distance of 30; any speed at or below 150 gives 20.
		speed = Mathf.Clamp(speed, kMinOffsetSpeed, kMaxOffsetSpeed);

		// Calculate proper offset distance based on Vehicle speed
		offsetDistance = Mathf.Lerp(kMinOffsetDis, kMaxOffsetDis, Mathf.Clamp((speed - kMinOffsetSpeed) / kMinOffsetSpeed, 0f, 1f));

		mTrackLineInfo.mInGroundU = groundInfo.mUV.x;
		mTrackLineInfo.mInGroundV = groundInfo.mUV.y;
		mTrackLineInfo.mInOffsetDistance = offsetDistance;
		mTrackLineInfo.mInTrackLineIndex = mLastTrackLineIndex;
		mTrackLineInfo.mInTrackLineGroupID = mLastTrackLineGroupID;

		groundInfo.mTrack.RequestTrackLineInfo(ref mTrackLineInfo);
		if (mTrackLineInfo.mIsFound == false) {
			inPathInfo.mIsFound = false;
			return;
		}

		// On entering a new line group the caller's offset is replaced by where the vehicle
		// actually sits across the new line, so the center target keeps the vehicle's side
		// position instead of jumping.
		if (mTrackLineInfo.mOutTrackLineGroupID != mLastTrackLineGroupID) {
			mLastTrackLineIndex = mTrackLineInfo.mOutTrackLineIndex;
			mLastTrackLineGroupID = mTrackLineInfo.mOutTrackLineGroupID;
			mTrackLineInfo.mInTrackLineIndex = mTrackLineInfo.mOutTrackLineIndex;
			mTrackLineInfo.mInTrackLineGroupID = mTrackLineInfo.mOutTrackLineGroupID;

			// Updated without an offset first, so GetPathPosition measures against the unshifted
			// center.
			inPathInfo.Update(mTrackLineInfo);

			Position currentPos = new Position();
			GetPathPosition(ref currentPos, inPathInfo, mTransform.position, mTransform.right);
			if (currentPos.mIsRightOfCenter && inPathInfo.mRightDis > 0f) {
				// Side distance becomes a fraction of that side's width. Example: 3 m right with 6
				// m to the right edge gives 0.5; 3 m left with 4 m to the left edge gives -0.75.
				inCenterOffset = currentPos.mDisToCenter / inPathInfo.mRightDis;
			} else if (currentPos.mIsRightOfCenter == false && inPathInfo.mLeftDis > 0f) {
				inCenterOffset = -(currentPos.mDisToCenter / inPathInfo.mLeftDis);
			}
			inCenterOffset = Mathf.Clamp(inCenterOffset, -1f, 1f);
			// Listeners on VehicleAI receive the new fraction in -1..1; Info.Update below narrows
			// it again to ±0.999.
			mVehicleAI.FireTrackLineGroupChanged(inCenterOffset);
		}

		// Get pathInfo
		inPathInfo.mIsFound = true;
		inPathInfo.Update(mTrackLineInfo, inCenterOffset);

		// Storage last info for Gizmos
		mLastPathInfo.mCenterPos = inPathInfo.mCenterPos;
		mLastPathInfo.mLeftPos = inPathInfo.mLeftPos;
		mLastPathInfo.mRightPos = inPathInfo.mRightPos;
	}

	/// <summary>
	/// Intersects the path line through mCenterPos with the plane through inPos whose normal is
	/// inRight, giving the path point straight ahead of or behind inPos. Left is tried first, then
	/// right; inOffset then moves the point (negative toward left, positive toward right, crossing
	/// the center if it goes past it) and the result is held within the edges.
	/// </summary>
	public void GetPathPosition(ref Position inPathPos, Info inPathInfo, Vector3 inPos, Vector3 inRight, float inOffset = 0) {
		// Make a plane from 'chopper-Right' or '-chopper-Right', then we can find out is the nearest point on path left or right
		Plane plane = new Plane(inRight, inPos);
		Ray ray = new Ray(inPathInfo.mCenterPos, inPathInfo.mLeftDir);
		// Raycast hits only when the plane lies ahead along the left direction, meaning the point
		// is left of center; the hit distance becomes mDisToCenter.
		if (plane.Raycast(ray, out inPathPos.mDisToCenter)) {
			inPathPos.mPos = inPathInfo.mCenterPos + inPathInfo.mLeftDir * inPathPos.mDisToCenter;

			if (inOffset < 0f) {
				inPathPos.mPos += inPathInfo.mLeftDir * Mathf.Abs(inOffset);
				inPathPos.mDisToCenter = Vector3.Distance(inPathPos.mPos, inPathInfo.mCenterPos);
			} else if (inOffset > 0f) {
				// Example: a point 3 left of center with inOffset 1 moves to 2 left; with inOffset
				// 5 it goes past the center and lands 5 - 3 = 2 right of it.
				if (inPathPos.mDisToCenter > inOffset) {
					inPathPos.mPos += inPathInfo.mLeftDir * -inOffset;
					inPathPos.mDisToCenter = Vector3.Distance(inPathPos.mPos, inPathInfo.mCenterPos);
				} else {
					inPathPos.mPos = inPathInfo.mCenterPos + inPathInfo.mRightDir * (inOffset - inPathPos.mDisToCenter);
					inPathPos.mIsRightOfCenter = true;
					inPathPos.mDisToCenter = Vector3.Distance(inPathPos.mPos, inPathInfo.mCenterPos);
				}
			}

			// A distance beyond mLeftDis or mRightDis snaps to that edge point.
			if (inPathPos.mIsRightOfCenter && inPathPos.mDisToCenter > inPathInfo.mRightDis) {
				inPathPos.mDisToCenter = inPathInfo.mRightDis;
				inPathPos.mPos = inPathInfo.mRightPos;
			} else if (inPathPos.mIsRightOfCenter == false && inPathPos.mDisToCenter > inPathInfo.mLeftDis) {
				inPathPos.mDisToCenter = inPathInfo.mLeftDis;
				inPathPos.mPos = inPathInfo.mLeftPos;
			}
		} else {
			// Same test toward the right, with the plane normal flipped so a hit along the right
			// direction counts as in front.
			plane = new Plane(-inRight, inPos);
			ray.direction = inPathInfo.mRightDir;
			// If this also misses, mPos and mIsRightOfCenter keep their earlier values; only the
			// out distance from Raycast is written.
			if (plane.Raycast(ray, out inPathPos.mDisToCenter)) {
				inPathPos.mIsRightOfCenter = true;
				inPathPos.mPos = inPathInfo.mCenterPos + inPathInfo.mRightDir * inPathPos.mDisToCenter;

				if (inOffset > 0f) {
					inPathPos.mPos += inPathInfo.mRightDir * Mathf.Abs(inOffset);
					inPathPos.mDisToCenter = Vector3.Distance(inPathPos.mPos, inPathInfo.mCenterPos);
				} else if (inOffset < 0f) {
					if (inPathPos.mDisToCenter > Mathf.Abs(inOffset)) {
						inPathPos.mPos += inPathInfo.mRightDir * inOffset;
						inPathPos.mDisToCenter = Vector3.Distance(inPathPos.mPos, inPathInfo.mCenterPos);
					} else {
						inPathPos.mPos = inPathInfo.mCenterPos + inPathInfo.mLeftDir * (Mathf.Abs(inOffset) - inPathPos.mDisToCenter);
						inPathPos.mIsRightOfCenter = false;
						inPathPos.mDisToCenter = Vector3.Distance(inPathPos.mPos, inPathInfo.mCenterPos);
					}
				}

				if (inPathPos.mIsRightOfCenter && inPathPos.mDisToCenter > inPathInfo.mRightDis) {
					inPathPos.mDisToCenter = inPathInfo.mRightDis;
					inPathPos.mPos = inPathInfo.mRightPos;
				} else if (inPathPos.mIsRightOfCenter == false && inPathPos.mDisToCenter > inPathInfo.mLeftDis) {
					inPathPos.mDisToCenter = inPathInfo.mLeftDis;
					inPathPos.mPos = inPathInfo.mLeftPos;
				}
			} else {
				// E.X DontGoWrongWay, Jumping, Landing

			}
		}
	}
}
