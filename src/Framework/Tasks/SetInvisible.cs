/*
 * Fades the caster out of view or back into it and switches its collider to match. With _active,
 * the collider goes off immediately and alpha moves to _opacity. Without it, alpha returns to full
 * and the collider comes back only when the change is done. A nonzero _duration runs the change as
 * a LeanTween value tween whose completion completes the task. Interrupt cancels the tween and
 * applies the final state at once.
 */
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Tasks {
    public class SetInvisible : SkillTask {
        [SerializeField]
        private bool _active;
        [RangeAttribute(0, 10)]
        [SerializeField]
        private float _duration;
        [RangeAttribute(0, 1)]
        [HideConditional("_active", true)]
        [SerializeField]
        private float _opacity;
        /// <summary>
        /// Id of the running tween, kept so End and Interrupt can cancel it.
        /// </summary>
        private int _id;

        public override void Begin() {
            base.Begin();

            if (_active) {
                // The collider is turned off before any fading starts, so the caster stops
                // colliding for the whole fade-out.
                Caster.SetActiveCollider(false);
                if (_duration == 0) {
                    Caster.AnimationEngine.SkeletonAlpha = _opacity;
                    IsCompleted = true;
                } else {
                    float current = Caster.AnimationEngine.SkeletonAlpha;

                    _id = LeanTween.value(gameObject, current, _opacity, _duration).setOnUpdate((float value) => {
                        Caster.AnimationEngine.SkeletonAlpha = value;
                    }).setOnComplete(() => {
                        IsCompleted = true;
                    }).id;
                }
            } else {
                // A zero duration restores full alpha and the collider in a single step.
                if (_duration == 0) {
                    Caster.AnimationEngine.SkeletonAlpha = 1;
                    Caster.SetActiveCollider(true);
                    IsCompleted = true;
                } else {
                    float current = Caster.AnimationEngine.SkeletonAlpha;

                    _id = LeanTween.value(gameObject, current, 1, _duration).setOnUpdate((float value) => {
                        Caster.AnimationEngine.SkeletonAlpha = value;
                    }).setOnComplete(() => {
                        Caster.SetActiveCollider(true);
                        IsCompleted = true;
                    }).id;
                }
            }
        }

        public override void End() {
            base.End();
            LeanTween.cancel(_id);
        }

        public override void Interrupt() {
            base.Interrupt();
            LeanTween.cancel(_id);

            // Applies the end state of whichever direction _active selects, so an interrupted fade
            // never leaves alpha partway.
            if (_active) {
                Caster.SetActiveCollider(false);
                Caster.AnimationEngine.SkeletonAlpha = _opacity;
            } else {
                Caster.AnimationEngine.SkeletonAlpha = 1;
                Caster.SetActiveCollider(true);
            }

            IsCompleted = true;
        }
    }
}
