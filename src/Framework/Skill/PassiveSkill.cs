/*
 * Makes a skill self-casting and passive: UnityAwake marks it auto-cast, passive and non-blocking
 * for other skills, UnityStart casts it once, and every cooldown completion casts it again only if
 * Cooldown is above zero.
 */
namespace Framework.Skill
{
    public class PassiveSkill : BaseSkill
    {
        public override void UnityAwake()
        {
            base.UnityAwake();
            AutoCast = true;
            IsPassive = true;
            LockOtherSkill = false;
        }

        public override void UnityStart()
        {
            base.UnityStart();
            Cast();
        }

        protected override void OnCooldownComplete()
        {
            base.OnCooldownComplete();
            if (Cooldown > 0)
            {
                Cast();
            }
        }
    }
}
