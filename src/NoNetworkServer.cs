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
		// The flag is set as soon as the server is up, so a second request before the initialized
		// callback stops here; a failed start fires nothing and may be tried again.
		if(mIsServerInitialized)
			return;

		// Uses NAT punchthrough when the machine has no public address.
		if(Network.InitializeServer(inConnections, inPortNumber, !Network.HavePublicAddress()) != NetworkConnectionError.NoError)
			return;

		mIsServerInitialized = true;
		NoNetwork aBase = GetComponent<NoNetwork>();
		aBase.FireServerStarted();
	}

	void OnServerInitialized()
	{
		Debug.Log("NoNetworkServer: Server Initialized");
	}
}
