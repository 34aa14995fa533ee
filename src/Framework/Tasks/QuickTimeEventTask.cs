/*
 * Tap-count challenge task. Begin broadcasts "qte" with this _id and true, and End broadcasts it
 * with false, which lets QuickTimeEventUI with the same id start and stop. While the task is
 * running, finger taps are counted; Run fires _succeed once _requiredTap is reached or _failed
 * when _duration runs out, and marks the task completed either way.
 */
namespace Framework.Tasks
{
    using TelraNor.EventSystem;
    using TelraNor.TaskManagement;
    using Lean.Touch;
    using UnityEngine;
    using UnityEngine.Events;

    public class QuickTimeEventTask : Task
    {
        [SerializeField]
        private int _id;
        [SerializeField, Range(1, 100)]
        private int _requiredTap = 25;
        [SerializeField]
        private float _duration;
        [SerializeField]
        private UnityEvent _succeed;
        [SerializeField]
        private UnityEvent _failed;
        private int _tapCount;
        private float _timer;

        public QuickTimeEventTask()
        {
        }

        private void OnEnable()
        {
            // Taps are counted only while the component is enabled, and OnFingerTap ignores them
            // unless the task is running.
            LeanTouch.OnFingerTap += this.OnFingerTap;
        }

        private void OnDisable()
        {
            LeanTouch.OnFingerTap -= this.OnFingerTap;
        }

        public override void Begin()
        {
            base.Begin();
            Messenger.Broadcast<int, bool>("qte", this._id, true);
            // The counters are reset on each Begin, so repeated runs start fresh.
            this._tapCount = 0;
            this._timer = 0.0f;
        }

        public override void End()
        {
            base.End();
            Messenger.Broadcast<int, bool>("qte", this._id, false);
        }

        public override void Run()
        {
            base.Run();
            this._timer += Time.deltaTime;

            // Both checks run in the same frame, so if time runs out on the frame the tap target
            // is reached, both _failed and _succeed are invoked.
            if (this._timer >= this._duration)
            {
                this._timer = 0.0f;

                if (this._failed != null)
                    this._failed.Invoke();

                this.IsCompleted = true;
            }

            if (this._tapCount >= this._requiredTap)
            {
                if (this._succeed != null)
                    this._succeed.Invoke();

                this.IsCompleted = true;
            }
        }

        private void OnFingerTap(LeanFinger finger)
        {
            if (!this.IsRunning)
                return;

            // Taps with any finger count equally.
            this._tapCount++;
        }
    }
}
