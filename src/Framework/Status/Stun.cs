/*
 * Stuns the parent Actor for the status duration: its skills are interrupted and locked, it stops
 * and cannot move, its input is locked and its state machine is parked in the empty state while
 * the stun animation plays. End lifts the locks and sends the actor back to its default state.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class Stun : BaseStatus
    {
        [SerializeField]
        private string _animation = "stun";

        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.SkillEngine.InterrupAllSkills();
                _actor.SkillEngine.IsLocked = true;
                _actor.MovementEngine.IsMoving = false;
                _actor.MovementEngine.BlockMovement = true;
                _actor.ChangeToEmptyState();
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                _actor.SkillEngine.IsLocked = true;
                _actor.MovementEngine.IsMoving = false;
                _actor.MovementEngine.BlockMovement = true;
                _actor.PlayerInput.Lock = true;
                if (_actor.AnimationEngine.HasAnimation(_animation))
                {
                    _actor.AnimationEngine.ChangeAnimation(_animation, true);
                }
                else
                {
                    _actor.AnimationEngine.ChangeAnimation("idle", true);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.SkillEngine.IsLocked = false;
                _actor.MovementEngine.BlockMovement = false;
                if (_actor.PlayerInput.Active)
                {
                    _actor.PlayerInput.Lock = false;
                }
                if (!_actor.Die)
                {
                    _actor.BackToDefaultState();
                }
            }
        }
    }
}
