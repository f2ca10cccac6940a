/*
 * Acts as a shared event hub for a race. Other components subscribe to the Handle events, and the
 * Fire methods notify them, doing nothing when nobody listens. The Request methods pass a value by
 * reference for subscribers to fill in, so the caller's starting value is the answer when no one
 * handles it. Awake publishes the live instance in sInstance and also instantiates the Fx prefab
 * loaded from Resources; OnDestroy clears sInstance.
 */
using UnityEngine;

public class Game : MonoBehaviour 
{
    public static Game sInstance;
    public delegate void OnAction();
    public event OnAction HandleEndRace;
    public event OnAction HandleGateHit;
    public event OnAction HandleGateMiss;
    public event OnAction HandleLapCompleted;
    public event OnAction HandleLapsCompleted;
    public event OnAction HandlePlayerCrash;
    public event OnAction HandleRacersSpawned;
    public event OnAction HandleRaceStart;
    public event OnAction HandleStartCountdown;
    public delegate void OnAction<T>(T inT);
    public event OnAction<int> HandlePlaceChanged;
    public event OnAction<int> HandleGateCountChanged;
    public event OnAction<string> HandleMessage;
    public event OnAction<Vector3> HandlePlayerCrashPos;

    /// <summary>
    /// Handlers receive the caller's variable by reference. A multicast event calls them in
    /// subscription order on that same variable, so a later handler sees, and can overwrite, an
    /// earlier handler's answer.
    /// </summary>
    public delegate void OnRequest<T>(ref T inT);
    public event OnRequest<int> HandleLapCountRequest;
    public event OnRequest<int> HandleGateCountRequest;
    public event OnRequest<int[]> HandleRacerPlacesRequest;
    public event OnRequest<float> HandleRaceDistanceRequest;

    public void FireEndRace()
    {
        if(HandleEndRace != null)
        {
            HandleEndRace();
        }
    }

    public void FireGateHit()
    {
        if(HandleGateHit != null)
        {
            HandleGateHit();
        }
    }

    public void FireGateMiss()
    {
        if(HandleGateMiss != null)
        {
            HandleGateMiss();
        }
    }

    public void FireLapCompleted()
    {
       if(HandleLapCompleted != null)
        {
            HandleLapCompleted();
        }
    }

    public void FireLapsCompleted()
    {
        if(HandleLapsCompleted != null)
        {
            HandleLapsCompleted();
        }
    }

    public void FireMessage(string inMessage)
    {
        if(HandleMessage != null)
        {
            HandleMessage(inMessage);
        }
    }

    public void FirePlayerCrash()
    {
        if(HandlePlayerCrash != null)
        {
            HandlePlayerCrash();
        }
    }

    public void FirePlayerCrashPos(Vector3 inPos)
    {
        if(HandlePlayerCrashPos != null)
        {
            HandlePlayerCrashPos(inPos);
        }
    }

    public void FireRacersSpawned()
    {
        if(HandleRacersSpawned != null)
        {
            HandleRacersSpawned();
        }
    }

    public void FirePlaceChanged(int inPlace)
    {
        if(HandlePlaceChanged != null)
        {
            HandlePlaceChanged(inPlace);
        }
    }

    public void FireRaceStart()
    {
        if(HandleRaceStart != null)
        {
            HandleRaceStart();
        }
    }

    public void FireStartCountdown()
    {
        if(HandleStartCountdown != null)
        {
            HandleStartCountdown();
        }
    }

    public void FireGateCountChanged(int inGateCount)
    {
        if(HandleGateCountChanged != null)
        {
            HandleGateCountChanged(inGateCount);
        }
    }

    /// <summary>
    /// Example: a caller sets a count to 0 and calls this. It keeps 0 if there is no subscriber;
    /// otherwise it reads whatever the handler wrote.
    /// </summary>
    public void RequestGateCount(ref int inCount)
    {
        if(HandleGateCountRequest != null)
        {
            HandleGateCountRequest(ref inCount);
        }
    }

    public void RequestLapCount(ref int inLaps)
    {
        if(HandleLapCountRequest != null)
        {
            HandleLapCountRequest(ref inLaps);
        }
    }
    
    /// <summary>
    /// The array reference itself is passed by ref, so a handler may either fill the caller's array
    /// or replace it with a new one. A null starting array stays null when no handler is
    /// subscribed.
    /// </summary>
    public void RequestRacerPlaces(ref int[] inPlaces)
    {
        if(HandleRacerPlacesRequest != null)
        {
            HandleRacerPlacesRequest(ref inPlaces);
        }
    }
    
    public void RequestRaceDistance(ref float inDistance)
    {
        if(HandleRaceDistanceRequest != null)
        {
            HandleRaceDistanceRequest(ref inDistance);
        }
    }

    void Awake()
    {
        sInstance = this;
        // Resources.Load returns null when no asset exists at that path, and Instantiate then
        // throws, so Awake depends on that prefab being present.
        Instantiate(Resources.Load("Game/Fx"));
    }

    void OnDestroy()
    {
        sInstance = null;
    }
}
