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
            // EventManager shares the object of AllMissionManager, which keeps it across scenes: its listeners
            // (AllMissionManager's, registered once) must outlive the scene, and the battle scenes use it too.
            ["LoadingFirst"] = new[] { "SaveGameController", "CSVReader", "EventManager+AllMissionManager",
                "DetectedCheatController", "AdsVideoController", "InappController", "SocialController",
                "MyAssetBundleManager" },
            ["Login"] = new[] { "LoginController", "LoginMenuDialog" },
            ["Loading"] = new[] { "LoadingController" },
            ["Main"] = new[] { "MainController" },
            ["SelectMap"] = new[] { "SelectMapController" },
            ["MapExtension"] = new[] { "MapExtensionController" },
            ["scene_demo"] = new[] { "Framework.DemoGameplay", "Framework.SystemClearDemo" },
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

        // UI prefabs the game loads from Resources (the main screen's panels, notices): path -> the component the
        // code expects on it ("" for a plain object, such as the waiting spinners).
        public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
        {
            ["SelectMap/NotificeToast"] = "NotificeController",
            ["SelectMap/Notifice"] = "NotificeController",
            ["Loading"] = "",
            ["LoadingChaoGate"] = "",
            ["SelectMap/systemHero"] = "SystemHeroController",
            ["SelectMap/systemInventory"] = "SystemShopInventory",
            ["SelectMap/SummonManager"] = "SummonController",
            ["SelectMap/SystemAwekening"] = "LibraryHeroes",
            ["SelectMap/LuckyCircle"] = "Obreria.LuckyCircle",
            ["SelectMap/systemShop"] = "SystemShopController",
            ["SelectMap/systemCraftAndUpgrade"] = "SystemCraftAndUpgrade",
            ["SelectMap/ChaoGate"] = "ChaoGateController",
            ["SelectMap/LoadingFlash"] = "LoadingFlashController",
        };

        public static void RegisterAll()
        {
            foreach (var scene in Contents)
            {
                var names = scene.Value;
                StandIn.Scenes.Register(scene.Key, () => Build(names));
            }
            foreach (var folder in AssetFolders)
                StandIn.Assets.RegisterAssetFolder(folder.Key, folder.Value);
            foreach (var prefab in Prefabs)
            {
                var names = prefab.Value;
                var name = prefab.Key.Substring(prefab.Key.LastIndexOf('/') + 1);
                StandIn.Assets.RegisterPrefab(prefab.Key, () =>
                {
                    var root = names.Length == 0 ? new GameObject(name) : MakeObject(name, names).gameObject;
                    GiveRectTransforms(root.transform);
                    root.SetActive(true);
                    return root;
                });
            }
        }

        // As in any UI prefab, each of its objects has a RectTransform.
        static void GiveRectTransforms(Transform t)
        {
            if (!(t is RectTransform))
                t = t.gameObject.AddComponent<RectTransform>();
            for (int i = 0; i < t.childCount; i++)
                GiveRectTransforms(t.GetChild(i));
        }

        // Serialized arrays a scene object holds with a fixed number of elements (the code indexes them so):
        // "Type.field" -> length. Each element is a blank placeholder, as the scene would hold an object there.
        public static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
        {
            ["LoginMenuDialog.btnGG_GC"] = 2,
            // The hero panel: a box and a red point for each hero, two tabs (info, skills), six skills, nine stats.
            ["SystemHeroController.boxHero"] = 15,
            ["SystemHeroController.pointRedHero"] = 15,
            ["SystemHeroController.systemAllTab"] = 2,
            ["SystemHeroController.btnOn"] = 2,
            ["SystemHeroController.btnOff"] = 2,
            ["SystemHeroController.SelectSkill"] = 6,
            ["SystemHeroController.ImageSkill"] = 6,
            ["SystemHeroController.FrameSkill"] = 6,
            ["SystemHeroController.levelSkill"] = 6,
            ["SystemHeroController.SpriteFrameSkill"] = 2,
            ["SystemHeroController.TexhMeshInfoPlayer"] = 9,
            // Its awakening tab: four materials, three hero medals, ten stats.
            ["AwekeningHeroes.textNumberMaterial"] = 4,
            ["AwekeningHeroes.spriteFragment"] = 3,
            ["InfoStatAwakening.allText"] = 10,
            // The online gifts of the main screen: six gifts, eight gifts for a video, four materials among them.
            ["DailyCollectDialog._btnCollect"] = 6,
            ["DailyCollectDialog._txtTimeRemain"] = 6,
            ["DailyCollectDialog._txtReceived"] = 6,
            ["DailyCollectDialog._timeRemaining"] = 6,
            ["DailyCollectDialog._itemScroll"] = 6,
            ["DailyCollectDialog._itemRandom"] = 8,
            ["DailyCollectDialog.materialSprite"] = 4,
            // The event panel's red points: two for the week's event, three for the month's.
            ["SystemEventController.pointRedWeek"] = 2,
            ["SystemEventController.pointRedMonth"] = 3,
            // The map screen: six maps.
            ["SelectMapController.map"] = 6,
        };

        // Reference fields a prefab holds empty because the code that opens it sets them ("Type.field"): the panel
        // asks whether it has them (e.g. the hero panel goes back to whichever screen opened it). They are emptied
        // after the fill; the blank placeholder made for them stays behind, unreferenced.
        public static readonly HashSet<string> SetByOpener = new HashSet<string>
        {
            "SystemHeroController._Main", "SystemHeroController._windowStage", "SystemHeroController._goldDungeon",
            "SystemHeroController._deadCity", "SystemHeroController._chaoGate", "SystemHeroController._arshaTower",
            "SystemHeroController._worldBoss", "SystemHeroController._wdKillBoss",
            "SystemShopInventory._Main", "SystemShopInventory._systemHr",
        };

        // A referenced object (or each element of an array) that holds other components beside the field's own
        // ("Type.field" -> "A+B"), as the object in the scene or prefab does.
        public static readonly Dictionary<string, string> HeldWith = new Dictionary<string, string>
        {
            ["SystemHeroController.skeletonHr"] = "AnimHeroPicked",
            ["SystemHeroController.UIShowComment"] = "CommentListController",
            // A notice's board is an image that fades in.
            ["NotificeController.Board"] = "Image",
            // The map screen: each map is a button with its MapController.
            ["SelectMapController.map"] = "Button+MapController",
            ["SelectMapController.mapFreemanIsland"] = "Button+MapController",
        };

        // A referenced object that holds a number of children with a script ("Type.field" -> "Script*count"), as
        // the prefab lays them out (the code finds them with GetComponentsInChildren).
        public static readonly Dictionary<string, string> ChildrenOf = new Dictionary<string, string>
        {
            // The lucky wheel: one slice for each prize of FortuneWheelConfig.
            ["LuckyCircle.wheelPartsParent"] = "Obreria.LuckyChild*12",
        };

        // Objects of HeldWith that the scene shows from the start (active, as a game script's placeholder is not).
        public static readonly HashSet<string> Shown = new HashSet<string>
        {
            "SelectMapController.map", "SelectMapController.mapFreemanIsland",
        };

        // Resources folders holding assets of one type, which the code loads without naming the type.
        public static readonly Dictionary<string, Type> AssetFolders = new Dictionary<string, Type>
        {
            ["SkeletonHero"] = typeof(Spine.Unity.SkeletonDataAsset),
            ["PetSkeleton"] = typeof(Spine.Unity.SkeletonDataAsset),
        };

        // Spine skeletons the scene sets playing ("Type.field" -> the SkeletonGraphic's starting animation, looped):
        // the code asks what plays on track 0 before it sets another.
        public static readonly Dictionary<string, string> StartingAnimations = new Dictionary<string, string>
        {
            // Each map of the map screen and its scroll.
            ["MapController.skeletonMap"] = "idle",
            ["MapController.skeletonCuon"] = "idle",
        };

        public static void Build(IEnumerable<string> typeNames)
        {
            foreach (var name in typeNames)
                Spawn(name);
        }

        public static Type FindType(string name)
        {
            return GameAssembly.GetType(name) ?? GameAssembly.GetTypes().FirstOrDefault(t => t.Name == name);
        }

        // Builds one scene object holding the named component ("A+B": one object holding both); returns the last
        // one, null when that class is not in the build.
        public static Component Spawn(string typeNames)
        {
            var component = MakeObject(null, typeNames);
            if (component != null)
                component.gameObject.SetActive(true);
            return component;
        }

        // An inactive object holding the named components, their fields filled as the scene or prefab would.
        static Component MakeObject(string name, string typeNames)
        {
            var types = typeNames.Split('+').Select(FindType).ToArray();
            if (types.Contains(null))
            {
                Console.WriteLine($"[Player] {typeNames} is not in the build; left out of the scene");
                return null;
            }
            var go = new GameObject(name ?? types.Last().Name);
            go.SetActive(false);
            Component component = null;
            foreach (var type in types)
            {
                component = go.AddComponent(type);
                FillTextAssets(component);
                FillHeldWith(component);
                StandIn.Placeholders.Fill(component);
                foreach (var held in ComponentsInTree(go.transform).ToList())
                    FillArrays(held);
                foreach (var held in ComponentsInTree(go.transform))
                    FillStartingAnimations(held);
                FillChildren(component);
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (SetByOpener.Contains(type.Name + "." + field.Name))
                        field.SetValue(component, null);
                }
            }
            return component;
        }

        // The fields named in HeldWith get their placeholder object with the other script on it.
        static void FillHeldWith(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                string others;
                if (!field.FieldType.IsArray && HeldWith.TryGetValue(field.DeclaringType.Name + "." + field.Name, out others))
                    field.SetValue(component, MakePlaceholder(field.FieldType, field.Name, component.transform, others,
                        Shown.Contains(field.DeclaringType.Name + "." + field.Name)));
            }
        }

        // The fields named in ChildrenOf get their children, each holding the script (filled as a placeholder), active
        // as in the prefab.
        static void FillChildren(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                string children;
                var parent = field.GetValue(component) as Component;
                if (parent == null || !ChildrenOf.TryGetValue(field.DeclaringType.Name + "." + field.Name, out children))
                    continue;
                var parts = children.Split('*');
                for (int i = 0; i < int.Parse(parts[1]); i++)
                    ((GameObject)MakePlaceholder(typeof(GameObject), field.Name + i, parent.transform, parts[0])).SetActive(true);
            }
        }

        // The skeletons named in StartingAnimations get theirs.
        static void FillStartingAnimations(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                string animation;
                var skeleton = field.GetValue(component) as Spine.Unity.SkeletonGraphic;
                if (skeleton != null && StartingAnimations.TryGetValue(field.DeclaringType.Name + "." + field.Name, out animation))
                {
                    skeleton.startingAnimation = animation;
                    skeleton.startingLoop = true;
                }
            }
        }

        // The components of an object and of its placeholders (the elements filled in are not visited again).
        static IEnumerable<Component> ComponentsInTree(Transform transform)
        {
            foreach (var held in transform.GetComponents<Component>())
                yield return held;
            for (int i = 0; i < transform.childCount; i++)
                foreach (var held in ComponentsInTree(transform.GetChild(i)))
                    yield return held;
        }

        // The arrays named in ArrayLengths get their elements: blank placeholders (a child object holding the element's
        // component, filled in turn; an asset for an asset type).
        static void FillArrays(Component component)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var field in component.GetType().GetFields(flags))
            {
                int length;
                var value = field.GetValue(component) as Array;
                if ((value != null && value.Length > 0)
                    || !ArrayLengths.TryGetValue(field.DeclaringType.Name + "." + field.Name, out length))
                    continue;
                var elementType = field.FieldType.GetElementType();
                string others;
                HeldWith.TryGetValue(field.DeclaringType.Name + "." + field.Name, out others);
                var array = Array.CreateInstance(elementType, length);
                for (int i = 0; i < length; i++)
                    array.SetValue(MakePlaceholder(elementType, field.Name + i, component.transform, others,
                        Shown.Contains(field.DeclaringType.Name + "." + field.Name)), i);
                field.SetValue(component, array);
            }
        }

        static object MakePlaceholder(Type type, string name, Transform parent, string others = null, bool shown = false)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            var child = new GameObject(name);
            child.transform.SetParent(parent, false);
            if (type == typeof(GameObject) && others == null)
                return child;
            // A game script's placeholder starts inactive, as the engine's own placeholders do.
            child.SetActive(false);
            var component = type == typeof(GameObject) ? null : child.AddComponent(type);
            bool game = type.Assembly == GameAssembly;
            foreach (var other in (others ?? "").Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var otherType = FindType(other) ?? typeof(GameObject).Assembly.GetTypes()
                    .FirstOrDefault(t => t.Name == other && typeof(Component).IsAssignableFrom(t));
                child.AddComponent(otherType);
                game |= otherType.Assembly == GameAssembly;
            }
            foreach (var held in child.GetComponents<Component>())
                StandIn.Placeholders.Fill(held);
            if (!game || shown)
                child.SetActive(true);
            return component == null ? (object)child : component;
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
