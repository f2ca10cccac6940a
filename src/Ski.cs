/*
 * Adds events for a loaded visual and a set material to the vehicle visual. Each Fire method
 * raises its event only when it has subscribers.
 */
using UnityEngine;

public class Ski : VehicleVis {

	public delegate void OnAction ();
	public event OnAction HandleVisLoaded;
	public event OnAction<Material> HandleMaterialSet;

	public int mIndex = 0;

	public void FireMaterialSet (Material inMat) {

		if (HandleMaterialSet != null) HandleMaterialSet(inMat);
	
	}

	public void FireVisLoaded () {

		if (HandleVisLoaded != null) HandleVisLoaded();
	
	}

}
