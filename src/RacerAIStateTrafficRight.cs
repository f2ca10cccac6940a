/// <summary>
/// Each LateUpdate steers toward a point beside the right radar target, projected onto the path
/// with mSpacing subtracted. It first runs the same traffic check, path lookup and centre-offset
/// adjustment as the other states.
/// </summary>
public class RacerAIStateTrafficRight : VehicleAIState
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
		if (mRadar.TrafficCheck(mRadarTargets))
		{
			return;
		}
		mPath.GetPathInfo(ref mPathInfo, mConfig.mCenterOffset);
		if (!mPathInfo.mIsFound)
		{
			mSteering.TurnForward();
			return;
		}
		mSkill.AdjustCenterOffset(ref mConfig.mCenterOffset, mPathInfo.mLeftPos, mPathInfo.mRightPos, mPathInfo.mCenterPosNoOffset, 2f);
		mPath.GetPathPosition(ref mCurrentPathPos, mPathInfo, mTransform.position, mTransform.right, 0f);
		mPath.GetPathPosition(ref mGoalPathPos, mPathInfo, mRadarTargets.mRightTarget.mPos, mRadarTargets.mRightTarget.mRight, -mConfig.mSpacing);
		// If that projected point is right of centre, the goal falls back to the centre point with
		// zero distance.
		if (mGoalPathPos.mIsRightOfCenter)
		{
			mGoalPathPos.mPos = mPathInfo.mCenterPos;
			mGoalPathPos.mDisToCenter = 0f;
		}
		mSteering.TurnOnPath(mPathInfo, mCurrentPathPos, mGoalPathPos, mConfig.mTurnSpeed);
	}
}
