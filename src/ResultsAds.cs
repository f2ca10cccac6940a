using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Wraps rewarded and interstitial ads; owners must call Destroy to detach from the Chartboost
/// singleton.
/// </summary>
public class ResultsAds
{
	private bool mIsChartboostVideoCompleted;

	public ResultsAds()
	{
		if (NoAdsChartboost.sInstance != null)
		{
			NoAdsChartboost.sInstance.HandleRewardVideoCompleted += new NoAdsChartboost.OnAction<int>(this.OnChartboostVideoCompleted);
			NoAdsChartboost.sInstance.HandleRewardVideoFinished += new NoAdsChartboost.OnAction<string, string>(this.OnChartboostVideoFinished);
			NoAdsChartboost.sInstance.HandleRewardVideoFailed += new NoAdsChartboost.OnAction<string, string>(this.OnChartboostVideoFailed);
		}
	}

	public event ResultsAds.OnAction<bool> HandleVideoFinished;

	public event ResultsAds.OnAction HandleVideoUnavailable;

	public void Destroy()
	{
		if (NoAdsChartboost.sInstance != null)
		{
			NoAdsChartboost.sInstance.HandleRewardVideoCompleted -= new NoAdsChartboost.OnAction<int>(this.OnChartboostVideoCompleted);
			NoAdsChartboost.sInstance.HandleRewardVideoFinished -= new NoAdsChartboost.OnAction<string, string>(this.OnChartboostVideoFinished);
			NoAdsChartboost.sInstance.HandleRewardVideoFailed -= new NoAdsChartboost.OnAction<string, string>(this.OnChartboostVideoFailed);
		}
	}

	private void OnChartboostVideoCompleted(int inT)
	{
		this.mIsChartboostVideoCompleted = true;
	}

	private void OnChartboostVideoFailed(string inLocation, string inError)
	{
		// Raised without a null check, so a subscriber must be attached before any video is shown.
		this.HandleVideoUnavailable();
	}

	private void OnChartboostVideoFinished(string inLocation, string inMessage)
	{
		// Only the close message ends the video; the reward depends on whether completion was
		// reported earlier.
		if (inMessage == "close")
		{
			this.HandleVideoFinished(this.mIsChartboostVideoCompleted);
		}
	}

	private void OnUnityVideoResults(ShowResult inResults)
	{
		switch (inResults)
		{
			case ShowResult.Failed:
			{
				this.HandleVideoFinished(false);
				break;
			}
			case ShowResult.Skipped:
			{
				this.HandleVideoFinished(false);
				break;
			}
			case ShowResult.Finished:
			{
				this.HandleVideoFinished(true);
				break;
			}
		}
	}

	public void ShowChartboostVideo()
	{
		// Reset so a completion from an earlier video cannot grant a reward for this one.
		this.mIsChartboostVideoCompleted = false;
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
			// In the editor, completion and close are simulated in the same order the SDK would
			// report them.
			this.OnChartboostVideoCompleted(1);
			this.OnChartboostVideoFinished(string.Empty, "close");
		}
	}

	public void ShowInterstitial()
	{
		string key = "AdCount";
		// With interval 8 an interstitial shows on every eighth call, then the counter returns to
		// 0.
		int interval = 8;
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
				showOption.resultCallback = new Action<ShowResult>(this.OnUnityVideoResults);
				Advertisement.Show("rewardedVideo", showOption);
			}
			else
			{
				this.HandleVideoUnavailable();
			}
		}
		else
		{
			// In the editor the video is treated as fully watched.
			this.HandleVideoFinished(true);
		}
	}

	public delegate void OnAction();

	public delegate void OnAction<T>(T inT);
}
