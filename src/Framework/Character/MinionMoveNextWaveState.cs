/*
 * A minion state for following its master to a new area. A message naming the master turns off
 * bound clamping, copies the master's movement bound and targets the bound's center. The handler
 * does not switch states. While the state executes, the minion runs toward that point each frame,
 * and after enough time inside the bound it returns to the default state. Exit turns bounding back
 * on and plays idle.
 */
namespace Framework.Character
{
    using TelraNor.EventSystem;
    using TelraNor.StateMachine;
    using UnityEngine;

    public class MinionMoveNextWaveState : State<Actor>
    {
        private Minion _minion = null;
        private Vector3 _dest;
        /// <summary>
        /// Set by the message handler and cleared in Exit. This class never reads it.
        /// </summary>
        [HideInInspector] public bool IsMovingNextWave = false;
        /// <summary>
        /// Time spent inside the bound during this state, reset on Enter. Leaving the bound pauses
        /// it but does not reset it: with a delay of 2, 1.5 s inside, then out, then 0.5 s inside
        /// triggers the return.
        /// </summary>
        private float _timer = 0;

        [SerializeField][Range(0f, 10f)] private float _delayBackToDefault = 2f; // After this period of time, minion returns to default state

        #region Unity Events
        private void OnEnable()
        {
            // Registered only while the component is enabled, so a disabled state ignores the
            // message.
            Messenger.AddListener<Actor>("smnw", OnStartMovingNextWave);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor>("smnw", OnStartMovingNextWave);
        }
        #endregion

        public override void Initialize()
        {
            base.Initialize();
            // The Minion on the same GameObject. While it is null, the handler ignores every
            // message.
            _minion = GetComponent<Minion>();
        }

        public override void Enter()
        {
            base.Enter();
            _timer = 0;
        }

        public override void Exit()
        {
            base.Exit();
            IsMovingNextWave = false;
            // Bounding is switched back on, so later moves are clamped to the bound copied from
            // the master.
            machine.MovementEngine.UsingMovementBound = true;
            machine.AnimationEngine.ChangeAnimation("idle", true);
        }

        public override void Execute()
        {
            base.Execute();

            machine.AnimationEngine.ChangeAnimation("run", true);
            // The handler turned UsingMovementBound off, so an engine derived from
            // BaseMovementEngine does not clamp this move to the bound.
            machine.MovementEngine.MoveTo(_dest);

            // The check uses the master's bound, which was copied into this engine's
            // MovementBound.
            if (machine.MovementEngine.MovementBound.Contains(machine.CachedTransform.position))
            {
                _timer += Time.deltaTime;
                if (_timer >= _delayBackToDefault)
                {
                    machine.BackToDefaultState();
                }
            }
        }

        private void OnStartMovingNextWave(Actor actor)
        {
            // Only messages naming this minion's own master are handled. Any other actor is
            // ignored.
            if (_minion == null || actor == null || actor != _minion.Master)
                return;
         
            IsMovingNextWave = true;
            machine.MovementEngine.UsingMovementBound = false;
            machine.MovementEngine.MovementBound.Copy(actor.MovementEngine.MovementBound);
            // The destination is the center of the master's bound, not the master's position.
            _dest = actor.MovementEngine.MovementBound.Center;
        }
    }
}
