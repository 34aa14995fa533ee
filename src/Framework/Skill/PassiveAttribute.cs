/*
 * Applies a fixed set of attribute modifiers for as long as this passive is active. OnCasting adds
 * each entry to the caster, OnExit removes the same modifier instances, and a null array is
 * skipped in both.
 */
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class PassiveAttribute : PassiveSkill
    {
        [SerializeField]
        ModifierData[] _mods;
        public ModifierData[] Mods { get { return _mods; } }

        protected override void OnCasting()
        {
            base.OnCasting();


            if (_mods != null)
            {
                foreach (var modifier in _mods)
                {
                    // Added with a null source, unlike skills that pass themselves as the source.
                    Caster.Attribute.AddModifier(modifier.AttributeName, modifier.Modifier, null);
                }
            }

        }

        protected override void OnExit()
        {
            base.OnExit();
            if (_mods != null)
            {
                foreach (var modifier in _mods)
                {
                    Caster.Attribute.RemoveModifier(modifier.AttributeName, modifier.Modifier);
                }
            }
        }
    }
}
