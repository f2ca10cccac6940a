/*
 * Turns a finger on the HUD input button into steering. OnSetInput hooks the pointer events only
 * in touch mode. The first finger down fixes a start point, and dragging moves a target marker up
 * to mHorizontalPlay world units either side of it. That offset is sent to the Player as input
 * between -1 and 1. Other fingers are ignored until the first one lifts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerHudInput : MonoBehaviour
{
	float mHorizontalPlay = 1f;
	float mHorizontalPlayPixels;
	float mCameraWidth;
	float mSensitivity = 1f;

	int mPointerID = -1;

	Camera mCamera;
	Player mPlayer;
	Transform mTargetTrans;
	Vector3 mStartPos;

	void Awake()
	{
		PlayerHud hud = GetComponent<PlayerHud>();
		hud.HandleSetInput += OnSetInput;
	}

	void OnPointerDown(PointerEventData inT)
	{
		// Only one finger steers at a time; -1 means no finger is down.
		if(mPointerID != -1) return;
		mPointerID = inT.pointerId;
		mPlayer.FireIsTouching(true);
		mTargetTrans.gameObject.SetActive(true);

		Vector2 screenPos = inT.position;
		float minX = mHorizontalPlayPixels;
		float maxX = Screen.width - minX;
		
		// Clamping the start point by the play width in pixels keeps the full swing on screen, so
		// a touch near the edge still allows a full turn both ways.
		screenPos.x = Mathf.Clamp(screenPos.x, minX, maxX);
		mStartPos = mCamera.ScreenToWorldPoint(screenPos);

		UpdatePos(inT.position);
	}

	void OnPointerDrag(PointerEventData inT)
	{
		if(inT.pointerId != mPointerID) { return; }
		UpdatePos(inT.position);
	}

	void OnPointerUp(PointerEventData inT)
	{
		// Release frees the slot, hides the target and tells the player, whose input zeroes the turn.
		if(inT.pointerId != mPointerID) { return; }
		mPointerID = -1;
		mPlayer.FireIsTouching(false);
		mTargetTrans.gameObject.SetActive(false);
	}

	void OnSetInput(bool inIsTouch)
	{
		if(!inIsTouch)
		{
			transform.FindChild("Canvas/Input/Target").gameObject.SetActive(false);
			
			return;
		}
		
		mPlayer = FindObjectOfType<Player>();
		
		mCamera = transform.FindChild("Camera").GetComponent<Camera>();
		// Width of the orthographic view in world units, used to convert the play width into
		// pixels.
		mCameraWidth = mCamera.orthographicSize * 2f * mCamera.aspect;
		
		mTargetTrans = transform.FindChild("Canvas/Input/Target");
		mTargetTrans.gameObject.SetActive(false);
		

		// A higher touch setting narrows the swing, so a small drag turns harder: 1 gives 0.5, 0.5
		// gives 1.5, and 0 gives 2.5 world units.
		mHorizontalPlay =  HubOptions.kTouchMin + (1f - NoStats.Instance().GetFloatStat("Touch").value) * (HubOptions.kTouchMax - HubOptions.kTouchMin);
		mHorizontalPlayPixels = Screen.width * (mHorizontalPlay / mCameraWidth);
		
		NoButtonEvents nEvents = transform.FindChild("Canvas/Input/Button").GetComponent<NoButtonEvents>();
		nEvents.HandlePointerDown += OnPointerDown;
		nEvents.HandlePointerDrag += OnPointerDrag;
		nEvents.HandlePointerUp += OnPointerUp;
	}

	void UpdatePos(Vector2 inPos)
	{
		Vector3 inputPos = mCamera.ScreenToWorldPoint(inPos);
		inputPos.x = Mathf.Clamp(inputPos.x, mStartPos.x - mHorizontalPlay, mStartPos.x + mHorizontalPlay);
		inputPos.y = mStartPos.y;
		inputPos.z = -1f;
		mTargetTrans.position = inputPos;

		// For example, a play of 1.5 and a drag 0.75 right of the start gives 0.5; the clamp above
		// keeps the result within -1 to 1.
		float input = (inputPos.x - mStartPos.x) / mHorizontalPlay;
		mPlayer.FireTouchInput(input);
	}
}
