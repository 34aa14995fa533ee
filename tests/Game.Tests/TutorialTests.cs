using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // A new player's start (the story intro, the tutorial battle and its talk) and the main screen's guide book.
    public class TutorialTests : PlayerTest
    {
        // A new player's Login start plays the intro's three texts, then the tutorial battle: its talk, the battle lost to
        // the desert's boss, the talk after it, and the main screen, with the tutorial's next step and the Knight alone
        // kept in the save. Started again, Login leads through Loading straight to the main screen.
        [Fact]
        public void NewPlayerPlaysTheIntroAndTheTutorialBattleOnce()
        {
            Boot();
            var texts = PlayNewPlayerStart();
            var expected = new[] { "CT_0", "CT_1", "CT_2" }.Concat(Enumerable.Range(1, 10).Select(i => "HT_" + i))
                .Concat(new[] { "37", "38" }).Select(id => "Tutorial/Tutorial_" + id);
            Assert.Equal(expected, texts);
            Restart();
            Boot();
            Assert.Equal(1, (int)GameManager.Tutorial);
            Assert.Equal(new[] { 1, 0, 0 }, GameManager.levelHero.Take(3).Select(l => (int)l));

            Tap("LoginController.OnClickStart", 1);
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            Assert.True(StandIn.Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 1000));
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // Each talk skipped at its first text: the battle goes on at once, and the talk after it leads to the main screen
        // all the same, with the tutorial's next step.
        [Fact]
        public void SkippedTalksLeadToMainAllTheSame()
        {
            Boot();
            var texts = PlayNewPlayerStart("TutorialTalking.OnclickSkip");
            Assert.Equal(new[] { "CT_0", "CT_1", "CT_2", "HT_1", "HT_8" }.Select(id => "Tutorial/Tutorial_" + id), texts);
            Assert.Equal(1, (int)GameManager.Tutorial);
        }

        // The game closed during the tutorial battle (the Archer and the Tank beside the Knight): the next start plays the
        // intro and that battle again from the Knight alone, to the main screen.
        [Fact]
        public void ClosedDuringTheTutorialBattleItIsPlayedAgain()
        {
            Boot();
            Tap("LoginController.OnClickStart", 3000);
            Assert.Equal(new[] { 0, 1, 2 }, GameManager.heroesBattle);
            Restart();
            Boot();
            PlayNewPlayerStart();
            Assert.Equal(1, (int)GameManager.Tutorial);
            Assert.DoesNotContain("EXCEPTION", Log);
        }

        // The guide book opens from the main screen; its first page shows the guides of its first feature, the second
        // page those of the next, and a guide's Go To opens the feature it names (13: the heroes) and closes the book.
        [Fact]
        public void GuideBookShowsItsPagesAndGoesToAFeature()
        {
            BootToMain();
            Tap("MainController.OnclickGuide");
            var book = UnityEngine.Object.FindObjectOfType<TutorialMainController>();
            Tap("TutorialMainController.OnclickbtnGuide 0");
            Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, Enumerable.Range(0, 20).Where(i => book.allGuide[i].activeSelf));
            Assert.False(book.btnGuide[0].GetComponent<UnityEngine.UI.Button>().interactable);
            Tap("TutorialMainController.OnclickbtnGuide 1");
            Assert.Equal(new[] { 15, 17, 18 }, Enumerable.Range(0, 20).Where(i => book.allGuide[i].activeSelf));
            Assert.True(book.btnGuide[0].GetComponent<UnityEngine.UI.Button>().interactable);

            Tap("TutorialMainController.OnclickGoTo 13");
            Assert.Null(UnityEngine.Object.FindObjectOfType<TutorialMainController>());
            Assert.Equal("HeroDescription/Hero_name1 <color=#47FF3D></color>", Shown("NameHero"));
        }
        // The main screen's tutorial from its first step, each tap on what its hand holds one line, as the README writes it
        // (the button's own tap + the hand's, the panels' quits too; the hand alone on the main screen's buttons; then the start's
        // step of 12 s): the first stage won, the bag's first item upgraded for coins alone and equipped, a skill learnt,
        // the first stage's cup (its five stars), the second stage won, a talent, a free summon (the Tanker); then the
        // team's places open (step 8 on).
        [Fact]
        public void MainScreenTutorialFollowedToTheSummon()
        {
            BootToMain();
            void Held(string tap)
            {
                Tap((tap == null ? "" : tap + " + ") + "TutorialController.OnclickHandTutorial", 600);
            }
            void Battle()
            {
                Tap("UIGamePlayTest.OnclickAutoMode", 0);
                Assert.True(BattleTests.Play(() =>
                {
                    if (UnityEngine.Object.FindObjectOfType<TutorialTalking>() != null)
                        Tap("TutorialTalking.OnclickOk", 50);
                    return Shown("textExpStage") != null;
                }));
                Assert.True(StandIn.Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<TutorialController>() != null, 1000));
                Held("SystemWinController.OnclickMenu");
            }
            Held("MainController.OnclickStart");
            Held("SelectMapController.OnclickMap 0");
            Held("WindowStageController.OnclickStart");
            Battle();
            Assert.Equal(2, (int)GameManager.Tutorial);
            Held(null);
            foreach (var button in new[] { "ItemNotEquip.OnclickMyseft", "SystemInventoryController.OnclickBtnUpgrade",
                "SystemInventoryController.OnclickUpgrade 0" })
                Held(button);
            Assert.Equal(300, (int)GameManager.totalCoin);
            Assert.EndsWith(" +1", Shown("nameItem"));
            foreach (var button in new[] { "SystemInventoryController.OnclickEquip", "SystemShopInventory.OnclickBack", null,
                "SystemHeroController.OnclickUpgradeLevelHero", "SystemHeroController.OnclickSkillHero 0", "SystemHeroController.OnclickUpgradeSkillHero" })
                Held(button);
            Assert.Equal(4, (int)GameManager.Tutorial);
            Assert.Equal(1, (int)DataController.GetHeroByID(0).lvlSk[0]);
            Held("SystemHeroController.OnclickBack");
            Held(null);
            Held("SelectMapController.OnclickMap 0");
            Held("WindowStageController.OnclickReceiveBonusStage");
            Tap("CollectCup.OnclickOpenCard 0");
            Tap("CollectCup.OnclickOpenCard 2");
            Tap("CollectCup.OnclickOk");
            Assert.Equal(5, (int)GameManager.Tutorial);
            Held("WindowStageController.OnclickStart");
            Assert.Equal("UIText/txt_AUI_Stage 2:", Shown("TextStage"));
            Battle();
            Assert.Equal(7, (int)GameManager.Tutorial);
            Held(null);
            Held("SystemSkillTreeController.OnclickUpgrade");
            Assert.Equal("1 / 3", Shown("textLevelTalent"));
            Held("SystemSkillTreeController.OnclickBack");
            Held(null);
            Held("SummonController.OnclickSummonHeroOne");
            Held("StoneSpecial.OnclickMySefl");
            Assert.Equal("Tanker", Shown("textNameHero"));
            Tap("SummonController.OnclickConfirm");
            Held("SummonController.OnclickBack");
            Assert.Equal(24, (int)GameManager.Tutorial);
            Assert.Equal(1, (int)GameManager.levelHero[2]);
            Assert.DoesNotContain("EXCEPTION", Log);
        }
    }
}
