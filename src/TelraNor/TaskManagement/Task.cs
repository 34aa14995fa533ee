/*
 * One step of a TaskRunner. The runner calls UnityAwake, UnityStart, UnityEnable and UnityDisable
 * from its own Awake, Start, OnEnable and OnDisable, so a task needs no messages of its own. A run
 * of the step is Begin, then Run once a frame until IsCompleted is set (by the task itself or from
 * outside), then End; IsRunning is true from Begin to End. A task with Ignore set is skipped by
 * its runner.
 */
using UnityEngine;

namespace TelraNor.TaskManagement
{
    public abstract class Task : MonoBehaviour
    {
        public bool IsCompleted { get; set; }

        public bool IsRunning { get; protected set; }

        public bool Ignore { get; set; }

        public virtual void UnityAwake()
        {
        }

        public virtual void UnityStart()
        {
        }

        public virtual void UnityEnable()
        {
        }

        public virtual void UnityDisable()
        {
        }

        public virtual void Begin()
        {
            IsCompleted = false;
            IsRunning = true;
        }

        public virtual void Run()
        {
        }

        public virtual void End()
        {
            IsRunning = false;
        }
    }
}
