/*
 * Draws a button in the inspector that calls a method of the component: it carries the button's
 * label, the method's name and whether the field itself stays hidden.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class ButtonAttribute : PropertyAttribute
    {
        public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable = false)
        {
            ButtonText = buttonText;
            ButtonFunction = buttonFunction;
            HideVariable = hideVariable;
        }

        public string ButtonText { get; private set; }

        public string ButtonFunction { get; private set; }

        public bool HideVariable { get; private set; }
    }
}
