/*
 * Serves Fx requests by name from a NoPool added in Awake, and needs an Fx component on the same
 * object.
 */
using UnityEngine;

public class FxPool : MonoBehaviour 
{
	NoPool mPool;

	void Awake()
	{
		mPool = gameObject.AddComponent<NoPool>();
		mPool.Init("Fx");
        GetComponent<Fx>().HandleGameObjectRequest += OnGameObjectRequest;
	}


	void OnGameObjectRequest(ref GameObject inT, string inU)
	{
		inT = mPool.GetGameObject(inU, true);
	}
}
