/*
 * Judges gates for the player. Each gate trigger entered is reported to Game as a hit or a miss,
 * and entering too far from the gate's middle kills the vehicle. The kill bands are beyond ±1.9
 * for a hit, and between 2 and 3.5 on the missed side for a miss.
 */
using UnityEngine;

public class PlayerGate : MonoBehaviour
{
	bool mIsDead;
	float mTurn;
	int mLastHitId;

	Game mGame;
	Transform mTransform;
	Vector3 mInPos;

	void Awake()
	{
		mGame = FindObjectOfType<Game>();
		mTransform = transform;

		Vehicle vehicle = GetComponent<Vehicle>();
		vehicle.HandleEnterItemTrigger += OnEnterItemTrigger;
		vehicle.HandleTurn += OnTurn;
	}

	void Death()
	{
		if(mIsDead) return;
		mIsDead = true;

		GetComponent<Vehicle>().FireDeath(
			GetComponent<Rigidbody>().velocity
		);
		// mIsDead keeps a later trigger from firing death a second time.
		gameObject.SetActive(false);
	}

	void OnEnterItemTrigger(ItemTrigger inT)
	{
		int itemId = inT.transform.root.GetInstanceID();
		// A gate's triggers share one root, so only the first trigger entered counts until a
		// different gate is reached.
		if(itemId == mLastHitId) { return; }
		
		float xPos = 
			inT.transform.root.InverseTransformPoint(
				transform.position
			).x;

		// Leaning shifts the checked position: with a turn of 1, a local x of 1.5 counts as 2.0,
		// which is fatal on a gate hit.
		xPos += (mTurn * 0.5f);

		switch(inT.mType)
		{
		case ItemTrigger.Type.kGateHit:
			mGame.FireGateHit();
			
			if(xPos < -1.9 || xPos > 1.9)
				Death();
			
			break;
		case ItemTrigger.Type.kGateMissLeft:
			
			if(xPos > -3.5f && xPos < -2f)
				Death();
			
			mGame.FireGateMiss();
			break;
		case ItemTrigger.Type.kGateMissRight:
			
			if(xPos > 2f && xPos < 3.5f)
				Death();
			
			mGame.FireGateMiss();
			break;			
		}

		mLastHitId = itemId;
	}

	void OnTurn(float inT)
	{
		mTurn = inT;
	}
}
