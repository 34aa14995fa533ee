/*
 * Sets the caster's BlockMovement flag to _lock and completes at once. Interrupt applies the same
 * value, so the flag is set even if the task is cut short.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class SetLockMovement : SkillTask {
        [SerializeField]
        private bool _lock;

        public override void Begin() {
            base.Begin();
            Caster.MovementEngine.BlockMovement = _lock;
            IsCompleted = true;
        }

        public override void Interrupt() {
            base.Interrupt();
            Caster.MovementEngine.BlockMovement = _lock;
        }
    }
}
