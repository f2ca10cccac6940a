/*
 * Sweeps a profile spline along a path spline and writes the result into this object's MeshFilter
 * shared mesh. Build takes path and profile samples either from the splines' precomputed line
 * points or by resampling to mRows by mColums. It places every profile point in the frame of every
 * path sample to fill a row-major vertex grid, then derives triangles, averaged face normals,
 * path-length UVs and black colors. In the editor outside play mode, OnDrawGizmos rebuilds on
 * every call, and Build can also be run from the context menu.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class NoMeshRail : MonoBehaviour
{
    /// <summary>
    /// kLinePoints uses the splines' line.points and line.rotations unchanged, so the grid size
    /// follows their lengths; kUserDefined resamples to mRows path samples and mColums profile
    /// samples.
    /// </summary>
    public enum Type
    {
        kLinePoints,
        kUserDefined
    }
    public Type                 mType;
    public NoSpline         mPathSpline;
    public NoSpline         mProfileSpline;
    /// <summary>
    /// Grid rows (path samples) and columns (profile samples) for kUserDefined mode; OnDrawGizmos
    /// keeps both at 3 or more.
    /// </summary>
    public int              mRows = 3;
    public int              mColums = 3;
    public string           mSavePath = "Assets/";

    void OnDrawGizmos()
    {
        // Clamped before building so a user-defined grid always has at least two quads in each
        // direction.
        if (mRows < 3)
        {
            mRows = 3;
        }
        if (mColums < 3)
        {
            mColums = 3;
        }

        // There is no change check here: every gizmo pass in edit mode rebuilds the whole mesh.
        if (Application.isEditor && !Application.isPlaying)
        {
            Build();
        }
    }

    private enum TriangleDir
    {
        kLeftRight,
        kRightLeft
    };

    [ContextMenu("Build")]
    void Build()
    {
        // Without both splines, the existing mesh is left as it was.
        if (mPathSpline == null || mProfileSpline == null) return;

        // These values are fixed, so each quad is always split as (index, downright, right) and
        // (index, down, downright).
        bool isClockWise = false;
        TriangleDir triangleDir = TriangleDir.kRightLeft;

        Quaternion[] pathRotations = null;
        Quaternion[] profileRotations = null;
        Vector3[] pathPoints = null;
        Vector3[] profilePoints = null;
        int rows = 0, cols = 0;

        switch (mType)
        {
            case Type.kLinePoints:
                // One grid row per path line point and one column per profile line point.
                rows = mPathSpline.line.points.Length;
                cols = mProfileSpline.line.points.Length;

                profilePoints = mProfileSpline.line.points;
                profileRotations = mProfileSpline.line.rotations;

                pathPoints = mPathSpline.line.points;
                pathRotations = mPathSpline.line.rotations;
                break;
            case Type.kUserDefined:
                rows = mRows;
                cols = mColums;

                // Samples cols profile points and rows path points, each spline segment measured
                // with 50 samples.
                NoSplineUtil.GetPointsAndRotations(mProfileSpline, cols, out profilePoints, out profileRotations, 50);
                // Each path sample comes with its rotation, which GetPos uses as the frame for the
                // profile.
                NoSplineUtil.GetPointsAndRotations(mPathSpline, rows, out pathPoints, out pathRotations, 50);
                break;
        }

        if (GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
        // An existing shared mesh is rewritten in place, which also changes any other object
        // sharing it.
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

        // Vertex (row, col) is stored at row * cols + col, the same layout the triangle indices
        // assume.
        Vector3[] vert = new Vector3[rows * cols];
        for (int row = 0; row < rows; row++)
        {
            for (int col = 0; col < cols; col++)
            {
                vert[row * cols + col] = GetPos(pathPoints[row], pathRotations[row], profilePoints[col]);
            }
        }

        // Six indices per quad; rows = 4 and cols = 3 give 3 * 2 * 6 = 36.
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

        // For each vertex, sums the unit normals of all triangles that contain it and normalizes
        // the result. The full triangle list is scanned each time, so larger grids cost vertices
        // times triangles.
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
        // V follows the running distance along the path samples: distances 3 and 1 give sums 0, 3,
        // 4 and v = 0, 0.75, 1. U is col / (cols - 1).
        float[] lengths = new float[pathPoints.Length];
        for (int i = 1; i < pathPoints.Length; i++)
        {
            lengths[i] = lengths[i - 1] + Vector3.Distance(pathPoints[i], pathPoints[i - 1]);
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

        // Clearing first keeps the old triangle list from clashing with a vertex array of a
        // different size.
        mesh.Clear();
        mesh.vertices = vert;
        mesh.triangles = triangles;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.colors = colors;
        mesh.Optimize();
    }

    /// <summary>
    /// The profile point is rotated by the path sample's rotation and then moved to the path point;
    /// profile coordinates are used as given, with no offset.
    /// </summary>
    Vector3 GetPos(Vector3 inPathPoint, Quaternion inPathRotation, Vector3 inProfilePoint)
    {
        return inPathPoint + inPathRotation * inProfilePoint;
    }
}
