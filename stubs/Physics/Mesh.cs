// Stand-in for UnityEngine.Mesh (no Unity here): kept geometry (arrays copied in and out as Unity does),
// RecalculateNormals, and the triangles MeshCollider raycasts against.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Vector3[] mVertices = new Vector3[0];
		internal int[] mTriangles = new int[0];
		Vector3[] mNormals = new Vector3[0];
		internal Vector2[] mUV = new Vector2[0];
		Color[] mColors = new Color[0];
		Vector4[] mTangents = new Vector4[0];

		int mVersion, mTreeVersion;
		MeshTree mTree;

		public int vertexCount { get { return mVertices.Length; } }

		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				foreach( int i in mTriangles )
					if( i >= value.Length )
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				if( value.Length != mVertices.Length )
				{
					// The other channels follow the new vertex count.
					Resize(ref mNormals, value.Length);
					Resize(ref mUV, value.Length);
					Resize(ref mColors, value.Length);
					Resize(ref mTangents, value.Length);
				}
				mVertices = (Vector3[])value.Clone();
				mVersion++;
			}
		}

		public int[] triangles
		{
			get { return (int[])mTriangles.Clone(); }
			set
			{
				value = value ?? new int[0];
				if( value.Length % 3 != 0 )
				{
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				foreach( int i in value )
					if( i < 0 || i >= mVertices.Length )
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				mTriangles = (int[])value.Clone();
				mVersion++;
			}
		}

		public Vector3[] normals { get { return (Vector3[])mNormals.Clone(); } set { Channel(ref mNormals, value, "normals"); } }
		public Vector2[] uv { get { return (Vector2[])mUV.Clone(); } set { Channel(ref mUV, value, "uv"); } }
		public Color[] colors { get { return (Color[])mColors.Clone(); } set { Channel(ref mColors, value, "colors"); } }
		public Vector4[] tangents { get { return (Vector4[])mTangents.Clone(); } set { Channel(ref mTangents, value, "tangents"); } }

		/// A vertex channel is empty or one entry a vertex, else Unity refuses it.
		void Channel<T>(ref T[] ioField, T[] inValue, string inName)
		{
			inValue = inValue ?? new T[0];
			if( inValue.Length != 0 && inValue.Length != mVertices.Length )
			{
				Debug.LogError("Mesh." + inName + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return;
			}
			ioField = (T[])inValue.Clone();
		}

		static void Resize<T>(ref T[] ioField, int inCount)
		{
			if( ioField.Length != 0 )
				Array.Resize(ref ioField, inCount);
		}

		public void Clear()
		{
			mVertices = new Vector3[0];
			mTriangles = new int[0];
			mNormals = new Vector3[0];
			mUV = new Vector2[0];
			mColors = new Color[0];
			mTangents = new Vector4[0];
			mVersion++;
		}

		/// Each vertex gets the normalized sum of its triangles' face normals, weighted by their area.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[mVertices.Length];
			for( int i = 0; i + 2 < mTriangles.Length; i += 3 )
			{
				int a = mTriangles[i], b = mTriangles[i + 1], c = mTriangles[i + 2];
				Vector3 face = Vector3.Cross(mVertices[b] - mVertices[a], mVertices[c] - mVertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for( int i = 0; i < n.Length; i++ )
				n[i] = n[i].normalized;
			mNormals = n;
		}

		/// Unity reorders the data for the GPU; nothing to do here.
		public void Optimize() {}

		protected internal override Object CloneObject()
		{
			Mesh m = (Mesh)base.CloneObject();
			m.mVertices = (Vector3[])mVertices.Clone();
			m.mTriangles = (int[])mTriangles.Clone();
			m.mNormals = (Vector3[])mNormals.Clone();
			m.mUV = (Vector2[])mUV.Clone();
			m.mColors = (Color[])mColors.Clone();
			m.mTangents = (Vector4[])mTangents.Clone();
			m.mTree = null;
			return m;
		}

		/// The triangle tree that raycasts use, rebuilt after the geometry changed.
		internal MeshTree Tree
		{
			get
			{
				if( mTree == null || mTreeVersion != mVersion )
				{
					mTree = new MeshTree(mVertices, mTriangles);
					mTreeVersion = mVersion;
				}
				return mTree;
			}
		}
	}
}
