/*
 * Adds the AI helper components when it wakes, and offers two events they can subscribe to: a
 * state change carrying a System.Type, and a track line group change carrying an offset.
 */
using UnityEngine;

public class VehicleAI : MonoBehaviour 
{
	public delegate void OnAction<T>( T inT );

	public bool mIsDebug;

	public event OnAction<System.Type> HandleChangeState;
	public event OnAction<float> HandleTrackLineGroupChanged;

	public void FireChangeState( System.Type inType )
	{
		if( HandleChangeState != null )
		{
			HandleChangeState( inType );
		}
	}

	public void FireTrackLineGroupChanged( float inOffset )
	{
		if( HandleTrackLineGroupChanged != null )
		{
			HandleTrackLineGroupChanged( inOffset );
		}
	}

	/// <summary>
	/// AddComponent runs each new component's Awake straight away, so VehicleAIConfig can find this
	/// component and subscribe during this call.
	/// </summary>
	private void Awake()
	{
		gameObject.AddComponent<VehicleAISteering>();
		gameObject.AddComponent<VehicleAIPath>();
		gameObject.AddComponent<VehicleAIRadar>();
		gameObject.AddComponent<VehicleAIConfig>();
	}
}
