// Stand-in for the Unity engine's animation: Animator, which keeps the current state's name and play time (game time) and moves nothing.
using System;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_NameHash;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal bool m_Loop;

        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public bool loop { get { return m_Loop; } }
        public int nameHash { get { return m_NameHash; } }
        public int shortNameHash { get { return m_NameHash; } }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == m_NameHash;
        }
    }

    // There are no clips here, so every state lasts stateLength seconds (1 by default) and plays once.
    public class Animator : Behaviour
    {
        [NonSerialized] private string m_State = string.Empty;
        [NonSerialized] private float m_StartTime;
        [NonSerialized] private float m_StoppedTime = -1f;

        public float speed = 1f;
        public float stateLength = 1f;

        public Animator()
        {
            m_StartTime = Time.time;
        }

        public static int StringToHash(string name)
        {
            // FNV-1a: stable across runs.
            unchecked
            {
                uint h = 2166136261u;
                foreach (char c in name ?? string.Empty)
                {
                    h = (h ^ c) * 16777619u;
                }
                return (int)h;
            }
        }

        public string currentStateName
        {
            get { return m_State; }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName ?? string.Empty;
            m_StoppedTime = -1f;
            float perSecond = stateLength > 0f && speed > 0f ? speed / stateLength : 0f;
            m_StartTime = Time.time - (perSecond > 0f ? normalizedTime / perSecond : 0f);
        }

        public void Stop()
        {
            if (m_StoppedTime < 0f)
            {
                m_StoppedTime = Time.time;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float now = m_StoppedTime >= 0f ? m_StoppedTime : Time.time;
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_NameHash = StringToHash(m_State);
            info.m_Length = stateLength;
            info.m_NormalizedTime = stateLength > 0f ? (now - m_StartTime) * speed / stateLength : 1f;
            return info;
        }
    }
}
