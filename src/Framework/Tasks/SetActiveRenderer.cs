/*
 * Enables or disables a renderer according to _active when the task begins, then completes.
 */
using UnityEngine;
using TelraNor.TaskManagement;

namespace Framework.Tasks
{
    public class SetActiveRenderer : Task
    {
        [SerializeField] private Renderer _renderer;
        [SerializeField] private bool _active;

        public override void Begin()
        {
            base.Begin();
            _renderer.enabled = _active;
            IsCompleted = true;
        }
    }
}
