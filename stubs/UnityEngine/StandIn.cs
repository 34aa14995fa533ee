// Host API of the Unity engine stand-in (not a Unity API): the Player and the tests drive the simulated frame loop,
// register scenes and prefabs built in code, and fill serialized references with blank placeholders.
using System;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Engine
    {
        // simulated seconds per frame
        public static float FrameStep
        {
            get { return EngineCore.FrameStep; }
            set { EngineCore.FrameStep = value; }
        }

        // Runs one frame: clock -> Start -> FixedUpdate (+ physics, trigger messages) -> Update -> Invokes ->
        // coroutines -> Ticked -> LateUpdate -> WaitForEndOfFrame coroutines -> deferred Destroy -> pending LoadScene.
        public static void Frame() { EngineCore.Frame(); }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) EngineCore.Frame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            if (done()) return true;
            for (int i = 0; i < maxFrames; i++)
            {
                EngineCore.Frame();
                if (done()) return true;
            }
            return false;
        }

        // Destroys every object, forgets running coroutines/invokes, the registered scenes and prefabs; clock to 0.
        public static void Reset() { EngineCore.Reset(); }

        public static bool QuitRequested { get { return EngineCore.QuitRequested; } }

        // Raised each frame after Update and coroutines, before LateUpdate. Subscribers survive Reset.
        public static event Action Ticked
        {
            add { EngineCore.AddTicked(value); }
            remove { EngineCore.RemoveTicked(value); }
        }

        // Raised at the start of Reset.
        public static event Action Resetting
        {
            add { EngineCore.AddResetting(value); }
            remove { EngineCore.RemoveResetting(value); }
        }
    }

    public static class Scenes
    {
        // SceneManager.LoadScene(name) destroys non-DontDestroyOnLoad objects, then calls build(). Objects made in
        // build() get their null serialized references filled and are awakened (Awake/OnEnable) when build() returns.
        public static void Register(string sceneName, Action build) { EngineCore.RegisterScene(sceneName, build); }
    }

    public static class Placeholders
    {
        public static void Fill(Component c) { EngineCore.FillPlaceholders(c, 0); }

        // The host's part of the scene and prefab files: asked for each serialized reference, array or list field
        // that is empty when its component is filled (at any depth). It returns what the file holds there, null for
        // the engine's blank default, or Empty to leave the field empty.
        public static Func<Component, FieldInfo, object> Provide;
        public static readonly object Empty = new object();

        // A blank placeholder for a field of owner: a child object holding type (a Component type, or GameObject)
        // and the others beside it, each filled in turn. A game script's placeholder starts inactive unless shown.
        public static object Make(Type type, string name, GameObject owner, Type[] others, bool shown)
        {
            return EngineCore.MakeHeldPlaceholder(type, name, owner, others, shown);
        }

        // Whether the object is an asset (a prefab's content), not an object of the scene.
        public static bool IsAsset(GameObject go) { return go.m_IsAsset; }

        public static T Spawn<T>(string name = null) where T : Component { return EngineCore.Spawn<T>(name); }
    }

    public static class Assets
    {
        // Resources.Load<GameObject>(path) (or of a component on it) returns the prefab built once by build().
        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) { EngineCore.RegisterPrefab(resourcesPath, build); }
        // Resources.Load(path) without a type, of a path in the folder, returns the blank asset of that type (the
        // same one Resources.Load<T>(path) gives), as the folder holds only such assets.
        public static void RegisterAssetFolder(string resourcesFolder, Type type) { EngineCore.RegisterAssetFolder(resourcesFolder, type); }
    }
}
