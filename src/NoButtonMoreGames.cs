/*
 * Wires a button's clicks to two responses: an immediate button sound and, after the delay set in
 * NoButtonEvents, opening a fixed external address.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(NoButtonEvents))]
public class NoButtonMoreGames : MonoBehaviour 
{
    void Awake()
    {
        NoButtonEvents tButtonEvents = GetComponent<NoButtonEvents>();
        tButtonEvents.HandlePointerClick += OnClick;   
        tButtonEvents.HandlePointerClickDelay += OnClickDelay;    
    }
      
    void OnClick(PointerEventData inT)
    {
        // The sound plays only when a NoSound instance exists and reports a source named "Button".
        if(NoSound.sInstance != null && NoSound.sInstance.GetAudioSource("Button") != null)
        {
            NoSound.sInstance.Play("Button");
        }
    }
        
    void OnClickDelay(PointerEventData inT)
    {
        Debug.Log("MoreGamesButton");
        string tUrl = "market://search?q=pub:Prisavio";
        Application.OpenURL(tUrl);
    }
}
