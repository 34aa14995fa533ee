/*
 * Declares a parameterless PropertyAttribute that stores no data.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    /// <summary>
    /// HideVariable serialized field in inspector
    /// </summary>
    public class HideVariableAttribute : PropertyAttribute
    {
        public HideVariableAttribute()
        {

        }
    }
}
