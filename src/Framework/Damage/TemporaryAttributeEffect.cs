/*
 * On every Apply, pushes the configured modifiers into the defender's damage calculator as
 * temporary attacker-side and defender-side modifiers. It adds no chance roll or health check of
 * its own. Awake sets ApplyingOrder to BEFORE.
 */
using Framework.Attributes;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Damage
{
    public class TemporaryAttributeEffect : BaseDamageEffect
    {
        [SerializeField]
        private ModifierData[] _attackerTemp;
        [SerializeField]
        private ModifierData[] _defenderTemp;
        /// <summary>
        /// Returns the arrays themselves, so callers that change them also change what Apply adds.
        /// </summary>
        public ModifierData[] AttackerMods { get { return _attackerTemp; } }
        public ModifierData[] DefenderMods { get { return _defenderTemp; } }



        private void Awake()
        {
            ApplyingOrder = HitApplyingOrder.BEFORE;

        }


        public override void Apply(Framework.Character.Actor attacker, Framework.Character.Actor defender)
        {

            // A null array is skipped and an empty one adds nothing. Attacker-side modifiers are
            // also added through the defender's DamageCalculator.
            if (_attackerTemp != null)
            {
                foreach (ModifierData data in _attackerTemp)
                {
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
