/*
 * Makes the parent Actor invincible while running. StartStatus sets Health.Invincible, and Execute
 * sets it again every frame so it is restored if cleared elsewhere. End turns it off.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Status
{
    public class Invincible : BaseStatus
    {
        private Actor _actor = null;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if (_actor != null)
            {
                _actor.Health.Invincible = true;
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                _actor.Health.Invincible = true;
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.Health.Invincible = false;
            }
        }
    }
}
