using UnityEngine;

/// <summary>
/// A named int stat, stored in PlayerPrefs under its name.
/// </summary>
public class NoStatInt : MonoBehaviour
{
	public string mName;
	public int mInitial;

	int mValue;

	public int value
	{
		get { return mValue; }
	}

	/// <summary>
	/// Names the stat and loads its saved value, or the initial one when none is saved.
	/// </summary>
	public void Init(string inName, int inInitial)
	{
		mName = inName;
		mInitial = inInitial;
		mValue = PlayerPrefs.GetInt(mName, mInitial);
	}

	/// <summary>
	/// A new initial value; it becomes the value too while nothing is saved.
	/// </summary>
	public void OverrideInitial(int inInitial)
	{
		mInitial = inInitial;
		if(!PlayerPrefs.HasKey(mName))
		{
			mValue = mInitial;
		}
	}

	public void Reset()
	{
		SetStat(mInitial);
	}

	/// <summary>
	/// inIsSave writes PlayerPrefs to disk at once.
	/// </summary>
	public void SetStat(int inValue, bool inIsSave = false)
	{
		mValue = inValue;
		PlayerPrefs.SetInt(mName, mValue);
		if(inIsSave)
		{
			PlayerPrefs.Save();
		}
	}
}
