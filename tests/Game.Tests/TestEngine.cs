using System;
using System.IO;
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

        // As a new process: an empty world and the game's static state as a new player's; the save folder stays.
        protected static void Relaunch()
        {
            StandIn.Engine.Reset();
            RerunTypeInitializer(typeof(GameManager));
            RerunTypeInitializer(typeof(DataController));
        }

        // Runs a class's static field initializers again. (TypeInitializer.Invoke does not: the runtime treats
        // an already-initialized class's type initializer as done.)
        protected static void RerunTypeInitializer(Type type)
        {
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
}
