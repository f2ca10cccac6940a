/// <summary>
/// Steers between racers detected on both sides.
/// </summary>
public class RacerAIStateTrafficLeftRight : VehicleAIState
{
	private RacerAISkill mSkill;

	private VehicleAIPath.Position mLeftTargetPathPos;

	private VehicleAIPath.Position mRightTargetPathPos;

	public RacerAIStateTrafficLeftRight()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.mLeftTargetPathPos = new VehicleAIPath.Position();
		this.mRightTargetPathPos = new VehicleAIPath.Position();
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
		this.mPath.GetPathPosition(ref this.mLeftTargetPathPos, this.mPathInfo, this.mRadarTargets.mLeftTarget.mPos, this.mRadarTargets.mLeftTarget.mRight, this.mConfig.mSpacing);
		// Spacing is negated so the goal sits on the opposite side of the right target from the
		// left one.
		this.mPath.GetPathPosition(ref this.mRightTargetPathPos, this.mPathInfo, this.mRadarTargets.mRightTarget.mPos, this.mRadarTargets.mRightTarget.mRight, -this.mConfig.mSpacing);
		// Left goal left of centre and right goal right of centre means the gap spans the centre,
		// so aim straight for it.
		if (!this.mLeftTargetPathPos.mIsRightOfCenter && this.mRightTargetPathPos.mIsRightOfCenter)
		{
			this.mGoalPathPos.mDisToCenter = 0f;
			this.mGoalPathPos.mIsRightOfCenter = true;
			this.mGoalPathPos.mPos = this.mPathInfo.mCenterPos;
		}
		else if (this.mLeftTargetPathPos.mIsRightOfCenter || this.mRightTargetPathPos.mIsRightOfCenter)
		{
			this.mGoalPathPos.mDisToCenter = this.mLeftTargetPathPos.mDisToCenter;
			this.mGoalPathPos.mIsRightOfCenter = this.mLeftTargetPathPos.mIsRightOfCenter;
			this.mGoalPathPos.mPos = this.mLeftTargetPathPos.mPos;
		}
		else
		{
			this.mGoalPathPos.mDisToCenter = this.mRightTargetPathPos.mDisToCenter;
			this.mGoalPathPos.mIsRightOfCenter = this.mRightTargetPathPos.mIsRightOfCenter;
			this.mGoalPathPos.mPos = this.mRightTargetPathPos.mPos;
		}
		// Turn speed here is a fixed 1 rather than the configured value.
		this.mSteering.TurnOnPath(this.mPathInfo, this.mCurrentPathPos, this.mGoalPathPos, 1f);
	}
}
