// Stand-in for UnityEngine.AnimatorStateInfo (no Unity here): the state an Animator layer was last told to play and its normalized time.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string mName;
        readonly float mNormalizedTime;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            mName = stateName;
            mNormalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return mNormalizedTime; }
        }

        /// <summary>True for the state's name, also written with its layer ("Base Layer.Turn").</summary>
        public bool IsName(string name)
        {
            return mName != null && name != null && (name == mName || name.EndsWith("." + mName));
        }
    }
}
