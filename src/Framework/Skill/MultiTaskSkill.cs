/*
 * Drives a skill entirely through the TaskRunner required on the same object. Casting starts the
 * runner unless it is already running, and the runner's completion ends execution. Stop first
 * notifies every IStopHandler in the children, then stops the runner; Reset and OnExit also stop
 * the runner. The completion handler is attached in UnityAwake and removed only in UnityDestroy,
 * so it stays attached while the object is disabled.
 */
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using Framework.Tasks;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using TelraNor.Util;
using UnityEngine;


namespace Framework.Skill
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(TaskRunner))]
    public class MultiTaskSkill : BaseSkill
    {
        TaskRunner _taskRunner;

        /// <summary>
        /// Collected once in UnityAwake; handlers added to the children later are not notified.
        /// </summary>
        IStopHandler[] _stopHandlers;

        public Task CurrentTask { get { return _taskRunner.CurrentTask; } }

        public Task[] Tasks { get { return _taskRunner.Tasks; } }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _taskRunner = GetComponent<TaskRunner>();
            _stopHandlers = GetComponentsInChildren<IStopHandler>();
            _taskRunner.OnComplete += OnComplete;
        }

        public override void UnityDestroy()
        {
            base.UnityDestroy();
            _taskRunner.OnComplete -= OnComplete;
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            if (_taskRunner != null && !_taskRunner.IsRunning)
            {
                  _taskRunner.RunTask();
            }
        }

        public override void Reset()
        {
            base.Reset();
            _taskRunner.StopTask();
        }

        public override void Stop()
        {
            base.Stop();

            // With no runner, Stop returns before the stop handlers are notified.
            if (_taskRunner == null)
            {
                return;
            }

            if (_stopHandlers != null)
            {
                foreach (IStopHandler stopHandler in _stopHandlers)
                {
                    stopHandler.OnStop();

                }
            }

            if (_taskRunner != null)
            {
                _taskRunner.StopTask();
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (_taskRunner != null)
            {
                _taskRunner.StopTask();
            }
        }

        void OnComplete()
        {
            IsExecuting = false;
        }

    }

}
