/// <summary>
/// Each LateUpdate steers toward a point beside the left radar target, projected onto the path with
/// mSpacing added. It first runs the traffic check, path lookup and centre-offset adjustment, in
/// the same order as the recover state.
/// </summary>
public class RacerAIStateTrafficLeft : VehicleAIState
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
		mPath.GetPathPosition(ref mGoalPathPos, mPathInfo, mRadarTargets.mLeftTarget.mPos, mRadarTargets.mLeftTarget.mRight, mConfig.mSpacing);
		// If that projected point is not right of centre, the goal falls back to the centre point
		// with zero distance.
		if (!mGoalPathPos.mIsRightOfCenter)
		{
			mGoalPathPos.mPos = mPathInfo.mCenterPos;
			mGoalPathPos.mDisToCenter = 0f;
		}
		mSteering.TurnOnPath(mPathInfo, mCurrentPathPos, mGoalPathPos, mConfig.mTurnSpeed);
	}
}
