/*
 * Runs the actor toward a Target transform every frame, following it as it moves. It switches to
 * the idle state when no target is set, and it stops movement on exit.
 */
using TelraNor.StateMachine;
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Character {
    [DisallowMultipleComponent]
    public class ActorMoveToTargetState : State<Actor> {
        [SerializeField]
        private Transform _target;
        public Transform Target {
            get { return _target; }
            set {_target = value; }
        }

        public override void Execute() {
            base.Execute();
            if(_target != null) {
                machine.AnimationEngine.EnsureSetAnimation("run",true);
                machine.MovementEngine.MoveTo(_target.position);
            } else {
                // A null target, or one Unity reports as destroyed, ends the state.
                machine.ChangeState<ActorIdleState>();
            }
        }

        public override void Exit() {
            base.Exit();
            machine.MovementEngine.IsMoving = false;
        }
    }
}
