// Stand-in for the Unity player loop: the engine stand-in's object registry, life-cycle messages found by name,
// the simulated clock, coroutines, Invoke, deferred Destroy and scene loading. Driven by StandIn.Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class EngineCore
    {
        // ---------------- clock ----------------
        internal static float FrameStep = 0.02f;
        internal static double s_Time, s_UnscaledTime, s_FixedTime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static int s_FrameCount;
        internal static bool s_InFixedUpdate;
        internal static bool QuitRequested;
        static bool s_QuitMessagePending;

        internal static event Action Ticked;
        internal static event Action Resetting;
        internal static void AddTicked(Action a) { Ticked += a; }
        internal static void RemoveTicked(Action a) { Ticked -= a; }
        internal static void AddResetting(Action a) { Resetting += a; }
        internal static void RemoveResetting(Action a) { Resetting -= a; }

        // ---------------- registry ----------------
        static readonly List<GameObject> s_SceneObjects = new List<GameObject>();
        static long s_Activations;
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();

        internal static int s_AssetBuildDepth;          // > 0 while a prefab is being built (objects are assets)
        static List<GameObject> s_SceneBuildObjects;    // non-null while a scene is being built
        [ThreadStatic] static GameObject s_ConstructingOwner;

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
        }

        internal static GameObject TakeConstructingOwner()
        {
            GameObject g = s_ConstructingOwner;
            s_ConstructingOwner = null;
            return g;
        }

        internal static void RegisterGameObject(GameObject go)
        {
            if (s_AssetBuildDepth > 0) { go.m_IsAsset = true; return; }
            s_SceneObjects.Add(go);
            go.m_ActiveSince = ++s_Activations;
            if (s_SceneBuildObjects != null)
            {
                go.m_Deferred = true;
                s_SceneBuildObjects.Add(go);
            }
        }

        internal static int RootSiblingIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in s_SceneObjects)
            {
                if (go.transform.m_Parent != null) continue;
                if (go.transform == t) return i;
                i++;
            }
            return 0;
        }

        internal static Component CreateComponentInstance(Type type, GameObject owner)
        {
            GameObject saved = s_ConstructingOwner;
            s_ConstructingOwner = owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.m_GameObject = owner;
                return c;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally { s_ConstructingOwner = saved; }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed.");
            if (type == null) throw new ArgumentNullException("componentType");
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) return MakeRectTransform(go);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + type.Name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null && !req.IsAbstract && !req.IsInterface)
                        AddComponent(go, req);
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.");
                return null;
            }
            Component c = CreateComponentInstance(type, go);
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !go.m_IsAsset)
            {
                s_Behaviours.Add(mb);
                if (!go.m_Deferred && go.activeInHierarchy) ActivateBehaviour(mb);
            }
            return c;
        }

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.transform is RectTransform existing) return existing;
            Transform old = go.transform;
            RectTransform rt = (RectTransform)CreateComponentInstance(typeof(RectTransform), go);
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            old.m_Children.Clear();
            int ci = go.m_Components.IndexOf(old);
            go.m_Components[ci] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // ---------------- messages ----------------
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_MethodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            MethodInfo found;
            if (s_MethodCache.TryGetValue(key, out found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        if (found == null || ps.Length > found.GetParameters().Length) found = m;
                    }
                }
                if (found != null) break;
            }
            s_MethodCache[key] = found;
            return found;
        }

        // Calls a message; an exception is logged (as the engine does) and does not stop the caller.
        internal static object Send(object target, string name, object arg = null, Type argType = null)
        {
            MethodInfo m = FindMessage(target.GetType(), name, argType);
            if (m == null) return null;
            return Call(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void SendToPlainObject(Object o, string name) { Send(o, name); }

        internal static void LogException(Exception e)
        {
            Debug.WriteLine("EXCEPTION: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true);
        }

        // ---------------- life cycle ----------------
        static bool Live(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_GameObject != null && !mb.m_GameObject.m_Destroyed && !mb.m_GameObject.m_IsAsset;
        }

        // Awake (once) then OnEnable if enabled; Start queued for the next frame.
        internal static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (!Live(mb) || !mb.m_GameObject.activeInHierarchy) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
                if (!Live(mb) || !mb.m_GameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled && !mb.m_EnabledState)
            {
                mb.m_EnabledState = true;
                Send(mb, "OnEnable");
                QueueStart(mb);
            }
        }

        static void QueueStart(MonoBehaviour mb)
        {
            if (mb.m_Started || mb.m_StartQueued) return;
            mb.m_StartQueued = true;
            s_PendingStart.Add(mb);
        }

        static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_EnabledState) return;
            mb.m_EnabledState = false;
            Send(mb, "OnDisable");
        }

        internal static void BehaviourEnabledChanged(Behaviour b)
        {
            if (b is Collider2D col && !col.m_Enabled) Collider2DDisabled(col);
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !Live(mb) || mb.m_GameObject.m_Deferred || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) ActivateBehaviour(mb);
            else DisableBehaviour(mb);
        }

        internal static void HierarchyActivationChanged(GameObject go, bool nowActive)
        {
            if (go.m_IsAsset || go.m_Deferred || go.m_Destroyed) return;
            if (nowActive) ActivateTree(go);
            else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.m_Deferred) return;
            go.m_ActiveSince = ++s_Activations;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) ActivateBehaviour(mb);
            foreach (Transform ch in go.transform.m_Children.ToArray())
                if (ch.gameObject.m_ActiveSelf) ActivateTree(ch.gameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    DisableBehaviour(mb);
                    StopAllCoroutines(mb);
                }
            foreach (Transform ch in go.transform.m_Children.ToArray())
                if (ch.gameObject.m_ActiveSelf) DeactivateTree(ch.gameObject);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 16 && s_PendingStart.Count > 0; pass++)
            {
                MonoBehaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Started || !Live(mb) || !mb.m_EnabledState) continue;
                    mb.m_Started = true;
                    MethodInfo m = FindMessage(mb.GetType(), "Start", null);
                    if (m == null) continue;
                    object r = Call(mb, m, null);
                    if (r is IEnumerator e && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, e);
                }
            }
        }

        static void SendToAll(string name, object arg = null, Type argType = null, bool needStarted = true)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!Live(mb) || !mb.m_EnabledState || (needStarted && !mb.m_Started)) continue;
                Send(mb, name, arg, argType);
            }
        }

        // ---------------- frame ----------------
        internal static void Frame()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = FrameStep;
            s_DeltaTime = FrameStep * s_TimeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += FrameStep;

            RunStarts();

            // FixedUpdate steps (with the 2D physics step and trigger messages after each)
            int steps = 0;
            while (s_FixedDeltaTime > 0f && s_FixedTime + s_FixedDeltaTime <= s_Time + 1e-7 && steps < 50)
            {
                steps++;
                s_FixedTime += s_FixedDeltaTime;
                float saved = s_DeltaTime;
                s_DeltaTime = s_FixedDeltaTime;
                s_InFixedUpdate = true;
                try
                {
                    SendToAll("FixedUpdate");
                    ResumeCoroutines(WaitFixed);
                    PhysicsStep(s_FixedDeltaTime);
                }
                finally { s_InFixedUpdate = false; s_DeltaTime = saved; }
            }
            if (steps == 50) s_FixedTime = s_Time;

            SendToAll("Update");
            RunInvokes();
            ResumeCoroutines(WaitFrame);
            Action t = Ticked;
            if (t != null)
            {
                try { t(); } catch (Exception e) { LogException(e); }
            }
            SendToAll("LateUpdate");
            ResumeCoroutines(WaitEndOfFrame);
            RunPendingDestroys();
            RunPendingScene();
            if (s_QuitMessagePending)
            {
                s_QuitMessagePending = false;
                SendToAll("OnApplicationQuit", null, null, false);
            }
            PlayerPrefs.FlushIfDirty();
        }

        internal static void RequestQuit()
        {
            if (!QuitRequested) s_QuitMessagePending = true;
            QuitRequested = true;
        }

        // ---------------- coroutines ----------------
        const int WaitFrame = 0, WaitFixed = 1, WaitEndOfFrame = 2;
        // wait kinds
        const int KNextFrame = 0, KScaled = 1, KEndOfFrame = 2, KFixed = 3, KCoroutine = 4, KAsync = 5;

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_Destroyed || owner.m_GameObject == null || owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Coroutines.Remove(co);
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null && !co.m_Done) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && co.m_Routine == routine) Finish(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner) Finish(co);
        }

        static void Step(Coroutine co)
        {
            int guard = 0;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    Finish(co);
                    ResumeWaiters(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                // A request is answered when made, but as with a real one the game goes on in the next frame.
                if (cur is WWW) { SetWait(co, cur); return; }
                if (cur is IEnumerator nested && !(cur is Coroutine))
                {
                    if (++guard > 10000) { co.m_WaitKind = KNextFrame; co.m_ResumeFrame = s_FrameCount + 1; return; }
                    co.m_Stack.Push(nested);
                    continue;
                }
                SetWait(co, cur);
                return;
            }
        }

        // A coroutine that waits on another one goes on as soon as that one ends (in the same frame).
        static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine w in s_Coroutines.ToArray())
            {
                if (w.m_Done || w.m_WaitKind != KCoroutine || w.m_WaitOn != (object)done) continue;
                if (!Live(w.m_Owner) || !w.m_Owner.m_GameObject.activeInHierarchy) { Finish(w); continue; }
                if (s_FrameCount >= w.m_ResumeFrame) Step(w);
            }
        }

        static void SetWait(Coroutine co, object y)
        {
            co.m_WaitOn = null;
            co.m_ResumeFrame = s_FrameCount + 1;
            if (y is WaitForSeconds ws) { co.m_WaitKind = KScaled; co.m_ResumeTime = s_Time + ws.m_Seconds; }
            else if (y is WaitForEndOfFrame) { co.m_WaitKind = KEndOfFrame; co.m_ResumeFrame = s_FrameCount; }
            else if (y is Coroutine c) { co.m_WaitKind = KCoroutine; co.m_WaitOn = c; }
            else if (y is AsyncOperation op) { co.m_WaitKind = KAsync; co.m_WaitOn = op; }
            else co.m_WaitKind = KNextFrame;
        }

        static bool Ready(Coroutine co, int phase)
        {
            switch (co.m_WaitKind)
            {
                case KEndOfFrame: return phase == WaitEndOfFrame && s_FrameCount >= co.m_ResumeFrame;
                case KFixed: return phase == WaitFixed;
                default:
                    if (phase != WaitFrame || s_FrameCount < co.m_ResumeFrame) return false;
                    switch (co.m_WaitKind)
                    {
                        case KScaled: return s_Time >= co.m_ResumeTime - 1e-6;
                        case KCoroutine: return ((Coroutine)co.m_WaitOn).m_Done;
                        case KAsync: return ((AsyncOperation)co.m_WaitOn).isDone;
                        default: return true;
                    }
            }
        }

        static void ResumeCoroutines(int phase)
        {
            if (s_Coroutines.Count == 0) return;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                MonoBehaviour owner = co.m_Owner;
                if (!Live(owner) || !owner.m_GameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, phase)) Step(co);
            }
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = s_Time + Math.Max(0f, time), Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (!Live(e.Owner)) { s_Invokes.Remove(e); continue; }
                if (s_Time < e.Due - 1e-6) continue;
                if (e.Rate > 0f) e.Due += e.Rate;
                else s_Invokes.Remove(e);
                MethodInfo m = FindMessage(e.Owner.GetType(), e.Method, null);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Call(e.Owner, m, null);
            }
        }

        // ---------------- Destroy ----------------
        internal static void Destroy(Object obj, float t, bool delayed)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject g && g.m_IsAsset || obj is Component c && c.m_GameObject != null && c.m_GameObject.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, delayed ? s_Time + t : double.MinValue));
        }

        static void RunPendingDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            KeyValuePair<Object, double>[] all = s_PendingDestroy.ToArray();
            foreach (KeyValuePair<Object, double> p in all)
            {
                if (p.Value > s_Time + 1e-6) continue;
                s_PendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go) { DestroyGameObject(go); return; }
            if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c);
                if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                DisableBehaviour(mb);
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.m_Awoken && !mb.m_GameObject.m_IsAsset) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.activeInHierarchy && !go.m_Deferred) DeactivateTree(go);
            DestroyTree(go);
            Transform t = go.transform;
            if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Transform ch in go.transform.m_Children.ToArray()) DestroyTree(ch.gameObject);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_Destroyed = true;
            s_SceneObjects.Remove(go);
        }

        // ---------------- queries ----------------
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in s_SceneObjects.ToArray())
            {
                if (go.m_Destroyed || go.m_Deferred || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        internal static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            foreach (Component c in go.m_Components)
                if (type.IsInstanceOfType(c)) return c;
            foreach (Transform ch in go.transform.m_Children)
            {
                Component r = FindInChildren(ch.gameObject, type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }

        internal static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (c is T t) list.Add(t);
            foreach (Transform ch in go.transform.m_Children) CollectInChildren(ch.gameObject, includeInactive, list);
        }

        // ---------------- scenes ----------------
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_SceneOrder = new List<string>();
        internal static string s_ActiveScene = "";
        static string s_PendingScene;

        internal static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name);
            s_Scenes[name] = build;
        }

        internal static void RequestLoadScene(string name)
        {
            if (name == null || !s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_PendingScene = name;
        }

        static void RunPendingScene()
        {
            if (s_PendingScene == null) return;
            string name = s_PendingScene;
            s_PendingScene = null;
            LoadSceneNow(name);
        }

        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject go in s_SceneObjects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyGameObject(go);
            s_PendingDestroy.RemoveAll(p => p.Key.m_Destroyed);
            s_ActiveScene = name;
            List<GameObject> built = new List<GameObject>();
            List<GameObject> saved = s_SceneBuildObjects;
            s_SceneBuildObjects = built;
            try
            {
                try { s_Scenes[name](); }
                catch (Exception e) { LogException(e); }
                // the scene's objects exist: fill their null serialized references (placeholders join the scene)
                for (int i = 0; i < built.Count; i++)
                {
                    GameObject go = built[i];
                    if (go.m_Destroyed || go.m_IsAsset) continue;
                    foreach (Component c in go.m_Components.ToArray())
                        if (!c.m_PlaceholdersFilled && !(c is Transform)) FillPlaceholders(c, 0);
                }
            }
            finally { s_SceneBuildObjects = saved; }
            EndSceneBuild(built);
            int index = s_SceneOrder.IndexOf(name);
            SendToAll("OnLevelWasLoaded", index, typeof(int), false);
        }

        // Awake/OnEnable the scene's objects once all exist (Start comes before the next Update).
        static void EndSceneBuild(List<GameObject> built)
        {
            foreach (GameObject go in built) go.m_Deferred = false;
            foreach (GameObject go in built)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) ActivateBehaviour(mb);
            }
        }

        internal static bool InSceneBuild { get { return s_SceneBuildObjects != null; } }

        // ---------------- reset (tests) ----------------
        internal static void Reset()
        {
            Action r = Resetting;
            if (r != null)
            {
                try { r(); } catch (Exception e) { LogException(e); }
            }
            foreach (GameObject go in s_SceneObjects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    try { DestroyGameObject(go); } catch (Exception e) { LogException(e); }
                }
            s_SceneObjects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            foreach (Coroutine co in s_Coroutines) co.m_Done = true;
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_PendingScene = null;
            s_ActiveScene = "";
            s_Scenes.Clear();
            s_SceneOrder.Clear();
            s_SceneBuildObjects = null;
            s_AssetBuildDepth = 0;
            s_Time = s_UnscaledTime = s_FixedTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
            QuitRequested = false;
            s_QuitMessagePending = false;
            ResetPhysics();
            ResetAssets();
            PlayerPrefs.FlushIfDirty();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
}
