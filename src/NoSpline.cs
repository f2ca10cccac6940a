using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A curve through control points: each pair of neighbours makes a cubic Bezier segment (root, out
/// handle, next in handle, next root). The sampled line follows the control transforms.
/// </summary>
public class NoSpline : MonoBehaviour
{
	const int kPrecision = 50;

	/// <summary>
	/// Points evenly spaced along the curve, with their rotations facing along it.
	/// </summary>
	public class Line
	{
		public Vector3[] points;
		public Quaternion[] rotations;
	}

	public int mLineCount = 20;
	public List<NoSplinePoint> points = new List<NoSplinePoint>();

	Line mLine;
	Vector3[] mLinePose;
	Vector3[] mChangePose;

	/// <summary>
	/// True once after a control transform moved or turned since the last call; false on the
	/// first.
	/// </summary>
	public bool isChanged
	{
		get
		{
			Vector3[] pose = GetPose();
			bool isChanged = mChangePose != null && !IsSamePose(pose, mChangePose);
			mChangePose = pose;
			return isChanged;
		}
	}

	/// <summary>
	/// mLineCount samples, made again whenever a control transform moved.
	/// </summary>
	public Line line
	{
		get
		{
			Vector3[] pose = GetPose();
			if(mLine == null || mLine.points.Length != mLineCount || !IsSamePose(pose, mLinePose))
			{
				mLinePose = pose;
				mLine = new Line();
				NoSplineUtil.GetPointsAndRotations(this, mLineCount, out mLine.points, out mLine.rotations, kPrecision);
			}
			return mLine;
		}
	}

	/// <summary>
	/// Root, handles and root up of every control point, in world space.
	/// </summary>
	Vector3[] GetPose()
	{
		Vector3[] pose = new Vector3[points.Count * 4];
		for(int i = 0; i < points.Count; i++)
		{
			NoSplinePoint point = points[i];
			pose[i * 4] = point.mRoot != null ? point.mRoot.position : Vector3.zero;
			pose[i * 4 + 1] = point.mHandle0 != null ? point.mHandle0.position : Vector3.zero;
			pose[i * 4 + 2] = point.mHandle1 != null ? point.mHandle1.position : Vector3.zero;
			pose[i * 4 + 3] = point.mRoot != null ? point.mRoot.up : Vector3.zero;
		}
		return pose;
	}

	static bool IsSamePose(Vector3[] inPose0, Vector3[] inPose1)
	{
		if(inPose0.Length != inPose1.Length)
		{
			return false;
		}
		for(int i = 0; i < inPose0.Length; i++)
		{
			if(inPose0[i] != inPose1[i])
			{
				return false;
			}
		}
		return true;
	}
}
