/*
 * Once armed by SetActive(true), runs the TaskRunner after every delay seconds of accumulated
 * frame time and keeps repeating until it is disarmed. Disabling the component resets the timer
 * and disarms it. Example: with a delay of 2 at 60 fps it fires about every 120 frames, and with a
 * delay of 0 it fires on every active frame.
 */
using UnityEngine;

namespace TelraNor.TaskManagement
{
    public class TaskTriggerTimer : MonoBehaviour
    {
        [SerializeField]
        private TaskRunner _taskRunner;

        [Range(0, 20)]
        [SerializeField]
        private float _delay;

        [SerializeField]
        private bool _active;

        private float _timer;

        private void OnDisable()
        {
            _timer = 0;
            _active = false;
        }

        private void Update()
        {
            if (_active)
            {
                _timer += Time.deltaTime;
                if (_timer >= _delay)
                {
                    _timer = 0;
                    if(_taskRunner != null)
                    {
                        _taskRunner.RunTask();
                    }
                }
            }
        }

        public void SetActive(bool active)
        {
            _active = active;
        }
    }
}
