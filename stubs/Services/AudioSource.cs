// Stand-in for UnityEngine.AudioSource (no Unity here): no sound is made; it keeps clip, volume, pitch, loop and plays in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        AudioClip mClip;
        float mVolume = 1f;
        float mPitch = 1f;
        bool mLoop;
        [NonSerialized] bool mIsPlaying;
        [NonSerialized] float mDelay;
        [NonSerialized] float mTime;

        public AudioClip clip
        {
            get { return mClip; }
            set { mClip = value; }
        }

        public float volume
        {
            get { return mVolume; }
            set { mVolume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return mPitch; }
            set { mPitch = value; }
        }

        public bool loop
        {
            get { return mLoop; }
            set { mLoop = value; }
        }

        /// <summary>True from Play (also during a PlayDelayed delay) until Stop or, unless looping, the clip's end.</summary>
        public bool isPlaying
        {
            get { return mIsPlaying; }
        }

        /// <summary>Playback position in the clip, seconds.</summary>
        public float time
        {
            get { return mTime; }
            set { mTime = value; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        /// <summary>Plays the clip from its start after delay seconds; nothing without a clip or on a disabled
        /// source or inactive object.</summary>
        public void PlayDelayed(float delay)
        {
            if(mClip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            mIsPlaying = true;
            mDelay = Mathf.Max(0f, delay);
            mTime = 0f;
        }

        public void Stop()
        {
            mIsPlaying = false;
            mDelay = 0f;
            mTime = 0f;
        }

        void Advance(float dt)
        {
            float wait = Mathf.Min(mDelay, dt);
            mDelay -= wait;
            mTime += (dt - wait) * Mathf.Abs(mPitch);

            float length = mClip != null ? mClip.length : 0f;
            if(mTime >= length)
            {
                if(mLoop && length > 0f)
                {
                    mTime %= length;
                }
                else
                {
                    Stop();
                }
            }
        }

        /// <summary>Each frame: playing sources on active objects move on by the frame's time times the pitch.</summary>
        internal static void StandInFrame()
        {
            foreach(AudioSource source in new List<AudioSource>(Engine.Active<AudioSource>()))
            {
                if(source.mIsPlaying && source.enabled)
                {
                    source.Advance(Time.deltaTime);
                }
            }
        }
    }
}
