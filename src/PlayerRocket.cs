/*
 * Raises the vehicle's thrust in equal stages. The race start and each finish-line crossing add
 * kMaxThrust divided by the lap count and fire a rocket boost, until the stages run out.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class PlayerRocket : MonoBehaviour
{
	public const float kBaseThrust = 150f;
	public const float kMaxThrust = 1000f;

	public static float sStageThrust;

	float mThrust;
	int mStageCount;

	Vehicle mVehicle;

	void Awake()
	{
		mVehicle = GetComponent<Vehicle>();
		mVehicle.HandleEnterItemTrigger += OnEnterItemTrigger;
		
		Game game = FindObjectOfType<Game>();
		game.HandleRaceStart += OnGameStart;
	}

	void Start()
	{
		Game game = FindObjectOfType<Game>();
		game.RequestLapCount(ref mStageCount);
		// For example, 4 laps gives 250 per stage: the start sets 400, then finishes give 650, 900
		// and 1000 (clamped from 1150), and the fourth finish adds nothing.
		sStageThrust = (kMaxThrust) / mStageCount;
	}

	void OnEnterItemTrigger(ItemTrigger inT)
	{
		if(inT.mType != ItemTrigger.Type.kFinish) { return; }
		if(mStageCount <= 0) { return; }

		mThrust += sStageThrust;
		mThrust = Mathf.Clamp(mThrust, 0f, kMaxThrust);
		mVehicle.FireSetThrust(mThrust);
		mVehicle.FireRocketBoost();

		mStageCount--;
	}

	void OnGameStart()
	{
		// Relies on Start having set sStageThrust before the race starts.
		mThrust = kBaseThrust + sStageThrust;
		mVehicle.FireSetThrust(mThrust);
		mVehicle.FireRocketBoost();
		
		mStageCount--;
	}

}
