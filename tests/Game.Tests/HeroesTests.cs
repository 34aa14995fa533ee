using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Heroes and equipment from the main screen, as a new player reaches them: the resources come from the login
    // rewards (doubled by their video), a day passing as the start's data folder's day stamp moved back.
    public class HeroesTests : PlayerTest
    {
        // Days of login rewards: 3 weeks give 1500 gems, 150.000 coins, 1200 soul stones and 30 energy potions.
        static void LoginRewards(int days)
        {
            for (int i = 0; i < days; i++)
            {
                GameManager._saveDay = 0;
                Tap("MainController.OnclickDailyReward", 2);
                Tap("DailyRewards.OnclickCollectX2", 2);
                Tap("DailyRewards.OnclickClose", 2);
            }
        }

        // On the hero panel, the Knight levelled up to 3 with soul stones and its first two skills learnt.
        static void KnightToLevel3WithTwoSkills()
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

        // Two heroes' awakening rises a step each for coins, soul stones, medal fragments and the hero's souls;
        // refused at first without the fragments and souls. (Those come only from battles, the shop's hero bundle
        // and summoned duplicates: given here as the precondition.)
        [Fact]
        public void TwoHeroesAwaken()
        {
            BootToMain();
            ArcherAndTankSummoned();
            LoginRewards(3);
            Tap("MainController.OnclickHero");
            Tap("AwekeningHeroes.OnclickTransform", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            for (int hero = 0; hero < 2; hero++)
            {
                GameManager.MaterialFragment[GameManager.idMedalHeroes[hero]] += 5;
                DataController.GetHeroByID(hero).soul += 5;
                Tap("SystemHeroController.OnclickHero " + hero);
                Assert.Equal("<color=white>5</color>/5", Shown("textNumberMaterial2"));
                Tap("AwekeningHeroes.OnclickTransform");
                Assert.Equal("HeroDescription/Hero_name" + (hero + 1) + " <color=#47FF3D>+1</color>", Shown("NameHero"));
            }
            Assert.Equal(8000, (int)GameManager.totalCoin);
            Assert.Equal(300, (int)GameManager.totalStone);
            Assert.Equal("2000", Shown("textGold"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A skill's awakening needs a hero of three stars and the skill learnt: refused below; a 3-star Knight
        // (reached only through awakenings fed by battles: the precondition here) awakens two skills for coins
        // and black pearls.
        [Fact]
        public void TwoSkillsAwaken()
        {
            BootToMain();
            LoginRewards(21);
            Tap("MainController.OnclickHero");
            KnightToLevel3WithTwoSkills();
            Tap("SystemHeroController.OnclickAwakenSkillHero");
            Tap("SystemAwakenSkill.OnclickAwaken", 10);
            Assert.Equal("UIText/txt_dialog_noti_levelStar", Shown("textNotifice"));
            Tap("SystemAwakenSkill.OnclickBack");
            HeroInfo knight = DataController.GetHeroByID(0);
            knight.quality = 3;
            GameManager.totalBlackPearl += 240 + 622;
            Tap("SystemHeroController.OnclickAwakenSkillHero");
            for (int skill = 0; skill < 2; skill++)
            {
                Tap("SystemAwakenSkill.OnclickSkill " + skill);
                Tap("SystemAwakenSkill.OnclickAwaken");
            }
            Assert.Equal(new[] { 1, 1, 0 }, knight.heSk.Take(3).Select(h => (int)h));
            Assert.Equal("0", Shown("textBlackPearl"));
            Assert.Equal(150000 - 10800 - 98200, (int)GameManager.totalCoin);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The event shop shows a skin and sells two skins for 30 leaves each, refused at first without them (the
        // events pay leaves for 100 summons or 5000 gems spent: given here as the precondition); the hero panel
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
            GameManager.totalLeafSpecial += 60;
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
            UnityEngine.Application.Quit();
            StandIn.Engine.Frame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", System.IO.Path.Combine(DataPath, player));
            Relaunch();
            BootToMain("LoginMenuDialog.ClickChoiceGoogleLoad");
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

        // On the craft panel, the Knight's and the Archer's first weapons crafted for 1000 coins. Their materials
        // are given as enemies drop them (battles, or a gift code an admin makes): no battle-free path gives them.
        static void CraftTwoWeapons()
        {
            GameManager.NumberMaterial[0] += 4;
            GameManager.NumberMaterial[10] += 2;
            for (int hero = 1; hero <= 2; hero++)
            {
                Tap("ItemCraft#" + hero + ".OnclickMyseft");
                Tap("SystemCraftItem.OnclickCraft", 300);
            }
        }

        // The Knight's and the Archer's first weapons crafted for coins and materials, refused at first without
        // the materials; each arrives in the bag.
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
            CraftTwoWeapons();
            Assert.Equal(new[] { "Weapon_0_0_0", "Weapon_1_0_0" }, DataController.ItemBags.Select(i => i.nameImage));
            Assert.Equal(9000, (int)GameManager.totalCoin);
            Assert.Equal(0, (int)GameManager.NumberMaterial[10]);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // A crafted weapon enhanced two levels for coins and the weapon's upgrade material (given as the
        // precondition: videos, the lucky wheel and battles give it), refused at first without the material.
        [Fact]
        public void WeaponEnhancedTwoLevels()
        {
            BootToMain();
            LoginRewards(1);
            Tap("MainController.ShowCraft 0");
            CraftTwoWeapons();
            Tap("SystemCraftAndUpgrade.OnclickBtnAll 1");
            Tap("ItemEnhance.OnclickMySelf");
            Tap("EnhanceController.OnclickUpgrade 0", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughMaterial", Shown("textNotifice"));
            GameManager.MaterialUpgrade[0] += 2;
            for (int level = 1; level <= 2; level++)
            {
                Tap("EnhanceController.OnclickUpgrade 0", 150);
                Assert.EndsWith(" +" + level, Shown("nameItem"));
            }
            Assert.Equal(9000 - 200 - 400, (int)GameManager.totalCoin);
            Assert.Equal(2f, (float)DataController.GetMissionMainByID(59).progress);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The two weapons and the first of the armour kind crafted (1500 coins), then the bag opened.
        static void CraftWeaponsAndArmour()
        {
            Tap("MainController.ShowCraft 0");
            CraftTwoWeapons();
            GameManager.NumberMaterial[3] += 2;
            GameManager.NumberMaterial[13] += 1;
            Tap("SystemCraftItem.OnclickCategoryTypeItem 1");
            Tap("ItemCraft.OnclickMyseft");
            Tap("SystemCraftItem.OnclickCraft", 300);
            Tap("SystemCraftAndUpgrade.OnclickBack");
            Tap("MainController.OnclickInventory");
        }

        // The bag from the main screen, with the two weapons and an armour (the first of the armour kind)
        // crafted: two items worn by the Knight (a third compared with the worn weapon) and taken off, the bag
        // sorted, one item sold and two quick-sold for coins, five slots bought for 100 gems and a second five
        // refused without them.
        [Fact]
        public void BagEquipSellSortAndSlots()
        {
            BootToMain();
            LoginRewards(2);
            CraftWeaponsAndArmour();
            Assert.Equal("3/40", Shown("textMeshNumberItem"));
            foreach (var item in new[] { "ItemNotEquip#1", "ItemNotEquip#2" })
            {
                Tap(item + ".OnclickMyseft");
                Tap("SystemInventoryController.OnclickEquip");
            }
            Assert.Equal(new[] { 0, -1, 0 }, DataController.ItemBags.Select(i => (int)i.isUse));
            Tap("ItemNotEquip.OnclickMyseft");
            Assert.Equal("InfoItem/Weapon_0_name_1", Shown("DetailItemEquipped/nameItem"));
            Assert.Equal("InfoItem/Weapon_0_name_2", Shown("DetailItem/nameItem"));
            Tap("SystemInventoryController.OnclickHide");
            for (int worn = 0; worn < 2; worn++)
            {
                Tap("ItemEquiped.OnclickMyseft");
                Tap("SystemInventoryController.OnclickUnEquip");
            }
            Assert.Equal("3/40", Shown("textMeshNumberItem"));
            Tap("SystemInventoryController.SapXep");
            Tap("ItemNotEquip.OnclickMyseft");
            Tap("SystemInventoryController.OnclickSell");
            Tap("NotificeController.OnclickYes");
            Tap("SystemInventoryController.OnclickQuickSell");
            Tap("ItemNotEquip#1.OnclickMyseft");
            Tap("ItemNotEquip#2.OnclickMyseft");
            Tap("SystemInventoryController.OnclickConfirmQuickSell");
            Tap("NotificeController.OnclickYes");
            Assert.Equal("0/40", Shown("textMeshNumberItem"));
            Assert.Equal(10000 - 1500 + 3 * 5, (int)GameManager.totalCoin);
            for (int buy = 0; buy < 2; buy++)
            {
                Tap("SystemInventoryController.OnclickBuySlotBag");
                Tap("BuySlotBag.OnclickBuy", 10);
            }
            Assert.Equal("Notification/notEnoughGem", Shown("textNotifice"));
            Assert.Equal("0/45", Shown("textMeshNumberItem"));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The Knight's weapon awakened by the two other crafted items fed to it for their coins (its experience
        // shown), refused at first with nothing fed.
        [Fact]
        public void ItemAwakenedByTwoItems()
        {
            BootToMain();
            LoginRewards(1);
            CraftWeaponsAndArmour();
            Tap("ItemNotEquip.OnclickMyseft");
            Tap("SystemInventoryController.OnclickAwakenItem");
            Tap("SystemAwakenItem.OnclickAwaken", 10);
            Assert.Equal("Notification/NoSlotAwakenItem", Shown("textNotifice"));
            for (int fed = 0; fed < 2; fed++)
            {
                Tap("ItemAwaken.OnclickMySelf");
                Tap("SystemAwakenItem.OnclickUseToAwaken");
            }
            Assert.Equal("200", Shown("textGold"));
            Tap("SystemAwakenItem.OnclickAwaken");
            Assert.Equal("20/100", Shown("textProgressAwaken"));
            Assert.Equal(20, (int)DataController.ItemBags.Single().expAwaken);
            Assert.Equal(10000 - 1500 - 200, (int)GameManager.totalCoin);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The warehouse lists the login rewards' ten energy potions: one refused on the Archer at full energy,
        // two used on him once a stage spent six (battles spend it: given as the precondition); two gift boxes of
        // an event (dropped in its battles: given as the precondition) opened for coins.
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
            DataController.GetHeroByID(1).energy -= 6;
            for (int potion = 0; potion < 2; potion++)
                Tap("EatEnergy.OnclickUse");
            Assert.Equal("8", Shown("textEnergy"));
            Assert.Equal("100/100", Shown("textEnergyHero1"));
            Tap("EatEnergy.OnclickClose");
            GameManager.isEvent = 1;
            GameManager.ItemOpenInvenEvent = 2;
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
