/*
 * Gives the vehicle a turn value every frame, taken from touch, tilt or the keyboard axis. The
 * stored IsTouch stat chooses the mobile mode at Awake, and a SetInput event from Player can
 * switch it later.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{	
	bool mIsTouchInput;
	bool mIsTouching;
	float mLastTilt;
	float mTouchInput;
	float mTiltSensitivity;
	
	NoInputTilt mTilt;
	Vehicle mVehicle;

	void Awake()
	{
		mVehicle = GetComponent<Vehicle>();	
		
		mIsTouchInput = NoStats.Instance().GetBoolStat("IsTouch").value;
		OnSetInput(mIsTouchInput);

		Player player = GetComponent<Player>();
		player.HandleSetInput += OnSetInput;
	}

	void OnSetInput(bool inIsTouchInput)
	{
		mIsTouchInput = inIsTouchInput;

		if(mIsTouchInput == true)
		{
			Player player = GetComponent<Player>();
			// Removing the handlers before adding them keeps one subscription however often touch
			// mode is chosen.
			player.HandleTouchInput -= OnTouchInput;
			player.HandleIsTouching -= OnIsTouching;
			player.HandleTouchInput += OnTouchInput;
			player.HandleIsTouching += OnIsTouching;
		}
		else
		{
			if(mTilt == null)
				mTilt = gameObject.AddComponent<NoInputTilt>();
			// The tilt stat's 0 to 1 maps to 2.5 to 7.5; for example, 0.4 gives 4.5.
			mTiltSensitivity = (HubOptions.kTiltMin + NoStats.Instance().GetFloatStat("Tilt").value * (HubOptions.kTiltMax - HubOptions.kTiltMin));
		}
	}

	void OnIsTouching(bool inT){
		mIsTouching = inT;
		if(!mIsTouching)
		{
			// Lifting the finger zeroes the turn at once rather than waiting for the next Update.
			mTouchInput = 0f;
			mVehicle.FireTurn(mTouchInput);
		}
	}

	void OnTouchInput(float inT){
		mTouchInput = inT;
	}
	
	void Update(){
		if(
			Application.platform == RuntimePlatform.Android
			||
			Application.platform == RuntimePlatform.IPhonePlayer
		)
		{
			if(mIsTouchInput)
			{
				mVehicle.FireTurn(mTouchInput);
			}
			else
			{
				// Smoothing toward the raw x tilt damps jitter. With a sensitivity of 4.5, a
				// smoothed tilt of 0.1 turns 0.45, and 0.25 or more turns fully.
				float tilt = Mathf.Lerp(mLastTilt, mTilt.acceleration.x, 10f*Time.deltaTime);
				mLastTilt = tilt;
				
				mVehicle.FireTurn(
					Mathf.Clamp(tilt * mTiltSensitivity, -1f, 1f)
				);
			}
		}
		else
		{
			// Off mobile, the Horizontal axis steers whatever the chosen mode.
			mVehicle.FireTurn(Input.GetAxis("Horizontal"));
		}
	}
}
