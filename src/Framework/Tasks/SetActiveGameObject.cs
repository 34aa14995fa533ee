/*
 * A task that, when begun, sets the configured object active or inactive and marks itself
 * completed in the same call.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SetActiveGameObject : Task
    {
        [SerializeField] private GameObject _gameObject;
        [SerializeField] private bool _active;
        
        public override void Begin()
        {
            base.Begin();
            _gameObject.SetActive(_active);
            IsCompleted = true;
        }
    }
}
