/*
 * Makes the carrying actor run between random points inside its movement bound, with targeting and
 * player input switched off, whenever it is not hurt. StartStatus puts the actor in the idle
 * state, grants Taunt immunity, clears existing taunts and interrupts skills. Execute picks a new
 * destination once per second. End turns targeting and input back on, lifts the Taunt immunity and
 * returns the actor to its default state.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class Panic : BaseStatus
    {
        private Actor _actor;
        private Vector3 _currentDest;
        private float _changeDestTimer;
        private const float CHANGE_DESTINATION_PERIOD = 1f;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.ChangeState<ActorIdleState>();
                _actor.StatusEngine.SetImmune<Taunt>(true);
                _actor.StatusEngine.ClearStatuses<Taunt>(false);
                _actor.SkillEngine.InterrupAllSkills();

                // The first destination is picked here, so Execute has a target on its first tick.
                _currentDest = MathUtils.RandomPointInBound2D(_actor.MovementEngine.MovementBound);
                _changeDestTimer = 0f;
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                // While the actor is hurt, the whole block is skipped, including the timer. This
                // pauses the one-second re-pick until the actor is no longer hurt.
                if(!_actor.IsHurt)
                {
                    // Targeting and input are switched off again on every tick, which overrides
                    // anything that turns them back on during the panic.
                    _actor.TargetFinder.IsUpdatingTargetEnemy = false;
                    _actor.TargetFinder.CurrentTargetEnemy = null;
                    _actor.PlayerInput.Lock = true;

                    _changeDestTimer += Time.deltaTime;
                    _actor.AnimationEngine.ChangeAnimation("run", true);
                    _actor.MovementEngine.MoveTo(_currentDest);

                    // For example, at 60 frames per second the actor runs toward one point for
                    // about 60 ticks before a new point is picked.
                    if(_changeDestTimer >= CHANGE_DESTINATION_PERIOD)
                    {
                        _changeDestTimer = 0f;
                        _currentDest = MathUtils.RandomPointInBound2D(_actor.MovementEngine.MovementBound);
                    }
                }
            }
        }

		protected override void End()
        {
            base.End();
            if(_actor != null)
            {
                _actor.TargetFinder.IsUpdatingTargetEnemy = true;
                _actor.PlayerInput.Lock = false;
                _actor.StatusEngine.SetImmune<Taunt>(false);
                _actor.BackToDefaultState();
            }
        }
    }
}
