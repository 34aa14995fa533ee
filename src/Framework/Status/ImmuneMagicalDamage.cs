/*
 * Makes the parent Actor immune to magical damage while running, by turning the DamageCalculator's
 * MAGIC immunity on in StartStatus and off in End.
 */
using UnityEngine;
using Framework.Damage;

namespace Framework.Status
{
    public class ImmuneMagicalDamage : BaseStatus
    {
        private Character.Actor _actor = null;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, true);
            }
        }

        protected override void End()
        {
            base.End();
            
            if(_actor != null)
            {
                // Turns MAGIC immunity off outright, regardless of any other status that also set
                // it.
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, false);
            }
        }
    }
}
