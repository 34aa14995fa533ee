/*
 * Sets the caster's current health to the configured value, from 0 to 10000, and completes
 * immediately.
 */
using UnityEngine;

namespace Framework.Tasks {
    public class SetCurrentHealth : SkillTask {
        [RangeAttribute(0,10000)]
        [SerializeField]
        private float _value;

        public override void Begin() {
            base.Begin();
            Caster.Health.CurrentHealth = _value;
            IsCompleted = true;
        }
    }
}
