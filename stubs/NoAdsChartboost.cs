// Stand-in for the project's Chartboost ad network wrapper (no ad network here): no ad is ever
// shown; a reward video fails unless a test's own call (StandInMakeRewardVideoAvailable) makes one
// available.
using UnityEngine;

public class NoAdsChartboost : MonoBehaviour
{
	const string kLocation = "Default";

	public delegate void OnAction<T>(T inT);
	public delegate void OnAction<T, U>(T inT, U inU);

	public static NoAdsChartboost sInstance;

	static bool sIsRewardVideoAvailable;

	/// <summary>
	/// The reward granted by a fully watched video.
	/// </summary>
	public event OnAction<int> HandleRewardVideoCompleted;
	/// <summary>
	/// Location and message; "close" when the video is closed.
	/// </summary>
	public event OnAction<string, string> HandleRewardVideoFinished;
	/// <summary>
	/// Location and error.
	/// </summary>
	public event OnAction<string, string> HandleRewardVideoFailed;

	/// <summary>
	/// The stand-in's own, for tests (not the wrapper's): the next reward video plays to the end.
	/// </summary>
	public static void StandInMakeRewardVideoAvailable()
	{
		sIsRewardVideoAvailable = true;
	}

	/// <summary>
	/// Without an available video, fires the failure event; with one, plays it: completed, then
	/// closed.
	/// </summary>
	public static void ShowRewardVideo()
	{
		if(sInstance == null)
		{
			return;
		}
		if(!sIsRewardVideoAvailable)
		{
			Debug.Log("NoAdsChartboost: no reward video available");
			if(sInstance.HandleRewardVideoFailed != null)
			{
				sInstance.HandleRewardVideoFailed(kLocation, "NoAdFound");
			}
			return;
		}
		sIsRewardVideoAvailable = false;
		Debug.Log("NoAdsChartboost: reward video shown");
		if(sInstance.HandleRewardVideoCompleted != null)
		{
			sInstance.HandleRewardVideoCompleted(1);
		}
		if(sInstance.HandleRewardVideoFinished != null)
		{
			sInstance.HandleRewardVideoFinished(kLocation, "close");
		}
	}

	/// <summary>
	/// There are no interstitials here; the request is only logged.
	/// </summary>
	public static void ShowInterstitial()
	{
		Debug.Log("NoAdsChartboost: no interstitial available");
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
		sIsRewardVideoAvailable = false;
	}
}
