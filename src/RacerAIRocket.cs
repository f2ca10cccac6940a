/*
 * Drives an AI racer's rocket thrust: one boost at race start, one per finish-line crossing while
 * stages remain, and a skill adjustment every tenth of a second. mStageCount starts at the Game's
 * lap count, and the race start uses up one stage. UpdateAccel adds up to 10 thrust for positive
 * skill and takes off up to 10 for negative skill, on top of the staged base thrust.
 */
using System.Collections;
using UnityEngine;

public class RacerAIRocket : MonoBehaviour
{
    private const float kSkillThrust   = 10.0f;
    private const float kSkillDrag     = -10.0f;
    private       int   mStageCount;
    private RacerAI     mRacerAI;
    private Vehicle     mPlayerVehicle;
    private Vehicle     mVehicle;
    private WaitForSeconds mWait;
    private float       mThrust = PlayerRocket.kBaseThrust;

    private void Awake()
    {
        mRacerAI = GetComponent<RacerAI>();
        mWait     = new WaitForSeconds(0.1f);

        mVehicle = GetComponent<Vehicle>();
        mVehicle.HandleEnterItemTrigger += OnEnterItemTrigger;

        var game = FindObjectOfType<Game>();
        game.HandleRaceStart += OnGameStart;
    }

    private void Start()
    {
        var player = FindObjectOfType<Player>();
        mPlayerVehicle = player.GetComponent<Vehicle>();

        var game = FindObjectOfType<Game>();
        game.RequestLapCount(ref mStageCount);
    }

    private void OnEnterItemTrigger(ItemTrigger inT)
    {
        if (inT.mType != ItemTrigger.Type.kFinish)
            return;

        if (mStageCount <= 0)
            return;

        mThrust += PlayerRocket.sStageThrust;
        // Thrust stays between 0 and PlayerRocket.kMaxThrust however many stages add to it.
        mThrust = Mathf.Clamp(mThrust, 0.0f, PlayerRocket.kMaxThrust);
        mVehicle.FireSetThrust(mThrust);
        mVehicle.FireRocketBoost();

        mStageCount--;
    }

    private void OnGameStart()
    {
        mStageCount--;

        mThrust = PlayerRocket.kBaseThrust + PlayerRocket.sStageThrust;
        mVehicle.FireSetThrust(mThrust);
        mVehicle.FireRocketBoost();

        StartCoroutine(UpdateAccel());
    }

    private IEnumerator UpdateAccel()
    {
        while (enabled)
        {
            // The skill starts at 0, so it stays neutral if no handler answers the request.
            var skill = 0.0f;
            mRacerAI.RequestSkill(ref skill);

            var thrust = mThrust;
            if (skill >= 0.0f)
                thrust += NoMathFx.Lerp(0.0f, kSkillThrust, skill);
            else
                thrust += NoMathFx.Lerp(0.0f, kSkillDrag, Mathf.Abs(skill));
            
            mVehicle.FireSetThrust(thrust);

            yield return mWait;
        }
    }
}
