// The start: does the engine's part and no more. It starts the game-server stand-in (unless GAME_SERVER names
// one), registers the scenes, loads the boot scene "LoadingFirst" (or the scene its argument names, as a build made
// with that scene first), runs the frame loop, and reads standard input, one line a step:
//   Type.Method [argument]   a tap: calls that public method on the active object of that type, as a button's
//                            onClick would; Type#2.Method taps the second active object of that type.
//   type Type.field text     types the text into that field (a Text or an InputField) of the active object, or
//                            moves that Slider to the value.
//   press Type.field [index] a finger on the Button that field holds (the index-th of an array): its onClick.
//   show                     prints what the screen shows: each active, non-empty text with its object's path.
//   step seconds             how much simulated time runs after each later line (12 s at first), e.g. 1 to
//                            read a notice before it fades.
//   tap + tap                one finger on a button and on the tutorial's hand over it: both taps in the same
//                            frame, the button's first (SelectMapController.OnclickMap 0 + TutorialController.OnclickHandTutorial).
// A tap's argument "x,y" is a position (a scroll's); a pointer's handler (OnDrop) tapped without one gets the gesture.
// The end of its input is the user closing the game: the quit is delivered (the game saves), then it stops. It
// also stops at Application.Quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        // Simulated frames run after the boot and after each tap before the next tap is read.
        public static int FramesPerStep = 600;

        public static int Main(string[] args)
        {
            GameServer.Server server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
            {
                server = GameServer.Server.Start(0);
                Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
            }
            try
            {
                Boot(args.Length > 0 ? args[0] : "LoadingFirst");
                string line;
                while (!StandIn.Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line == "show")
                        Show();
                    else if (line.StartsWith("step "))
                        FramesPerStep = (int)Math.Round(float.Parse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture) / StandIn.Engine.FrameStep);
                    else if (line.StartsWith("type "))
                        Type(line.Substring(5));
                    else if (line.StartsWith("press "))
                        Press(line.Substring(6));
                    else
                        Tap(line);
                    Settle();
                }
                if (!StandIn.Engine.QuitRequested)
                {
                    Application.Quit();
                    Settle();
                }
                Console.WriteLine($"[Player] stopped in scene {SceneManager.GetActiveScene().name}");
                return 0;
            }
            finally
            {
                server?.Dispose();
            }
        }

        // Opens the first scene: the boot scene, or the one the start is given (a build made with that scene first).
        public static void Boot(string scene)
        {
            GameScenes.RegisterAll();
            SceneManager.LoadScene(scene);
            Settle();
        }

        // Runs the step's frames; a quit asked for on the way is delivered by the frame after it, then it stops.
        public static void Settle()
        {
            for (int i = 0; i < FramesPerStep; i++)
            {
                StandIn.Engine.Frame();
                if (StandIn.Engine.QuitRequested)
                    break;
            }
        }

        // `Type.Method [argument]`: the method is called on the first (or the n-th, `Type#n`) active object of that type.
        public static bool Tap(string line)
        {
            // `tap + tap`: one finger on both, in the same frame.
            int plus = line.IndexOf(" + ");
            if (plus > 0)
                return Tap(line.Substring(0, plus)) & Tap(line.Substring(plus + 3));
            int space = line.IndexOf(' ');
            string target = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? null : line.Substring(space + 1).Trim();
            int dot = target.LastIndexOf('.');
            var instance = dot > 0 ? Find(target.Substring(0, dot), "tap " + line) : null;
            if (instance == null)
                return false;
            var type = instance.GetType();
            string methodName = target.Substring(dot + 1);
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName && (m.GetParameters().Length == (argument == null ? 0 : 1) || argument == null
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(UnityEngine.EventSystems.PointerEventData)))
                .FirstOrDefault();
            if (method == null)
            {
                Console.WriteLine($"[Player] tap {line}: {type.Name} has no public {methodName} for that argument");
                return false;
            }
            var parameters = method.GetParameters();
            object[] values = parameters.Length == 0 ? new object[0]
                : argument == null ? new object[] { new UnityEngine.EventSystems.PointerEventData(null) }
                : parameters[0].ParameterType == typeof(Vector2) ? new object[] { new Vector2(float.Parse(argument.Split(',')[0],
                    System.Globalization.CultureInfo.InvariantCulture), float.Parse(argument.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture)) }
                : new[] { Convert.ChangeType(argument, parameters[0].ParameterType) };
            Console.WriteLine($"[Player] tap {line}");
            try
            {
                method.Invoke(instance, values);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"[Player] tap {line} threw: {e.InnerException}");
                return false;
            }
            return true;
        }

        // The active object that `Type` or `Type#n` names (n counts from 1), or null with the reason printed.
        static object Find(string name, string line)
        {
            int n = 1;
            int hash = name.IndexOf('#');
            if (hash > 0)
            {
                n = int.Parse(name.Substring(hash + 1));
                name = name.Substring(0, hash);
            }
            var type = GameScenes.FindType(name);
            if (type == null)
            {
                Console.WriteLine($"[Player] {line}: no such type");
                return null;
            }
            var instance = OnScreen(type).Skip(n - 1).FirstOrDefault();
            if (instance == null)
                Console.WriteLine($"[Player] {line}: no active {type.Name}" + (n > 1 ? " #" + n : ""));
            return instance;
        }

        // The active objects of that script, in the order they stand on the screen (the order Type#n counts).
        public static Component[] OnScreen(System.Type type)
        {
            var find = typeof(UnityEngine.Object).GetMethods()
                .First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethodDefinition).MakeGenericMethod(type);
            return ((Array)find.Invoke(null, null)).Cast<Component>()
                .OrderBy(c => ScreenOrder(c.transform), Comparer<string>.Create(string.CompareOrdinal)).ToArray();
        }

        // Where an object stands on the screen: the sibling indices from its root down, as a sortable key.
        static string ScreenOrder(Transform t)
        {
            string key = "";
            for (; t != null; t = t.parent)
                key = t.GetSiblingIndex().ToString("D5") + "/" + key;
            return key;
        }

        // `Type.field text`: the text typed into that field of the active object (its Text or InputField), or the
        // value a Slider is moved to.
        public static bool Type(string line)
        {
            int space = line.IndexOf(' ');
            string target = space < 0 ? line : line.Substring(0, space);
            string text = space < 0 ? "" : line.Substring(space + 1);
            object instance;
            var input = Held(target, "type " + line, out instance);
            if (instance == null)
                return false;
            var textProperty = input?.GetType().GetProperty("text") ?? input?.GetType().GetProperty("value");
            if (textProperty == null)
            {
                Console.WriteLine($"[Player] type {line}: {instance.GetType().Name} has no text field {target.Substring(target.LastIndexOf('.') + 1)}");
                return false;
            }
            textProperty.SetValue(input, Convert.ChangeType(text, textProperty.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
            Console.WriteLine($"[Player] typed into {target}: {text}");
            return true;
        }

        // What the field of `Type.field` holds on the active object of that type (instance null: none active).
        static object Held(string target, string line, out object instance)
        {
            int dot = target.LastIndexOf('.');
            instance = dot > 0 ? Find(target.Substring(0, dot), line) : null;
            return instance?.GetType().GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.GetValue(instance);
        }

        // `Type.field [index]`: a finger on the Button that field of the active object holds (the index-th of an array or
        // list). As in Unity, its onClick runs only while the button is shown and interactable.
        public static bool Press(string line)
        {
            var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            object instance;
            var held = Held(parts[0], "press " + line, out instance);
            if (instance == null)
                return false;
            var button = (parts.Length > 1 && held is System.Collections.IList list ? list[int.Parse(parts[1])] : held) as UnityEngine.UI.Button;
            if (button == null || !button.enabled || !button.gameObject.activeInHierarchy || !button.interactable)
            {
                Console.WriteLine($"[Player] press {line}: " + (button == null ? "no Button there" : "the button is not shown or not interactable"));
                return false;
            }
            Console.WriteLine($"[Player] press {line}");
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Player] press {line} threw: {e}");
                return false;
            }
            return true;
        }

        // What the screen shows: each active text of the open scene and its panels, with its object's path.
        public static void Show()
        {
            Console.WriteLine($"[screen] scene {SceneManager.GetActiveScene().name}");
            foreach (var line in Screen())
                Console.WriteLine("[screen] " + line);
        }

        // "path/of/object: text" for each active, non-empty text.
        public static string[] Screen()
        {
            var lines = new System.Collections.Generic.List<string>();
            foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
            {
                if (!text.enabled || string.IsNullOrEmpty(text.text))
                    continue;
                string path = text.name;
                for (var parent = text.transform.parent; parent != null; parent = parent.parent)
                    path = parent.name + "/" + path;
                lines.Add(path + ": " + text.text);
            }
            return lines.ToArray();
        }
    }
}
