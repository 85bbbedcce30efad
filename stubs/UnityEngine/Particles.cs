// Stand-in for the Unity engine's particles: ParticleSystem (play state and settings, no particles) and the legacy ParticleEmitter.
using System;

namespace UnityEngine
{
    // Plays from creation (playOnAwake) or from Play; a non-looping system stops playing once
    // duration + startLifetime of game time has passed.
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_StartTime;

        public float duration = 5f;
        public bool loop = true;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float playbackSpeed = 1f;

        public ParticleSystem()
        {
            // Playback always starts at creation, because this stub has no playOnAwake switch,
            // while Unity leaves a system with playOnAwake off stopped.
            m_Playing = true;
            m_StartTime = Time.time;
        }

        private float Elapsed
        {
            get { return (Time.time - m_StartTime) * playbackSpeed; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || gameObject == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                return loop || Elapsed < startDelay + duration + startLifetime;
            }
        }

        private ParticleSystem[] Targets(bool withChildren)
        {
            if (withChildren && gameObject != null)
            {
                return GetComponentsInChildren<ParticleSystem>(true);
            }
            return new ParticleSystem[] { this };
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                if (!ps.isPlaying)
                {
                    ps.m_StartTime = Time.time;
                }
                ps.m_Playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                ps.m_Playing = false;
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
    }
}
