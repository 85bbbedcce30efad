// The game's host: builds a prefab's objects the way the Unity inspector would have wired them — each public field of a
// component or GameObject type gets a child object of its own carrying that type; the prefab code then sets what differs.
using System;
using System.Reflection;
using UnityEngine;

namespace T2048Host
{
    public static class Builder
    {
        // How deep the game's own components found in fields are filled in their turn.
        private const int MAX_DEPTH = 3;

        // Adds T to obj (or takes the one there) and fills the fields it leaves unset.
        public static T Add<T>(GameObject obj) where T : Component
        {
            return (T)Add(obj, typeof(T), 0);
        }

        // A child of parent named name carrying T, filled.
        public static T Child<T>(GameObject parent, string name) where T : Component
        {
            return Add<T>(Object(parent, name));
        }

        // A plain child object.
        public static GameObject Object(GameObject parent, string name)
        {
            GameObject obj = new GameObject(name);
            obj.transform.parent = parent.transform;
            return obj;
        }

        // count children of parent named name0, name1... each carrying T, filled.
        public static T[] Children<T>(GameObject parent, string name, int count) where T : Component
        {
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = Child<T>(parent, name + i);
            }
            return items;
        }

        // A UIButtonMessage on obj that sends functionName to target on a click, as the inspector wired the button.
        public static GameObject Wire(GameObject obj, Component target, string functionName)
        {
            UIButtonMessage message = obj.AddComponent<UIButtonMessage>();
            message.target = target.gameObject;
            message.functionName = functionName;
            if (obj.GetComponent<Collider>() == null)
            {
                obj.AddComponent<BoxCollider>();
            }
            return obj;
        }

        private static Component Add(GameObject obj, Type type, int depth)
        {
            Component component = obj.GetComponent(type) ?? obj.AddComponent(type);
            if (depth > MAX_DEPTH)
            {
                return component;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsDefined(typeof(HideInInspector), true) || field.IsNotSerialized || !IsNull(field.GetValue(component)))
                {
                    continue;
                }
                Type fieldType = field.FieldType;
                string name = field.Name.StartsWith("m_") ? field.Name.Substring(2) : field.Name;
                if (fieldType.IsArray && Makes(fieldType.GetElementType()))
                {
                    Array items = Array.CreateInstance(fieldType.GetElementType(), 1);
                    items.SetValue(Make(obj, name + "0", fieldType.GetElementType(), depth), 0);
                    field.SetValue(component, items);
                }
                else if (Makes(fieldType))
                {
                    field.SetValue(component, Make(obj, name, fieldType, depth));
                }
            }
            return component;
        }

        private static bool IsNull(object value)
        {
            UnityEngine.Object obj = value as UnityEngine.Object;
            return value == null || (object)obj != null && obj == null;
        }

        private static bool Makes(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        private static object Make(GameObject parent, string name, Type type, int depth)
        {
            // A field of the game's own type that an object above carries points at it, as the inspector's back-references do.
            if (type.Assembly == typeof(TSystem).Assembly)
            {
                for (Transform t = parent.transform; t != null; t = t.parent)
                {
                    Component above = t.GetComponent(type);
                    if (above != null)
                    {
                        return above;
                    }
                }
            }
            GameObject child = Object(parent, name);
            if (type == typeof(GameObject))
            {
                return child;
            }
            if (type == typeof(Transform))
            {
                return child.transform;
            }
            if (type.IsAbstract)
            {
                type = Array.Find(type.Assembly.GetTypes(), t => type.IsAssignableFrom(t) && !t.IsAbstract);
            }
            return type.Assembly == typeof(TSystem).Assembly ? Add(child, type, depth + 1) : child.AddComponent(type);
        }
    }
}
