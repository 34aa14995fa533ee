/*
 * Each time the caster begins a damage calculation ("begincal"), replaces this skill's modifiers
 * on the defender with the configured set. It listens from enable to disable.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Skill
{
    public class DebuffOnAttack : BaseSkill
    {
        [SerializeField]
        private ModifierData[] _modData;
        public ModifierData[] ModeData { get { return _modData; } }

        public override void UnityEnable()
        {
            base.UnityEnable();


            Messenger.AddListener<Actor, Actor, DamageSource, int> ("begincal", OnBeginCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        private void OnBeginCalculation(Actor attacker, Actor defender, DamageSource source, int skillId)
        {

            if (attacker != Caster)
                return;
            // Removing first stops repeated hits from stacking the debuff. The modifiers stay on
            // the defender after the hit, since nothing here removes them later.
            defender.Attribute.RemoveModifiersFromSource(this);
            foreach (ModifierData dat in _modData)
            {
                defender.Attribute.AddModifier(dat.AttributeName, dat.Modifier, this);
            }



        }
    }
}
