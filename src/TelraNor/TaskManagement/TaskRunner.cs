/*
 * Runs its tasks one after another. The tasks are the ones set in the inspector or, when none are
 * set, the Task components on this GameObject and below it in hierarchy order, leaving out the
 * parts of the hierarchy that hold a TaskRunner of their own. RunTask begins the first task at once
 * (a running runner ignores it); each frame the current task runs until it is completed, then it
 * ends and the next one begins, in the same frame when tasks complete as they begin. Tasks marked
 * Ignore are skipped. After the last task OnComplete is raised, and with DestroyAfterCompletion
 * the runner's GameObject is destroyed. StopTask ends the current task and stops without raising
 * OnComplete; ForceRunTask starts over even while running. Disabling the runner stops it. The
 * runner passes Awake, Start, OnEnable and OnDisable on to its tasks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.TaskManagement
{
    [DisallowMultipleComponent]
    public class TaskRunner : MonoBehaviour
    {
        [SerializeField]
        private Task[] _tasks;

        [SerializeField]
        private bool _destroyAfterCompletion;

        private bool _collected;
        private int _index = -1;
        private Task _currentTask;
        // Counts the runs started, so a run can tell that a task it called out to stopped or
        // restarted the runner.
        private int _runId;

        public event Action OnComplete;

        public bool IsRunning { get; private set; }

        public bool DestroyAfterCompletion
        {
            get { return _destroyAfterCompletion; }
            set { _destroyAfterCompletion = value; }
        }

        public Task CurrentTask { get { return _currentTask; } }

        public Task[] Tasks
        {
            get
            {
                CollectTasks();
                return _tasks;
            }
        }

        #region Unity's Method
        private void Awake()
        {
            CollectTasks();
        }

        private void Start()
        {
            Task[] tasks = Tasks;
            for (int i = 0; i < tasks.Length; i++)
            {
                if (tasks[i] != null)
                {
                    tasks[i].UnityStart();
                }
            }
        }

        private void OnEnable()
        {
            Task[] tasks = Tasks;
            for (int i = 0; i < tasks.Length; i++)
            {
                if (tasks[i] != null)
                {
                    tasks[i].UnityEnable();
                }
            }
        }

        private void OnDisable()
        {
            StopTask();
            Task[] tasks = Tasks;
            for (int i = 0; i < tasks.Length; i++)
            {
                if (tasks[i] != null)
                {
                    tasks[i].UnityDisable();
                }
            }
        }

        private void Update()
        {
            if (!IsRunning)
            {
                return;
            }

            Task task = _currentTask;
            if (task != null && !task.IsCompleted)
            {
                int runId = _runId;
                task.Run();
                if (runId != _runId || !IsRunning || task != _currentTask)
                {
                    return;
                }
            }

            if (task == null || task.IsCompleted)
            {
                Advance();
            }
        }
        #endregion

        #region Public Method
        public void RunTask()
        {
            if (IsRunning)
            {
                return;
            }

            CollectTasks();
            _runId++;
            IsRunning = true;
            _index = -1;
            _currentTask = null;
            Advance();
        }

        public void ForceRunTask()
        {
            StopTask();
            RunTask();
        }

        public void StopTask()
        {
            if (!IsRunning)
            {
                return;
            }

            _runId++;
            IsRunning = false;
            _index = -1;
            Task task = _currentTask;
            _currentTask = null;
            if (task != null && task.IsRunning)
            {
                task.End();
            }
        }
        #endregion

        #region Running
        /// <summary>
        /// Ends the current task and begins the next ones until one keeps running or the list is
        /// done.
        /// </summary>
        private void Advance()
        {
            int runId = _runId;
            while (true)
            {
                Task previous = _currentTask;
                _currentTask = null;
                if (previous != null)
                {
                    previous.End();
                    if (runId != _runId || !IsRunning)
                    {
                        return;
                    }
                }

                _index++;
                while (_index < _tasks.Length && (_tasks[_index] == null || _tasks[_index].Ignore))
                {
                    _index++;
                }

                if (_index >= _tasks.Length)
                {
                    Complete();
                    return;
                }

                Task next = _tasks[_index];
                _currentTask = next;
                next.Begin();
                if (runId != _runId || !IsRunning || _currentTask != next || !next.IsCompleted)
                {
                    return;
                }
            }
        }

        private void Complete()
        {
            IsRunning = false;
            _index = -1;
            _currentTask = null;
            int runId = _runId;
            if (OnComplete != null)
            {
                OnComplete();
            }

            // A listener that started the runner again keeps it.
            if (_destroyAfterCompletion && runId == _runId && !IsRunning)
            {
                Destroy(gameObject);
            }
        }

        private void CollectTasks()
        {
            if (_collected)
            {
                return;
            }

            _collected = true;
            if (_tasks == null || _tasks.Length == 0)
            {
                List<Task> found = new List<Task>();
                Collect(transform, found);
                _tasks = found.ToArray();
            }

            for (int i = 0; i < _tasks.Length; i++)
            {
                if (_tasks[i] != null)
                {
                    _tasks[i].UnityAwake();
                }
            }
        }

        private void Collect(Transform node, List<Task> found)
        {
            found.AddRange(node.GetComponents<Task>());
            for (int i = 0; i < node.childCount; i++)
            {
                Transform child = node.GetChild(i);
                if (child.GetComponent<TaskRunner>() == null)
                {
                    Collect(child, found);
                }
            }
        }
        #endregion
    }
}
