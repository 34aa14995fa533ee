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
            Tap("MainController.OnclickHero");
            Tap("SystemHeroController.OnclickResetSkill", 10);
            Assert.Equal("UIText/txt_dialog_noti_notEnoughGem", Shown("textNotifice"));
            Tap("SystemHeroController.OnclickBack");
            LoginRewards(3);
            Tap("MainController.OnclickHero");
            for (int i = 0; i < 3; i++)
                Tap("SystemHeroController.OnclickUpgradeLevelHero", 50);
            Assert.Equal("UIText/txt_AUI_Level3", Shown("levelHero"));
            Tap("SystemHeroController.OnclickDetailStat");
            Assert.Equal(Shown("TexhMeshInfoPlayer1"), Shown("_textStat1"));
            for (int skill = 0; skill < 2; skill++)
            {
                Tap("SystemHeroController.OnclickSkillHero " + skill);
                Tap("SystemHeroController.OnclickUpgradeSkillHero");
            }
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
    }
}
