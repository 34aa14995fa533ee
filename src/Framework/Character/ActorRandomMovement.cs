/*
 * Wanders: on entry the actor picks a random point inside its movement bound and runs to it. The
 * AI reads ReachTaget once the point is reached (the actor then stands idle) and
 * IsMovingDurationEnd once the state has lasted its moving duration, whichever comes first; it
 * then moves the machine on. Subclasses react to what the actor bumps into on the way.
 */
using TelraNor.StateMachine;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character {
    public class ActorRandomMovement : State<Actor> {
        [SerializeField]
        private string _runAnimation = "run";

        [SerializeField]
        private string _idleAnimation = "idle";

        /// <summary>
        /// Seconds the state lasts before IsMovingDurationEnd turns true.
        /// </summary>
        [SerializeField]
        [Range(0f, 20f)]
        private float _movingDuration = 3f;

        /// <summary>
        /// Distance to the destination under which it counts as reached.
        /// </summary>
        [SerializeField]
        [Range(0.01f, 2f)]
        private float _reachDistance = 0.1f;

        private Vector3 _destination;
        private float _timer;
        private bool _reachTarget;

        public bool IsMovingDurationEnd {
            get { return _timer >= _movingDuration; }
        }

        public bool ReachTaget {
            get { return _reachTarget; }
        }

        public override void Enter() {
            base.Enter();
            _timer = 0f;
            _reachTarget = false;
            _destination = MathUtils.RandomPointInBound2D(machine.MovementEngine.MovementBound);
            _destination.z = 0f;
            machine.AnimationEngine.ChangeAnimation(_runAnimation, true);
        }

        public override void Execute() {
            base.Execute();
            _timer += Time.deltaTime;
            if (_reachTarget) {
                return;
            }

            Vector3 position = machine.CachedTransform.position;
            position.z = 0f;
            if (Vector3.SqrMagnitude(position - _destination) <= _reachDistance * _reachDistance) {
                _reachTarget = true;
                machine.MovementEngine.IsMoving = false;
                machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
                return;
            }

            machine.AnimationEngine.EnsureSetAnimation(_runAnimation, true);
            machine.MovementEngine.MoveTo(_destination);
        }

        public override void Exit() {
            base.Exit();
            machine.MovementEngine.IsMoving = false;
        }
    }
}
