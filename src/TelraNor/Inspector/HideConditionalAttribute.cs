/*
 * Marks a field shown in the inspector only under a condition on another field: a bool field
 * having the given value (true when not given), or an int or enum field having one of the given
 * values. It carries the condition and nothing more.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class HideConditionalAttribute : PropertyAttribute
    {
        public HideConditionalAttribute(string conditionalSourceField)
            : this(conditionalSourceField, true)
        {
        }

        public HideConditionalAttribute(string conditionalSourceField, bool visibleValue)
        {
            ConditionalSourceField = conditionalSourceField;
            VisibleValue = visibleValue;
            VisibleValues = new int[0];
        }

        public HideConditionalAttribute(string conditionalSourceField, params int[] visibleValues)
        {
            ConditionalSourceField = conditionalSourceField;
            VisibleValue = true;
            VisibleValues = visibleValues ?? new int[0];
        }

        public string ConditionalSourceField { get; private set; }

        public bool VisibleValue { get; private set; }

        public int[] VisibleValues { get; private set; }
    }
}
