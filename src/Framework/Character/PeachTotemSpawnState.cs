/*
 * Plays the spawn animation once. When it completes, the machine switches to the state type chosen
 * in the inspector, which must derive from State<Actor>.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TypeReferences;

namespace Framework.Character
{
    public class PeachTotemSpawnState : State<Actor>
    {
        [SerializeField]
        [ClassExtends(typeof(State<Actor>))]
        ClassTypeReference _nextState;

        [SerializeField]
        string _animation = "start";

        public override void Execute()
        {
            base.Execute();
            if (machine.AnimationEngine.EnsureSetAnimation(_animation) && machine.AnimationEngine.IsCurrentAnimationComplete)
            {
                machine.ChangeState(_nextState);
            }
        }
    }
}
