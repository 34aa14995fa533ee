/*
 * Adds a temporary attacker modifier to damage calculations when the caster attacks, reacting to
 * the global "begincal" message rather than to casting. The listener is registered in UnityEnable
 * and removed in UnityDisable. Apart from IsLocked, it does not depend on the skill executing. A
 * hit qualifies only if the defender has the required status type and, when enabled, passes the
 * health threshold test.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnAttack : BaseSkill
    {
        [SerializeField]
        private bool _usingHealthThreshold;
        [SerializeField, HideConditional("_usingHealthThreshold", true)]
        private float _healthThreshold = 1f;
        [SerializeField, HideConditional("_usingHealthThreshold", true)]
        private bool _aboveThreshold;
        [SerializeField]
        [ClassExtends(typeof(BaseStatus))]
        private ClassTypeReference _requiredStatus;

        [SerializeField]
        private ModifierData _buff;

        public ModifierData BuffData
        {
            get
            {
                return _buff;
            }
        }

        public override void UnityEnable()
        {
            base.UnityEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        void OnBeginCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId)
        {
            if (IsLocked || attacker != Caster || defender == null)
                return;

            // With no required status type set, every defender passes this check.
            if (_requiredStatus != null && !defender.StatusEngine.HasStatus(_requiredStatus))
                return;

            // With _aboveThreshold, the buff applies when the defender's health fraction is at
            // least the threshold; otherwise it applies when the fraction is at most the
            // threshold. Health exactly at the threshold passes both tests, and a defender without
            // Health passes either way. Example: threshold 0.5 with _aboveThreshold set skips a
            // defender at 0.4.
            if (_usingHealthThreshold)
            {
                if (_aboveThreshold)
                {
                    if (defender.Health != null && defender.Health.CurrentHealthPercentage < _healthThreshold)
                    {
                        return;
                    }
                }
                else
                {
                    if (defender.Health != null && defender.Health.CurrentHealthPercentage > _healthThreshold)
                    {
                        return;
                    }
                }
            }

            defender.DamageCalculator.AddAttackerTemporaryModifier(_buff.AttributeName, _buff.Modifier);
        }
    }
}
