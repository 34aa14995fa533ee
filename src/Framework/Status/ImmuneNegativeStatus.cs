/*
 * Shields the parent Actor from negative statuses. StartStatus sets the engine's
 * IgnoreNegativeStatus flag and clears those already applied. Execute sets the flag again each
 * frame, and End turns it off.
 */
using UnityEngine;

namespace Framework.Status
{
    public class ImmuneNegativeStatus : BaseStatus
    {
        private Character.Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                _actor.StatusEngine.IgnoreNegativeStatus = true;
                // Clearing after setting the flag removes negative statuses that were applied
                // before this one started.
                _actor.StatusEngine.ClearAllNegativeStatuses(false);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                _actor.StatusEngine.IgnoreNegativeStatus = true;
            }
        }

        protected override void End()
        {
            base.End();

            if(_actor != null)
            {
                _actor.StatusEngine.IgnoreNegativeStatus = false;
            }
        }
    }
}
