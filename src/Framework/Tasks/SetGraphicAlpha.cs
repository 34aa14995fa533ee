/*
 * Changes the caster's skeleton alpha to _opacity. With a _duration of 0 the change is instant;
 * otherwise a LeanTween value tween runs and completes the task when it finishes. End cancels the
 * tween, and Interrupt cancels it and jumps straight to the target opacity.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class SetGraphicAlpha : SkillTask {
        [RangeAttribute(0, 10)]
        [SerializeField]
        private float _duration;
        [RangeAttribute(0, 1)]
        [SerializeField]
        private float _opacity;
        /// <summary>
        /// Id of the running tween, kept so End and Interrupt can cancel it.
        /// </summary>
        private int _id;

        public override void Begin() {
            base.Begin();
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
        }

        public override void End() {
            base.End();
            LeanTween.cancel(_id);
        }

        public override void Interrupt() {
            base.Interrupt();
            LeanTween.cancel(_id);
            Caster.AnimationEngine.SkeletonAlpha = _opacity;
            IsCompleted = true;
        }
    }
}
