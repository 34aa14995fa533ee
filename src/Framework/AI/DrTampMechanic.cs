/*
 * Chooses Dr Tamp's next skill each time the brain asks, by walking fixed skill sequences and
 * counting how many times each step has fired. DrTampActor's flags pick the sequence: AfterSkill3
 * first, then IsInSkill2, otherwise the normal one. The counters live on this asset between calls,
 * so actors that reference the same asset share one set of counts. Only ResetSkillCount clears
 * them; OnEnable, DrTampActor.Initialize, DrTampActor.ResetMechanic and the vulnerable state's
 * exit all reach it. Each call casts at most one skill, and Decide never returns true, so it works
 * only through its casting side effects.
 */
using TelraNor.AI;
using TelraNor.StateMachine;
using UnityEngine;
using Framework.Character;

namespace Framework.AI
{
    [CreateAssetMenu(fileName = "AI_DrTamp", menuName = "Actor/World Boss/Dr Tamp")]
    public class DrTampMechanic : BrainDecision
    {
        //Skill count
        int _skill1Count;
        int _skill12Count;
        int _skill2Count;
        int _skill3Count;
        int _skill4Count;
        int _skill42Count;
        int _skill13Count;
        int _skill14Count;

        // Số lần thực hiện skill trong từng phase
        const int SKILL_1_NUMBER = 3;
        const int SKILL_1_2_NUMBER = 2;
        const int SKILL_1_3_NUMBER = 1;
        const int SKILL_1_4_NUMBER = 2;
        const int SKILL_2_NUMBER = 1;
        const int SKILL_3_NUMBER = 1;
        const int SKILL_4_NUMBER = 1;
        const int SKILL_4_2_NUMBER = 1;

        private void OnEnable()
        {
            ResetSkillCount();
        }

        /// <summary>
        /// Does nothing while a skill is running or the boss is vulnerable. Otherwise the first
        /// unfinished step of the active sequence casts once, bumps its counter and returns.
        /// </summary>
        public override bool Decide(MachineInterface machine)
        {
            // Expects the machine to be a DrTampActor.
            DrTampActor actor = machine as DrTampActor;
            Character.ISkillEngine skillEngine = actor.SkillEngine;
            if (skillEngine.IsBusy)
                return false;

            if (actor.Vulnerable)
                return false;

            // Sequence: id 0 up to three times, id 3 once, then id 1 once, then a switch to the
            // skill-2 phase. These steps share counters with the normal phase, so without a reset
            // in between, steps the normal phase already used are skipped.
            if(actor.AfterSkill3) //Sau khi dùng skill 3
            {
                if (_skill1Count >= 0 & _skill1Count < SKILL_1_NUMBER)
                {
                    _skill1Count++;
                    skillEngine.ForceCastSkillById(0);
                    return false;
                }
                if (_skill4Count >= 0 & _skill4Count < SKILL_4_NUMBER)
                {
                    _skill4Count++;
                    skillEngine.CastSkillById(3);
                    return false;
                }
                if (_skill2Count >= 0 & _skill2Count < SKILL_2_NUMBER)
                {
                    _skill2Count++;
                    skillEngine.CastSkillById(1);
                    return false;
                }
                else //Khi sử dụng xong thì reset. Cho phép sử dụng lại skill 2
                {
                    // All three steps are done. Nothing is cast on this call; the next call runs
                    // the skill-2 phase.
                    actor.AfterSkill3 = false;
                    actor.IsInSkill2 = true;
                }
            }
            else if (actor.IsInSkill2) // Khi dùng skill 2
            {
                // Skill-2 phase: id 0 twice, id 3 once through the shared _skill4Count, then id 0
                // twice more. After that the counts are cleared but IsInSkill2 stays set, so this
                // phase starts over on the next call unless the actor clears the flag.
                if (_skill12Count >= 0 & _skill12Count < SKILL_1_2_NUMBER)
                {
                    _skill12Count++;
                    skillEngine.ForceCastSkillById(0);
                    return false;
                }
                else if (_skill4Count >= 0 & _skill4Count < SKILL_4_NUMBER)
                {
                    _skill4Count++;
                    skillEngine.CastSkillById(3);
                    return false;
                }
                else if (_skill14Count >= 0 & _skill14Count < SKILL_1_4_NUMBER)
                {
                    _skill14Count++;
                    skillEngine.ForceCastSkillById(0);
                    return false;
                }

                else
                    ResetSkillCount();
            }
            else //Trạng thái HP bình thương
            {

                // Normal phase traced from zero counts: id 0 three times, id 3 once, id 0 twice,
                // id 3 once, id 0 once, id 2 once. That is eight casts over eight calls; after
                // that no step fires until a reset.
                if (_skill1Count >= 0 & _skill1Count < SKILL_1_NUMBER)
                {
                    _skill1Count++;
                    skillEngine.ForceCastSkillById(0);
                    return false;
                }
                if (_skill4Count >= 0 & _skill4Count < SKILL_4_NUMBER)
                {
                    _skill4Count++;
                    skillEngine.CastSkillById(3);
                    return false;
                }
                if (_skill12Count >= 0 & _skill12Count < SKILL_1_2_NUMBER)
                {
                    _skill12Count++;
                    skillEngine.ForceCastSkillById(0);
                    return false;
                }
                if (_skill42Count >= 0 & _skill42Count < SKILL_4_2_NUMBER)
                {
                    _skill42Count++;
                    skillEngine.CastSkillById(3);
                    return false;
                }
                if (_skill13Count >= 0 & _skill13Count < SKILL_1_3_NUMBER)
                {
                    _skill13Count++;
                    skillEngine.ForceCastSkillById(0);
                    return false;
                }
                if (_skill3Count >= 0 & _skill3Count < SKILL_3_NUMBER)
                {
                    _skill3Count++;
                    skillEngine.ForceCastSkillById(2);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Zeroes all eight counters so every sequence restarts from its first step.
        /// </summary>
        public void ResetSkillCount()
        {
            _skill13Count = 0;
            _skill14Count = 0;
            _skill1Count = 0;
            _skill12Count = 0;
            _skill2Count = 0;
            _skill3Count = 0;
            _skill4Count = 0;
            _skill42Count = 0;
        }
    }
}
