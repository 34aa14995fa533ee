/*
 * Tracks one stage mission per component: idPos picks a slot in GameManager.idMission for the
 * current stage, OnEnable subscribes at most one EventManager listener for that mission id, and
 * OnDisable removes it. Each handler reads the slot's limits from conditionMission and
 * condition2Mission, updates its own counter where needed, and reports through the static
 * OnMissionCompleted or OnMissionFailed actions with the mission id, idPos and a progress value.
 * Most handlers report on every event they accept, so a mission can report failed several times
 * before it reports completed. The three checkMissionFailedOrComplete helpers hold the shared
 * counting, flag and threshold rules.
 */
using UnityEngine;

public class MissionGamePlayController : MonoBehaviour
{
    /// <summary>
    /// Static, so every subscriber hears every controller; the arguments are mission id, idPos and
    /// a progress value, and listeners must tell slots apart by idPos.
    /// </summary>
    public static System.Action<int, int, int> OnMissionCompleted;
    public static System.Action<int, int, int> OnMissionFailed;
    /// <summary>
    /// Slot index into this stage's rows of idMission, conditionMission and condition2Mission.
    /// </summary>
    public int idPos;
    /// <summary>
    /// Stage captured in OnEnable and reused in OnDisable, so removal looks up the same mission row
    /// as registration did; a negative value means no mission.
    /// </summary>
    int crrStg;
    /// <summary>
    /// Accepted-event counter shared by TimeKillEnemies and checkMissionFailedOrComplete1; it is
    /// only ever incremented, so it is not reset when the component is re-enabled.
    /// </summary>
    int count;
    /// <summary>
    /// Skill-use counter read and incremented only by UseSkill.
    /// </summary>
    int countUseSkill;
    public UIGamePlayTest _UIGamePlay;
    private void OnEnable()
    {
        // GameManager.stage is cast to int; a negative result skips mission setup here and in
        // OnDisable.
        crrStg = (int)GameManager.stage;
        if (crrStg >= 0)
            CheckMissionFollowIdOnEnable(GameManager.idMission[crrStg][idPos]);
    }

    void OnDisable()
    {
        if (crrStg >= 0)
            CheckMissionFollowIdOnDisable(GameManager.idMission[crrStg][idPos]);
    }

    /// <summary>
    /// Each case pairs one event name with one handler; mission ids outside 0 to 29 register
    /// nothing.
    /// </summary>
    void CheckMissionFollowIdOnEnable(int idMission)
    {
        switch (idMission)
        {
            case 0:
                EventManager.RegisterListener("TimeEnemyKiller", TimeKillEnemies);
                break;
            case 1:
                EventManager.RegisterListener("HeroEnemyKiller", HeroKillEnemies);
                break;
            case 2:
                EventManager.RegisterListener("NeverDie", NeverDeath);
                break;
            case 3:
                EventManager.RegisterListener("SkillEnemyKiller", SkillKillEnemies);
                break;
            case 4:
                EventManager.RegisterListener("HealthHero", HeroWithHealth);
                // Ids 4 and 12 also hand their condition value and slot to the UI's
                // checkHealthLeader as soon as they register.
                _UIGamePlay.checkHealthLeader(GameManager.conditionMission[crrStg][idPos], idPos);
                break;
            case 5:
                EventManager.RegisterListener("NoRopeByBow", BowSkill);
                // Several ids, this one included, also call checkCompleteMission on the UI at
                // registration time, before any event arrives.
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 6:
                EventManager.RegisterListener("UseSkill", UseSkill);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 7:
                EventManager.RegisterListener("UseHeroInBattle", UseHero);
                break;
            case 8:
                EventManager.RegisterListener("UseOneHero", UseOnlyHero);
                break;
            case 9:
                EventManager.RegisterListener("UseLeader", Leader);
                break;
            case 10:
                EventManager.RegisterListener("LeaderEnemyKiller", LeaderKillEnemies);
                break;
            case 11:
                EventManager.RegisterListener("HealthTeam", HealthAllTeam);
                break;
            case 12:
                EventManager.RegisterListener("HealthHero2", HeroWithHealth2);
                _UIGamePlay.checkHealthLeader(GameManager.conditionMission[crrStg][idPos], idPos);
                break;
            case 13:
                EventManager.RegisterListener("DisableEnemy", DisableEnemies);
                break;
            case 14:
                EventManager.RegisterListener("NoHitDonus", HitDonus);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 15:
                EventManager.RegisterListener("Cheese", HitCheese);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 16:
                EventManager.RegisterListener("NoHitExplode", HitExplode);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 17:
                EventManager.RegisterListener("ManyHeroesUnderHealth", HeroesUnderHp);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 18:
                EventManager.RegisterListener("CollectRune", CollectRuneGP);
                break;
            case 19:
                EventManager.RegisterListener("NeverBlink", NoBlink);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 20:
                EventManager.RegisterListener("RopeEnemy", RopeEnemies);
                break;
            case 21:
                EventManager.RegisterListener("FinishStageWithTime", FinishStage);
                break;
            case 22:
                EventManager.RegisterListener("DuelEnemy", DuelEnemies);
                break;
            case 23:
                EventManager.RegisterListener("LeaderUnderHealth", LeaderUnderHp);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 24:
                EventManager.RegisterListener("RotateKillEnemy", RotateKillEnemies);
                break;
            case 25:
                EventManager.RegisterListener("KillColumnBoss", ColumnBoss);
                break;
            case 26:
                EventManager.RegisterListener("HeroesBattle", NumberHeroBattle);
                break;
            case 27:
                EventManager.RegisterListener("NoSkillBoss3", NotSkillBoss3);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 28:
                EventManager.RegisterListener("NoSkillBoss4", NotSkillBoss4);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
            case 29:
                EventManager.RegisterListener("NoSkillBoss5", NotSkillBoss5);
                _UIGamePlay.checkCompleteMission(idPos);
                break;
        }
    }
    /// <summary>
    /// Must mirror the enable switch case for case, with the same event name and the same handler,
    /// or the handler stays registered after the component is disabled.
    /// </summary>
    void CheckMissionFollowIdOnDisable(int idMission)
    {
        switch (idMission)
        {
            case 0:
                EventManager.RemoveListener("TimeEnemyKiller", TimeKillEnemies);
                break;
            case 1:
                EventManager.RemoveListener("HeroEnemyKiller", HeroKillEnemies);
                break;
            case 2:
                EventManager.RemoveListener("NeverDie", NeverDeath);
                break;
            case 3:
                EventManager.RemoveListener("SkillEnemyKiller", SkillKillEnemies);
                break;
            case 4:
                EventManager.RemoveListener("HealthHero", HeroWithHealth);
                break;
            case 5:
                EventManager.RemoveListener("NoRopeByBow", BowSkill);
                break;
            case 6:
                EventManager.RemoveListener("UseSkill", UseSkill);
                break;
            case 7:
                EventManager.RemoveListener("UseHeroInBattle", UseHero);
                break;
            case 8:
                EventManager.RemoveListener("UseOneHero", UseOnlyHero);
                break;
            case 9:
                EventManager.RemoveListener("UseLeader", Leader);
                break;
            case 10:
                EventManager.RemoveListener("LeaderEnemyKiller", LeaderKillEnemies);
                break;
            case 11:
                EventManager.RemoveListener("HealthTeam", HealthAllTeam);
                break;
            case 12:
                EventManager.RemoveListener("HealthHero2", HeroWithHealth2);
                break;
            case 13:
                EventManager.RemoveListener("DisableEnemy", DisableEnemies);
                break;
            case 14:
                EventManager.RemoveListener("NoHitDonus", HitDonus);
                break;
            case 15:
                EventManager.RemoveListener("Cheese", HitCheese);
                break;
            case 16:
                EventManager.RemoveListener("NoHitExplode", HitExplode);
                break;
            case 17:
                EventManager.RemoveListener("ManyHeroesUnderHealth", HeroesUnderHp);
                break;
            case 18:
                EventManager.RemoveListener("CollectRune", CollectRuneGP);
                break;
            case 19:
                EventManager.RemoveListener("NeverBlink", NoBlink);
                break;
            case 20:
                EventManager.RemoveListener("RopeEnemy", RopeEnemies);
                break;
            case 21:
                EventManager.RemoveListener("FinishStageWithTime", FinishStage);
                break;
            case 22:
                EventManager.RemoveListener("DuelEnemy", DuelEnemies);
                break;
            case 23:
                EventManager.RemoveListener("LeaderUnderHealth", LeaderUnderHp);
                break;
            case 24:
                EventManager.RemoveListener("RotateKillEnemy", RotateKillEnemies);
                break;
            case 25:
                EventManager.RemoveListener("KillColumnBoss", ColumnBoss);
                break;
            case 26:
                EventManager.RemoveListener("HeroesBattle", NumberHeroBattle);
                break;
            case 27:
                EventManager.RemoveListener("NoSkillBoss3", NotSkillBoss3);
                break;
            case 28:
                EventManager.RemoveListener("NoSkillBoss4", NotSkillBoss4);
                break;
            case 29:
                EventManager.RemoveListener("NoSkillBoss5", NotSkillBoss5);
                break;
        }
    }
    /// <summary>
    /// Counts only kills whose hero id equals battle slot 0 and where timeBattle minus
    /// curTimeBattle is at most condition2Mission; e.g. 180 − 150 = 30 against a limit of 60
    /// counts, and with a target of 5 the first four counted kills report failed and the fifth
    /// reports completed. Kills past the limit change nothing.
    /// </summary>
    void TimeKillEnemies(EventParam param)
    {
        // param.data must format as an integer text, or int.Parse throws; the same holds for every
        // handler below that parses data or data2.
        int _data = int.Parse(param.data.ToString());
        if (_data == GameManager.heroesBattle[0])
        {
            if (_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle <= GameManager.condition2Mission[crrStg][idPos])
            {
                count++;
                if (count >= GameManager.conditionMission[crrStg][idPos])
                {
                    if (OnMissionCompleted != null)
                        OnMissionCompleted(0, idPos, count);
                }
                else
                {
                    if (OnMissionFailed != null)
                        OnMissionFailed(0, idPos, count);
                }
            }
        }
    }

    /// <summary>
    /// Counts kills whose hero id equals the id stored in condition2Mission, through the shared
    /// counter rule.
    /// </summary>
    void HeroKillEnemies(EventParam param)
    {
        int _data = int.Parse(param.data.ToString());
        if (_data == GameManager.condition2Mission[crrStg][idPos])
        {
            checkMissionFailedOrComplete1(1);
        }
    }

    /// <summary>
    /// A data value of 0 reports failed and any other value reports completed, with 0 as the
    /// progress value.
    /// </summary>
    void NeverDeath(EventParam param)
    {
        checkMissionFailedOrComplete2(2, int.Parse(param.data.ToString()), 0);
    }

    /// <summary>
    /// Same slot 0 filter as TimeKillEnemies but with no time limit.
    /// </summary>
    void SkillKillEnemies(EventParam param)
    {
        int _data = int.Parse(param.data.ToString());
        if (_data == GameManager.heroesBattle[0])
        {
            checkMissionFailedOrComplete1(3);
        }
    }

    /// <summary>
    /// data decides failed (0) or completed, and data2 is passed through as the progress value.
    /// </summary>
    void HeroWithHealth(EventParam param)
    {
        checkMissionFailedOrComplete2(4, int.Parse(param.data.ToString()), int.Parse(param.data2.ToString()));
    }

    void BowSkill(EventParam param)
    {
        checkMissionFailedOrComplete2(5, int.Parse(param.data.ToString()), 0);
    }

    /// <summary>
    /// Reports completed while uses stay below conditionMission and failed from then on; with a
    /// limit of 3, uses one and two report completed and the third reports failed.
    /// </summary>
    void UseSkill(EventParam param)
    {
        countUseSkill++;
        if (countUseSkill < GameManager.conditionMission[crrStg][idPos])
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(6, idPos, countUseSkill);
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(6, idPos, countUseSkill);
        }
    }

    /// <summary>
    /// checkHeroesBattle yields 1 when the required hero sits in any battle slot, which the flag
    /// helper turns into completed.
    /// </summary>
    void UseHero(EventParam param)
    {
        checkMissionFailedOrComplete2(7, checkHeroesBattle(), 0);
    }
    /// <summary>
    /// Completed only when exactly one slot is filled and slot 0 holds the hero id from
    /// conditionMission.
    /// </summary>
    void UseOnlyHero(EventParam param)
    {

        if (checkOnlyHero())
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(8, idPos, 0);
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(8, idPos, 0);
        }
    }

    /// <summary>
    /// Compares battle slot 0 with the hero id in conditionMission on every event.
    /// </summary>
    void Leader(EventParam param)
    {
        if (GameManager.heroesBattle[0] == GameManager.conditionMission[crrStg][idPos])
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(9, idPos, 0);
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(9, idPos, 0);
        }

    }

    /// <summary>
    /// Same filter as SkillKillEnemies; only the reported mission id differs.
    /// </summary>
    void LeaderKillEnemies(EventParam param)
    {
        int _data = int.Parse(param.data.ToString());
        if (_data == GameManager.heroesBattle[0])
        {
            checkMissionFailedOrComplete1(10);
        }
    }

    /// <summary>
    /// data is compared against conditionMission as an inclusive minimum; e.g. 60 against 50
    /// completes and reports 60.
    /// </summary>
    void HealthAllTeam(EventParam param)
    {
        checkMissionFailedOrComplete3(11, int.Parse(param.data.ToString()), GameManager.conditionMission[crrStg][idPos]);
    }

    /// <summary>
    /// Same flag and pass-through rule as HeroWithHealth, reported under mission id 12.
    /// </summary>
    void HeroWithHealth2(EventParam param)
    {
        checkMissionFailedOrComplete2(12, int.Parse(param.data.ToString()), int.Parse(param.data2.ToString()));
    }

    /// <summary>
    /// Every DisableEnemy event counts one toward the target, with no hero filter; HitCheese,
    /// CollectRuneGP and ColumnBoss follow the same rule.
    /// </summary>
    void DisableEnemies(EventParam param)
    {
        checkMissionFailedOrComplete1(13);
    }

    void HitDonus(EventParam param)
    {
        checkMissionFailedOrComplete2(14, int.Parse(param.data.ToString()), 0);
    }

    void HitCheese(EventParam param)
    {
        checkMissionFailedOrComplete1(15);
    }

    void HitExplode(EventParam param)
    {
        checkMissionFailedOrComplete2(16, int.Parse(param.data.ToString()), 0);
    }

    /// <summary>
    /// Here conditionMission is the time limit and condition2Mission the threshold, the reverse of
    /// TimeKillEnemies; events after the limit report nothing.
    /// </summary>
    void HeroesUnderHp(EventParam param)
    {
        if (_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle <= GameManager.conditionMission[crrStg][idPos])
            checkMissionFailedOrComplete3(17, int.Parse(param.data.ToString()), GameManager.condition2Mission[crrStg][idPos]);

    }
    void CollectRuneGP(EventParam param)
    {
        checkMissionFailedOrComplete1(18);
    }

    void NoBlink(EventParam param)
    {
        checkMissionFailedOrComplete2(19, int.Parse(param.data.ToString()), 0);
    }

    /// <summary>
    /// Counted only while battle slot 0 holds hero id 1; DuelEnemies uses 2 and RotateKillEnemies
    /// uses 0.
    /// </summary>
    void RopeEnemies(EventParam param)
    {
        int number = GameManager.heroesBattle[0];
        if (number == 1)
        {
            checkMissionFailedOrComplete1(20);
        }
    }

    /// <summary>
    /// Reports the elapsed difference cast to int whichever way it goes; e.g. 95.7 against a limit
    /// of 100 completes and reports 95.
    /// </summary>
    void FinishStage(EventParam param)
    {
        if (_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle <= GameManager.conditionMission[crrStg][idPos])
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(21, idPos, (int)(_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle));
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(21, idPos, (int)(_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle));
        }
    }

    void DuelEnemies(EventParam param)
    {
        int number = GameManager.heroesBattle[0];
        if (number == 2)
        {
            checkMissionFailedOrComplete1(22);
        }
    }

    /// <summary>
    /// Same swapped time limit and threshold as HeroesUnderHp, applied to the value in data.
    /// </summary>
    void LeaderUnderHp(EventParam param)
    {
        if (_UIGamePlay.timeBattle - _UIGamePlay.curTimeBattle <= GameManager.conditionMission[crrStg][idPos])
            checkMissionFailedOrComplete3(23, int.Parse(param.data.ToString()), GameManager.condition2Mission[crrStg][idPos]);
    }

    void RotateKillEnemies(EventParam param)
    {
        int number = GameManager.heroesBattle[0];
        if (number == 0)
        {
            checkMissionFailedOrComplete1(24);
        }
    }

    void ColumnBoss(EventParam param)
    {
        checkMissionFailedOrComplete1(25);
    }

    /// <summary>
    /// Completed when the number of filled slots equals conditionMission; e.g. slots {3, 7, -1}
    /// give 2.
    /// </summary>
    void NumberHeroBattle(EventParam param)
    {
        int number = numberHeroInBatlle();
        if (number == GameManager.conditionMission[crrStg][idPos])
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(26, idPos, 0);
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(26, idPos, 0);
        }
    }

    /// <summary>
    /// Flag missions: data 0 reports failed, any other value completed; ids 28 and 29 below use the
    /// same rule.
    /// </summary>
    void NotSkillBoss3(EventParam param)
    {
        checkMissionFailedOrComplete2(27, int.Parse(param.data.ToString()), 0);
    }

    void NotSkillBoss4(EventParam param)
    {
        checkMissionFailedOrComplete2(28, int.Parse(param.data.ToString()), 0);
    }

    void NotSkillBoss5(EventParam param)
    {
        checkMissionFailedOrComplete2(29, int.Parse(param.data.ToString()), 0);
    }

    /// <summary>
    /// Shared counter rule: each call adds one to count and compares it to conditionMission, so
    /// with a target of 3 the calls report failed at 1 and 2, completed at 3, and completed again
    /// on every later call.
    /// </summary>
    void checkMissionFailedOrComplete1(int id)
    {
        count++;
        if (count >= GameManager.conditionMission[crrStg][idPos])
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(id, idPos, count);
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(id, idPos, count);
        }
    }

    /// <summary>
    /// Flag rule: data1 of 0 means failed, any other value completed; data2 is only the reported
    /// value.
    /// </summary>
    void checkMissionFailedOrComplete2(int id, int data1, int data2)
    {
        if (data1 == 0)
        {
            if (OnMissionFailed != null)
                OnMissionFailed(id, idPos, data2);
        }
        else
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(id, idPos, data2);
        }
    }

    /// <summary>
    /// Threshold rule: completed when data1 reaches condition, inclusive, and data1 is reported
    /// either way.
    /// </summary>
    void checkMissionFailedOrComplete3(int id, int data1, int condition)
    {
        if (data1 >= condition)
        {
            if (OnMissionCompleted != null)
                OnMissionCompleted(id, idPos, data1);
        }
        else
        {
            if (OnMissionFailed != null)
                OnMissionFailed(id, idPos, data1);
        }
    }

    /// <summary>
    /// Returns 1 rather than true so the result can feed the flag helper; scanning continues past a
    /// match, but the result stays 1.
    /// </summary>
    int checkHeroesBattle()
    {
        int number = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] == GameManager.conditionMission[crrStg][idPos])
            {
                number = 1;
            }
        }
        return number;
    }

    /// <summary>
    /// Uses the filled-slot count, so a roster like {5, -1, -1} passes when conditionMission is 5.
    /// </summary>
    bool checkOnlyHero()
    {
        bool check = false;
        int number = numberHeroInBatlle();
        if (number == 1 && GameManager.heroesBattle[0] == GameManager.conditionMission[crrStg][idPos])
        {
            check = true;
        }
        return check;
    }

    /// <summary>
    /// -1 marks an empty battle slot; every other value counts as a hero.
    /// </summary>
    int numberHeroInBatlle()
    {
        int number = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                number++;
            }
        }
        return number;
    }

}
