using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : ServerTest
    {
        // The game from its boot scene: the asset bundles come from the server, "Login" opens by itself, and the
        // Login screen's start leads through "Loading" to "Main" with the boot objects kept and a new player's data
        // in place; two panels of the main screen open from their buttons and go back. Nothing on the way throws.
        [Fact]
        public void BootReachesMainWithNewPlayerData()
        {
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                Player.GameScenes.RegisterAll();
                SceneManager.LoadScene("LoadingFirst");
                Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 3000));
                Assert.Equal(1, ObscuredPrefs.GetInt("FirstGame"));

                Assert.True(Player.Program.Tap("LoginController.OnClickStart"));
                Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 1000));
                StandIn.Engine.RunFrames(10);

                Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainController>());
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<SaveGameController>());
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<MyAssetBundleManager>());
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<AllMissionManager>());
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<EventManager>());
                Assert.Equal(GameManager.levelHero.Length, DataController.ListHeroInfo.Count);
                Assert.NotEmpty(DataController.ListMissionSystem);

                foreach (var tap in new[] { "MainController.OnclickHero", "SystemHeroController.OnclickBack",
                    "MainController.OnclickInventory", "SystemShopInventory.OnclickBack" })
                {
                    Assert.True(Player.Program.Tap(tap), tap);
                    StandIn.Engine.RunFrames(100);
                }
                Assert.Null(UnityEngine.Object.FindObjectOfType<SystemHeroController>());
                Assert.Null(UnityEngine.Object.FindObjectOfType<SystemShopInventory>());
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.DoesNotContain("EXCEPTION", log.ToString());
        }
    }
}
