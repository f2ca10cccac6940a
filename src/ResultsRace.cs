/*
 * Shows one race's result and decides what follows. Awake fills the place and points text from
 * GameRace.sRaceResult, hooks Next and ReRace through NoButtonEvents (a sound on click, the action
 * on the delayed click) and shows an interstitial ad. After the tutorials, ReRace plays a rewarded
 * video, and when that video finishes Next becomes a rerace. Otherwise Next hides this panel and
 * asks Results to show the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;


public class ResultsRace : MonoBehaviour {

	bool mIsReRace = false;
	/// <summary>
	/// Flipped on each ad-backed ReRace press, so the two video providers are tried in turn.
	/// </summary>
	bool mIsChartboost = true;
	Button mNextButton;
	Button mReRaceButton;
	NoStatBool mReRaceAllowedStat;
	ResultsAds mAds;
	Text mPlaceText;
	Text mPointText;
	Text mReRaceBarText;
	
	void Awake () {

		mPlaceText = transform.FindChild("Canvas/Race/Results/PlaceText").GetComponent<Text>();
		mPointText = transform.FindChild("Canvas/Race/Results/PointText").GetComponent<Text>();
		mReRaceBarText = transform.FindChild("Canvas/Race/ReRaceBar/Text").GetComponent<Text>();

		// Next Button
		mReRaceAllowedStat = NoStats.Instance().GetBoolStat("IsReRaceAllowed");
		mNextButton = transform.FindChild("Canvas/Race/NextButton").GetComponent<Button>();
		NoButtonEvents noButtonEvents = mNextButton.GetComponent<NoButtonEvents>();
		noButtonEvents.HandlePointerClick += OnButtonSound;
		noButtonEvents.HandlePointerClickDelay += OnNextButton;
		mNextButton.transform.FindChild("SpriteReRace").gameObject.SetActive(false);

		// ReRace Button
		mReRaceButton = transform.FindChild("Canvas/Race/ReRaceButton").GetComponent<Button>();
		noButtonEvents = mReRaceButton.GetComponent<NoButtonEvents>();
		noButtonEvents.HandlePointerClick += OnButtonSound;
		noButtonEvents.HandlePointerClickDelay += OnReRaceButton;

		transform.FindChild("Canvas/Race").gameObject.SetActive(true);

		// Ads
		mAds = new ResultsAds();
		mAds.HandleVideoUnavailable += OnAdVideoUnavailable;
		mAds.HandleVideoFinished += OnAdVideoFinished;
		mAds.ShowInterstitial();

		
		// Without a race result, the text, the Escape handler, the hiding of rerace and the
		// scale-in animation below are all skipped.
		if (GameRace.sRaceResult == null) return;

		// place
		if (GameRace.sRaceResult.mIsGate) {
			
			// Gate mode scores one point per gate hit. For example, 3 gates gives "3 Gates" and
			// "+3 Points".
			int gates = GameRace.sRaceResult.mGatesHitCount;
			if (gates == 1) {
				mPlaceText.text = "1 Gate";
				mPointText.text = "+1 Point";
			} else {
				mPlaceText.text = gates.ToString() + " Gates";
				mPointText.text = "+" + gates.ToString() + " Points";
			}

		} else {

			// Race mode reads the first entry of mRacerPlaces. Points are 11 minus the place, so
			// 1st gives +10, but last place always gets +1.
			int place = GameRace.sRaceResult.mRacerPlaces[0];
			mPlaceText.text = NoUtil.GetPlaceString(place);
			if (place == RaceSchedule.kRacerCount) {
				mPointText.text = "+1 Point";
			} else {
				mPointText.text = "+" + (11 - place).ToString() + " Points";
			}

		}
		
		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscapeKey);
		
		// ReRace() clears this stat, so after a rerace both the button and its bar stay hidden.
		if (!mReRaceAllowedStat.value) {

			transform.FindChild("Canvas/Race/ReRaceButton").gameObject.SetActive(false);
			transform.FindChild("Canvas/Race/ReRaceBar").gameObject.SetActive(false);

		}
		
		StartCoroutine(ScaleResults());
		
	}
	
	void Start () {
		
		NoSound.sInstance.Play("Explosion");

	}

	/// <summary>
	/// Disables both buttons while an ad request is pending. After three seconds it turns them back
	/// on and shows the retry text, whatever the ad callbacks did.
	/// </summary>
	IEnumerator DelayInteraction () {

		mReRaceButton.interactable = false;
		mNextButton.interactable = false;
		GetComponent<Results>().FireButtonsOff();

		yield return new WaitForSeconds(3.0f);

		// idk what happened, so let them retry
		mReRaceButton.interactable = true;
		mNextButton.interactable = true;
		GetComponent<Results>().FireButtonsOn();
		mReRaceBarText.text = "error, try again";

	}
	
	
	/// <summary>
	/// If inIsFinished is true, the video played through: the ReRace controls are hidden and Next
	/// is restyled as a rerace. Otherwise only ReRace becomes pressable again.
	/// </summary>
	void OnAdVideoFinished (bool inIsFinished) {

		GetComponent<Results>().FireButtonsOn();
		mReRaceBarText.text = "error, try again";
		mNextButton.interactable = true;

		if (inIsFinished) {
		
			mIsReRace = true;

			mReRaceButton.gameObject.SetActive(false);
			transform.FindChild("Canvas/Race/ReRaceBar").gameObject.SetActive(false);
			mNextButton.transform.FindChild("SpriteReRace").gameObject.SetActive(true);
			mNextButton.transform.FindChild("Sprite").gameObject.SetActive(false);
			transform.FindChild("Canvas/Race/NextBar/Text").GetComponent<Text>().text = "rerace!";

		}
		else {
			
			mReRaceButton.interactable = true;

		}

	}



	void OnAdVideoUnavailable () {

		mReRaceBarText.text = "error, try again";
		mReRaceButton.interactable = true;
		mNextButton.interactable = true;
		GetComponent<Results>().FireButtonsOn();

	}



	void OnDestroy() {
	
		mAds.Destroy();
	
	}



	// CALLBACKS



	void OnButtonSound(PointerEventData inT) {
		
		NoSound.sInstance.Play("Button");
		
	}



	/// <summary>
	/// Clears every registered key handler, then takes the same path as pressing Next, with a null
	/// event.
	/// </summary>
	void OnEscapeKey() {
		
		NoInputKey.Instance().RemoveAllEvents();
		OnNextButton(null);
		
	}



	void OnReRaceButton (PointerEventData inT) {

		// While either tutorial flag is still false, the rerace is free and needs no video.
		if (!RaceSchedule.isTutorialGateShown || !RaceSchedule.isTutorialRaceShown) {
			ReRace();
		} else {

			mReRaceBarText.text = "connecting";
	
			if (mIsChartboost) {
	
				mIsChartboost = false;
				StartCoroutine(DelayInteraction());
				mAds.ShowChartboostVideo();
	
			} else {
	
				mIsChartboost = true;
				StartCoroutine(DelayInteraction());
				mAds.ShowUnityVideo();
	
			}

		}

	}



	/// <summary>
	/// Each of the first two presses finishes one tutorial: it enables reracing, sets one flag and
	/// reloads PreRace. Later presses rerace if a video earned it, or else show the leaderboard.
	/// </summary>
	void OnNextButton (PointerEventData inT) {

		// Tutorial
		if (!RaceSchedule.isTutorialGateShown) {
			
			mReRaceAllowedStat.SetStat(true, true);
			RaceSchedule.isTutorialGateShown = true;
			Application.LoadLevel("PreRace");
			return;
		}
		else if (!RaceSchedule.isTutorialRaceShown) {
			
			mReRaceAllowedStat.SetStat(true, true);
			RaceSchedule.isTutorialRaceShown = true;
			Application.LoadLevel("PreRace");
			return;
		}


		if (mIsReRace) {

			// Rerace
			ReRace();

		} else {

			// Leaderboard
			transform.FindChild("Canvas/Race").gameObject.SetActive(false);
			gameObject.GetComponent<Results>().FireShowLeaderboard();

		}

	}
	
	/// <summary>
	/// Marks the next race as a rerace and stores whether reracing is allowed after it (false by
	/// default), then RaceSchedule.LoadRace() loads the race.
	/// </summary>
	void ReRace (bool inIsReRaceAllowedAfterRace = false) {

		NoStats.Instance().GetBoolStat("IsReRace").SetStat(true);
		mReRaceAllowedStat.SetStat(inIsReRaceAllowedAfterRace, true);

		RaceSchedule.LoadRace();
		
	}



	/// <summary>
	/// Scales the results panel from zero to full size over 0.2 seconds, eased by NoMathFx.Berp.
	/// </summary>
	IEnumerator ScaleResults () {
		
		float t = 0;
		float time = 0.2f;
		RectTransform rt = transform.FindChild("Canvas/Race/Results").GetComponent<RectTransform>();
		Vector3 start = Vector3.zero;
		Vector3 end = new Vector3(1, 1, 1);
		
		while (t < time) {
			
			t += Time.deltaTime;
			t = Mathf.Clamp(t, 0, time);
			
			rt.localScale = Vector3.Lerp(start, end, NoMathFx.Berp(0, 1, t / time));
			
			yield return null;
		}
		
	}
	
}
