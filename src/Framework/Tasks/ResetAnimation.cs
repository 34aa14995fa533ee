/*
 * Puts a Spine skeleton back into its setup pose when the task begins, then completes.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using Spine.Unity;

namespace Framework.Tasks
{
    public class ResetAnimation : Task
    {
        [SerializeField] private SkeletonAnimation _skeleton;
        
        public override void Begin()
        {
            base.Begin();
            _skeleton.Skeleton.SetToSetupPose();
            IsCompleted = true;
        }
    }
}
