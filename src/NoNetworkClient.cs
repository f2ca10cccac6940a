/*
 * Connects to mServerIP on port 25000 when NoNetwork raises its start-client request, and passes a
 * successful connection back through NoNetwork on the same object.
 */
using UnityEngine;

public class NoNetworkClient : MonoBehaviour 
{
	HostData[] mHostDatas;
	public string mServerIP = "192.168.10.4";

	void Awake()
	{
		NoNetwork aBase = GetComponent<NoNetwork>();
		aBase.HandleStartClient += OnStartClient;
	}

	void OnConnectedToServer()
	{
		Debug.Log("NoNetworkClient: Connected To Server");
		GetComponent<NoNetwork>().FireClientConnected();
	}

	void OnStartClient(string inGameType)
	{
        NetworkConnectionError aError = Network.Connect(mServerIP, 25000);
		Debug.Log(aError);
	}
}
