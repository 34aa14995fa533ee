/*
 * A header above a field in the inspector: its text, style, alignment, text colour and
 * background colour.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class ComplexHeaderAttribute : PropertyAttribute
    {
        public ComplexHeaderAttribute(string text, Style style, Alignment textAlignment, ColorEnum textColor, ColorEnum backgroundColor)
        {
            Text = text;
            Style = style;
            TextAlignment = textAlignment;
            TextColor = textColor;
            BackgroundColor = backgroundColor;
        }

        public string Text { get; private set; }

        public Style Style { get; private set; }

        public Alignment TextAlignment { get; private set; }

        public ColorEnum TextColor { get; private set; }

        public ColorEnum BackgroundColor { get; private set; }
    }
}
