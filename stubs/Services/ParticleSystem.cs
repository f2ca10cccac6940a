// Stand-in for UnityEngine.ParticleSystem (no Unity here): nothing is drawn; it keeps its play state and the emitted particles, which age in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public float remainingLifetime;
        }

        float mStartLifetime = 5f;
        [NonSerialized] List<Particle> mParticles;
        [NonSerialized] bool mIsPlaying;
        [NonSerialized] bool mIsPaused;
        [NonSerialized] float mTime;

        public bool isPlaying
        {
            get { return mIsPlaying; }
        }

        /// <summary>Seconds played (or simulated) since the system started.</summary>
        public float time
        {
            get { return mTime; }
        }

        public int particleCount
        {
            get { return Particles().Count; }
        }

        /// <summary>Starts or resumes (with the child systems); nothing on an inactive object.</summary>
        public void Play(bool withChildren = true)
        {
            foreach(ParticleSystem ps in Systems(withChildren))
            {
                if(!ps.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if(!ps.mIsPlaying && !ps.mIsPaused)
                {
                    ps.mTime = 0f;
                }
                ps.mIsPlaying = true;
                ps.mIsPaused = false;
            }
        }

        /// <summary>Stops playing; the living particles live out their time.</summary>
        public void Stop(bool withChildren = true)
        {
            foreach(ParticleSystem ps in Systems(withChildren))
            {
                ps.mIsPlaying = false;
                ps.mIsPaused = false;
            }
        }

        /// <summary>Fast-forwards by t seconds (from the start when restart) and leaves the system paused until Play.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach(ParticleSystem ps in Systems(withChildren))
            {
                if(restart)
                {
                    ps.Particles().Clear();
                    ps.mTime = 0f;
                }
                ps.Age(t);
                ps.mTime += t;
                ps.mIsPlaying = false;
                ps.mIsPaused = true;
            }
        }

        /// <summary>Emits count particles at the system's position.</summary>
        public void Emit(int count)
        {
            for(int i = 0; i < count; i++)
            {
                Particle p = new Particle();
                p.position = transform.position;
                p.remainingLifetime = mStartLifetime;
                Particles().Add(p);
            }
        }

        /// <summary>Copies the living particles into the array as far as it holds; returns how many.</summary>
        public int GetParticles(Particle[] particles)
        {
            List<Particle> list = Particles();
            int count = Math.Min(list.Count, particles.Length);
            list.CopyTo(0, particles, 0, count);
            return count;
        }

        /// <summary>Replaces the particles with the array's first size ones; those with no lifetime left die.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            List<Particle> list = Particles();
            list.Clear();
            for(int i = 0; i < size && i < particles.Length; i++)
            {
                if(particles[i].remainingLifetime > 0f)
                {
                    list.Add(particles[i]);
                }
            }
        }

        List<Particle> Particles()
        {
            if(mParticles == null)
            {
                mParticles = new List<Particle>();
            }
            return mParticles;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        void Age(float dt)
        {
            List<Particle> list = Particles();
            for(int i = list.Count - 1; i >= 0; i--)
            {
                Particle p = list[i];
                p.remainingLifetime -= dt;
                if(p.remainingLifetime > 0f)
                {
                    list[i] = p;
                }
                else
                {
                    list.RemoveAt(i);
                }
            }
        }

        /// <summary>Each frame: systems on active objects that are not paused age their particles; playing ones count time.</summary>
        internal static void StandInFrame()
        {
            foreach(ParticleSystem ps in new List<ParticleSystem>(Engine.Active<ParticleSystem>()))
            {
                if(ps.mIsPaused)
                {
                    continue;
                }
                ps.Age(Time.deltaTime);
                if(ps.mIsPlaying)
                {
                    ps.mTime += Time.deltaTime;
                }
            }
        }
    }
}
