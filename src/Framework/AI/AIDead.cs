/*
 * Death check that latches. The first call that sees health at or below zero marks the actor dead
 * and shuts down its AI and statuses. Every later call returns true at once.
 */
namespace Framework.AI
{
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using Framework.Character;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_Dead", menuName = "Actor/AI/Dead")]
    public class AIDead : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            if (actor.Die)
            {
                return true;
            }
            // Zero counts as dead: CurrentHealth 0 or -5 both set Die.
            actor.Die = actor.Health.CurrentHealth <= 0;
            if (actor.Die)
            {
                // These steps run only once per death, since a set Die returns early above.
                actor.EnableAI = false;
                actor.StatusEngine.IsLocked = true;
                actor.StatusEngine.ClearAllStatus(false);
            }
            return actor.Die;
        }
    }
}
