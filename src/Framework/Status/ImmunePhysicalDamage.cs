/*
 * Makes the parent Actor immune to physical damage while running, by turning the
 * DamageCalculator's PHYSICAL immunity on in StartStatus and off in End.
 */
using UnityEngine;
using Framework.Damage;

namespace Framework.Status
{
    public class ImmunePhysicalDamage : BaseStatus
    {
        private Character.Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.PHYSICAL, true);                
            }
        }

        protected override void End()
        {
            base.End();
            
            if(_actor != null)
            {
                // Turns PHYSICAL immunity off outright, regardless of any other status that also
                // set it.
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.PHYSICAL, false);
            }
        }
    }
}
