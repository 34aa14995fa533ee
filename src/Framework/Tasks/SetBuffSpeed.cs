/*
 * Adds _mod to the caster's speed attribute and completes at once. The buff stays until RemoveBuff
 * is called, which removes that same modifier.
 */
using TelraNor.Attributes;
using UnityEngine;

namespace Framework.Tasks {
    public class SetBuffSpeed : SkillTask {
        [SerializeField]
        private AttributeModifier _mod;

        public override void Begin() {
            base.Begin();
            Caster.Attribute.AddModifier("speed", _mod);
            IsCompleted = true;
        }

        public void RemoveBuff() {
            Caster.Attribute.RemoveModifier("speed", _mod);
        }
    }
}
