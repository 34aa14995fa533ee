/*
 * Teleports the caster next to its current target enemy, in front of it or behind it, and blocks
 * the caster's movement while the task runs. Without an event name, the jump happens in Begin.
 * Otherwise it waits for the named Spine event, subscribed in UnityStart, to fire while _animation
 * plays. Run completes once that animation has been set and finished; Begin completes at once when
 * there is neither event nor animation. End lifts the movement block unless a status tagged
 * BLOCK_MOVEMENT is still present.
 */
using UnityEngine;
using Spine;
using Framework.Tasks;
using Framework.Status;
using TelraNor.Util;
using Framework.Character;

namespace Framework.Skill {
    public class TeleporNextToEnemy : SkillTask {
        /// <summary>
        /// Play animation.
        /// </summary>
        [SerializeField]
        private string _animation;
        /// <summary>
        /// True places the caster at the target's front position; false places it at the rear
        /// position.
        /// </summary>
        [SerializeField]
        private bool _front = true;
         /// <summary>
        /// Watch trackentry event from animation.
        /// If empty then teleport to target immediately
        /// </summary>
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private bool _lookAtTarget;
        /// <summary>
        /// The target at the moment of the jump, re-read on every teleport.
        /// </summary>
        private Actor _target;
        /// <summary>
        /// This one is defined in the animation
        /// </summary>
        private EventData _eventData;

        public override void UnityStart() {
            base.UnityStart();
            if (_eventName.IsNotEmpty()) {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.SubcribeEvent(OnTeleport);
            }
        }

        public override void Begin() {
            base.Begin();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;
            // Only the path without an event jumps here; with an event name set, OnTeleport does
            // it later.
            if (!_eventName.IsNotEmpty()) {
                Teleport();
                if (!_animation.IsNotEmpty()) {
                    IsCompleted = true;
                }
            }
        }

        public override void Run() {
            base.Run();
            if (_animation.IsNotEmpty()) {
                if (Caster.AnimationEngine.EnsureSetAnimation(_animation)) {
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete) {
                        IsCompleted = true;
                    }
                }
            }
        }

        public override void End() {
            base.End();
            // The movement block stays on while a status with that tag holds it, so ending the
            // task does not free a caster that is still meant to be stopped.
            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT)) {
                Caster.MovementEngine.BlockMovement = false;
            }
        }

        private void Teleport() {
            _target = Caster.TargetFinder.CurrentTargetEnemy;
            if (_target != null) {
                // Offsets by half the caster's width along the target's facing direction: forward
                // from the front point, or backward from the rear point. For example, width 2
                // facing (1,0,0) lands 1 unit ahead of FrontPosition.
                Caster.MovementEngine.Teleport(_front ? (_target.FrontPosition + _target.MovementEngine.FacingDirection * Caster.Width / 2) : (_target.RearPosition - _target.MovementEngine.FacingDirection * Caster.Width / 2));
                if (_lookAtTarget) {
                    Caster.MovementEngine.LookAt(_target.CachedTransform.position);
                }
            }
        }

        private void OnTeleport(TrackEntry trackEntry, Spine.Event e) {
            // Ignores other events and the same event raised by other animations, so only this
            // task's animation triggers the jump.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
                return;
            Teleport();
        }
    }
}
