/*
 * Pauses the cooldown timer of every active skill on the parent Actor that is cooling down when
 * the status starts. At End, every active skill reporting IsCooldowning has its timer switched
 * back on.
 */
using Framework.Character;
using Framework.Skill;

namespace Framework.Status
{
    public class Break : CompositeStatus
    {
        private Actor _actor;

        /// <summary>
        /// Only skills already cooling at start are paused; cooldowns that begin later run
        /// normally.
        /// </summary>
        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                foreach (var skill in _actor.SkillEngine.ActiveSkills)
                {
                    if (skill.IsCooldowning)
                    {
                        skill.SetActiveCooldownTimer(false);
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                foreach (BaseSkill skill in _actor.SkillEngine.ActiveSkills)
                {
                    if (skill.IsCooldowning)
                    {
                        skill.SetActiveCooldownTimer(true);
                    }
                }
            }
        }
    }
}
