/*
 * Status that adds no effect of its own: start and end only run the BaseStatus behaviour.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Util;
using UnityEngine;

namespace Framework.Status
{
    public class ChangeAllAttributes : BaseStatus
    {
        public override void StartStatus()
        {
            base.StartStatus();
        }

        protected override void End()
        {
            base.End();
        }
    }
}
