// Stand-in for UnityEngine.Object (the base of every engine object) and ScriptableObject: identity, names,
// destroyed-equals-null comparison, Instantiate/Destroy/Find over the engine stand-in's object registry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_InstanceID;
        string m_Name;
        internal bool m_Destroyed;

        public Object() { m_InstanceID = ++s_NextId; }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            if (m_InstanceID == 0) m_InstanceID = ++s_NextId; // objects made without running the constructor
            return m_InstanceID;
        }

        public override int GetHashCode() { return GetInstanceID(); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        static bool IsNullOrDestroyed(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool an = IsNullOrDestroyed(a), bn = IsNullOrDestroyed(b);
            if (an && bn) return true;
            if (an || bn) return false;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

        public override string ToString()
        {
            if (m_Destroyed) return "null";
            return (name ?? "") + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original)
        {
            return EngineCore.Instantiate(original, null, false, false, default(Vector3), default(Quaternion));
        }
        public static Object Instantiate(Object original, Transform parent)
        {
            return EngineCore.Instantiate(original, parent, false, false, default(Vector3), default(Quaternion));
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineCore.Instantiate(original, null, false, true, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { EngineCore.Destroy(obj, 0f, false); }
        public static void Destroy(Object obj, float t) { EngineCore.Destroy(obj, t, true); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target == null) return;
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineCore.FindObjects(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineCore.FindObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        internal static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            EngineCore.SendToPlainObject(so, "Awake");
            EngineCore.SendToPlainObject(so, "OnEnable");
            return so;
        }
    }

    // ---- Attributes of the runtime side (inspector-only attributes live in MathCore.cs) ----
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SelectionBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
