/*
 * Roots the carrying actor in place. It plays the shackle's own Spine animation, grants immunity
 * to Panic and Taunt, clears existing Panic and Taunt statuses, and locks skills. Execute sets
 * normal time scale, locked input, static and blocked movement, and the looping "kk" animation
 * again on every tick. End releases movement, skills and both immunities, unlocks input only when
 * the player input is active, and returns the actor to its default state.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using Spine.Unity;

    public class Shackle : BaseStatus
    {
        private Actor _actor;
        private SkeletonAnimation _anim;
        private float _timer;

        protected override void Awake()
        {
            base.Awake();

            // The SkeletonAnimation is found under this status object, so it drives the shackle's
            // visual rather than the actor's.
            _anim = GetComponentInChildren<SkeletonAnimation>();
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                if (_anim != null)
                {
                    // "animation" plays once on track 0. A delayed LeanTween call then switches to
                    // a looping "idle" after a fixed delay that is not read from the clip.
                    _anim.state.SetAnimation(0, "animation", false);
                    LeanTween.
                        delayedCall(0.667f,
                        () => {
                            _anim.state.SetAnimation(0, "idle", true);
                        });
                }

                _actor.StatusEngine.SetImmune<Panic>(true);
                _actor.StatusEngine.SetImmune<Taunt>(true);
                _actor.StatusEngine.ClearStatuses<Panic>(false);
                _actor.StatusEngine.ClearStatuses<Taunt>(false);

                _actor.SkillEngine.IsLocked = true;
                _actor.SkillEngine.InterrupAllSkills();
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                // These values are set on every tick, so other systems cannot bring back speed,
                // input or movement during the shackle.
                _actor.AnimationEngine.TimeScale = 1f;
                _actor.PlayerInput.Lock = true;
                _actor.MovementEngine.Static = true;
                _actor.MovementEngine.IsMoving = false;
                _actor.MovementEngine.BlockMovement = true;

                _actor.AnimationEngine.ForceChangeAnimation("kk", true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.MovementEngine.Static = false;
                _actor.MovementEngine.BlockMovement = false;
                // Input is unlocked only when PlayerInput is Active; otherwise its Lock stays as
                // it is.
                if (_actor.PlayerInput.Active)
                {
                    _actor.PlayerInput.Lock = false;
                }

                _actor.SkillEngine.IsLocked = false;
                _actor.StatusEngine.SetImmune<Panic>(false);
                _actor.StatusEngine.SetImmune<Taunt>(false);

                _actor.BackToDefaultState();
            }
        }
    }
}
