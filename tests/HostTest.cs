using UnityEngine.StandIn;

/// <summary>
/// Each test starts from a new player: the host is reset before it.
/// </summary>
public abstract class HostTest
{
	protected HostTest()
	{
		Host.Reset();
	}
}
