// The game modes: Arena, Chaos Gate, World Boss, Gold Dungeon, Dead City, Arsha Tower and the Kill-Boss event.
namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Modes()
        {
            var t = new SceneTables();
            t.Prefabs["SelectMap/ChaoGate"] = "ChaoGateController";
            t.PrefabRefs["DeadCityController.systemHero"] = "SelectMap/systemHero";
            // The battles the "Loading" scene opens by GameManager.indexLoading (LoadingController.GetSceneName).
            t.Scenes["ChaoGate"] = new[] { "UIChaoGateController", "SpawnEnemiesChaoGate" };
            t.Scenes["DeadCity"] = new[] { "DeadCityGamePlay", "SpawnEnemiesDeadCity" };
            t.Scenes["Arena"] = new[] { "UIArena" };
            t.Scenes["GoldDungeon"] = new[] { "UIGoldDungeon", "SpawnEnemiesGoldDungeon" };
            t.Scenes["ArshaTower"] = new[] { "UIArshaTower", "SpawnEnemiesArshaTower" };
            t.Scenes["WorldBoss"] = new[] { "UIWorldBoss", "SpawnEnemiesWorldBoss" };
            t.Scenes["BossEvent"] = new[] { "UIBossEvent" };
            return t;
        }
    }
}
