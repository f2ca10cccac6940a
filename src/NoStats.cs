using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the named game stats. A stat is made on first use, loaded from PlayerPrefs under its name,
/// and kept for the session on a persistent object.
/// </summary>
public class NoStats : MonoBehaviour
{
	/// <summary>
	/// Initial values that are not 0, false or empty; Reset goes back to these.
	/// </summary>
	static readonly Dictionary<string, object> kInitialValues = new Dictionary<string, object>
	{
		// RaceSchedule.NextRace resets the season place to the racer count.
		{ "Racer0Place", RaceSchedule.kRacerCount },
		// The worst place, so the first season's place can be the best.
		{ "HighPlace", RaceSchedule.kRacerCount },
		// Sensitivities are 0..1 fractions; the middle is the default.
		{ "Touch", 0.5f },
		{ "Tilt", 0.5f },
		{ "IsTouch", true },
		{ "IsReRaceAllowed", true },
	};

	static NoStats sInstance;

	Dictionary<string, Component> mStats = new Dictionary<string, Component>();

	/// <summary>
	/// Finds or makes the stats object; a destroyed one counts as none.
	/// </summary>
	public static NoStats Instance()
	{
		if(sInstance == null)
		{
			sInstance = FindObjectOfType<NoStats>();
		}
		if(sInstance == null)
		{
			GameObject go = new GameObject("NoStats");
			DontDestroyOnLoad(go);
			sInstance = go.AddComponent<NoStats>();
		}
		return sInstance;
	}

	public NoStatBool GetBoolStat(string inName)
	{
		NoStatBool stat = GetStat<NoStatBool>(inName);
		if(stat == null)
		{
			stat = AddStat<NoStatBool>(inName);
			stat.Init(inName, (bool) GetInitial(inName, false));
		}
		return stat;
	}

	public NoStatFloat GetFloatStat(string inName)
	{
		NoStatFloat stat = GetStat<NoStatFloat>(inName);
		if(stat == null)
		{
			stat = AddStat<NoStatFloat>(inName);
			stat.Init(inName, (float) GetInitial(inName, 0f));
		}
		return stat;
	}

	public NoStatInt GetIntStat(string inName)
	{
		NoStatInt stat = GetStat<NoStatInt>(inName);
		if(stat == null)
		{
			stat = AddStat<NoStatInt>(inName);
			stat.Init(inName, (int) GetInitial(inName, 0));
		}
		return stat;
	}

	T AddStat<T>(string inName) where T : Component
	{
		GameObject go = new GameObject(inName);
		go.transform.SetParent(transform, false);
		T stat = go.AddComponent<T>();
		mStats[inName] = stat;
		return stat;
	}

	static object GetInitial(string inName, object inDefault)
	{
		object value;
		if(kInitialValues.TryGetValue(inName, out value))
		{
			return value;
		}
		return inDefault;
	}

	/// <summary>
	/// Null when the name is not made yet; a name used with another type logs an error.
	/// </summary>
	T GetStat<T>(string inName) where T : Component
	{
		Component stat;
		if(!mStats.TryGetValue(inName, out stat) || stat == null)
		{
			return null;
		}
		if(!(stat is T))
		{
			Debug.LogError("NoStats: " + inName + " is a " + stat.GetType().Name + ", not a " + typeof(T).Name);
		}
		return stat as T;
	}
}
