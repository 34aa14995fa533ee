/*
 * Switches the parent AnimationEngine to the animation set named by _setKeyword when the status
 * starts. At End it switches to the default set, so a set that was active before this status is
 * not restored.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class ChangeAnimationSetStatus : BaseStatus
    {
        #region INSPECTOR_VARIABLE

        [SerializeField]
        private string _setKeyword;

        #endregion

        private AnimationEngine _animationEngine;

        #region IMPL_BASE_STATUS

        public override void StartStatus()
        {
            base.StartStatus();

            _animationEngine = GetComponentInParent<AnimationEngine>();

            // No AnimationEngine above this object means nothing changes at start and nothing is
            // undone at End.
            if (_animationEngine != null)
            {
                _animationEngine.ChangeAnimationSet(_setKeyword);
            }
        }

        protected override void End()
        {
            base.End();

            if (_animationEngine != null)
            {
                _animationEngine.ChangeToDefaultAnimationSet();
            }
        }

        #endregion
    }
}
