/*
 * State with no behaviour of its own: Enter, Execute and Exit only call the base State
 * implementation.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorCastSkillState : State<Actor>
    {
        public override void Enter()
        {
            base.Enter();
        }
        public override void Execute()
        {
            base.Execute();
        }
        public override void Exit()
        {
            base.Exit();
        }
    }
}
