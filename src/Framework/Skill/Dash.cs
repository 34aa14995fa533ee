/*
 * Moves the caster a fixed distance along its movement direction, or its facing direction when
 * idle, either by sliding at _speed or by teleporting, and stops short of the first obstacle.
 * OnCasting computes the destination; movement starts at once when no event name is set, otherwise
 * when the Spine event reaches OnDash. OnExecuting drives the slide and an optional hit animation
 * after striking an obstacle. OnExit releases the player input lock set in OnCasting and returns
 * to idle and the default state.
 */
using Framework.Character;
using TelraNor.Inspector;

using Spine;
using Spine.Unity.Modules;
using UnityEngine;

namespace Framework.Skill
{
    public class Dash : BaseSkill
    {
        [SerializeField]
        private float _distance;
        /// <summary>
        /// True teleports on the animation event and ends when the casting animation completes;
        /// _speed is used only when this is false.
        /// </summary>
        [SerializeField]
        private bool _blink;
        [SerializeField]
        [HideConditional("_blink", false)]
        private float _speed;
        /// <summary>
        /// Spine event that starts the movement. When empty, OnCasting sets _startDash directly.
        /// </summary>
        [SerializeField]
        private string _eventName;
        [SerializeField]
        private SkeletonGhost _ghostEffect;
        [SerializeField]
        private string _hitAnimation;

        private Vector3 _destination, _startingPos;
        private MovementEngine _movementEngine;
        /// <summary>
        /// One slot, so LinecastNonAlloc reports only the first obstacle without allocating.
        /// </summary>
        private RaycastHit2D[] _hits;

        private bool _hitObstacle, _startDash, _startHitAnimation;

        private EventData _dashEventData;

        public float Distance { get { return _distance; } }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _movementEngine = Caster.GetComponent<MovementEngine>();
            _hits = new RaycastHit2D[1];
        }

        public override void UnityStart()
        {
            base.UnityStart();
            // Looked up once; without a match the handler is never subscribed and OnDash never
            // runs.
            _dashEventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_dashEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnDash);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            _startHitAnimation = _startDash = false;
            Caster.PlayerInput.Lock = true;
            _startingPos = Caster.CachedTransform.position;
            Vector3 dashPos = Caster.CachedTransform.position;
            // Moving uses CurrentDirection and standing uses FacingDirection. IsMoving is cleared
            // afterwards so normal movement doesn't compete with the dash.
            if (Caster.MovementEngine.IsMoving)
            {
                dashPos += Caster.MovementEngine.CurrentDirection * _distance;
            }
            else
            {
                dashPos += Caster.MovementEngine.FacingDirection * _distance;
            }
            Caster.MovementEngine.IsMoving = false;
            //check for obstacle between target position and caster
            dashPos = Caster.MovementEngine.Bound(dashPos);
            int hitCount = Physics2D.LinecastNonAlloc(_startingPos, dashPos, _hits, Caster.MovementEngine.ObstacleMask);
            if (hitCount > 0)
            {
                Vector3 hit = _hits[0].point;
                Vector3 direction = Vector3.Normalize(hit - _startingPos);
                // Stops half the caster's width before the hit point. Example: start (0,0), hit
                // (5,0) and width 1 give a destination of (4.5,0).
                dashPos = hit - direction * Caster.Width / 2f;
                _hitObstacle = true;
            }
            else
            {
                _hitObstacle = false;
            }

            // Bounded again because the pull-back can leave the limits.
            dashPos = Caster.MovementEngine.Bound(dashPos);


            _destination = dashPos;


            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = true;
            }
            if (!_eventName.IsNotEmpty())
            {
                _startDash = true;
            }
            DarkTonic.MasterAudio.MasterAudio.PlaySound("CharacterSound", 1f, null, 0f, "Dash", null, false, false);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            // For a blink, execution ends once the casting animation is set and complete.
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation))
            {
                if (_blink)
                {
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        IsExecuting = false;
                    }
                }
            }
            if (_startDash)
            {
                if (!_blink)
                {
                    if (!_startHitAnimation)
                    {
                        // The slide ends when MoveTo returns false or the caster is within 0.0001
                        // of the destination. After an obstacle, the hit animation plays instead
                        // of ending.
                        bool result = _movementEngine.MoveTo(_destination, _speed);
                        if (!result || Caster.CachedTransform.position.Compare(_destination, 0.0001))
                        {
                            if (_hitObstacle)
                            {
                                _startHitAnimation = true;
                            }
                            else
                            {
                                IsExecuting = false;
                            }
                        }
                    }
                }

            }
            if (_startHitAnimation)
            {
                // If the hit animation can't be set, execution ends at once; the ghost trail is
                // turned off while it plays.
                if (Caster.AnimationEngine.EnsureSetAnimation(_hitAnimation))
                {
                    if (_ghostEffect != null)
                    {
                        _ghostEffect.enabled = false;
                    }
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        IsExecuting = false;
                    }
                }
                else
                {
                    IsExecuting = false;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = false;
            }
            Caster.PlayerInput.Lock = false;
            Caster.AnimationEngine.ChangeAnimation("idle");
            Caster.BackToDefaultState();
        }

        private void OnDash(TrackEntry trackEntry, Spine.Event e)
        {
            // Filters out calls while locked, events other than the dash event, and events fired
            // outside the casting animation.
            if (IsLocked || _dashEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
            {
                return;
            }

            if (_blink)
            {
                // A blink moves instantly. A hit animation follows an obstacle only if a hit
                // animation name is set.
                Caster.MovementEngine.Teleport(_destination);
                if (_hitObstacle)
                {
                    if (_hitAnimation.IsNotEmpty())
                    {
                        _startHitAnimation = true;
                    }
                }
            }
            else
            {
                _startDash = true;
            }
        }



    }
}
