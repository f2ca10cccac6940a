// Stand-in for UnityEngine.Renderer (no Unity here): nothing is drawn; it keeps enabled and its material, `material` being this renderer's own copy as in Unity.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool mEnabled = true;
        Material mSharedMaterial;
        [NonSerialized] Material mInstance;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return mSharedMaterial; }
            set { mSharedMaterial = value; }
        }

        /// <summary>Get copies the shared material into this renderer's own ("Name (Instance)") unless it already is;
        /// set assigns the material itself, which a later get copies again.</summary>
        public Material material
        {
            get
            {
                if(mSharedMaterial != null && !ReferenceEquals(mSharedMaterial, mInstance))
                {
                    mInstance = new Material(mSharedMaterial);
                    mInstance.name = mSharedMaterial.name + " (Instance)";
                    mSharedMaterial = mInstance;
                }
                return mSharedMaterial;
            }
            set { mSharedMaterial = value; }
        }
    }
}
