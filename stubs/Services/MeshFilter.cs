// Stand-in for UnityEngine.MeshFilter (no Unity here): holds the object's mesh; `mesh` gives this filter's own copy as Unity does.
using System;

namespace UnityEngine
{
    public class MeshFilter : Component
    {
        Mesh mSharedMesh;
        [NonSerialized] Mesh mInstance;

        public Mesh sharedMesh
        {
            get { return mSharedMesh; }
            set { mSharedMesh = value; }
        }

        /// <summary>The first get copies a shared mesh into this filter's own ("Name Instance"); with none, a new empty mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if(mSharedMesh == null)
                {
                    mSharedMesh = mInstance = new Mesh();
                }
                else if(!ReferenceEquals(mSharedMesh, mInstance))
                {
                    Mesh copy = Object.Instantiate(mSharedMesh);
                    copy.name = mSharedMesh.name + " Instance";
                    mSharedMesh = mInstance = copy;
                }
                return mSharedMesh;
            }
            set { mSharedMesh = mInstance = value; }
        }
    }
}
