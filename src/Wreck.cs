/*
 * Event hub for a wreck: FireMaterial and FireWreck pass values to any subscribers, and
 * RequestPosition lets a subscriber write into the caller's variable, which stays unchanged when
 * nobody is subscribed.
 */
using UnityEngine;

public class Wreck : MonoBehaviour {

	public delegate void OnAction<T>(T inT);
	public delegate void OnAction<T, U>(T inT, U inU);
	public delegate void OnAction<T, U, V>(T inT, U inU, V inV);
	public delegate void OnRequest<T>(ref T inT);

	public event OnAction<Material> HandleMaterial;
	public event OnAction<Transform, Vector3> HandleWreck;
	public event OnRequest<Vector3> HandlePosRequest;

	public void FireMaterial(Material inMat) {
		if (HandleMaterial != null) {
			HandleMaterial(inMat);
		}
	}

	public void FireWreck(Transform inSkiVisTransform, Vector3 inVelocity) {
		if (HandleWreck != null) {
			HandleWreck(inSkiVisTransform, inVelocity);
		}
	}

	public void RequestPosition(ref Vector3 inPos) {
		if (HandlePosRequest != null) {
			HandlePosRequest(ref inPos);
		}
	}
}
