/*
 * Registers each track in a static list by its mIndex and passes distance and track-line requests
 * to whichever handlers subscribe. Values go by reference so that the handler can fill them in.
 */
using UnityEngine;
using System.Collections.Generic;

public class Track : MonoBehaviour
{
    public delegate void OnRequest< T >( ref T inT );

    /////////////////////////////////////////////////////////////
    public static List< Track > sTracks;


    /////////////////////////////////////////////////////////////
    public int              mIndex;


    /////////////////////////////////////////////////////////////
    public event OnRequest< float >             HandleDistanceRequest;
    public event OnRequest< TrackLine.Info >    HandleTrackLineInfoRequest;


    public void RequestDistance( ref float inDistance )
    {
        // With no subscriber, the caller's value comes back unchanged.
        if ( HandleDistanceRequest != null )
        {
            HandleDistanceRequest( ref inDistance );
        }
    }
    public void RequestTrackLineInfo( ref TrackLine.Info inInfo )
    {
        if ( HandleTrackLineInfoRequest != null )
        {
            HandleTrackLineInfoRequest( ref inInfo );
        }
    }


    //static functions
    public static void AddTrack( Track inTrack, int inIndex )
    {
        if ( sTracks == null )
        {
            sTracks = new List< Track >();
        }

        if ( sTracks.Count < inIndex + 1 )
        {
            // Pads the list with nulls up to inIndex, so registering index 3 first leaves slots 0
            // to 2 empty until their tracks arrive.
            for ( int i = sTracks.Count; i < inIndex + 1; i++ )
            {
                sTracks.Add( null );
            }
        }

        if ( sTracks[ inIndex ] != null )
        {
            // After logging the error, the occupied slot is overwritten anyway.
            Debug.LogError( "Track: Index isn't setup!" );
        }
        sTracks[ inIndex ] = inTrack;
    }


    void Awake()
    {
        AddTrack( this, mIndex );
    }
    void OnDestroy()
    {
        // A track being destroyed leaves the registry; the others stay registered.
        if ( sTracks != null && sTracks[ mIndex ] == this )
        {
            sTracks[ mIndex ] = null;
        }
    }
}
