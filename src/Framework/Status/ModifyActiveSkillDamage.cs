/*
 * Adds a damage modifier to the DamageSource of the DamageDealer under each of the carrying
 * actor's skills with ids 0 to 2, and removes it again when the status ends. Skills with no
 * DamageDealer in their hierarchy are skipped.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using TelraNor.Attributes;
    using Framework.Skill;
    using Framework.Damage;

    public class ModifyActiveSkillDamage : BaseStatus
    {
        [SerializeField]
        private AttributeModifier _mod;

        private Actor _actor;
        
        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                // The bound is inclusive, so three skills are covered: ids 0, 1 and 2. The result
                // of GetSkillById is used without a null check, so each of these ids must resolve
                // to a skill.
                for (int i = 0; i <= 2; ++i)
                {
                    DamageDealer dd = _actor.SkillEngine.GetSkillById(i).GetComponentInChildren<DamageDealer>();

                    if (dd != null)
                    {
                        dd.DamageSource.AddModifier(_mod);
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                for (int i = 0; i <= 2; ++i)
                {
                    // The same three ids are visited as in StartStatus, so each modifier that was
                    // added is removed.
                    DamageDealer dd = _actor.SkillEngine.GetSkillById(i).GetComponentInChildren<DamageDealer>();

                    if (dd != null)
                    {
                        dd.DamageSource.RemoveModifier(_mod);
                    }
                }
            }
        }
    }
}
