/*
 * Stops the actor and loops the configured idle animation on entry; each frame it does nothing
 * beyond the base state.
 */
using TelraNor.StateMachine;
using UnityEngine;
using TelraNor.EventSystem;
using TypeReferences;
using UnityEngine.Events;

namespace Framework.Character {
    [DisallowMultipleComponent]
    public class ActorIdleState : State<Actor> {
        [SerializeField]
        private string _idleAnimation = "idle";

        public override void Enter() {
            base.Enter();
            machine.MovementEngine.IsMoving = false;
            machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
        }

        public override void Execute() {
            base.Execute();
        }

        public override void Exit() {
            base.Exit();
        }
    }
}
