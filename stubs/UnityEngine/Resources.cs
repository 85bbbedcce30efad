// Stand-in for the Unity engine: Resources.Load reading text assets from the Resources folder on disk (and engine assets a host registers), and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        private string m_Text;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
            m_Bytes = Encoding.UTF8.GetBytes(m_Text);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        // The file's text, read as UTF-8 (a byte order mark is kept as the character U+FEFF, as Unity does).
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    m_Text = new UTF8Encoding(false).GetString(m_Bytes);
                }
                return m_Text;
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        // Extensions Unity imports as TextAsset, in the order they are tried.
        private static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        private static string s_RootPath;

        // Engine assets (prefabs...) that are not files: the host registers them by path. A registered
        // GameObject stays inactive in the scene and Instantiate gives an active copy, as with a prefab.
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static void AddAsset(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if ((object)go != null)
            {
                go.SetActive(false);
            }
            s_Assets[path.Replace('\\', '/').Trim('/')] = asset;
        }

        internal static Object FindAsset(string path)
        {
            Object asset;
            return path != null && s_Assets.TryGetValue(path.Replace('\\', '/').Trim('/'), out asset) && asset != null ? asset : null;
        }

        internal static bool IsAsset(Object asset)
        {
            foreach (Object registered in s_Assets.Values)
            {
                if (ReferenceEquals(registered, asset))
                {
                    return true;
                }
            }
            return false;
        }

        // The Resources folder. Settable; by default the first folder named "Resources" found walking up
        // from the current directory, then from AppContext.BaseDirectory (null when there is none).
        public static string RootPath
        {
            get
            {
                if (s_RootPath == null)
                {
                    s_RootPath = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
                }
                return s_RootPath;
            }
            set { s_RootPath = value; }
        }

        private static string FindRoot(string start)
        {
            if (string.IsNullOrEmpty(start))
            {
                return null;
            }
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Text assets are found; prefabs, textures, audio and other engine assets are not there: null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path) || systemTypeInstance == null)
            {
                return null;
            }
            Object registered = FindAsset(path);
            if (registered != null)
            {
                return systemTypeInstance.IsInstanceOfType(registered) ? registered : null;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }

        private static string FindFile(string path)
        {
            string root = RootPath;
            if (root == null)
            {
                return null;
            }
            string basePath = Path.Combine(root, path.Replace('\\', '/').TrimStart('/'));
            foreach (string ext in s_TextExtensions)
            {
                string file = basePath + ext;
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return AsyncOperation.Done();
        }
    }
}
