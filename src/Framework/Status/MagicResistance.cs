/*
 * While running, makes the carrying actor immune to MAGIC damage and sets its status engine to
 * ignore negative statuses.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using Framework.Damage;

    public class MagicResistance : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            // If no Actor is found above this object, the status runs without any effect.
            if (_actor != null)
            {
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, true);
                _actor.StatusEngine.IgnoreNegativeStatus = true;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Both flags are set to false, not back to their earlier values, so ending this
                // status also clears the same settings if another source applied them.
                _actor.DamageCalculator.SetImmuneDamageType(DamageType.MAGIC, false);
                _actor.StatusEngine.IgnoreNegativeStatus = false;
            }

        }
    }
}
