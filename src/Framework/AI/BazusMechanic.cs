/*
 * Drives the boss's skill rotation: each Decide call casts at most one skill, chosen from
 * per-skill counters that are checked in a fixed order. The BazusActor flags pick one of three
 * branches: the IsInSkill4 loop, a one-off skill 2 cast when WaitForCastingSkill2 is set, or the
 * normal sequence. The counters live on this asset and persist between calls. ResetSkillCount
 * clears them; it runs on enable, on actor Initialize, and at certain points in the rotation.
 */
namespace Framework.AI
{
    using Framework.Character;
    using Framework.Skill;
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_Bazus", menuName ="Actor/World Boss/Bazus")]
    public class BazusMechanic : BrainDecision
    {
        /// <summary>
        /// Each counter records how many times its step has fired since the last ResetSkillCount; a
        /// step is skipped once its counter reaches the matching constant below.
        /// </summary>
        private int _skill1Count;
        private int _skill12Count;
        private int _skill2Count;
        private int _skill3Count;
        private int _skill4Count;
        private int _skill5Count;


        private int _skill13Count;

        private int _skill33Count;

        /// <summary>
        /// Step limits: with these values the normal branch casts 0 or 1 three times, then skill 3
        /// once, then 0 or 1 twice, then skills 5, 4 and 2 once each.
        /// </summary>
        private const int SKILL_1_NUMBER      = 3;
        private const int SKILL_1_2_NUMBER    = 2;
        private const int SKILL_1_3_NUMBER    = 2;
        private const int SKILL_3_3_NUMBER    = 1;

        private const int SKILL_2_NUMBER = 1;
        private const int SKILL_3_NUMBER = 1;
        private const int SKILL_4_NUMBER = 1;
        private const int SKILL_5_NUMBER = 1;

        /// <summary>
        /// Resetting when the asset is enabled makes a fresh rotation start from the first step.
        /// </summary>
        private void OnEnable()
        {
            this.ResetSkillCount();
        }

        /// <summary>
        /// Returns false on every path, so this decision never fires a transition; it acts only
        /// through the casts it issues.
        /// </summary>
        public override bool Decide(MachineInterface machine)
        {
            BazusActor bazus = machine as BazusActor;
            ISkillEngine skillEngine = bazus.SkillEngine;

            // No new cast is issued while a skill is running, so each step waits for the engine to
            // be free.
            if (skillEngine.IsBusy)
                return false;

            // While IsInSkill4 holds, this loop repeats: two random casts of 0 or 1, then skill 3,
            // then a full reset. The reset also clears the normal-branch counters.
            if(bazus.IsInSkill4)
            {
                if (this._skill13Count >= 0 && this._skill13Count < SKILL_1_3_NUMBER)
                {
                    this._skill13Count++;
                    // Random.Range with int arguments excludes the upper bound, so this picks
                    // skill 0 or skill 1.
                    skillEngine.ForceCastSkillById(Random.Range(0, 2));
                    return false;
                }

                if (this._skill33Count >= 0 && this._skill33Count < SKILL_3_3_NUMBER)
                {
                    this._skill33Count++;
                    skillEngine.ForceCastSkillById(3);

                    // The count is always 1 right after the first increment, so casting skill 3
                    // resets every counter and restarts the loop.
                    if(this._skill33Count == 1)
                    {
                        this.ResetSkillCount();
                    }

                    return false;
                }
            }
            else if(bazus.WaitForCastingSkill2)
            {
                // The flag is cleared before casting so skill 2 is forced only once per request;
                // the reset makes the normal sequence start over afterwards.
                bazus.WaitForCastingSkill2 = false;
                this.ResetSkillCount();
                skillEngine.ForceCastSkillById(2);
            }

            else
            {
                // Steps run in the order they appear; a step fires only after every earlier step
                // has reached its limit.
                if (this._skill1Count >= 0 && this._skill1Count < SKILL_1_NUMBER)
                {
                    this._skill1Count++;
                    skillEngine.ForceCastSkillById(Random.Range(0, 2));
                    return false;
                }

                if (this._skill3Count >= 0 && this._skill3Count < SKILL_3_NUMBER)
                {
                    this._skill3Count++;
                    skillEngine.ForceCastSkillById(3);
                    return false;
                }

                if (this._skill12Count >= 0 && this._skill12Count < SKILL_1_2_NUMBER)
                {
                    this._skill12Count++;
                    skillEngine.ForceCastSkillById(Random.Range(0, 2));
                    return false;
                }

                if (this._skill5Count >= 0 && this._skill5Count < SKILL_5_NUMBER)
                {
                    this._skill5Count++;
                    skillEngine.CastSkillById(5);
                    return false;
                }

                if (this._skill4Count >= 0 && this._skill4Count < SKILL_4_NUMBER)
                {
                    this._skill4Count++;
                    skillEngine.CastSkillById(4);

                    // Counters are reset here only if skill 2 has already been cast since the last
                    // reset; otherwise skill 2 follows on the next free call.
                    if (this._skill2Count == 1)
                    {                      
                        this.ResetSkillCount();
                    }

                    return false;
                }

                if (this._skill2Count >= 0 && this._skill2Count < SKILL_2_NUMBER)
                {
                    this._skill2Count++;
                    skillEngine.CastSkillById(2);
                    return false;
                }
            }
           

            // After every normal step has reached its limit, nothing more is cast until something
            // calls ResetSkillCount or sets one of the actor flags.
            return false;
        }

        /// <summary>
        /// Clears the counters of both the normal branch and the IsInSkill4 branch.
        /// </summary>
        public void ResetSkillCount()
        {
            this._skill13Count = 0;
            this._skill33Count = 0;
            this._skill1Count = 0;
            this._skill12Count = 0;
            this._skill2Count = 0;
            this._skill3Count = 0;
            this._skill4Count = 0;
            this._skill5Count = 0;
        }
    }
}
