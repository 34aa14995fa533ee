/*
 * Summon skill that puts the boss into its IsInSkill4 phase while casting and makes it invincible
 * once minions are summoned during execution. When all minions have died it drops invincibility
 * and sets the flags that make the boss vulnerable and queue a forced skill 2 in BazusMechanic.
 */
namespace Framework.Skill
{
    using Framework.Character;
    using Spine;
    using Spine.Unity;
    using UnityEngine;

    public class BazusSummon : Summon
    {
        private BazusActor _bazus;

        public BazusSummon()
        {
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            this._bazus = this.Caster as BazusActor;
            // The caster is cached here so AllMinionDie can update it later; this requires the
            // caster to be a BazusActor.
            this._bazus.IsInSkill4 = true;
        }

        protected override void OnSummon(TrackEntry trackEntry, Spine.Event e)
        {
            base.OnSummon(trackEntry, e);

            // Invincibility is applied only if the skill is still executing when the summon event
            // arrives.
            if (IsExecuting)
            {
                this.Caster.Health.Invincible = true;
            }
        }

        protected override void AllMinionDie()
        {
            base.AllMinionDie();
            // Invincibility is removed even if the cached boss reference is null.
            this.Caster.Health.Invincible = false;

            if(this._bazus != null)
            {
                this._bazus.IsInSkill4 = false;
                this._bazus.Vulnerable = true;
                // With IsInSkill4 cleared, BazusMechanic's next free Decide call takes the
                // WaitForCastingSkill2 branch.
                this._bazus.WaitForCastingSkill2 = true;
            }
        }
    }
}
