/*
 * Runs the actor into the fight on its first entry. It picks a point ahead inside the movement
 * bound and runs there, then plays a brake animation while sliding a little further, then hands
 * over to the next state. Movement-bound clamping is off for the run and restored on Exit. Exit
 * marks the state as used, so later entries pass straight through until Reset. A hit on this actor
 * while the state is active also cuts the run short.
 */
using TelraNor.StateMachine;
using TelraNor.Util;
using Spine.Unity;
using TypeReferences;
using UnityEngine;

namespace Framework.Character
{
    public class FastRunEngagementState : State<Actor>
    {
        [SerializeField, ClassExtends(typeof(State))]
        private ClassTypeReference _nextState;

        [SerializeField, SpineAnimation(fallbackToTextField = true)]
        private string _runAnim;

        [SerializeField, SpineAnimation(fallbackToTextField = true)]
        private string _brakeAnim;

        /// <summary>
        /// Target of the current leg. It moves on by two actor widths when braking begins.
        /// </summary>
        private Vector3 _dest;
        private bool _engaged;
        private bool _brake;

        protected override void Awake()
        {
            base.Awake();
            TelraNor.EventSystem.Messenger.AddListener<Actor, int, int>("hit", OnHit);
        }

        private void OnDestroy()
        {
            TelraNor.EventSystem.Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
        }

        public override void Enter()
        {
            base.Enter();
            // Once engaged, re-entry passes straight to the next state.
            if (_engaged)
            {
                machine.ChangeState(_nextState.Type);
                return;
            }
            machine.MovementEngine.UsingMovementBound = false;
            Bound2D bound = machine.MovementEngine.MovementBound;
            machine.MovementEngine.LookAt(bound.Center);
            Vector3 pos = machine.CachedTransform.position;
            pos = MathUtils.Bound2D(pos, bound, 0f, 0f, 0f, 0f);
            // For example, a bound 10 units wide gives a run of 0 to 5 units in the facing
            // direction, starting from the position pulled inside the bound.
            float dist = UnityEngine.Random.Range(0f, bound.Width / 2f);
            _dest = pos;
            _dest.x += dist * machine.MovementEngine.DirectionSign;
        }

        public override void Execute()
        {
            base.Execute();
            if (_brake == false)
            {
                machine.AnimationEngine.ChangeAnimation(_runAnim, true);
                machine.MovementEngine.MoveTo(_dest);
                Vector3 pos = machine.CachedTransform.position;
                // Arrival is a comparison with a 0.0001 tolerance. The destination then moves two
                // widths further on, so width 1 with sign -1 moves it 2 units left.
                if (pos.Compare(_dest, 0.0001))
                {
                    _dest.x += machine.Width * 2 * machine.MovementEngine.DirectionSign;
                    _brake = true;
                }
            }
            else
            {
                machine.AnimationEngine.ChangeAnimation(_brakeAnim, true);
                machine.MovementEngine.MoveTo(_dest);
                if (machine.CachedTransform.position.Compare(_dest, 0.0001))
                {
                    machine.ChangeState(_nextState.Type);
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            _engaged = true;
            machine.MovementEngine.UsingMovementBound = true;
        }

        /// <summary>
        /// Clears both flags so the next entry runs again; Exit leaves _brake set.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            _engaged = false;
            _brake = false;
        }

        private void OnHit(Actor attacker, int id, int skillId)
        {
            // Ignores hits on other objects and hits while this state is inactive.
            if (id != gameObject.GetInstanceID() || !isActive)
            {
                return;
            }
            machine.ChangeState(_nextState.Type);
        }
    }
}
