/// <summary>
/// Mirror of the left-traffic state for a racer detected on the right.
/// </summary>
public class RacerAIStateTrafficRight : VehicleAIState
{
	private RacerAISkill mSkill;

	public RacerAIStateTrafficRight()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.mSkill = base.GetComponent<RacerAISkill>();
	}

	private void LateUpdate()
	{
		this.mRadar.GetPlayerTargets(ref this.mRadarTargets);
		if (this.mRadar.TrafficCheck(this.mRadarTargets))
		{
			return;
		}
		this.mPath.GetPathInfo(ref this.mPathInfo, this.mConfig.mCenterOffset);
		if (!this.mPathInfo.mIsFound)
		{
			this.mSteering.TurnForward();
			return;
		}
		this.mSkill.AdjustCenterOffset(ref this.mConfig.mCenterOffset, this.mPathInfo.mLeftPos, this.mPathInfo.mRightPos, this.mPathInfo.mCenterPosNoOffset, 2f);
		this.mPath.GetPathPosition(ref this.mCurrentPathPos, this.mPathInfo, this.mTransform.position, this.mTransform.right, 0f);
		this.mPath.GetPathPosition(ref this.mGoalPathPos, this.mPathInfo, this.mRadarTargets.mRightTarget.mPos, this.mRadarTargets.mRightTarget.mRight, -this.mConfig.mSpacing);
		// A goal right of centre would cross the path, so the centre is used instead.
		if (this.mGoalPathPos.mIsRightOfCenter)
		{
			this.mGoalPathPos.mPos = this.mPathInfo.mCenterPos;
			this.mGoalPathPos.mDisToCenter = 0f;
		}
		this.mSteering.TurnOnPath(this.mPathInfo, this.mCurrentPathPos, this.mGoalPathPos, this.mConfig.mTurnSpeed);
	}
}
