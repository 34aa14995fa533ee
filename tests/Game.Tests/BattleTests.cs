using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Stage battles played from the start as a user does: the map, the stage window, the battle's auto mode, the
    // result boards. The player has finished the tutorial (the new player's start is its own job).
    public class BattleTests : PlayerTest
    {
        // From the main screen to stage `stage` of the first map: the window's first tap shows the team, the second starts.
        static void StartStage()
        {
            BootToMain();
            GameManager.Tutorial = 8;
            Tap("MainController.OnclickStart", 600);
            Tap("SelectMapController.OnclickMap 0", 600);
            Tap("WindowStageController.OnclickStart");
            Tap("WindowStageController.OnclickStart", 300);
            Tap("UIGamePlayTest.OnclickAutoMode");
        }

        // The battle runs to its result board; each monster seen for the first time is closed with its OK.
        void FightTo(string board)
        {
            bool ok = StandIn.Engine.RunUntil(() =>
            {
                if (Object.FindObjectOfType<NewMonster>() != null)
                    Tap("NewMonster.OnclickOK", 1);
                return Shown(board) != null;
            }, 15000);
            System.IO.File.WriteAllText("/tmp/battle/testlog.txt", Log + string.Join("\n", Player.Program.Screen()));
            Assert.True(ok, board);
            StandIn.Engine.RunFrames(500);
        }

        // Stage 0 and then stage 1 (the win's Next) are won: the board shows the stage's coins, soul stones and team
        // exp, the heroes pay the stages' energy, the next stage opens with its stars kept; the second win fills the
        // team's level (a skill point with it). All of it is in the save after a restart.
        [Fact]
        public void StagesAreWonOneAfterAnother()
        {
            StartStage();
            GameManager.expTeam = 195;
            FightTo("textExpStage");
            Assert.Equal("200", Shown("textCoin"));
            Assert.Equal("10", Shown("textSoulStone"));
            Assert.Equal("+9", Shown("textExpStage"));
            Assert.Equal("UIText/txt_AUI_Level2", Shown("textLevelTeam"));

            Tap("SystemWinController.OnclickNext", 600);
            FightTo("textExpStage");
            Assert.Equal("400", Shown("textCoin"));
            Restart();
            Boot();

            Assert.Equal(2, (int)GameManager.key_stageEasy);
            Assert.Equal(new[] { 2, 2, 0 }, new[] { (int)GameManager.key_starEasy[0], (int)GameManager.key_starEasy[1], (int)GameManager.key_starEasy[2] });
            Assert.Equal(88f, (float)DataController.GetHeroByID(0).energy);
            Assert.Equal(2, (int)GameManager.levelTeam);
            Assert.Equal(1, (int)GameManager.totalPointTeam);
            Assert.Equal(13, (int)GameManager.expTeam);
            Assert.Equal(30, (int)GameManager.totalStone);
        }
    }
}
