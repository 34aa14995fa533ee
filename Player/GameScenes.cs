// The engine's part of the scenes: what each scene of the game holds, built in code because the scene files are
// not in the repository. Each object is made the way the scene would hold it: its serialized references are
// blank placeholders (StandIn.Placeholders), its text assets come from Resources/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class GameScenes
    {
        static readonly Assembly GameAssembly = typeof(SaveGameController).Assembly;

        // The scenes the game loads by name, and the controllers the game's code looks for in each of them.
        public static readonly Dictionary<string, string[]> Contents = new Dictionary<string, string[]>
        {
            // "A+B": B sits on A's object. AllMissionManager keeps its object (DontDestroyOnLoad) and listens to the
            // EventManager found at its OnEnable for the rest of the game: the EventManager shares that object.
            ["LoadingFirst"] = new[] { "SaveGameController", "CSVReader", "EventManager+AllMissionManager",
                "DetectedCheatController", "AdsVideoController", "InappController", "MyAssetBundleManager" },
            ["Login"] = new[] { "SocialController", "LoginController", "LoginMenuDialog" },
            ["Loading"] = new[] { "LoadingController" },
            ["Main"] = new[] { "MainController" },
            ["SelectMap"] = new[] { "SelectMapController" },
            ["MapExtension"] = new[] { "MapExtensionController" },
            ["scene_demo"] = new[] { "Framework.DemoGameplay", "Framework.SystemClearDemo" },
            // The story intro a new player sees before the tutorial battle (LoginController.OnClickStart).
            ["StoryIntro"] = new[] { "ShowCotTruyen" },
            // The battles the "Loading" scene opens by GameManager.indexLoading (LoadingController.GetSceneName).
            ["GamePlay"] = new[] { "UIGamePlayTest", "SpawnEnemiesTest" },
            ["ChaoGate"] = new[] { "UIChaoGateController", "SpawnEnemiesChaoGate" },
            ["DeadCity"] = new[] { "DeadCityGamePlay", "SpawnEnemiesDeadCity" },
            ["Arena"] = new[] { "UIArena" },
            ["GoldDungeon"] = new[] { "UIGoldDungeon", "SpawnEnemiesGoldDungeon" },
            ["ArshaTower"] = new[] { "UIArshaTower", "SpawnEnemiesArshaTower" },
            ["WorldBoss"] = new[] { "UIWorldBoss", "SpawnEnemiesWorldBoss" },
            ["BossEvent"] = new[] { "UIBossEvent" },
        };

        public static void RegisterAll()
        {
            foreach (var scene in Contents)
            {
                var names = scene.Value;
                StandIn.Scenes.Register(scene.Key, () => Build(names));
            }
        }

        public static void Build(IEnumerable<string> typeNames)
        {
            foreach (var name in typeNames)
            {
                var parts = name.Split('+');
                var first = Spawn(parts[0]);
                for (int i = 1; i < parts.Length && first != null; i++)
                    AddTo(first.gameObject, parts[i]);
            }
        }

        // Adds the named component to an object already in the scene, filled as Spawn fills it.
        static void AddTo(GameObject go, string typeName)
        {
            var type = FindType(typeName);
            if (type == null)
            {
                Console.WriteLine($"[Player] {typeName} is not in the build; left out of the scene");
                return;
            }
            go.SetActive(false);
            var component = go.AddComponent(type);
            FillTextAssets(component);
            StandIn.Placeholders.Fill(component);
            go.SetActive(true);
        }

        public static Type FindType(string name)
        {
            return GameAssembly.GetType(name) ?? GameAssembly.GetTypes().FirstOrDefault(t => t.Name == name);
        }

        // Builds one scene object holding the named component; null when that class is not in the build.
        public static Component Spawn(string typeName)
        {
            var type = FindType(typeName);
            if (type == null)
            {
                Console.WriteLine($"[Player] {typeName} is not in the build; left out of the scene");
                return null;
            }
            var go = new GameObject(type.Name);
            go.SetActive(false);
            var component = go.AddComponent(type);
            FillTextAssets(component);
            StandIn.Placeholders.Fill(component);
            go.SetActive(true);
            return component;
        }

        // A TextAsset field named csvDataX is the CSV file Resources/X.
        static void FillTextAssets(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.FieldType == typeof(TextAsset) && field.Name.StartsWith("csvData"))
                    field.SetValue(component, Resources.Load<TextAsset>(field.Name.Substring("csvData".Length)));
            }
        }
    }
}
