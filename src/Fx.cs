/*
 * Relays a by-reference request for a named game object to subscribed handlers. Without one, the
 * passed reference comes back unchanged.
 */
using UnityEngine;

public class Fx : MonoBehaviour 
{
	public static Fx sInstance;	

	public delegate void OnRequest<T, U>(ref T inT, U inU);

	public event OnRequest<GameObject, string> HandleGameObjectRequest;

	public void RequestGameObject(ref GameObject inGo, string inName)
	{
		if(HandleGameObjectRequest != null)
		{
			HandleGameObjectRequest(ref inGo, inName);
		}
	}

	void Awake()
	{
		sInstance = this;
	}
}
