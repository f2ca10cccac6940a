using UnityEngine;

/// <summary>
/// A named float stat, stored in PlayerPrefs under its name.
/// </summary>
public class NoStatFloat : MonoBehaviour
{
	public string mName;

	float mValue;

	public float value
	{
		get { return mValue; }
	}

	/// <summary>
	/// Names the stat and loads its saved value, or the initial one when none is saved.
	/// </summary>
	public void Init(string inName, float inInitial)
	{
		mName = inName;
		mValue = PlayerPrefs.GetFloat(mName, inInitial);
	}

	/// <summary>
	/// inIsSave writes PlayerPrefs to disk at once.
	/// </summary>
	public void SetStat(float inValue, bool inIsSave = false)
	{
		mValue = inValue;
		PlayerPrefs.SetFloat(mName, mValue);
		if(inIsSave)
		{
			PlayerPrefs.Save();
		}
	}
}
