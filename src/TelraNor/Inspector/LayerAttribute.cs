/*
 * Marks an int field that holds a layer number.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class LayerAttribute : PropertyAttribute
    {
        public LayerAttribute()
        {
        }
    }
}
