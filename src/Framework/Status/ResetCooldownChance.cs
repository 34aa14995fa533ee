/*
 * While the component is enabled and the status has started, each cast of a skill with id 0 to 2
 * by the carrying actor has a _chance probability of being flagged to cast without cooldown.
 * Chance exposes _chance so it can be changed at runtime.
 */
using UnityEngine;

namespace Framework.Status
{
    using Framework.Character;
    using Framework.Skill;
    using TelraNor.EventSystem;
    using TelraNor.Util;

    public class ResetCooldownChance : BaseStatus
    {
        [SerializeField]
        [Range(0f, 1f)]
        private float _chance;

        private Actor _actor;

        public float Chance
        {
            get
            {
                return _chance;
            }

            set
            {
                _chance = value;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            Messenger.AddListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Messenger.RemoveListener<Actor, BaseSkill>("cast", OnCastSkill);
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
        }

        private void OnCastSkill(Actor actor, BaseSkill skill)
        {
            // Only skill ids 0, 1 and 2 qualify. Before StartStatus has run, _actor is null and
            // every cast is ignored.
            if(_actor == null || actor != _actor || skill.Id < 0 || skill.Id > 2)
            {
                return;
            }

            // For example, with _chance 0.3 about 3 in 10 qualifying casts get the flag.
            if(MathUtils.RandomBoolean(_chance))
            {
                // This class only ever sets the flag to true.
                skill.CastNoCooldown = true;
            }
        }
    }
}
