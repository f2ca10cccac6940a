/*
 * Spawns one race using this object's children as start points. The player ski comes first,
 * followed by one of three setups: gate vehicles laid along the tracks, a single follower in
 * tutorial mode, or a field of AI skiers with tiered skill. Each spawned vehicle takes one card
 * from a NoMathDeck of child indices, and after spawning the code raises HandleRacersSpawned and
 * then notifies Game.sInstance.
 */
using UnityEngine;
using System.Collections.Generic;
using Gamelogic.Extensions;


public class SpawnRacers : MonoBehaviour
{
    public delegate void OnAction();

    //////////////////////////////////////////////////////////////////
    public event OnAction       HandleRacersSpawned;

    //////////////////////////////////////////////////////////////////
    public bool                 mIsTutorialCheck;
    public int                  mCountOverride;
    public Transform            mTutorialTrans0;
    public Transform            mTutorialTrans1;


    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        for ( int i = 0; i < transform.childCount; i++ )
        {
            Gizmos.DrawSphere( transform.GetChild( i ).position, 0.5f );
        }
    }
    void Start()
    {
        bool isTutorial = false;

        Object skiObj        = Resources.Load( "Ski/Vehicle" );
        Object gateObj          = Resources.Load( "Gate/Vehicle" );

        GameObject skiGo;
        int index;
        // One child is reserved for the player, so 10 start points give 9 opponents.
        int childCount = transform.childCount - 1;

        NoMathDeck deck = new NoMathDeck( transform.childCount, 1.0f );


        //tutorial check
        if ( mIsTutorialCheck )
        {
            // The tutorial layout is used only when this check is enabled and either tutorial flag
            // is still unset.
            if ( ! RaceSchedule.isTutorialRaceShown || ! RaceSchedule.isTutorialGateShown )
            {
                isTutorial = true;
            }
        }

        index = deck.GetCard( true );
        skiGo = Object.Instantiate( skiObj ) as GameObject;
        // In tutorial mode the drawn card is still used up, but the player starts at
        // mTutorialTrans0 instead.
        skiGo.transform.position = isTutorial ? mTutorialTrans0.position : transform.GetChild( index ).position;
        skiGo.transform.forward = transform.forward;
        skiGo.AddComponent< Player >();

        if ( mCountOverride != 0 )
        {
            // The override can only lower the count: with 9 available, 5 gives 5 and 20 gives 9.
            childCount = Mathf.Min( mCountOverride, childCount );
        }

        if ( GameRace.sIsGate )
        {
            List< Vehicle > gates = new List< Vehicle >();

            for ( int i = 0; i < childCount; i++ )
            {
                index   =   deck.GetCard( true );
                skiGo   =   Object.Instantiate( gateObj ) as GameObject;

                gates.Add( skiGo.GetComponent< Vehicle >() );
                skiGo.transform.position    = transform.GetChild( index ).position;
                skiGo.transform.forward     = transform.forward;
            }

            // The gates first take start-point positions, and BuildGates then moves each one onto
            // the tracks.
            BuildGates( gates );
        }
        else if ( isTutorial )
        {
            skiGo = Object.Instantiate( skiObj ) as GameObject;
            skiGo.transform.position    = mTutorialTrans1.position;
            skiGo.transform.forward     = transform.forward;
            RacerAI ai = skiGo.AddComponent< RacerAI >();
            ai.FireSkillLevel( RacerAISkill.Level.kFollow );
        }
        else
        {
            for ( int i = 0; i < childCount; i++ )
            {
                index               =   deck.GetCard( true );
                skiGo               =   Object.Instantiate( skiObj ) as GameObject;

                skiGo.transform.position    = transform.GetChild( index ).position;
                skiGo.transform.forward     = transform.forward;
                RacerAI ai = skiGo.AddComponent< RacerAI >();
                // With 9 opponents, draws 0 to 2 get kHigh, 3 to 5 get kMed, 6 and 7 get kLow, and
                // the ninth gets kFollow.
                if ( i < 3 )
                {
                    ai.FireSkillLevel( RacerAISkill.Level.kHigh );
                }
                else if ( i < 6 )
                {
                    ai.FireSkillLevel( RacerAISkill.Level.kMed );
                }
                else if ( i < 8 )
                {
                    ai.FireSkillLevel( RacerAISkill.Level.kLow );
                }
                else
                {
                    ai.FireSkillLevel( RacerAISkill.Level.kFollow );
                }
            }
        }


        if ( HandleRacersSpawned != null )
        {
            HandleRacersSpawned();
        }
        Game.sInstance.FireRacersSpawned();
    }
    /// <summary>
    /// Sorts every Track in the scene by mIndex, then spaces the gates evenly over the combined
    /// length counted in whole tracks, placing each at the track centre (U 0.5) and turning it to
    /// face across the track.
    /// </summary>
    private void BuildGates( List< Vehicle > inVehicles )
    {
        //get the tracks in the order of their index
        float d;
        float trackD;
        bool isInserted;
        int currentTrack;

        List< Track > orderedTracks     = new List< Track >();
        Track[] tracks                  = Object.FindObjectsOfType< Track >();
        TrackLine.Info info             = new TrackLine.Info();
        // Needs at least one Track in the scene, because tracks[0] is read without a check.
        orderedTracks.Add( tracks[ 0 ] );
        for ( int i = 1; i < tracks.Length; i++ )
        {
            isInserted = false;
            for ( int j = 0; j < orderedTracks.Count; j++ )
            {
                // Insertion sort: each track goes before the first one with a larger mIndex, so
                // tracks with equal indices stay after the earlier ones in the order they were
                // found.
                if ( tracks[ i ].mIndex < orderedTracks[ j ].mIndex )
                {
                    isInserted = true;
                    orderedTracks.Insert( j, tracks[ i ] );
                    break;
                }
            }

            if ( ! isInserted )
            {
                orderedTracks.Add( tracks[ i ] );
            }
        }


        //distrbute the gates in each of the curves
        d               = 1.0f / ( inVehicles.Count + 1.0f ) * orderedTracks.Count;
        trackD          = d;

        // d is the spacing in tracks. With 3 tracks and 5 gates, d = 3 / 6 = 0.5, so trackD runs
        // 0.5, 1.0, 1.5, 2.0, 2.5: track 0 at V 0.5, track 1 at V 0 and 0.5, and track 2 at V 0
        // and 0.5. The largest value, n × count / (n + 1), keeps the integer part below the track
        // count.
        for ( int i = 0; i < inVehicles.Count; i++ )
        {
            currentTrack                = (int)trackD;
            info.mInGroundU             = 0.5f;
            info.mInGroundV             = (trackD - currentTrack);
            info.mInOffsetDistance      = 1.0f;
            orderedTracks[ currentTrack ].RequestTrackLineInfo( ref info );
            inVehicles[ i ].transform.position = info.mOutCenter;
            // Points forward from the centre toward the right edge, so the gate lies across the
            // course.
            inVehicles[ i ].transform.rotation = Quaternion.LookRotation( Vector3.Normalize( info.mOutRight - info.mOutCenter ), Vector3.up );
            trackD += d;
        }
    }
}
