/*
 * Generates a flat grid mesh on the XZ plane at y = 0, with mColums by mRows vertices spaced mSize
 * apart, plus fixed triangles, UVs, black colors and +X tangents. InitMesh builds the mesh once,
 * called either from the static Create helper or, for a component placed in a scene, from Awake or
 * Start depending on mIsBuildOnAwake; mIsBuilt stops a second build. After that, UVs and vertices
 * can be replaced through SetUVScale, SetUVScaleOneToOne and the uvs and verts setters, which
 * write straight into the mesh.
 */
using UnityEngine;

public class NoMeshPlane : MonoBehaviour
{
    /// <summary>
    /// Selects which diagonal splits each quad; together with mIsClockwise it decides the index
    /// order.
    /// </summary>
    public enum TriangleDir
    {
        kLeftRight,
        kRightLeft,
    }
    public bool       mIsBuildOnAwake = false;
    public bool mIsClockwise = true;
    public int mColums = 0;
    public int mRows = 0;
    public float mSize = 1f;
    public TriangleDir mDir = TriangleDir.kLeftRight;

    /// <summary>
    /// Set at the start of InitMesh. Create builds before Start runs, so this flag keeps Start from
    /// replacing that mesh.
    /// </summary>
    private bool mIsBuilt = false;
    private Color[] mColors;
    private MeshFilter mMeshFilter;
    private Mesh mMesh;
    private Vector2[] mUVs;
    private Vector3[] mVerts;

    public Mesh mesh { get { return mMesh; } }
    public MeshFilter meshFilter { get { return mMeshFilter; } }
    public MeshRenderer meshRenderer { get { return GetComponent<MeshRenderer>(); } }
    /// <summary>
    /// Both setters push the new array into the mesh at once. A replacement vertex array should
    /// keep mRows * mColums entries, since the triangles index into it.
    /// </summary>
    public Vector2[] uvs { set { mUVs = value; mMesh.uv = value; } get { return mUVs; } }
    public Vector3[] verts { set { mVerts = value; mMesh.vertices = mVerts; } get { return mVerts; } }

    //static method
    public static NoMeshPlane Create(string inName, int inColumns, int inRows, float inQuadSize, TriangleDir inTriangleDir, bool inIsClockwise = true)
    {
        // AddComponent runs Awake while mIsBuildOnAwake is still false, so nothing is built until
        // InitMesh below, after the fields have been set.
        GameObject go = new GameObject(inName);
        NoMeshPlane meshPlane = go.AddComponent<NoMeshPlane>();
        meshPlane.mIsClockwise = inIsClockwise;
        meshPlane.mColums = inColumns;
        meshPlane.mRows = inRows;
        meshPlane.mSize = inQuadSize;
        meshPlane.mDir = inTriangleDir;
        meshPlane.InitMesh();
        meshPlane.gameObject.name = inName;
        return meshPlane;
    }

    //runtime method
    void Awake()
    {
        if (mIsBuildOnAwake && !mIsBuilt)
        {
            InitMesh();
        }
    }

    void Start()
    {
        if (!mIsBuildOnAwake && !mIsBuilt)
        {
            InitMesh();
        }
    }

    public float GetColumnX(int inColumnIndex)
    {
        // Vertices are row-major with mColums per row and every row has the same x per column, so
        // row 0's vertex of that column gives it.
        return mVerts[inColumnIndex].x;
    }

    /// <summary>
    /// Row-major index; for example, row 1, column 2 of a 4-column grid is 1 * 4 + 2 = 6.
    /// </summary>
    public static int GetVertIndex(int inRow, int inColumn, int inColumnCount)
    {
        return (inRow * inColumnCount) + inColumn;
    }

    void InitMesh()
    {
        mIsBuilt = true;

        if (gameObject.GetComponent(typeof(MeshRenderer)) == null)
        {
            gameObject.AddComponent(typeof(MeshRenderer));
        }
        if (gameObject.GetComponent(typeof(MeshFilter)) == null)
        {
            mMeshFilter = (MeshFilter)gameObject.AddComponent(typeof(MeshFilter));
        }
        else
        {
            mMeshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
        }

        // Assigning through meshFilter.mesh makes the filter use this new mesh, which the mesh
        // property then returns.
        mMesh = new Mesh();
        mMeshFilter.mesh = mMesh;

        // At least 2 by 2 vertices guarantees at least one quad; this clamp also rewrites the
        // public fields.
        if (mColums < 2) { mColums = 2; }
        if (mRows < 2) { mRows = 2; }

        Vector3[] vert = new Vector3[mRows * mColums];
        for (int row = 0; row < mRows; row++)
        {
            for (int col = 0; col < mColums; col++)
            {
                // Row 0 is the far edge at z = (mRows - row - 1) * mSize, so mRows = 3 and mSize =
                // 2 place the rows at z = 4, 2, 0; x is col * mSize.
                vert[(row * mColums) + col] = new Vector3((col) * mSize, 0, ((mRows - row - 1) * mSize));
            }
        }
        mMesh.vertices = vert;
        mVerts = vert;

        int[] triangles = new int[(mColums - 1) * (mRows - 1) * 6];
        int index, right, downright, down;
        int vertexIndex = 0;
        for (int row = 0; row < mRows - 1; row++)
        {
            for (int col = 0; col < mColums - 1; col++)
            {
                index = row * mColums + col;
                right = index + 1;
                down = (row + 1) * mColums + col;
                downright = down + 1;
                if(mIsClockwise)
                {
                    switch (mDir)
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
                    switch (mDir)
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
        mMesh.triangles = triangles;

        // A scale of 1 gives u = col and v = 1 - row, so one texture repeat spans each quad and
        // later rows go to negative v.
        SetUVScale(1, 1);

        Vector3[] normals = new Vector3[(mColums) * (mRows)];
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = new Vector3(0.0f, 1.0f, 0.0f);
        }

        mColors = new Color[mVerts.Length];
        for (int i = 0; i < mColors.Length; i++)
        {
            mColors[i] = Color.black;
        }

        // Every tangent is +X with w = 1, which follows the grid's column direction.
        Vector4[] tangents = new Vector4[mRows * mColums];
        for (int i = 0; i < tangents.Length; i++)
        {
            tangents[i] = new Vector4(1f, 0f, 0f, 1f);
        }
        mMesh.tangents = tangents;
        mMesh.colors = mColors;

        mMesh.normals = normals;
        // RecalculateNormals derives normals from the triangles, replacing the constant up vectors
        // assigned above.
        mMesh.RecalculateNormals();
        mMesh.Optimize();
    }

    public void SetUVScaleOneToOne()
    {
        // Divides by the quad counts so the UVs cover 0 to 1 over the whole plane. With mColums =
        // 3, u is 0, 0.5, 1, and v runs from 1 at row 0 down to 0 at the last row.
        SetUVScale(1.0f / (mColums - 1), 1.0f / (mRows - 1));
    }

    public void SetUVScale(float inUScale, float inVScale)
    {
        int vi;
        Vector2[] uvs = new Vector2[mRows * mColums];
        for (int row = 0; row < mRows; row++)
        {
            for (int col = 0; col < mColums; col++)
            {
                vi = GetVertIndex(row, col, mColums);
                // V starts at 1 on row 0 and drops by inVScale per row, so row 0, the far edge in
                // z, sits at the top of the texture.
                uvs[vi] = new Vector2(col * inUScale, 1f - (row * inVScale));
            }
        }
        mMesh.uv = uvs;
        mUVs = uvs;
    }
}
