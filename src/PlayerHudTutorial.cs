/*
 * Runs the tutorial screens before the countdown. On first play it shows the controls screen and
 * then the gate screen; once the gate tutorial is seen it shows the race screen; after both, the
 * race starts at once. Each screen binds its close button and Escape, and closing it clears all
 * key events before moving on. StartRace reads the saved IsTouch choice, hands it to the HUD and
 * the player, and fires the Game countdown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerHudTutorial : MonoBehaviour
{
    private Button        mTouchButton;
    private Button        mTiltButton;
    private NoStatBool    mIsTouchStat;

    private void Awake()
    {
        // All three panels start hidden, so only the one picked by the saved tutorial flags
        // becomes visible.
        transform.FindChild("Canvas/TutorialControls").gameObject.SetActive(false);
        transform.FindChild("Canvas/TutorialGate").gameObject.SetActive(false);
        transform.FindChild("Canvas/TutorialRace").gameObject.SetActive(false);

        if (RaceSchedule.isTutorialGateShown == false)
        {
            ShowControls();
        }
        else
        {
            if (RaceSchedule.isTutorialRaceShown == false)
                ShowRace();
            else
                StartRace();
        }
    }

    private void OnButtonSound(PointerEventData inT)
    {
        NoSound.sInstance.Play("Button");
    }

    private void OnCloseButtonControls(PointerEventData inT)
    {
        // Drops the controls screen's Escape binding before ShowGate adds the gate one.
        NoInputKey.Instance().RemoveAllEvents();
        ShowGate();
    }

    private void OnCloseButtonGate(PointerEventData inT)
    {
        NoInputKey.Instance().RemoveAllEvents();
        
        transform.FindChild("Canvas/TutorialGate").gameObject.SetActive(false);
        StartRace();
    }

    private void OnCloseButtonRace(PointerEventData inT)
    {
        NoInputKey.Instance().RemoveAllEvents();
        
        transform.FindChild("Canvas/TutorialRace").gameObject.SetActive(false);

        // Start race
        StartRace();
    }

    /// <summary>
    /// Escape acts like a close-button click, sound included; neither handler reads the null event
    /// argument.
    /// </summary>
    private void OnEscapeKeyControls()
    {
        OnButtonSound(null);
        OnCloseButtonControls(null);
    }

    private void OnEscapeKeyGate()
    {
        OnButtonSound(null);
        OnCloseButtonGate(null);
    }

    private void OnEscapeKeyRace()
    {
        OnButtonSound(null);
        OnCloseButtonRace(null);
    }

    /// <summary>
    /// Choosing tilt stores false in IsTouch; UpdateControlButtons then disables the tilt button
    /// and enables touch, so the current choice can't be clicked again.
    /// </summary>
    private void OnTiltButton(PointerEventData inT)
    {
        mIsTouchStat.SetStat(false, true);
        UpdateControlButtons();
    }

    private void OnTouchButton(PointerEventData inT)
    {
        mIsTouchStat.SetStat(true, true);
        UpdateControlButtons();
    }
        
    private void ShowControls()
    {
        transform.FindChild("Canvas/TutorialControls").gameObject.SetActive(true);

        // mIsTouchStat and both control buttons are set only here, so the tilt and touch handlers
        // depend on the controls screen having been shown.
        mIsTouchStat = NoStats.Instance().GetBoolStat("IsTouch");
        mTouchButton = transform.FindChild("Canvas/TutorialControls/TouchButton").GetComponent<Button>();
        mTiltButton  = transform.FindChild("Canvas/TutorialControls/TiltButton").GetComponent<Button>();

        var events = mTouchButton.GetComponent<NoButtonEvents>();
        // The click plays the sound at once, while the button's action is bound to the delayed
        // click event.
        events.HandlePointerClick += OnButtonSound;
        events.HandlePointerClickDelay += OnTouchButton;

        events = mTiltButton.GetComponent<NoButtonEvents>();
        events.HandlePointerClick += OnButtonSound;
        events.HandlePointerClickDelay += OnTiltButton;

        events = transform.FindChild("Canvas/TutorialControls/CloseButton").GetComponent<NoButtonEvents>();
        events.HandlePointerClick += OnButtonSound;
        events.HandlePointerClickDelay += OnCloseButtonControls;

        NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscapeKeyControls);

        UpdateControlButtons();
    }

    private void ShowRace()
    {
        transform.FindChild("Canvas/TutorialRace").gameObject.SetActive(true);

        NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscapeKeyRace);

        var events = transform.FindChild("Canvas/TutorialRace/CloseButton").GetComponent<NoButtonEvents>();
        events.HandlePointerClick += OnButtonSound;
        events.HandlePointerClickDelay += OnCloseButtonRace;
    }

    private void ShowGate()
    {
        transform.FindChild("Canvas/TutorialControls").gameObject.SetActive(false);
        transform.FindChild("Canvas/TutorialGate").gameObject.SetActive(true);

        NoInputKey.Instance().AddEvent(KeyCode.Escape, NoInputKey.Type.kUp, OnEscapeKeyGate);

        var events = transform.FindChild("Canvas/TutorialGate/CloseButton").GetComponent<NoButtonEvents>();
        events.HandlePointerClick += OnButtonSound;
        events.HandlePointerClickDelay += OnCloseButtonGate;
    }

    private void StartRace()
    {
        // IsTouch is read again here, so a choice made on the controls screen takes effect; on the
        // other paths it is the saved value.
        var isTouch = NoStats.Instance().GetBoolStat("IsTouch").value;

        GetComponent<PlayerHud>().FireSetInput(isTouch);
        FindObjectOfType<Player>().FireSetInput(isTouch);

        FindObjectOfType<Game>().FireStartCountdown();
    
        // Clears the Escape bindings left by whichever tutorial screen led here.
        NoInputKey.Instance().RemoveAllEvents();
    }

    private void UpdateControlButtons()
    {
        // The buttons mirror the stat: with touch off the touch button can be clicked, and with
        // touch on the tilt button can.
        if (!mIsTouchStat.value)
        {
            mTouchButton.interactable = true;
            mTiltButton.interactable  = false;
        }
        else
        {
            mTouchButton.interactable = false;
            mTiltButton.interactable  = true;
        }
    }
}
