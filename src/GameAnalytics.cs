/*
 * Tracks one race's gate hits, laps, latest place and crash flag by subscribing to the sibling
 * Game component's events. When the component is destroyed, it sends a single Unity Analytics
 * custom event. RaceSchedule flags pick which event is sent: gate tutorial, race tutorial, gate
 * race or ordinary race. Those flags also decide which fields the event carries. The lap total is
 * asked from Game once in Start, so it is the count reported at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GameAnalytics : MonoBehaviour 
{
	private bool mIsCrash = false;
	private int mGates = 0;
	private int mLaps = 0;
	private int mLapCount = 0;
	private int mPlace = 0;
	private Vector3 mPlayerCrashPos;
	/// <summary>
	/// Filled only in OnDestroy, by exactly one branch, so each key is added once.
	/// </summary>
	private Dictionary<string,object> mDictionary = new Dictionary<string, object>();

	/// <summary>
	/// Needs a Game component on the same GameObject; handlers are attached in Awake so the
	/// earliest events of the race are counted.
	/// </summary>
	private void Awake()
	{
		Game g = GetComponent<Game>();
		g.HandleGateHit += OnGateHit;
		g.HandleLapCompleted += OnLapCompleted;
		g.HandlePlaceChanged += OnPlaceChanged;
		g.HandlePlayerCrash += OnPlayerCrash;
	}

	private void Start()
	{
		Game.sInstance.RequestLapCount(ref mLapCount);
	}

	private void OnDestroy()
	{
		// IsReRace is read before it is reset, so the event reports whether this race was a
		// re-race while the next race starts with the flag cleared.
		bool isReRace = NoStats.Instance().GetBoolStat("IsReRace").value;
		NoStats.Instance().GetBoolStat("IsReRace").SetStat( false );

		// Branches are tested in order: gate tutorial not yet shown, then race tutorial not yet
		// shown, then gate race, else lap race; the two tutorial events omit Season, TrackName and
		// Race.
		if(RaceSchedule.isTutorialGateShown == false)
		{
			mDictionary.Add("Gates", mGates);
			mDictionary.Add("GateCount", RaceSchedule.currentTrackMaxGates);
			mDictionary.Add("IsCrash", mIsCrash);
			mDictionary.Add("IsTouch", NoStats.Instance().GetBoolStat("IsTouch").value);
			mDictionary.Add("IsReRace", isReRace );
			mDictionary.Add("ReRaceCount", NoStats.Instance().GetIntStat("ReRaceCount").value);
			Analytics.CustomEvent("GateTutorialEnded", mDictionary);
		}
		else if(RaceSchedule.isTutorialGateShown == true && RaceSchedule.isTutorialRaceShown == false)
		{
			mDictionary.Add("Place", mPlace);
			mDictionary.Add("Laps", mLaps);
			mDictionary.Add("LapCount", mLapCount);
			mDictionary.Add("IsCrash", mIsCrash);
			mDictionary.Add("IsTouch", NoStats.Instance().GetBoolStat("IsTouch").value);
			mDictionary.Add("IsReRace", isReRace );
			mDictionary.Add("ReRaceCount", NoStats.Instance().GetIntStat("ReRaceCount").value);
			Analytics.CustomEvent("RaceTutorialEnded", mDictionary);
		}
		else if(RaceSchedule.isCurrentRaceGate == true)
		{
			mDictionary.Add("Gates", mGates);
			mDictionary.Add("GateCount", RaceSchedule.currentTrackMaxGates);
			mDictionary.Add("IsCrash", mIsCrash);
			mDictionary.Add("IsTouch", NoStats.Instance().GetBoolStat("IsTouch").value);
			mDictionary.Add("IsReRace", isReRace );
			mDictionary.Add("ReRaceCount", NoStats.Instance().GetIntStat("ReRaceCount").value);
			mDictionary.Add("Season", NoStats.Instance().GetIntStat("Season").value);
			mDictionary.Add("TrackName", RaceSchedule.trackName);
			// For example, currentRace 3 gives the value "Race3".
			mDictionary.Add("Race", "Race"+RaceSchedule.currentRace.ToString());
			Analytics.CustomEvent("GateRaceEnded", mDictionary);
		}
		else
		{
			mDictionary.Add("Place", mPlace);
			mDictionary.Add("Laps", mLaps);
			mDictionary.Add("LapCount", mLapCount);
			mDictionary.Add("IsCrash", mIsCrash);
			mDictionary.Add("IsTouch", NoStats.Instance().GetBoolStat("IsTouch").value);
			mDictionary.Add("IsReRace", isReRace );
			mDictionary.Add("ReRaceCount", NoStats.Instance().GetIntStat("ReRaceCount").value);
			mDictionary.Add("Season", NoStats.Instance().GetIntStat("Season").value);
			mDictionary.Add("TrackName", RaceSchedule.trackName);
			mDictionary.Add("Race", "Race"+RaceSchedule.currentRace.ToString());
			Analytics.CustomEvent("RaceEnded", mDictionary);
		}
	}

	private void OnGateHit()
	{
		mGates++;
	}

	private void OnLapCompleted()
	{
		mLaps++;
	}

	/// <summary>
	/// Holds the last place reported; it stays 0 if no place change ever fired.
	/// </summary>
	private void OnPlaceChanged(int inT)
	{
		mPlace = inT;
	}

	private void OnPlayerCrash()
	{
		mIsCrash = true;
	}
}
