/*
 * Sets the caster's Invincible flag to _invincible and completes at once. Interrupt applies the
 * same value and also completes.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class SetInvincible : SkillTask {
        [SerializeField]
        private bool _invincible;

        public override void Begin() {
            base.Begin();
            Caster.Health.Invincible = _invincible;
            IsCompleted = true;
        }

        public override void Interrupt() {
            base.Interrupt();
            Caster.Health.Invincible = _invincible;
            IsCompleted = true;
        }
    }
}
