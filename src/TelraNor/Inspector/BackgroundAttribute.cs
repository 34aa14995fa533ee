/*
 * Gives a field a background colour in the inspector; it carries the colour.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class BackgroundAttribute : PropertyAttribute
    {
        public BackgroundAttribute(ColorEnum color)
        {
            Color = color;
        }

        public ColorEnum Color { get; private set; }
    }
}
