using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Stage battles played from the start as a user does: the map, the stage window, the battle's auto mode, the
    // result boards. The player has finished the tutorial (the new player's start is its own job).
    public class BattleTests : PlayerTest
    {
        // From the main screen (booted to, unless the test is there) to stage `stage` of the first map: the window's first
        // tap shows the team, the second starts.
        static void StartStage(int stage = 0, float energy = 100f, bool boot = true)
        {
            if (boot)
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
    
        // The Knight's skills as the hero panel teaches them (its level and points a precondition): in the stage, skill 0's
        // button deals the skill's damage to the enemies, skill 1's shields the team (his shield on the heroes' status
        // bars; the helper may cast its own), and skill 2, not learnt, is locked with its button; once the first wave is
        // over, the dash button runs him ahead.
        [Fact]
        public void LearntSkillsArePressedByTheirButtons()
        {
            BootToMain();
            GameManager.levelHero[0] = 3;
            DataController.GetHeroByID(0).pointLevel = 2;
            Tap("MainController.OnclickHero");
            for (int skill = 0; skill < 2; skill++)
            {
                Tap("SystemHeroController.OnclickSkillHero " + skill);
                Tap("SystemHeroController.OnclickUpgradeSkillHero");
            }
            Tap("SystemHeroController.OnclickBack");
            StartStage(boot: false);
            var knight = GameManager.AllHeroes[0].GetComponent<Framework.Character.Actor>();
            float skillDamage = 0f;
            TelraNor.EventSystem.Messenger.AddListener<Framework.Character.Actor, Framework.Character.Actor, float, int>("damresult",
                (attacker, defender, damage, skill) => skillDamage += attacker == knight && skill == 0 ? damage : 0f);
            Assert.True(Play(() => knight.TargetFinder.CurrentTargetEnemy != null, 2000));

            Assert.True(Player.Program.Press("SetSkillGamePlay._allBtnSkill 0"));
            // (pressed again once it is ready, when a hit cut the cast short of its strike)
            var skill0 = knight.SkillEngine.GetSkillById(0);
            Assert.True(Play(() =>
            {
                if (skillDamage == 0f && skill0.CanCast)
                    Player.Program.Press("SetSkillGamePlay._allBtnSkill 0");
                return skillDamage > 0f && !skill0.IsExecuting;
            }, 1000));
            Assert.True(Player.Program.Press("SetSkillGamePlay._allBtnSkill 1"));
            Assert.True(Play(() => knight.GetComponentsInChildren<Framework.Status.DreamShield>().Any(d => d.SourceGameObject == knight.gameObject), 200));
            Assert.Contains("DreamShield", Shown("_statusBars0/_text"));
            Assert.False(Player.Program.Press("SetSkillGamePlay._allBtnSkill 2"));
            Assert.True(knight.SkillEngine.GetSkillById(2).IsLocked);

            Assert.True(Play(() => !knight.SkillEngine.GetSkillById(6).IsLocked && !GameManager.NextWave, 5000));
            Assert.Null(Shown("TextTimeSkill0"));
            float x = knight.transform.position.x;
            Assert.True(Player.Program.Press("PrefabGamePlay._btnDash"));
            Assert.True(Play(() => Mathf.Abs(knight.transform.position.x - x) > 2f, 50));
        }

        // With the auto skill on, the Knight casts the skills he learnt by himself, and not the one he did not.
        [Fact]
        public void AutoSkillCastsTheLearntSkills()
        {
            BootToMain();
            DataController.GetHeroByID(0).lvlSk[0] = 1;
            DataController.GetHeroByID(0).lvlSk[1] = 1;
            StartStage(boot: false);
            Tap("UIGamePlayTest.OnclickAutoModeSkill");
            var cast = new System.Collections.Generic.HashSet<int>();
            TelraNor.EventSystem.Messenger.AddListener<Framework.Character.Actor, Framework.Skill.BaseSkill>("cast",
                (caster, skill) => { if (caster == GameManager.AllHeroes[0].GetComponent<Framework.Character.Actor>()) cast.Add(skill.Id); });
            Assert.True(Play(() => cast.Contains(0) && cast.Contains(1), 3000));
            Assert.DoesNotContain(2, cast);
        }

        // The Knight alone in the team: the control passes to the next hero on the field (the helper), then past the last
        // place, without an error.
        [Fact]
        public void ChangeControlWithOneHero()
        {
            StartStage();
            for (int i = 0; i < 3; i++)
                Tap("UIGamePlayTest.ChangeControl");
            Assert.DoesNotContain("threw", Log);
        }

        // A pet bought with gems and equipped on its panel comes into the stage beside the heroes and strikes the enemies.
        [Fact]
        public void EquippedPetFightsInAStage()
        {
            BootToMain();
            GameManager.totalGem = 800;
            Tap("MainController.OnclickPet");
            Tap("SystemPetController.ShowQuestion 0");
            Tap("SystemPetController.OnclickOk");
            Tap("SystemPetController.CheckPetEquip 0");
            Tap("SystemPetController.OnclickBack");
            StartStage(boot: false);
            float petDamage = 0f;
            TelraNor.EventSystem.Messenger.AddListener<Framework.Character.Actor, Framework.Character.Actor, float, int>("damresult",
                (attacker, defender, damage, skill) => petDamage += attacker != null && attacker.CompareTag("Pet") ? damage : 0f);
            Assert.True(Play(() => petDamage > 0f));
        }

        // A longer stage (the eighth, for a Knight of level 6 who learnt two skills: the stages before it won): the black
        // ghost comes after 40 s of fighting, drops a rune as it dies, a hero picks it up and every hero's attack rises by
        // the rune's share for its time.
        [Fact]
        public void BlackGhostsRuneRaisesTheHeroesAttack()
        {
            BootToMain();
            GameManager.levelHero[0] = 6;
            DataController.GetHeroByID(0).lvlSk[0] = DataController.GetHeroByID(0).lvlSk[1] = 2;
            StartStage(7, boot: false);
            Tap("UIGamePlayTest.OnclickAutoModeSkill");
            var heroes = GameManager.AllHeroes.Select(h => h.GetComponent<Framework.Character.Actor>()).ToArray();
            var attack = heroes.Select(a => (int)a.Attribute.GetAttributeValue("attack")).ToArray();
            bool eaten = false;
            EventManager.RegisterListener("EatRune", rune => eaten = true);
            Assert.True(Play(() => eaten, 15000));
            Assert.True(Play(() => (int)heroes[0].Attribute.GetAttributeValue("attack") > attack[0], 200));
            Assert.Equal(attack.Select(a => a * 6 / 5), heroes.Select(a => (int)a.Attribute.GetAttributeValue("attack")));
        }

        // A new player goes on in one run from the tutorial battle to the main screen's tutorial: its hand leads to stage
        // 1, fought on the auto mode that the tutorial battle turned on, to its win board.
        [Fact]
        public void NewPlayerFightsStage1InTheSameRun()
        {
            Boot();
            PlayNewPlayerStart();
            StandIn.Engine.RunFrames(600);
            foreach (var button in new[] { "MainController.OnclickStart", "SelectMapController.OnclickMap 0", "WindowStageController.OnclickStart" })
            {
                Tap(button, 0);
                Tap("TutorialController.OnclickHandTutorial", 600);
            }
            FightTo("textExpStage");
            Assert.Equal("UIText/txt_AUI_Wave 3/3", Shown("TextWave"));
        }

        // The start opened at the demo scene: three heroes (and the demo's pet) fight its waves, then its boss; the last
        // monster dead, they win and the clear screen shows its board.
        [Fact]
        public void DemoIsFoughtToItsClearScreen()
        {
            Player.Program.Boot("scene_demo");
            var heroes = Object.FindObjectsOfType<Framework.Character.Actor>().Where(a => a.CompareTag("Hero")).ToArray();
            Assert.True(StandIn.Engine.RunUntil(() => Object.FindObjectOfType<Framework.SystemClearDemo>()?.Board.gameObject.activeSelf == true, 5000));
            Assert.Equal(3, heroes.Length);
            Assert.Contains(heroes, h => h.Win && !h.Die);
            Assert.DoesNotContain(Object.FindObjectsOfType<Framework.Character.Actor>(), a => a.TeamId == 1);
        }

        // Off auto, the demo's Knight is the player's: a skill pressed on the demo's buttons is cast (its cooldown time
        // shows, and goes with the cooldown), the battle goes on, and auto again gives him back to his brain.
        [Fact]
        public void DemoKnightOffAutoCastsThePressedSkill()
        {
            Player.Program.Boot("scene_demo");
            Tap("Framework.DemoGameplay.ToggleAuto", 500);
            var knight = Object.FindObjectsOfType<Framework.Character.Actor>().Single(a => a.CompareTag("Hero") && !a.EnableAI);
            Assert.True(Player.Program.Press("SetSkillGamePlay._allBtnSkill 0"));
            StandIn.Engine.RunFrames(10);
            Assert.Equal("8", Shown("TextTimeSkill0"));
            StandIn.Engine.RunFrames(450);
            Assert.Null(Shown("TextTimeSkill0"));
            Tap("Framework.DemoGameplay.ToggleAuto");
            Assert.True(knight.EnableAI);
            Assert.DoesNotContain("EXCEPTION", Log);
        }
    }
}
