/*
 * Attack state of a carnivorous plant. On Enter it takes the current enemy as CapturedActor. Each
 * frame it faces that actor and plays the open-mouth animation, then hides and deactivates the
 * actor. It then plays the attack animation with matching leaf animations and hands the actor to
 * CarnivorousPlantHold. A callback registered in Initialize moves a Spine bone toward the captured
 * actor on each skeleton update while the mouth is open. If the target is lost, the actor is
 * restored when the mouth was already open, and the plant returns to idle.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using TelraNor.StateMachine;
using TelraNor.EventSystem;
using Framework.Damage;
using Framework.Skill;

namespace Framework.Character
{
    public class CarnivorousPlantAttack : State<Actor>
    {
        #region public
        public Actor CapturedActor { get; set; }
        #endregion

        #region protected
        /// <summary>
        /// Bone resolved once in Initialize and repositioned by UpdateTargetPosition.
        /// </summary>
        [SerializeField, SpineBone] private string _targetBoneName;
        
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _openMouthAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _attackAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _atkFrontAnimation;
        [SpineAnimation(dataField : "_frontLeaf")]
        [SerializeField] private string _atkBackAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;

        /// <summary>
        /// World-space offset added to the captured actor's position before it is converted into
        /// the graphic's local space.
        /// </summary>
        [SerializeField] private Vector3 _offsetBonePosition;

        /// <summary>
        /// Mirrors the graphic horizontally when the target is to the left of the plant.
        /// </summary>
        private Vector3 _flipVec = new Vector3(-1, 1, 1);
        
        private bool _openMouth;

        private Bone _targetBone;
        #endregion
        #region unity callback func
        #endregion
        #region protected func
        public override void Initialize()
        {
            base.Initialize();
            _targetBone = machine.AnimationEngine.FindBone(_targetBoneName);
            // Registered once and called by the animation engine on each local update; it does
            // nothing unless the mouth is open and an actor is captured.
            machine.AnimationEngine.UpdateLocal(UpdateTargetPosition);
        }
        private void UpdateTargetPosition(ISkeletonAnimation animated)
        {
            if (_openMouth && CapturedActor != null)
            {
                // The point is converted into the graphic transform's local space, so the mirror
                // scale set in Execute is taken into account.
                Vector3 spineTargetPosition = machine.GraphicTransform.InverseTransformPoint(CapturedActor.CachedTransform.position + _offsetBonePosition);
                _targetBone.SetPosition(spineTargetPosition);
            }
        }
        public override void Enter()
        {
            base.Enter();
            _openMouth = false;
            CapturedActor = machine.TargetFinder.CurrentTargetEnemy;
        }
        public override void Exit()
        {
            base.Exit();
        }
        public override void Execute()
        {
            base.Execute();
            if (CapturedActor != null)
            {
                // Facing is re-evaluated every frame: mirrored when the actor is left of the
                // plant, default scale otherwise.
                if (CapturedActor.CachedTransform.position.x < machine.CachedTransform.position.x)
                {
                    machine.GraphicTransform.localScale = _flipVec;
                }
                else
                {
                    machine.GraphicTransform.localScale = Vector3.one;
                }
                if (!_openMouth)
                {
                    // The actor is swallowed only after the open-mouth animation completes: it is
                    // deactivated and its graphic hidden.
                    if (machine.AnimationEngine.EnsureSetAnimation(_openMouthAnimation) && machine.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        _openMouth = true;
                        CapturedActor.SetActive(false);
                        CapturedActor.SetActiveGraphic(false);
                    }
                }
                else
                {
                    _frontLeaf.ChangeAnimation (_atkFrontAnimation);
                    _backLeaf.ChangeAnimation (_atkBackAnimation);
                    if (machine.AnimationEngine.EnsureSetAnimation(_attackAnimation) && machine.AnimationEngine.IsCurrentAnimationComplete)
                    {
                        _openMouth = false;
                        // HoldActor is assigned before the state change, so the hold state already
                        // has the actor when it enters.
                        machine.GetState<CarnivorousPlantHold>().HoldActor = CapturedActor;
                        machine.ChangeState<CarnivorousPlantHold>();
                    }
                }
            }
            else
            {
                // With the mouth open, the actor had already been hidden, so it is shown and
                // reactivated before returning to idle.
                if (_openMouth)
                {
                    CapturedActor.SetActiveGraphic(true);
                    CapturedActor.SetActive(true);
                }
                machine.ChangeState<CarnivorousPlantIdle>();
            }
        }
        #endregion
        #region private func
        #endregion
    }
}
