/*
 * Quits the application when Escape is released, through a key-up event registered with NoInputKey
 * in Awake.
 */
using UnityEngine;

public class GameQuit : MonoBehaviour 
{
	private void Awake()
	{
		NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnKey);
	}

  	private void OnKey()
	{
		Application.Quit();
	}

  	private void OnController(float inFloat)
	{
		Application.Quit();
	}
}
