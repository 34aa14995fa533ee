/*
 * When the status starts, grants the carrying actor Taunt immunity and clears all its negative
 * statuses once. End only lifts the Taunt immunity, so negative statuses added while this status
 * runs are not cleared.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;

    public class Purity : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if(_actor != null)
            {
                _actor.StatusEngine.SetImmune<Taunt>(true);
                _actor.StatusEngine.ClearAllNegativeStatuses(false);
            }
        }

        protected override void End()
        {
            base.End();

            if(_actor != null)
            {
                _actor.StatusEngine.SetImmune<Taunt>(false);
            }
        }
    }
}
