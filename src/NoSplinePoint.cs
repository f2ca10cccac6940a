using UnityEngine;

/// <summary>
/// One control point of a NoSpline: the root, the handle coming in and the handle going out.
/// </summary>
[System.Serializable]
public class NoSplinePoint
{
	public Transform mRoot;
	/// <summary>
	/// Shapes the segment that ends at this point.
	/// </summary>
	public Transform mHandle0;
	/// <summary>
	/// Shapes the segment that starts at this point.
	/// </summary>
	public Transform mHandle1;
}
