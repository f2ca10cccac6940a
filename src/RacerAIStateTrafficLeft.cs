/// <summary>
/// Steers past a racer detected on the left while staying on the path.
/// </summary>
public class RacerAIStateTrafficLeft : VehicleAIState
{
	private RacerAISkill mSkill;

	public RacerAIStateTrafficLeft()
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
		// Positive spacing keeps the goal that distance to the side of the left target.
		this.mPath.GetPathPosition(ref this.mGoalPathPos, this.mPathInfo, this.mRadarTargets.mLeftTarget.mPos, this.mRadarTargets.mLeftTarget.mRight, this.mConfig.mSpacing);
		// A goal left of centre would cut across the path, so the centre is used instead.
		if (!this.mGoalPathPos.mIsRightOfCenter)
		{
			this.mGoalPathPos.mPos = this.mPathInfo.mCenterPos;
			this.mGoalPathPos.mDisToCenter = 0f;
		}
		this.mSteering.TurnOnPath(this.mPathInfo, this.mCurrentPathPos, this.mGoalPathPos, this.mConfig.mTurnSpeed);
	}
}
