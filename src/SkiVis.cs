/*
 * Builds the ski's visual once its vehicle is set: it instantiates the Ski/Vis prefab under this
 * object, shows the Shadow child only while the vehicle is grounded, and paints every renderer
 * under the Ski child with the racer's body material before raising the material-set and
 * vis-loaded events on Ski.
 */
using UnityEngine;
using Gamelogic.Extensions;

public class SkiVis : MonoBehaviour
{
    private GameObject mShadowGo;

    /// <summary>
    /// The next opponent slot to read a body material from; each non-player ski takes one and moves
    /// it on, and any SkiVis that is destroyed resets it to 1.
    /// </summary>
    public static int sIndex = 1;


    void Awake()
    {
        VehicleVis vVis = GetComponent< VehicleVis >();
        vVis.HandleSetVehicle += OnSetVehicle;
    }
    void OnDestroy()
    {
        sIndex = 1;
    }
	void OnIsGrounded( bool inT )
    {
        if ( inT )
        {
            mShadowGo.SetActive( true );
        }
        else
        {
            mShadowGo.SetActive( false );
        }
    }
    void OnSetVehicle( Vehicle inVehicle )
    {
        Object visObj    = Resources.Load( "Ski/Vis" );
        GameObject visGo = Object.Instantiate( visObj ) as GameObject;
        Ski ski      = GetComponent< Ski >();
        Material mat;
        visGo.name = "Vis";

        visGo.transform.parent = transform;
        visGo.transform.position = transform.position;
        visGo.transform.rotation = transform.rotation;
        // Lifts the vis 0.15 units along the ski's own up axis.
        visGo.transform.Translate( 0.0f, 0.15f, 0.0f );

        mShadowGo = visGo.transform.FindChild( "Shadow" ).gameObject;
        inVehicle.HandleIsGrounded += OnIsGrounded;

        if ( inVehicle.GetComponent< Player >() != null )
        {
            mat = SkiMaterials.GetRacerBodyMat( 0 );
        }
        else
        {
            mat = SkiMaterials.GetRacerBodyMat( sIndex );
            sIndex++;
        }

        SetMat( visGo.transform.FindChild( "Ski" ), mat );
        ski.FireMaterialSet( mat );
        ski.FireVisLoaded();
    }
    void SetMat( Transform inTrans, Material inMat )
    {
        MeshRenderer renderer = inTrans.GetComponent< MeshRenderer >();
        if ( renderer != null )
        {
            renderer.material = inMat;
        }

        for ( int i = 0; i < inTrans.childCount; i++ )
        {
            SetMat( inTrans.GetChild( i ), inMat );
        }
    }
}
