/*
 * Ranks racers in lap races, not gate races. After racers spawn, it polls every vehicle's distance
 * each frame and reports the player's place to Game whenever it changes. Polling stops when laps
 * run out or the player crashes. It then computes final places for all racers, hands them out on a
 * racer-places request and reports the player's final place once more.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlace : MonoBehaviour 
{
	private bool mIsPlayerCrashed = false;
	private Game mGame;
	private int mLaps;
	private int[] mOfficialPlaces;

	private void Awake()
	{
		mGame = GetComponent<Game>();
		// Only the spawn event is subscribed here; the rest is attached after racers exist, so the
		// vehicle lookups in UpdatePlace find them.
		mGame.HandleRacersSpawned += OnRacersSpawned;
	}

	private void OnRacersSpawned()
	{
		if(GameRace.sIsGate == true)
			return;

		mGame = GetComponent<Game>();
		// Starts at Game's lap count and is decremented per completed lap; the polling loop in
		// UpdatePlace ends when it reaches 0.
		mGame.RequestLapCount(ref mLaps);

		mGame.HandleLapCompleted += OnLapCompleted;
		mGame.HandleRacerPlacesRequest += OnRacerPlacesRequest;
		mGame.HandlePlayerCrash += OnPlayerCrash;
		StartCoroutine( UpdatePlace() );
	}

	private void OnPlayerCrash()
	{
		mIsPlayerCrashed = true;
		mGame.FireEndRace();
	}

	private void OnLapCompleted()
	{
		if( mIsPlayerCrashed )
			return;

		mLaps--;
	}

	private void OnRacerPlacesRequest(ref int[] inRacerPlaces)
	{
		// Stays null until UpdatePlace has finished its final ranking.
		inRacerPlaces = mOfficialPlaces;
	}

	private IEnumerator UpdatePlace()
	{
		bool isDead = false;
		int playerPlace = 0;
		int lastPlayerPlace = 0;
		float dis = 0;
		List<bool> sortedIsCrashed = new List<bool>();
		List<float> sortedDistances = new List<float>();
		List<Vehicle> sortedVehicles = new List<Vehicle>();

		Vehicle[] vehicles = FindObjectsOfType<Vehicle>();
		// The player's vehicle is put first, so index 0 means the player in every list and in
		// mOfficialPlaces.
		Vehicle playerVehicle = FindObjectOfType<Player>().GetComponent<Vehicle>();
		sortedVehicles.Add(playerVehicle);

		for(int i=0; i<vehicles.Length; i++)
		{
			if(vehicles[i] != playerVehicle)
			{
				sortedVehicles.Add(vehicles[i]);
			}
		}

		for(int i=0; i<sortedVehicles.Count; i++)
		{
			sortedDistances.Add(0);
		}

		while(mLaps > 0 && mIsPlayerCrashed == false)
		{
			for(int i=0; i<sortedVehicles.Count; i++)
			{
				sortedVehicles[i].RequestDistance(ref dis);
				sortedDistances[i] = dis;
			}

			// Place starts at the racer count and drops by one for each racer the player is
			// strictly ahead of: with 4 racers and the player ahead of two, place is 4 - 2 = 2;
			// ties do not count as ahead.
			playerPlace = sortedDistances.Count;
			for(int i=1; i<sortedDistances.Count; i++)
			{
				if(sortedDistances[0] > sortedDistances[i])
				{
					playerPlace--;
				}
			}

			// lastPlayerPlace starts at 0, so the first frame always reports a place.
			if(playerPlace != lastPlayerPlace)
			{
				mGame.FirePlaceChanged(playerPlace);
				lastPlayerPlace = playerPlace;
			}

			yield return null;
		}

		for(int i=0; i<sortedVehicles.Count; i++)
		{
			sortedVehicles[i].RequestDistance(ref dis);
			sortedVehicles[i].RequestIsDead(ref isDead);
			sortedIsCrashed.Add(isDead);
			sortedDistances[i] = dis;
		}

		// Equal distances are pushed apart, so two racers cannot share a place; each pair pass
		// lowers the other racer j.
		for(int i=0; i<sortedVehicles.Count; i++)
		{
			for(int j=0; j<sortedVehicles.Count; j++)
			{
				if(i != j && sortedDistances[i] == sortedDistances[j])
				{
					sortedDistances[j] -= 0.0001f;
				}
			}
		}

		mOfficialPlaces = new int[sortedVehicles.Count];
		for(int i=0; i<sortedVehicles.Count; i++)
		{
			// Each racer starts at last place and moves up one for each racer it beats: a racer
			// that did not crash beats any crashed racer, and it beats another racer that did not
			// crash by distance. A crashed racer beats another crashed racer by distance. Example
			// with A alive at 50, B alive at 80 and C crashed at 90: A gets 3 - 1 = 2, B gets 1,
			// and C gets 3.
			mOfficialPlaces[i] = sortedVehicles.Count;

			for(int j=0; j<sortedVehicles.Count; j++)
			{
				if(i != j)
				{
					if( sortedIsCrashed[i] == false && sortedIsCrashed[j] == false && sortedDistances[i] > sortedDistances[j] )
					{
						mOfficialPlaces[i] -= 1;
					}

					if( sortedIsCrashed[i] == false && sortedIsCrashed[j] == true )
					{
						mOfficialPlaces[i] -= 1;
					}
					else if( sortedIsCrashed[i] == true && sortedIsCrashed[j] == true && sortedDistances[i] > sortedDistances[j] )
					{
						mOfficialPlaces[i] -= 1;
					}
				}
			}
		}

		// Index 0 is the player, so this reports the player's final place.
		mGame.FirePlaceChanged(mOfficialPlaces[0]);
	}
}
