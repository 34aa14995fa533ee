/*
 * Returns the IsLooting flag of the actor's ActorLootState. The actor must have that state, as no
 * HasState check is made.
 */
namespace Framework.AI
{
    using TelraNor.AI;
    using TelraNor.StateMachine;

    using Framework.AI;
    using Framework.Character;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_LootItem", menuName = "Actor/AI/LootItem")]
    public class AILootItem : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            return actor.GetState<ActorLootState>().IsLooting;
        }
    }
}
