using UnityEngine;

/// <summary>
/// Debug helpers.
/// </summary>
public class NoDebug
{
	/// <summary>
	/// Logs the parts on one line, separated by spaces.
	/// </summary>
	public static void Log(params object[] inParts)
	{
		string[] texts = new string[inParts.Length];
		for(int i = 0; i < inParts.Length; i++)
		{
			texts[i] = inParts[i] == null ? "null" : inParts[i].ToString();
		}
		Debug.Log(string.Join(" ", texts));
	}
}
