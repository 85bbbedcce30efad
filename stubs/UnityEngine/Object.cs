// Stand-in for the Unity engine: UnityEngine.Object (name, Destroy, Instantiate, FindObjectsOfType, "== null" after Destroy) and ScriptableObject.
#pragma warning disable SYSLIB0050 // the NotSerialized/Serializable flags are what Unity's serializer looks at
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceID;
        private readonly int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
        private string m_Name = string.Empty;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            // No check for destruction here: a destroyed object still returns its name, while
            // Unity throws a MissingReferenceException.
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? string.Empty;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareObjects(this, o);
        }

        public override string ToString()
        {
            if (m_Destroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        private static bool CompareObjects(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return CompareObjects(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !CompareObjects(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // ---- destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Scene.ScheduleDestroy(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            // allowDestroyingAssets is never passed on, so it has no effect here, while Unity
            // refuses to destroy an asset unless it is true.
            Scene.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if ((object)go != null)
            {
                go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
        }

        // ---- find ----

        // The objects of that type on active GameObjects (the GameObjects themselves for
        // typeof(GameObject)), in the order they were made.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Scene.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        // ---- instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        internal object ShallowCopy()
        {
            return MemberwiseClone();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Debug.LogError("ScriptableObject.CreateInstance: cannot create " + type);
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = string.Empty;
            Scene.CallMessage(so, "Awake");
            Scene.CallMessage(so, "OnEnable");
            return so;
        }
    }

    // Copies objects the way Instantiate does: a GameObject with its children and components; the
    // serialized fields (Unity's rules) are copied and references into the copied tree are remapped.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceGo == null && (object)sourceComponent != null)
            {
                sourceGo = sourceComponent.gameObject;
            }
            if ((object)sourceGo == null)
            {
                // a ScriptableObject, TextAsset, Material...
                Object copy = (Object)original.ShallowCopy();
                // ShallowCopy gives a member-by-member copy, so lists, arrays and other
                // reference-type fields stay shared with the original, while Unity copies an
                // asset's serialized fields so the clone gets its own.
                copy.m_Destroyed = false;
                copy.m_DestroyPending = false;
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    Scene.CallMessage(copy, "Awake");
                    Scene.CallMessage(copy, "OnEnable");
                }
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            Scene.BeginBatch();
            try
            {
                root = CloneTree(sourceGo, map, pairs);
                root.name = sourceGo.name + "(Clone)";
                if (Resources.IsAsset(sourceGo))
                {
                    // A copy of an asset always starts active here, even when the asset itself is
                    // inactive, while Unity gives the clone the asset's own active state.
                    root.m_ActiveSelf = true;
                }
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                Transform t = root.transform;
                if ((object)parent != null)
                {
                    t.SetParent(parent, worldStays);
                }
                if (setPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
            }
            finally
            {
                Scene.EndBatch();
            }
            // life cycle of the copies runs once the whole tree is in place
            Scene.HierarchyActivationChanged(root);
            if ((object)sourceComponent != null)
            {
                Object mapped;
                map.TryGetValue(sourceComponent, out mapped);
                return mapped;
            }
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            Transform st = source.transform;
            Transform ct = copy.transform;
            map[st] = ct;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component cc = copy.AddComponentNoLifecycle(c.GetType(), false);
                if ((object)cc == null)
                {
                    continue;
                }
                if (c is Behaviour)
                {
                    ((Behaviour)cc).m_Enabled = ((Behaviour)c).m_Enabled;
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.AttachTo(ct);
            }
            return copy;
        }

        private static readonly Dictionary<Type, List<FieldInfo>> s_FieldCache = new Dictionary<Type, List<FieldInfo>>();

        private static bool IsStandIn(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "UnityEngine" || asm == "Assembly-CSharp-firstpass";
        }

        private static List<FieldInfo> FieldsToCopy(Type type)
        {
            List<FieldInfo> list;
            if (s_FieldCache.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) && !standIn)
                    {
                        continue;
                    }
                    if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (!IsSerializableType(f.FieldType, standIn))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            s_FieldCache[type] = list;
            return list;
        }

        private static bool IsSerializableType(Type t, bool standIn)
        {
            // Every struct counts as serializable here, while Unity's serializer skips a
            // user-defined struct that lacks [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsArray)
            {
                return false;
            }
            // Because the element check recurses, an array or List whose elements are arrays or
            // Lists passes here and is copied, while Unity's serializer skips such nested
            // collections.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), standIn);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0], standIn);
            }
            if (t.IsGenericType)
            {
                return false;
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0 || standIn && IsStandIn(t);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsToCopy(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, while Unity's serializer gives a null field of
            // a serializable class type a new instance.
            if (value == null)
            {
                return null;
            }
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string || depth > 8)
            {
                return value;
            }
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                }
                return dst;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(t);
                foreach (object item in src)
                {
                    dst.Add(CopyValue(item, map, depth + 1));
                }
                return dst;
            }
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return value;
            }
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in FieldsToCopy(t))
            {
                f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
            }
            return copy;
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<Object>
    {
        internal static readonly ReferenceComparer Instance = new ReferenceComparer();

        public bool Equals(Object a, Object b)
        {
            return ReferenceEquals(a, b);
        }

        public int GetHashCode(Object o)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }
    }
}
