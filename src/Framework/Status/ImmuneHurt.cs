/*
 * Keeps the parent Actor out of the hurt state by clearing IsHurt at start and again on every
 * Execute, so a hurt set while running is undone the same frame.
 */
using UnityEngine;

namespace Framework.Status
{
    public class ImmuneHurt : BaseStatus
    {
        private Character.Actor _actor = null;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                _actor.IsHurt = false;
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                _actor.IsHurt = false;
            }
        }
    }
}
