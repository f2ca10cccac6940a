/*
 * Disables the leaderboard, more-games and share buttons when Results fires HandleButtonsOff and
 * re-enables them on HandleButtonsOn. The buttons therefore cannot be pressed between those two
 * events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ResultsButtons : MonoBehaviour
{
	private Button mLeaderboardButton;

	private Button mMoreGamesButton;

	private Button mShareButton;

	private void Awake()
	{
		mLeaderboardButton = GetButton("LeaderboardButton");
		mMoreGamesButton = GetButton("MoreGamesButton");
		mShareButton = GetButton("ShareButton");
		// Needs a Results component on the same object.
		Results component = GetComponent<Results>();
		component.HandleButtonsOff += OnAdStart;
		component.HandleButtonsOn += OnAdEnd;
	}

	private Button GetButton(string inName)
	{
		// Looks up buttons by name under the "Canvas" child; a missing child makes FindChild
		// return null and this line throw.
		return transform.FindChild("Canvas/" + inName).gameObject.GetComponent<Button>();
	}

	private void OnAdEnd()
	{
		mLeaderboardButton.interactable = true;
		mMoreGamesButton.interactable = true;
		mShareButton.interactable = true;
	}

	private void OnAdStart()
	{
		mLeaderboardButton.interactable = false;
		mMoreGamesButton.interactable = false;
		mShareButton.interactable = false;
	}

	private void OnButtonSound(PointerEventData inT)
	{
		NoSound.sInstance.Play("Button");
	}
}
