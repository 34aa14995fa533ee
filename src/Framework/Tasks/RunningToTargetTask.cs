/*
 * Moves the caster toward its current target enemy on each Run tick, with a speed modifier that
 * Begin adds and End or Interrupt removes. While the horizontal gap is larger than _range, the
 * caster walks straight at the target's position. Once within range, it picks a spot beside the
 * target: it either lines up _aimPoint with the target's vertical span or settles on a row near
 * the target's y. The task completes when that spot is reached, when movement is blocked, or right
 * away on entering range if _completeIfInRange is set. Without a target it requests a forced
 * interrupt, unless it follows or AI is off.
 */
using Framework.Attributes;
using Framework.Character;
using UnityEngine;

namespace Framework.Tasks {
    public class RunningToTargetTask : SkillTask {
        [SerializeField]
        private Transform _aimPoint;
        [SerializeField]
        private string _movingAnimation;
        [SerializeField]
        private bool _loopAnimation = true;
        [SerializeField]
        private bool _follow;
        [SerializeField]
        private float _range;
        [SerializeField]
        private bool _completeIfInRange;
        [SerializeField]
        private float _offsetY;
        /// <summary>
        /// Upper bound of the random vertical offset drawn in Begin. In the branch without an aim
        /// point, it is also the gap below which the caster keeps its own y instead of moving to
        /// the target's row.
        /// </summary>
        [RangeAttribute(0, 10)]
        [SerializeField]
        private float _yRandomOffset = 0.5f;
        [SerializeField]
        private ModifierData _speedMod;

        /// <summary>
        /// Set once the caster is in place; while it is true, Run skips all movement for the rest
        /// of this execution.
        /// </summary>
        private bool _reachTarget;
        /// <summary>
        /// Vertical offset for this run, drawn in Begin from whichever half of [-_yRandomOffset,
        /// _yRandomOffset] matches the caster's side of y = 0.
        /// </summary>
        private float _currentOffsetY;
        /// <summary>
        /// Height of _aimPoint above the caster's pivot, measured once in UnityAwake so the aim
        /// point can be lined up with the target later.
        /// </summary>
        private float _aimHeight;
        private Vector3 _dest;

        /// <summary>
        /// _aimHeight comes from the pose at this moment; it does not change if the aim point later
        /// moves relative to the caster.
        /// </summary>
        public override void UnityAwake() {
            base.UnityAwake();

            if (_aimPoint != null) {
                _aimHeight = _aimPoint.position.y - Caster.CachedTransform.position.y;
            }
        }

        public override void Begin() {
            base.Begin();
            _reachTarget = false;
            // A caster at or above y = 0 gets a non-negative offset, and one below gets a
            // non-positive one. For example, y = -2 with _yRandomOffset 0.5 draws from [-0.5, 0].
            if (Caster.CachedTransform.position.y >= 0) {
                _currentOffsetY = Random.Range(0, _yRandomOffset);
            } else {
                _currentOffsetY = Random.Range(-_yRandomOffset, 0);
            }
            // Paired with RemoveModifier in End and Interrupt, which must remove the same
            // attribute name and modifier that are added here.
            Caster.Attribute.AddModifier(_speedMod.AttributeName, _speedMod.Modifier);
        }

        public override void End() {
            base.End();
            // Stops the walk and returns the caster to the idle animation, however the run ended.
            Caster.MovementEngine.IsMoving = false;
            Caster.AnimationEngine.ChangeAnimation("idle");

            if (Caster != null) {
                Caster.Attribute.RemoveModifier(_speedMod.AttributeName, _speedMod.Modifier);
            }
        }

        public override void Interrupt() {
            base.Interrupt();
            Caster.MovementEngine.IsMoving = false;
            Caster.AnimationEngine.ChangeAnimation("idle");

            if (Caster != null) {
                Caster.Attribute.RemoveModifier(_speedMod.AttributeName, _speedMod.Modifier);
            }
            IsCompleted = true;
        }

        public override void Run() {
            base.Run();

            // A movement lock ends the task immediately instead of leaving it waiting.
            if (Caster.MovementEngine.BlockMovement) {
                IsCompleted = true;
                return;
            }

            Actor currentTargetEnemy = Caster.TargetFinder.CurrentTargetEnemy;
            if (currentTargetEnemy != null) {
                Vector3 targetPosition = currentTargetEnemy.CachedTransform.position;
                Vector3 casterPosition = Caster.CachedTransform.position;

                if (!_reachTarget) {

                    if (_movingAnimation.IsNotEmpty()) {
                        Caster.AnimationEngine.ChangeAnimation(_movingAnimation, _loopAnimation);
                        // Playback rate follows the caster's scale_speed attribute, so the run
                        // cycle speeds up and slows down with that value.
                        Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_speed");
                    }

                    // Only an AI-driven caster turns to face the target here.
                    if (Caster.EnableAI) {
                        Caster.MovementEngine.LookAt(targetPosition);
                    }

                    var movementBound = Caster.MovementEngine.MovementBound;
                    Vector3 dir = targetPosition - casterPosition;
                    // Range is tested on the x gap alone, so a large y gap alone never keeps the
                    // caster out of range.
                    float absDistance = Mathf.Abs(dir.x);
                    dir.z = 0;
                    if (absDistance <= _range) {
                        if (_completeIfInRange) {
                            IsCompleted = true;
                            return;
                        }
                        // The destination starts at the caster's own position, and only the axes
                        // set below change.
                        _dest = casterPosition;
                        if (_aimPoint != null) {
                            // Sets the caster's y so its aim point sits _offsetY below the
                            // target's top edge: target y plus Height, minus the aim point's
                            // height above the pivot.
                            _dest.y = targetPosition.y + currentTargetEnemy.Height - _aimHeight - _offsetY;
                            // A caster on the right stands _range to the target's right, unless
                            // that spot is at or past XHigh and the caster is within its own width
                            // of the target; then it switches to the left. Example: target x 9,
                            // range 2, XHigh 10, caster x 9.5, width 1 gives 11 >= 10 and 0.5 <=
                            // 1, so destination x is 7.
                            if (casterPosition.x >= targetPosition.x) {
                                float nextPosition = targetPosition.x + _range;
                                if (nextPosition >= movementBound.XHigh && absDistance <= Caster.Width) {
                                    _dest.x = targetPosition.x - _range;
                                } else {
                                    _dest.x = targetPosition.x + _range;
                                }
                            } else {
                                // Mirror case for a caster left of the target: it falls back to
                                // the right side when the left spot is at or beyond XLow.
                                float nextPosition = targetPosition.x - _range;
                                if (nextPosition <= movementBound.XLow && absDistance <= Caster.Width) {
                                    _dest.x = targetPosition.x + _range;
                                } else {
                                    _dest.x = targetPosition.x - _range;
                                }
                            }
                            Caster.MovementEngine.MoveTo(_dest);

                            // Completes only once the aim point lies strictly between the target's
                            // base and its top (base plus Height); until then, later Run calls
                            // keep moving.
                            float aimPositionY = _aimPoint.position.y;

                            if (aimPositionY > targetPosition.y && aimPositionY < targetPosition.y + currentTargetEnemy.Height) {
                                _reachTarget = true;
                                IsCompleted = true;
                                return;
                            }
                        } else {

                            // A caster already within _yRandomOffset of the target's row keeps its
                            // y; one farther away heads for the target's y plus the drawn offset.
                            // Example: target y 1, caster y 3, offset 0.3, limit 0.5 gives a gap
                            // of 2 >= 0.5, so destination y is 1.3.
                            if (_yRandomOffset > 0) {
                                float currentOffsetY = Mathf.Abs(Caster.CachedTransform.position.y - targetPosition.y);
                                if (currentOffsetY >= _yRandomOffset) {
                                    _dest.y = targetPosition.y + _currentOffsetY;
                                } else {
                                    _dest.y = Caster.CachedTransform.position.y;
                                }
                            } else {
                                // With no random offset, the destination row is the target's y
                                // plus the fixed _offsetY.
                                _dest.y = targetPosition.y + _offsetY;
                            }


                            Caster.MovementEngine.MoveTo(_dest);
                            // Without _follow, the task ends once the caster's y roughly matches
                            // the destination. With _follow, it keeps tracking until something
                            // else ends it or movement is blocked.
                            if (!_follow) {
                                if (Mathf.Approximately(Caster.CachedTransform.position.y, _dest.y)) {
                                    _reachTarget = true;
                                    IsCompleted = true;
                                }
                            }
                        }
                    } else {
                        // Out of range: the caster heads straight for the target's full position,
                        // y included.
                        Caster.MovementEngine.MoveTo(targetPosition);
                    }
                }
            } else {
                // Losing the target ends an AI-driven, non-following run through
                // ForceInterruptTask; any other run keeps ticking until a target appears.
                if (!_follow && Caster.EnableAI) {
                    ForceInterruptTask = true;
                }
            }
        }
    }
}
