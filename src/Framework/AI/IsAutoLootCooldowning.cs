/*
 * Returns whether the actor's loot state is cooling down.
 */
namespace Framework.AI
{
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using Framework.Character;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_IsAutoLootCooldowning", menuName = "Actor/AI/Is Auto Loot Cooldowning")]
    public class IsAutoLootCooldowning : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
			ActorLootState state = actor.GetState<ActorLootState>();
			// With no ActorLootState the answer is true, so a missing state reads as still cooling
			// down.
			if(state != null)
                return state.IsCooldowning;
			return true;
		}
    }
}
