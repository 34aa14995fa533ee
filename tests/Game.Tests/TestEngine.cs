using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts from an empty world, a fresh clock and an empty save folder.
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath;

        protected EngineTest()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
            Relaunch();
        }

        // As a new process: an empty world and the game's static state as at its start; the save folder stays.
        protected static void Relaunch()
        {
            StandIn.Engine.Reset();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
                if (!type.ContainsGenericParameters)
                    RerunTypeInitializer(type);
            // and the ad and sign-in services' (the engine's own state is cleared by Reset)
            foreach (Type type in typeof(UnityEngine.Social).Assembly.GetTypes())
                if (type == typeof(UnityEngine.Social) || new[] { "GoogleMobileAds.Api", "Facebook.Unity" }.Contains(type.Namespace))
                    RerunTypeInitializer(type);
        }

        // Clears a class's static fields and runs its static field initializers again. (TypeInitializer.Invoke does
        // not: the runtime treats an already-initialized class's type initializer as done.)
        protected static void RerunTypeInitializer(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            ConstructorInfo cctor = type.TypeInitializer;
            if (cctor == null) return;
            var rerun = new DynamicMethod("Rerun" + type.Name + "Initializer", null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }

        public virtual void Dispose()
        {
            StandIn.Engine.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }

    // A test whose game reaches the server stand-in, started in this process on a free port.
    public abstract class ServerTest : EngineTest
    {
        protected readonly GameServer.Server Server;

        protected ServerTest()
        {
            Server = GameServer.Server.Start(0);
            Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        }

        public override void Dispose()
        {
            base.Dispose();
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            Server.Dispose();
        }
    }

    // A test that plays the game as a user of the start does: boot, taps, typing, and what the screen shows. The
    // game's log (standard output) is kept in Log.
    public abstract class PlayerTest : ServerTest
    {
        readonly StringWriter log = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected PlayerTest()
        {
            Console.SetOut(log);
        }

        protected string Log { get { return log.ToString(); } }

        // From the boot scene through Login's start to the main screen.
        protected static void BootToMain()
        {
            Boot();
            Tap("LoginController.OnClickStart");
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main", 1000));
            StandIn.Engine.RunFrames(10);
        }

        protected static void Boot()
        {
            Player.GameScenes.RegisterAll();
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingFirst");
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Login", 3000));
        }

        // A line of the start's input (a tap, or "type ..."), then some frames.
        protected static void Tap(string line, int frames = 100)
        {
            Assert.True(line.StartsWith("type ") ? Player.Program.Type(line.Substring(5)) : Player.Program.Tap(line), line);
            StandIn.Engine.RunFrames(frames);
        }

        // The text that the screen shows on the object of that name (the last one shown), null when none.
        protected static string Shown(string name)
        {
            return Player.Program.Screen().Select(l => l.Split(new[] { ": " }, 2, StringSplitOptions.None))
                .Where(p => p[0].EndsWith("/" + name) || p[0] == name).Select(p => p[1]).LastOrDefault();
        }

        // The user closes the game (it saves), then starts it again with the same data folder.
        protected static void Restart()
        {
            UnityEngine.Application.Quit();
            StandIn.Engine.Frame();
            Relaunch();
        }

        public override void Dispose()
        {
            Console.SetOut(console);
            base.Dispose();
        }
    }
}

