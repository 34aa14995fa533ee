using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The campaign as a new player meets it: the map screen, the stage window, the team, potions and energy.
    public class CampaignTests : PlayerTest
    {
        // From the main screen to the first map's stage window.
        static WindowStageController FirstMap()
        {
            Tap("MainController.OnclickStart");
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "SelectMap", 500));
            return FirstMapWindow();
        }

        static WindowStageController FirstMapWindow()
        {
            Tap("SelectMapController.OnclickMap 0");
            return Object.FindObjectOfType<WindowStageController>();
        }

        // The first stage won from its window by the Knight and the Archer on auto; all three of its missions done (no
        // hero lost, few skills used, the leader's health kept) give five stars, which `fiveStars` replays the stage for
        // when a win falls short (rarely: the leader's health). The player is past the main screen's tutorial steps
        // (Tutorial 8, as BattleTests has it). The win board's map button leads back to the map's window.
        static WindowStageController FirstStageWon(bool fiveStars)
        {
            BootToMain();
            GameManager.Tutorial = 8;
            ArcherAndTankSummoned();
            FirstMap();
            Tap("WindowStageController.OnclickStart");
            Tap("PickHero.OnclickHero 1");
            Tap("WindowStageController.OnclickStart", 300);
            Tap("UIGamePlayTest.OnclickAutoMode");
            for (int play = 1; ; play++)
            {
                BattleTests.FightTo("textExpStage");
                if (!fiveStars || Object.FindObjectOfType<SystemWinController>().starsBoard.Count(s => s.activeSelf) == 5 || play == 3)
                    break;
                Tap("SystemWinController.OnclickReplay", 300);
            }
            if (fiveStars)
                Assert.Equal(5, (int)GameManager.key_starEasy[0]);
            Tap("SystemWinController.OnclickSelectMap", 300);
            return FirstMapWindow();
        }

        // The first day's login reward: 5.000 coins.
        static void CollectLoginReward()
        {
            Tap("MainController.OnclickDailyReward");
            Tap("DailyRewards.OnclickCollect");
            Tap("DailyRewards.OnclickClose");
        }

        // The first map's window shows its first stage: the energy it costs, its two enemies with their level, the
        // icons of what they drop and the map's equipment, and no cup chest before five stars.
        [Fact]
        public void StageWindowShowsEnergyEnemiesAndDrops()
        {
            BootToMain();
            var window = FirstMap();
            Assert.Equal("6", Shown("textNumberEnergy"));
            Assert.Equal("UIText/txt_AUI_Level1", Shown("Enemies1/textLevel"));
            Assert.Null(Shown("Enemies2/textLevel"));
            Assert.Equal(new[] { 200, 201 }, window._infoStage.pointMaterial.GetComponentsInChildren<MaterialDropShowWin>().Select(d => d._idMat));
            Assert.Equal("UIText/txt_AUI_ItemDrop: <color=blue>UIText/txt_InfoStage_ItemDrop_0</color>", Shown("textDropItem"));
            Assert.Equal("UIText/txt_AUI_Stage 1", Shown("textStage"));
            Assert.False(window.CupWin.activeSelf);
            Assert.True(window.NotCollect.activeSelf);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A new player's second stage is locked (its button takes no tap), so is the second map; the hard and hell
        // modes are refused with their notices and the window stays on easy; Freeman Island is for a next version.
        [Fact]
        public void LockedStageModeAndMapAreRefused()
        {
            BootToMain();
            var window = FirstMap();
            var second = window.content.GetComponentsInChildren<StageController>()[1];
            Assert.False(second.GetComponent<Image>().raycastTarget);
            Assert.True(second.Lock.activeSelf);
            Assert.False(Object.FindObjectOfType<SelectMapController>().map[1].GetComponent<Button>().interactable);
            Tap("WindowStageController.OnclickChangeMode 1");
            Assert.Equal("UIText/txt_dialog_noti_hard", Shown("textNotifice"));
            Tap("WindowStageController.OnclickChangeMode 2");
            Assert.Equal("UIText/txt_dialog_noti_hell", Shown("textNotifice"));
            Assert.Equal(0, (int)GameManager.key_EasyHardHelll);
            Tap("SelectMapController.OnclickFreemanIsland", 10);
            Assert.Equal("UIText/txt_dialog_nextVersion", Shown("textNotifice"));
        }

        // The Knight leads alone at first; a second hero joins, a third takes the second's place while only two may
        // go (the third place opens at stage 24); the leader leaves and comes back last, so the other leads.
        [Fact]
        public void TeamOfTwoAndItsLeader()
        {
            BootToMain();
            ArcherAndTankSummoned();
            FirstMap();
            Assert.Equal(new[] { 0, -1, -1 }, GameManager.heroesBattle);
            string knightAlone = Shown("textPowerTeam");
            Tap("PickHero.OnclickHero 1");
            Assert.Equal(new[] { 0, 1, -1 }, GameManager.heroesBattle);
            Tap("PickHero.OnclickHero 2");
            Assert.Equal(new[] { 0, 2, -1 }, GameManager.heroesBattle);
            Assert.False(Object.FindObjectOfType<PickHero>().pick3.activeSelf);
            Tap("PickHero.OnclickHero 0");
            Tap("PickHero.OnclickHero 0");
            Assert.Equal(new[] { 2, 0, -1 }, GameManager.heroesBattle);
            Assert.NotEqual(knightAlone, Shown("textPowerTeam"));
        }

        // Without potions or gems, a potion and the potion shop refuse; with the group's 100 gems (the social dialog of
        // the main screen) two potions are bought (two each), ticked and spent by the start.
        [Fact]
        public void SupportPotionsBoughtAndUsed()
        {
            BootToMain();
            FirstMap();
            Tap("PotionSupport.UsePotion 0", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            Tap("WindowStageController.OnclickShopPotion");
            Tap("ShopPotion.OnclickBuyPotion 0", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGem", Shown("textNotifice"));
            Tap("ShopPotion.OnclickClose");
            Tap("SelectMapController.OnclickBack", 300);
            Tap("MainController.OnclickSocial");
            Tap("DialogSocial.CollectGroup");
            Tap("DialogSocial.CloseDialog");
            var window = FirstMap();
            Tap("WindowStageController.OnclickShopPotion");
            foreach (var potion in new[] { "0", "1" })
            {
                Tap("ShopPotion.OnclickBuyPotion " + potion);
                Tap("ShopPotion.OnclickOK");
            }
            Tap("ShopPotion.OnclickClose");
            Assert.Equal("x2", Shown("number1"));
            Assert.Equal(0, (int)GameManager.totalGem);
            Tap("PotionSupport.UsePotion 0");
            Tap("PotionSupport.UsePotion 1");
            Assert.True(window._potionSup.ticked[1].activeSelf);
            Tap("WindowStageController.OnclickStart");
            Assert.Equal(new[] { 1, 1, 0, 0, 0 }, GameManager.numberPotionSupport.Select(n => (int)n));
        }

        // A team of two starts the first stage: each of the two spends the stage's 6 energy, the third hero none.
        [Fact]
        public void StartSpendsEachHeroesEnergy()
        {
            BootToMain();
            ArcherAndTankSummoned();
            FirstMap();
            Tap("PickHero.OnclickHero 1");
            Tap("WindowStageController.OnclickStart", 5);
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { 94f, 94f, 100f }, Enumerable.Range(0, 3).Select(i => (float)DataController.GetHeroByID(i).energy));
        }

        // Sixteen starts of the first stage, each retreated from (the lose board's Replay starts the next), leave the
        // Knight 4 energy; back on the map, a start with too little energy and no energy potion offers the shop; there
        // the first day's coins buy a potion, and the next start asks to drink it: 3 energy more, and the stage starts.
        [Fact]
        public void LowEnergyOffersTheShopWhosePotionFeedsTheHero()
        {
            BootToMain();
            CollectLoginReward();
            GameManager.Tutorial = 8;
            FirstMap();
            Tap("WindowStageController.OnclickStart");
            Tap("WindowStageController.OnclickStart", 0);
            for (int start = 1; start <= 16; start++)
            {
                Assert.True(StandIn.Engine.RunUntil(() => Object.FindObjectOfType<UIGamePlayTest>()?._prefab.btnSetting.activeSelf == true, 300));
                Tap("UIGamePlayTest.OnclickPause", 1);
                Tap("SystemSettingController.OnclickRetreat", 0);
                Assert.True(StandIn.Engine.RunUntil(() => Object.FindObjectOfType<SystemLoseController>()?.Board.activeSelf == true, 300));
                Tap(start < 16 ? "SystemLoseController.OnclickReplay" : "SystemLoseController.OnclickSelectMap", 0);
            }
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "SelectMap", 300));
            Assert.Equal(4f, (float)DataController.GetHeroByID(0).energy);
            var window = FirstMapWindow();
            Tap("WindowStageController.OnclickStart");
            Tap("WindowStageController.OnclickStart");
            Assert.True(window.NotiShop.activeSelf);
            Tap("WindowStageController.OnclickOkGoShop");
            Tap("SystemShopController.OnclickBuyEnergy 0");
            Tap("SystemShopController.OnclickOKBuyEnergy");
            Tap("SystemShopController.OnclickBack");
            Tap("WindowStageController.OnclickStart");
            Assert.Equal("1", Shown("textNumberUse"));
            Tap("NotificeEnergy.OnclickOK");
            Assert.Equal("7/100", Shown("textEnergyHero0"));
            Tap("WindowStageController.OnclickStart", 5);
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        }

        // The first stage won (three to five stars, as its missions went), the map opens the window on the second, the
        // current one, now open: its energy and its enemies, a level higher.
        [Fact]
        public void WindowOpensOnTheCurrentStage()
        {
            var window = FirstStageWon(false);
            Assert.InRange((int)GameManager.key_starEasy[0], 3, 5);
            Assert.Equal(1, (int)GameManager.stage);
            Assert.Contains("UIText/txt_AUI_Stage 2", Player.Program.Screen().Select(l => l.Split(new[] { ": " }, 2, System.StringSplitOptions.None)[1]));
            Assert.True(window.content.GetComponentsInChildren<StageController>()[1].GetComponent<Image>().raycastTarget);
            Assert.Equal("6", Shown("textNumberEnergy"));
            Assert.Equal("UIText/txt_AUI_Level2", Shown("Enemies1/textLevel"));
        }

        // After a five-star win of the first stage, a raid is refused without a ticket; with the ten tickets of the
        // spending event it is refused on the second stage (no five stars), and on the first stage each of two raids
        // spends a ticket and the team's energy and pays the five-star bonus (500 gold, 25 soul stones).
        [Fact]
        public void FiveStarStageRaidedTwice()
        {
            FirstStageWon(true);
            Tap("WindowStageController.OnclickRaid", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughChaoKey", Shown("textNotifice"));
            Tap("SelectMapController.OnclickBack", 300);
            ShopsTests.PayStore();
            foreach (var tap in new[] { "MainController.ShowShop 4", "SystemShopController.OnclickBuyGem 1", "SystemShopController.OnclickBtnAllShop 1",
                "ShopChest.OnclickOpenChest 3", "ShopChest.OnclickOpenTen", "OpenChest.OnclickOk", "SystemShopController.OnclickBack",
                "MainController.OnclickEvent", "SystemEventController.OnclickBtnAll 2", "SpendingGemEvent.OnclickCollect 0",
                "SystemEventController.OnclickClose" })
                Tap(tap, tap.Contains("Open") ? 300 : 50);
            FirstMap();
            Tap("StageController#2.OnclickMySelf");
            Tap("WindowStageController.OnclickRaid", 10);
            Assert.Equal("Notification/RuleRaidStage", Shown("textNotifice"));
            Tap("StageController.OnclickMySelf");
            float energy = DataController.GetHeroByID(1).energy;
            for (int raid = 1; raid <= 2; raid++)
            {
                Tap("WindowStageController.OnclickRaid", 300);
                Assert.Equal((10 - raid).ToString(), Shown("textTicketRaid"));
                Assert.Equal("500", Shown("textCoin"));
                Assert.Equal("25", Shown("textSoulStone"));
                Assert.True(Object.FindObjectOfType<SystemWinRaidController>().Board.activeSelf);
                Tap("SystemWinRaidController.OnclickClose");
                Assert.Equal((energy - 6 * raid) + "/100", Shown("textEnergyHero1"));
            }
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The current stage, a map's twelfth and fought against its boss, won by the Knight and the Archer on auto, then
        // back on the map screen; the next map is locked until then. The stages before it won and the two heroes at
        // `level` are set directly (winning them and levelling the heroes with their soul stones takes minutes of wall
        // time, as the start does it); the window opens on that stage.
        static void BossStageWon(int stagesWon, int level)
        {
            BootToMain();
            GameManager.Tutorial = 8;
            ArcherAndTankSummoned();
            GameManager.key_stageEasy = stagesWon;
            GameManager.levelHero[0] = GameManager.levelHero[1] = level;
            Tap("MainController.OnclickStart", 300);
            Assert.False(Object.FindObjectOfType<SelectMapController>().map[stagesWon / 12 + 1].GetComponent<Button>().interactable);
            Tap("SelectMapController.OnclickMap " + stagesWon / 12);
            Assert.Equal("UIText/txt_AUI_Level" + (stagesWon + 1), Shown("Enemies0/textLevel"));
            Tap("WindowStageController.OnclickStart");
            Tap("PickHero.OnclickHero 1");
            Tap("WindowStageController.OnclickStart", 300);
            Tap("UIGamePlayTest.OnclickAutoMode");
            BattleTests.FightTo("textExpStage");
            Tap("SystemWinController.OnclickSelectMap", 300);
        }

        // The second map is locked until the first map's boss stage, its twelfth, is won; then it opens on its first
        // stage (the thirteenth): the forest, 7 energy, its enemies at level 13.
        [Fact]
        public void SecondMapOpensAfterTheFirstMapsBoss()
        {
            BossStageWon(11, 21);
            Assert.Equal(12, (int)GameManager.key_stageEasy);
            Assert.True(Object.FindObjectOfType<SelectMapController>().map[1].GetComponent<Button>().interactable);
            Tap("SelectMapController.OnclickMap 1");
            Assert.Equal("UIText/txt_AUI_MapForest", Shown("textNameMap"));
            Assert.Equal("7", Shown("textNumberEnergy"));
            Assert.Equal("UIText/txt_AUI_Level13", Shown("Enemies0/textLevel"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // Stage 24, the second map's boss, won by a team of two; the team's third place opens and the Tank joins it.
        [Fact]
        public void TeamOfThreeAfterStage24()
        {
            BossStageWon(23, 40);
            Tap("SelectMapController.OnclickMap 1");
            string two = Shown("textPowerTeam");
            Assert.True(Object.FindObjectOfType<PickHero>().pick3.activeSelf);
            Tap("PickHero.OnclickHero 2");
            Assert.Equal(new[] { 0, 1, 2 }, GameManager.heroesBattle);
            Assert.NotEqual(two, Shown("textPowerTeam"));
        }

        // After a five-star win of the first stage, the window shows its cup to collect on that stage, not the next; the
        // chest breaks open, two of its three cards are opened and paid, and the cup is collected for good.
        [Fact]
        public void FiveStarStageCupChest()
        {
            var window = FirstStageWon(true);
            Tap("StageController#2.OnclickMySelf");
            Assert.False(window.Collect.activeSelf);
            Tap("StageController.OnclickMySelf");
            Assert.True(window.Collect.activeSelf);
            Tap("WindowStageController.OnclickReceiveBonusStage", 150);
            Tap("CollectCup.OnclickOpenCard 0");
            Tap("CollectCup.OnclickOpenCard 2");
            Assert.Equal(2, Enumerable.Range(0, 3).Count(i => Shown("textBonus" + i) != null));
            Assert.Equal(1, (int)GameManager.bonusEasy[0]);
            Tap("CollectCup.OnclickOk");
            Assert.False(window.Collect.activeSelf);
            Assert.Equal(new Vector2(-8, 40), window.CupWin.GetComponent<RectTransform>().anchoredPosition);
            Assert.DoesNotContain("EXCEPTION", Log);
        }
    }
}
