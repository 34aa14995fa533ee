/*
 * Sets a Spine animation's time scale when the task begins, and completes. OnStop, from
 * IStopHandler, writes the same configured value again.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using Spine.Unity;

namespace Framework.Tasks
{
    public class SetAnimationTimeScale : Task, IStopHandler
    {
        [SerializeField] private SkeletonAnimation _skeletonAnimation;
        [SerializeField] private float _timeScale;

        public override void Begin()
        {
            base.Begin();
            _skeletonAnimation.timeScale = _timeScale;
            IsCompleted = true;
        }

        public void OnStop()
        {
            _skeletonAnimation.timeScale = _timeScale;
        }
    }
}
