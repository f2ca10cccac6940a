/*
 * Drives its own vehicle's thrust from the player's thrust. Each player thrust change is scaled by
 * 0.65 and passed to this vehicle. At race end thrust becomes 0.9 of the player's last thrust, and
 * player changes are ignored from then on.
 */
using UnityEngine;

public class GateRocket : MonoBehaviour 
{
	private bool mIsRaceEnded = false;
	private float mPlayerThrust = 0.0f;
	private float mThrust = 0.0f;
	private Vehicle mVehicle;

	private void Awake()
	{
		VehicleVis v = GetComponent<VehicleVis>();
		v.HandleSetVehicle += OnSetVehicle;
	}
	
	private void Start()
	{
		Player p = FindObjectOfType<Player>();
		Vehicle v = p.GetComponent<Vehicle>();
		v.HandleSetThrust += OnPlayerSetThrust;
		Game.sInstance.HandleEndRace += OnEndRace;
	}

	private void OnEndRace()
	{
		mIsRaceEnded = true;
		// For example, a last player thrust of 1.0 gives 0.65 during the race and 0.9 after it
		// ends.
		mVehicle.FireSetThrust( mPlayerThrust * 0.9f );
	}

	private void OnPlayerSetThrust(float inT)
	{
	  	// Changes arriving before the vehicle is assigned are dropped, and mPlayerThrust keeps its
	  	// previous value.
	  	if(mVehicle == null || mIsRaceEnded == true)
			return;
				
		mPlayerThrust = inT;
		mThrust =  inT * 0.65f;
		mVehicle.FireSetThrust(mThrust);
	}

	private void OnSetVehicle(Vehicle inVehicle)
	{
		mVehicle = inVehicle;
	}

}
