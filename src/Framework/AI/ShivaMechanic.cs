/*
 * Drives the Shiva boss's attack rotation as a brain decision that moves through a fixed sequence
 * of skill stages and issues at most one cast per call. A call does nothing while the skill engine
 * is busy or the actor is vulnerable. Otherwise it finds the first stage whose counter is below
 * its limit, increments that counter and casts. Three-cast bursts of forced random skill 0 or 1
 * alternate with single casts: skill 5, then skills 2 and 3, then skill 4. The counters persist on
 * this asset between calls and restart only through ResetSkillCount.
 */
using TelraNor.AI;
using TelraNor.StateMachine;
using Framework.Character;
using UnityEngine;

namespace Framework.AI
{
    [CreateAssetMenu(fileName = "AI_Shiva", menuName = "Actor/World Boss/Shiva")]
    public class ShivaMechanic : BrainDecision
    {
        /// <summary>
        /// Each counter records how many casts its stage has issued; stages run in the order of the
        /// if blocks in Decide, not the order of these fields.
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
        /// Per-stage cast limits; for example, the opening stage issues three random basic casts
        /// before the skill 5 stage can start.
        /// </summary>
        private const int SKILL_1_NUMBER = 3;
        private const int SKILL_1_2_NUMBER = 3;
        private const int SKILL_1_3_NUMBER = 3;
        private const int SKILL_3_3_NUMBER = 1;
        private const int SKILL_2_NUMBER = 1;
        private const int SKILL_3_NUMBER = 1;
        private const int SKILL_4_NUMBER = 1;
        private const int SKILL_5_NUMBER = 1;

        /// <summary>
        /// Counters start at zero whenever the asset is enabled, so the sequence begins from its
        /// first stage.
        /// </summary>
        private void OnEnable()
        {
            ResetSkillCount();
        }

        public override bool Decide(MachineInterface machine)
        {
            ShivaActor shivaActor = machine as ShivaActor;
            ISkillEngine skillEngine = shivaActor.SkillEngine;

            // While a skill is still running no stage advances, which keeps the sequence to one
            // cast per finished skill.
            if (skillEngine.IsBusy)
            {
                return false;
            }

            // In the vulnerable phase no stage runs and the counters stay frozen until they are
            // reset.
            if (!shivaActor.Vulnerable)
            {
                if (_skill1Count >= 0 && _skill1Count < SKILL_1_NUMBER)
                {
                    _skill1Count++;
                    // Random.Range with int bounds excludes the upper bound, so this picks skill 0
                    // or 1.
                    skillEngine.ForceCastSkillById(Random.Range(0, 2));
                    return false;
                }

                if (_skill5Count >= 0 && _skill5Count < SKILL_5_NUMBER)
                {
                    _skill5Count++;
                    skillEngine.ForceCastSkillById(5);
                    return false;
                }

                if (_skill12Count >= 0 && _skill12Count < SKILL_1_2_NUMBER)
                {
                    _skill12Count++;
                    skillEngine.ForceCastSkillById(Random.Range(0, 2));
                    return false;
                }

                if (_skill2Count >= 0 && _skill2Count < SKILL_2_NUMBER)
                {
                    _skill2Count++;
                    skillEngine.CastSkillById(2);
                    return false;
                }

                if (_skill3Count >= 0 && _skill3Count < SKILL_3_NUMBER)
                {
                    _skill3Count++;
                    skillEngine.CastSkillById(3);
                    return false;
                }

                if (_skill13Count >= 0 && _skill13Count < SKILL_1_3_NUMBER)
                {
                    _skill13Count++;
                    skillEngine.ForceCastSkillById(Random.Range(0, 2));
                    return false;
                }

                if (_skill4Count >= 0 && _skill4Count < SKILL_4_NUMBER)
                {
                    _skill4Count++;
                    skillEngine.CastSkillById(4);
                    return false;
                }
            }

            // The decision never reports true; its effect is the casts it triggers. Once every
            // stage has reached its limit it casts nothing until ResetSkillCount.
            return false;
        }

        /// <summary>
        /// ShivaActor calls this when it initializes and when it leaves the vulnerable state,
        /// restarting the sequence at its first stage.
        /// </summary>
        public void ResetSkillCount()
        {
            _skill13Count = 0;
            _skill33Count = 0;
            _skill1Count = 0;
            _skill12Count = 0;
            _skill2Count = 0;
            _skill3Count = 0;
            _skill4Count = 0;
            _skill5Count = 0;
        }
    }
}
