/*
 * Marks a string field that holds a GameObject tag.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class TagAttribute : PropertyAttribute
    {
        public TagAttribute()
        {
        }
    }
}
