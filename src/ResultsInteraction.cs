using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Full-screen button that swallows input briefly after the results screen opens.
/// </summary>
public class ResultsInteraction : MonoBehaviour
{
	private bool mIsDown;

	private Button mButton;

	private NoButtonEvents mButtonEvents;

	public ResultsInteraction()
	{
	}

	private void Awake()
	{
		this.mButton = base.transform.FindChild("Canvas/InteractionButton").GetComponent<Button>();
		this.mButtonEvents = this.mButton.gameObject.GetComponent<NoButtonEvents>();
		this.mButtonEvents.HandlePointerDown += new NoButtonEvents.OnAction<PointerEventData>(this.OnPointerDown);
		this.mButtonEvents.HandlePointerUp += new NoButtonEvents.OnAction<PointerEventData>(this.OnPointerUp);
	}

	private IEnumerator Start()
	{
		// If no press starts within 0.1 seconds the blocker is removed; a held press keeps it
		// until release.
		yield return new WaitForSeconds(0.1f);
		if (!this.mIsDown)
		{
			this.mButton.gameObject.SetActive(false);
		}
	}

	private void OnPointerUp(PointerEventData inT)
	{
		this.mIsDown = false;
		this.mButton.gameObject.SetActive(false);
	}

	private void OnPointerDown(PointerEventData inT)
	{
		this.mIsDown = true;
	}
}
