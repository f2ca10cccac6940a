/*
 * Wires the Hub and Next buttons and the Escape key. Each button plays a click sound at once and
 * runs its action on the delayed click. Escape acts as Hub without the sound. Next loads the
 * scheduled race through RaceSchedule.LoadRace, and Hub loads the Hub scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PreRaceButtons : MonoBehaviour
{
    private void Awake()
    {
        SetupButton("HubButton", OnHubButton);
        SetupButton("NextButton", OnNextButton);

        NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscape);
    }

    private void OnButtonSound(PointerEventData inT)
    {
        NoSound.sInstance.Play("Button");
    }

    private void OnEscape()
    {
        OnHubButton(null);
    }

    private void OnNextButton(PointerEventData inT)
    {
        RaceSchedule.LoadRace();
    }

    private void OnHubButton(PointerEventData inT)
    {
        Application.LoadLevel("Hub");
    }

    private void SetupButton(string inName, NoButtonEvents.OnAction<PointerEventData> inCallback)
    {
        var events = transform.FindChild("Canvas/" + inName).GetComponent<NoButtonEvents>();
        events.HandlePointerClick += OnButtonSound;
        events.HandlePointerClickDelay += inCallback;
    }
}
