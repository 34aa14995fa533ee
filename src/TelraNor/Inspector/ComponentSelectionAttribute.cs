/*
 * Marks a component field whose component is picked among those of a chosen GameObject.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class ComponentSelectionAttribute : PropertyAttribute
    {
        public ComponentSelectionAttribute()
        {
        }
    }
}
