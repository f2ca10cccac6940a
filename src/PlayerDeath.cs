/*
 * When the vehicle dies, reports the crash and the player's position at that moment to Game.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
	void Awake()
	{
		Vehicle vehicle = GetComponent<Vehicle>();
		vehicle.HandleDeath += OnDeath;
	}

	void OnDeath(Vector3 inVel)
	{
		Game game = Game.sInstance;
		game.FirePlayerCrash();
		game.FirePlayerCrashPos(transform.position);
	}
}
