// Stand-in for the Unity engine's particles: ParticleSystem (play state and settings, no particles) and the legacy ParticleEmitter.
using System;

namespace UnityEngine
{
    // Plays from creation (playOnAwake) or from Play; a non-looping system stops playing once
    // duration + startLifetime of game time has passed.
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_StartTime;
        [NonSerialized] private float m_PausedAt;

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float startDelay;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float startRotation;
        public Color startColor = Color.white;
        public float gravityModifier;
        public float playbackSpeed = 1f;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public int maxParticles = 1000;

        public ParticleSystem()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        private float Elapsed
        {
            get { return ((m_Paused ? m_PausedAt : Time.time) - m_StartTime) * playbackSpeed; }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || gameObject == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                return loop || Elapsed < startDelay + duration + startLifetime;
            }
        }

        public bool isPaused
        {
            get { return m_Paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !m_Paused; }
        }

        public bool isAlive()
        {
            return isPlaying;
        }

        public float time
        {
            get { return m_Playing ? (loop && duration > 0f ? Elapsed % duration : Mathf.Min(Elapsed, duration)) : 0f; }
        }

        public int particleCount
        {
            get { return 0; }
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
                if (ps.m_Paused)
                {
                    ps.m_StartTime += Time.time - ps.m_PausedAt;
                    ps.m_Paused = false;
                }
                else if (!ps.isPlaying)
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
                ps.m_Paused = false;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                if (ps.m_Playing && !ps.m_Paused)
                {
                    ps.m_Paused = true;
                    ps.m_PausedAt = Time.time;
                }
            }
        }

        public void Clear()
        {
        }

        public void Clear(bool withChildren)
        {
        }

        public void Emit(int count)
        {
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public bool useWorldSpace { get; set; }

        public int particleCount
        {
            get { return 0; }
        }

        public void Emit()
        {
        }

        public void Emit(int count)
        {
        }

        public void ClearParticles()
        {
        }
    }
}
