// Stand-in for the project's Game Center / Google Play games wrapper (no game service here): reported
// scores are recorded in mReportedScores and logged.
using UnityEngine;
using System.Collections.Generic;

public class NoGameCenter : MonoBehaviour
{
	public static NoGameCenter sInstance;

	/// <summary>
	/// Every reported score with its leaderboard id, oldest first.
	/// </summary>
	public List<KeyValuePair<string, long>> mReportedScores = new List<KeyValuePair<string, long>>();

	public void ReportScore(long inScore, string inLeaderboardId)
	{
		mReportedScores.Add(new KeyValuePair<string, long>(inLeaderboardId, inScore));
		Debug.Log("NoGameCenter: ReportScore " + inScore + " to " + inLeaderboardId);
	}

	/// <summary>
	/// The first one lives for the whole session; later ones remove themselves.
	/// </summary>
	void Awake()
	{
		if(sInstance != null && sInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		sInstance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if(sInstance == this)
		{
			sInstance = null;
		}
	}

	internal static void StandInReset()
	{
		sInstance = null;
	}
}
