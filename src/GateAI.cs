/*
 * Adds a race state component and switches the vehicle AI into it.
 */
using UnityEngine;

public class GateAI : MonoBehaviour
{
    private VehicleAI mVehicleAI;

    void Awake()
    {
        gameObject.AddComponent<GateAIStateRace>();
    }

    // Use this for initialization
	void Start ()
    {
        // Runs after Awake, so the race state component already exists.
        GetComponent<VehicleAI>().FireChangeState(typeof(GateAIStateRace));

    }


}
