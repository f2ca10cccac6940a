/*
 * Shows the player's race place, or in gate mode the raw number the Game sends, and redraws it
 * when the place or gate count changes or the player's vehicle leaves or touches the ground.
 * mPlace keeps the last value so a grounding change can redraw it. While the vehicle is airborne
 * in a race, the text reads "--".
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHudPlace : MonoBehaviour
{
    private bool mIsGrounded;
    private bool mIsRace;
    private int  mPlace;
    private Text mPlaceText;

    private void Awake()
    {
        mIsGrounded = true;

        mPlaceText = transform.FindChild("Canvas/Place").GetComponent<Text>();
        mPlaceText.text = "0";

        var player = FindObjectOfType<Player>();
        var vehicle = player.GetComponent<Vehicle>();
        vehicle.HandleIsGrounded += OnIsGrounded;

        var game = FindObjectOfType<Game>();
        game.HandlePlaceChanged    += OnChanged;
        game.HandleGateCountChanged += OnChanged;
        game.HandleGateMiss        += OnGateMiss;
    }

    private void Start()
    {
        // Until Start runs, mIsRace is false, so any early event is shown as a plain number.
        mIsRace = !GameRace.sIsGate;
    }

    private void OnChanged(int inPlace)
    {
        if (mIsRace)
        {
            if (mIsGrounded)
                mPlaceText.text = NoUtil.GetPlaceString(inPlace);
            else
                mPlaceText.text = "--";
        }
        else
        {
            mPlaceText.text = inPlace.ToString();
        }

        mPlace = inPlace;
    }

    private void OnGateMiss()
    {
        mPlaceText.color = PlayerHud.sGateMissColor;
    }

    private void OnIsGrounded(bool inT)
    {
        mIsGrounded = inT;
        OnChanged(mPlace);
    }
}
