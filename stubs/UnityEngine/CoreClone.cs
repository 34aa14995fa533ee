// Stand-in for the engine's serialization-based object copy: Instantiate (deep clone of a hierarchy with references
// inside it remapped), Unity's serialized-field rules, prefab assets built in code, and the blank placeholders that
// stand in for scene/prefab data (StandIn.Placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class EngineCore
    {
        static readonly Assembly s_StubAssembly = typeof(Object).Assembly;
        static readonly object Skip = new object();
        const int MaxPlaceholderDepth = 3;

        internal static bool IsStubType(Type t) { return t.Assembly == s_StubAssembly; }

        static bool IsCoreBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ScriptableObject) || t == typeof(GameObject)
                || t == typeof(object) || t == typeof(ValueType);
        }

        static bool IsSystemType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft", StringComparison.Ordinal);
        }

        // ---------------- Unity's serialization rules ----------------
        internal static bool IsSerializableType(Type t, bool allowCollections)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef) return false;
            if (t.IsArray)
                return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollections && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsInterface || t.IsAbstract || t.ContainsGenericParameters) return false;
            if (IsStubType(t))
                return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0
                    || (t.Namespace ?? "").StartsWith("UnityEngine", StringComparison.Ordinal);
            if (IsSystemType(t)) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static readonly Dictionary<Type, FieldInfo[]> s_CopyFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

        // Fields an Instantiate copies: every field of stand-in types; serialized fields of game types.
        static FieldInfo[] CopyFields(Type type)
        {
            FieldInfo[] r;
            if (s_CopyFields.TryGetValue(type, out r)) return r;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (IsStubType(t) ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerializedField(f)) list.Add(f);
                }
            r = list.ToArray();
            s_CopyFields[type] = r;
            return r;
        }

        // Serialized fields (public or [SerializeField]) of a type, below the engine's own base classes.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] r;
            if (s_SerializedFields.TryGetValue(type, out r)) return r;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerializedField(f)) list.Add(f);
            r = list.ToArray();
            s_SerializedFields[type] = r;
            return r;
        }

        // ---------------- Instantiate ----------------
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPos, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component oc ? oc.m_GameObject : null);
            if (srcGo == null) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneTree(srcGo, map, pairs, made);

            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                if (p.Key is ISerializationCallbackReceiver before)
                {
                    try { before.OnBeforeSerialize(); } catch (Exception e) { LogException(e); }
                }
                CopyObjectFields(p.Key, p.Value, map, 0);
                if (p.Value is ISerializationCallbackReceiver after)
                {
                    try { after.OnAfterDeserialize(); } catch (Exception e) { LogException(e); }
                }
            }

            Transform st = srcGo.transform, rt = root.transform;
            root.name = srcGo.name + "(Clone)";
            if (hasPos) { rt.m_LocalPosition = pos; rt.m_LocalRotation = rot; }
            else if (parent == null || worldStays) { rt.m_LocalPosition = st.position; rt.m_LocalRotation = st.rotation; }
            if (parent != null)
            {
                Vector3 wp = rt.m_LocalPosition;
                Quaternion wr = rt.m_LocalRotation;
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (hasPos || worldStays) { rt.position = wp; rt.rotation = wr; }
                if (parent.gameObject.m_IsAsset && !root.m_IsAsset) MarkAsset(root);
            }

            if (!root.m_IsAsset && !InSceneBuild)
            {
                foreach (GameObject g in made) g.m_Deferred = false;
                if (root.activeInHierarchy) ActivateTree(root);
            }
            object result;
            return map.TryGetValue(original, out result) ? (Object)result : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs, List<GameObject> made)
        {
            GameObject go = new GameObject(src.name);
            made.Add(go);
            if (!go.m_IsAsset) go.m_Deferred = true;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            Transform t = src.transform is RectTransform ? MakeRectTransform(go) : go.transform;
            Transform s = src.transform;
            t.m_LocalPosition = s.m_LocalPosition;
            t.m_LocalRotation = s.m_LocalRotation;
            t.m_LocalScale = s.m_LocalScale;
            if (s is RectTransform srt && t is RectTransform drt)
            {
                drt.m_SizeDelta = srt.m_SizeDelta;
                drt.m_AnchorMin = srt.m_AnchorMin;
                drt.m_AnchorMax = srt.m_AnchorMax;
                drt.m_Pivot = srt.m_Pivot;
            }
            map[s] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = CreateComponentInstance(c.GetType(), go);
                go.m_Components.Add(n);
                if (c is Behaviour sb) ((Behaviour)n).m_Enabled = sb.m_Enabled;
                n.m_PlaceholdersFilled = true;
                if (n is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in src.transform.m_Children)
            {
                if (ch.gameObject.m_Destroyed) continue;
                GameObject cc = CloneTree(ch.gameObject, map, pairs, made);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            Object copy = (Object)NewInstance(t);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyObjectFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try { return Activator.CreateInstance(t, true); }
                catch (TargetInvocationException) { }
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static void CopyObjectFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in CopyFields(src.GetType()))
            {
                object v = CloneValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, bool> s_PlainStruct = new Dictionary<Type, bool>();

        static bool IsPlainStruct(Type t)
        {
            bool r;
            if (s_PlainStruct.TryGetValue(t, out r)) return r;
            r = true;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || ft == t) continue;
                if (ft.IsValueType && IsPlainStruct(ft)) continue;
                r = false;
                break;
            }
            s_PlainStruct[t] = r;
            return r;
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o)
            {
                object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (v is string || v is Delegate) return v is Delegate ? Skip : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsValueType)
            {
                if (IsPlainStruct(t)) return v;
                object copy = s_MemberwiseClone.Invoke(v, null);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
                    object fv = CloneValue(f.GetValue(v), map, depth + 1);
                    if (fv != Skip) f.SetValue(copy, fv);
                }
                return copy;
            }
            object done;
            if (map.TryGetValue(v, out done)) return done;
            if (depth > 10) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = r;
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CloneValue(a.GetValue(i), map, depth + 1);
                    if (e != Skip) r.SetValue(e, i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(t);
                map[v] = r;
                foreach (object e in (IList)v)
                {
                    object ce = CloneValue(e, map, depth + 1);
                    if (ce != Skip) r.Add(ce);
                }
                return r;
            }
            if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary r = (IDictionary)Activator.CreateInstance(t);
                map[v] = r;
                foreach (DictionaryEntry e in d)
                {
                    object k = CloneValue(e.Key, map, depth + 1), val = CloneValue(e.Value, map, depth + 1);
                    if (k != Skip && val != Skip) r[k] = val;
                }
                return r;
            }
            if (IsSystemType(t))
            {
                // other generic collections (HashSet, Queue, Stack, ...) get their own copy too
                if (!t.IsGenericType || !(v is IEnumerable en) || t.GetConstructor(Type.EmptyTypes) == null) return v;
                MethodInfo add = t.GetMethod("Add", t.GetGenericArguments()) ?? t.GetMethod("Enqueue") ?? t.GetMethod("Push");
                if (add == null || add.GetParameters().Length != 1) return v;
                List<object> items = new List<object>();
                foreach (object e in en) items.Add(e);
                if (add.Name == "Push") items.Reverse();
                object r = Activator.CreateInstance(t);
                map[v] = r;
                foreach (object e in items)
                {
                    object ce = CloneValue(e, map, depth + 1);
                    if (ce != Skip) add.Invoke(r, new[] { ce });
                }
                return r;
            }
            object n = NewInstance(t);
            map[v] = n;
            CopyObjectFields(v, n, map, depth + 1);
            // nested [Serializable] data is deserialized too: it gets its callback as the engine gives it
            if (n is ISerializationCallbackReceiver receiver)
            {
                try { receiver.OnAfterDeserialize(); } catch (Exception e) { LogException(e); }
            }
            return n;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.m_IsAsset = true;
            go.m_Deferred = false;
            s_SceneObjects.Remove(go);
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
            foreach (Transform ch in go.transform.m_Children) MarkAsset(ch.gameObject);
        }

        // ---------------- prefab assets built in code ----------------
        // built, when given, learns the asset before its fields are filled (a prefab that refers to itself).
        internal static GameObject BuildAsset(Func<GameObject> build, Action<GameObject> built = null)
        {
            GameObject go;
            s_AssetBuildDepth++;
            try
            {
                go = build();
                if (go == null) return null;
                MarkAsset(go);
                if (built != null) built(go);
                FillTree(go);
            }
            finally { s_AssetBuildDepth--; }
            return go;
        }

        static void FillTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_PlaceholdersFilled) FillPlaceholders(c, 0);
            foreach (Transform ch in go.transform.m_Children.ToArray()) FillTree(ch.gameObject);
        }

        // ---------------- placeholders ----------------
        internal static T Spawn<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name ?? typeof(T).Name);
            go.m_ActiveSelf = false;
            T c = (T)AddComponent(go, typeof(T));
            foreach (Component x in go.m_Components.ToArray())
                if (!x.m_PlaceholdersFilled) FillPlaceholders(x, 0);
            go.SetActive(true);
            return c;
        }

        internal static void FillPlaceholders(Component c, int depth)
        {
            if (ReferenceEquals(c, null) || c.m_PlaceholdersFilled) return;
            c.m_PlaceholdersFilled = true;
            if (c is Transform) return;
            FillFields(c, c.GetType(), c.m_GameObject, depth, 0);
        }

        static void FillFields(object target, Type type, GameObject owner, int depth, int dataDepth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                try { FillField(target, f, owner, depth, dataDepth); }
                catch (Exception e) { LogException(e); }
            }
        }

        static void FillField(object target, FieldInfo f, GameObject owner, int depth, int dataDepth)
        {
            Type ft = f.FieldType;
            object v = f.GetValue(target);
            if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); return; }
            if (ft.IsPrimitive || ft.IsEnum) return;
            var provide = StandIn.Placeholders.Provide;
            if (provide != null && target is Component held && owner != null && (v == null || v is Array a && a.Length == 0)
                && (typeof(Object).IsAssignableFrom(ft) || ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
            {
                int saved = s_FillDepth;
                s_FillDepth = depth;
                try
                {
                    object given = provide(held, f);
                    if (given == StandIn.Placeholders.Empty) return;
                    if (given != null) { f.SetValue(target, given); return; }
                }
                finally { s_FillDepth = saved; }
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (!ReferenceEquals(v, null)) return;
                object ph = MakePlaceholder(ft, f.Name, owner, depth);
                if (ph != null) f.SetValue(target, ph);
                return;
            }
            if (ft.IsArray) { if (v == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0)); return; }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (v == null) f.SetValue(target, Activator.CreateInstance(ft));
                return;
            }
            if (IsStubType(ft))
            {
                if (v == null && !ft.IsValueType)
                {
                    try { f.SetValue(target, NewInstance(ft)); } catch (Exception) { }
                }
                return;
            }
            if (dataDepth >= 3) return;
            if (ft.IsValueType)
            {
                if (IsPlainStruct(ft)) return;
                object boxed = v;
                FillFields(boxed, ft, owner, depth, dataDepth + 1);
                f.SetValue(target, boxed);
                return;
            }
            if (v == null)
            {
                v = NewInstance(ft);
                f.SetValue(target, v);
            }
            FillFields(v, ft, owner, depth, dataDepth + 1);
        }

        static object MakePlaceholder(Type ft, string name, GameObject owner, int depth)
        {
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (owner == null || depth >= MaxPlaceholderDepth) return null;
                if (ft == typeof(GameObject)) return NewChild(name, owner, true);
                Type ct = ConcreteOf(ft);
                if (ct == null) return null;
                if (ct == typeof(Transform)) return NewChild(name, owner, true).transform;
                if (ct == typeof(RectTransform)) return MakeRectTransform(NewChild(name, owner, true));
                bool game = !IsStubType(ct);
                // an engine component already on the owner (its body, collider, renderer...) is what the field held
                if (!game)
                {
                    Component own = owner.GetComponent(ct);
                    if (own != null) return own;
                }
                GameObject go = NewChild(name, owner, false);
                Component comp = AddComponent(go, ct);
                if (comp == null) return null;
                foreach (Component cc in go.m_Components.ToArray()) FillPlaceholders(cc, depth + 1);
                if (!game) go.SetActive(true);
                return comp;
            }
            Type at = ConcreteOf(ft);
            return at == null ? null : CreateAsset(at, name);
        }

        // A child of a UI object (one with a RectTransform) is a UI object too.
        static GameObject NewChild(string name, GameObject owner, bool active)
        {
            GameObject go = new GameObject(name);
            go.m_ActiveSelf = active;
            go.layer = owner.layer;
            if (owner.transform is RectTransform) MakeRectTransform(go);
            go.transform.m_Parent = owner.transform;
            owner.transform.m_Children.Add(go.transform);
            if (owner.m_IsAsset && !go.m_IsAsset) MarkAsset(go);
            return go;
        }

        [ThreadStatic] static int s_FillDepth;

        // A host-made placeholder (StandIn.Placeholders.Make), one level below the field being filled.
        internal static object MakeHeldPlaceholder(Type type, string name, GameObject owner, Type[] others, bool shown)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                Type at = ConcreteOf(type);
                return at == null ? null : CreateAsset(at, name);
            }
            if (s_FillDepth >= MaxPlaceholderDepth) return null;
            GameObject go = NewChild(name, owner, false);
            Component comp = type == typeof(GameObject) ? null
                : type == typeof(RectTransform) ? MakeRectTransform(go) : type == typeof(Transform) ? go.transform : AddComponent(go, type);
            bool game = comp != null && !IsStubType(comp.GetType());
            foreach (Type other in others ?? Type.EmptyTypes)
            {
                AddComponent(go, other);
                game |= !IsStubType(other);
            }
            foreach (Component cc in go.m_Components.ToArray()) FillPlaceholders(cc, s_FillDepth + 1);
            if (!game || shown) go.SetActive(true);
            return comp == null ? (object)go : comp;
        }

        internal static Object CreateAsset(Type t, string name)
        {
            Object o;
            if (t == typeof(TextAsset)) o = new TextAsset("");
            else if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                FillFields(so, t, null, MaxPlaceholderDepth, 0);
                o = so;
            }
            else o = (Object)NewInstance(t);
            o.name = name ?? "";
            return o;
        }

        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

        // The type itself if concrete; else the one concrete type that derives from it (null when not obvious).
        static Type ConcreteOf(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters) return t;
            Type r;
            if (s_Concrete.TryGetValue(t, out r)) return r;
            r = null;
            int count = 0;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = a.GetName().Name ?? "";
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("Newtonsoft") || an == "mscorlib"
                    || an == "netstandard" || an.StartsWith("xunit")) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type x in types)
                {
                    if (x == null || x.IsAbstract || x.IsInterface || x.ContainsGenericParameters || !t.IsAssignableFrom(x)) continue;
                    r = x;
                    count++;
                }
            }
            if (count != 1) r = null;
            s_Concrete[t] = r;
            return r;
        }
    }
}

namespace UnityEngine
{
    internal static partial class EngineCore
    {
        internal static Type ConcreteOfPublic(Type t) { return ConcreteOf(t); }
    }
}
