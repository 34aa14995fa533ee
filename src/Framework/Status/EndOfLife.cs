/*
 * Kills the parent Actor when the status ends: End turns off invincibility first and then sets
 * current health to zero.
 */
using UnityEngine;

namespace Framework.Status
{
    public class EndOfLife : BaseStatus
    {
        private Character.Actor _actor = null;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Character.Actor>();
        }

        protected override void End()
        {
            base.End();
            if(_actor != null)
            {
                _actor.Health.Invincible = false;
                _actor.Health.CurrentHealth = 0;
            }
        }
    }
}
