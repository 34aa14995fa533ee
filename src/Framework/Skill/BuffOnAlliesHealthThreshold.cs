/*
 * Buffs the caster in proportion to how many in-sight allies are at or below a health fraction.
 * OnCasting records the starting value of each modifier. OnExecuting counts low-health allies on
 * every tick and sets each modifier to its recorded value times that count. RemoveBuff takes the
 * modifiers off and restores the recorded values, either when no ally is low or when the skill
 * exits.
 */
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnAlliesHealthThreshold : BaseSkill
    {
        [SerializeField, Range(0, 1)]
        private float _allyHealthThreshold;
        [SerializeField]
        private ModifierData[] _modData;

        private bool _active;
        private int _currentBuffStack;
        private float[] _baseModValues;

        public ModifierData[] ModifierData
        {
            get
            {
                return _modData;
            }
        }
        protected override void OnCasting()
        {
            base.OnCasting();

            // The snapshot must be taken before any scaling; values are overwritten with
            // multiples, so scaling from the current value would compound.
            _baseModValues = new float[_modData.Length];
            for (int i = 0; i < _baseModValues.Length; i++)
            {
                _baseModValues[i] = _modData[i].Modifier.Value;
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            int num = 0;
            for (int i = 0; i < Caster.TargetFinder.InSightAllies.Count; i++)
            {
                var ally = Caster.TargetFinder.InSightAllies[i];
                if (ally != null && ally.Health != null)
                {
                    if (ally.Health.CurrentHealthPercentage <= _allyHealthThreshold)
                    {
                        num += 1;
                    }
                }
            }

            // Updates only when the count changes: base 0.1 with three low allies gives 0.3, and a
            // drop to one ally gives 0.1.
            if (num > 0 && num != _currentBuffStack)
            {
                _currentBuffStack = num;

                for (int i = 0; i < _baseModValues.Length; i++)
                {
                    // Modifiers are added only on the first stack; later changes just rewrite
                    // their values.
                    if (!_active)
                    {
                        Caster.Attribute.AddModifier(_modData[i].AttributeName, _modData[i].Modifier, this);
                    }

                    _modData[i].Modifier.Value = _baseModValues[i] * num;
                }

                _active = true;
            }

            if (num == 0 && _active)
            {
                RemoveBuff();
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (_active)
            {
                RemoveBuff();
            }
        }

        private void RemoveBuff()
        {
            _active = false;
            _currentBuffStack = 0;

            for (int i = 0; i < _baseModValues.Length; i++)
            {
                Caster.Attribute.RemoveModifier(_modData[i].AttributeName, _modData[i].Modifier);
                // Restoring the recorded values leaves the modifiers unscaled for the snapshot
                // taken at the next cast.
                _modData[i].Modifier.Value = _baseModValues[i];
            }
        }
    }
}
