using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Stage battles played from the start as a user does: the map, the stage window, the battle's auto mode, the
    // result boards. The player has finished the tutorial (the new player's start is its own job).
    public class BattleTests : PlayerTest
    {
        // From the main screen to stage `stage` of the first map: the window's first tap shows the team, the second starts.
        static void StartStage(int stage = 0, float energy = 100f)
        {
            BootToMain();
            GameManager.Tutorial = 8;
            GameManager.key_stageEasy = stage;
            DataController.GetHeroByID(0).energy = energy;
            Tap("MainController.OnclickStart", 600);
            Tap("SelectMapController.OnclickMap 0", 600);
            Tap("WindowStageController.OnclickStart");
            Tap("WindowStageController.OnclickStart", 300);
            Tap("UIGamePlayTest.OnclickAutoMode");
        }

        // The battle runs until `done`; each monster seen for the first time is closed with its OK.
        internal static bool Play(System.Func<bool> done, int frames = 15000)
        {
            return StandIn.Engine.RunUntil(() =>
            {
                if (Object.FindObjectOfType<NewMonster>() != null)
                    Tap("NewMonster.OnclickOK", 50);
                return done();
            }, frames);
        }

        // The battle runs to its result board.
        internal static void FightTo(string board)
        {
            Assert.True(Play(() => Shown(board) != null), board);
            StandIn.Engine.RunFrames(500);
        }

        // The board's coins: the stage's bonus, the gold picked up in the battle and 30% more of it.
        static string Coins(int bonus)
        {
            return (bonus + GameManager.coinStage + GameManager.coinStage * 3 / 10).ToString();
        }

        // Stage 0 and then stage 1 (the win's Next) are won: the board shows the stage's coins and soul stones for the
        // stars won (two, and one for each of the stage's missions done), and team exp, the heroes pay the stages'
        // energy, the next stage opens with its stars kept; the second win fills the team's level (a skill point with
        // it). All of it is in the save after a restart.
        [Fact]
        public void StagesAreWonOneAfterAnother()
        {
            StartStage();
            FightTo("textExpStage");
            int[] stars = { GameManager.key_starEasy[0], 0 };
            Assert.Equal(Coins(100 * stars[0]), Shown("textCoin"));
            Assert.Equal((5 * stars[0]).ToString(), Shown("textSoulStone"));
            Assert.Equal("+9", Shown("textExpStage"));

            Tap("SystemWinController.OnclickNext", 600);
            FightTo("textExpStage");
            stars[1] = GameManager.key_starEasy[1];
            Assert.Equal(Coins(200 * stars[1]), Shown("textCoin"));
            Assert.Equal("UIText/txt_AUI_Level2", Shown("textLevelTeam"));
            Restart();
            Boot();

            Assert.Equal(2, (int)GameManager.key_stageEasy);
            Assert.Equal(new[] { stars[0], stars[1], 0 }, new[] { (int)GameManager.key_starEasy[0], (int)GameManager.key_starEasy[1], (int)GameManager.key_starEasy[2] });
            Assert.All(stars, n => Assert.InRange(n, 3, 5));
            Assert.Equal(88f, (float)DataController.GetHeroByID(0).energy);
            Assert.Equal(2, (int)GameManager.levelTeam);
            Assert.Equal(1, (int)GameManager.totalPointTeam);
            Assert.Equal(3, (int)GameManager.expTeam);
            Assert.True(GameManager.totalStone >= 30);
        }

        // The map's boss stage is too strong for a new team: the battle is lost to the lose board, and its Replay,
        // with the heroes' energy spent on that try, is refused with a notice; the battle's scene stays.
        [Fact]
        public void StrongStageIsLostAndReplayNeedsEnergy()
        {
            StartStage(11, 6f);
            FightTo("systemLose(Clone)/textTimeDuration");
            Assert.Empty(GameManager.AllHeroes);
            Assert.Equal(0f, (float)DataController.GetHeroByID(0).energy);

            Tap("SystemLoseController.OnclickReplay", 10);
            Assert.Equal("UIText/txt_dialog_noti_HeroesnotEnoughEnergy", Shown("textNotifice"));
            Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    
        // The pause stops the battle's clock under its panel until Resume; paused again, Retreat loses the stage.
        [Fact]
        public void PauseResumesOrRetreats()
        {
            StartStage();
            var battle = Object.FindObjectOfType<UIGamePlayTest>();
            Tap("UIGamePlayTest.OnclickPause");
            float clock = battle.curTimeBattle;
            StandIn.Engine.RunFrames(100);
            Assert.Equal(clock, battle.curTimeBattle);
            Tap("SystemSettingController.OnclickResume");
            Assert.Null(Object.FindObjectOfType<SystemSettingController>());
            Assert.True(battle.curTimeBattle < clock);

            Tap("UIGamePlayTest.OnclickPause");
            Tap("SystemSettingController.OnclickRetreat");
            FightTo("systemLose(Clone)/textTimeDuration");
        }
    
        // A rune dropped where the heroes fight (a black ghost's drop) is picked up by a hero: after its effect every
        // hero's attack rises by the rune's share, for the rune's time.
        [Fact]
        public void RunePickedUpRaisesTheHeroesAttack()
        {
            StartStage();
            var heroes = Object.FindObjectsOfType<Framework.Character.Actor>().Where(a => a.TeamId == 0).ToArray();
            var attack = heroes.Select(a => (int)a.Attribute.GetAttributeValue("attack")).ToArray();
            PoolFactory.Spawn(Resources.Load<GameObject>("Rune/Rune3"), heroes[0].transform.position, Quaternion.identity);
            System.Func<int[]> now = () => heroes.Select(a => (int)a.Attribute.GetAttributeValue("attack")).ToArray();

            Assert.True(Play(() => now()[0] > attack[0], 200));
            Assert.Equal(attack.Select(a => a * 6 / 5), now());
            Assert.True(Play(() => now()[0] == attack[0], 1000));
            Assert.Equal(attack, now());
        }
    
        // The start opened at the demo scene: three heroes fight its waves, then its boss; the last monster dead, they
        // win and the clear screen shows its board.
        [Fact]
        public void DemoIsFoughtToItsClearScreen()
        {
            Player.Program.Boot("scene_demo");
            var heroes = Object.FindObjectsOfType<Framework.Character.Actor>().Where(a => a.TeamId == 0).ToArray();
            Assert.True(StandIn.Engine.RunUntil(() => Object.FindObjectOfType<Framework.SystemClearDemo>()?.Board.gameObject.activeSelf == true, 5000));
            Assert.Equal(3, heroes.Length);
            Assert.Contains(heroes, h => h.Win && !h.Die);
            Assert.DoesNotContain(Object.FindObjectsOfType<Framework.Character.Actor>(), a => a.TeamId == 1);
        }
    }
}
