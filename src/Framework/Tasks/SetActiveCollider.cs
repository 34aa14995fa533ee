/*
 * Enables or disables a 2D collider according to _active when the task begins, then completes.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SetActiveCollider : Task
    {
        [SerializeField] private Collider2D _collider;
        [SerializeField] private bool _active;

        public override void Begin()
        {
            base.Begin();
            _collider.enabled = _active;
            IsCompleted = true;
        }
    }
}
