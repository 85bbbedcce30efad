// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (life cycle, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        // The GameObject being given a new component; the base constructor picks it up so that
        // gameObject is already set while the derived constructors and field initializers run.
        [ThreadStatic] internal static GameObject s_Constructing;

        internal GameObject m_GameObject;

        /// <summary>
        /// Unity, unlike this stub, throws a UnityException when gameObject is read from a
        /// MonoBehaviour constructor or instance field initializer. Code that reads it there works
        /// here but fails in Unity.
        /// </summary>
        public Component()
        {
            m_GameObject = s_Constructing;
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return (object)m_GameObject == null ? null : m_GameObject.transform; }
        }

        internal override string GetName()
        {
            return (object)m_GameObject == null ? base.GetName() : m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            if ((object)m_GameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour)
                {
                    Scene.Sync((MonoBehaviour)this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Live;      // OnEnable delivered and OnDisable not yet
        internal bool m_Started;
        internal bool m_StartPending;

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine only logs an error and returns null here, while Unity's
            // StartCoroutine throws a NullReferenceException.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            return StartCoroutineInternal(routine, null);
        }

        internal Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (m_Destroyed || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return CoroutineScheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            CoroutineScheduler.Stop(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            CoroutineScheduler.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            CoroutineScheduler.StopAll(this);
        }
    }
}
