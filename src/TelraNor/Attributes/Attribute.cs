/*
 * A float stat whose current value is the base value run through an ordered list of modifiers and
 * then clamped to a min and max. Setting the base, adding modifiers or removing them calls
 * RecalculateValue, which first saves the previous base and value, then rebuilds the value from
 * scratch. Modifiers stay sorted by Order, so flat adds, grouped percentage adds and percentage
 * multipliers take effect in list order. After deserialization the modifier list always exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Attributes
{
    [Serializable]
    public class Attribute : ISerializationCallbackReceiver
    {
        [SerializeField]
        private float _baseValue;

        public float BaseValue
        {
            get { return _baseValue; }
            set
            {
                // The new base is clamped before the comparison, so a value that clamps to the
                // current base changes nothing and skips the recalculation.
                value = Mathf.Clamp(value, _minValue, _maxValue);
                if (_baseValue != value)
                {
                    float previousBase = _baseValue;
                    _baseValue = value;
                    RecalculateValue();
                    lastBaseValue = previousBase;
                }
            }

        }

        [SerializeField]
        protected float _value;

        [SerializeField]
        private float _minValue;

        [SerializeField]
        private float _maxValue = float.MaxValue;

        protected float lastBaseValue;
        protected float lastValue;

        [SerializeField]
        protected List<AttributeModifier> attributeModifiers = new List<AttributeModifier>();

        protected bool isDirty = true;

        public virtual float Value
        {
            get
            {
                return _value;
            }
        }

        public float LastValue
        {
            get
            {
                return lastValue;
            }
        }

        public float LastBaseValue
        {
            get
            {
                return lastBaseValue;
            }
        }

        /// <summary>
        /// Only the limit changes here; the base and value are not clamped to it until the next
        /// recalculation.
        /// </summary>
        public virtual void SetConstraintMin(float min)
        {
            _minValue = min;
        }

        public virtual void SetConstraintMax(float max)
        {
            _maxValue = max;
        }

        public virtual AttributeModifier GetModifier(int index)
        {
            return attributeModifiers[index];
        }

        public virtual void AddModifier(AttributeModifier mod)
        {
            isDirty = true;
            mod.Attribute = this;
            attributeModifiers.Add(mod);
            // List.Sort is not stable, so modifiers with equal Order may end up in any relative
            // order.
            attributeModifiers.Sort(CompareModifierOrder);
            RecalculateValue();
        }

        public virtual bool RemoveModifier(AttributeModifier mod)
        {
            if (attributeModifiers.Remove(mod))
            {
                mod.Attribute = null;
                isDirty = true;
                RecalculateValue();
                return true;
            }

            return false;
        }

        public virtual bool RemoveAllModifiersFromSource(object source)
        {
            bool found = false;
            // Walks backward so that RemoveAt does not shift the entries still to be visited; the
            // value is recalculated once, even when nothing matched.
            for (int i = attributeModifiers.Count - 1; i >= 0; i--)
            {
                // The == on object compares references, so only the same source instance matches.
                if (attributeModifiers[i].Source == source)
                {
                    attributeModifiers[i].Attribute = null;
                    isDirty = true;
                    found = true;
                    attributeModifiers.RemoveAt(i);
                }
            }

            RecalculateValue();

            return found;
        }

        public virtual int CountModifiersFromSource(object source)
        {
            int count = 0;
            for (int i = attributeModifiers.Count - 1; i >= 0; i--)
            {
                if (attributeModifiers[i].Source == source)
                {
                    count++;
                }
            }

            return count;
        }

        protected virtual int CompareModifierOrder(AttributeModifier a, AttributeModifier b)
        {
            if (a.Order < b.Order)
                return -1;
            else if (a.Order > b.Order)
                return 1;
            return 0;
        }

        protected virtual float CalculateFinalValue()
        {
            float finalValue = BaseValue;
            float sumPercentAdd = 0;

            for (int i = 0; i < attributeModifiers.Count; i++)
            {
                AttributeModifier mod = attributeModifiers[i];

                if (mod.Type == AttributeModType.Flat)
                {
                    finalValue += mod.Value;
                }
                else if (mod.Type == AttributeModType.PercentAdd)
                {
                    sumPercentAdd += mod.Value;

                    // Consecutive PercentAdd modifiers are summed and applied as one multiplier
                    // when their run ends. Example: base 10, Flat +5, PercentAdd 0.1 and 0.2, then
                    // PercentMult 0.5 gives 15 × 1.3 = 19.5, then 19.5 × 1.5 = 29.25.
                    if (i + 1 >= attributeModifiers.Count || attributeModifiers[i + 1].Type != AttributeModType.PercentAdd)
                    {
                        finalValue *= 1 + sumPercentAdd;
                        sumPercentAdd = 0;
                    }
                }
                else if (mod.Type == AttributeModType.PercentMult)
                {
                    finalValue *= 1 + mod.Value;
                }
            }

            // Rounds to four decimal places, so 29.2500003 becomes 29.25.
            return (float) Math.Round(finalValue, 4);
        }

        public void RecalculateValue()
        {
            lastBaseValue = _baseValue;
            lastValue = _value;
            // The list is created at construction and by OnAfterDeserialize; if it is ever null,
            // the value is the base alone.
            if(attributeModifiers != null)
            {
                _value = CalculateFinalValue();
            }
            else
            {
                _value = _baseValue;
            }

            // The final value is clamped after the modifiers run, so it never leaves the limits in
            // force at the time of this call.
            _value = Mathf.Clamp(_value, _minValue, _maxValue);
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            if(attributeModifiers == null)
            {
                attributeModifiers = new List<AttributeModifier>();
            }
        }
    }
}
