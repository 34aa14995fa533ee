/*
 * Runs the sibling TaskRunner each time a collider whose layer is in the mask enters this object's
 * 3D trigger. Awake passes the one-shot setting to the runner's DestroyAfterCompletion before any
 * trigger event can fire.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.TaskManagement
{
    [RequireComponent(typeof(TaskRunner))]
    [RequireComponent(typeof(BoxCollider))]
    public class TaskTrigger : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _triggerMask;

        [SerializeField]
        private bool _oneShot = true;

        private TaskRunner _taskRunner;

        private void Awake()
        {
            _taskRunner = GetComponent<TaskRunner>();
            _taskRunner.DestroyAfterCompletion = _oneShot;
        }

        private void OnTriggerEnter(Collider other)
        {
            if(_triggerMask.Contains(other.gameObject))
            {
                _taskRunner.RunTask();
            }
        }

    }
}
