/*
 * Idle state of the carnivorous plant and the gate for its attacks. A _timer of -1 marks the first
 * visit: once the idle animation is set and an enemy is targeted, it arms the cooldown and
 * attacks. On later visits, while cooling down it plays the tired animation and counts up to
 * _atkCooldown. After that it attacks as soon as an enemy is targeted. Leaf idle animations are
 * reapplied every frame.
 */
using UnityEngine;
using Spine.Unity;
using Framework.Skill;
using TelraNor.StateMachine;

namespace Framework.Character
{
    public class CarnivorousPlantIdle : State<Actor>
    {
        #region public
        #endregion
        #region protected
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _idleAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _tiredAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _idleFrontLeafAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _idleBackLeafAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;

        [SerializeField, Range(0, 10)] private float _atkCooldown = 6;
        
        private bool _cooldown;

        /// <summary>
        /// -1 means no attack has happened yet; it is never set back to -1, so every visit after
        /// the first attack goes through the cooldown branch.
        /// </summary>
        private float _timer = -1;
        #endregion
        #region unity callback func
        #endregion
        #region protected func
        public override void Execute()
        {
            base.Execute();
            _frontLeaf.ChangeAnimation (_idleFrontLeafAnimation, true);
            _backLeaf.ChangeAnimation (_idleBackLeafAnimation, true);
            if (_timer == -1)
            {
                if (machine.AnimationEngine.EnsureSetAnimation(_idleAnimation, true))
                {
                    if (machine.TargetFinder.CurrentTargetEnemy != null)
                    {
                        _timer = 0;
                        // The cooldown is armed before attacking, so the next return to this state
                        // plays tired first.
                        _cooldown = true;
                        machine.ChangeState<CarnivorousPlantAttack>();
                    }
                }
            }
            else
            {
                if (!_cooldown)
                {
                    machine.AnimationEngine.ChangeAnimation(_idleAnimation, true);
                    if (machine.TargetFinder.CurrentTargetEnemy != null)
                    {
                        _cooldown = true;
                        machine.ChangeState<CarnivorousPlantAttack>();
                    }
                }
                else
                {
                    machine.AnimationEngine.ChangeAnimation(_tiredAnimation, true);
                    _timer += Time.deltaTime;
                    // With the default of 6, the plant stays tired for 6 s spent in this state;
                    // time spent in other states does not count.
                    if (_timer >= _atkCooldown)
                    {
                        _timer = 0;
                        _cooldown = false;
                    }
                }
            }
        }
        #endregion
        #region private func
        #endregion
    }
}
