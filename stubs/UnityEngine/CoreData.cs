// Stand-in for UnityEngine.PlayerPrefs (one JSON file under Application.persistentDataPath) and JsonUtility
// (Unity's field rules: public and [SerializeField] fields, [Serializable] nested types, arrays and List<T>),
// the latter handing the work to Newtonsoft.Json with a contract resolver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public sealed class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static readonly object s_Lock = new object();
        static string s_LoadedPath;
        static Dictionary<string, JToken> s_Values = new Dictionary<string, JToken>();
        static bool s_Dirty;
        static bool s_HookedExit;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static Dictionary<string, JToken> Store()
        {
            string path = FilePath;
            if (s_LoadedPath == path) return s_Values;
            if (s_Dirty) Write();
            s_LoadedPath = path;
            s_Values = new Dictionary<string, JToken>();
            s_Dirty = false;
            if (!s_HookedExit)
            {
                s_HookedExit = true;
                AppDomain.CurrentDomain.ProcessExit += delegate { FlushIfDirty(); };
            }
            try
            {
                if (File.Exists(path))
                {
                    JObject o = JObject.Parse(File.ReadAllText(path));
                    foreach (KeyValuePair<string, JToken> kv in o) s_Values[kv.Key] = kv.Value;
                }
            }
            catch (Exception e) { Debug.LogError("PlayerPrefs: could not read " + path + ": " + e.Message); }
            return s_Values;
        }

        static void Write()
        {
            if (s_LoadedPath == null) return;
            JObject o = new JObject();
            foreach (KeyValuePair<string, JToken> kv in s_Values) o[kv.Key] = kv.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(s_LoadedPath));
            string tmp = s_LoadedPath + ".tmp";
            File.WriteAllText(tmp, o.ToString(Formatting.Indented));
            File.Move(tmp, s_LoadedPath, true);
            s_Dirty = false;
        }

        internal static void FlushIfDirty()
        {
            lock (s_Lock)
            {
                if (!s_Dirty) return;
                try { Write(); }
                catch (Exception e) { Debug.LogError("PlayerPrefs: could not write: " + e.Message); }
            }
        }

        // each value is stored with its kind, as the engine keeps int, float and string apart
        static void Set(string key, string kind, JToken value)
        {
            lock (s_Lock)
            {
                Store()[key] = new JObject { ["t"] = kind, ["v"] = value };
                s_Dirty = true;
            }
        }

        static JToken Get(string key, string kind)
        {
            lock (s_Lock)
            {
                JToken t;
                if (key == null || !Store().TryGetValue(key, out t)) return null;
                if (t is JObject o && (string)o["t"] == kind) return o["v"];
                return null;
            }
        }

        public static void SetInt(string key, int value) { Set(key, "i", value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { JToken t = Get(key, "i"); return t == null ? defaultValue : (int)t; }

        public static void SetFloat(string key, float value) { Set(key, "f", value); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { JToken t = Get(key, "f"); return t == null ? defaultValue : (float)t; }

        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { JToken t = Get(key, "s"); return t == null ? defaultValue : (string)t; }

        public static bool HasKey(string key)
        {
            lock (s_Lock) return key != null && Store().ContainsKey(key);
        }

        public static void Save() { FlushIfDirty(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            FloatParseHandling = FloatParseHandling.Double,
            MaxDepth = 64
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || obj is string || t.IsArray || obj is IList) return "{}";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type.IsArray || typeof(IList).IsAssignableFrom(type) || type.IsPrimitive || type == typeof(string))
                throw new ArgumentException("JSON must represent an object type.");
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            try
            {
                object r = JsonConvert.DeserializeObject(json, type, s_Settings);
                if (r == null && type.IsValueType) r = Activator.CreateInstance(type);
                return r;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> list = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                List<Type> chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object)
                     && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    chain.Insert(0, t);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Include(t, f) || !names.Add(f.Name)) continue;
                        list.Add(f);
                    }
                return list;
            }

            static bool Include(Type declaring, FieldInfo f)
            {
                if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) return false;
                if (typeof(Object).IsAssignableFrom(f.FieldType)) return false;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
                // stand-in value types (vectors, colours, obscured numbers) keep their whole state
                if (EngineCore.IsStubType(declaring) && declaring.IsValueType)
                    return !f.IsInitOnly && EngineCore.IsSerializableType(f.FieldType, true);
                return EngineCore.IsSerializedField(f);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Readable = true;
                p.Writable = true;
                FieldInfo f = (FieldInfo)member;
                p.ValueProvider = new UnityValueProvider(f, p.ValueProvider);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                    c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                return c;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                // [Serializable] classes are written field by field, never as dictionaries/ISerializable
                if (!objectType.IsPrimitive && objectType != typeof(string) && !objectType.IsArray && !objectType.IsEnum
                    && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>))
                    && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    && objectType != typeof(object) && !typeof(JToken).IsAssignableFrom(objectType)
                    && (objectType.Namespace ?? "").StartsWith("System") == false)
                    return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }
        }

        // Unity writes null strings as "", null arrays/lists as [] and null nested objects as default objects.
        sealed class UnityValueProvider : IValueProvider
        {
            readonly FieldInfo m_Field;
            readonly IValueProvider m_Inner;

            public UnityValueProvider(FieldInfo field, IValueProvider inner) { m_Field = field; m_Inner = inner; }

            public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }

            public object GetValue(object target)
            {
                object v = m_Inner.GetValue(target);
                if (v != null) return v;
                Type t = m_Field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
                if (!t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    try { return Activator.CreateInstance(t); } catch (Exception) { }
                }
                return null;
            }
        }
    }
}
