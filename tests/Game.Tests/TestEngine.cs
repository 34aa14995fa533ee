using System;
using System.IO;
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
            StandIn.Engine.Reset();
            // The game's static state starts as a new player's, as in a fresh process.
            RerunStaticInitializer(typeof(GameManager));
            RerunStaticInitializer(typeof(DataController));
        }

        // Runs a type's static field initializers again. TypeInitializer.Invoke does not: on this runtime it only
        // makes sure they have run once, so the statics would keep the previous test's values.
        protected static void RerunStaticInitializer(Type type)
        {
            var rerun = new DynamicMethod("Rerun" + type.Name, null, Type.EmptyTypes, type.Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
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
