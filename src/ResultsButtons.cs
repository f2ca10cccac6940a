using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Locks the leaderboard, more-games and share buttons while an ad plays.
/// </summary>
public class ResultsButtons : MonoBehaviour
{
	private Button mLeaderboardButton;

	private Button mMoreGamesButton;

	private Button mShareButton;

	public ResultsButtons()
	{
	}

	private void Awake()
	{
		this.mLeaderboardButton = this.GetButton("LeaderboardButton");
		this.mMoreGamesButton = this.GetButton("MoreGamesButton");
		this.mShareButton = this.GetButton("ShareButton");
		Results component = base.GetComponent<Results>();
		component.HandleButtonsOff += new Results.OnAction(this.OnAdStart);
		component.HandleButtonsOn += new Results.OnAction(this.OnAdEnd);
	}

	private Button GetButton(string inName)
	{
		// Buttons must be children of Canvas; a missing name throws here.
		return base.transform.FindChild(string.Concat("Canvas/", inName)).gameObject.GetComponent<Button>();
	}

	private void OnAdEnd()
	{
		this.mLeaderboardButton.interactable = true;
		this.mMoreGamesButton.interactable = true;
		this.mShareButton.interactable = true;
	}

	private void OnAdStart()
	{
		this.mLeaderboardButton.interactable = false;
		this.mMoreGamesButton.interactable = false;
		this.mShareButton.interactable = false;
	}

	private void OnButtonSound(PointerEventData inT)
	{
		NoSound.sInstance.Play("Button");
	}
}
