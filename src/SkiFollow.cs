/*
 * Keeps the ski visual on its vehicle's pose, tilts it into turns and smooths the result. Once the
 * vehicle dies, updates are ignored and the visual stays where it was.
 */
using UnityEngine;

public class SkiFollow : MonoBehaviour {
	
	const float kMaxTurnAngle = 35.0f;
	const float kRotationSpeed = 20.0f;
	
	bool mIsDead = false;
	float mTurn = 0;
	Transform mTransform;
	
	void Awake () {

		mTransform = transform;

		VehicleVis vehicleVis = GetComponent<VehicleVis>();
		vehicleVis.HandleSetVehicle += OnSetVehicle;

	}

	void Start () {

		// Unparented, so its pose comes only from OnTransformUpdated.
		mTransform.parent = null;

	}

	void OnDeath (Vector3 inVel) {
		
		mIsDead = true;
	
	}

	void OnSetVehicle (Vehicle inVehicle) {
		
		inVehicle.HandleTransformUpdated += OnTransformUpdated;
		inVehicle.HandleTurn += OnTurn;
		inVehicle.HandleDeath += OnDeath;
	
	}

	void OnTurn (float inT) {
	
		if (mIsDead) return;
		if (float.IsNaN(inT)) return;
		
		mTurn = Mathf.Clamp(inT, -1, 1);
	
	}
	
	void OnTransformUpdated (Vector3 inPos, Quaternion inRotation) {
	
		if (mIsDead) return;
	
		Quaternion lastRot = mTransform.rotation;
		mTransform.position = inPos;
		mTransform.rotation = inRotation;
		
		// Adds yaw of up to 35 degrees; a turn of 0.5 adds 17.5. The slerp then moves only part of
		// the way from last frame's rotation, about a third per frame at 60 fps.
		mTransform.Rotate(0, mTurn * kMaxTurnAngle, 0, Space.Self);
		Quaternion q1 = mTransform.rotation;
		mTransform.rotation = Quaternion.Slerp(lastRot, q1, kRotationSpeed * Time.deltaTime);
		
	}

}
