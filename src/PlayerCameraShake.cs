/*
 * Shakes the camera's first child around its starting local position when the vehicle is hit or
 * dies. Each shake runs as a coroutine that advances a timer by frame time and passes progress
 * from 0 to 1 to NoUtil.Shake. A new event during a running shake resets that shake's timer
 * instead of starting a second coroutine.
 */
using UnityEngine;
using System.Collections;

public class PlayerCameraShake : MonoBehaviour
{
	float mDamageT;
	float mDamageHeight;
	bool mIsDamageShaking;

	float mDeathT;

	Transform mCameraTrans;
	Vector3 mLocalPosition;

	void Awake()
	{
		mCameraTrans = transform.GetChild(0);
		mLocalPosition = mCameraTrans.localPosition;

		PlayerCamera playerCamera = GetComponent<PlayerCamera>();
		playerCamera.HandleSetVehicle += OnSetVehicle;
	}

	IEnumerator DamageShake()
	{
		float time = 0.3f;
		mIsDamageShaking = true;

		while(mDamageT < time)
		{
			mDamageT += Time.deltaTime;
			
			NoUtil.Shake(
				0f, mDamageHeight, 0f,
				Mathf.Clamp(mDamageT / time, 0f, 1f),
				mCameraTrans, mLocalPosition, true
			);
			
			yield return null;
		}

		mDamageT = 0f;
		mIsDamageShaking = false;
	}

	IEnumerator DeathShake()
	{
		float time = 0.25f;
		
		while(mDeathT < time)
		{
			mDeathT += Time.deltaTime;
			
			NoUtil.Shake(
				0f, 0.5f, 0f,
				Mathf.Clamp(mDeathT / time, 0f, 1f),
				mCameraTrans, mLocalPosition, true
			);
			
			yield return null;
		}
		
		mDeathT = 0f;
	}

	void OnSetVehicle(Vehicle inT)
	{
		inT.HandleHitVehicle += OnHitVehicle;
		inT.HandleDeath += OnDeath;
	}

	void OnHitVehicle(float inSpeed)
	{
		// Shake height grows with impact speed; for example, 25 gives 0.15. Mathf.Lerp clamps, so
		// speeds of 50 and above all give 0.25.
		mDamageHeight = Mathf.Lerp(0.05f, 0.25f, inSpeed / 50f);

		if(mIsDamageShaking)
			mDamageT = 0f;
		else
			StartCoroutine(DamageShake());
	}

	void OnDeath(Vector3 inT)
	{
		// A nonzero timer means a death shake is running, so resetting it restarts that shake.
		if(mDeathT != 0f)
			mDeathT = 0f;
		else
			StartCoroutine(DeathShake());
	}
}
