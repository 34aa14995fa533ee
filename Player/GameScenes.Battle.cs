// The battles: the GamePlay scene, its fighters and its result screens, and the demo scene.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Battle()
        {
            var t = new SceneTables();
            t.Scenes["GamePlay"] = new[] { "UIGamePlayTest", "SpawnEnemiesTest" };
            t.Scenes["scene_demo"] = new[] { "Framework.DemoGameplay", "Framework.SystemClearDemo" };
            return t;
        }
    }
}
