/*
 * In Start, loads the prefab at inPrefabLocation from Resources, spawns it at this object's
 * position and rotation, and links it to this object's Vehicle through VehicleVis.
 */
using UnityEngine;

public class VehicleVisLoader : MonoBehaviour 
{
	public string inPrefabLocation;
	
	private void Start()
	{
		// The path must name a GameObject inside a Resources folder, because the result is cast to
		// GameObject.
		GameObject inst = Instantiate( Resources.Load( inPrefabLocation ) ) as GameObject;
		inst.transform.position = transform.position;
		inst.transform.rotation = transform.rotation;
		
		VehicleVis vehicleVis = inst.GetComponent<VehicleVis>();
		
		
		// A prefab without VehicleVis is spawned but never linked to the vehicle.
		if( vehicleVis != null )
		{
			vehicleVis.FireSetVehicle( GetComponent<Vehicle>() );
		}
	}
}
