/*
 * Switches the carrying actor to the "rage" animation set while the status runs, and back to its
 * default set at End.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class Rage : BaseStatus
    {
        private Actor _actor;
        
        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if(_actor != null)
            {
                _actor.AnimationEngine.ChangeAnimationSet("rage");
            }
        }

        protected override void End()
        {
            if(_actor != null)
            {
                _actor.AnimationEngine.ChangeToDefaultAnimationSet();
            }
        }
    }
}
