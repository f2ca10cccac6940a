/*
 * Sets an AI racer's skill, a value from -1 to 1, from how far the racer is from a target gap to
 * the player. The target is a goal distance ahead of the player. Across the race it slides from a
 * start value to an end value, and each skill level picks both values. RacerAIRocket turns the
 * skill into thrust, and RacerAIStateRace turns it into lane offset through AdjustCenterOffset.
 */
using System.Collections;
using UnityEngine;

public class RacerAISkill : MonoBehaviour
{
    public enum Level
    {
        kHigh, kMed, kLow, kFollow
    }

    private float    mTotalDis;
    private float    mStartDisGoal;
    private float    mEndDisGoal;
    private float    mRaceDistance;
    private Vehicle  mPlayerVehicle;
    private Vehicle  mVehicle;

    private void Awake()
    {
        mVehicle = GetComponent<Vehicle>();
        var racerAI = GetComponent<RacerAI>();
        racerAI.HandleSkillRequest += OnSkillRequest;
        racerAI.HandleSkillLevel   += OnSkillLevel;
    }

    private IEnumerator Start()
    {
        var player = FindObjectOfType<Player>();
        mPlayerVehicle = player.GetComponent<Vehicle>();

        // Waits one frame before asking the Game for the race distance; until then that distance
        // stays 0.
        yield return null;

        var game = FindObjectOfType<Game>();
        game.RequestRaceDistance(ref mRaceDistance);
    }

    public void AdjustCenterOffset(ref float   inCenterOffset, 
                                             Vector3 inLeftPos, 
                                             Vector3 inRightPos,
                                             Vector3 inCenterPosNoOffset,
                                             float   inSpeed = 2.0f)
    {
        var skill = 0.0f;
        OnSkillRequest(ref skill);

        var disRight = Vector3.Distance(inCenterPosNoOffset, inRightPos);
        var disLeft  = Vector3.Distance(inCenterPosNoOffset, inLeftPos);

        // A zero distance is raised to a tiny value so the inverse below stays finite.
        if (disRight == 0.0f)
            disRight = 0.0001f;

        if (disLeft == 0.0f)
            disLeft = 0.0001f;

        // Speed falls as the distance grows: at speed 2 and a distance of 2, the offset moves 1
        // per second.
        var speedRight = inSpeed * (1.0f / disRight);
        var speedLeft  = inSpeed * (1.0f / disLeft);

        // Positive skill, meaning the racer is behind its goal, eases the offset toward 0 from
        // either side. Otherwise the offset rises when the right point is farther than the left,
        // falls when it isn't, and is clamped to -1..1.
        if (skill > 0.0f)
        {
            if (inCenterOffset >= 0.0f)
                inCenterOffset = Mathf.Clamp(inCenterOffset - speedRight * Time.deltaTime, 0.0f, 1.0f);
            else
                inCenterOffset = Mathf.Clamp(inCenterOffset + speedLeft  * Time.deltaTime, -1.0f, 0.0f);
        }
        else
        {
            if (disRight > disLeft)
            {
                if (inCenterOffset >= 0.0f)
                    inCenterOffset += speedRight * Time.deltaTime;
                else
                    inCenterOffset += speedLeft * Time.deltaTime;
            }
            else
            {
                if (inCenterOffset >= 0.0f)
                    inCenterOffset -= speedRight * Time.deltaTime;
                else
                    inCenterOffset -= speedLeft * Time.deltaTime;
            }

            inCenterOffset = Mathf.Clamp(inCenterOffset, -1.0f, 1.0f);
        }
    }

    private void OnSkillLevel(Level inLevel)
    {
        var maxDis = 10.0f;

        switch(inLevel)
        {
            case Level.kHigh:
                mStartDisGoal = maxDis;
                mEndDisGoal = 0.0f;
            break;

            case Level.kMed:
                mStartDisGoal = maxDis;
                mEndDisGoal   = -maxDis;
            break;

            case Level.kLow:
                mStartDisGoal = 0.0f;
                mEndDisGoal   = -maxDis * 2.0f;
            break;

            case Level.kFollow:
                mStartDisGoal = maxDis * 0.1f;
                mEndDisGoal   = -maxDis * 0.1f;
            break;
        }

        // For example, kMed spans 10 to -10, so mTotalDis is 20; kFollow gives 2.
        mTotalDis = mStartDisGoal - mEndDisGoal;
    }

    private void OnSkillRequest(ref float inSkill)
    {
        var playerVehicleDis = 0.0f;
        var vehicleDis = 0.0f;

        mVehicle.RequestDistance(ref vehicleDis);
        mPlayerVehicle.RequestDistance(ref playerVehicleDis);

        // Example at kMed: halfway through the race the goal is 0, so a racer 5 behind the player
        // gets a skill of (5 + 0) / 20 = 0.25.
        var percent   = Mathf.Clamp(vehicleDis / mRaceDistance, 0.0f, 1.0f);
        var disGoal   = Mathf.Lerp(mStartDisGoal, mEndDisGoal, percent);

        inSkill = Mathf.Clamp((playerVehicleDis + disGoal - vehicleDis) / mTotalDis, -1.0f, 1.0f);
    }
}
