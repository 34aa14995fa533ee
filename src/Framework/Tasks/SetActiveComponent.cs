/*
 * Turns a MonoBehaviour on or off when the task begins, then completes. _component is picked
 * through the ComponentSelection inspector attribute.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Inspector;

namespace Framework.Tasks
{
    public class SetActiveComponent : Task
    {
        [SerializeField, ComponentSelection] private MonoBehaviour _component;
        [SerializeField] private bool _active;

        public override void Begin()
        {
            base.Begin();
            _component.enabled = _active;
            IsCompleted = true;
        }
    }
}
