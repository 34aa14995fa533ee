/*
 * Locks the parent Actor's skills while running: StartStatus calls SetLockSkill with -1 and true,
 * and End calls it with -1 and false so the two calls match.
 */
using UnityEngine;

namespace Framework.Status
{
    public class Disarm : BaseStatus
    {
        private Character.Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            if(_actor != null)
            {
                _actor.SkillEngine.SetLockSkill(-1, true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.SkillEngine.SetLockSkill(-1, false);
            }
        }
    }
}
