/*
 * Holds the AI's spacing, turn speed and centre offset, and keeps mCenterOffset in step with the
 * offset sent by VehicleAI's track line group event.
 */
using UnityEngine;

public class VehicleAIConfig : MonoBehaviour 
{
	public float mCenterOffset;
	public float mSpacing = 2f;
	public float mTurnSpeed = 5f;

	private void Awake()
	{
		// This needs a VehicleAI on the same object; without one, the subscription below throws.
		VehicleAI ai = GetComponent<VehicleAI>();

		ai.HandleTrackLineGroupChanged += OnTrackLineGroupChanged;
	}

	private void OnTrackLineGroupChanged( float inOffset )
	{
		mCenterOffset = inOffset;
	}
}
