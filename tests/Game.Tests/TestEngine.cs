using System;
using System.IO;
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
            typeof(GameManager).TypeInitializer.Invoke(null, null);
            typeof(DataController).TypeInitializer?.Invoke(null, null);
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
