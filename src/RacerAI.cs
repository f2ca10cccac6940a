/*
 * Sets up an AI racer by adding its driving, rocket, skill and state components in Awake, and
 * passes skill levels and skill requests between them through events. RequestSkill leaves the
 * value unchanged when nothing is subscribed; RacerAISkill subscribes in its own Awake. When the
 * Game starts the race, the vehicle AI switches to the racing state.
 */
using UnityEngine;

public class RacerAI : MonoBehaviour
{
    public delegate void OnAction<T>(T inT);
    public event OnAction<RacerAISkill.Level> HandleSkillLevel;

    public delegate void OnRequest<T>(ref T inT);
    public event OnRequest<float> HandleSkillRequest;

    public void FireSkillLevel(RacerAISkill.Level inLevel)
    {
        if (HandleSkillLevel != null)
            HandleSkillLevel(inLevel);
    }

    public void RequestSkill(ref float inSkill)
    {
        if (HandleSkillRequest != null)
            HandleSkillRequest(ref inSkill);
    }

    private void Awake()
    {
        gameObject.AddComponent<VehicleAI>();

        gameObject.AddComponent<RacerAIRocket>();
        gameObject.AddComponent<RacerAISkill>();

        // VehicleAI states
        gameObject.AddComponent<RacerAIStateRace>();
        gameObject.AddComponent<RacerAIStateRecover>();
        gameObject.AddComponent<RacerAIStateTrafficLeft>();
        gameObject.AddComponent<RacerAIStateTrafficLeftRight>();
        gameObject.AddComponent<RacerAIStateTrafficRight>();

        var game = FindObjectOfType<Game>();
        game.HandleRaceStart += OnGameStart;
    }

    private void OnGameStart()
    {
        GetComponent<VehicleAI>().FireChangeState(typeof(RacerAIStateRace));
    }
}
