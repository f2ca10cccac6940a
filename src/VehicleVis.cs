/*
 * Lets a visual object be told which Vehicle it belongs to. VehicleVisLoader fires this once after
 * spawning the visual prefab.
 */
using UnityEngine;

public class VehicleVis : MonoBehaviour 
{
	public delegate void OnAction<T>(T inT);

	public event OnAction<Vehicle> HandleSetVehicle;

	public void FireSetVehicle( Vehicle inVehicle )
	{
		if( HandleSetVehicle != null )
		{
			HandleSetVehicle( inVehicle );
		}
	}
}
