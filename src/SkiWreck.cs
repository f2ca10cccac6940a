/*
 * Gives only the player's ski a wreck. The Ski/Wreck prefab is created when the vehicle is set,
 * and on death the Vis child and the velocity are handed to it while a coroutine feeds the wreck's
 * position back to the vehicle each frame. The ski's material can arrive before or after the wreck
 * exists, so it is cached and passed on in either order.
 */
using UnityEngine;
using System.Collections;

public class SkiWreck : MonoBehaviour
{
    private bool            mIsPlayer;
    private Material        mMaterial;
    private Transform       mTransform;
    private Vehicle         mVehicle;
    private Vector3         mLastPos;
    private Wreck           mWreck;

    void Awake()
    {
        mTransform          =   transform;

        VehicleVis vVis     =   GetComponent< VehicleVis >();
        vVis.HandleSetVehicle   +=  OnSetVehicle;

        Ski ski             =   GetComponent< Ski >();
        ski.HandleMaterialSet   +=  OnMaterialSet;
    }
    void OnDeath( Vector3 inVel )
    {
        mWreck.FireWreck( transform.FindChild( "Vis" ), inVel );
        StartCoroutine( UpdateVehicleTransform() );
    }
    void OnMaterialSet( Material inT )
    {
        if ( mWreck != null )
        {
            mWreck.FireMaterial( inT );
        }
        else
        {
            // There is no wreck yet, so the material is kept until OnSetVehicle creates one.
            mMaterial = inT;
        }
    }
    void OnSetVehicle( Vehicle inVehicle )
    {
        if ( inVehicle.GetComponent< Player >() != null )
        {
            mIsPlayer = true;
        }

        mVehicle = inVehicle;
        if ( mIsPlayer )
        {
            GameObject go =   Object.Instantiate( Resources.Load( "Ski/Wreck" ) ) as GameObject;
            mVehicle.HandleDeath        +=  OnDeath;
            mWreck =   go.GetComponent< Wreck >();

            //lets check for possible callings out of sync
            if ( mMaterial != null )
            {
                mWreck.FireMaterial( mMaterial );
            }
        }
    }
    IEnumerator UpdateVehicleTransform()
    {
        Vector3 pos = Vector3.zero;
        // Runs every frame for as long as the coroutine lives and reuses the ski's current
        // rotation.
        while ( true )
        {
            mWreck.RequestPosition( ref pos );
            mVehicle.FireTransformUpdated( pos, transform.rotation );
            yield return null;
        }
    }
}
