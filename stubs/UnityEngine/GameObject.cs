// Stand-in for the Unity engine: GameObject (components, active state, tag/layer, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = (Transform)CreateComponent(typeof(Transform));
            Scene.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here, unlike Unity, which logs an error and keeps the old layer when
        /// the value is outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string becomes the tag here, unlike Unity, which throws when the tag is not
            // defined in the project's tag list.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        // ---- active state ----

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform p = m_Transform == null ? null : m_Transform.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
            {
                Scene.HierarchyActivationChanged(this);
            }
        }

        // ---- components ----

        private Component CreateComponent(Type type)
        {
            GameObject previous = Component.s_Constructing;
            Component.s_Constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                Component.s_Constructing = previous;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        internal Component AddComponentNoLifecycle(Type type, bool addRequired = true)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: " + type + " is not a Component");
                return null;
            }
            if (type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add the abstract type " + type.Name);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return m_Transform;
            }
            foreach (RequireComponent req in addRequired ? type.GetCustomAttributes(typeof(RequireComponent), true) : new object[0])
            {
                foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                    {
                        AddComponentNoLifecycle(needed);
                    }
                }
            }
            Component c = CreateComponent(type);
            if (c is MonoBehaviour)
            {
                Scene.RegisterBehaviour((MonoBehaviour)c);
            }
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            int before = m_Components.Count;
            Component c = AddComponentNoLifecycle(componentType);
            if ((object)c == null || c is Transform)
            {
                return c;
            }
            // the added component and any it required, in the order they were made
            Component[] added = m_Components.GetRange(before, m_Components.Count - before).ToArray();
            foreach (Component a in added)
            {
                if (a is MonoBehaviour)
                {
                    Scene.Sync((MonoBehaviour)a);
                }
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return (object)c == null ? default(T) : (T)(object)c;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            CollectComponents(type, list);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        private void CollectComponents(Type type, List<Component> list)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    list.Add(c);
                }
            }
        }

        private static T[] Cast<T>(Component[] components)
        {
            T[] result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component c = GetComponent(type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                Component c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if ((object)c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return (object)c == null ? default(T) : (T)(object)c;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (includeInactive || activeInHierarchy)
            {
                CollectComponents(type, list);
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Scene.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Scene.AllGameObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && fromRoot && t.m_Parent != null)
                {
                    match = false;
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// An undefined tag simply finds nothing and returns null here, unlike Unity, which throws
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Scene.AllGameObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
