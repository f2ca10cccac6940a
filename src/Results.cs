/*
 * Other results-screen components subscribe to these four events. Each Fire method invokes its
 * event only when a handler is attached, so firing with none attached does nothing.
 */
using UnityEngine;

public class Results : MonoBehaviour
{
	public event OnAction HandleButtonsOff;

	public event OnAction HandleButtonsOn;

	public event OnAction HandleShowLeaderboard;

	public event OnAction HandleShowSeason;

	public void FireButtonsOff()
	{
		if (HandleButtonsOff != null)
		{
			HandleButtonsOff();
		}
	}

	public void FireButtonsOn()
	{
		if (HandleButtonsOn != null)
		{
			HandleButtonsOn();
		}
	}

	public void FireShowLeaderboard()
	{
		if (HandleShowLeaderboard != null)
		{
			HandleShowLeaderboard();
		}
	}

	public void FireShowSeason()
	{
		if (HandleShowSeason != null)
		{
			HandleShowSeason();
		}
	}

	private void Awake()
	{
		NoUtil.Cleanup();
	}

	public delegate void OnAction();
}
