/*
 * Turns each finish-line trigger the vehicle enters into a completed lap on Game; other trigger
 * types are ignored.
 */
using UnityEngine;

public class PlayerLaps : MonoBehaviour
{
	Game mGame;

	void Awake()
	{
		mGame = FindObjectOfType<Game>();

		Vehicle vehicle = GetComponent<Vehicle>();
		vehicle.HandleEnterItemTrigger += OnEnterItemTrigger;
	}

	void OnEnterItemTrigger(ItemTrigger inT)
	{
		if(inT.mType != ItemTrigger.Type.kFinish) { return; }
		mGame.FireLapCompleted();
	}
}
