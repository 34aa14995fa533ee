/*
 * Plays one Spine animation on several skeletons at once. Without waiting, Begin starts them all
 * and completes. With waiting, Run keeps setting the animation and completes once every skeleton
 * reports it complete. A named Spine event on the first skeleton can end the task early and fire
 * _onEventTrigger.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using UnityEngine.Events;
using Spine;
using Spine.Unity;

namespace Framework.Tasks
{
    public class PlayAnimationMultipleSkeletons : Task
    {
        [SerializeField] private SkeletonAnimation[] _skeletons;
        [SerializeField] private string _animation;
        [SerializeField] private string _eventName;
        [SerializeField] private bool _loop;
        [SerializeField] private UnityEvent _onEventTrigger;

        private EventData _eventData;
        [SerializeField] private bool _waitingForCompletion = true;

        public override void UnityAwake()
        {
            base.UnityAwake();
            if (_eventName.IsNotEmpty()) {
                // Only the first skeleton's data is searched and only its events are subscribed;
                // events on the other skeletons are not heard.
                _eventData = _skeletons[0].Skeleton.Data.FindEvent(_eventName);
                _skeletons[0].AnimationState.Event += OnEvent;
            }
        }

        public override void Begin()
        {
            base.Begin();
            if (!_waitingForCompletion) {
                foreach (var sk in _skeletons) {
                    sk.ChangeAnimation(_animation, _loop);
                }
                IsCompleted = true;
            }
        }

        public override void Run()
        {
            base.Run();

            // Starts true, and any skeleton still playing clears it. With two skeletons, one
            // finished and one mid-animation, the task keeps running. When _waitingForCompletion
            // is off nothing clears it, so Run completes right away.
            bool complete = true;
            foreach (var sk in _skeletons) {
                if (sk.EnsureSetAnimation(_animation, _loop) && _waitingForCompletion && !sk.IsCurrentAnimationComplete()) {
                    complete = false;
                }
            }
            IsCompleted = complete;
        }

        private void OnEvent(TrackEntry trackEntry, Spine.Event e)
        {
            // Ignored unless the task is running, the event is the configured one, and the first
            // skeleton is playing this task's animation.
            if (!IsRunning || _eventData != e.data || !_skeletons[0].IsPlaying(_animation))
                return;
            IsCompleted = true;
            if (_onEventTrigger != null) {
                _onEventTrigger.Invoke();
            }
        }
    }
}
