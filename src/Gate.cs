/*
 * Declares Gate as a VehicleVis subtype that adds no members of its own.
 */
using UnityEngine;

public class Gate : VehicleVis 
{
	
}
