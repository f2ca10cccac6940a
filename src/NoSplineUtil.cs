using UnityEngine;

/// <summary>
/// Cubic Bezier and Catmull-Rom helpers for NoSpline.
/// </summary>
public class NoSplineUtil
{
	/// <summary>
	/// Samples per segment when measuring control point distances.
	/// </summary>
	const int kPrecision = 50;

	/// <summary>
	/// Point at t on the cubic Bezier inP[0] to inP[3], with inP[1] and inP[2] as handles.
	/// </summary>
	public static Vector3 GetPoint(Vector3[] inP, float inT)
	{
		float u = 1f - inT;
		return u * u * u * inP[0] + 3f * u * u * inT * inP[1] + 3f * u * inT * inT * inP[2] + inT * inT * inT * inP[3];
	}

	/// <summary>
	/// Faces along the curve's tangent at t, with inUp as up.
	/// </summary>
	public static Quaternion GetRotation(Vector3[] inP, float inT, Vector3 inUp)
	{
		float u = 1f - inT;
		Vector3 tangent = 3f * u * u * (inP[1] - inP[0]) + 6f * u * inT * (inP[2] - inP[1]) + 3f * inT * inT * (inP[3] - inP[2]);
		// A handle on its root gives no tangent at that end; the chord gives the direction then.
		if(tangent.sqrMagnitude < 1e-10f)
		{
			tangent = inP[3] - inP[0];
		}
		if(tangent.sqrMagnitude < 1e-10f)
		{
			return Quaternion.identity;
		}
		return Quaternion.LookRotation(tangent, inUp);
	}

	/// <summary>
	/// Up at t in the segment that starts at control point inIndex: a Catmull-Rom blend of the
	/// roots' ups, the end points repeated.
	/// </summary>
	public static Vector3 GetCatmullUp(NoSpline inSpline, int inIndex, float inT)
	{
		int last = inSpline.points.Count - 1;
		Vector3 up0 = inSpline.points[Mathf.Clamp(inIndex - 1, 0, last)].mRoot.up;
		Vector3 up1 = inSpline.points[Mathf.Clamp(inIndex, 0, last)].mRoot.up;
		Vector3 up2 = inSpline.points[Mathf.Clamp(inIndex + 1, 0, last)].mRoot.up;
		Vector3 up3 = inSpline.points[Mathf.Clamp(inIndex + 2, 0, last)].mRoot.up;
		float t2 = inT * inT;
		float t3 = t2 * inT;
		Vector3 up = 0.5f * (2f * up1 + (up2 - up0) * inT + (2f * up0 - 5f * up1 + 4f * up2 - up3) * t2 + (3f * up1 - up0 - 3f * up2 + up3) * t3);
		return up.normalized;
	}

	/// <summary>
	/// Catmull-Rom point at t between inP1 and inP2.
	/// </summary>
	public static Vector2 GetCatmullRom(float inT, Vector2 inP0, Vector2 inP1, Vector2 inP2, Vector2 inP3)
	{
		float t2 = inT * inT;
		float t3 = t2 * inT;
		return 0.5f * (2f * inP1 + (inP2 - inP0) * inT + (2f * inP0 - 5f * inP1 + 4f * inP2 - inP3) * t2 + (3f * inP1 - inP0 - 3f * inP2 + inP3) * t3);
	}

	/// <summary>
	/// Arc length from the first control point to each control point.
	/// </summary>
	public static void GetSplinePointDistances(NoSpline inSpline, out float[] outDistances)
	{
		int count = inSpline.points.Count;
		outDistances = new float[count];
		for(int i = 1; i < count; i++)
		{
			outDistances[i] = outDistances[i - 1] + GetSegmentLength(GetSegment(inSpline, i - 1), kPrecision);
		}
	}

	/// <summary>
	/// inCount points evenly spaced by arc length from the first control point to the last, each
	/// segment measured with inPrecision samples.
	/// </summary>
	public static void GetPointsAndRotations(NoSpline inSpline, int inCount, out Vector3[] outPoints, out Quaternion[] outRotations, int inPrecision)
	{
		outPoints = new Vector3[inCount];
		outRotations = new Quaternion[inCount];
		int segments = inSpline.points.Count - 1;
		if(segments < 1)
		{
			for(int i = 0; i < inCount; i++)
			{
				outPoints[i] = segments == 0 ? inSpline.points[0].mRoot.position : Vector3.zero;
				outRotations[i] = segments == 0 ? inSpline.points[0].mRoot.rotation : Quaternion.identity;
			}
			return;
		}

		// Cumulative length at each sample over the whole curve.
		int precision = Mathf.Max(1, inPrecision);
		int samples = segments * precision;
		float[] lengths = new float[samples + 1];
		Vector3 last = GetSegment(inSpline, 0)[0];
		for(int s = 1; s <= samples; s++)
		{
			int segment = (s - 1) / precision;
			Vector3 point = GetPoint(GetSegment(inSpline, segment), (s - segment * precision) / (float) precision);
			lengths[s] = lengths[s - 1] + Vector3.Distance(last, point);
			last = point;
		}

		int sample = 1;
		for(int i = 0; i < inCount; i++)
		{
			float goal = inCount > 1 ? lengths[samples] * i / (inCount - 1) : 0f;
			while(sample < samples && lengths[sample] < goal)
			{
				sample++;
			}
			float step = lengths[sample] - lengths[sample - 1];
			float rate = step > 0f ? Mathf.Clamp01((goal - lengths[sample - 1]) / step) : 0f;
			float u = (sample - 1 + rate) / precision;
			int index = Mathf.Min((int) u, segments - 1);
			float t = u - index;
			Vector3[] p = GetSegment(inSpline, index);
			outPoints[i] = GetPoint(p, t);
			outRotations[i] = GetRotation(p, t, GetCatmullUp(inSpline, index, t));
		}
	}

	/// <summary>
	/// The Bezier points of the segment from control point inIndex to the next.
	/// </summary>
	static Vector3[] GetSegment(NoSpline inSpline, int inIndex)
	{
		NoSplinePoint p0 = inSpline.points[inIndex];
		NoSplinePoint p1 = inSpline.points[inIndex + 1];
		return new Vector3[] { p0.mRoot.position, p0.mHandle1.position, p1.mHandle0.position, p1.mRoot.position };
	}

	static float GetSegmentLength(Vector3[] inP, int inPrecision)
	{
		float length = 0f;
		Vector3 last = inP[0];
		for(int i = 1; i <= inPrecision; i++)
		{
			Vector3 point = GetPoint(inP, i / (float) inPrecision);
			length += Vector3.Distance(last, point);
			last = point;
		}
		return length;
	}
}
