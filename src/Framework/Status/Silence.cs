/*
 * Silences the parent Actor for the status duration: the skill it is casting is interrupted and
 * the skill engine locks its active skills (ids 0 to 2) until the status ends; the normal attack
 * stays usable.
 */
namespace Framework.Status
{
    using Framework.Character;

    public class Silence : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.SkillEngine.InteruptCurrentSkill();
                _actor.SkillEngine.SetSilence(true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.SkillEngine.SetSilence(false);
            }
        }
    }
}
