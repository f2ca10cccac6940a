using UnityEngine;

/// <summary>
/// Hub for the results screen: other components subscribe to these events to react to ads and
/// screen changes.
/// </summary>
public class Results : MonoBehaviour
{
	public Results()
	{
	}

	public event Results.OnAction HandleButtonsOff;

	public event Results.OnAction HandleButtonsOn;

	public event Results.OnAction HandleShowLeaderboard;

	public event Results.OnAction HandleShowSeason;

	/// <summary>
	/// Each Fire method raises its event only when it has subscribers, so firing with none attached
	/// does nothing.
	/// </summary>
	public void FireButtonsOff()
	{
		if (this.HandleButtonsOff != null)
		{
			this.HandleButtonsOff();
		}
	}

	public void FireButtonsOn()
	{
		if (this.HandleButtonsOn != null)
		{
			this.HandleButtonsOn();
		}
	}

	public void FireShowLeaderboard()
	{
		if (this.HandleShowLeaderboard != null)
		{
			this.HandleShowLeaderboard();
		}
	}

	public void FireShowSeason()
	{
		if (this.HandleShowSeason != null)
		{
			this.HandleShowSeason();
		}
	}

	private void Awake()
	{
		NoUtil.Cleanup();
	}

	public delegate void OnAction();
}
