/*
 * Plays one Spine animation on a skeleton and completes in one of three ways: right away, when the
 * animation finishes, or when a chosen Spine event fires during it. Begin handles the no-wait case
 * and Run handles the finish check. A handler attached in UnityAwake handles the event.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using UnityEngine.Events;
using Spine.Unity;
using Spine;

namespace Framework.Tasks
{
    public class PlayAnimationTask : Task
    {
        [SerializeField] private SkeletonAnimation _skeleton;
        /// <summary>
        /// The SpineAnimation and SpineEvent attributes make the inspector offer names read from
        /// _skeleton's data.
        /// </summary>
        [SerializeField, SpineAnimation("", "", true, false, dataField = "_skeleton")] private string _animation;
        [SpineEvent("", "", true, false, dataField = "_skeleton")]
        [SerializeField] private string _eventName;
        [SerializeField] private bool _loop;
        [SerializeField] private UnityEvent _onEventTrigger;

        private EventData _eventData;
        [SerializeField] private bool _waitingForCompletion = true;

        public override void UnityAwake()
        {
            base.UnityAwake();
            if (_eventName.IsNotEmpty()) {
                // Looked up once; the handler recognises the event by comparing references against
                // this EventData.
                _eventData = _skeleton.Skeleton.Data.FindEvent(_eventName);
                _skeleton.AnimationState.Event += OnEvent;
            }
        }

        public override void Begin()
        {
            base.Begin();
            if (!_waitingForCompletion) {
                _skeleton.ChangeAnimation(_animation, _loop);
                IsCompleted = true;
            }
        }

        public override void Run()
        {
            base.Run();
            
            // Checked every frame. The task completes only when EnsureSetAnimation returns true,
            // waiting is on, and the current animation reports complete.
            if (_skeleton.EnsureSetAnimation(_animation, _loop) && _waitingForCompletion && _skeleton.IsCurrentAnimationComplete()) {
                IsCompleted = true;
            }
        }

        private void OnEvent(TrackEntry trackEntry, Spine.Event e)
        {
            // Events that fire while idle, events of another type, or events during a different
            // animation are ignored, so other uses of the skeleton cannot end this task.
            if (!IsRunning || _eventData != e.data || !_skeleton.IsPlaying(_animation))
                return;
            
            IsCompleted = true;
            if (_onEventTrigger != null) {
                _onEventTrigger.Invoke();
            }
        }
    }
}
