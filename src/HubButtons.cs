/*
 * Wires the hub's Next and Options buttons. Each button's NoButtonEvents component gets a click
 * sound on HandlePointerClick and its action on HandlePointerClickDelay. Next loads the PreRace
 * scene. Options fires Hub's options event, shows the options panel and hides the main buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HubButtons : MonoBehaviour 
{
	private void Awake()
	{
		// The options panel starts hidden and is shown only by the Options button.
		transform.FindChild("Canvas/Options").gameObject.SetActive(false);

		SetupButton("NextButton", OnNextButton);
		SetupButton("OptionsButton", OnOptionsButton);
	}

  	private void OnButtonSound(PointerEventData inT)
	{
		NoSound.sInstance.Play("Button");
	}

	private void OnNextButton(PointerEventData inT)
	{
		Application.LoadLevel("PreRace");
	}

  	private void OnOptionsButton(PointerEventData inT)
	{
		// Fired before the panel is activated, so subscribers such as HubAnimate and HubAnalytics
		// react to the opening.
		GetComponent<Hub>().FireOptions(true);
		transform.FindChild("Canvas/Options").gameObject.SetActive(true);

		transform.FindChild("Canvas/NextButton").gameObject.SetActive(false);
		transform.FindChild("Canvas/OptionsButton").gameObject.SetActive(false);
		transform.FindChild("Canvas/BodyButton").gameObject.SetActive(false);
		transform.FindChild("Canvas/MoreGamesButton").gameObject.SetActive(false);
		transform.FindChild("Canvas/ShareButton").gameObject.SetActive(false);
		transform.FindChild("Canvas/LeaderboardButton").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// inName names a child of Canvas, and that child must carry a NoButtonEvents component.
	/// </summary>
	private void SetupButton(string inName, NoButtonEvents.OnAction<PointerEventData> inCallback)
	{
		NoButtonEvents b = transform.FindChild("Canvas/"+inName).GetComponent<NoButtonEvents>();
		b.HandlePointerClick += OnButtonSound;
		b.HandlePointerClickDelay += inCallback;
	}
}
