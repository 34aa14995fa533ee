// Stand-in for UnityEngine.Resources, TextAsset, AsyncOperation/ResourceRequest, AssetBundle, Caching and Hash128:
// text assets are read from <base>/Resources/, prefabs are those registered by the host (StandIn.Assets), other art
// is a blank placeholder; absent prefabs are null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal static partial class EngineCore
    {
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_BlankAssets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, TextAsset> s_TextAssets = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
        internal static readonly HashSet<string> s_CachedBundles = new HashSet<string>();
        static readonly Dictionary<string, Type> s_AssetFolders = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        static string NormPath(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        internal static void RegisterPrefab(string path, Func<GameObject> build)
        {
            path = NormPath(path);
            s_PrefabBuilders[path] = build;
            s_Prefabs.Remove(path);
        }

        internal static void RegisterAssetFolder(string folder, Type type)
        {
            s_AssetFolders[NormPath(folder)] = type;
        }

        static void ResetAssets()
        {
            s_PrefabBuilders.Clear();
            s_Prefabs.Clear();
            s_BlankAssets.Clear();
            s_TextAssets.Clear();
            s_CachedBundles.Clear();
            s_AssetFolders.Clear();
        }

        internal static GameObject LoadPrefab(string path)
        {
            path = NormPath(path);
            GameObject go;
            if (s_Prefabs.TryGetValue(path, out go) && go != null) return go;
            Func<GameObject> build;
            if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
            go = BuildAsset(build, built =>
            {
                if (string.IsNullOrEmpty(built.name)) built.name = LastSegment(path);
                s_Prefabs[path] = built;
            });
            return go;
        }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        internal static string ResourcesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static TextAsset LoadText(string path)
        {
            path = NormPath(path);
            TextAsset ta;
            if (s_TextAssets.TryGetValue(path, out ta)) return ta;
            string full = Path.Combine(ResourcesFolder, path);
            string dir = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            ta = null;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta"))
                    {
                        ta = new TextAsset(File.ReadAllBytes(f));
                        ta.name = Path.GetFileNameWithoutExtension(f);
                        break;
                    }
            if (ta != null) s_TextAssets[path] = ta;
            return ta;
        }

        internal static Object Load(string path, Type type)
        {
            if (type == null) type = typeof(Object);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab != null)
                {
                    if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
                    return prefab.GetComponent(type);
                }
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                TextAsset ta = LoadText(path);
                if (ta != null || type == typeof(TextAsset)) return ta;
            }
            // an untyped load in a folder of assets of one type (e.g. skeleton data) gives that type's asset
            Type folderType;
            if (type == typeof(Object) && s_AssetFolders.TryGetValue(NormPath(Path.GetDirectoryName(NormPath(path))), out folderType))
                type = folderType;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
            // art and other assets: a blank placeholder, the same object for the same path
            string key = NormPath(path) + "|" + type.FullName;
            Object blank;
            if (s_BlankAssets.TryGetValue(key, out blank)) return blank;
            Type ct = ConcreteOf(type);
            if (ct == null) return null;
            blank = CreateAsset(ct, LastSegment(NormPath(path)));
            s_BlankAssets[key] = blank;
            return blank;
        }

        internal static List<Object> LoadAll(string path, Type type)
        {
            string prefix = NormPath(path);
            string pre = prefix.Length == 0 ? "" : prefix + "/";
            List<Object> list = new List<Object>();
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
                foreach (string k in new List<string>(s_PrefabBuilders.Keys))
                    if (k.StartsWith(pre, StringComparison.OrdinalIgnoreCase))
                    {
                        GameObject g = LoadPrefab(k);
                        if (g == null) continue;
                        if (type == typeof(GameObject) || type == typeof(Object)) list.Add(g);
                        else { Component c = g.GetComponent(type); if (c != null) list.Add(c); }
                    }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.Combine(ResourcesFolder, prefix);
                if (Directory.Exists(dir))
                    foreach (string f in Directory.GetFiles(dir))
                    {
                        if (f.EndsWith(".meta")) continue;
                        TextAsset ta = LoadText(pre + Path.GetFileNameWithoutExtension(f));
                        if (ta != null) list.Add(ta);
                    }
            }
            return list;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineCore.Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return EngineCore.Load(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)EngineCore.Load(path, typeof(T)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> r = new List<T>();
            foreach (Object o in EngineCore.LoadAll(path, typeof(T))) r.Add((T)o);
            return r.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(EngineCore.Load(path, typeof(T)));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Done = true;
            return op;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public AsyncOperation() { }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; m_Done = true; }
        public Object asset { get { return m_Asset; } }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
                }
                return m_Text;
            }
        }

        internal byte[] bytes { get { return m_Bytes; } }

        public override string ToString() { return text; }
    }

    // Asset-bundle contents are not here: every asset asked for is a blank placeholder of the asked type.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public AssetBundle() { }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(GameObject)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        internal Object LoadAsset(string name, Type type)
        {
            string key = name + "|" + type.FullName;
            Object o;
            if (m_Loaded.TryGetValue(key, out o)) return o;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Type ct = type == typeof(GameObject) ? null : EngineCore.ConcreteOfPublic(type);
                if (type != typeof(GameObject) && ct == null) return null;
                GameObject go = EngineCore.BuildAsset(delegate
                {
                    GameObject g = new GameObject(name);
                    if (ct != null) g.AddComponent(ct);
                    return g;
                });
                o = ct == null ? (Object)go : go.GetComponent(type);
            }
            else
            {
                Type ct = EngineCore.ConcreteOfPublic(type);
                if (ct == null) return null;
                o = EngineCore.CreateAsset(ct, name);
            }
            m_Loaded[key] = o;
            return o;
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return EngineCore.s_CachedBundles.Contains(url + "|" + hash);
        }
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly string m_Hex;

        Hash128(string hex) { m_Hex = hex; }

        public static Hash128 Parse(string hashString)
        {
            string h = (hashString ?? "").Trim().ToLowerInvariant();
            if (h.Length > 32) h = h.Substring(0, 32);
            return new Hash128(h.PadRight(32, '0'));
        }

        public override string ToString() { return m_Hex ?? new string('0', 32); }
        public bool Equals(Hash128 other) { return ToString() == other.ToString(); }
        public override bool Equals(object obj) { return obj is Hash128 h && Equals(h); }
        public override int GetHashCode() { return ToString().GetHashCode(); }
        public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
        public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
    }
}
