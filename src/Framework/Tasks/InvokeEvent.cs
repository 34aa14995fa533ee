/*
 * Fires a serialized UnityEvent once when the task begins, running its listeners in that call,
 * then completes.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class InvokeEvent : Task
    {
        [SerializeField] private UnityEvent _event;

        public override void Begin()
        {
            base.Begin();
            _event.Invoke();
            IsCompleted = true;
        }
    }
}
