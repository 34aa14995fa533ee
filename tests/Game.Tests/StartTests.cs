using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StartTests : PlayerTest
    {
        // The game from its boot scene: the asset bundles come from the server, "Login" opens by itself, and the
        // Login screen's start leads through "Loading" to "Main" with the boot objects kept and a new player's data
        // in place, its data read alike on a phone whose numbers take a decimal comma; two panels of the main screen
        // open from their buttons and go back. Nothing on the way throws.
        [Fact]
        public void BootReachesMainWithNewPlayerData()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                BootToMain();
                Assert.Equal(new[] { 500f, 0.01f }, new[] { CSVReader.dataStatHr[0].curhp, CSVReader.dataStatHr[0].iatkspeed });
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
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // Each other job of the main screen opens its panel from its button (the online ones once signed in), and the
        // panel's own back/close button closes it again; the start button leads to the map screen, whose back button
        // leads to the main screen. Nothing on the way throws.
        [Fact]
        public void MainScreenPanelsOpenAndClose()
        {
                BootToMain();
                Tap("MainController.OnclickArena");
                Tap("LoginDialog.LoginWithGoogle");
                var panels = new[]
                {
                    Tuple.Create("MainController.OnclickSummoner", "SummonController.OnclickBack", typeof(SummonController)),
                    Tuple.Create("MainController.OnclickAwaken", "LibraryHeroes.OnclickClose", typeof(LibraryHeroes)),
                    Tuple.Create("MainController.ShowShop 0", "SystemShopController.OnclickBack", typeof(SystemShopController)),
                    Tuple.Create("MainController.ShowCraft 0", "SystemCraftAndUpgrade.OnclickBack", typeof(SystemCraftAndUpgrade)),
                    Tuple.Create("MainController.OnclickChaoGate", "ChaoGateController.OnclickBack", typeof(ChaoGateController)),
                    Tuple.Create("MainController.OnclickArena", "ArenaController.OnclickBack", typeof(ArenaController)),
                    Tuple.Create("MainController.OnclickDeadCity", "DeadCityController.OnclickBack", typeof(DeadCityController)),
                    Tuple.Create("MainController.OnclickGoldDungeon", "GoldDungeon.OnclickBack", typeof(GoldDungeon)),
                    Tuple.Create("MainController.OnclickArshaTower", "ArshaTower.OnclickBack", typeof(ArshaTower)),
                    Tuple.Create("MainController.OnclickEvent", "SystemEventController.OnclickClose", typeof(SystemEventController)),
                    Tuple.Create("MainController.OnclickMission", "SystemMissionController.OnclickClose", typeof(SystemMissionController)),
                    Tuple.Create("MainController.OnclickTalent", "SystemSkillTreeController.OnclickBack", typeof(SystemSkillTreeController)),
                    Tuple.Create("MainController.OnclickLuckyWheel", "LuckyCircle.OnclickBtnBack", typeof(Obreria.LuckyCircle)),
                    Tuple.Create("MainController.OnclickDailyReward", "DailyRewards.OnclickClose", typeof(DailyRewards)),
                    Tuple.Create("MainController.OpenDialogCollect", "DailyCollectDialog.CloseDialog", typeof(DailyCollectDialog)),
                };
                foreach (var panel in panels)
                {
                    Assert.True(Player.Program.Tap(panel.Item1), panel.Item1);
                    StandIn.Engine.RunFrames(100);
                    Assert.NotNull(UnityEngine.Object.FindObjectOfType(panel.Item3));
                    Assert.True(Player.Program.Tap(panel.Item2), panel.Item2);
                    StandIn.Engine.RunFrames(100);
                    Assert.Null(UnityEngine.Object.FindObjectOfType(panel.Item3));
                }

                // (a player past the main screen's guided steps: at the first, the map screen shows no way back)
                GameManager.Tutorial = 8;
                Assert.True(Player.Program.Tap("MainController.OnclickStart"));
                Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "SelectMap", 500));
                StandIn.Engine.RunFrames(100);
                Assert.True(Player.Program.Tap("SelectMapController.OnclickBack"));
                Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 1000));
                StandIn.Engine.RunFrames(10);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The login reward collected, the user closes the game and starts it again: the coins are kept.
        [Fact]
        public void LoginRewardIsKeptAfterRestart()
        {
            BootToMain();
            Tap("MainController.OnclickDailyReward");
            Tap("DailyRewards.OnclickCollect");
            Restart();
            BootToMain();
            Tap("MainController.OnclickHero");
            Assert.Equal("5.000", Shown("textCoin"));
        }

        // A hero's level-up without soul stones is refused with the notice that says so.
        [Fact]
        public void LevelUpWithoutSoulStonesShowsItsNotice()
        {
            BootToMain();
            Tap("MainController.OnclickHero");
            Tap("SystemHeroController.OnclickUpgradeLevelHero", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughSoul", Shown("textNotifice"));
        }

        // The first map of the map screen opens its stage window.
        [Fact]
        public void MapOpensItsStageWindow()
        {
            BootToMain();
            Tap("MainController.OnclickStart");
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "SelectMap", 500));
            Tap("SelectMapController.OnclickMap 0");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<WindowStageController>());
        }

        // The online gifts' video is watched to its end and its gift granted (the coins shown on the reward).
        [Fact]
        public void OnlineGiftVideoGrantsItsGift()
        {
            BootToMain();
            Tap("MainController.OpenDialogCollect");
            Tap("DailyCollectDialog.WatchVideo");
            Assert.Equal("x200", Shown("_countTxt"));
            Assert.Equal(200, (int)GameManager.totalCoin);
        }

        // Signed in on the Login screen (the local account), the server is asked for that player's save: a new
        // player is registered there and the screen shows the server's copy under the account's id.
        [Fact]
        public void SignInOnLoginShowsTheServersAnswer()
        {
            Boot();
            Tap("LoginMenuDialog.ClickChoiceGoogleLoad");
            Assert.Equal("ID: " + UnityEngine.Social.localUser.id, Shown("_idServer"));
            Assert.Equal("Lv:1", Shown("_levelServer"));
        }
    }
}
