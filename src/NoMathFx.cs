using UnityEngine;

/// <summary>
/// Interpolation curves from start to end over t in 0..1.
/// </summary>
public class NoMathFx
{
	public static float Lerp(float inStart, float inEnd, float inT)
	{
		return (1f - inT) * inStart + inT * inEnd;
	}

	/// <summary>
	/// Smooth start and end.
	/// </summary>
	public static float Hermite(float inStart, float inEnd, float inT)
	{
		return Mathf.Lerp(inStart, inEnd, inT * inT * (3f - 2f * inT));
	}

	/// <summary>
	/// Eases out: fast at the start, slow at the end.
	/// </summary>
	public static float Sinerp(float inStart, float inEnd, float inT)
	{
		return Mathf.Lerp(inStart, inEnd, Mathf.Sin(inT * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Eases in: slow at the start, fast at the end.
	/// </summary>
	public static float Coserp(float inStart, float inEnd, float inT)
	{
		return Mathf.Lerp(inStart, inEnd, 1f - Mathf.Cos(inT * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Overshoots the end, then settles on it at t = 1.
	/// </summary>
	public static float Berp(float inStart, float inEnd, float inT)
	{
		float t = Mathf.Clamp01(inT);
		t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		return inStart + (inEnd - inStart) * t;
	}

	/// <summary>
	/// A bounce that decays to 0 at t = 1.
	/// </summary>
	public static float Bounce(float inT)
	{
		return Mathf.Abs(Mathf.Sin(6.28f * (inT + 1f) * (inT + 1f)) * (1f - inT));
	}
}
