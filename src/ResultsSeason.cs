/*
 * Shows the end-of-season summary once Results raises HandleShowSeason, then rolls the stats into
 * the next season. The Next button, the Hub button and Escape all advance RaceSchedule and load
 * the Hub scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ResultsSeason : MonoBehaviour {

	void Awake () {
		
		// Next Button
		NoButtonEvents noButtonEvents = transform.FindChild("Canvas/Season/NextButton").GetComponent<NoButtonEvents>();
		noButtonEvents.HandlePointerClick += OnButtonSound;
		noButtonEvents.HandlePointerClickDelay += OnNextButton;
		
		// HUB Button
		noButtonEvents = transform.FindChild("Canvas/Season/HubButton").GetComponent<NoButtonEvents>();
		noButtonEvents.HandlePointerClick += OnButtonSound;
		noButtonEvents.HandlePointerClickDelay += OnHubButton;
		
		// Hide
		transform.FindChild("Canvas/Season").gameObject.SetActive(false);

		Results results = gameObject.GetComponent<Results>();
		results.HandleShowSeason += OnShowSeason;
		
	}
	
	void OnEscapeKey () {
		
		OnNextButton(null);
		
	}
	
	/// <summary>
	/// ContextMenu lets the summary be triggered from the Inspector as well.
	/// </summary>
	[ContextMenu("Show")]
	void OnShowSeason () {

		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscapeKey);

		NoStatInt place = NoStats.Instance().GetIntStat("Racer0Place");
		NoStatInt point = NoStats.Instance().GetIntStat("Racer0Points");
		NoStatInt highScore = NoStats.Instance().GetIntStat("HighScore");
		NoStatInt highPlace = NoStats.Instance().GetIntStat("HighPlace");
		NoStatInt season = NoStats.Instance().GetIntStat("Season");
		NoStatInt reRaceCount = NoStats.Instance().GetIntStat("ReRaceCount");
		
		NoSound.sInstance.Play("Explosion");
		transform.Find("/ResultsExplosion").GetComponent<ParticleSystem>().Play();
		transform.FindChild("Canvas/Season").gameObject.SetActive(true);
		
		transform.FindChild("Canvas/Season/Info/Place").GetComponent<Text>().text = NoUtil.GetPlaceString(place.value) + " Place";
		transform.FindChild("Canvas/Season/Info/Points").GetComponent<Text>().text = point.value.ToString() + " Points";

		// A higher point total beats the high score, but a lower place number beats the best
		// place, since 1st is best.
		if (point.value > highScore.value) {
		
			highScore.SetStat(point.value);
		
		}

		if (place.value < highPlace.value) {
		
			highPlace.SetStat(place.value);
		
		}
		
		// Built after the updates above, so a record set this season already appears.
		transform.FindChild("Canvas/Season/Info/Best").GetComponent<Text>().text = NoUtil.GetPlaceString(highPlace.value) + " Place " + highScore.value.ToString() + " Points";


		
		// Analytics
		Dictionary<string, object> analyticsDict = new Dictionary<string, object>();
		analyticsDict.Add("Place", place.value);
		analyticsDict.Add("Points", point.value);
		analyticsDict.Add("Season", season.value + 1);
		analyticsDict.Add("ReRaceCount", reRaceCount.value);
		
		Analytics.CustomEvent("SeasonEnded", analyticsDict);

		// Reset stats
		point.Reset();
		place.Reset();

		season.SetStat(season.value + 1);
		reRaceCount.SetStat(0, true);
		
	}

	// EVENTS



	void OnButtonSound(PointerEventData inT) {
		
		NoSound.sInstance.Play("Button");
		
	}
	
	void OnHubButton(PointerEventData inT) {

		RaceSchedule.NextRace();
		Application.LoadLevel("Hub");

	}
	
	void OnNextButton (PointerEventData inT) {

		RaceSchedule.NextRace();
		Application.LoadLevel("Hub");

	}

}
