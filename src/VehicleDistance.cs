/*
 * Adds up distance run along the track by reading each physics step's ground-hit V texture
 * coordinate. V runs from 0 to 1 along a track piece, and mTrackDistance is that piece's length,
 * so a change in V times the length gives the distance covered. When the ground switches to
 * another track piece, the rest of the old piece is credited before counting on the new one. The
 * running total answers Vehicle's distance query.
 */
using UnityEngine;

public class VehicleDistance : MonoBehaviour 
{
	private float mLastV;
	private float mTrackDistance;
	private float mDistance;
	private int mTrackId;
	private Vehicle mVehicle;
	private VehiclePhysics.GroundInfo mGroundInfo;

	private void Awake()
	{
		mVehicle = GetComponent<Vehicle>();

		mGroundInfo = new VehiclePhysics.GroundInfo();

		mVehicle.HandleDistanceRequest += OnDistanceRequest;
	}

	private void OnDistanceRequest( ref float inT )
	{
		inT = mDistance;
	}

	private void FixedUpdate()
	{
		float addDistance = 0f;
		// VehiclePhysics answers by handing over its own GroundInfo, so after the first call this
		// field shares that object.
		mVehicle.RequestGroundInfo( ref mGroundInfo );

		if( mGroundInfo.mTrack == null )
		{
			return;
		}

		if( mGroundInfo.mTrack.GetInstanceID() != mTrackId )
		{
			if( mLastV != 0f )
			{
				// Credits the unrun part of the piece being left: leaving at V 0.8 on a piece of
				// length 100 adds 20.
				mDistance += ( 1 - mLastV ) * mTrackDistance;
			}

			// Resetting to 0 means the first step on the new piece adds its whole V. Entering at
			// 0.02 adds 0.02 of the new length.
			mLastV = 0f;

			mTrackId = mGroundInfo.mTrack.GetInstanceID();

			mGroundInfo.mTrack.RequestDistance( ref mTrackDistance );
		}

		// Only forward progress in V counts, and moving backwards adds nothing.
		if( mGroundInfo.mUV.y > mLastV )
		{
			addDistance = mGroundInfo.mUV.y - mLastV;
		}
		else if( mGroundInfo.mUV.y < mLastV && mGroundInfo.mUV.y < 0.1f && mLastV > 0.9f )
		{
			// A jump from above 0.9 to below 0.1 is treated as crossing the 1-to-0 seam: 0.95 to
			// 0.03 adds 0.05 + 0.03 = 0.08.
			addDistance = 1-mLastV + mGroundInfo.mUV.y;
		}

		mDistance += addDistance * mTrackDistance;
		mLastV = mGroundInfo.mUV.y;	
	}
}
