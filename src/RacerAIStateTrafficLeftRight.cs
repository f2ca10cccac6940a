/// <summary>
/// Each LateUpdate projects both radar targets onto the path, the left with +mSpacing and the right
/// with -mSpacing, and picks a single steering goal from the side of centre each projection lands
/// on.
/// </summary>
public class RacerAIStateTrafficLeftRight : VehicleAIState
{
	private RacerAISkill mSkill;

	/// <summary>
	/// Filled each frame by GetPathPosition; both are created once in Awake.
	/// </summary>
	private VehicleAIPath.Position mLeftTargetPathPos;

	private VehicleAIPath.Position mRightTargetPathPos;

	protected override void Awake()
	{
		base.Awake();
		mLeftTargetPathPos = new VehicleAIPath.Position();
		mRightTargetPathPos = new VehicleAIPath.Position();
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
		mPath.GetPathPosition(ref mLeftTargetPathPos, mPathInfo, mRadarTargets.mLeftTarget.mPos, mRadarTargets.mLeftTarget.mRight, mConfig.mSpacing);
		mPath.GetPathPosition(ref mRightTargetPathPos, mPathInfo, mRadarTargets.mRightTarget.mPos, mRadarTargets.mRightTarget.mRight, -mConfig.mSpacing);
		// Left projection not right of centre and right projection right of centre: aim for the
		// centre point.
		if (!mLeftTargetPathPos.mIsRightOfCenter && mRightTargetPathPos.mIsRightOfCenter)
		{
			mGoalPathPos.mDisToCenter = 0f;
			mGoalPathPos.mIsRightOfCenter = true;
			mGoalPathPos.mPos = mPathInfo.mCenterPos;
		}
		else if (mLeftTargetPathPos.mIsRightOfCenter || mRightTargetPathPos.mIsRightOfCenter)
		{
			mGoalPathPos.mDisToCenter = mLeftTargetPathPos.mDisToCenter;
			mGoalPathPos.mIsRightOfCenter = mLeftTargetPathPos.mIsRightOfCenter;
			mGoalPathPos.mPos = mLeftTargetPathPos.mPos;
		}
		else
		{
			mGoalPathPos.mDisToCenter = mRightTargetPathPos.mDisToCenter;
			mGoalPathPos.mIsRightOfCenter = mRightTargetPathPos.mIsRightOfCenter;
			mGoalPathPos.mPos = mRightTargetPathPos.mPos;
		}
		// Turn speed is fixed at 1 here instead of mConfig.mTurnSpeed.
		mSteering.TurnOnPath(mPathInfo, mCurrentPathPos, mGoalPathPos, 1f);
	}
}
