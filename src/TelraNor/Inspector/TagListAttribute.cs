/*
 * Marks a string array that holds GameObject tags; canDeleteFirstElement says whether the first
 * entry may be removed in the inspector.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class TagListAttribute : PropertyAttribute
    {
        public TagListAttribute(bool canDeleteFirstElement)
        {
            CanDeleteFirstElement = canDeleteFirstElement;
        }

        public bool CanDeleteFirstElement { get; private set; }
    }
}
