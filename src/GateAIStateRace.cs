/*
 * Steers an AI vehicle along the path's center line. Each LateUpdate it looks up path info and
 * steers toward the path's center position, or turns straight ahead when no path is found.
 */
using UnityEngine;

public class GateAIStateRace : VehicleAIState 
{

	private static float sOffset = 0.5f;
	protected override void Awake()
	{
		base.Awake();
	}

	private void LateUpdate()
	{
		// The configured offset is forced to zero before the lookup, so GetPathInfo always works
		// from the center line.
		if(mConfig.mCenterOffset != 0 )
			mConfig.mCenterOffset = 0;

		mPath.GetPathInfo(ref mPathInfo, mConfig.mCenterOffset);
		if(mPathInfo.mIsFound == false)
		{
			mSteering.TurnForward();
			return;
		}

		mPath.GetPathPosition(ref mCurrentPathPos, mPathInfo, mTransform.position, mTransform.right, 0);

		mGoalPathPos.mDisToCenter = 0.0f;
		mGoalPathPos.mIsRightOfCenter = true;
		mGoalPathPos.mPos = mPathInfo.mCenterPos;
		
		mSteering.TurnOnPath(mPathInfo, mCurrentPathPos, mGoalPathPos, mConfig.mTurnSpeed);
	}
}
