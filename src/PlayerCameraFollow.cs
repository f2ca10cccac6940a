/*
 * Moves the camera with the vehicle. While the vehicle is alive, the camera jumps to its latest
 * position each LateUpdate and eases toward its rotation. After death it stops copying position
 * and turns to look at the vehicle over kDeathTrackingTime along an eased curve. It also drifts by
 * the vehicle's per-frame movement, scaled down to nothing over that time, and never drops below a
 * floor just under the ocean.
 */
using UnityEngine;

public class PlayerCameraFollow : MonoBehaviour
{
	const float kDeathTrackingTime = 1.5f;

	bool mIsDead;

	float mT;
	float mFloor;

	int mColLayer;

	Quaternion mDeathRotation;
	Quaternion mTargetRotation;

	Transform mTransform;
	Vector3 mTargetPos;
	Vector3 mLastPos;

	void Awake()
	{
		mTransform = transform;

		mColLayer = LayerMask.GetMask("Ice", "Ground");

		// The floor is 2.5 units below the /Ocean object's height.
		mFloor = transform.Find("/Ocean").position.y - 2.5f;

		PlayerCamera playerCamera = GetComponent<PlayerCamera>();
		playerCamera.HandleSetVehicle += OnSetVehicle;
	}

	void OnSetVehicle(Vehicle inVehicle)
	{
		inVehicle.HandleTransformUpdated += OnTransformUpdated;
		inVehicle.HandleDeath += OnDeath;

		mTransform.position = inVehicle.transform.position;
		mTransform.rotation = inVehicle.transform.rotation;
	}

	void OnDeath(Vector3 inVel)
	{
		mIsDead = true;
		mDeathRotation = mTransform.rotation;
	}

	void OnTransformUpdated(Vector3 inPos, Quaternion inRotation)
	{
		mTargetPos = inPos;
		mTargetRotation = inRotation;
	}

	void LateUpdate()
	{
		if(mIsDead)
		{
			mT += Time.deltaTime;
			float t = Mathf.Clamp(mT / kDeathTrackingTime, 0f, 1f);

			float rot = NoMathFx.Sinerp(0f, 1f, t);

			// Skipped when both points are the same, because the look direction would then be
			// zero.
			if(mTargetPos != mTransform.position)
			{
				mTransform.rotation = Quaternion.Slerp(
					mDeathRotation,
					Quaternion.LookRotation(
						Vector3.Normalize(mTargetPos - mTransform.position),
						Vector3.up
					),
					rot
				);
			}

			// The drift fades with t: at mT = 0.75 s, t = 0.5, so the camera follows half of the
			// vehicle's last-frame movement; from 1.5 s on it stays put.
			mTransform.position += (mTargetPos - mLastPos) * (1f - t);

			if(mTransform.position.y < mFloor)
				mTransform.Translate(0f, mFloor - mTransform.position.y, 0f);
		}
		else
		{
			mTransform.position = mTargetPos;

			mTransform.rotation = Quaternion.Slerp(
				mTransform.rotation,
				mTargetRotation,
				10f * Time.deltaTime
			);
		}

		// Stored every frame, so the death branch sees only one frame's movement.
		mLastPos = mTargetPos;
	}
}
