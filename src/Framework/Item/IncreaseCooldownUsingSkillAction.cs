/*
 * Item action that listens for every "cast" message and, for casts by the actor it was applied to,
 * lengthens that skill's current cooldown by a share of its default cooldown.
 */
using UnityEngine;
using Framework.Skill;
using TelraNor.EventSystem;
using Framework.Character;

namespace Framework.Item
{
    /// <summary>
    /// Increase the current cooldown of a skill each time the actor casts it
    /// </summary>
    public class IncreaseCooldownUsingSkillAction : BaseItemAction
    {
        [SerializeField]
        private float _percentage;
        private Actor _actor;

        private void OnEnable()
        {
            Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        public override void Apply(Actor actor)
        {
            _actor = actor;
        }

        private void OnCastSkill(Actor caster, BaseSkill skill)
        {
            if (_actor == null || caster != _actor)
                return;
            // Example: with a default cooldown of 10 and _percentage 0.2, each cast adds 2 to the
            // current cooldown.
            skill.Cooldown += _actor.SkillEngine.GetDefaultCooldown(skill.Id) * _percentage;
        }
    }
}
