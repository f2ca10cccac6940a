/// <summary>
/// Each LateUpdate steers the racer back toward the path centre and switches to the race state once
/// it is within 1 unit of it. A true radar traffic check ends the frame first, and with no path
/// found the racer only turns forward.
/// </summary>
public class RacerAIStateRecover : VehicleAIState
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
		if (mCurrentPathPos.mDisToCenter < 1f)
		{
			mVehicleAI.FireChangeState(typeof(RacerAIStateRace));
			return;
		}
		// The goal is the offset centre point with zero distance, so steering aims straight at the
		// centre line.
		VehicleAIPath.Position goalPos = new VehicleAIPath.Position(true, 0f, mPathInfo.mCenterPos);
		mSteering.TurnOnPath(mPathInfo, mCurrentPathPos, goalPos, mConfig.mTurnSpeed);
	}
}
