/*
 * Reloads the current scene when Return is pressed, through a key-down event registered with
 * NoInputKey; OnController leads to the same reload.
 */
using UnityEngine;

public class GameReset : MonoBehaviour 
{
	private void Awake()
	{
		NoInputKey.Instance().AddEvent(KeyCode.Return, NoInputKey.Type.kDown, OnKey);
	}

	private void LoadLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

  	private void OnKey()
	{
		LoadLevel();
	}
	
	private void OnController(float inFloat)
	{
		LoadLevel();
	}
}
