/*
 * Describes one lane of a track as control points in the U/V space of a NoMeshSmoothCollider
 * surface and turns a V position along the lane into centre, left and right surface positions.
 * GetSmoothedUV runs a Catmull-Rom spline over the points' U values, with the widths giving the
 * edges, and GetInfo moves V forward by a world distance using mVDistanceRatio.
 * OnSmoothColliderChanged measures that ratio from the surface, and OnDrawGizmos hooks it to the
 * collider's mesh-change event.
 */
using UnityEngine;

public class TrackLine : MonoBehaviour
{
    /// <summary>
    /// Passed by reference through Track and TrackLineGroup: the mIn fields carry the query, and
    /// the handlers fill in mIsFound and the mOut fields.
    /// </summary>
    public class Info
    {
        public bool         mIsFound;

        public float        mInOffsetDistance;
        public float        mInGroundU;
        public float        mInGroundV;
        public int          mInTrackLineIndex;
        public int          mInTrackLineGroupID;

        public int          mOutTrackLineIndex;
        public int          mOutTrackLineGroupID;
        public Vector3      mOutLeft;
        public Vector3      mOutRight;
        public Vector3      mOutCenter;
    }

    [System.Serializable]
    public class Point
    {
        public bool         mIsFoldout;

        /// <summary>
        /// Position along the track. Points must be in rising mV order with no two values equal,
        /// because a segment is found by the first larger mV and t divides by the gap between
        /// points.
        /// </summary>
        [Range( 0.0f, 1.0f )]
        public float        mV;
        /// <summary>
        /// Lateral position of the lane centre; the widths are added to it for the right edge and
        /// taken from it for the left.
        /// </summary>
        [Range( 0.0f, 1.0f )]
        public float        mU                  = 0.5f;
        [Range( 0.0f, 1.0f )]
        public float        mWidthLeft          = 1.0f;
        [Range( 0.0f, 1.0f )]
        public float        mWidthRight         = 1.0f;
        public int          mLineCount          = 20;
    }

    /////////////////////////////////////////////////////////////
    public Color            mColor              = Color.red;
    public float            mPointSize          = 0.5f;
    /// <summary>
    /// Only OnSmoothColliderChanged sets this and mDistance, and only OnDrawGizmos calls it, so
    /// play mode uses the values saved with the scene.
    /// </summary>
    public float            mVDistanceRatio;
    public float            mDistance;

    /////////////////////////////////////////////////////////////
    public NoMeshSmoothCollider mSmoothCollider;
    public Point[]              mPoints;

    /////////////////////////////////////////////////////////////
    private bool                mIsListeningForColChange;


    public void GetInfo( ref Info inInfo )
    {
        // The offset is in world units: with mVDistanceRatio 0.005, an offset of 1 moves V by
        // 0.005.
        inInfo.mInGroundV += ( inInfo.mInOffsetDistance * mVDistanceRatio );

        // If V is at or past the last point's mV, no segment matches, and mIsFound and the outputs
        // keep whatever values they held.
        for ( int i = 0; i < mPoints.Length - 1; i++ )
        {
            if ( inInfo.mInGroundV < mPoints[ i + 1 ].mV )
            {
                inInfo.mIsFound         = true;
                inInfo.mOutCenter       = mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inInfo.mInGroundV, 0 ) );
                inInfo.mOutLeft         = mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inInfo.mInGroundV, -1 ) );
                inInfo.mOutRight        = mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inInfo.mInGroundV, 1 ) );
                return;
            }
        }
    }
    public Vector3 GetCenterPos( float inV )
    {
        return mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inV, 0 ) );
    }
    public Vector3 GetPos( float inU, float inV )
    {
        return mSmoothCollider.GetCatmullSurfacePos( new Vector2( inU, inV ) );
    }
    public Vector2 GetSmoothedUV( float inV, int inOffset = 0 )
    {
        float t = 0.0f;
        Point point0, point1, point2, point3;
        Vector2 outUV = new Vector2( 0.0f, inV );

        for ( int i = 0; i < mPoints.Length - 1; i++ )
        {
            if ( inV <= mPoints[ i + 1 ].mV )
            {
                point0 = ( i == 0 ) ? mPoints[ 0 ] : mPoints[ i - 1 ];
                point1 = mPoints[ i ];
                point2 = mPoints[ i + 1 ];
                // The ends are clamped: the first segment reuses point 0 as its outer neighbour,
                // and the last segments reuse the final point.
                point3 = ( i + 2 >= mPoints.Length - 1 ) ? mPoints[ mPoints.Length - 1 ] : mPoints[ i + 2 ];
                // t is V's fraction of the segment; for example, V 0.3 between points at 0.2 and
                // 0.4 gives 0.5.
                t = ( inV - point1.mV ) / ( point2.mV - point1.mV );

                // Only x comes from the spline and y stays at inV. Offset 0 gives the centre, 1
                // gives the right edge (U + mWidthRight), and any other value gives the left edge
                // (U − mWidthLeft).
                if ( inOffset == 0 )
                {
                    outUV.x = NoSplineUtil.GetCatmullRom( t, 
                                    new Vector2( point0.mU, point0.mV ),
                                    new Vector2( point1.mU, point1.mV ),
                                    new Vector2( point2.mU, point2.mV ),
                                    new Vector2( point3.mU, point3.mV ) ).x;
                }
                else if ( inOffset == 1 )
                {
                    outUV.x = NoSplineUtil.GetCatmullRom( t, 
                                    new Vector2( point0.mU + point0.mWidthRight, point0.mV ),
                                    new Vector2( point1.mU + point1.mWidthRight, point1.mV ),
                                    new Vector2( point2.mU + point2.mWidthRight, point2.mV ),
                                    new Vector2( point3.mU + point3.mWidthRight, point3.mV ) ).x;
                }
                else
                {
                    outUV.x = NoSplineUtil.GetCatmullRom( t, 
                                    new Vector2( point0.mU - point0.mWidthLeft, point0.mV ),
                                    new Vector2( point1.mU - point1.mWidthLeft, point1.mV ),
                                    new Vector2( point2.mU - point2.mWidthLeft, point2.mV ),
                                    new Vector2( point3.mU - point3.mWidthLeft, point3.mV ) ).x;
                }

                return outUV;
            }
        }

        // A V beyond the last point falls through with U at 0.
        return outUV;
    }

    
    void OnDrawGizmos()
    {
        // Hooks the collider only once and works out the ratio right away, so the first gizmo pass
        // has a length before any mesh change.
        if ( ! mIsListeningForColChange && mSmoothCollider != null )
        {
            OnSmoothColliderChanged();
            mSmoothCollider.HandleMeshChanged   +=  OnSmoothColliderChanged;
            mIsListeningForColChange            =   true;
        }

        if ( mPoints == null || mPoints.Length == 0 || mSmoothCollider == null )
        {
            return;
        }


        Gizmos.color = mColor;
        for ( int i = 0; i < mPoints.Length; i++ )
        {
            // Filled spheres mark points whose foldout is open, and wire spheres mark the rest.
            if ( mPoints[ i ].mIsFoldout )
            {
                Gizmos.DrawSphere( mSmoothCollider.GetCatmullSurfacePos( new Vector2( mPoints[ i ].mU, mPoints[ i ].mV ) ), mPointSize );
            }
            else
            {
                Gizmos.DrawWireSphere( mSmoothCollider.GetCatmullSurfacePos( new Vector2( mPoints[ i ].mU, mPoints[ i ].mV ) ), mPointSize );
            }
        }

        Gizmos.color = mColor;
        for ( int i = 0; i < mPoints.Length - 1; i++ )
        {
            OnDrawLines( mPoints[ i ], mPoints[ i + 1 ], mPoints[ i ].mLineCount );
        }
    }



    void OnDrawLines( Point inPoint0, Point inPoint1, int inCount )
    {
        if ( mSmoothCollider == null )
        {
            return;
        }
        float v;


        Vector3 left, right, center;
        Vector3 lastLeft, lastRight, lastCenter;
        lastCenter  =   mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inPoint0.mV ) );
        lastLeft    =   mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inPoint0.mV, -1 ) );
        lastRight   =   mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( inPoint0.mV, 1 ) );
        for ( int i = 0; i < inCount; i++ )
        {
            // Samples run from inPoint0.mV to inPoint1.mV inclusive; the first sample equals the
            // start, so the first line drawn has zero length.
            v = Mathf.Lerp( inPoint0.mV, inPoint1.mV, (float)i / (float)( inCount - 1 ) );
            center  =   mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( v, 0 ) );
            left    =   mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( v, -1 ) );
            right   =   mSmoothCollider.GetCatmullSurfacePos( GetSmoothedUV( v, 1 ) );

            Gizmos.DrawLine( lastCenter, center );
            Gizmos.DrawLine( lastLeft, left );
            Gizmos.DrawLine( lastRight, right );

            lastCenter  =   center;
            lastLeft    =   left;
            lastRight   =   right;
        }
    }
    void OnSmoothColliderChanged()
    {
        //update V ratio
        int steps               = 100;
        float totalDistance     = 0.0f;
        float increaseV         = 1.0f / steps;
        float v                 = 0.0f;

        Vector3 lastCenter, center;
        // Walks the raw surface at U 0.5 in 100 equal V steps and adds up the chord lengths. The
        // ratio is the inverse, so a distance times the ratio gives V, and a 200-unit surface
        // gives 0.005 per unit.
        for ( int i = 0; i < steps; i++ )
        {
            lastCenter  = mSmoothCollider.GetCatmullSurfacePos( new Vector2( 0.5f, v ) );
            v          += increaseV;
            center      = mSmoothCollider.GetCatmullSurfacePos( new Vector2( 0.5f, v ) );

            totalDistance += Vector3.Distance( lastCenter, center );
        }
        mVDistanceRatio =   1.0f / totalDistance;

        mDistance       = totalDistance;
    }
}
