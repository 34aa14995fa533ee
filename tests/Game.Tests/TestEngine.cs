using System;
using System.Collections.Generic;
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

        // As a new process: an empty world and the game's static state as at its start; the save folder stays. The
        // engine's Random starts from one seed, so that a test's run is repeatable.
        protected static void Relaunch()
        {
            StandIn.Engine.Reset();
            UnityEngine.Random.InitState(1);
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

        // The save (PlayerPrefs.json) that the game wrote once a new player's start was played to the main screen.
        static string savedAfterStart;

        // From the boot scene through Login's start to the main screen, as a player who has been through the story intro
        // and the tutorial battle: a player who has not (Tutorial 0) plays that start first, and is started again. The
        // first test with a fresh data folder keeps the save the game wrote then; a later fresh folder starts from it (not
        // from the account's id: each test is its own player), its heroes' energy clock from now, not minutes back.
        // `onLogin` is a tap on the Login screen before its start.
        protected static void BootToMain(string onLogin = null)
        {
            var save = Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.json");
            bool fresh = !File.Exists(save);
            bool copied = fresh && savedAfterStart != null;
            if (copied)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(save));
                File.WriteAllText(save, savedAfterStart);
            }
            Boot();
            if ((int)GameManager.Tutorial == 0)
            {
                PlayNewPlayerStart();
                Restart();
                if (fresh)
                    savedAfterStart = File.ReadAllText(save);
                Boot();
            }
            if (onLogin != null)
                Tap(onLogin);
            Tap("LoginController.OnClickStart");
            Assert.True(StandIn.Engine.RunUntil(() => Scene() == "Main", 1000));
            if (copied)
                GameManager._saveTime = DateTime.Now.ToBinary().ToString();
            StandIn.Engine.RunFrames(10);
        }

        // A new player's start as a user plays it, from the Login screen: its start, the story intro, the tutorial
        // battle's talk answered (OK to each text, or `answer`), the battle fought on auto to its end, and the talk that
        // follows, to the main screen. Returns the texts that the intro and the talks showed, in order (a text being typed
        // out counts once).
        protected static List<string> PlayNewPlayerStart(string answer = "TutorialTalking.OnclickOk")
        {
            var texts = new List<string>();
            Action read = () =>
            {
                var text = Shown("textHT") ?? Shown("textTalking");
                if (texts.Count > 0 && text != null && text.StartsWith(texts[texts.Count - 1]))
                    texts[texts.Count - 1] = text;
                else if (text != null && text.Length > 0)
                    texts.Add(text);
            };
            // A talk comes within `frames`; each of its texts is read and answered until it closes.
            void Talk(int frames)
            {
                Assert.True(StandIn.Engine.RunUntil(() =>
                {
                    read();
                    return UnityEngine.Object.FindObjectOfType<TutorialTalking>() != null;
                }, frames));
                for (; UnityEngine.Object.FindObjectOfType<TutorialTalking>() != null && Scene() == "GamePlay"; read())
                    Tap(answer, 50);
            }
            Tap("LoginController.OnClickStart", 0);
            Talk(3000);
            Tap("UIGamePlayTest.OnclickAutoMode", 0);
            Talk(15000);
            Assert.True(StandIn.Engine.RunUntil(() => Scene() == "Main", 1000));
            return texts;
        }

        // The Archer and the Tank, who leave the team after the tutorial battle, summoned again: the precondition of a
        // job that needs a second or third hero (which hero a summon brings is random).
        protected static void ArcherAndTankSummoned()
        {
            GameManager.levelHero[1] = 1;
            GameManager.levelHero[2] = 1;
        }

        static string Scene()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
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

        // The game closed, then started again through Login (`onLogin` as BootToMain's) to the main screen on another data
        // folder under this test's (another player, or "." the first) on the same server.
        protected void StartAs(string player, string onLogin = null)
        {
            UnityEngine.Application.Quit();
            StandIn.Engine.Frame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(DataPath, player));
            Relaunch();
            BootToMain(onLogin);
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

