/*
 * Drives the Turn animation by hand: once the visual loads, the animator is frozen at speed zero,
 * and each frame its normalized time is eased toward the steering input.
 */
using UnityEngine;

public class SkiAnimator : MonoBehaviour {
	
	Animator mAnimator;
	float mT = 0.5f;
	float mGoalT = 0.5f;
	
	void Awake () {
		
		Ski ski = GetComponent<Ski>();
		ski.HandleSetVehicle += OnSetVehicle;
		ski.HandleVisLoaded += OnVisLoaded;
		
	}

	void OnSetVehicle (Vehicle inT) {

		inT.HandleTurn += OnTurn;

	}

	void OnTurn (float inT) {
		
		if (mAnimator == null || float.IsNaN(inT)) return;
		
		inT = Mathf.Clamp(inT, -1, 1);
		// Maps steering from -1..1 to animation time 0..1: -1 gives 0, 0 gives 0.5 and 1 gives 1.
		mGoalT = (inT + 1) / 2;
		
	}

	void OnVisLoaded () {

		mAnimator = transform.FindChild("Vis/Ski").GetComponent<Animator>();
		mAnimator.speed = 0;
		mAnimator.Play("Turn", 0, 0.5f);

	}

	void Update () {

		if (mAnimator == null) return;

		mT = Mathf.Lerp(mT, mGoalT, 6.0f * Time.deltaTime);
		mAnimator.Play("Turn", 0, mT);

	}

}
