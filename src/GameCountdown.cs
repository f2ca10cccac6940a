/*
 * Runs the pre-race countdown when Game fires its start-countdown event: after one second it shows
 * "3", "2" and "1", each with a sound, then "Go!!!", and fires the race start.
 */
using UnityEngine;
using System.Collections;

public class GameCountdown : MonoBehaviour 
{
	private void Awake()
	{
		Game g = GetComponent<Game>();
		g.HandleStartCountdown += OnStartCountdown;
	}

  	private void OnStartCountdown()
	{
		StartCoroutine( Countdown() );
	}

	private IEnumerator Countdown()
	{
		// Scales each step's wait: 1.0 * 0.5 gives half a second between numbers, so Go comes
		// about 2.5 seconds after the event.
		float speed = 0.5f;
		Game g = GetComponent<Game>();
		yield return new WaitForSeconds(1.0f);

		g.FireMessage("3");
		NoSound.sInstance.Play("Countdown");
		yield return new WaitForSeconds(1.0f * speed);

		g.FireMessage("2");
		NoSound.sInstance.Play("Countdown");
		yield return new WaitForSeconds(1.0f * speed);

		g.FireMessage("1");
		NoSound.sInstance.Play("Countdown");
		yield return new WaitForSeconds(1.0f * speed);

		g.FireMessage("Go!!!");
		g.FireRaceStart();
	}
}
