/*
 * Shows progress in one HUD text: gates hit out of ten in a gate race, or else the current lap out
 * of the lap count the Game reports. Start picks the mode from GameRace.sIsGate and subscribes
 * only to that mode's Game events. A gate miss freezes the gate count and recolors the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHudLaps : MonoBehaviour
{
    private bool       mIsGateMissed;
    private int        mCurrentLap = 1;
    private int        mGateCount;
    private int        mLapCount;
    private Text       mText;

    private void Awake()
    {
        mText = transform.FindChild("Canvas/Laps").GetComponent<Text>();
        mText.text = string.Empty;
    }

    private void Start()
    {
        if (GameRace.sIsGate)
        {
            Game.sInstance.HandleGateHit  += OnGateHit;
            Game.sInstance.HandleGateMiss += OnGateMiss;

            UpdateGateText();
        }
        else
        {
            Game.sInstance.RequestLapCount(ref mLapCount);
            Game.sInstance.HandleLapCompleted += OnLapCompleted;

            UpdateLapText();
        }
    }

    private void OnGateHit()
    {
        if (mIsGateMissed)
            return;

        mGateCount++;
        UpdateGateText();
    }

    private void OnGateMiss()
    {
        mIsGateMissed = true;
        mText.color = PlayerHud.sGateMissColor;
    }

    private void OnLapCompleted()
    {
        if (mCurrentLap < mLapCount)
            mCurrentLap++;

        UpdateLapText();
        // Reaching the last lap detaches the handler, so later lap events leave the text alone;
        // with 3 laps, the second completion moves lap 2 to 3 and detaches.
        if (mCurrentLap == mLapCount)
            Game.sInstance.HandleLapCompleted -= OnLapCompleted;
    }

    private void UpdateLapText()
    {
        mText.text = "Lap " + mCurrentLap + " / " + mLapCount;
    }

    private void UpdateGateText()
    {
        mText.text = "Gate " + mGateCount + " / 10";
    }
}
