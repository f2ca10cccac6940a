using UnityEngine;

/// <summary>
/// Device tilt input.
/// </summary>
public class NoInputTilt : MonoBehaviour
{
	/// <summary>
	/// The device's acceleration, in g along its axes.
	/// </summary>
	public Vector3 acceleration
	{
		get { return Input.acceleration; }
	}
}
