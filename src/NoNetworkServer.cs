using UnityEngine;

public class NoNetworkServer : MonoBehaviour 
{
	bool mIsServerInitialized = false;

	void Awake()
	{
		NoNetwork aBase = GetComponent<NoNetwork>();
		aBase.HandleStartServer += OnStartServer;
	}

	void OnPlayerConnected(NetworkPlayer inPlayer)
	{
		Debug.Log("NoNetworkServer: Player Connected");
	}

	void OnStartServer(string inGameType, string inGameName, int inConnections, int inPortNumber)
	{
		// The flag is only set in the initialized callback, so a second request that arrives
		// before that callback still proceeds.
		if(mIsServerInitialized)
			return;

		// Uses NAT punchthrough when the machine has no public address.
		Network.InitializeServer(inConnections, inPortNumber, !Network.HavePublicAddress());

		NoNetwork aBase = GetComponent<NoNetwork>();
		aBase.FireServerStarted();
	}

	void OnServerInitialized()
	{
		Debug.Log("NoNetworkServer: Server Initialized");
		mIsServerInitialized = true;
	}
}
