/*
 * Mirrors the skill engine's HasAvailableActiveSkill flag. Unlike AINoSkillAvailable, it ignores
 * whether the engine is busy.
 */
namespace Framework.AI
{
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using Framework.Character;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_HasAvailableActiveSkill", menuName = "Actor/AI/Has Available Active Skill")]
    public class HasAvailableActiveSkill : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            return actor.SkillEngine.HasAvailableActiveSkill;
        }
    }
}
