using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Heroes and equipment from the main screen, as a new player reaches them: the resources come from the login
    // rewards (doubled by their video; a day passing as the day stamp moved back), the shop (its list, chests and
    // bundles), won stages and gift codes.
    public class HeroesTests : PlayerTest
    {
        // Days of login rewards: 3 weeks give 1500 gems, 150.000 coins, 1200 soul stones and 30 energy potions.
        internal static void LoginRewards(int days)
        {
            for (int i = 0; i < days; i++)
            {
                GameManager._saveDay = 0;
                Tap("MainController.OnclickDailyReward", 2);
                Tap("DailyRewards.OnclickCollectX2", 2);
                Tap("DailyRewards.OnclickClose", 2);
            }
        }

        // From the main screen, the first stage won `times` over (the Replay of its win board) with the heroes picked
        // beside the leader, then the board's menu back to the main screen. The tutorial counts as played (the
        // battles' precondition); the leader fights by himself (the auto mode is kept from one battle to the next) and
        // each monster met first is closed.
        internal static void WinFirstStage(int times, params int[] heroes)
        {
            if ((int)GameManager.Tutorial < 8)
                GameManager.Tutorial = 8;
            Tap("MainController.OnclickStart", 600);
            Tap("SelectMapController.OnclickMap 0", 600);
            Tap("WindowStageController.OnclickStart");
            foreach (int hero in heroes)
                Tap("PickHero.OnclickHero " + hero);
            for (int win = 0; win < times; win++)
            {
                Tap(win == 0 ? "WindowStageController.OnclickStart" : "SystemWinController.OnclickReplay", 300);
                if (!GameManager.isAuto)
                    Tap("UIGamePlayTest.OnclickAutoMode");
                Assert.True(BattleTests.Play(() => Shown("textExpStage") != null));
                StandIn.Engine.RunFrames(200);
            }
            Tap("SystemWinController.OnclickMenu");
            Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main", 1000));
        }

        // On the hero panel, the Knight levelled up to 3 with soul stones and its first two skills learnt.
        internal static void KnightToLevel3WithTwoSkills()
        {
            for (int i = 0; i < 3; i++)
                Tap("SystemHeroController.OnclickUpgradeLevelHero", 50);
            for (int skill = 0; skill < 2; skill++)
            {
                Tap("SystemHeroController.OnclickSkillHero " + skill);
                Tap("SystemHeroController.OnclickUpgradeSkillHero");
            }
        }

        // The free summon (its 48 hours passed, the save's stamp moved back) shows its card on the stone's break;
        // a second one, not free, without 150 gems is refused with the notice that says so.
        [Fact]
        public void SummonOneShowsItsCardThenRefusesWithoutGems()
        {
            BootToMain();
            GameManager._saveTimeSummon = DateTime.Now.AddDays(-3).ToBinary().ToString();
            Tap("MainController.OnclickSummoner");
            Tap("SummonController.OnclickSummonHeroOne", 60);
            Tap("StoneSpecial.OnclickMySefl", 400);
            int hero = Array.IndexOf(GameManager.nameAllheroes, Shown("_allCardEnd0/textNameHero"));
            Assert.True(GameManager.levelHero[hero] > 0 && DataController.GetHeroByID(hero).energy > 0);
            Tap("SummonController.OnclickConfirm");
            Tap("SummonController.OnclickSummonHeroOne", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGem", Shown("textNotifice"));
        }

        // Ten heroes for 1350 gems: the stones skipped, the ten cards are shown; the odds list each hero's rate; the
        // library shows the heroes' levels, a card opens its hero's panel.
        [Fact]
        public void SummonTenShowsTenCardsAndTheOdds()
        {
            BootToMain();
            LoginRewards(21);
            Tap("MainController.OnclickSummoner");
            Tap("SummonController.OnclickSummonHeroTen", 60);
            Tap("StoneSpecial.OnclickMySefl", 100);
            Tap("SummonController.OnclickSkipTenTime", 150);
            Assert.Equal(150, (int)GameManager.totalGem);
            Assert.Equal(10, Player.Program.Screen().Count(l => l.Contains("/_allCardEnd") && l.Contains("textNameHero")));
            Tap("SummonController.OnclickSummonChance");
            Assert.Equal("15%", Shown("_textpercentNormal0"));
            Tap("SummonController.OnclickLibrary");
            Assert.Equal("1", Shown("_allCard0/textLevel"));
            Tap("CardLibrary#2.OnclickMysefl");
            Assert.StartsWith("HeroDescription/Hero_name2 ", Shown("NameHero"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // Two heroes levelled up with soul stones (the first to level 3), the stats read, two skills raised with
        // the level's points and reset for 50 gems; refused at first without the gems.
        [Fact]
        public void HeroesLevelUpAndSkillsRiseAndReset()
        {
            BootToMain();
            ArcherAndTankSummoned();
            Tap("MainController.OnclickHero");
            Tap("SystemHeroController.OnclickResetSkill", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGem", Shown("textNotifice"));
            Tap("SystemHeroController.OnclickBack");
            LoginRewards(3);
            Tap("MainController.OnclickHero");
            KnightToLevel3WithTwoSkills();
            Assert.Equal("UIText/txt_AUI_Level3", Shown("levelHero"));
            Tap("SystemHeroController.OnclickDetailStat");
            Assert.Equal(Shown("TexhMeshInfoPlayer1"), Shown("_textStat1"));
            HeroInfo knight = DataController.GetHeroByID(0);
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, knight.lvlSk.Select(l => (int)l));
            Assert.Equal("1", Shown("pointLevel"));
            Assert.Equal(2f, (float)DataController.ListMissionSystem[61].progress);
            Tap("SystemHeroController.OnclickResetSkill");
            Tap("SystemHeroController.OnclickOKReset");
            Assert.All(knight.lvlSk, l => Assert.Equal(0, (int)l));
            Assert.Equal("3", Shown("pointLevel"));
            Tap("SystemHeroController.OnclickHero 1");
            Tap("SystemHeroController.OnclickUpgradeLevelHero", 50);
            Assert.Equal("UIText/txt_AUI_Level2", Shown("levelHero"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A gift code for these rewards ({"_id":[..],"_count":[..]}), made as the game's MakeEventController makes one
        // (posted to the server), then entered on the social dialog after the sign-in it asks for.
        void RedeemGiftCode(string rewards)
        {
            var form = new System.Net.Http.FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> {
                { "MakeNewGiftCode", "" }, { "EventID", "4" }, { "Count", "1" }, { "DayEnd", "7" }, { "Multiple", "1" }, { "ValueCode", rewards } });
            string code = new System.Net.Http.HttpClient().PostAsync(Server.Url + "/GiftCode.php", form).Result.Content.ReadAsStringAsync().Result;
            Tap("MainController.OnclickSocial");
            Tap("type DialogSocial._inputCode " + code.Trim());
            Tap("DialogSocial.SubmitCode", 10);
            Tap("LoginDialog.LoginWithGoogle", 200);
            Tap("DialogSocial.SubmitCode", 200);
            Tap("NotificeRewardGeneral.OnclickOk");
            Tap("DialogSocial.CloseDialog");
        }

        // Two heroes' awakening rises a step each for coins, soul stones, medal fragments and the hero's souls;
        // refused at first without them. The week's login rewards pay two hero bundles of the shop (15 fragments of
        // a medal each: the Archer's, the Knight's); the souls come from a gift code (their other sources, summoned
        // duplicates and the daily special mission, are chance or a hundred kills with the hero).
        [Fact]
        public void TwoHeroesAwaken()
        {
            BootToMain();
            ArcherAndTankSummoned();
            LoginRewards(7);
            Tap("MainController.OnclickHero");
            Tap("AwekeningHeroes.OnclickTransform", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            Tap("SystemHeroController.OnclickBack");
            Tap("MainController.ShowShop 3");
            for (int bundle = 0; bundle < 2; bundle++)
            {
                Tap("ShopBundleHero.OnclickBuyBundle " + bundle);
                Tap("ShopBundleHero.OnclickOK");
                Tap("NotificeReward.OnclickOk");
            }
            Tap("SystemShopController.OnclickBack");
            RedeemGiftCode("{\"_id\":[300,301],\"_count\":[5,5]}");
            Tap("MainController.OnclickHero");
            for (int hero = 0; hero < 2; hero++)
            {
                Tap("SystemHeroController.OnclickHero " + hero);
                Assert.Equal("<color=white>15</color>/5", Shown("textNumberMaterial2"));
                Assert.Equal("<color=white>5</color>/5", Shown("textNumberMaterial3"));
                Tap("AwekeningHeroes.OnclickTransform");
                Assert.Equal("HeroDescription/Hero_name" + (hero + 1) + " <color=#47FF3D>+1</color>", Shown("NameHero"));
            }
            Assert.Equal(50000 + 2 * 8000 - 2 * 1000, (int)GameManager.totalCoin);
            Assert.Equal(400 - 2 * 50, (int)GameManager.totalStone);
            Assert.Equal(new[] { 10, 10 }, new[] { 0, 1 }.Select(m => (int)GameManager.MaterialFragment[m]));
            Assert.Equal("2000", Shown("textGold"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A skill's awakening needs a hero of three stars and the skill learnt: refused below; the Knight awakened 23
        // steps to three stars (6 + 6 + 11), then two skills awakened for coins and black pearls, all from a gift code
        // that pays exactly these prices and the Knight's levels.
        [Fact]
        public void TwoSkillsAwaken()
        {
            BootToMain();
            RedeemGiftCode("{\"_id\":[0,2,9,150,300,15],\"_count\":[465000,5230,445,690,705,862]}");
            Tap("MainController.OnclickHero");
            KnightToLevel3WithTwoSkills();
            Tap("SystemHeroController.OnclickAwakenSkillHero");
            Tap("SystemAwakenSkill.OnclickAwaken", 10);
            Assert.Equal("UIText/txt_dialog_noti_levelStar", Shown("textNotifice"));
            Tap("SystemAwakenSkill.OnclickBack");
            for (int step = 0; step < 23; step++)
                Tap("AwekeningHeroes.OnclickTransform", 10);
            HeroInfo knight = DataController.GetHeroByID(0);
            Assert.Equal(3, (int)knight.quality);
            Tap("SystemHeroController.OnclickAwakenSkillHero");
            for (int skill = 0; skill < 2; skill++)
            {
                Tap("SystemAwakenSkill.OnclickSkill " + skill);
                Tap("SystemAwakenSkill.OnclickAwaken");
            }
            Assert.Equal(new[] { 1, 1, 0 }, knight.heSk.Take(3).Select(h => (int)h));
            Assert.Equal("0", Shown("textBlackPearl"));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { (int)GameManager.totalCoin, (int)GameManager.totalStone, (int)knight.soul });
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The event shop shows a skin and sells two skins for 30 leaves each, refused at first without them; the
        // leaves come from a gift code (the events pay 15 for 5000 gems spent, 5 in a summon week); the hero panel
        // shows a skin, equips both and takes one off.
        [Fact]
        public void SkinsViewBuyAndEquip()
        {
            BootToMain();
            ArcherAndTankSummoned();
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickShopEvent");
            Tap("ShopEventController.OnclickViewSkin 0");
            Assert.Equal("HeroDescription/Skin_Knight_0", Shown("textNameSkin"));
            Tap("ViewSkinHero.OnclickClose");
            Tap("ShopEventController.OnclickBuyShopEvent 0");
            Tap("ShopEventController.OnclickOKBoard", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            Tap("ShopEventController.OnclickBack");
            Tap("SystemEventController.OnclickClose");
            RedeemGiftCode("{\"_id\":[4000],\"_count\":[60]}");
            Tap("MainController.OnclickEvent");
            Tap("SystemEventController.OnclickShopEvent");
            for (int skin = 0; skin < 2; skin++)
            {
                Tap("ShopEventController.OnclickBuyShopEvent " + skin);
                Tap("ShopEventController.OnclickOKBoard");
            }
            Assert.Equal("0", Shown("textLeaf"));
            Tap("ShopEventController.OnclickBack");
            Tap("SystemEventController.OnclickClose");
            Tap("MainController.OnclickHero");
            Tap("SystemHeroController.OnclickViewSkin");
            Assert.Equal("HeroDescription/Skin_Knight_0", Shown("textNameSkin"));
            Tap("ViewSkinHero.OnclickClose");
            var panel = UnityEngine.Object.FindObjectOfType<SystemHeroController>();
            for (int hero = 0; hero < 2; hero++)
            {
                Tap("SystemHeroController.OnclickHero " + hero);
                Tap("SystemHeroController.OnclickEquipSkin");
                Assert.Equal("set 4", panel.skeletonHr.initialSkinName);
            }
            Tap("SystemHeroController.OnclickUnequipSkin");
            Assert.Equal(new[] { 1, 0 }, new[] { 0, 1 }.Select(h => (int)DataController.GetHeroByID(h).skin));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A player signed in on the Login screen (a data folder of its own under this test's) opens the Knight's
        // comments, takes a name if it has none, and posts its text.
        void PostAs(string player, string name, string text)
        {
            StartAs(player, "LoginMenuDialog.ClickChoiceGoogleLoad");
            Tap("MainController.OnclickHero");
            Ask("SystemHeroController.OnclickBtnShowComment");
            Ask("CommentListController.OnclickWriteComment");
            if (name != null)
            {
                Tap("type EnterNameChaoGate.texhMeshName " + name, 1);
                Tap("EnterNameChaoGate.OnclickAccept", 1);
                Ask("CommentListController.OnclickWriteComment");
            }
            Tap("type CommentListController.contentFull " + text, 1);
            Ask("CommentListController.SendComment");
        }

        // A tap that asks the server: the frames until its answer came (the waiting spinner gone).
        static void Ask(string line)
        {
            Tap(line, 2);
            Assert.True(StandIn.Engine.RunUntil(() => !UnityEngine.Object.FindObjectsOfType<UnityEngine.Transform>().Any(t => t.name == "Loading(Clone)"), 500));
        }

        // Through the server stand-in: Anne posts on the Knight; Bobby posts, likes Anne's comment (sent on the
        // tab's change) and is refused on a hero he lacks; Anne edits hers, reads the like, and pulls for a next page.
        [Fact]
        public void CommentsPostEditLikeAndPage()
        {
            PostAs("anne", "Anne", "Great knight");
            PostAs("bobby", "Bobby", "Knight is slow");
            Assert.Equal(new[] { "Knight is slow 0", "Great knight 0" }, Comments());
            Tap("CommentController#2.OnclickLike", 1);
            Ask("CommentListController.OnclickNewComment");
            Ask("SystemHeroController.OnclickHero 5");
            Tap("CommentListController.OnclickWriteComment", 10);
            Assert.Equal("UIText/txt_dialog_noti_UnlockHeroes", Shown("textNotifice"));
            PostAs("anne", null, "Great knight, strong shield");
            Assert.Equal(new[] { "Great knight, strong shield 1", "Knight is slow 0" }, Comments());
            Tap("CommentListController.OnMaxScroll 0,-0.2", 1);
            Ask("CommentListController.OnDrop");
            Assert.Equal("UIText/txt_labelRelease", Shown("BottomLabel"));
            Assert.Equal(2, Comments().Length);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The comments shown, each "text likes".
        static string[] Comments()
        {
            Func<string, string[]> texts = field => Player.Program.Screen().Where(l => l.Contains("/ObjComment(Clone)/" + field + ": "))
                .Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
            return texts("textComment").Zip(texts("textNumberLike"), (text, likes) => text + " " + likes).ToArray();
        }

        // Bought from the shop's list, refreshed until a slot offers it for gold: two of a material (kind 4 the
        // enemies' drops, 5 the upgrade materials), whose price is returned.
        static int BuyFromShopList(int kind, int type)
        {
            Tap("MainController.ShowShop 0");
            Func<ItemsRefresh> offer = () => DataController.ListItemRefresh.FirstOrDefault(i => (int)i.typeShop == kind && (int)i.type == type
                && (int)i.idPrice == 0 && (int)i.soldOut == 0);
            while (offer() == null)
                Tap("SystemShopController.Onclickrefresh", 1);
            var item = offer();
            Tap("ItemShop#" + ShopsTests.Nth<ItemShop>("ItemRf", r => r == item) + ".OnclickMySefl");
            Tap("InfoBuyItem.OnclickOk");
            Assert.Equal(1, (int)item.soldOut);
            Tap("SystemShopController.OnclickBack");
            return item.valuePrice;
        }

        // The Knight's and the Archer's first weapons crafted for coins and materials, refused at first without the
        // materials (two of what the first stage's first monster drops, one of the sixth stage's first): the shop's
        // list sells them, four and two. Each weapon arrives in the bag.
        [Fact]
        public void TwoWeaponsCrafted()
        {
            BootToMain();
            LoginRewards(1);
            Tap("MainController.ShowCraft 0");
            Tap("ItemCraft.OnclickMyseft");
            Assert.Equal("InfoItem/Weapon_0_name_1", Shown("nameItem"));
            Tap("SystemCraftItem.OnclickCraft", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            Tap("SystemCraftAndUpgrade.OnclickBack");
            int spent = BuyFromShopList(4, 0) + BuyFromShopList(4, 0) + BuyFromShopList(4, 10);
            Tap("MainController.ShowCraft 0");
            for (int hero = 1; hero <= 2; hero++)
            {
                Tap("ItemCraft#" + hero + ".OnclickMyseft");
                Tap("SystemCraftItem.OnclickCraft", 300);
            }
            Assert.Equal(new[] { "Weapon_0_0_0", "Weapon_1_0_0" }, DataController.ItemBags.Select(i => i.nameImage));
            Assert.Equal(10000 - spent - 1000, (int)GameManager.totalCoin);
            Assert.Equal(new[] { 0, 0 }, new[] { 0, 10 }.Select(m => (int)GameManager.NumberMaterial[m]));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A body armour of the free chest: its panel reads its armour (and health), and worn by the Knight it raises his
        // armour by that much.
        [Fact]
        public void BodyArmourRaisesArmourAsItsPanelSays()
        {
            BootToMain();
            LoginRewards(2);
            OpenFreeChest(2);
            Tap("MainController.OnclickInventory");
            int armour = int.Parse(Shown("TexhMeshInfoPlayer4"));
            Tap("ItemNotEquip#" + First<ItemNotEquip>(i => i.typeOfItem == ItemController.TypeItem.Armor) + ".OnclickMyseft");
            Assert.Equal("InfoItem/Set1_Body", Shown("DetailItem/textDes"));
            var said = Shown("CS2/textCs2");
            Assert.EndsWith(" UIText/txt_Armor", said);
            Tap("SystemInventoryController.OnclickEquip");
            Assert.Equal(armour + int.Parse(said.Split(' ')[1]), int.Parse(Shown("TexhMeshInfoPlayer4")));
            Assert.True(int.Parse(said.Split(' ')[1]) > 0);
        }

        // Boards that the code closes leave no text: the comment's full view, the first list of achievements once the
        // second is shown, the facility's buy dialog after its OK (refused without gems), and the item panel's second
        // sub-stat of an epic item once a common one is shown.
        [Fact]
        public void ClosedBoardsLeaveNoText()
        {
            PostAs("anne", "Anne", "Great knight");
            Ask("CommentListController.OnclickWriteComment");
            Assert.Equal("Anne", Shown("userNameFull"));
            Tap("CommentListController.CloseFullBoard");
            Assert.Null(Shown("userNameFull"));
            Tap("SystemHeroController.OnclickBack");
            Tap("MainController.OnclickMission");
            Tap("MissionSystem.OnclickBtnMissionSystem 1");
            Assert.NotNull(Shown("content1/Mission(Clone)/textNameMission"));
            Assert.Null(Shown("content0/Mission(Clone)/textNameMission"));
            Tap("SystemMissionController.OnclickClose");
            Tap("MainController.ShowShop 5");
            Tap("ShopFacility.OnclickBuyFacility 0");
            Assert.Equal("UIText/txt_AUI_titleFacility_Soul", Shown("_textNameFacility"));
            Tap("ShopFacility.OnclickOK");
            Assert.Null(Shown("_textNameFacility"));
            Tap("SystemShopController.OnclickBack");
            OpenFreeChest(2);
            Tap("MainController.OnclickInventory");
            Tap("ItemNotEquip#" + First<ItemNotEquip>(i => i.colorItem == 2 && i.typeOfItem >= 3) + ".OnclickMyseft");
            Assert.NotNull(Shown("textSubStat2"));
            Tap("SystemInventoryController.OnclickHide");
            Tap("ItemNotEquip#" + First<ItemNotEquip>(i => i.colorItem == 0 && i.typeOfItem >= 3) + ".OnclickMyseft");
            Assert.Null(Shown("textSubStat2"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The n (from 1) of the first active item panel that matches, as a Type#n tap names it.
        static int First<T>(Func<T, bool> match) where T : UnityEngine.Component
        {
            return Array.FindIndex(Player.Program.OnScreen(typeof(T)), t => match((T)t)) + 1;
        }

        // The shop's free chest opened for ten items, `times` over (items of the first set for the heroes owned:
        // weapons, armour pieces; each chest one of them rare or better, the others mostly common).
        static void OpenFreeChest(int times)
        {
            Tap("MainController.ShowShop 1");
            for (int chest = 0; chest < times; chest++)
            {
                Tap("ShopChest.OnclickOpenChest 0");
                Tap("ShopChest.OnclickOpenTen", 300);
                Tap("OpenChest.OnclickOk");
            }
            Tap("SystemShopController.OnclickBack");
        }

        // A common armour piece of the free chest enhanced two levels: the first for coins alone, the second refused
        // without its upgrade material; the shop's list sells two of it, and the second level takes one.
        [Fact]
        public void ItemEnhancedTwoLevels()
        {
            BootToMain();
            LoginRewards(1);
            OpenFreeChest(1);
            Func<ItemEnhance, bool> commonArmour = i => i.colorItem == 0 && i.typeOfItem > 0;
            Tap("MainController.ShowCraft 1");
            Tap("ItemEnhance#" + First(commonArmour) + ".OnclickMySelf");
            Tap("EnhanceController.OnclickUpgrade 0", 150);
            Assert.EndsWith(" +1", Shown("nameItem"));
            Tap("EnhanceController.OnclickUpgrade 0", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            Tap("SystemCraftAndUpgrade.OnclickBack");
            int spent = BuyFromShopList(5, 1);
            Tap("MainController.ShowCraft 1");
            Tap("ItemEnhance#" + First(commonArmour) + ".OnclickMySelf");
            Tap("EnhanceController.OnclickUpgrade 0", 150);
            Assert.EndsWith(" +2", Shown("nameItem"));
            Assert.Equal(10000 - spent - 200 - 400, (int)GameManager.totalCoin);
            Assert.Equal(1, (int)GameManager.MaterialUpgrade[1]);
            Assert.Equal(2f, (float)DataController.GetMissionMainByID(59).progress);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The bag from the main screen with twenty items of the free chest: two armour pieces of two kinds worn by the
        // Knight (a third of the first kind compared with the worn one) and taken off, the bag sorted (best colour
        // first), one item sold and two quick-sold for coins (5 a common, 10 a rare, 34 an epic), five slots bought for
        // 100 gems and a second five refused without them.
        [Fact]
        public void BagEquipSellSortAndSlots()
        {
            BootToMain();
            LoginRewards(2);
            OpenFreeChest(2);
            Tap("MainController.OnclickInventory");
            Assert.Equal("20/40", Shown("textMeshNumberItem"));
            var bag = UnityEngine.Object.FindObjectsOfType<ItemNotEquip>();
            int first = bag.Where(i => i.typeOfItem > 0).GroupBy(i => i.typeOfItem).First(g => g.Count() > 1).Key;
            int second = bag.First(i => i.typeOfItem > 0 && i.typeOfItem != first).typeOfItem;
            foreach (int kind in new[] { first, second })
            {
                Tap("ItemNotEquip#" + First<ItemNotEquip>(i => i.typeOfItem == kind) + ".OnclickMyseft");
                Tap("SystemInventoryController.OnclickEquip");
            }
            Assert.Equal(2, DataController.ItemBags.Count(i => (int)i.isUse == 0));
            Tap("ItemNotEquip#" + First<ItemNotEquip>(i => i.typeOfItem == first) + ".OnclickMyseft");
            Assert.NotNull(Shown("DetailItemEquipped/nameItem"));
            Assert.NotNull(Shown("DetailItem/nameItem"));
            Tap("SystemInventoryController.OnclickHide");
            for (int worn = 0; worn < 2; worn++)
            {
                Tap("ItemEquiped.OnclickMyseft");
                Tap("SystemInventoryController.OnclickUnEquip");
            }
            Assert.Equal("20/40", Shown("textMeshNumberItem"));
            Tap("SystemInventoryController.SapXep");
            var colours = UnityEngine.Object.FindObjectOfType<SystemInventoryController>().BG_itemNotEquip
                .Select(slot => slot.GetComponentInChildren<ItemNotEquip>()).Where(i => i != null).Select(i => i.colorItem).ToList();
            Assert.Equal(20, colours.Count);
            Assert.Equal(colours.OrderByDescending(c => c), colours);
            var before = DataController.ItemBags.ToList();
            Tap("ItemNotEquip.OnclickMyseft");
            Tap("SystemInventoryController.OnclickSell");
            Tap("NotificeController.OnclickYes");
            Tap("SystemInventoryController.OnclickQuickSell");
            Tap("ItemNotEquip#1.OnclickMyseft");
            Tap("ItemNotEquip#2.OnclickMyseft");
            Tap("SystemInventoryController.OnclickConfirmQuickSell");
            Tap("NotificeController.OnclickYes");
            Assert.Equal("17/40", Shown("textMeshNumberItem"));
            var sold = before.Except(DataController.ItemBags).Select(i => new[] { 5, 10, 34 }[(int)i.colour]);
            Assert.Equal(10000 + sold.Sum(), (int)GameManager.totalCoin);
            for (int buy = 0; buy < 2; buy++)
            {
                Tap("SystemInventoryController.OnclickBuySlotBag");
                Tap("BuySlotBag.OnclickBuy", 10);
            }
            Assert.Equal("Notification/notEnoughGem", Shown("textNotifice"));
            Assert.Equal("17/45", Shown("textMeshNumberItem"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A common item of the free chest awakened by two other common ones fed to it for their coins (its experience
        // shown), refused at first with nothing fed.
        [Fact]
        public void ItemAwakenedByTwoItems()
        {
            BootToMain();
            LoginRewards(1);
            OpenFreeChest(2);
            Tap("MainController.OnclickInventory");
            Tap("ItemNotEquip#" + First<ItemNotEquip>(i => i.colorItem == 0) + ".OnclickMyseft");
            Tap("SystemInventoryController.OnclickAwakenItem");
            Tap("SystemAwakenItem.OnclickAwaken", 10);
            Assert.Equal("Notification/NoSlotAwakenItem", Shown("textNotifice"));
            for (int fed = 0; fed < 2; fed++)
            {
                Tap("ItemAwaken#" + First<ItemAwaken>(i => i.colorItem == 0) + ".OnclickMySelf");
                Tap("SystemAwakenItem.OnclickUseToAwaken");
            }
            Assert.Equal("200", Shown("textGold"));
            Tap("SystemAwakenItem.OnclickAwaken");
            Assert.Equal("20/100", Shown("textProgressAwaken"));
            Assert.Equal(18, DataController.ItemBags.Count);
            Assert.Equal(20, DataController.ItemBags.Sum(i => (int)i.expAwaken));
            Assert.Equal(10000 - 200, (int)GameManager.totalCoin);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The warehouse lists the login rewards' ten energy potions: one refused on the Archer at full energy, two used
        // on him once a won stage spent six. The event runs from its date, so the warehouse shows its gift boxes, two
        // of them from a gift code (nothing in a battle drops them: no monster of id 1000 comes), opened for coins.
        [Fact]
        public void WarehousePotionsAndGiftBoxes()
        {
            BootToMain();
            ArcherAndTankSummoned();
            LoginRewards(4);
            Tap("MainController.OnclickWareHouse");
            Assert.Equal("10", Shown("_textNumber"));
            Tap("MaterialWareHouse.OnclickShowUseEnergy");
            Tap("WareHouseController.OnclickUseEnergy");
            Tap("EatEnergy.OnclickHero 1");
            Tap("EatEnergy.OnclickUse");
            Assert.Equal("10", Shown("textEnergy"));
            Tap("EatEnergy.OnclickClose");
            WinFirstStage(1, 1);
            Tap("MainController.OnclickWareHouse");
            Tap("MaterialWareHouse.OnclickShowUseEnergy");
            Tap("WareHouseController.OnclickUseEnergy");
            Tap("EatEnergy.OnclickHero 1");
            Assert.Equal("94/100", Shown("textEnergyHero1"));
            for (int potion = 0; potion < 2; potion++)
                Tap("EatEnergy.OnclickUse");
            Assert.Equal("8", Shown("textEnergy"));
            Assert.Equal("100/100", Shown("textEnergyHero1"));
            Tap("EatEnergy.OnclickClose");
            RedeemGiftCode("{\"_id\":[3007],\"_count\":[2]}");
            int coins = GameManager.totalCoin;
            Tap("MainController.OnclickWareHouse");
            for (int box = 0; box < 2; box++)
            {
                Tap("MaterialWareHouse#2.OnclickOpenInven");
                Tap("WareHouseController.OnclickOpen");
            }
            Assert.Equal(0, (int)GameManager.ItemOpenInvenEvent);
            Assert.InRange(GameManager.totalCoin - coins, 2000, 1000000);
            Assert.DoesNotContain("EXCEPTION", Log);
        }
    }
}
