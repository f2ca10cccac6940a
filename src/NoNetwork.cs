/*
 * Keeps a single persistent instance that relays network start requests and connection
 * notifications as events between callers and the components subscribed on the same object.
 */
using UnityEngine;

public class NoNetwork : MonoBehaviour 
{
	public delegate void OnAction();
	public delegate void OnString(string inString);
	public delegate void OnStartServer(string inGameType, string inGameName, int inConnections, int inPortNumber);

	public static NoNetwork sInstance;

	public event OnAction HandleServerStarted;
	public event OnAction HandleClientConnected;
	public event OnStartServer HandleStartServer;
	public event OnString HandleStartClient;

	/// <summary>
	/// Each Fire method checks for subscribers first, since raising an event with none would throw.
	/// </summary>
	public void FireClientConnected()
	{
		if(HandleClientConnected != null)
		{
			HandleClientConnected();
		}
	}

	public void FireServerStarted()
	{
		if(HandleServerStarted != null)
		{
			HandleServerStarted();
		}
	}

	public void FireStartClient(string inGameType)
	{
		if(HandleStartClient != null)
		{
			HandleStartClient(inGameType);
		}
	}

	public void FireStartServer(string inGameType, string inGameName, int inPlayerCount, int inPortNumber)
	{
		if(HandleStartServer != null)
		{
			HandleStartServer(inGameType, inGameName, inPlayerCount, inPortNumber);
		}
	}

	void Awake()
	{
		// A duplicate destroys its whole GameObject at once, so components beside it go too.
		if(sInstance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}

		sInstance = this;
		DontDestroyOnLoad(gameObject);
	}
}
