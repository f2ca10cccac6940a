/*
 * Shows the season standings after a race. Previous places come from each racer's stored points;
 * this race's points are added and racers are ranked again. One card is cloned per racer and
 * slides from its old slot to its new one. Index 0 is always the player. The Next button or Escape
 * either loads the next race's PreRace scene or, after the last race, asks Results to show the
 * season.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResultsLeaderboard : MonoBehaviour
{
	private GameObject[] mPlaceCards;

	private List<int> mPoints;

	private List<int> mPreviousPlaces;

	private List<int> mPlaces;

	private void Awake()
	{
		NoButtonEvents component = transform.FindChild("Canvas/Leaderboard/NextButton").GetComponent<NoButtonEvents>();
		component.HandlePointerClick += OnButtonSound;
		component.HandlePointerClickDelay += OnNextButton;
		transform.FindChild("Canvas/Leaderboard").gameObject.SetActive(false);
		// The panel stays hidden until Results fires HandleShowLeaderboard.
		gameObject.GetComponent<Results>().HandleShowLeaderboard += OnShowLeaderboard;
	}

	private float GetOffset(int inIndex, List<int> inPlaceList)
	{
		float sameCount = 0f;
		// Counts earlier racers with the same place, so tied racers get separate slots in list
		// order.
		for (int i = 0; i < inIndex; i++)
		{
			if (inPlaceList[i] == inPlaceList[inIndex])
			{
				sameCount += 1f;
			}
		}
		// Equals 5.5 minus place minus earlier ties; for example, places [1,1,3] give 4.5, 3.5 and
		// 2.5, one unit lower in y per slot.
		return 4.5f - inPlaceList[inIndex] + 1f - sameCount;
	}

	private IEnumerator MovePlaceCards()
	{
		float time = 0f;
		float totalTime = 0.25f;
		// Start and end heights for every card are computed before any card moves.
		List<float> previousOffsets = new List<float>();
		List<float> nextOffsets = new List<float>();
		for (int i = 0; i < mPlaceCards.Length; i++)
		{
			previousOffsets.Add(GetOffset(i, mPreviousPlaces));
			nextOffsets.Add(GetOffset(i, mPlaces));
		}
		// Rank up unless the player fell in the standings.
		if (mPlaces[0] <= mPreviousPlaces[0])
		{
			NoSound.sInstance.Play("RankUp");
		}
		else
		{
			NoSound.sInstance.Play("RankDown");
		}
		while (time < totalTime)
		{
			time += Time.deltaTime;
			float t = time / totalTime;
			for (int j = 0; j < mPlaceCards.Length; j++)
			{
				Vector3 position = mPlaceCards[j].transform.position;
				// Only y is animated; x and z keep the card's current world position.
				position.y = NoMathFx.Coserp(previousOffsets[j], nextOffsets[j], t);
				mPlaceCards[j].transform.position = position;
			}
			yield return null;
		}
	}

	private void OnButtonSound(PointerEventData inT)
	{
		NoSound.sInstance.Play("Button");
	}

	private void OnEscapeKey()
	{
		// Clearing all key handlers first stops the Escape handler added in OnShowLeaderboard from
		// running again.
		NoInputKey.Instance().RemoveAllEvents();
		OnButtonSound(null);
		OnNextButton(null);
	}

	private void OnNextButton(PointerEventData inT)
	{
		// After the last race, the panel closes and the season view takes over; otherwise the
		// schedule advances and the PreRace scene loads.
		if (RaceSchedule.isLastRace)
		{
			transform.FindChild("Canvas/Leaderboard").gameObject.SetActive(false);
			GetComponent<Results>().FireShowSeason();
		}
		else
		{
			RaceSchedule.NextRace();
			Application.LoadLevel("PreRace");
		}
	}

	private void OnShowLeaderboard()
	{
		GameObject placeCardTemplate = transform.FindChild("Canvas/Leaderboard/PlaceCard").gameObject;
		mPlaceCards = new GameObject[RaceSchedule.kRacerCount];
		transform.FindChild("Canvas/Leaderboard").gameObject.SetActive(true);
		// Must run before the loop, which reads mPoints and mPlaces.
		SetPointsAndPlaces();
		for (int i = 0; i < mPlaceCards.Length; i++)
		{
			mPlaceCards[i] = UnityEngine.Object.Instantiate<GameObject>(placeCardTemplate);
			// Passing false keeps the template's local layout values instead of the world
			// position.
			mPlaceCards[i].transform.SetParent(placeCardTemplate.transform.parent, false);
			mPlaceCards[i].transform.localScale = new Vector3(1f, 1f, 1f);
			// Colour and name come from the racer's body material index; card 0 gets the player
			// label instead.
			mPlaceCards[i].GetComponent<Image>().color = SkiMaterials.kResultsCardColors[SkiMaterials.GetRacerBodyMatIndex(i)];
			mPlaceCards[i].transform.FindChild("Points").GetComponent<Text>().text = mPoints[i].ToString();
			mPlaceCards[i].transform.FindChild("Place").GetComponent<Text>().text = "#" + mPlaces[i];
			if (i != 0)
			{
				mPlaceCards[i].transform.FindChild("Id").GetComponent<Text>().text = SkiMaterials.kSkiNames[SkiMaterials.GetRacerBodyMatIndex(i)];
			}
			else
			{
				mPlaceCards[i].transform.FindChild("Id").GetComponent<Text>().text = "- Player -";
			}
		}
		// The template is hidden only after cloning, so the clones start from an active template
		// and stay active.
		placeCardTemplate.SetActive(false);
		// The player's card is set to 75% opacity to mark it.
		Image image = mPlaceCards[0].GetComponent<Image>();
		Color color = image.color;
		color.a = 0.75f;
		image.color = color;
		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscapeKey);
		StartCoroutine(MovePlaceCards());
	}

	private void SetPointsAndPlaces()
	{
		float roll;
		int minGates;
		int maxGates;
		int totalPoints = 0;
		mPoints = new List<int>();
		mPreviousPlaces = new List<int>();
		mPlaces = new List<int>();
		for (int i = 0; i < RaceSchedule.kRacerCount; i++)
		{
			NoStatInt pointsStat = NoStats.Instance().GetIntStat("Racer" + i + "Points");
			totalPoints += pointsStat.value;
			mPoints.Add(pointsStat.value);
		}
		// Place is 1 plus the number of racers with strictly more points, so ties share a place;
		// for example, [5,8,5] gives [2,1,2].
		if (totalPoints != 0)
		{
			for (int j = 0; j < mPoints.Count; j++)
			{
				mPreviousPlaces.Add(1);
				for (int k = 0; k < mPoints.Count; k++)
				{
					if (k != j && mPoints[k] > mPoints[j])
					{
						mPreviousPlaces[j]++;
					}
				}
			}
		}
		else
		{
			// With no points stored yet, previous places simply follow racer index, 1 to n.
			for (int i = 0; i < mPoints.Count; i++)
			{
				mPreviousPlaces.Add(i + 1);
			}
		}
		// mPoints is reused to hold the totals after this race.
		mPoints.Clear();
		if (!GameRace.sRaceResult.mIsGate)
		{
			if (GameRace.sRaceResult.mRacerPlaces != null)
			{
				for (int i = 0; i < RaceSchedule.kRacerCount; i++)
				{
					NoStatInt pointsStat = NoStats.Instance().GetIntStat("Racer" + i + "Points");
					// Place p among n placed racers adds n - p + 1 points; for example, with 4
					// racers, first adds 4 and last adds 1.
					pointsStat.SetStat(pointsStat.value + (GameRace.sRaceResult.mRacerPlaces.Length - GameRace.sRaceResult.mRacerPlaces[i] + 1));
					mPoints.Add(pointsStat.value);
				}
			}
		}
		else
		{
			for (int i = 0; i < RaceSchedule.kRacerCount; i++)
			{
				NoStatInt pointsStat = NoStats.Instance().GetIntStat("Racer" + i + "Points");
				if (i != 0)
				{
					// An opponent's roll picks the lowest gate count: up to 0.25 starts from 0,
					// below 0.5 from half the track's gates, otherwise from three quarters. The
					// top is always the maximum, inclusive, because Random.Range's int upper bound
					// is exclusive. With 10 gates, that gives 0–10, 5–10 or 7–10.
					roll = UnityEngine.Random.Range(0f, 1f);
					if (roll < 0.5f)
					{
						if (roll <= 0.25f)
						{
							minGates = 0;
							maxGates = RaceSchedule.currentTrackMaxGates + 1;
						}
						else
						{
							minGates = (int)(0.5f * RaceSchedule.currentTrackMaxGates);
							maxGates = RaceSchedule.currentTrackMaxGates + 1;
						}
					}
					else
					{
						minGates = (int)(0.75f * RaceSchedule.currentTrackMaxGates);
						maxGates = RaceSchedule.currentTrackMaxGates + 1;
					}
					int gates = UnityEngine.Random.Range(minGates, maxGates);
					pointsStat.SetStat(pointsStat.value + gates);
				}
				else
				{
					// The player adds the gates actually hit in this race.
					pointsStat.SetStat(pointsStat.value + GameRace.sRaceResult.mGatesHitCount);
				}
				mPoints.Add(pointsStat.value);
			}
		}
		// Same ranking rule as the previous places, now on the updated totals.
		for (int i = 0; i < mPoints.Count; i++)
		{
			mPlaces.Add(1);
			for (int j = 0; j < mPoints.Count; j++)
			{
				if (j != i && mPoints[j] > mPoints[i])
				{
					mPlaces[i]++;
				}
			}
		}
		NoStats.Instance().GetIntStat("Racer0Place").SetStat(mPlaces[0], true);
		string leaderboardId = "rocketski.highscore";
		// Android reports to a different leaderboard id.
		if (Application.platform == RuntimePlatform.Android)
		{
			leaderboardId = "LEADERBOARD_ID_PLACEHOLDER";
		}
		if (NoGameCenter.sInstance != null)
		{
			// The player's running points and the stored HighScore are both reported to the same
			// leaderboard.
			NoGameCenter.sInstance.ReportScore(NoStats.Instance().GetIntStat("Racer0Points").value, leaderboardId);
			NoGameCenter.sInstance.ReportScore(NoStats.Instance().GetIntStat("HighScore").value, leaderboardId);
		}
	}
}
