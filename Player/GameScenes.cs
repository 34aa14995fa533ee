// The engine's part of the scenes: what each scene and prefab of the game holds, built in code because the scene and
// prefab files are not in the repository. Each area's content is a set of tables (GameScenes.<Area>.cs); the
// engine asks Provide for each serialized reference it fills, at any depth, and the tables answer as the file would.
// What no table names is a blank placeholder (StandIn.Placeholders); text assets come from Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    // One area's part of the scenes and prefabs. "Type.field" names a serialized field wherever an object of that
    // script is filled: in a scene, a prefab, or a placeholder nested in either.
    public class SceneTables
    {
        // The scenes the game loads by name -> the objects the scene holds, each "A+B" (one object holding both).
        public readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>();
        // Prefabs loaded from Resources by path -> the scripts of their root object ("" for a plain object).
        public readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>();
        // Values that a scene's or a prefab's root objects hold: "scene or path|Type.field" -> the value (a text
        // array's elements one a line).
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        // Fields holding a prefab that the code instantiates or opens -> its Resources path (an array: that one prefab).
        public readonly Dictionary<string, string> PrefabRefs = new Dictionary<string, string>();
        // Serialized arrays and lists of a fixed number of elements (the code indexes them) -> the length.
        public readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>();
        // Arrays whose elements are the rows of one list: a plain child object of that name holds them alone, so a
        // row's place among its siblings is its index.
        public readonly Dictionary<string, string> Rows = new Dictionary<string, string>();
        // Referenced objects (or each element of an array; "Type.field<index>" one element alone) that hold other
        // scripts beside the field's -> "A+B".
        public readonly Dictionary<string, string> HeldWith = new Dictionary<string, string>();
        // Referenced objects that hold children with scripts -> "A+B*count". An array's element, or a child, that differs
        // from the others has its own entries under "Type.field<index>" (in Values too, as its owner).
        public readonly Dictionary<string, string> ChildrenOf = new Dictionary<string, string>();
        // Referenced game scripts that the file shows from the start (a game script's placeholder starts hidden).
        public readonly HashSet<string> Shown = new HashSet<string>();
        // Referenced plain objects that the file holds hidden (a plain placeholder starts shown).
        public readonly HashSet<string> Hidden = new HashSet<string>();
        // Fields a prefab leaves empty, because the code that opens it sets them.
        public readonly HashSet<string> SetByOpener = new HashSet<string>();
        // Fields linked to the object that holds the named script: the nearest above the field's object (in a prefab or
        // a scene), else the scene's object holding it; a prefab's field with none is left empty.
        public readonly Dictionary<string, string> Links = new Dictionary<string, string>();
        // Fields whose placeholders lie under the object that another field of the same script holds -> that field.
        public readonly Dictionary<string, string> Under = new Dictionary<string, string>();
        // Arrays of a script whose each element holds its index in a field of that script -> the field.
        public readonly Dictionary<string, string> ElementIndex = new Dictionary<string, string>();
        // Spine skeletons that the file sets playing -> the starting animation (looped; "name once" plays once).
        public readonly Dictionary<string, string> StartingAnimations = new Dictionary<string, string>();
        // Resources folders of assets of one type, which the code loads without naming the type.
        public readonly Dictionary<string, Type> AssetFolders = new Dictionary<string, Type>();
        // The keyed events a Spine animation carries, as the skeleton data holds them: animation -> event names.
        public readonly Dictionary<string, string[]> SpineEvents = new Dictionary<string, string[]>();
        // Fields that a prefab or a scene holds empty (no blank placeholder), though no code sets them.
        public readonly HashSet<string> Empty = new HashSet<string>();
        // What is built in code beyond the other tables: a Resources path -> the builder of a prefab that is not a UI
        // object (the battles' fighters), given its root; "scene|Type" -> what that scene's object holds.
        public readonly Dictionary<string, Action<GameObject>> Built = new Dictionary<string, Action<GameObject>>();
    }

    public static partial class GameScenes
    {
        static readonly Assembly GameAssembly = typeof(SaveGameController).Assembly;

        // Every area's tables, merged.
        public static readonly SceneTables All = Merge(Boot(), Account(), Battle(), Campaign(), Heroes(), Modes(), Shops(),
            Tutorial());

        // A scene that several areas fill holds the objects of each; an entry that two areas give alike is one entry.
        static SceneTables Merge(params SceneTables[] areas)
        {
            var all = new SceneTables();
            foreach (var area in areas)
            {
                foreach (var scene in area.Scenes)
                    all.Scenes[scene.Key] = all.Scenes.TryGetValue(scene.Key, out var held) ? held.Concat(scene.Value).ToArray() : scene.Value;
                foreach (var table in typeof(SceneTables).GetFields().Where(f => f.Name != "Scenes"))
                {
                    var into = table.GetValue(all);
                    foreach (var entry in (IEnumerable)table.GetValue(area))
                    {
                        var pair = entry is string ? new[] { entry }
                            : new[] { entry.GetType().GetProperty("Key").GetValue(entry), entry.GetType().GetProperty("Value").GetValue(entry) };
                        if (!(into is IDictionary held && held.Contains(pair[0]) && Equals(held[pair[0]], pair[1])))
                            into.GetType().GetMethod("Add").Invoke(into, pair);
                    }
                }
            }
            return all;
        }

        public static void RegisterAll()
        {
            StandIn.Placeholders.Provide = Provide;
            foreach (var scene in All.Scenes)
            {
                var name = scene.Key;
                StandIn.Scenes.Register(name, () => Build(name, scene.Value));
            }
            foreach (var events in All.SpineEvents)
                StandIn.SpineEvents.ByAnimation[events.Key] = events.Value;
            foreach (var folder in All.AssetFolders)
                StandIn.Assets.RegisterAssetFolder(folder.Key, folder.Value);
            foreach (var built in All.Built.Where(b => !b.Key.Contains("|")))
            {
                var path = built.Key;
                StandIn.Assets.RegisterPrefab(path, () =>
                {
                    var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                    built.Value(root);
                    return root;
                });
            }
            foreach (var prefab in All.Prefabs)
            {
                var path = prefab.Key;
                var names = prefab.Value;
                var name = path.Substring(path.LastIndexOf('/') + 1);
                // As any UI prefab, it is a UI object (its children too); the engine fills it once this returns.
                StandIn.Assets.RegisterPrefab(path, () =>
                {
                    var root = new GameObject(name);
                    root.AddComponent<RectTransform>();
                    AddScripts(root, names);
                    SetValues(path, root);
                    return root;
                });
            }
        }

        // The scene objects of the scene being built (links reach only these).
        static readonly List<GameObject> SceneObjects = new List<GameObject>();

        // Builds the scene's objects; the engine fills their fields once all exist, so that they can be linked.
        public static void Build(string scene, IEnumerable<string> typeNames)
        {
            SceneObjects.Clear();
            foreach (var names in typeNames)
            {
                var go = new GameObject(ObjectName(names));
                go.AddComponent<RectTransform>();
                if (AddScripts(go, names) != null)
                    SceneObjects.Add(go);
            }
            foreach (var go in SceneObjects)
                SetValues(scene, go);
        }

        public static Type FindType(string name)
        {
            return GameAssembly.GetType(name) ?? GameAssembly.GetTypes().FirstOrDefault(t => t.Name == name)
                ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        // One object holding the named scripts ("A+B"), its fields filled as the scene would; returns the last script.
        public static Component Spawn(string typeNames)
        {
            var go = new GameObject(ObjectName(typeNames));
            go.SetActive(false);
            var component = AddScripts(go, typeNames);
            foreach (var held in go.GetComponents<Component>())
                StandIn.Placeholders.Fill(held);
            go.SetActive(true);
            return component;
        }

        // A scene object is named after its last script.
        static string ObjectName(string typeNames)
        {
            return typeNames.Split('+').Last().Split('.').Last();
        }

        // Adds the named scripts to an object; null (and the object left empty) when one is not in the build.
        static Component AddScripts(GameObject go, string typeNames)
        {
            var types = typeNames.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries).Select(FindType).ToArray();
            if (types.Contains(null))
            {
                Console.WriteLine($"[Player] {typeNames} is not in the build; left out");
                return null;
            }
            Component component = null;
            foreach (var type in types)
                component = go.AddComponent(type);
            return component;
        }

        static void SetValues(string owner, GameObject go)
        {
            foreach (var built in All.Built.Where(b => b.Key.StartsWith(owner + "|") && go.GetComponent(FindType(b.Key.Substring(owner.Length + 1))) != null))
                built.Value(go);
            foreach (var value in All.Values.Where(v => v.Key.StartsWith(owner + "|")))
            {
                var key = value.Key.Substring(owner.Length + 1);
                var type = FindType(key.Substring(0, key.LastIndexOf('.')));
                var field = type.GetField(key.Substring(key.LastIndexOf('.') + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (var component in go.GetComponents<Component>().Where(type.IsInstanceOfType))
                    field.SetValue(component, field.FieldType == typeof(string[]) ? value.Value.Split('\n')
                        : field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value.Value)
                        : Convert.ChangeType(value.Value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        // What the scene or prefab file holds in a field that the engine is filling (null: a blank placeholder).
        static object Provide(Component component, FieldInfo field)
        {
            string key = field.DeclaringType.Name + "." + field.Name;
            var type = field.FieldType;
            var owner = component.gameObject;
            string under;
            IList parents = null;
            if (All.Under.TryGetValue(key, out under))
            {
                var parent = Filled(component, field.DeclaringType.GetField(under, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
                parents = parent as IList;
                owner = parent == null || parents != null ? owner : parent as GameObject ?? ((Component)parent).gameObject;
            }
            bool inScene = !StandIn.Placeholders.IsAsset(owner);
            string value;
            if (All.SetByOpener.Contains(key) || All.Empty.Contains(key))
                return StandIn.Placeholders.Empty;
            if (type == typeof(TextAsset) && field.Name.StartsWith("csvData"))
                return Resources.Load<TextAsset>(field.Name.Substring("csvData".Length));
            if (All.PrefabRefs.TryGetValue(key, out value))
            {
                var prefab = Resources.Load<GameObject>(value);
                return type == typeof(GameObject) ? prefab : type == typeof(GameObject[]) ? new[] { prefab } : (object)prefab.GetComponent(type);
            }
            if (All.Links.TryGetValue(key, out value))
                return Above(owner, FindType(value), type) ?? (inScene ? Linked(FindType(value), type) : StandIn.Placeholders.Empty);
            if (inScene && type.Assembly == GameAssembly && typeof(Component).IsAssignableFrom(type))
            {
                var linked = Linked(type, type);
                if (linked != null)
                    return linked;
            }
            int length;
            if (All.ArrayLengths.TryGetValue(key, out length))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = type.IsArray ? (IList)Array.CreateInstance(elementType, length) : (IList)Activator.CreateInstance(type);
                var parent = All.Rows.TryGetValue(key, out value) ? StandIn.Placeholders.Make(typeof(GameObject), value, owner, null, true) as GameObject : owner;
                for (int i = 0; i < length && parent != null; i++)
                {
                    var own = All.HeldWith.ContainsKey(key + i) || All.ChildrenOf.ContainsKey(key + i) ? key + i : key;
                    var element = MakeHeld(own, elementType, field.Name + i, parents == null || parents[i] == null ? parent : parents[i] as GameObject ?? ((Component)parents[i]).gameObject, key + i);
                    if (element != null && All.ElementIndex.TryGetValue(key, out value))
                        elementType.GetField(value).SetValue(element, i);
                    if (type.IsArray) list[i] = element; else list.Add(element);
                }
                return list;
            }
            if (All.HeldWith.ContainsKey(key) || All.Shown.Contains(key) || All.Hidden.Contains(key) || All.ChildrenOf.ContainsKey(key)
                || All.StartingAnimations.ContainsKey(key) || under != null)
                return MakeHeld(key, type, field.Name, owner);
            return null;
        }

        // What another field of the script holds, filled first when the file's order comes to it later (an object that
        // other fields' placeholders lie under).
        static object Filled(Component component, FieldInfo field)
        {
            var held = field.GetValue(component);
            if (held == null || held is ICollection none && none.Count == 0)
            {
                held = Provide(component, field) ?? StandIn.Placeholders.Make(field.FieldType, field.Name, component.gameObject, null, false);
                field.SetValue(component, held);
            }
            return held;
        }

        // The object of the scene being built that holds the script, as the field's type.
        static object Linked(Type script, Type fieldType)
        {
            var held = SceneObjects.Where(go => go != null).Select(go => go.GetComponent(script)).FirstOrDefault(c => c != null);
            if (held == null)
                return null;
            return fieldType == typeof(GameObject) ? (object)held.gameObject : held.GetComponent(fieldType);
        }

        // The nearest object from owner up that holds the script, as the field's type.
        static object Above(GameObject owner, Type script, Type fieldType)
        {
            for (var at = owner.transform; at != null; at = at.parent)
            {
                var held = at.GetComponent(script);
                if (held != null)
                    return fieldType == typeof(GameObject) ? (object)held.gameObject : held.GetComponent(fieldType);
            }
            return null;
        }

        // A placeholder for the field (or one element of it, whose values are under valuesKey), as the tables lay it out.
        static object MakeHeld(string key, Type type, string name, GameObject owner, string valuesKey = null)
        {
            string others, children, animation;
            All.HeldWith.TryGetValue(key, out others);
            var otherTypes = (others ?? "").Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries).Select(FindType).ToArray();
            var made = StandIn.Placeholders.Make(type, name, owner, otherTypes, All.Shown.Contains(key));
            var go = made as GameObject ?? (made as Component)?.gameObject;
            if (go == null)
                return made;
            SetValues(valuesKey ?? key, go);
            if (All.Hidden.Contains(key))
                go.SetActive(false);
            if (All.ChildrenOf.TryGetValue(key, out children))
            {
                var parts = children.Split('*');
                for (int i = 0; i < int.Parse(parts[1]); i++)
                {
                    var child = (GameObject)StandIn.Placeholders.Make(typeof(GameObject), name + i, go, parts[0].Split('+').Select(FindType).ToArray(), true);
                    SetValues(key + i, child);
                    child.SetActive(true);
                }
            }
            if (All.StartingAnimations.TryGetValue(key, out animation))
            {
                bool once = animation.EndsWith(" once");
                animation = animation.Split(' ')[0];
                var graphic = go.GetComponent<Spine.Unity.SkeletonGraphic>();
                if (graphic != null)
                {
                    graphic.startingAnimation = animation;
                    graphic.startingLoop = !once;
                }
                var skeleton = go.GetComponent<Spine.Unity.SkeletonAnimation>();
                if (skeleton != null)
                {
                    typeof(Spine.Unity.SkeletonAnimation).GetField("loop", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(skeleton, !once);
                    skeleton.AnimationName = animation;
                }
            }
            return made;
        }
    }
}
