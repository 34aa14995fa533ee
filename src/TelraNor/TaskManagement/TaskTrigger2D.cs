/*
 * Runs a TaskRunner when a collider whose layer is in the mask enters this object's 2D trigger,
 * but only while it is armed through SetActive. The runner comes from the inspector or, failing
 * that, from this GameObject, and it receives the one-shot flag. OnEnable disarms the trigger, so
 * the serialized active value is overwritten on every enable, and SetActive(true) must be called
 * after that.
 */
using UnityEngine;

namespace TelraNor.TaskManagement
{
    public class TaskTrigger2D : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _triggerMask;

        [SerializeField]
        private TaskRunner _taskRunner;

        [SerializeField]
        private bool _active;

        [SerializeField]
        private bool _oneShot = true;

        private void OnEnable()
        {
            _active = false;
        }


        private void Awake()
        {
            if(_taskRunner == null)
            {
                _taskRunner = GetComponent<TaskRunner>();
            }

            if(_taskRunner != null)
            {
                _taskRunner.DestroyAfterCompletion = _oneShot;
            }

        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if(_active && _triggerMask.Contains(other.gameObject))
            {
                _taskRunner.RunTask();
            }
        }

        public void SetActive(bool active)
        {
            _active = active;
        }
    }
}
