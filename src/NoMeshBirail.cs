/*
 * Builds a mesh swept between two rail splines. A profile spline is placed on each rail, the two
 * placements are blended across the profile, and the result is written into this object's
 * MeshFilter shared mesh. Build takes rail and profile samples either from the splines'
 * precomputed line points or by resampling to mRows by mColums. It fills a row-major vertex grid
 * with one row per rail sample and one column per profile sample, then derives triangles, averaged
 * face normals, length-based UVs and black vertex colors. OnValidate and spline changes only raise
 * mIsRebuild, and the actual Build runs on the next OnDrawGizmos call or from the Build context
 * menu.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class NoMeshBirail : MonoBehaviour
{
    /// <summary>
    /// Chooses where samples come from. kLinePoints takes the splines' line.points and
    /// line.rotations as they are, so the grid size follows their lengths; kUserDefined resamples
    /// to mRows rail samples and mColums profile samples.
    /// </summary>
    public enum Type
    {
        kLinePoints,
        kUserDefined
    }
    public Type                 mType;
    public NoSpline         mInsideSpline;
    public NoSpline         mOutsideSpline;
    public NoSpline         mProfileSpline;
    /// <summary>
    /// Rail sample count (grid rows) and profile sample count (grid columns), used by kUserDefined
    /// only; OnValidate keeps both at 3 or more.
    /// </summary>
    public int              mRows = 3;
    public int              mColums = 3;
    public string           mSavePath = "Assets/";

    /// <summary>
    /// Set by OnValidate or by a changed spline, and cleared by OnDrawGizmos just before it calls
    /// Build, so several changes between gizmo passes cause a single rebuild.
    /// </summary>
    private bool            mIsRebuild;

    /// <summary>
    /// Picks the diagonal that splits each grid quad: kLeftRight cuts along right to down,
    /// kRightLeft along index to downright.
    /// </summary>
    private enum TriangleDir
    {
        kLeftRight,
        kRightLeft
    };

    [ContextMenu("Build")]
    void Build()
    {
        // All three splines are needed; if any is missing, the existing mesh is left untouched.
        if (mInsideSpline == null || mOutsideSpline == null || mProfileSpline == null) return;

        // Both rails are sampled pairwise by index, so they must have the same control point
        // count. Once the counts are equal, the second test rejects rails with fewer than two
        // points, which have no segment to sample.
        if(mInsideSpline.points.Count != mOutsideSpline.points.Count ||
            (mInsideSpline.points.Count < 2 && mOutsideSpline.points.Count < 2))
        {
            return;
        }

        // In line-point mode the rows come from the inside rail's line, while the outside line is
        // read at the same indices, so their lengths must match.
        if(mType == Type.kLinePoints && mInsideSpline.line.points.Length != mOutsideSpline.line.points.Length)
        {
            return;
        }

        // These are fixed here, so only the non-clockwise kRightLeft case below is taken: each
        // quad becomes (index, downright, right) and (index, down, downright).
        bool isClockWise = false;
        TriangleDir triangleDir = TriangleDir.kRightLeft;

        Quaternion[] pathRotations = null;
        Quaternion[] pathOutsideRotations = null;
        Quaternion[] profileRotations = null;
        Vector3[] pathPoints = null;
        Vector3[] pathOutsidePoints = null;
        Vector3[] profilePoints = null;
        int rows = 0, cols = 0;
        Vector3 profileToPathPointDiff;
        Vector3 profileToPathOutsidePointDiff;

        switch (mType)
        {
            case Type.kLinePoints:
                rows = mInsideSpline.line.points.Length;
                cols = mProfileSpline.line.points.Length;

                profilePoints = mProfileSpline.line.points;
                profileRotations = mProfileSpline.line.rotations;

                profileToPathPointDiff = mProfileSpline.transform.position - mProfileSpline.line.points[mProfileSpline.line.points.Length - 1];

                pathPoints = mInsideSpline.line.points;
                pathRotations = mInsideSpline.line.rotations;
                profileToPathOutsidePointDiff = mProfileSpline.transform.position - mProfileSpline.line.points[0];
                pathOutsidePoints = mOutsideSpline.line.points;
                pathOutsideRotations = mOutsideSpline.line.rotations;
                break;
            case Type.kUserDefined:
                rows = mRows;
                cols = mColums;
                // The profile is resampled to cols points with rotations, and both rails are
                // resampled together by averaged distance.
                NoSplineUtil.GetPointsAndRotations(mProfileSpline, cols, out profilePoints, out profileRotations, 50);
                GetUserDefinedRailPointsAndRotations(out pathOutsidePoints, out pathPoints, out pathOutsideRotations, out pathRotations);
                break;
        }

        // These offsets move the profile so that its last point sits at the profile transform's
        // position for the inside rail, and its first point sits there for the outside rail;
        // GetPos then rotates each offset point into the rail's frame. Example: profile points
        // (0,0,0) to (2,0,0) with the transform at (2,0,0) give an inside offset of (0,0,0) and an
        // outside offset of (2,0,0).
        profileToPathPointDiff = mProfileSpline.transform.position - profilePoints[profilePoints.Length - 1];
        profileToPathOutsidePointDiff = mProfileSpline.transform.position - profilePoints[0];
        
        if (GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
        // An existing shared mesh is reused, so Build rewrites it in place and any other filter
        // sharing that mesh changes as well.
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }
        if (meshFilter.sharedMesh == null)
        {
            meshFilter.sharedMesh = new Mesh();
        }
        Mesh mesh = meshFilter.sharedMesh;
        // Row-major grid: vertex (row, col) is stored at row * cols + col, which matches the index
        // math of the triangle loop below.
        Vector3[] vert = new Vector3[rows * cols];
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < cols; col++)
            {
                vert[row * cols + col] = GetPos(pathPoints[row], pathOutsidePoints[row], pathRotations[row], pathOutsideRotations[row], profilePoints[col] + profileToPathPointDiff, profilePoints[col] + profileToPathOutsidePointDiff, col, cols);
            }
        }
        
        // Two triangles (six indices) per quad; rows = 3 and cols = 3 give 2 * 2 * 6 = 24 indices.
        int[] triangles = new int[(cols - 1) * (rows - 1) * 6];
        int index, right, downright, down;
        int vertexIndex = 0;
        for (int row = 0; row < rows - 1; row++)
        {
            for (int col = 0; col < cols - 1; col++)
            {
                index = row * cols + col;
                right = index + 1;
                down = (row + 1) * cols + col;
                downright = down + 1;
                if (isClockWise)
                {
                    switch (triangleDir)
                    {
                        case TriangleDir.kLeftRight:
                            triangles[vertexIndex] = index;
                            triangles[vertexIndex + 1] = right;
                            triangles[vertexIndex + 2] = down;
                            triangles[vertexIndex + 3] = down;
                            triangles[vertexIndex + 4] = right;
                            triangles[vertexIndex + 5] = downright;
                            break;
                        case TriangleDir.kRightLeft:
                            triangles[vertexIndex] = index;
                            triangles[vertexIndex + 1] = right;
                            triangles[vertexIndex + 2] = downright;
                            triangles[vertexIndex + 3] = downright;
                            triangles[vertexIndex + 4] = down;
                            triangles[vertexIndex + 5] = index;
                            break;
                    }
                }
                else
                {
                    switch (triangleDir)
                    {
                        case TriangleDir.kLeftRight:
                            triangles[vertexIndex] = down;
                            triangles[vertexIndex + 1] = right;
                            triangles[vertexIndex + 2] = index;
                            triangles[vertexIndex + 3] = downright;
                            triangles[vertexIndex + 4] = right;
                            triangles[vertexIndex + 5] = down;
                            break;
                        case TriangleDir.kRightLeft:
                            triangles[vertexIndex] = index;
                            triangles[vertexIndex + 1] = downright;
                            triangles[vertexIndex + 2] = right;
                            triangles[vertexIndex + 3] = index;
                            triangles[vertexIndex + 4] = down;
                            triangles[vertexIndex + 5] = downright;
                            break;
                    }
                }
                vertexIndex += 6;
            }
        }

        // Each vertex normal is the normalized sum of the unit normals of every triangle that uses
        // it. The whole triangle list is scanned for each vertex, so the cost grows with vertices
        // times triangles, and each face counts equally whatever its area.
        Vector3[] normals = new Vector3[cols * rows];
        Plane plane = new Plane();
        for (int i = 0; i < normals.Length; i++)
        {
            Vector3 n = Vector3.zero;
            for (int j = 0; j < triangles.Length; j += 3)
            {
                if (triangles[j] == i || triangles[j + 1] == i || triangles[j + 2] == i)
                {
                    plane.Set3Points(vert[triangles[j]], vert[triangles[j + 1]], vert[triangles[j + 2]]);
                    n += plane.normal;
                }
            }
            normals[i] = n.normalized;
        }

        Vector2[] uvs = new Vector2[rows * cols];
        // V runs along the outside rail's cumulative length: segment lengths 2 and 6 give sums 0,
        // 2, 8, so the rows get v = 0, 0.25, 1. U is col / (cols - 1), so the outside rail edge
        // has u = 0 and the inside edge u = 1.
        float[] lengths = new float[pathOutsidePoints.Length];
        for (int i = 1; i < pathOutsidePoints.Length; i++)
        {
            lengths[i] = lengths[i - 1] + Vector3.Distance(pathOutsidePoints[i], pathOutsidePoints[i - 1]);
        }
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < cols; col++)
            {
                uvs[row * cols + col] = new Vector2(col / (float)(cols - 1), lengths[row] / lengths[lengths.Length - 1]);
            }
        }

        Color[] colors = new Color[vert.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.black;
        }

        // The mesh is cleared first so that assigning a vertex array of a new size does not
        // conflict with the triangles left from the previous build.
        mesh.Clear();
        mesh.vertices = vert;
        mesh.triangles = triangles;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.colors = colors;
        mesh.Optimize();
    }

    /// <summary>
    /// Places one profile point on both rails (rail point plus rail rotation applied to the offset
    /// profile point), then blends the two by column. The blend uses rate = col / (count - 1), so
    /// column 0 lies on the outside placement and the last column on the inside one; with 3 columns
    /// the middle column sits halfway.
    /// </summary>
    Vector3 GetPos(Vector3 inInsidePoint, Vector3 inOutsidePoint, Quaternion inInsideRotation, Quaternion inOutsideRotation, Vector3 inInsideProfilePoint, Vector3 inOutsideProfilePoint, int inProfileIndex, int inProfileCount)
    {
        Vector3 insidePos = inInsidePoint + inInsideRotation * inInsideProfilePoint;
        Vector3 outsidePos = inOutsidePoint + inOutsideRotation * inOutsideProfilePoint;
        float rate = inProfileIndex / (float)(inProfileCount - 1);
        return Vector3.Lerp(outsidePos, insidePos, rate);
    }

    /// <summary>
    /// Resamples both rails at mRows positions spaced evenly by distance. One shared distance table
    /// is used, so row i on each rail falls in the same segment at the same fraction.
    /// </summary>
    void GetUserDefinedRailPointsAndRotations(out Vector3[] outOutsidePoints, out Vector3[] outInsidePoints, out Quaternion[] outOutsideRotations, out Quaternion[] outInsideRotations)
    {
        float cur = 0f;
        float sep = 0f;
        float delta = 0f;
        int index0 = 0;
        int index1 = 0;
        outOutsideRotations = new Quaternion[mRows];
        outInsideRotations = new Quaternion[mRows];
        outOutsidePoints = new Vector3[mRows];
        outInsidePoints = new Vector3[mRows];

        float[] outsideSumLengths;
        float[] insideSumLengths;
        // Per-control-point running distances of each rail are averaged index by index; the search
        // below treats the result as non-decreasing.
        NoSplineUtil.GetSplinePointDistances(mOutsideSpline, out outsideSumLengths);
        NoSplineUtil.GetSplinePointDistances(mInsideSpline, out insideSumLengths);
        float[] sumLengths = new float[mOutsideSpline.points.Count];
        for (int i = 0; i < sumLengths.Length; i++)
        {
            sumLengths[i] = (outsideSumLengths[i] + insideSumLengths[i]) * 0.5f;
        }

        // Spacing is even over the averaged total; for example, sums 0, 4, 10 with mRows = 3 give
        // sep = 5.
        sep = sumLengths[sumLengths.Length - 1] / (mRows - 1);

        for (int i = 0; i < mRows; i++)
        {
            // Capped at the last sum, so a last row that float rounding puts past it still ends the
            // rails.
            cur = Mathf.Min(i * sep, sumLengths[sumLengths.Length - 1]);

            // Finds the first segment whose end distance reaches cur, and the fraction of the way
            // into it. Continuing the example, cur 5 lands in the segment from point 1 to 2 with
            // delta (5 - 4) / 6 ≈ 0.17, and cur 10 in the same segment with delta 1. If no segment
            // matches, index0, index1 and delta keep the previous row's values.
            for (int j = 1; j < sumLengths.Length; j++)
            {
                if (cur <= sumLengths[j])
                {
                    index0 = j - 1;
                    index1 = j;
                    delta = (cur - sumLengths[j - 1]) / (sumLengths[j] - sumLengths[j - 1]);
                    break;
                }
            }

            NoSplinePoint p00 = mInsideSpline.points[index0];
            NoSplinePoint p01 = mInsideSpline.points[index1];
            // The segment's four control points are the start root, the start's mHandle1, the
            // end's mHandle0 and the end root. Delta is passed directly as the curve parameter,
            // and the up vector comes from GetCatmullUp at the same segment and fraction.
            Vector3[] p = new Vector3[] { p00.mRoot.position, p00.mHandle1.position, p01.mHandle0.position, p01.mRoot.position };
            outInsidePoints[i] = NoSplineUtil.GetPoint(p, delta);
            outInsideRotations[i] = NoSplineUtil.GetRotation(p, delta, NoSplineUtil.GetCatmullUp(mInsideSpline, index0, delta));

            // The outside rail reuses the inside rail's index0, index1 and delta, which keeps the
            // two rows paired.
            NoSplinePoint p10 = mOutsideSpline.points[index0];
            NoSplinePoint p11 = mOutsideSpline.points[index1];
            p = new Vector3[] { p10.mRoot.position, p10.mHandle1.position, p11.mHandle0.position, p11.mRoot.position };
            outOutsidePoints[i] = NoSplineUtil.GetPoint(p, delta);
            outOutsideRotations[i] = NoSplineUtil.GetRotation(p, delta, NoSplineUtil.GetCatmullUp(mOutsideSpline, index0, delta));
        }
    }

    /// <summary>
    /// Change detection runs only in edit mode, but a pending flag set by OnValidate is still
    /// honored in play mode.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            if (mInsideSpline != null && mOutsideSpline != null && mProfileSpline != null)
            {
                if (mInsideSpline.isChanged)
                {
                    mIsRebuild = true;
                }
                if (mOutsideSpline.isChanged)
                {
                    mIsRebuild = true;
                }
                if (mProfileSpline.isChanged)
                {
                    mIsRebuild = true;
                }
            }
        }

        if (mIsRebuild)
        {
            mIsRebuild = false;
            Build();
        }
    }

    void OnValidate()
    {
        // This only flags a rebuild; Build itself waits for OnDrawGizmos. The clamps to 3 give a
        // user-defined grid at least two quads in each direction.
        mIsRebuild = true;

        if (mRows < 3)
        {
            mRows = 3;
        }
        if (mColums < 3)
        {
            mColums = 3;
        }
    }
}
