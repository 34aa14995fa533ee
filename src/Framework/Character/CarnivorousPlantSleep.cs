/*
 * Sleep state of the carnivorous plant. On Enter it clears its trigger and sets sleeping loops for
 * the leaves and body. Once an enemy is targeted the trigger latches and the leaves switch to
 * awake loops. When the awake animation completes, the plant moves to CarnivorousPlantIdle.
 */
using UnityEngine;
using Spine.Unity;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class CarnivorousPlantSleep : State<Actor>
    {
        #region public
        #endregion
        #region protected
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _sleepAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _idleFrontLeafAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _idleBackLeafAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _awakeAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _awakeFrontLeafAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _awakeBackLeafAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;

        private bool _trigger;
        #endregion
        #region unity callback func
        #endregion
        #region protected func
        public override void Enter()
        {
            base.Enter();
            _trigger = false;
            _frontLeaf.ChangeAnimation (_idleFrontLeafAnimation, true);
            _backLeaf.ChangeAnimation (_idleBackLeafAnimation, true);
            machine.AnimationEngine.ChangeAnimation(_sleepAnimation, true);
        }
        public override void Execute()
        {
            base.Execute();
            if (machine.TargetFinder.CurrentTargetEnemy != null)
            {
                // Latched: losing the target afterwards does not cancel the wake-up.
                _trigger = true;
            }
            if (_trigger)
            {
                _frontLeaf.ChangeAnimation (_awakeFrontLeafAnimation, true);
                _backLeaf.ChangeAnimation (_awakeBackLeafAnimation, true);
                // The switch waits for the awake animation to report complete, so the wake-up
                // plays out before idle.
                if (machine.AnimationEngine.EnsureSetAnimation(_awakeAnimation, true) && machine.AnimationEngine.IsCurrentAnimationComplete)
                {
                    machine.ChangeState<CarnivorousPlantIdle>();
                }
            }
        }
        #endregion
        #region private func
        #endregion
    }
}
