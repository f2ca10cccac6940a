/*
 * On each late update, steers the AI racer along the path. It refreshes radar targets and path
 * info, lets the skill shift the lane offset, turns toward the path's center position, then runs
 * the traffic check. When no path info is found, it only turns forward and skips the rest.
 */
using UnityEngine;

public class RacerAIStateRace : VehicleAIState
{
    private RacerAISkill mSkill;

    protected override void Awake()
    {
        base.Awake();

        mSkill = GetComponent<RacerAISkill>();
    }

    private void LateUpdate()
    {
        mRadar.GetPlayerTargets(ref mRadarTargets);

        mPath.GetPathInfo(ref mPathInfo, mConfig.mCenterOffset);

        if (mPathInfo.mIsFound == false)
        {
            mSteering.TurnForward();
            return;
        }

        mSkill.AdjustCenterOffset(ref mConfig.mCenterOffset, 
                                  mPathInfo.mLeftPos, 
                                  mPathInfo.mRightPos, 
                                  mPathInfo.mCenterPosNoOffset,
                                  2.0f);

        mPath.GetPathPosition(ref mCurrentPathPos, mPathInfo, mTransform.position, mTransform.right, 0.0f);

        mGoalPathPos.mDisToCenter  = 0.0f;
        mGoalPathPos.mIsRightOfCenter = true;
        mGoalPathPos.mPos          = mPathInfo.mCenterPos;

        mSteering.TurnOnPath(mPathInfo, mCurrentPathPos, mGoalPathPos, mConfig.mTurnSpeed);

        mRadar.TrafficCheck(mRadarTargets);
    }
}
