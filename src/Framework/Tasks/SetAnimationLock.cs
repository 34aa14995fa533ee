/*
 * Sets the caster's animation lock to _lock and completes at once. Interrupt applies the same
 * value, so the lock is set either way.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class SetAnimationLock : SkillTask {
        [SerializeField]
        private bool _lock;

        public override void Begin() {
            base.Begin();
            Caster.AnimationEngine.Lock = _lock;
            IsCompleted = true;
        }

        public override void Interrupt() {
            base.Interrupt();
            Caster.AnimationEngine.Lock = _lock;
        }
    }
}
