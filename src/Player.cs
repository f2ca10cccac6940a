/*
 * Sets up the player. Awake adds the input, rocket, lap, death and gate components next to the
 * Vehicle, and spawns the follow camera and the HUD from Resources. The class also exposes events
 * that carry steering input between these components; each Fire method does nothing when no one
 * listens.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public delegate void OnAction<T>(T inT);

	public event OnAction<bool> HandleIsTouching;
	public event OnAction<bool> HandleSetInput;
	public event OnAction<float> HandleTouchInput;
	public void FireIsTouching(bool inIsTouching)
	{ if(HandleIsTouching != null) HandleIsTouching(inIsTouching); }
	public void FireSetInput(bool inIsTouch)
	{ if(HandleSetInput != null) HandleSetInput(inIsTouch); }
	public void FireTouchInput(float inInput)
	{ if(HandleTouchInput != null) HandleTouchInput(inInput); }

	void Awake()
	{
		gameObject.AddComponent<PlayerInput>();
		gameObject.AddComponent<PlayerRocket>();
		gameObject.AddComponent<PlayerLaps>();
		gameObject.AddComponent<PlayerDeath>();
		gameObject.AddComponent<PlayerGate>();

		GameObject cam = Object.Instantiate(Resources.Load("Player/Camera")) as GameObject;
		Vehicle vehicle = GetComponent<Vehicle>();
		// When the camera prefab is active, Instantiate has already run its Awake methods, so the
		// follow and shake scripts are subscribed before this hands them the vehicle.
		cam.GetComponent<PlayerCamera>().FireSetVehicle(vehicle);

		Object.Instantiate(Resources.Load("Player/Hud"));
	}
}
