/*
 * Adds one cooldown modifier to every active skill of the carrying actor when the status starts,
 * and removes it from every active skill when it ends.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using TelraNor.Attributes;
    using Framework.Skill;

    public class ModifyActiveSkillCooldown : BaseStatus
    {
        [SerializeField]
        private AttributeModifier _mod;

        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();
            // Tagging the modifier with this status as its source ties each added copy back to
            // this status.
            _mod.Source = this;
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                foreach(BaseSkill skill in _actor.SkillEngine.ActiveSkills)
                {
                    skill.AddCooldownModifier(_mod);
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // ActiveSkills is read again here. The same _mod instance is passed, so each
                // removal matches what StartStatus added to a skill that is still in the list.
                foreach (BaseSkill skill in _actor.SkillEngine.ActiveSkills)
                {
                    skill.RemoveCooldownModifier(_mod);
                }
            }
        }
    }
}
