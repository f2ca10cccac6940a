/*
 * Fits the track's visible mesh to a TrackLine. Save copies UVs from the collider mesh onto
 * matching visible vertices, shifts U so the lane centre sits at 0.5, and works out how many times
 * the texture repeats along the measured length. That repeat count is saved with the component,
 * and Awake applies it to the renderer's material at run time.
 */
using UnityEngine;
using Gamelogic.Extensions;

public class TrackVis : MonoBehaviour
{
    public TrackLine    mTrackLine;
    public int          mTileDistance = 100;

    [HideInInspector][SerializeField]
    private float       mTile;

    [HideInInspector][SerializeField]
    private Vector2[]   mStartUVs;


    void Awake()
    {
        MeshRenderer vis = transform.FindChild( "Vis" ).GetComponent< MeshRenderer >();
        // material gives this renderer its own copy, whereas SetTile changes the shared asset.
        vis.material.SetTextureScale( "_MainTex", new Vector2( 1.0f, mTile ) );
    }


    public void Save()
    {
        SetUVs();
        SetTile();
    }
    private void SetUVs()
    {
        if ( mTrackLine == null )
        {
            return;
        }

        Mesh visMesh            = transform.FindChild( "Vis" ).GetComponent< MeshFilter >().sharedMesh;
        Vector3[]    visVerts   = visMesh.vertices;
        Vector2[]    visUVs     = visMesh.uv;
        
        if ( mStartUVs == null )
        {
            mStartUVs = visUVs;
        }

        Mesh colMesh            = transform.FindChild( "Col" ).GetComponent< MeshCollider >().sharedMesh;
        Vector3[]    colVerts   = colMesh.vertices;
        Vector2[]    colUVs     = colMesh.uv;
        
        for ( int i = 0; i < visVerts.Length; i++ )
        {
            for ( int j = 0; j < colVerts.Length; j++ )
            {
                // Unity's Vector3 equality is approximate and the first matching collider vertex
                // wins; unmatched vertices keep their own UV.
                if ( visVerts[ i ] == colVerts[ j ] )
                {
                    visUVs[ i ] = colUVs[ j ];
                    break;
                }
            }
        }

        for ( int i = 0; i < visUVs.Length; i++ )
        {
            // Centres U on the lane: if the smoothed centre at that V is 0.6, the UV's x drops by
            // 0.1.
            visUVs[ i ].x -= ( mTrackLine.GetSmoothedUV( visUVs[ i ].y ).x - 0.5f );
        }
        visMesh.uv = visUVs;
    }
    public void SetTile()
    {
        float totalDist = 0.0f;
        Vector3 lastCenter, center;
        
        // All 100 steps are added, so the length runs from V = 0 to 1.
        for ( int j = 1; j <= 100; j++ )
        {
            lastCenter  =  mTrackLine.GetCenterPos( (float)( j - 1 ) / 100.0f );
            center      =  mTrackLine.GetCenterPos( (float)( j     ) / 100.0f );

            totalDist += Vector3.Distance( lastCenter, center );
        }
        // For example, a 450-unit line with mTileDistance 100 repeats the texture 4.5 times along
        // V.
        mTile = totalDist / mTileDistance;


        MeshRenderer vis = transform.FindChild( "Vis" ).GetComponent< MeshRenderer >();
        vis.sharedMaterial.SetTextureScale( "_MainTex", new Vector2( 1.0f, mTile ) );
    }
}
