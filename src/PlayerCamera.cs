/*
 * Passes the player's Vehicle to the camera scripts on this object through HandleSetVehicle.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	public delegate void OnAction<T>(T inT);

	public event OnAction<Vehicle> HandleSetVehicle;
	public void FireSetVehicle(Vehicle inVehicle)
	{ if(HandleSetVehicle != null) HandleSetVehicle(inVehicle); }
}
