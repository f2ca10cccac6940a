/*
 * Hides the interaction button 0.1 seconds after start unless it is being pressed, and hides it
 * whenever a press is released. A press begun within that first 0.1 seconds keeps the button
 * visible until release.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResultsInteraction : MonoBehaviour
{
	private bool mIsDown;

	private Button mButton;

	private NoButtonEvents mButtonEvents;

	private void Awake()
	{
		mButton = transform.FindChild("Canvas/InteractionButton").GetComponent<Button>();
		mButtonEvents = mButton.gameObject.GetComponent<NoButtonEvents>();
		mButtonEvents.HandlePointerDown += OnPointerDown;
		mButtonEvents.HandlePointerUp += OnPointerUp;
	}

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(0.1f);
		if (!mIsDown)
		{
			mButton.gameObject.SetActive(false);
		}
	}

	private void OnPointerUp(PointerEventData inT)
	{
		mIsDown = false;
		mButton.gameObject.SetActive(false);
	}

	private void OnPointerDown(PointerEventData inT)
	{
		mIsDown = true;
	}
}
