using System;
using System.Collections.Generic;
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

        // The mode's battle, with its leader on auto, runs to its result screen (T) (retreating from the pause panel
        // once retreat says so); then the board's frames.
        static T FightTo<T>(string battle, Func<bool> retreat = null) where T : UnityEngine.Object
        {
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == battle, 500));
            StandIn.Engine.RunFrames(10);
            string controller = battle == "ChaoGate" ? "UIChaoGateController" : battle == "DeadCity" ? "DeadCityGamePlay" : "UI" + battle;
            if (!GameManager.isAuto)
                Tap(controller + ".OnclickAutoMode");
            if (retreat != null)
            {
                Assert.True(StandIn.Engine.RunUntil(retreat, 16000));
                Tap(controller + ".OnclickPause");
                Tap("SystemSettingController.OnclickRetreat");
            }
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 16000), battle);
            StandIn.Engine.RunFrames(200);
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        // Replay on the result screen reopens the mode's lobby on the main screen.
        static void ReplayTo<T>(string result) where T : UnityEngine.Object
        {
            Tap(result + ".OnclickReplay", 600);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<T>());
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
            StartAs("b");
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

        // On the server's Sunday the World Boss lobby shows the three bosses, each with its key and its health from the
        // server's data; the rank board opens for each boss.
        [Fact]
        public void WorldBossLobbyShowsThreeBosses()
        {
            Server.Ahead = TimeSpan.FromDays(DaysTo(DayOfWeek.Sunday));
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

        // The days from this machine's today to the next `day` (0 if today is that day).
        static int DaysTo(DayOfWeek day)
        {
            return ((int)day - (int)DateTime.Now.DayOfWeek + 7) % 7;
        }

        // Bruno's five wins over Anna (posted as the result screen posts them) give him 15 arena coins: an item bought
        // in the arena shop spends them, a second buy they no longer cover is refused, and the reopened lobby shows
        // the server's coins, none left.
        [Fact]
        public void ArenaShopSpendsTheCoinsOnTheServer()
        {
            BootToMain();
            EnterArena("Anna", 0);
            string anna = GameManager.userId;
            StartAs("b");
            EnterArena("Bruno", 0);
            using (var http = new System.Net.Http.HttpClient())
                for (int i = 0; i < 5; i++)
                    http.PostAsync(Server.Url + "/PVPMode.php", new System.Net.Http.FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("SendResult", ""), new KeyValuePair<string, string>("userID", GameManager.userId),
                        new KeyValuePair<string, string>("comperitID", anna), new KeyValuePair<string, string>("victory", "1"),
                    })).Wait();
            Tap("ArenaController.OnclickBack");
            Tap("MainController.OnclickArena");
            Assert.Equal("15", Shown("_textCoinPVP"));
            int material = GameManager.MaterialUpgrade[0];
            Tap("ArenaController.OnclickShop");
            Tap("ArenaController.OnclickBuyItemShop 1");
            Tap("ArenaController.OnclickOKBuy");
            Tap("ArenaController.OnclickBuyItemShop 1");
            Tap("ArenaController.OnclickOKBuy", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGold", Shown("textNotifice"));
            Assert.Equal(material + 1, (int)GameManager.MaterialUpgrade[0]);
            Tap("ArenaController.OnclickCloseShop");
            Tap("ArenaController.OnclickBack");
            Tap("MainController.OnclickArena");
            Assert.Equal("0", Shown("_textCoinPVP"));
        }

        // The Arena lobby shows the time left in the server's season (its week, to Monday 00:00); once the server's
        // season has ended, the lobby opens with the game's season-end dialog, and the next time without it. Its mail pays
        // 110 stars (past the top medal's 104) no less than 104.
        [Fact]
        public void ArenaSeasonComesFromTheServerAndItsEndIsShownOnce()
        {
            BootToMain();
            EnterArena("Anna", 0);
            DateTime now = DateTime.Now;
            double left = (now.Date.AddDays(DaysTo(DayOfWeek.Monday) == 0 ? 7 : DaysTo(DayOfWeek.Monday)) - now).TotalMinutes;
            int[] shown = Shown("arenaRemain").Split(' ').Skip(1).Select(part => int.Parse(part.TrimEnd('d', 'h', 'm'))).ToArray();
            Assert.InRange(shown[0] * 1440 + shown[1] * 60 + shown[2], left - 2, left + 1);
            Tap("ArenaController.OnclickBack");
            var arena = (System.Collections.IList)typeof(GameServer.Server).GetField("_arena", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Server);
            arena[0].GetType().GetField("star").SetValue(arena[0], 110);
            Server.Ahead = TimeSpan.FromDays(7);
            Tap("MainController.OnclickArena");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<EndSeason>());
            Assert.Equal(new[] { 40 * 7 + 3 * 14, 70 * 7 + 5 * 14 }, SystemMailController.listMail.Last().countReward);
            Tap("EndSeason.CloseDialog");
            Tap("ArenaController.OnclickBack");
            Tap("MainController.OnclickArena");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ArenaController>());
            Assert.Null(UnityEngine.Object.FindObjectOfType<EndSeason>());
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

        // Bruno (his Knight at level 10) fights Anna's defence (her Archer at level 1) in the Arena and wins: the result
        // screen posts it; the stars, coins and history move on both sides (each read in the player's own lobby).
        [Fact]
        public void ArenaBattleIsWonAndBothSidesReadIt()
        {
            BootToMain();
            ArcherAndTankSummoned();
            EnterArena("Anna", 1);
            StartAs("b");
            int mark = Log.Length;
            GameManager.levelHero[0] = 10;
            EnterArena("Bruno", 0);
            Tap("ArenaController.OnclickStart");
            Tap("ArenaController.OnclickStart");
            Assert.True(FightTo<SystemClearArena>("Arena").isWin);
            Assert.Equal("+3", Shown("textCoinPVP"));
            ReplayTo<ArenaController>("SystemClearArena");
            Assert.Equal("3", Shown("_textCoinPVP"));
            Assert.Equal(1, (int)GameManager.starMedalArena);
            Tap("ArenaController.OnclickHistory");
            Assert.Equal("UIText/txt_AUI_titleWin", Shown("_boardHistory0/WinLose"));
            Assert.DoesNotContain("EXCEPTION", Log.Substring(mark));

            StartAs(".");
            Tap("MainController.OnclickArena");
            Assert.Equal("1", Shown("_textTotalLose"));
            Assert.Equal(0, (int)GameManager.starMedalArena);
            Tap("ArenaController.OnclickHistory");
            Assert.Equal("Bruno", Shown("_boardHistory0/textName"));
            Assert.Equal("UIText/txt_AUI_titleLose", Shown("_boardHistory0/WinLose"));
        }

        // The first map's team (its skills learnt with the points its levels gave) signs in, takes a name, spends the
        // Chaos Gate's key and clears a round on auto with its skills, then retreats; its result screen posts the run,
        // which the top list and the rank show; once the server's week has ended, the lobby offers the rank's reward,
        // claimed once.
        [Fact]
        public void ChaosGateRunIsPostedRankedAndRewardedAfterTheWeek()
        {
            FirstMapPlayed();
            Tap("MainController.OnclickHero");
            foreach (int hero in new[] { 0, 2 })
            {
                Tap("SystemHeroController.OnclickHero " + hero);
                for (int skill = 0; skill < 3; skill++)
                {
                    Tap("SystemHeroController.OnclickSkillHero " + skill);
                    for (int i = 0; i < 5; i++)
                        Tap("SystemHeroController.OnclickUpgradeSkillHero", 10);
                }
            }
            Tap("SystemHeroController.OnclickBack");
            Tap("MainController.OnclickChaoGate");
            Tap("LoginDialog.LoginWithGoogle", 200);
            Tap("MainController.OnclickChaoGate");
            Tap("type EnterNameChaoGate.texhMeshName Anna");
            Tap("EnterNameChaoGate.OnclickAccept");
            Tap("ChaoGateController.OnclickStart");
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "ChaoGate", 500));
            StandIn.Engine.RunFrames(10);
            Tap("UIChaoGateController.OnclickAutoModeSkill");
            FightTo<SystemClearChaoGate>("ChaoGate", () => UnityEngine.Object.FindObjectOfType<SpawnEnemiesChaoGate>().countWave == 1);
            Assert.Equal("1", Shown("textCurRound"));
            ReplayTo<ChaoGateController>("SystemClearChaoGate");
            Assert.Equal("0", Shown("TextKey"));
            Tap("ChaoGateController.OnclickRank");
            Assert.Equal("Round 1", Shown("_UITOP0/textRound"));
            Tap("ChaoGateController.OnclickViewReward");
            Assert.Equal("1", Shown("textMyRankingNow"));

            Server.Ahead = TimeSpan.FromDays(7);
            Tap("ChaoGateController.OnclickBack");
            Tap("MainController.OnclickChaoGate");
            Assert.Equal("1", Shown("TextKey"));
            Assert.True(UnityEngine.Object.FindObjectOfType<ChaoGateController>()._btnClaim.activeSelf);
            Tap("ChaoGateController.OnclickClaimReward");
            Assert.Equal("x 30", Shown("_textCoinChao"));
            Assert.Equal(30, (int)GameManager.totalCoinChao);
            Assert.False(UnityEngine.Object.FindObjectOfType<ChaoGateController>()._btnClaim.activeSelf);
        }

        // On a weekday (the server's Monday) the World Boss lobby opens that day's boss alone. Two players, each signed
        // in from a lobby, fight it: their damage lowers its health, which both lobbies show, and the rank shows both,
        // by their names on the server, with their damage.
        [Fact]
        public void WorldBossOfTheDayIsFoughtByTwoPlayers()
        {
            Server.Ahead = TimeSpan.FromDays(DaysTo(DayOfWeek.Monday));
            BootToMain();
            var damage = new Dictionary<string, string>();
            foreach (string player in new[] { ".", "b" })
            {
                if (player == "b")
                    StartAs(player);
                Tap("MainController.OnclickArena");
                Tap("LoginDialog.LoginWithGoogle");
                Tap("MainController.OnclickWorldBoss");
                Assert.Null(Shown("healthPercent1"));
                Assert.Null(Shown("healthPercent2"));
                Tap("PickHeroWorldBoss.OnclickHero 0");
                Tap("WorldBossController.OnclickStart");
                FightTo<SystemClearWorldBoss>("WorldBoss");
                damage["user_" + GameManager.userId] = Shown("textDamage");
                ReplayTo<WorldBossController>("SystemClearWorldBoss");
                Assert.Equal("0/1", Shown("textKey0"));
            }
            string health = Shown("healthPercent0");
            Assert.NotEqual("100%", health);
            StartAs(".");
            Tap("MainController.OnclickWorldBoss");
            Assert.Equal(health, Shown("healthPercent0"));
            Tap("WorldBossController.OnclickRankReward");
            var rank = Enumerable.Range(0, 2).ToDictionary(row => Shown("_playerRankBoss1" + row + "/_name"),
                row => Shown("_playerRankBoss1" + row + "/_damage"));
            Assert.Equal(damage.OrderBy(p => p.Key), rank.OrderBy(p => p.Key));
        }

        // Gold Dungeon on Easy is fought to its result screen: the leader breaks the gold chests (spawned first, so the
        // first he aims at), picks up their gold, and the coins rise by it; the screen's gold is what was picked up and
        // 10% more; Replay reopens the lobby, its key spent.
        [Fact]
        public void GoldDungeonIsFoughtToItsResultAndReplayed()
        {
            BootToMain();
            int coins = GameManager.totalCoin;
            Tap("MainController.OnclickGoldDungeon");
            Tap("GoldDungeon.OnclickStart");
            FightTo<SystemClearGoldDungeon>("GoldDungeon");
            Assert.True(GameManager.coinStage > 0);
            Assert.Equal(coins + GameManager.coinStage, (int)GameManager.totalCoin);
            Assert.Equal((GameManager.coinStage + GameManager.coinStage / 10).ToString(), Shown("textGoldCollect"));
            ReplayTo<GoldDungeon>("SystemClearGoldDungeon");
            Assert.Equal("0", Shown("TextKey"));
        }

        // Dead City on Easy: the heroes keep the tower until time runs out or it falls; the result screen grants the
        // day's material (two for a win, one for a loss) and Replay reopens the lobby, a key spent.
        [Fact]
        public void DeadCityIsFoughtToItsResultAndReplayed()
        {
            BootToMain();
            Tap("MainController.OnclickDeadCity");
            int materials = GameManager.MaterialUpgrade.Sum(m => (int)m);
            Tap("DeadCityController.OnclickStart");
            bool win = FightTo<SystemClearDeadCity>("DeadCity").isWin;
            int days = GameManager.idDay == GameManager.ID_DAY.DAY7 ? 3 : 1;
            Assert.Equal(materials + days * (win ? 2 : 1), GameManager.MaterialUpgrade.Sum(m => (int)m));
            ReplayTo<DeadCityController>("SystemClearDeadCity");
            Assert.Equal("1", Shown("TextKey"));
        }

        // The first map played as a player plays it once past the tutorial (the Tank of its free summon beside the
        // Knight): its twelve stages won one after another, before each the heroes levelled up with the soul stones won
        // (half for each).
        static void FirstMapPlayed()
        {
            BootToMain();
            GameManager.Tutorial = 8;
            GameManager.levelHero[2] = 1;
            for (int stage = 0; stage < 12; stage++)
            {
                Tap("MainController.OnclickHero");
                int taps = GameManager.totalStone / 20;
                foreach (int hero in new[] { 0, 2 })
                {
                    Tap("SystemHeroController.OnclickHero " + hero);
                    for (int i = 0; i < taps; i++)
                        Tap("SystemHeroController.OnclickUpgradeLevelHero", 50);
                }
                Tap("SystemHeroController.OnclickBack");
                Tap("MainController.OnclickStart", 600);
                Tap("SelectMapController.OnclickMap 0", 600);
                Tap("WindowStageController.OnclickStart");
                if (stage == 0)
                    Tap("PickHero.OnclickHero 2");
                Tap("WindowStageController.OnclickStart", 300);
                if (stage == 0)
                    Tap("UIGamePlayTest.OnclickAutoMode");
                // (the witch's talk of the fifth stage read on the way)
                Assert.True(BattleTests.Play(() =>
                {
                    if (UnityEngine.Object.FindObjectOfType<TutorialTalking>() != null)
                        Tap("TutorialTalking.OnclickOk", 50);
                    return Shown("textExpStage") != null;
                }), "stage " + stage);
                Tap("SystemWinController.OnclickMenu", 600);
            }
            Assert.Equal(12, (int)GameManager.key_stageEasy);
        }

        // Arsha Tower: the first floor's elite is beaten by the first map's team, its rewards granted and the next floor
        // opened; Replay reopens the tower at floor 2, which shows its own rewards.
        [Fact]
        public void ArshaTowerFirstFloorIsWonByTheFirstMapsTeam()
        {
            FirstMapPlayed();
            int coins = GameManager.totalCoin;
            Tap("MainController.OnclickArshaTower");
            Tap("ArshaTower.OnclickStart");
            Tap("ArshaTower.OnclickStart");
            // the floor's elite (the first) at the floor's levels, above its base health; the team fights it on auto,
            // kept on since the map's battles
            Assert.True(StandIn.Engine.RunUntil(() => GameManager.AllEnemies.Count > 0, 1000));
            float health = GameManager.AllEnemies[0].GetComponent<Framework.Character.Actor>().Health.MaxHealth;
            Assert.True(health > DataController.GetStatEnemiesByID(100).curHP);
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<SystemClearArshaTower>() != null, 16000));
            StandIn.Engine.RunFrames(300);
            Assert.True(UnityEngine.Object.FindObjectOfType<SystemClearArshaTower>().isWin);
            Assert.Equal("1000", Shown("textGold"));
            Assert.Equal(coins + 1000, (int)GameManager.totalCoin);
            ReplayTo<ArshaTower>("SystemClearArshaTower");
            Assert.Equal("UIText/txt_AUI_Floor 2", Shown("_textFloorNow"));
            Assert.Equal("2000", Shown("_setBonus/textGold"));
            Assert.Equal("100", Shown("_setBonus/textSoul"));
        }

        // The Kill-Boss event's battle, started with a key from its window, is fought to its result screen; the damage
        // dealt stays off the boss's health.
        [Fact]
        public void KillBossBattleIsFoughtToItsResult()
        {
            BootToMain();
            GameManager.key_KillBossEvent = 1;
            int health = GameManager.HPBossEvent1[0];
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 4");
            Tap("KillBossEvent.OnclickBattle 0");
            Tap("WindowKillBoss.OnclickStart");
            FightTo<SystemClearBossEvent>("BossEvent");
            Assert.Equal(health - int.Parse(Shown("textDamage")), (int)GameManager.HPBossEvent1[0]);
            Assert.DoesNotContain("EXCEPTION", Log);
        }
    }
}
