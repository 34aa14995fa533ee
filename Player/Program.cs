// The start: does the engine's part and no more. It starts the game-server stand-in (unless GAME_SERVER names
// one), registers the scenes, loads the boot scene "LoadingFirst", runs the frame loop, and delivers taps read
// from standard input, one a line: `Type.Method [argument]` calls that public method on the active object of
// that type, as a button's onClick would. It stops at the end of its input or at Application.Quit.
using System;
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
                Boot();
                string line;
                while (!StandIn.Engine.QuitRequested && (line = Console.In.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    Tap(line);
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

        public static void Boot()
        {
            GameScenes.RegisterAll();
            SceneManager.LoadScene("LoadingFirst");
            Settle();
        }

        public static void Settle()
        {
            for (int i = 0; i < FramesPerStep && !StandIn.Engine.QuitRequested; i++)
                StandIn.Engine.Frame();
        }

        // `Type.Method [argument]`: the method is called on the first active object of that type.
        public static bool Tap(string line)
        {
            int space = line.IndexOf(' ');
            string target = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? null : line.Substring(space + 1).Trim();
            int dot = target.LastIndexOf('.');
            var type = dot > 0 ? GameScenes.FindType(target.Substring(0, dot)) : null;
            if (type == null)
            {
                Console.WriteLine($"[Player] tap {line}: no such type");
                return false;
            }
            string methodName = target.Substring(dot + 1);
            var find = typeof(UnityEngine.Object).GetMethods()
                .First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethodDefinition).MakeGenericMethod(type);
            var instance = ((Array)find.Invoke(null, null)).Cast<object>().FirstOrDefault();
            if (instance == null)
            {
                Console.WriteLine($"[Player] tap {line}: no active {type.Name}");
                return false;
            }
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1))
                .FirstOrDefault();
            if (method == null)
            {
                Console.WriteLine($"[Player] tap {line}: {type.Name} has no public {methodName} for that argument");
                return false;
            }
            object[] values = argument == null ? new object[0]
                : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType) };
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
    }
}
