/*
 * Each override only calls the base implementation, so this task behaves exactly like a plain
 * Task.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class MoveDirectionTask : Task
    {
        public override void Begin()
        {
            base.Begin();
        }

        public override void Run()
        {
            base.Run();
        }

        public override void End()
        {
            base.End();
        }

    }
}
