/*
 * Answers a Track's requests on behalf of the TrackLine children directly under it, and distance
 * comes from the first line. A track-line request that goes past V 1 carries the leftover distance
 * into the next registered track, wrapping to index 0. Otherwise it picks a line, either the
 * nearest to the query point or the one already used in this group, and lets that line fill the
 * Info.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackLineGroup : MonoBehaviour
{
    ////////////////////////////
    private int                 mID;
    private Track               mTrack;

    private TrackLine[]         mTrackLines;


    void Awake()
    {
        TrackLine trackLine;
        // The instance ID marks this group in Info, so a caller that returns to the same group
        // keeps its line.
        mID = GetInstanceID();
        mTrack = GetComponent< Track >();

        List< TrackLine > trackLines = new List< TrackLine >();
        for ( int i = 0; i < transform.childCount; i++ )
        {
            trackLine = transform.GetChild( i ).GetComponent< TrackLine >();
            if ( trackLine != null )
            {
                trackLines.Add( trackLine );
            }
        }
        mTrackLines         = trackLines.ToArray();


        mTrack.HandleTrackLineInfoRequest   +=  OnTrackLineInfoRequest;
        mTrack.HandleDistanceRequest        +=  OnDistanceRequest;
    }

    void OnDistanceRequest( ref float inT )
    {
        if ( mTrackLines != null && mTrackLines.Length > 0 )
        {
            inT = mTrackLines[ 0 ].mDistance;
        }
    }
    void OnTrackLineInfoRequest( ref TrackLine.Info inInfo )
    {
        //need to offset the info
        float trackOffsetDist = inInfo.mInOffsetDistance * mTrackLines[ 0 ].mVDistanceRatio;
        //need to go to the next track
        if ( inInfo.mInGroundV + trackOffsetDist > 1.0f )
        {
            // For example, with ratio 0.01, V 0.95 and offset 10, V would reach 1.05, so 5 units
            // are left over and the next track starts at V 0 with offset 5. This can chain through
            // several tracks.
            inInfo.mInOffsetDistance    -=  ( 1.0f - inInfo.mInGroundV ) / mTrackLines[ 0 ].mVDistanceRatio;
            inInfo.mInGroundV           =   0.0f;

            int nextTrackIndex          =   mTrack.mIndex + 1;
            if ( nextTrackIndex == Track.sTracks.Count )
            {
                nextTrackIndex = 0;
            }
            Track.sTracks[ nextTrackIndex ].RequestTrackLineInfo( ref inInfo );
            return;
        }



        //update new line index
        if ( inInfo.mInTrackLineGroupID != mID )
        {
            inInfo.mOutTrackLineIndex = 0;
            inInfo.mOutTrackLineGroupID = mID;

            if ( mTrackLines.Length > 1 )
            {
                Vector3 point = mTrackLines[ 0 ].GetPos( inInfo.mInGroundU, inInfo.mInGroundV );
                float[] distances = new float[ mTrackLines.Length ];
                for ( int i = 0; i < distances.Length; i++ )
                {
                    distances[ i ] = Vector3.Distance( point, mTrackLines[ i ].GetCenterPos( inInfo.mInGroundV ) );
                }

                float distance = distances[ 0 ];
                for ( int i = 1; i < distances.Length; i++ )
                {
                    if ( distances[ i ] < distance )
                    {
                        distance = distances[ i ];
                        inInfo.mOutTrackLineIndex = i;
                    }
                }
            }
        }
        else
        {
            inInfo.mOutTrackLineIndex       = inInfo.mInTrackLineIndex;
            inInfo.mOutTrackLineGroupID     = inInfo.mInTrackLineGroupID;
        }


        //find the correct line
        mTrackLines[ inInfo.mOutTrackLineIndex ].GetInfo( ref inInfo );
    }
}
