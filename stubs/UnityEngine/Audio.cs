// Stand-in for the Unity engine's audio: AudioClip, AudioSource (play state kept against the clip's length, no sound), AudioListener.
using System;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23,
        AUDIOQUEUE = 24
    }

    public class AudioClip : Object
    {
        private float[] m_Data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public bool isReadyToPlay
        {
            get { return true; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.m_Data = new float[(long)lengthSamples * channels];
            return clip;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Data == null || data == null)
            {
                return false;
            }
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && start + i < m_Data.Length; i++)
            {
                data[i] = m_Data[start + i];
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data == null || data == null)
            {
                return false;
            }
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && start + i < m_Data.Length; i++)
            {
                m_Data[start + i] = data[i];
            }
            return true;
        }
    }

    // Plays nothing; isPlaying is true from Play until the clip's length has passed (in unscaled
    // time, times pitch), forever when looping, and not while paused, stopped, or without a clip.
    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_StartTime;
        [NonSerialized] private float m_PausedAt;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public int priority = 128;
        public float panStereo;
        public float spatialBlend;
        public bool ignoreListenerVolume;
        public bool ignoreListenerPause;

        private float Elapsed
        {
            get
            {
                float now = m_Paused ? m_PausedAt : Time.unscaledTime;
                return (now - m_StartTime) * (pitch > 0f ? pitch : 0f);
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null || !isActiveAndEnabled)
                {
                    return false;
                }
                return loop || Elapsed < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing || clip == null || clip.length <= 0f)
                {
                    return 0f;
                }
                float t = Elapsed;
                return loop ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set
            {
                m_StartTime = (m_Paused ? m_PausedAt : Time.unscaledTime) - (pitch > 0f ? value / pitch : 0f);
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.unscaledTime;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void PlayDelayed(float delay)
        {
            Play();
            m_StartTime += delay;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_Paused = true;
                m_PausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_StartTime += Time.unscaledTime - m_PausedAt;
                m_Paused = false;
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
