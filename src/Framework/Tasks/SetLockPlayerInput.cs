/*
 * Sets the caster's player input lock to _lock and completes at once, but only while that input is
 * active. An inactive input is left alone on both Begin and Interrupt.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class SetLockPlayerInput : SkillTask {
        [SerializeField]
        private bool _lock;

        public override void Begin() {
            base.Begin();
            if (Caster.PlayerInput.Active) {
                Caster.PlayerInput.Lock = _lock;
            }
            IsCompleted = true;
        }

        public override void Interrupt() {
            base.Interrupt();
            if (Caster.PlayerInput.Active) {
                Caster.PlayerInput.Lock = _lock;
            }
        }
    }
}
