/// <summary>
/// Steering state that brings a racer back toward the path centre once no traffic is detected,
/// handing control back to the race state when close enough.
/// </summary>
public class RacerAIStateRecover : VehicleAIState
{
	private RacerAISkill mSkill;

	public RacerAIStateRecover()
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
		// A true result means the radar has handled the traffic itself, so no path steering
		// happens this frame.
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
		// Within one unit of the centre line counts as recovered.
		if (this.mCurrentPathPos.mDisToCenter < 1f)
		{
			this.mVehicleAI.FireChangeState(typeof(RacerAIStateRace));
			return;
		}
		VehicleAIPath.Position goalPos = new VehicleAIPath.Position(true, 0f, this.mPathInfo.mCenterPos);
		this.mSteering.TurnOnPath(this.mPathInfo, this.mCurrentPathPos, goalPos, this.mConfig.mTurnSpeed);
	}
}
