/*
 * Reduces the damage the caster takes. While enabled, it listens for the begincal message and, on
 * a successful chance roll, cuts the damage source value by a fixed fraction before the damage is
 * calculated.
 */
using UnityEngine;

namespace Framework.Skill
{
    using Character;
    using Damage;
    using TelraNor.EventSystem;
    using TelraNor.Util;

    public class BlockingDamage : BaseSkill
    {
        [SerializeField]
        [Range( 0f, 1f)]
        private float _blockedChance;

        [SerializeField]
        [Range( 0f, 1f)]
        private float _blockedPercent;

        public float BlockedPercent
        {
            get
            {
                return _blockedPercent;
            }
            set
            {
                _blockedPercent = value;
            }
        }

        public float BlockedChance
        {
            get
            {
                return _blockedChance;
            }
            set
            {
                _blockedChance = value;
            }
        }

        public override void UnityEnable()
        {
            base.UnityEnable();

            // Subscribing on enable and unsubscribing on disable keeps a disabled skill from
            // changing damage.
            Messenger.AddListener<Actor, Actor, DamageSource, int>( "begincal", OnBeforeCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>( "begincal", OnBeforeCalculation);
        }

        private void OnBeforeCalculation( Actor attacker, Actor defender, DamageSource source, int skillId)
        {
            // Only hits against this skill's caster are affected, and a locked skill blocks
            // nothing.
            if( IsLocked || defender != Caster) return;

            if( MathUtils.RandomBoolean( _blockedChance))
            {

                float blockDamage = source.Value * BlockedPercent;
                // With a value of 100 and a BlockedPercent of 0.2, the block removes 20 and leaves
                // 80. The clamp keeps the result between 0 and the original value.
                source.Value = Mathf.Clamp( source.Value - blockDamage, 0, source.Value);
                
            }
        }

    }
}
