// Stand-in for the Unity engine's audio: AudioClip, AudioSource (play state kept against the clip's length, no sound).
using System;

namespace UnityEngine
{
    public enum AudioType
    {
        MPEG = 13
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }
    }

    // Plays nothing; isPlaying is true from Play until the clip's length has passed (in unscaled
    // time, times pitch), forever when looping, and not when stopped or without a clip.
    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_StartTime;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        private float Elapsed
        {
            get
            {
                return (Time.unscaledTime - m_StartTime) * (pitch > 0f ? pitch : 0f);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null || !isActiveAndEnabled)
                {
                    return false;
                }
                return loop || Elapsed < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
