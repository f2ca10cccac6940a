/*
 * Scores gate mode, and is active only when GameRace.sIsGate is set by Start. It counts gates hit
 * after the race starts and answers Game's gate-count requests with that count. A miss, a player
 * crash or the tenth hit ends the race.
 */
using UnityEngine;

public class GameGates : MonoBehaviour 
{
	private bool mIsGateCountMaxed = false;
	private bool mIsMissed = false;
	private bool mIsRaceStarted = false;
	private Game mGame;
	private int mCount = 0;

	private void Start()
	{
		// In lap races nothing is subscribed, so mGame stays null and no handler here runs.
		if(GameRace.sIsGate == false)
			return;

		mGame = GetComponent<Game>();
		mGame.HandleGateHit += OnGateHit;
		mGame.HandleGateMiss += OnGateMiss;
		mGame.HandleGateCountRequest += OnGateCountRequest;
		mGame.HandlePlayerCrash += OnPlayerCrash;
		mGame.HandleRaceStart += OnRaceStart;
	}

	private void OnGateCountRequest(ref int inCount)
	{
		inCount = mCount;
	}

	private void OnGateMiss()
	{
		// Misses before the countdown has fired race start are ignored.
		if( mIsRaceStarted == false )
			return;

		mIsMissed = true;
		mGame.FireEndRace();
		mGame.FireMessage("Miss");
		NoSound.sInstance.Play("GateMiss");
	}

	private void OnGateHit()
	{
		// After a miss, crash or the tenth hit the count no longer changes, so the reported count
		// is frozen at its final value.
		if( mIsMissed || mIsGateCountMaxed || mIsRaceStarted == false )
			return;

		mCount++;
		mGame.FireGateCountChanged(mCount);
		mGame.FireMessage("Hit");
		NoSound.sInstance.Play("GateHit");
		if( mCount == 10)
		{
			mIsGateCountMaxed = true;
			mGame.FireEndRace();
		}
	}

	private void OnPlayerCrash()
	{
		mIsMissed = true;
		mGame.FireEndRace();
	}

	private void OnRaceStart()
	{
		mIsRaceStarted = true;
	}
}
