// Stand-in for the Unity engine's animation: Animator, which keeps the current state's play time (game time) and moves nothing.
using System;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal float m_NormalizedTime;
        internal bool m_Loop;

        public float normalizedTime { get { return m_NormalizedTime; } }
        public bool loop { get { return m_Loop; } }
    }

    // There are no clips here, so every state lasts stateLength seconds (1 by default) and plays once.
    public class Animator : Behaviour
    {
        [NonSerialized] private float m_StartTime;
        [NonSerialized] private float m_StoppedTime = -1f;

        public float speed = 1f;
        public float stateLength = 1f;

        public Animator()
        {
            m_StartTime = Time.time;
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
            info.m_NormalizedTime = stateLength > 0f ? (now - m_StartTime) * speed / stateLength : 1f;
            return info;
        }
    }
}
