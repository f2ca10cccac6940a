/*
 * Sits on the radar's child object and reports non-trigger colliders on the Vehicle layer entering
 * or leaving its trigger, passing the collider's root transform to HandlePlayerEnter and
 * HandlePlayerExit.
 */
using UnityEngine;

public class VehicleAIRadarCollision : MonoBehaviour {

	public delegate void OnAction<T>(T inT);

	public event OnAction<Transform> HandlePlayerEnter;
	public event OnAction<Transform> HandlePlayerExit;

	private int mPlayerLayer;

	private void Awake() {
		mPlayerLayer = LayerMask.NameToLayer("Vehicle");
	}

	private void OnTriggerEnter(Collider inCol) {
		// Skipping triggers keeps other vehicles' radar spheres from counting.
		if (inCol.isTrigger) {
			return;
		}

		int layer = inCol.gameObject.layer;
		if (layer == mPlayerLayer) {
			// Gets Root
			if (HandlePlayerEnter != null) {
				HandlePlayerEnter(inCol.transform.root);
			}
		}
	}

	private void OnTriggerExit(Collider inCol) {
		if (inCol.isTrigger) {
			return;
		}

		int layer = inCol.gameObject.layer;
		if (layer == mPlayerLayer) {
			if (HandlePlayerExit != null) {
				HandlePlayerExit(inCol.transform.root);
			}
		}
	}
}
