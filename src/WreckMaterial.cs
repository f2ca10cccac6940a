/*
 * Applies the material sent through the sibling Wreck to the MeshRenderer of each direct child;
 * deeper descendants and this object are not changed.
 */
using UnityEngine;

public class WreckMaterial : MonoBehaviour {

	private void Awake() {
		Wreck wreck = GetComponent<Wreck>();
		wreck.HandleMaterial += OnMaterial;
	}

	private void OnMaterial(Material inT) {
		MeshRenderer mr;
		for (int i = 0; i < transform.childCount; i++) {
			mr = transform.GetChild(i).GetComponent<MeshRenderer>();
			if (mr != null) {
				mr.material = inT;
			}
		}
	}
}
