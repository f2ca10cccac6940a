// Stand-in for UnityEngine.AudioClip (no Unity here): no sound data, only its name and length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int mSamples;
        int mChannels;
        int mFrequency;

        AudioClip()
        {
        }

        /// <summary>
        /// The stream flag is ignored and no sample buffer is made, unlike Unity, whose created
        /// clip holds samples for SetData and GetData.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.mSamples = lengthSamples;
            clip.mChannels = channels;
            clip.mFrequency = frequency;
            return clip;
        }

        /// <summary>Seconds: samples / frequency.</summary>
        public float length
        {
            get { return mFrequency > 0 ? (float)mSamples / mFrequency : 0f; }
        }

        public int samples
        {
            get { return mSamples; }
        }

        public int channels
        {
            get { return mChannels; }
        }

        public int frequency
        {
            get { return mFrequency; }
        }
    }
}
