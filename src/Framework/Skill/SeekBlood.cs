/*
 * Boosts the caster's hits on bleeding targets. While enabled, it listens for begincal, and when
 * the caster attacks a defender that has a Bleeding status, it adds a temporary damage buff and
 * armor debuff to that defender's damage calculation. Every _critPeriod-th such hit also adds a
 * crit buff.
 */
using UnityEngine;

namespace Framework.Skill
{
    using Attributes;
    using Character;
    using Damage;
    using TelraNor.EventSystem;
    using Status;
    

    public class SeekBlood : BaseSkill
    {
        [SerializeField]
        private ModifierData _armorDebuff;

        [SerializeField]
        private ModifierData _damageBuff;

        [SerializeField]
        private ModifierData _critBuff;

        private int _critCount;

        [SerializeField]
        [Range( 0, 10)]
        private int _critPeriod = 4;

        public ModifierData ArmorDebuff
        {
            get
            {
                return _armorDebuff;
            }
        }

        public ModifierData DamageBuff
        {
            get
            {
                return _damageBuff;
            }
        }
        

        public override void UnityEnable()
        {
            base.UnityEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>( "begincal", OnBeginDamageCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>( "begincal", OnBeginDamageCalculation);
        }

        private void OnBeginDamageCalculation( Actor attacker, Actor defender, 
            DamageSource damageSource, int skillId)
        {
            // A null defender, a target without Bleeding, a different attacker or a locked skill
            // leaves the calculation untouched.
            if( IsLocked || attacker != Caster || defender == null 
                    || !defender.StatusEngine.HasStatus<Bleeding>()) return;

            defender.DamageCalculator.AddAttackerTemporaryModifier( 
                _damageBuff.AttributeName, _damageBuff.Modifier);

            defender.DamageCalculator.AddDefenderTemporaryModifier(
                _armorDebuff.AttributeName, _armorDebuff.Modifier);

            // The counter is shared across all targets rather than kept per defender. With a
            // period of 4, the fourth qualifying hit on any bleeding enemy gets the crit buff, and
            // the count restarts.
            _critCount ++;
            if( _critCount == _critPeriod)
            {
                _critCount = 0;

                defender.DamageCalculator.AddAttackerTemporaryModifier( 
                    _critBuff.AttributeName, _critBuff.Modifier);
            }
        }
    }
}
