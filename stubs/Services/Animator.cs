// Stand-in for UnityEngine.Animator (no Unity here): nothing is animated; it keeps its speed and each layer's state and normalized time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        float mSpeed = 1f;
        [NonSerialized] Dictionary<int, AnimatorStateInfo> mLayers;

        public float speed
        {
            get { return mSpeed; }
            set { mSpeed = value; }
        }

        /// <summary>Plays the state on the layer (-1: the base layer) from normalizedTime; negative infinity
        /// keeps the time when that state already plays, else starts it at 0.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if(mLayers == null)
            {
                mLayers = new Dictionary<int, AnimatorStateInfo>();
            }
            if(layer < 0)
            {
                layer = 0;
            }

            AnimatorStateInfo current = GetCurrentAnimatorStateInfo(layer);
            if(float.IsNegativeInfinity(normalizedTime))
            {
                normalizedTime = current.IsName(stateName) ? current.normalizedTime : 0f;
            }
            mLayers[layer] = new AnimatorStateInfo(stateName, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            if(mLayers == null || !mLayers.TryGetValue(layerIndex, out info))
            {
                return new AnimatorStateInfo(null, 0f);
            }
            return info;
        }
    }
}
