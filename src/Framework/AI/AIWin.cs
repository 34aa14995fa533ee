/*
 * True once the actor's Win flag is set; a plain read with no other checks.
 */
namespace Framework.AI
{
    using TelraNor.AI;
    using TelraNor.StateMachine;
    using Framework.Character;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AI_Win", menuName = "Actor/AI/Win")]
    public class AIWin : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            return actor.Win;
        }
    }
}
