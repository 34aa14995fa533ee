/*
 * Moves the caster either to a random point inside its movement bound or to a fixed destination,
 * with an offset added in both cases. With no event name, the move happens immediately in Begin.
 * Otherwise it happens when the named Spine event fires while the configured animation plays.
 * Movement is stopped and blocked for the task's lifetime. The task completes at once only when
 * both the event name and the animation are empty. Otherwise it completes when the animation
 * finishes.
 */
using Framework.Character;
using Framework.Status;
using TelraNor.Util;
using Spine;
using UnityEngine;

namespace Framework.Tasks
{
    public class ActorRandomTeleportTask : SkillTask
    {
        [SerializeField]
        private string _animation;
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private Vector3 _destination;
        [SerializeField]
        private Vector3 _offset;
        [SerializeField]
        private Bound2D _bound;
        [SerializeField]
        private bool _randomPosition = true;

        /// <summary>
        /// Resolved once in UnityStart and compared by reference against incoming events.
        /// </summary>
        private EventData _eventData;

        public override void UnityStart()
        {
            base.UnityStart();
            // The event must exist on the caster's animation data at UnityStart.
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.SubcribeEvent(OnTeleport);
            }
        }

        public override void Begin()
        {
            base.Begin();

            Caster.MovementEngine.IsMoving = false;
            // Released in End unless a BLOCK_MOVEMENT status still holds it.
            Caster.MovementEngine.BlockMovement = true;

            if (!_eventName.IsNotEmpty())
            {
                Teleport();
                if (!_animation.IsNotEmpty())
                {
                    IsCompleted = true;
                }
            }
        }

        public override void End()
        {
            base.End();

            if (!Caster.StatusEngine.HasStatusWithTag(StatusTag.BLOCK_MOVEMENT))
            {
                Caster.MovementEngine.BlockMovement = false;
            }
        }

        public override void Run()
        {
            base.Run();

            if (_animation.IsNotEmpty())
            {
                Caster.AnimationEngine.ChangeAnimation(_animation, false);
                if (Caster.AnimationEngine.IsPlaying(_animation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsCompleted = true;
                }
            }
        }

        private void Teleport()
        {
            if (_randomPosition)
            {
                // The random result overwrites the serialized destination, so the field keeps the
                // last random point.
                _destination = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
            }
            Caster.CachedTransform.position = _destination + _offset;
        }

        private void OnTeleport(TrackEntry trackEntry, Spine.Event e)
        {
            // Ignores other events and events fired while a different animation is playing.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation))
                return;

            Teleport();
        }
    }
}
