/*
 * State that sends the actor running to a home actor. It returns to the default state once the
 * actor is within a set radius of home, or at once if there is no home. Entering interrupts all
 * skills and starts a cooldown. The component's own Update counts that cooldown every frame,
 * whether or not the state is active, until IsCoodowning turns false.
 */
using UnityEngine;
using TelraNor.StateMachine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorComeHomeState : State<Actor>
    {
        [SerializeField] private Actor _homeActor;
        [SerializeField, Range(0, 20)] private float _cooldown; // measure in seconds
        [SerializeField, Range(0, 10)] private float _interruptRadius = 3f; // if the actor comes this distance, the actor leave the state imediately
        private bool _reachTarget;
        private float _cooldownTimer;
        private Vector3 _dest;

        #region Properties
        public Actor Home { get { return _homeActor; } set { _homeActor = value; } }

        /// <summary>
        /// Determines if this instance is coodowning. This prevents the actor to go back to the same place, again and again.
        /// </summary>
        /// <value><c>true</c> if is coodowning; otherwise, <c>false</c>.</value>
        public bool IsCoodowning { get; set; }
        #endregion
        #region Base Class
        public override void Enter() {
            base.Enter();
            machine.SkillEngine.InterrupAllSkills();
            // The timer restarts on every entry, so each visit gets a full cooldown.
            _cooldownTimer = 0f;
            IsCoodowning = true;
        }
        public override void Execute() {
            base.Execute();
            if (_homeActor != null) {
                machine.AnimationEngine.ChangeAnimation("run", true);
                // The move target is refreshed every frame, so the actor follows a home that
                // moves.
                machine.MovementEngine.MoveTo(_homeActor.CachedTransform.position);
                var dsqr = (_homeActor.CachedTransform.position - machine.CachedTransform.position).sqrMagnitude;
                // Comparing squared distances avoids a square root: a radius of 3 is checked
                // against 9.
                if (dsqr <= _interruptRadius * _interruptRadius) {
                    machine.BackToDefaultState();
                }
            } else {                
                machine.BackToDefaultState();
            }
        }
        public override void Exit() {
            base.Exit();
            if (_homeActor != null) {
                // Turns the graphic along the vector from home to the actor, so the actor faces
                // away from home.
                machine.MovementEngine.SyncGraphicDirection(machine.CachedTransform.position - _homeActor.CachedTransform.position);
            }
        }
        #endregion
        #region Coodown
        void Update() {
            if (IsCoodowning) {
                _cooldownTimer += Time.deltaTime;
                // With a cooldown of 0 the flag clears on the first Update after Enter.
                if (_cooldownTimer >= _cooldown) {
                    IsCoodowning = false;
                }
            }
        }
        #endregion
    }
}
