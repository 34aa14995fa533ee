/*
 * Follows a Target transform with hysteresis: it runs toward the target until within _radius. It
 * then idles and resumes only after at least one second of idling and once the target has moved
 * back outside the radius.
 */
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character {
    public class ActorFollowState : State<Actor> {
        public Transform Target;

        [SerializeField]
        [Range(0,10.0f)]
        private float _radius;

        private bool _stop;
        private float _stopTimer;

        public override void Enter() {
            base.Enter();
            _stop = false;
            _stopTimer = 0.0f;
        }

        public override void Exit() {
            base.Exit();
        }

        public override void Execute() {
            base.Execute();
            
            if(Target != null) {
                // Squared distances avoid a square root; with _radius 2 the limit is 4, so a
                // target 3 units away (9) counts as outside.
                float sqrDist = Vector3.SqrMagnitude(Target.position - machine.CachedTransform.position);

                if(!_stop) {
                    machine.AnimationEngine.ChangeAnimation("run", true);
                    machine.MovementEngine.MoveTo(Target.position);
                    if(sqrDist <= _radius * _radius) {
                        _stop = true;
                    }
                } else {
                    machine.AnimationEngine.ChangeAnimation("idle", true);
                    // The timer only accumulates while stopped and is reset when following
                    // resumes or the state is entered.
                    _stopTimer += Time.deltaTime;

                    if(_stopTimer >= 1.0f && sqrDist > _radius * _radius) {
                        _stop = false;
                        _stopTimer = 0.0f;
                    }
                }
            }
        }
    }
}
