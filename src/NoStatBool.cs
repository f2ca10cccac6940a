using UnityEngine;

/// <summary>
/// A named bool stat, stored in PlayerPrefs under its name as 1 or 0.
/// </summary>
public class NoStatBool : MonoBehaviour
{
	public string mName;

	bool mValue;

	public bool value
	{
		get { return mValue; }
	}

	/// <summary>
	/// Names the stat and loads its saved value, or the initial one when none is saved.
	/// </summary>
	public void Init(string inName, bool inInitial)
	{
		mName = inName;
		mValue = PlayerPrefs.GetInt(mName, inInitial ? 1 : 0) != 0;
	}

	/// <summary>
	/// inIsSave writes PlayerPrefs to disk at once.
	/// </summary>
	public void SetStat(bool inValue, bool inIsSave = false)
	{
		mValue = inValue;
		PlayerPrefs.SetInt(mName, mValue ? 1 : 0);
		if(inIsSave)
		{
			PlayerPrefs.Save();
		}
	}
}
