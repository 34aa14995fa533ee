/*
 * Adds a damage effect to a damage dealer for a while after the caster casts one of the watched
 * skills. The effect is removed once another skill has finished a set number of times. OnCastSkill
 * reacts to the global "cast" message, but only for this skill's own caster. OnExitAppliedSkill
 * counts exits of the applied skill through its exit event, and the two methods share _active and
 * _useCount. Listening begins in UnityEnable and the exit hook is attached in UnityStart, so both
 * must have run before the cycle works.
 */
using UnityEngine;
using Framework.Damage;
using TelraNor.EventSystem;

namespace Framework.Skill
{
    public class ApplyDamageEffectAfterUsingSkill : PassiveSkill
    {
        [SerializeField] private BaseSkill[] _monitorSkills;
        [SerializeField] private BaseSkill _appliedSkill;
        [SerializeField] private BaseDamageEffect _damageEffect;
        [SerializeField] private DamageDealer _appliedDamageDealer;
        [SerializeField, Range(1, 10)] private int _numberOfUse;

        /// <summary>
        /// True from the watched cast until the effect is removed; exits of the applied skill count
        /// only while it is set.
        /// </summary>
        private bool _active;
        private int _useCount;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Framework.Character.Actor, BaseSkill>("cast", OnCastSkill);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Framework.Character.Actor, BaseSkill>("cast", OnCastSkill);
        }

        public override void UnityStart()
        {
            base.UnityStart();
            _appliedSkill.OnExitEvent.AddListener(OnExitAppliedSkill);
        }

        void OnExitAppliedSkill()
        {
            if (_active)
            {
                _useCount++;
                // With _numberOfUse 3, the effect comes off on the third exit after activation,
                // and the counter returns to 0 for the next cycle.
                if (_useCount == _numberOfUse)
                {
                    _active = false;
                    _useCount = 0;
                    _appliedDamageDealer.RemoveEffect(_damageEffect);
                }
            }
        }

        void OnCastSkill(Framework.Character.Actor caster, BaseSkill skill)
        {
            if (caster != Caster)
                return;

            for (int i = 0; i < _monitorSkills.Length; i++)
            {
                BaseSkill monitorSkill = _monitorSkills[i];
                // While the effect is on, further watched casts are ignored, so the count is not
                // restarted until the effect has been removed.
                if (_active == false && monitorSkill == skill)
                {
                    _appliedDamageDealer.AddEffect(_damageEffect);
                    _active = true;
                    _useCount = 0;

                    break;
                }
            }
        }
    }
}
