// Stand-in for UnityEngine.Material (no Unity here): keeps its shader, colour and texture offsets/scales; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        const string kMainTex = "_MainTex";

        Shader mShader;
        Color mColor = Color.white;
        Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            mShader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            mShader = source.mShader;
            mColor = source.mColor;
            mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
            mScales = new Dictionary<string, Vector2>(source.mScales);
        }

        public Shader shader
        {
            get { return mShader; }
            set { mShader = value; }
        }

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(kMainTex); }
            set { SetTextureOffset(kMainTex, value); }
        }

        /// <summary>
        /// Any property name is accepted here: an unset one gives offset zero, and scale one in
        /// GetTextureScale. Unity instead reports a texture property that the material's shader
        /// lacks.
        /// </summary>
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return mOffsets.TryGetValue(propertyName, out v) ? v : new Vector2(0f, 0f);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            mOffsets[propertyName] = offset;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return mScales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            mScales[propertyName] = scale;
        }

        protected internal override Object CloneObject()
        {
            return new Material(this);
        }
    }
}
