/*
 * Keeps the vehicle braked from Start until the Game raises race start, then releases the brake
 * through Vehicle.
 */
using UnityEngine;

public class VehicleBrake : MonoBehaviour 
{
	
	private void Awake()
	{
		Game game = FindObjectOfType<Game>();
		game.HandleRaceStart += OnGameStart;
	}
	
	private void Start()
	{
		GetComponent<Vehicle>().FireSetBrake( true );
	}
	
	private void OnGameStart()
	{
		GetComponent<Vehicle>().FireSetBrake( false );
	}
}
