/*
 * Makes the parent Actor's StatusEngine immune to statuses with the configured tag. StartStatus
 * sets the immunity, Execute sets it again every frame, and End clears it.
 */
using UnityEngine;

namespace Framework.Status
{
    public class ImmuneStatusTag : BaseStatus
    {
        [SerializeField]
        private StatusTag _tag;

        private Character.Actor _actor;
        
        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                _actor.StatusEngine.SetImmune(_tag, true);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                _actor.StatusEngine.SetImmune(_tag, true);
            }
        }

        protected override void End()
        {
            base.End();

            if(_actor != null)
            {
                // Clears immunity for the tag regardless of other statuses that also set it.
                _actor.StatusEngine.SetImmune(_tag, false);
            }
        }
    }
}
