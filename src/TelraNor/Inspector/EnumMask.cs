/*
 * Declares a PropertyAttribute with no fields or settings, so the only information it carries is
 * being attached to a field.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary> 
    /// Use as an attribute for a bitmasked field instead of the enumerated type itself, 
    /// so that multiple enumerations can be selected simultaneously using a dropdown menu. <br />
    /// <br />
    /// (e.g. instead of Color, write EnumMask)  <br />
    /// <br />
    /// Use it with an int:  <br />
    /// [EnumMask] public EnumMask enumatedValue = EnumMask.Red;  <br />
    /// <br />
    /// Can be used with enumerations starting at 0 or with flags values:  <br />
    /// enum EnumMask { Red = 0, Green = 2, White = 4, Blue = 8, Navy = 16, Black = 32 } <br />
    /// or  <br />
    /// enum EnumMask { Red = 1, Green = 2, White = 4, Blue = 8, Navy = 16, Black = 32 } 
    /// </summary>
    public class EnumMaskAttribute : PropertyAttribute
    {
        /// <summary>
        /// Takes no arguments, so nothing can be configured per field.
        /// </summary>
        public EnumMaskAttribute()
        {

        }
    }
}
