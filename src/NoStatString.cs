using UnityEngine;

/// <summary>
/// A named string stat, stored in PlayerPrefs under its name.
/// </summary>
public class NoStatString : MonoBehaviour
{
	public string mName;

	/// <summary>
	/// inIsSave writes PlayerPrefs to disk at once.
	/// </summary>
	public void SetStat(string inValue, bool inIsSave = false)
	{
		PlayerPrefs.SetString(mName, inValue);
		if(inIsSave)
		{
			PlayerPrefs.Save();
		}
	}
}
