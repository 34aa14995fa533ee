/*
 * Picks one TaskRunner at random when the task begins and starts it. The task completes once that
 * runner stops running, or when this task is stopped.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class RandomTaskRunner : Task, IStopHandler
    {
        [SerializeField] private TaskRunner[] _taskRunners;
        [SerializeField] private float[] _weights;

        private TaskRunner _currentTask;

        public float[] Weights {
            get {
                return _weights;
            }
        }

        public override void Begin()
        {
            base.Begin();

            int index;
            // Weights are used only when there is one per runner; otherwise each runner is equally
            // likely. For example, three runners with two weights fall back to a uniform pick.
            if (_weights != null && _weights.Length == _taskRunners.Length) {
                index = MathUtils.RandomCollectionIndexByChance(_weights, false);
            } else {
                // Integer Random.Range excludes the upper bound, so the index stays inside the
                // array.
                index = UnityEngine.Random.Range(0, _taskRunners.Length);
            }

            _currentTask = _taskRunners[index];
            _currentTask.RunTask();
        }

        public void OnStop()
        {
            if (_currentTask != null) {
                // Stopping this task also stops the runner it started.
                _currentTask.StopTask();
            }
            IsCompleted = true;
        }

        public override void Run()
        {
            base.Run();
            if (_currentTask != null && !_currentTask.IsRunning) {
                IsCompleted = true;
            }
        }
    }
}
