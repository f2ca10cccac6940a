/*
 * Runs the hub's options panel. It wires each panel button to a click sound plus its own handler,
 * and keeps three stored stats (touch or tilt mode, touch value, tilt value) in step with the
 * panel's labels and mode buttons. Changing a value moves it by 0.1 within 0 to 1, stores it,
 * switches to that value's mode and refreshes the labels. Closing the panel, by button or by
 * Escape, saves PlayerPrefs and shows the hub's main buttons again; Escape with the panel shut
 * quits the app.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HubOptions : MonoBehaviour
{
	/// <summary>
	/// PlayerHudInput and PlayerInput map the stored 0 to 1 stats into these ranges; the stats
	/// themselves never leave 0 to 1 in this class.
	/// </summary>
	public const float kTouchMin = 0.5f;
	public const float kTouchMax = 2.5f;
	public const float kTiltMin = 2.5f;
	public const float kTiltMax = 7.5f;
	
	NoStatBool mIsTouchStat;
	NoStatFloat mTouchStat;
	NoStatFloat mTiltStat;

	void Awake()
	{		
		// Escape acts on key release, whether the panel is open or not.
		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscape);

		SetupButton("CloseButton", OnCloseButton);
		SetupButton("Tilt/OnButton", OnTiltOnButton);
		SetupButton("Tilt/UpButton", OnTiltUpButton);
		SetupButton("Tilt/DownButton", OnTiltDownButton);		
		SetupButton("Touch/OnButton", OnTouchOnButton);
		SetupButton("Touch/UpButton", OnTouchUpButton);
		SetupButton("Touch/DownButton", OnTouchDownButton);

		// The click handlers read these fields; the two calls below fill the labels and set the
		// mode buttons from the stored values.
		mIsTouchStat = NoStats.Instance().GetBoolStat("IsTouch");
		mTouchStat = NoStats.Instance().GetFloatStat("Touch");
		mTiltStat = NoStats.Instance().GetFloatStat("Tilt");

		SetTouchTiltText();
		UpdateTouchTiltInteractable();
	}

	void OnButtonSound(PointerEventData inT)
	{
		NoSound.sInstance.Play("Button");
	}

	void OnCloseButton(PointerEventData inT)
	{
		// Tells Hub listeners the panel is closing, which makes HubSkiVis show its paint swatches
		// again, then writes PlayerPrefs to disk.
		GetComponent<Hub>().FireOptions(false);
		PlayerPrefs.Save();

		transform.FindChild("Canvas/Options").gameObject.SetActive(false);
		transform.FindChild("Canvas/NextButton").gameObject.SetActive(true);
		transform.FindChild("Canvas/OptionsButton").gameObject.SetActive(true);
		transform.FindChild("Canvas/BodyButton").gameObject.SetActive(true);
		transform.FindChild("Canvas/MoreGamesButton").gameObject.SetActive(true);
		transform.FindChild("Canvas/ShareButton").gameObject.SetActive(true);
		transform.FindChild("Canvas/LeaderboardButton").gameObject.SetActive(true);
	}

	void OnEscape()
	{
		if(transform.FindChild("Canvas/Options").gameObject.activeSelf)
		{
			Debug.Log("Close Options");
			// Passing null works because neither handler reads its event argument.
			OnButtonSound(null);
			OnCloseButton(null);
		}
		else
		{
			Debug.Log("Quit");
			Application.Quit();
		}
	}

	void OnTouchDownButton(PointerEventData inT)
	{
		// Repeated float steps of 0.1 can drift off the one-decimal grid, so rounding snaps the
		// stored value back onto it and keeps the label short.
		float val = Mathf.Clamp(mTouchStat.value - 0.1f, 0f, 1f);
		val = (float) Math.Round(val, 1);
		mTouchStat.SetStat(val);

		// Adjusting the touch value also switches input to touch mode.
		OnTouchButton(null);
		SetTouchTiltText();
	}

	void OnTouchUpButton(PointerEventData inT)
	{
		float val = Mathf.Clamp(mTouchStat.value + 0.1f, 0f, 1f);
		val = (float) Math.Round(val, 1);
		mTouchStat.SetStat(val);

		OnTouchButton(null);
		SetTouchTiltText();
	}

	void OnTouchOnButton(PointerEventData inT)
	{
		// Switches to touch steering and greys out the Touch On button.
		mIsTouchStat.SetStat(true);
		UpdateTouchTiltInteractable();
	}

	void OnTiltDownButton(PointerEventData inT)
	{
		float val = Mathf.Clamp(mTiltStat.value - 0.1f, 0f, 1f);
		val = (float) Math.Round(val, 1);
		mTiltStat.SetStat(val);

		// Adjusting the tilt value also switches input to tilt mode.
		OnTiltButton(null);
		SetTouchTiltText();
	}

	void OnTiltUpButton(PointerEventData inT)
	{
		float val = Mathf.Clamp(mTiltStat.value + 0.1f, 0f, 1f);
		val = (float) Math.Round(val, 1);
		mTiltStat.SetStat(val);

		OnTiltButton(null);
		SetTouchTiltText();
	}

	void OnTiltOnButton(PointerEventData inT)
	{
		mIsTouchStat.SetStat(false);
		UpdateTouchTiltInteractable();
	}

	void OnTiltButton(PointerEventData inT)
	{
		mIsTouchStat.SetStat(false, true);
		UpdateTouchTiltInteractable();
	}

	void OnTouchButton(PointerEventData inT)
	{
		mIsTouchStat.SetStat(true, true);
		UpdateTouchTiltInteractable();
	}

	void SetupButton(string inName, NoButtonEvents.OnAction<PointerEventData> inCallback)
	{
		// Paths are relative to Canvas/Options; every button plays the click sound on
		// HandlePointerClick, while its action is attached to HandlePointerClickDelay.
		NoButtonEvents button = (
			transform.FindChild("Canvas/Options/" + inName)
			.GetComponent<NoButtonEvents>()
		);
		button.HandlePointerClick += OnButtonSound;
		button.HandlePointerClickDelay += inCallback;
	}

	void SetTouchTiltText()
	{
		// Each value is shown as three characters: "0.3" stays as it is, whole values such as "1"
		// or "0" become "1.0" or "0.0", and longer strings are cut to their first three
		// characters.
		string text = mTiltStat.value.ToString();
		
		if(text.Length > 3)
			text = text.Substring(0, 3);
		else if(text.Length == 1)
			text = text + ".0";

		
		transform.FindChild("Canvas/Options/Tilt/Value").GetComponent<Text>().text = text;
		
		
		text = mTouchStat.value.ToString();
		
		if(text.Length > 3)
			text = text.Substring(0, 3);
		else if(text.Length == 1)
			text = text + ".0";
		
		transform.FindChild("Canvas/Options/Touch/Value").GetComponent<Text>().text = text;
	}

	void UpdateTouchTiltInteractable()
	{
		// The button of the active mode is the one not interactable.
		if(!mIsTouchStat.value)
		{
			transform.FindChild("Canvas/Options/Touch/OnButton")
			.GetComponent<Button>().interactable = true;

			transform.FindChild("Canvas/Options/Tilt/OnButton")
			.GetComponent<Button>().interactable = false;
		}
		else
		{
			transform.FindChild("Canvas/Options/Touch/OnButton")
			.GetComponent<Button>().interactable = false;

			transform.FindChild("Canvas/Options/Tilt/OnButton")
			.GetComponent<Button>().interactable = true;
		}
	}
}
