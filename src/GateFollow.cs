/*
 * Makes this object follow the vehicle assigned through its VehicleVis. It detaches from its
 * parent at Start, copies the vehicle's position on each transform update and eases its rotation
 * toward the vehicle's rotation.
 */
using UnityEngine;

public class GateFollow : MonoBehaviour 
{
	private Transform mTransform;

	private void Awake()
	{
		mTransform = transform;
		VehicleVis v = GetComponent<VehicleVis>();
		v.HandleSetVehicle += OnSetVehicle;
	}

	private void Start()
	{
		mTransform.parent = null;
	}

	private void OnSetVehicle(Vehicle inVehicle)
	{
		inVehicle.HandleTransformUpdated += OnTransformUpdated;
	}

	private void OnTransformUpdated(Vector3 inPos, Quaternion inRotation)
	{
		mTransform.position = inPos;
		// The Slerp factor is 10 * deltaTime; at 60 frames per second this closes about a sixth of
		// the remaining angle each update.
		mTransform.rotation = Quaternion.Slerp(mTransform.rotation, inRotation, 10.0f * Time.deltaTime);
	}

}
