/*
 * Forces the carrier's IHealth out of invincibility while the status runs, and puts back the value
 * it had at start.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class RemoveInvincible : BaseStatus
    {
        private IHealth _health;
        private bool _wasInvincible;
        
        public override void StartStatus()
        {
            base.StartStatus();
            _health = GetComponentInParent<IHealth>();

            if(_health != null)
            {
                _wasInvincible = _health.Invincible;
                _health.Invincible = false;
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_health != null)
            {
                // The flag is cleared on every tick, so anything that sets it during the status is
                // undone on the next frame.
                _health.Invincible = false;
            }
        }

        protected override void End()
        {
            base.End();
            if(_health != null)
            {
                // The value saved at start is restored, which overwrites any change made by other
                // code while the status ran.
                _health.Invincible = _wasInvincible;
            }
        }
    }
}
