/*
 * Adds temporary attacker-side and defender-side modifiers to the defender's damage calculator,
 * but only when the defender's health percentage is at or below a threshold. Awake sets
 * ApplyingOrder to BEFORE.
 */
using Framework.Attributes;
using Framework.Character;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Damage
{
    public class TempAttributeHealthThreshold : BaseDamageEffect
    {
        [SerializeField]
        [RangeAttribute(0f, 1f)]
        private float _healthPercentageThreshold;
        [SerializeField]
        private ModifierData[] _attackerTemp;
        [SerializeField]
        private ModifierData[] _defenderTemp;


        private void Awake()
        {
            ApplyingOrder = HitApplyingOrder.BEFORE;
        }


        public override void Apply(Actor attacker, Actor defender)
        {
            if (defender.Health.CurrentHealthPercentage > _healthPercentageThreshold)
                return;

            if (_attackerTemp != null)
            {
                foreach (ModifierData data in _attackerTemp)
                {
                    // Both lists go to defender.DamageCalculator, including the attacker-side
                    // ones.
                    defender.DamageCalculator.AddAttackerTemporaryModifier(data.AttributeName, data.Modifier);
                }
            }


            if (_defenderTemp != null)
            {
                foreach (ModifierData data in _defenderTemp)
                {
                    defender.DamageCalculator.AddDefenderTemporaryModifier(data.AttributeName, data.Modifier);
                }
            }

        }
    }
}
