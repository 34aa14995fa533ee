/*
 * Makes the parent Actor's StatusEngine immune to one status class, chosen in the inspector as a
 * subclass of BaseStatus. StartStatus sets the immunity, Execute sets it again every frame, and
 * End clears it.
 */
using UnityEngine;
using TypeReferences;

namespace Framework.Status
{
    public class ImmuneStatusType : BaseStatus
    {
        [SerializeField, ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _type = null;

        private Character.Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                // The ClassTypeReference is cast to System.Type, and the engine receives that type
                // on each of the three calls.
                _actor.StatusEngine.SetImmune((System.Type)_type, true);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_actor != null)
            {
                _actor.StatusEngine.SetImmune((System.Type)_type, true);
            }
        }

        protected override void End()
        {
            base.End();

            if(_actor != null)
            {
                _actor.StatusEngine.SetImmune((System.Type)_type, false);
            }
        }
    }
}
