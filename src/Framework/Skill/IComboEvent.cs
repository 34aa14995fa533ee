/*
 * A combo attack that raises an event after each hit of the combo.
 */
using UnityEngine.Events;

namespace Framework.Skill
{
    public interface IComboEvent
    {
        UnityEvent EndPerComboHitEvent { get; }
    }
}
