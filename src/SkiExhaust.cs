/*
 * Shows a ski's rocket exhaust. When the visual loads, the exhaust is moved under the rocket and
 * hidden. Race start fades it in by scrolling its texture, and completing the laps fades it out
 * and hides it. The player's ski also carries the Cooldown sound and plays it at the end.
 */
using UnityEngine;
using System.Collections;

public class SkiExhaust : MonoBehaviour {

	bool mIsPlayer = false;
	GameObject mExhaust;
	Material mMaterial;

	void Awake () {

		Ski ski = GetComponent<Ski>();
		ski.HandleVisLoaded += OnVisLoaded;
		ski.HandleSetVehicle += OnSetVehicle;
		
	}

	void Start () {

		Game.sInstance.HandleRaceStart += OnRaceStart;
		Game.sInstance.HandleLapsCompleted += OnLapsCompleted;

	}

	IEnumerator EngineOn () {

		float t = 0;
		float time = 0.125f;

		mExhaust.SetActive(true);
		
		while (t < time) {

			t += Time.deltaTime;
			
			Vector2 offset = mMaterial.mainTextureOffset;
			// Texture offset y goes from -1 to 0 over 0.125 seconds, and the clamp keeps the last
			// frame's overshoot at 0.
			offset.y = Mathf.Clamp(Mathf.Lerp(-1, 0, t / time), -1, 0);
			mMaterial.mainTextureOffset = offset;

			yield return null;
		}

	}

	IEnumerator EngineOff () {
		
		float t = 0;
		float time = 1.0f;
		
		while (t < time) {
			
			t += Time.deltaTime;
			
			Vector2 offset = mMaterial.mainTextureOffset;
			offset.y = Mathf.Clamp(Mathf.Lerp(0, -1, t / time), -1, 0);
			mMaterial.mainTextureOffset = offset;
			
			yield return null;
		}

		mExhaust.SetActive(false);
	}

	void OnLapsCompleted () {

		StartCoroutine(EngineOff());

		if (mIsPlayer) NoSound.sInstance.Play("Cooldown", transform.position);

	}

	void OnRaceStart () {

		StartCoroutine(EngineOn());
	
	}

	void OnSetVehicle (Vehicle inT) {

		if (inT.GetComponent<Player>() != null) {

			mIsPlayer = true;
			NoUtil.Parent(transform, NoSound.sInstance.GetAudioSource("Cooldown").transform);

		}

	}

	void OnVisLoaded () {
		
		Transform exhaust = transform.FindChild("Vis/Exhaust");
		Transform rocket = transform.FindChild("Vis/Ski/Body/Rocket");
		NoUtil.Parent(rocket, exhaust);
		// Pushes the exhaust 0.575 units along its own z axis after parenting.
		exhaust.Translate(0, 0, 0.575f);

		mExhaust = exhaust.gameObject;
		mExhaust.SetActive(false);
		mMaterial = exhaust.GetComponent<MeshRenderer>().material;

	}

}
