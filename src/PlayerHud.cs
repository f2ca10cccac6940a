/*
 * Holds a shared gate-miss colour and passes the chosen input mode to HUD scripts such as
 * PlayerHudInput.
 */
using UnityEngine;

public class PlayerHud : MonoBehaviour
{
	public static Color sGateMissColor = new Color(0.5f, 0f, 0f, 1f);

	public delegate void OnAction<T>(T inT);

	public event OnAction<bool> HandleSetInput;
	public void FireSetInput(bool inIsTouch)
	{ if(HandleSetInput != null) HandleSetInput(inIsTouch); }
}
