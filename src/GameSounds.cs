/*
 * Instantiates the object loaded from the Resources path "Game/Sounds", once, when this component
 * wakes.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour 
{
	private void Awake()
	{
		Instantiate( Resources.Load("Game/Sounds") );
	}

}
