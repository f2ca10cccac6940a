/*
 * Shows rewarded videos from Chartboost or Unity Ads, and an interstitial on every eighth call.
 * Provider callbacks become HandleVideoFinished(rewarded) or HandleVideoUnavailable. In the
 * editor, both video paths report a rewarded finish at once without showing anything.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ResultsAds
{
	private bool mIsChartboostVideoCompleted;

	/// <summary>
	/// Subscribes only if the Chartboost instance exists at construction; Destroy removes the same
	/// three handlers.
	/// </summary>
	public ResultsAds()
	{
		if (NoAdsChartboost.sInstance != null)
		{
			NoAdsChartboost.sInstance.HandleRewardVideoCompleted += OnChartboostVideoCompleted;
			NoAdsChartboost.sInstance.HandleRewardVideoFinished += OnChartboostVideoFinished;
			NoAdsChartboost.sInstance.HandleRewardVideoFailed += OnChartboostVideoFailed;
		}
	}

	/// <summary>
	/// Both events are invoked without null checks, so a handler must be attached before any video
	/// is shown.
	/// </summary>
	public event OnAction<bool> HandleVideoFinished;

	public event OnAction HandleVideoUnavailable;

	public void Destroy()
	{
		if (NoAdsChartboost.sInstance != null)
		{
			NoAdsChartboost.sInstance.HandleRewardVideoCompleted -= OnChartboostVideoCompleted;
			NoAdsChartboost.sInstance.HandleRewardVideoFinished -= OnChartboostVideoFinished;
			NoAdsChartboost.sInstance.HandleRewardVideoFailed -= OnChartboostVideoFailed;
		}
	}

	private void OnChartboostVideoCompleted(int inT)
	{
		mIsChartboostVideoCompleted = true;
	}

	private void OnChartboostVideoFailed(string inLocation, string inError)
	{
		HandleVideoUnavailable();
	}

	private void OnChartboostVideoFinished(string inLocation, string inMessage)
	{
		// Only a "close" message reports, passing whether the completed callback fired since
		// ShowChartboostVideo cleared the flag.
		if (inMessage == "close")
		{
			HandleVideoFinished(mIsChartboostVideoCompleted);
		}
	}

	private void OnUnityVideoResults(ShowResult inResults)
	{
		switch (inResults)
		{
			// Failed and Skipped both report no reward; only Finished rewards.
			case ShowResult.Failed:
			{
				HandleVideoFinished(false);
				break;
			}
			case ShowResult.Skipped:
			{
				HandleVideoFinished(false);
				break;
			}
			case ShowResult.Finished:
			{
				HandleVideoFinished(true);
				break;
			}
		}
	}

	public void ShowChartboostVideo()
	{
		// Cleared first so a completion from an earlier video cannot reward this one.
		mIsChartboostVideoCompleted = false;
		if (!Application.isEditor)
		{
			Debug.Log("ResultsAds: Show Chartboost Video");
			if (NoAdsChartboost.sInstance != null)
			{
				NoAdsChartboost.ShowRewardVideo();
			}
		}
		else
		{
			// The editor fakes a completed and then closed video.
			OnChartboostVideoCompleted(1);
			OnChartboostVideoFinished(string.Empty, "close");
		}
	}

	public void ShowInterstitial()
	{
		string key = "AdCount";
		int interval = 8;
		// Example: from a stored count of 0, calls one to seven store 1 to 7, and the eighth
		// reaches 8, shows the interstitial and stores 0.
		int count = NoMathEncryption.GetInt(key, 0);
		count++;
		if (count < interval)
		{
			NoMathEncryption.SetInt(key, count);
		}
		else
		{
			Debug.Log("ResultsAds: Show Interstitial");
			NoAdsChartboost.ShowInterstitial();
			NoMathEncryption.SetInt(key, 0);
		}
		PlayerPrefs.Save();
	}

	public void ShowUnityVideo()
	{
		if (!Application.isEditor)
		{
			Debug.Log("ResultsAds: Show Unity Video");
			if (Advertisement.IsReady("rewardedVideo"))
			{
				ShowOptions showOption = new ShowOptions();
				showOption.resultCallback = OnUnityVideoResults;
				Advertisement.Show("rewardedVideo", showOption);
			}
			else
			{
				// When the "rewardedVideo" placement is not ready, the code reports unavailable
				// instead of showing anything.
				HandleVideoUnavailable();
			}
		}
		else
		{
			HandleVideoFinished(true);
		}
	}

	public delegate void OnAction();

	public delegate void OnAction<T>(T inT);
}
