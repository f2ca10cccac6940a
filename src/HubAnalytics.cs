/*
 * Records whether the player changed settings in the hub scene. When the component is destroyed,
 * it sends an OptionsSet analytics event with the final paint and input stats. The event is sent
 * only if a change was recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class HubAnalytics : MonoBehaviour 
{
	private bool mIsChanged = false;
	private bool mIsPaintSet = false;
	private string mEndPaint;
	private string mStartPaint;
	private Dictionary<string,object> mDictionary = new Dictionary<string, object>();

	private void Awake()
	{
		Hub h = GetComponent<Hub>();
		h.HandlePaintSet += OnPaintSet;
		h.HandleOptions += OnOptions;
	}

	/// <summary>
	/// Opening the options counts as a change even if nothing is then edited.
	/// </summary>
	private void OnOptions(bool inT)
	{
		mIsChanged = true;
	}

	private void OnPaintSet(string inT)
	{
		// The first paint set is the starting paint; later ones are compared with it: A then B
		// marks a change, A then A does not, and once marked the flag stays set.
		if(mIsPaintSet)
		{
			mEndPaint = inT;
			if(mStartPaint != mEndPaint)
				mIsChanged = true;
		}
		else
		{
			mIsPaintSet = true;
			mStartPaint = inT;
		}
	}

	private void OnDestroy()
	{
		if( mIsChanged == true )
		{
			mDictionary.Add("Paint", mEndPaint);
			mDictionary.Add("IsTouch", NoStats.Instance().GetBoolStat("IsTouch").value);
			mDictionary.Add("Touch", NoStats.Instance().GetFloatStat("Touch").value);
			mDictionary.Add("Tilt", NoStats.Instance().GetFloatStat("Tilt").value);
			Analytics.CustomEvent("OptionsSet", mDictionary);
		}
	}
}
