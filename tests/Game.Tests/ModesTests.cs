using System;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ModesTests : PlayerTest
    {
        // The lobbies answer at once (the server is on this machine): a few frames after each tap.
        static new void Tap(string line, int frames = 15)
        {
            PlayerTest.Tap(line, frames);
        }

        // The game closed, then started again on another data folder (another player) on the same server.
        void AsOtherPlayer(string name)
        {
            UnityEngine.Application.Quit();
            StandIn.Engine.Frame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(DataPath, name));
            Relaunch();
            BootToMain();
        }

        // A new player signs in, takes a name (an empty one refused) and a one-hero defence (in the defence picker,
        // the second beside the lobby's own), in the Arena lobby.
        static void EnterArena(string name, int hero)
        {
            Tap("MainController.OnclickArena");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoginDialog>());
            Tap("LoginDialog.LoginWithGoogle");
            Tap("MainController.OnclickArena");
            Tap("EnterNameChaoGate.OnclickAccept", 10);
            Assert.Equal("UIText/txt_dialog_noti_nothingText", Shown("textNotifice"));
            Tap("type EnterNameChaoGate.texhMeshName " + name);
            Tap("EnterNameChaoGate.OnclickAccept");
            Tap("ArenaController.OnclickStart");
            Tap("PickHero#2.OnclickHeroDefensive " + hero);
            Tap("PickHero#2.OnclickConfirm");
        }

        // Two players: the Arena asks each to sign in first, registers them under their names, keeps their defences,
        // and shows each among the other's opponents and in the ranking.
        [Fact]
        public void ArenaPlayersRegisterSetDefencesAndMeet()
        {
            BootToMain();
            ArcherAndTankSummoned();
            EnterArena("Anna", 1);
            Assert.Equal(new[] { 1, -1, -1 }, GameManager.heroesDefArena);
            AsOtherPlayer("b");
            int mark = Log.Length;
            EnterArena("Bruno", 0);
            Assert.Equal("Bruno", Shown("_textName"));
            Assert.Equal("721", Shown("_textForceBattle"));
            Assert.Equal("Anna", Shown("_boardBattle0/textName"));
            Assert.Equal("743", Shown("_boardBattle0/textBattleForce"));
            Tap("ArenaController.OnclickRanking");
            Assert.Equal("Bruno", Shown("_boardRanking1/textName"));
            Assert.Equal("2", Shown("_boardRanking1/textStt"));
            Assert.DoesNotContain("EXCEPTION", Log.Substring(mark));
        }

        // The Chaos Gate: signed in from its own sign-in dialog (which reopens it), registered under the name typed,
        // with a key; the top list holds the player.
        [Fact]
        public void ChaosGateRegistersAndListsThePlayer()
        {
            BootToMain();
            Tap("MainController.OnclickChaoGate");
            Tap("LoginDialog.LoginWithGoogle");
            Tap("type EnterNameChaoGate.texhMeshName Anna");
            Tap("EnterNameChaoGate.OnclickAccept");
            Assert.Equal("1", Shown("TextKey"));
            Tap("ChaoGateController.OnclickRank");
            Assert.Equal("Anna", Shown("_UITOP0/textName"));
            Tap("ChaoGateController.OnclickViewReward");
            Assert.Equal("1", Shown("textMyRankingNow"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The World Boss lobby shows the three bosses, each with its key and its health from the server's data; the
        // rank board opens for each boss.
        [Fact]
        public void WorldBossLobbyShowsThreeBosses()
        {
            BootToMain();
            Tap("MainController.OnclickWorldBoss");
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal("1/1", Shown("textKey" + i));
                Assert.Equal("100%", Shown("healthPercent" + i));
            }
            Tap("WorldBossController.OnclickRankReward");
            Tap("RankWorldBoss.SwitchRankBoard 2");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<RankWorldBoss>());
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A locked difficulty is refused, a dungeon without a key is refused, the Arsha Tower with a full bag is
        // refused; with a key the dungeon spends it and its battle loads.
        [Fact]
        public void DungeonsRefuseLockedDifficultiesMissingKeysAndAFullBag()
        {
            BootToMain();
            Tap("MainController.OnclickGoldDungeon");
            Tap("GoldDungeon.OnclickBtnNormalHardHell 1", 10);
            Assert.Equal("UIText/txt_dialog_noti_hardGoldDungeon", Shown("textNotifice"));
            Tap("GoldDungeon.OnclickStart", 1);
            Assert.Equal(0, GameManager.key_goldDungeon);
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "GoldDungeon", 500));
            Restart();
            int mark = Log.Length;
            BootToMain();
            Tap("MainController.OnclickGoldDungeon");
            Tap("GoldDungeon.OnclickStart", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughChaoKey", Shown("textNotifice"));
            Tap("GoldDungeon.OnclickBack");
            Tap("MainController.OnclickDeadCity");
            Tap("DeadCityController.OnclickBtnNormalHardHell 2", 10);
            Assert.Equal("UIText/txt_dialog_noti_hellDeadCity", Shown("textNotifice"));
            Tap("DeadCityController.OnclickBack");
            while (DataController.ItemBags.Count(item => item.isUse == -1) < GameManager.totalSlotBag)
                CardChest.GiveItem(3, 0, 1, 0, null);
            Tap("MainController.OnclickArshaTower");
            Tap("ArshaTower.OnclickStart", 10);
            Assert.Equal("UIText/txt_dialog_noti_fullBag2", Shown("textNotifice"));
            Assert.DoesNotContain("EXCEPTION", Log.Substring(mark));
        }

        // A key spent today is back the next day (the save's day stamp set back a day, as a day passing would); so
        // is the arena's key purchase.
        [Fact]
        public void KeysAreRefilledOnANewDay()
        {
            BootToMain();
            Tap("MainController.OnclickGoldDungeon");
            Tap("GoldDungeon.OnclickStart");
            Restart();
            UnityEngine.PlayerPrefs.SetInt("_saveDay", DailyRewards.Today() - 1);
            BootToMain();
            Tap("MainController.OnclickGoldDungeon");
            Assert.Equal("1", Shown("TextKey"));
            Assert.Equal(1, GameManager.countResetKeyArena);
        }
    }
}
