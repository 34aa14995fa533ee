/*
 * Clears every status from one assigned StatusEngine when the task begins, then completes.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using Framework.Status;

namespace Framework.Tasks
{
    public class ClearAllStatus : Task
    {
        [SerializeField] private StatusEngine _statusEngine;

        public override void Begin()
        {
            base.Begin();
            _statusEngine.ClearAllStatus();
            IsCompleted = true;
        }
    }
}
