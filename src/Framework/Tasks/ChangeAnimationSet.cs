/*
 * Switches an AnimationEngine to the animation set named by _setKeyword when the task begins, and
 * completes in the same call.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using Framework.Character;

namespace Framework.Tasks
{
    public class ChangeAnimationSet : Task
    {
        [SerializeField] private AnimationEngine _animationEngine;
        [SerializeField] private string _setKeyword;

        public override void Begin()
        {
            base.Begin();
            _animationEngine.ChangeAnimationSet(_setKeyword);
            IsCompleted = true;
        }
    }
}
