/*
 * Holds the lap-race state for one race scene and publishes results through static fields. Awake
 * takes the lap count from sLapCount or the inspector override, then subscribes to Game. Start
 * sets the race distance to the summed length of every Track times the laps. When the race ends,
 * it waits three seconds and fills the shared Result with Game's gate count or racer places. It
 * then loads the Results scene.
 */
using UnityEngine;
using System.Collections;

public class GameRace : MonoBehaviour 
{
  	/// <summary>
  	/// A value of 0 makes Awake fall back to mLapOverride.
  	/// </summary>
  	public static int sLapCount = 0;

	/// <summary>
	/// Static and reused across races; DelayResults creates it only the first time.
	/// </summary>
	private static Result sResult;

	public static bool sIsGate = false;
	public static Result sRaceResult
	{
		get{return sResult;}
	}

	public bool mIsGateOverride = false;
	public int mLapOverride = 0;

	private bool mIsRaceEnded = false;
	private bool mIsPlayerCrashed = false;
	private float mRaceDistance = 0.0f;
	private Game mGame;
	private int mGateCount = 0;
	private int mLaps = 0;

	public class Result
	{
		public bool mIsGate = false;
		public int mGatesHitCount;
		public int[] mRacerPlaces;
	}

	private void Awake()
	{
		if( mIsGateOverride == true )
		{
			Debug.LogError("GameRace: IsGate Override");
			sIsGate = true;
		}

		if(sLapCount != 0)
			mLaps = sLapCount;
		else
		{
			Debug.LogError("GameRace: Laps Override");
			mLaps = mLapOverride;
		}
	
		mGame = GetComponent<Game>();
		mGame.HandleLapCompleted += OnLapCompleted;
		mGame.HandleLapCountRequest += OnLapCountRequest;
		mGame.HandleRaceDistanceRequest += OnRaceDistanceRequest;
		mGame.HandleEndRace += OnEndRace;
	}

	private void Start()
	{
		float totalLength = 0.0f;
		float dis = 0.0f;

		Track[] tracks = FindObjectsOfType<Track>();
		for(int i=0; i<tracks.Length; i++)
		{
			tracks[i].RequestDistance(ref dis);
			totalLength += dis;
		}

		// For example, tracks of 100 and 50 with 3 laps give 150 * 3 = 450.
		mRaceDistance = totalLength * mLaps;
	}

	private IEnumerator DelayResults()
	{
		yield return new WaitForSeconds(3.0f);

		if(sResult == null)
			sResult = new Result();

		if(sIsGate == true)
		{
			sResult.mIsGate = true;
			mGame.RequestGateCount(ref sResult.mGatesHitCount);
		}
		else
		{
			sResult.mIsGate = false;
			mGame.RequestRacerPlaces(ref sResult.mRacerPlaces);
		}
		
		Application.LoadLevel("Results");
	}

	private void OnEndRace()
	{
		// Only the first end request starts the results; later ones from a miss, crash or finish
		// are ignored.
		if(mIsRaceEnded == true )
			return;

		mIsRaceEnded = true;
		StartCoroutine( DelayResults() );
	}

	private void OnLapCountRequest(ref int inLapCount)
	{
		inLapCount = mLaps;
	}

	private void OnLapCompleted()
	{
		// In gate mode laps are still decremented, but there is no finish or final-lap handling.
		mLaps--;

		if( sIsGate == true )
			return;

	  	// mLaps counts laps remaining, so 0 means finished and 1 means the last lap has begun.
	  	if( mLaps == 0 )
		{
			mGame.FireLapsCompleted();
			mGame.FireMessage("Finished");
			OnEndRace();
		}
		else if( mLaps == 1 )
		{
			mGame = GetComponent<Game>();
			mGame.FireMessage("Final Lap");
		}
	}

	private void OnRaceDistanceRequest(ref float inT)
	{
		inT = mRaceDistance; 
	}
}
