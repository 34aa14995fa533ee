/*
 * Adds a bonus to the caster's damage against bleeding enemies, chosen by how much health the
 * defender has left. OnBeginDamageCalculation listens for a message carrying attacker, defender
 * and damage source. It picks one WeakPointThreshold and registers its modifier as a temporary
 * attacker modifier on the defender's damage calculator.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using TelraNor.EventSystem;
using System;
using UnityEngine;

namespace Framework.Skill
{
    public class WeakPoint : BaseSkill
    {
        [Serializable]
        public class WeakPointThreshold
        {
            [SerializeField]
            [Range(0, 1)]
            private float _healthThreshold;

            [SerializeField]
            private ModifierData _modData;

            public float HealthThreshold { get { return _healthThreshold; } }
            public ModifierData ModData { get { return _modData; } }
        }

        [SerializeField]
        private WeakPointThreshold[] _weakPointThresholds;

        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginDamageCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginDamageCalculation);
        }

        private void OnBeginDamageCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId)
        {
            if (IsLocked || attacker != Caster || defender == null || !defender.StatusEngine.HasStatus<Bleeding>())
            {
                return;
            }

            // Element 0 is the fallback, so the array needs at least one entry.
            WeakPointThreshold selectedThreshold = _weakPointThresholds[0];

            for (int i = 1; i < _weakPointThresholds.Length; i++)
            {
                // Entries are read as descending health bands: with thresholds 1.0, 0.5 and 0.25,
                // health 0.3 picks index 1, health 0.1 picks index 2 and health 0.7 keeps index 0.
                if (defender.Health.CurrentHealthPercentage <= _weakPointThresholds[i].HealthThreshold && (i == _weakPointThresholds.Length - 1 || defender.Health.CurrentHealthPercentage >= _weakPointThresholds[i + 1].HealthThreshold))
                {
                    selectedThreshold = _weakPointThresholds[i];
                }
            }

            defender.DamageCalculator.AddAttackerTemporaryModifier(selectedThreshold.ModData.AttributeName, selectedThreshold.ModData.Modifier);
        }

        public WeakPointThreshold GetThreshold(int index)
        {
            // There is no bounds check, so index must lie within the threshold array.
            return _weakPointThresholds[index];
        }
    }
}
