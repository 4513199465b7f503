// Stand-in for UnityEngine.Resources, ResourceRequest and TextAsset: assets the host provides, text assets from the build output's Resources/ folder, and a blank placeholder for any other missing asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() : this("", new byte[0]) { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }

        public string text
        {
            get
            {
                // a UTF-8 byte order mark is not part of the text
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Dictionary<string, Object> s_provided = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // The host hands in an asset (a prefab it built) for a path. A prefab is a root kept out of the scene:
        // one built under an inactive parent (so that its scripts got no Awake) is taken from that parent.
        public static void Provide(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go == null && asset is Component) go = ((Component)asset).gameObject;
            if (go != null)
            {
                go.RemoveFromScene();
                go.transform.SetParent(null, false);
            }
            s_provided[Normalize(path)] = asset;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            Object provided;
            if (s_provided.TryGetValue(path, out provided) && provided != null)
                return Convert(provided, systemTypeInstance);

            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;

            Object asset = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) asset = LoadText(path);
            if (asset == null) asset = Placeholder(path, systemTypeInstance);
            if (asset != null) s_cache[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void ClearCache()
        {
            s_provided.Clear();
            s_cache.Clear();
        }

        static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        // a prefab asked for by one of its components gives that component
        static Object Convert(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            Component c = asset as Component;
            if (c != null && type == typeof(GameObject)) return c.gameObject;
            return null;
        }

        static TextAsset LoadText(string path)
        {
            foreach (string ext in s_textExtensions)
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            }
            return null;
        }

        // blank stand-ins for the art, sounds and prefabs that are not written: a GameObject for a prefab
        static Object Placeholder(string path, Type type)
        {
            string name = path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                go.RemoveFromScene();
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component)) return go.AddComponent(type);
                return go;
            }
            if (type == typeof(TextAsset) || type.IsAbstract) return null;
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException) { return null; }
        }
    }
}
