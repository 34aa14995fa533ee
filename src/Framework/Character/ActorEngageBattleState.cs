/*
 * Walks the actor into the battle area and hands over to a configured next state once it is inside
 * horizontally. Enter turns off movement-bound clamping so the actor can travel from outside the
 * bound toward its centre, and Exit turns it back on. A Rage status takes priority each frame when
 * the machine has a rage state.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Util;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using TelraNor.Inspector;
using TelraNor.Attributes;
using TypeReferences;

namespace Framework.Character {
    public class ActorEngageBattleState : State<Actor> {
        /// <summary>
        /// Restricted in the inspector to subclasses of State; Execute switches to whatever type is
        /// stored here.
        /// </summary>
        [SerializeField]
        [ClassExtends(typeof(State))]
        private ClassTypeReference _nextState;

        private Vector3 _dest;

        public override void Enter() {
            base.Enter();
            machine.MovementEngine.UsingMovementBound = false;
            // The destination is captured once on Enter, so moving the bound later does not
            // redirect the actor.
            _dest = machine.MovementEngine.MovementBound.Center;
        }

        public override void Execute() {
            base.Execute();

            if(machine.HasState<ActorRageState>() && machine.StatusEngine.HasStatus<Status.Rage>()) {
                machine.ChangeState<ActorRageState>();
                return;
            }

            machine.AnimationEngine.ChangeAnimation("run", true);
            machine.MovementEngine.MoveTo(_dest);
            
            Bound2D bound = machine.MovementEngine.MovementBound;
            Vector3 pos = machine.CachedTransform.position;
            // Only X is compared, so an actor above or below the bound still counts as inside once
            // its X falls within [XLow, XHigh].
            if(pos.x >= bound.XLow && pos.x <= bound.XHigh) {
                machine.ChangeState(_nextState.Type);
            }
        }

        public override void Exit() {
            base.Exit();
            machine.MovementEngine.UsingMovementBound = true;
        }
    }
}
