using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The shops, pets, missions, events, the lucky wheel and talents, played from the main screen.
    public class ShopsTests : PlayerTest
    {
        // The user closes the game; the time of the save's stamp passes (moved back), and the game starts again.
        void Later(TimeSpan span, params string[] stamps)
        {
            Restart();
            string file = Path.Combine(DataPath, "PlayerPrefs.json");
            var save = JsonNode.Parse(File.ReadAllText(file));
            foreach (var stamp in stamps)
            {
                if (stamp == "_saveDay")
                    save[stamp]["v"] = (int)save[stamp]["v"] - span.Days;
                else
                    save[stamp]["v"] = DateTime.FromBinary(long.Parse((string)save[stamp]["v"])).Subtract(span).ToBinary().ToString();
            }
            File.WriteAllText(file, save.ToJsonString());
            // a new process reads the file afresh
            typeof(UnityEngine.PlayerPrefs).GetField("s_LoadedPath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            BootToMain();
        }

        // The store answers paid from now on (a test's store, driving the game's listener as the real one does).
        internal static void PayStore()
        {
            InappController.m_StoreController = new PaidStore(InappController.m_StoreController.products);
        }

        class PaidStore : IStoreController
        {
            public PaidStore(ProductCollection products) { this.products = products; }
            public ProductCollection products { get; private set; }
            public void InitiatePurchase(Product product)
            {
                var args = (PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs),
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { product }, null);
                Object.FindObjectOfType<InappController>().ProcessPurchase(args);
            }
        }

        // The n (from 1) of the active script whose field holds the value, as a Type#n tap names it.
        internal static int Nth<T>(string field, Func<object, bool> match) where T : UnityEngine.Component
        {
            var f = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Array.FindIndex(Player.Program.OnScreen(typeof(T)), o => match(f.GetValue(o))) + 1;
        }

        // Two items of the 4-hour list bought with the login reward's gold, a gem-priced one refused, and energy.
        [Fact]
        public void ShopSellsItemsAndEnergy()
        {
            BootToMain();
            Tap("MainController.OnclickDailyReward");
            Tap("DailyRewards.OnclickCollect");
            Tap("MainController.ShowShop 0");
            while (DataController.ListItemRefresh.Count(i => (int)i.idPrice == 0) < 2)
                Tap("SystemShopController.Onclickrefresh");
            var gold = DataController.ListItemRefresh.Where(i => (int)i.idPrice == 0).OrderBy(i => (int)i.valuePrice).Take(2).ToList();
            foreach (var item in gold)
            {
                Tap("ItemShop#" + Nth<ItemShop>("ItemRf", r => r == item) + ".OnclickMySefl");
                Tap("InfoBuyItem.OnclickOk");
                Assert.Equal(1, (int)item.soldOut);
            }
            Assert.Equal(5000 - gold.Sum(i => (int)i.valuePrice), (int)GameManager.totalCoin);
            var gem = DataController.ListItemRefresh[6];
            Tap("ItemShop#" + Nth<ItemShop>("ItemRf", r => r == gem) + ".OnclickMySefl");
            Tap("InfoBuyItem.OnclickOk", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGem", Shown("textNotifice"));
            Assert.Equal(0, (int)gem.soldOut);
            Tap("InfoBuyItem.OnclickNo");
            Tap("SystemShopController.OnclickBuyEnergy 0");
            Tap("SystemShopController.OnclickOKBuyEnergy");
            Assert.Equal("x 1", Shown("_textEnergy"));
            Assert.Equal(1, (int)GameManager.totalEnergy);
        }

        // The chest of gems refuses a player without gems; the free chest opens ten cards, their items in the bag,
        // which lists them (kept after a new start).
        [Fact]
        public void ChestPutsItsItemsInTheBag()
        {
            BootToMain();
            Tap("MainController.ShowShop 1");
            Tap("ShopChest.OnclickOpenChest 1");
            Tap("ShopChest.OnclickOpenOne", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGem", Shown("textNotifice"));
            Tap("ShopChest.OnclickOpenChest 0");
            Tap("ShopChest.OnclickOpenTen", 300);
            Assert.Equal(10, DataController.ItemBags.Count(i => (int)i.isUse == -1));
            Tap("OpenChest.OnclickOk");
            Restart();
            BootToMain();
            Tap("MainController.OnclickInventory");
            Assert.Equal("10/40", Shown("textMeshNumberItem"));
            Assert.Equal(10, Object.FindObjectsOfType<ItemNotEquip>().Length);
        }

        // The gold mine gives nothing before its four hours, then its gold; the energy mine its energy.
        [Fact]
        public void MinesGiveAfterTheirTime()
        {
            BootToMain();
            Tap("MainController.ShowShop 5");
            Tap("ShopFacility.OnclickReceiveGold");
            Assert.Equal(0, (int)GameManager.totalCoin);
            Later(TimeSpan.FromHours(4), "_saveTimeGoldMine", "_saveTimeEnergyMine");
            Tap("MainController.ShowShop 5");
            Tap("ShopFacility.OnclickReceiveGold");
            Tap("NotificeReward.OnclickOk");
            Tap("ShopFacility.OnclickReceiveEnergy");
            Assert.Equal(1000, (int)GameManager.totalCoin);
            Assert.Equal(4, (int)GameManager.totalEnergy);
        }

        // The gem pet is refused without gems, a paid pet declined by the store; paid, two pets are bought and one equipped.
        [Fact]
        public void PetsAreBoughtAndEquipped()
        {
            BootToMain();
            Tap("MainController.OnclickPet");
            Tap("InfoPerPet#2.OnclickBuy");
            Tap("SystemPetController.OnclickOk");
            Tap("InfoPerPet#3.OnclickBuy");
            Assert.Equal(0, (int)GameManager.levelPet[1] + (int)GameManager.levelPet[2]);
            PayStore();
            Tap("InfoPerPet#3.OnclickBuy");
            Tap("InfoPerPet#4.OnclickBuy");
            Tap("InfoPerPet#4.OnclickEquip");
            Assert.Equal(2, (int)GameManager.levelPet[2] + (int)GameManager.levelPet[3]);
            Assert.Equal(3, (int)GameManager.idPet);
            Assert.Equal("UIText/txt_Button_Equiped", Shown("textEquip"));
        }

        // The daily mission "open a chest" is claimed once done; the others show no claim.
        [Fact]
        public void DailyMissionIsClaimed()
        {
            BootToMain();
            OpenAChestAndTheDailyMissions();
            int chest = Nth<MissionController>("_Mission", m => (int)((MissionMain)m).idMission == 1002);
            Assert.Equal(1, Object.FindObjectsOfType<MissionController>().Count(m => m.btnReceive.activeSelf));
            Tap("MissionController#" + chest + ".OnclickReceive", 200);
            Assert.Equal(200, (int)GameManager.totalStone);
            Assert.Equal("200", Shown("textSoulStone"));
        }

        // A chest of the shop opened (the daily mission "open a chest"), then the daily missions' tab.
        static void OpenAChestAndTheDailyMissions()
        {
            Tap("MainController.ShowShop 1");
            Tap("ShopChest.OnclickOpenChest 0");
            Tap("ShopChest.OnclickOpenOne", 300);
            Tap("OpenChest.OnclickOk");
            Tap("SystemShopController.OnclickBack");
            Tap("MainController.OnclickMission");
            Tap("SystemMissionController.OnclickBtnAll 1");
        }

        // A day later the daily missions start anew: the chest's mission claimed the day before shows no claim until a
        // chest is opened again, and pays again.
        [Fact]
        public void DailyMissionsStartAnewAfterADay()
        {
            DailyMissionIsClaimed();
            Later(TimeSpan.FromDays(1), "_saveDay");
            Tap("MainController.OnclickMission");
            Tap("SystemMissionController.OnclickBtnAll 1");
            Assert.DoesNotContain(Object.FindObjectsOfType<MissionController>(), m => m.btnReceive.activeSelf);
            Tap("SystemMissionController.OnclickClose");
            OpenAChestAndTheDailyMissions();
            Tap("MissionController#" + Nth<MissionController>("_Mission", m => (int)((MissionMain)m).idMission == 1002) + ".OnclickReceive", 200);
            Assert.Equal(400, (int)GameManager.totalStone);
        }

        // The special mission taken falls to the Knight (a random owned hero; the engine's seed): he leads the Tank, with
        // the dragon that supports a new team, over the first stage, replayed. Each shield on a teammate counts: the
        // dragon's, then his own once his first two skills are learnt and cast by the auto skills. The count is kept
        // after a new start; at 100 the receive shows and pays a soul of the Knight.
        [Fact]
        public void SpecialMissionPaysOnceTheKnightShieldsHisTeam()
        {
            BootToMain();
            ArcherAndTankSummoned();
            Tap("MainController.OnclickMission");
            Tap("SystemMissionController.OnclickBtnAll 1");
            Tap("MissionDaily.OnclickGet");
            Assert.Equal("Mission/Des_SpecialMission_1", Shown("textMissionSpecial"));
            Assert.Equal("0/100", Shown("systemAll1/textProgress"));
            Tap("SystemMissionController.OnclickClose");
            HeroesTests.WinFirstStage(2, 2);
            Tap("MainController.OnclickHero");
            HeroesTests.KnightToLevel3WithTwoSkills();
            Tap("SystemHeroController.OnclickBack");
            Tap("MainController.OnclickStart", 600);
            Tap("SelectMapController.OnclickMap 0", 600);
            Tap("WindowStageController.OnclickStart");
            for (int win = 0; win < 8; win++)
            {
                Tap(win == 0 ? "WindowStageController.OnclickStart" : "SystemWinController.OnclickReplay", 300);
                if (win == 0)
                    Tap("UIGamePlayTest.OnclickAutoModeSkill");
                Assert.True(BattleTests.Play(() => Shown("textExpStage") != null));
            }
            Restart();
            BootToMain();
            Tap("MainController.OnclickMission");
            Tap("SystemMissionController.OnclickBtnAll 1");
            var mission = Object.FindObjectOfType<MissionDaily>();
            Assert.True(mission.btnReceive.activeSelf);
            Tap("MissionDaily.onclickCollectBonus");
            Assert.Equal(1, (int)DataController.GetHeroByID(0).soul);
            Assert.Equal(1, (int)GameManager.progressMissionSpecialEvent);
            Assert.False(mission.btnReceive.activeSelf);
            Assert.Equal("100/100", Shown("systemAll1/textProgress"));
        }

        // The first online gift offers its claim after five minutes online (the time the game counts while it runs),
        // and is claimed through its video: 100 coins and 5 soul stones.
        [Fact]
        public void OnlineGiftIsClaimed()
        {
            BootToMain();
            Tap("MainController.OpenDialogCollect");
            var gifts = Object.FindObjectOfType<DailyCollectDialog>();
            Assert.False(gifts._btnCollect[0].activeSelf);
            StandIn.Engine.RunFrames((int)(300 / StandIn.Engine.FrameStep));
            Assert.True(gifts._btnCollect[0].activeSelf);
            Tap("DailyCollectDialog.CollectItem 0");
            Assert.Equal((int)DailyCollectItem.Receive, GameManager.dailyCollect[0]);
            Assert.Equal(new[] { 100, 5 }, new[] { (int)GameManager.totalCoin, (int)GameManager.totalStone });
        }

        // The login event opens a day each day: today's is collected, tomorrow's not yet, then on the next day.
        [Fact]
        public void LoginEventDaysOpenDayByDay()
        {
            BootToMain();
            Tap("MainController.OnclickEvent");
            Tap("LoginEvent.OnclickCollect 0");
            Tap("LoginEvent.OnclickCollect 1");
            Assert.Equal(10000, (int)GameManager.totalCoin);
            Assert.Equal(0, (int)GameManager.totalEnergy);
            Later(TimeSpan.FromDays(1), "_saveDay");
            Tap("MainController.OnclickEvent");
            Tap("LoginEvent.OnclickCollect 1");
            Assert.Equal(50, (int)GameManager.totalEnergy);
        }

        // An event pack is declined by the store and grants nothing; paid, it is sold out (its one purchase). 500 gems
        // spent open the first spending milestone.
        [Fact]
        public void EventPackDeclinedAndSpendingMilestoneClaimed()
        {
            BootToMain();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 3");
            Tap("BuyPackEvent.OnclickBuy 0");
            Assert.Equal(1, GameManager.limitBuyEvent[0]);
            Assert.Equal(0, (int)GameManager.numberSnowman);
            PayStore();
            Tap("BuyPackEvent.OnclickBuy 0");
            Assert.Equal(0, GameManager.limitBuyEvent[0]);
            Assert.False(Object.FindObjectOfType<BuyPackEvent>()._button[0].interactable);
            Tap("SystemEventController.OnclickClose");
            Tap("MainController.ShowShop 4");
            Tap("SystemShopController.OnclickBuyGem 1");
            Tap("SystemShopController.OnclickBtnAllShop 1");
            Tap("ShopChest.OnclickOpenChest 3");
            Tap("ShopChest.OnclickOpenTen", 300);
            Tap("OpenChest.OnclickOk");
            Tap("SystemShopController.OnclickBack");
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 2");
            Tap("SpendingGemEvent.OnclickCollect 0");
            Assert.Equal(100, (int)GameManager.totalBlackPearl);
            Assert.Equal(10, (int)GameManager.totalTicketRaid);
        }

        // The month's second tab shows its packs (the spending milestones' tab hidden); a pack is declined by the store.
        [Fact]
        public void MonthPacksOpenOnTheMonthsTab()
        {
            BootToMain();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 2");
            Assert.Equal("0/500", Shown("textProgress0"));
            Tap("MonthlyEvent.OnclickTabAll 1");
            Assert.Null(Shown("textProgress0"));
            Assert.Equal("$0.01", Shown("_textPrice4"));
            Tap("BuyPackMonthEvent.OnclickBuy 0");
            Assert.Contains("event.monthly1 failed", Log);
        }

        // Ten heroes summoned with the gems of 21 days' login rewards (twice each, by their video), back to the main screen.
        static void SummonTenWithLoginGems()
        {
            HeroesTests.LoginRewards(21);
            Tap("MainController.OnclickSummoner");
            Tap("SummonController.OnclickSummonHeroTen", 60);
            Tap("StoneSpecial.OnclickMySefl", 100);
            Tap("SummonController.OnclickSkipTenTime", 150);
            Tap("SummonController.OnclickConfirm");
            Tap("SummonController.OnclickBack");
        }

        // The week's summon tab counts the heroes summoned: ten, summoned with the login rewards' gems, reach its first
        // milestone, which pays 8000 coins and 8 raid tickets.
        [Fact]
        public void WeeklySummonTabPaysItsMilestone()
        {
            BootToMain();
            SummonTenWithLoginGems();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 1");
            Tap("WeeklyEvent.OnclickTabAll 1");
            Assert.Equal("10/30", Shown("textProgress1"));
            int coin = GameManager.totalCoin;
            Tap("SummonEvent.OnclickCollect 0");
            Assert.Equal(coin + 8000, (int)GameManager.totalCoin);
            Assert.Equal(8, (int)GameManager.totalTicketRaid);
        }

        // Keys of the Kill-Boss event are refused without gems, bought with them, kept after a restart, and one
        // starts the battle.
        [Fact]
        public void KillBossKeysAreKeptAndStartTheBattle()
        {
            BootToMain();
            PayStore();
            Tap("MainController.ShowShop 4");
            Tap("SystemShopController.OnclickBuyGem 0");
            Tap("SystemShopController.OnclickBack");
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 4");
            Tap("KillBossEvent.OnclickAddKey");
            foreach (var plus in Enumerable.Range(0, 5))
                Tap("BuyKeyBossEvent.OnclickPlus", 1);
            Assert.Equal("200/200", Shown("textPrice"));
            Tap("BuyKeyBossEvent.OnclickBuy");
            Assert.Equal("4", Shown("_textKey"));
            Restart();
            BootToMain();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 4");
            Tap("KillBossEvent.OnclickBattle 0");
            Tap("WindowKillBoss.OnclickStart");
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "BossEvent", 500));
            Assert.Equal(3, (int)GameManager.key_KillBossEvent);
        }

        // The lucky wheel refuses a spin without a ticket; the login event's tickets spin it twice.
        [Fact]
        public void LuckyWheelSpinsTwice()
        {
            BootToMain();
            Tap("MainController.OnclickLuckyWheel");
            Tap("LuckyCircle.onClickSpinNow");
            Assert.Equal(0, (int)GameManager.totalTicket);
            foreach (var day in Enumerable.Range(0, 3))
                Later(TimeSpan.FromDays(1), "_saveDay");
            Tap("MainController.OnclickEvent");
            Tap("LoginEvent.OnclickCollect 3");
            Tap("SystemEventController.OnclickClose");
            Tap("MainController.OnclickLuckyWheel");
            foreach (var spin in Enumerable.Range(0, 2))
            {
                Tap("LuckyCircle.onClickSpinNow", 600);
                Tap("LuckyCircle.OnclickCloseNoti");
            }
            Assert.Equal(28, (int)GameManager.totalTicket);
            Assert.Equal("x28", Shown("textTicket"));
        }
    
        // The week's wheel refuses a spin without tickets. The event's missions count from the start after the day
        // that opened the event: two wins of the first stage kill ten enemies, ten heroes summoned with the login
        // rewards' gems; each mission claimed on its tab gives a ticket, and the two tickets spin the wheel twice.
        [Fact]
        public void WeeklyWheelSpinsOnTheEventMissionsTickets()
        {
            BootToMain();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 1");
            Tap("SpineWheelEvent.onClickSpinNow", 10);
            Assert.Equal("Notification/notEnougn_Ticket", Shown("textNotifice"));
            Restart();
            BootToMain();
            HeroesTests.WinFirstStage(2);
            SummonTenWithLoginGems();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickBtnAll 5");
            foreach (var mission in new[] { 0, 10 })
                Tap("MissionEvent#" + Nth<MissionEvent>("_Mission", m => (int)((MissionMain)m).idMission == mission) + ".OnclickReceive");
            Assert.Equal(2, (int)GameManager.numberSnowman);
            Tap("SystemEventController.OnclickBtnAll 1");
            foreach (var spin in Enumerable.Range(0, 2))
                Tap("SpineWheelEvent.onClickSpinNow", 600);
            Assert.Equal(0, (int)GameManager.numberSnowman);
            Assert.Equal("x0", Shown("textTicket"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A talent is refused without points. Won stages fill the team's exp (9 for the first stage; 45 make the
        // team's first two levels, five wins) and give a point per level; with the two points two talents are
        // learnt, then reset once.
        [Fact]
        public void TalentsAreLearntAndReset()
        {
            BootToMain();
            Tap("MainController.OnclickTalent");
            Tap("TalentController#1.OnclickMySefl");
            Tap("SystemSkillTreeController.OnclickUpgrade");
            Assert.Equal(0, (int)GameManager.levelTalentAtk[0]);
            Tap("SystemSkillTreeController.OnclickBack");
            HeroesTests.WinFirstStage(5);
            Assert.Equal("3", Shown("textLevelTeam"));
            Tap("MainController.OnclickTalent");
            Assert.Equal("2", Shown("textPoint"));
            Tap("TalentController#1.OnclickMySefl");
            Tap("SystemSkillTreeController.OnclickUpgrade");
            Tap("TalentController#2.OnclickMySefl");
            Tap("SystemSkillTreeController.OnclickUpgrade");
            Assert.Equal("1 / 3", Shown("textLevelTalent"));
            Assert.Equal(2, (int)GameManager.levelTalentAtk[0] + (int)GameManager.levelTalentAtk[1]);
            Tap("SystemSkillTreeController.OnclickBack");
            Tap("MainController.ResetTalent");
            Tap("MainController.OnclickTalent");
            Assert.Equal("2", Shown("textPoint"));
            Tap("TalentController#1.OnclickMySefl");
            Tap("SystemSkillTreeController.OnclickUpgrade");
            Tap("MainController.ResetTalent");
            Assert.Equal(1, GameManager.totalPointTeam);
            Assert.Equal(1, (int)GameManager.levelTalentAtk[0]);
        }

        // The defence tree: its second talent is refused while its first is not learnt; the two points of five won stages
        // learn both, and in the next stage battle the Knight has the health (50) and armour (5) that SetDataHeroesGamePlay
        // adds for them.
        [Fact]
        public void DefenceTalentsActInBattle()
        {
            BootToMain();
            var before = KnightInBattle();
            HeroesTests.WinFirstStage(5);
            Tap("MainController.OnclickTalent");
            Tap("TalentController#16.OnclickMySefl");
            Tap("SystemSkillTreeController.OnclickUpgrade");
            Assert.Equal(new[] { 0, 0, 2 }, new[] { (int)GameManager.levelTalentDef[0], (int)GameManager.levelTalentDef[1], GameManager.totalPointTeam });
            foreach (int talent in new[] { 15, 16 })
            {
                Tap("TalentController#" + talent + ".OnclickMySefl");
                Tap("SystemSkillTreeController.OnclickUpgrade");
            }
            Assert.Equal(new[] { 1, 1, 0 }, new[] { (int)GameManager.levelTalentDef[0], (int)GameManager.levelTalentDef[1], GameManager.totalPointTeam });
            Tap("SystemSkillTreeController.OnclickBack");
            var after = KnightInBattle();
            Assert.Equal(new[] { before[0] + 50, before[1] + 5 }, after);
        }

        // The Knight's health and armour as a stage battle begins; the stage retreated, back to the main screen.
        static float[] KnightInBattle()
        {
            if ((int)GameManager.Tutorial < 8)
                GameManager.Tutorial = 8;
            Tap("MainController.OnclickStart", 600);
            Tap("SelectMapController.OnclickMap 0", 600);
            Tap("WindowStageController.OnclickStart");
            Tap("WindowStageController.OnclickStart", 1);
            // as the Knight enters, before a skill of his (his team's shield) changes his armour
            Assert.True(StandIn.Engine.RunUntil(() => Object.FindObjectOfType<UIGamePlayTest>()?._allheroes[0] != null, 300));
            var knight = Object.FindObjectOfType<UIGamePlayTest>()._allheroes[0].GetComponent<Framework.Character.Actor>();
            var stats = new[] { knight.Health.MaxHealth, knight.GetComponent<Framework.Attributes.AttributeGroup>().GetAttributeValue("armor") };
            Tap("UIGamePlayTest.OnclickPause");
            Tap("SystemSettingController.OnclickRetreat");
            BattleTests.FightTo("systemLose(Clone)/textTimeDuration");
            Tap("SystemLoseController.OnclickMenu");
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main", 1000));
            return stats;
        }

        // Paid, the shop's material bundles grant their materials.
        [Fact]
        public void PaidMaterialBundlesGrantTheirMaterials()
        {
            BootToMain();
            PayStore();
            Tap("MainController.ShowShop 2");
            Tap("ShopBundle.OnclickBuyMaterial 2");
            Tap("ShopBundle.OnclickBuyMaterial 3");
            Assert.Equal(new[] { 5, 5, 5, 5, 5, 5 }, GameManager.MaterialUpgrade.Take(6).Select(m => (int)m));
            Assert.Equal(5000, (int)GameManager.totalCoin);
        }
    }
}
