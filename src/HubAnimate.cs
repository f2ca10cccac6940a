/*
 * Animates the hub scene's UI. In Awake, five buttons slide horizontally into place over half a
 * second from 130 units away. When the options are opened, the options panel scales up from zero
 * over a tenth of a second. Both animations feed normalized time through NoMathFx.Sinerp.
 */
using UnityEngine;
using System.Collections;

public class HubAnimate : MonoBehaviour 
{
	private void Awake()
	{
		float offset = 130;
		
		// A negative offset makes these buttons start to the left of their layout position;
		// NextButton starts to the right.
		StartCoroutine( Slide(transform.FindChild("Canvas/ShareButton").GetComponent<RectTransform>(), -offset) );
		StartCoroutine( Slide(transform.FindChild("Canvas/MoreGamesButton").GetComponent<RectTransform>(), -offset) );
		StartCoroutine( Slide(transform.FindChild("Canvas/LeaderboardButton").GetComponent<RectTransform>(), -offset ) );
		StartCoroutine( Slide(transform.FindChild("Canvas/OptionsButton").GetComponent<RectTransform>(), -offset) );
		StartCoroutine( Slide(transform.FindChild("Canvas/NextButton").GetComponent<RectTransform>(), offset) );
		
		Hub h = GetComponent<Hub>();
		h.HandleOptions += OnOptions;
	}

	private void OnOptions(bool inT)
	{
		// Only opening animates; a false value, meaning closed, does nothing.
		if( inT == false)
			return;

		StartCoroutine( ScaleOptions() );
	}

	private IEnumerator ScaleOptions()
	{
		float t = 0;
		float time = 0.1f;

		RectTransform rt = transform.FindChild("Canvas/Options").GetComponent<RectTransform>();
		Vector3 goal = new Vector3(1,1,1);
		
		while( t < time )
		{
			t+= Time.deltaTime;
			// Clamping makes the last step land exactly at time, so t / time is 1 and the final
			// value equals the goal.
			t = Mathf.Clamp(t,0,time);
			
			rt.localScale = Vector3.Lerp(Vector3.zero, goal, NoMathFx.Sinerp(0,1,t/time) );
			yield return null;
		}
	}

	private IEnumerator Slide(RectTransform inTransform, float inOffset)
	{
		float t = 0;
		float time = 0.5f;
		// The goal is the current layout position, captured before any move; for example goal x
		// 200 with offset -130 gives start x 70.
		Vector3 goalPos = inTransform.anchoredPosition3D;
		Vector3 startPos = inTransform.anchoredPosition3D + new Vector3(inOffset,0,0);
		
		while( t < time )
		{
			t+= Time.deltaTime;
			t = Mathf.Clamp(t,0,time);
			
			inTransform.anchoredPosition3D = Vector3.Lerp(startPos, goalPos, NoMathFx.Sinerp(0,1,t/time) );
			yield return null;
		}
	}

}
