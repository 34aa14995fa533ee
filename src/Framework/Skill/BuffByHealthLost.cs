/*
 * Raises an attribute modifier in steps as the caster loses health while the skill executes.
 * OnCasting adds the modifier and resets the step to -1. OnExecuting works out the current step on
 * every tick and rewrites the modifier's value when the step changes. OnExit removes the modifier.
 */
using TelraNor.Attributes;
using Framework.Attributes;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffByHealthLost : BaseSkill
    {
        [SerializeField]
        private ModifierData _mod;

        /// <summary>
        /// Increase 20% attack damage for every 20% health reduce
        /// Add _percentBuffAdd everytime health reach _healthPercentStep
        /// </summary>
        [SerializeField, Range(0, 1)]
        private float _percentBuffAdd;
        [SerializeField, Range(0, 1)]
        private float _healthPercentStep;

        private float _percentBuff;
        private int _currentStep;
        private int _prevStep;

        public ModifierData Mod
        {
            get
            {
                return _mod;
            }
        }

        public float PercentBuffAdd
        {
            get
            {
                return _percentBuff;
            }

            set
            {
                _percentBuffAdd = value;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // -1 marks the first tick, so OnExecuting sets the modifier value even when no health
            // has been lost.
            _prevStep = _currentStep = -1;
            Caster.Attribute.AddModifier(_mod.AttributeName, _mod.Modifier, null);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // Lost health divided by the step size, truncated: step 0.2 with health at 0.55 gives
            // 0.45 / 0.2 = 2.25, so step 2; with _percentBuffAdd 0.2 the modifier becomes 0.4.
            int step = (int)((1 - Caster.Health.CurrentHealthPercentage) / _healthPercentStep);

            if (_currentStep == -1)
            {
                _currentStep = _prevStep = step;

                _percentBuff = step * _percentBuffAdd;

                // Writes to the same modifier object that was added in OnCasting rather than
                // adding a new one.
                _mod.Modifier.Value = _percentBuff;
            }
            else if (_currentStep != step)
            {
                _prevStep = _currentStep;
                _currentStep = step;

                _percentBuff = step * _percentBuffAdd;

                _mod.Modifier.Value = _percentBuff;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.Attribute.RemoveModifier(_mod.AttributeName, _mod.Modifier);
        }
    }
}
