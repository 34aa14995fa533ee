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
    }
}
