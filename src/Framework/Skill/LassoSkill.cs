/*
 * Throws a lasso at the caster's current enemy and, if it lands, drags that enemy along while the
 * caster wanders. Casting faces the target and plays the casting animation. A Spine event then
 * calls Throw, which flies the lasso object along a LeanTween spline while a LineRenderer draws
 * the rope from the hand bone. When the flight ends, OnExecuting either latches onto a target
 * still within _allowTargetOffset or reels the rope back. A latch holds the target within
 * _maxDistance for _lassoDuration seconds while the caster alternates between running to random
 * points and resting. OnExit clears all flags, cancels the tween, hides the objects, removes the
 * modifier and returns the caster to its default state.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Status;
using Spine;
using Spine.Unity;
using TypeReferences;
using System;
using TelraNor.Inspector;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Skill
{
    public class LassoSkill : BaseSkill
    {
        [SerializeField]
        string _handBoneName;
        [SerializeField]
        Transform _rootTrans;
        [SerializeField]
        Transform _firePoint;
        [SerializeField]
        LineRenderer _lineRenderer;
        [SerializeField]
        Transform _bulletLasso;
        [SerializeField]
        SkeletonAnimation _lassoAnim;
        [SerializeField]
        Transform _successLasso;
        [SerializeField]
        float _lassoDuration;
        [SerializeField]
        [Range(0, 10)]
        float _throwingDuration;
        [SerializeField]
        LeanTweenType _tweeningType;
        [SerializeField]
        [Range(0, 10)]
        float _pullingBackSpeed;
        [SerializeField]
        [Range(0, 10)]
        float _maxDistance;
        [SerializeField]
        [Range(0, 10)]
        float _allowTargetOffset;
        [SerializeField]
        string _pullBackAnimationName;
        [SerializeField]
        float _restDuration;
        [SerializeField]
        ModifierData _modData;


        Actor _target;

        Vector3 _destination;
        [SerializeField]
        string _eventThrowName = "attack";
        EventData _throwEventData;

        bool _isThrowing = false;
        bool _success = false;
        bool _isPullingStringBack = false;
        bool _reachDest = false;

        /// <summary>
        /// Five spline control points built in Throw. The fire point and the destination are each
        /// stored twice because LeanTween's spline treats the outer points as handles, so the path
        /// starts and ends exactly on them.
        /// </summary>
        Vector3[] _pts;
        /// <summary>
        /// Id of the running flight tween, so OnExit can cancel a throw that is still in the air.
        /// </summary>
        int _tweenId;

        Bone _handBone;

        Vector3 _currentMoveDest;
        bool _isMoving = false;

        float _timer = 0;
        float _restTimer = 0;

        /// <summary>
        /// Rope sorting order cached once in UnityAwake, because a failed throw lowers it by 2 and
        /// OnCasting has to restore it.
        /// </summary>
        int _lassoSortingLayer;

        public override void UnityAwake()
        {
            base.UnityAwake();
            _pts = new Vector3[5];
            _lassoSortingLayer = _lineRenderer.sortingOrder;
        }

        public override void UnityStart()
        {
            base.UnityStart();

            _handBone = Caster.AnimationEngine.FindBone(_handBoneName);
            _throwEventData = Caster.AnimationEngine.FindEvent(_eventThrowName);

            // OnThrow is subscribed only when the named event exists on the skeleton, so without
            // that event the lasso is never thrown.
            if(_throwEventData != null)
            {
                Caster.AnimationEngine.SubcribeEvent(OnThrow);
            }

        }

        protected override void OnCasting()
        {
            base.OnCasting();
            _target = Caster.TargetFinder.CurrentTargetEnemy;

            _lineRenderer.sortingOrder = _lassoSortingLayer;

            // Without a target the skill ends at once: IsExecuting is cleared, and no animation or
            // state change happens.
            if (_target != null)
            {
                Caster.ChangeState<ActorCastSkillState>();

                Caster.MovementEngine.SyncGraphicDirection(_target.CachedTransform.position - Caster.CachedTransform.position);
                Caster.AnimationEngine.ChangeAnimation(CastingAnimation, false);
            }
            else
            {
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            _timer = 0;
            _restTimer = 0;
            LeanTween.cancel(_tweenId);
            _bulletLasso.gameObject.SetActive(false);
            _successLasso.gameObject.SetActive(false);
            _lineRenderer.enabled = false;

            _isThrowing = false;
            _success = false;
            _isPullingStringBack = false;
            _reachDest = false;

            Caster.Attribute.RemoveModifier(_modData.AttributeName, _modData.Modifier);

            Caster.BackToDefaultState();

        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_target != null)
            {
                // The rope end points are refreshed each frame: the hand bone's world position
                // relative to _rootTrans, and the lasso object's position.
                Vector3 handPos = _handBone.GetWorldPosition(_rootTrans);
                _lineRenderer.SetPosition(0, handPos);
                _lineRenderer.SetPosition(1, _bulletLasso.position);

                if (_isPullingStringBack)
                {
                    // Reels the lasso toward the hand at _pullingBackSpeed units per second; for
                    // example, speed 5 at 0.02 s per frame moves it 0.1 units. MoveTowards lands
                    // exactly on the target once it is within one step, so the equality check
                    // below does end the pull.
                    _bulletLasso.position = Vector3.MoveTowards(_bulletLasso.position, handPos, Time.deltaTime * _pullingBackSpeed);
                    if(_bulletLasso.position == handPos)
                    {
                        _isPullingStringBack = false;
                        IsExecuting = false;
                    }
                }

                if (_isThrowing)
                {
                    // _reachDest is set only by the tween's completion callback, so the hit test
                    // runs once the spline flight has finished.
                    if (_reachDest)
                    {
                        float dist = Vector3.SqrMagnitude(_target.CachedTransform.position - _bulletLasso.position);
                        // Compares squared distances to avoid a square root; an offset of 1.5
                        // accepts the target if it is within 2.25 squared units of the lasso.
                        if(dist <= _allowTargetOffset * _allowTargetOffset)
                        {
                            _success = true;
                            _isThrowing = false;
                            _isMoving = true;
                            _currentMoveDest = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                            _bulletLasso.gameObject.SetActive(false);
                            _successLasso.gameObject.SetActive(true);
                            // The latched-lasso visual is scaled to the target's Width, so wider
                            // targets get a larger loop.
                            _successLasso.localScale = Vector3.one * _target.Width;
                            Caster.AnimationEngine.ChangeAnimation("run", true);
                            Caster.Attribute.AddModifier(_modData.AttributeName, _modData.Modifier, this);

                        }
                        else
                        {
                            Caster.AnimationEngine.ChangeAnimation(_pullBackAnimationName, true);
                            _isPullingStringBack = true;
                            _isThrowing = false;
                            // After a miss the rope is drawn two sorting orders lower while it is
                            // pulled back.
                            _lineRenderer.sortingOrder = _lassoSortingLayer - 2;
                            _lassoAnim.ChangeAnimation("thuday", true);
                        }
                    }
                }

                if (_success)
                {
                    _timer += Time.deltaTime;
                    if(_timer >= _lassoDuration)
                    {
                        _timer = 0;
                        IsExecuting = false;
                        return;
                    }
    
                    // While latched, both lasso visuals follow the target's centre every frame.
                    _bulletLasso.position = _target.CenterPosition;
                    _successLasso.position = _target.CenterPosition;

                    var dir = _target.CachedTransform.position - Caster.CachedTransform.position;
                    // Keeps the target on a leash of at most _maxDistance. For example, a target 5
                    // units away with a maximum of 3 is moved to 3 units from the caster in the
                    // same direction.
                    dir = Vector3.ClampMagnitude(dir, _maxDistance);
                    _target.CachedTransform.position = Caster.CachedTransform.position + dir;

                    if (_isMoving)
                    {
                        // MoveTo is issued every frame toward the random point. Arrival is
                        // detected by exact position equality, which then switches the caster to
                        // idle.
                        Caster.MovementEngine.MoveTo(_currentMoveDest);
                        if (Caster.CachedTransform.position == _currentMoveDest)
                        {
                            _isMoving = false;
                            Caster.AnimationEngine.ChangeAnimation("idle", true);
                        }
                    }
                    else
                    {
                        // Resting: movement is stopped, and after _restDuration seconds a new
                        // random point inside the movement bound is chosen and running resumes.
                        Caster.MovementEngine.IsMoving = false;

                        _restTimer += Time.deltaTime;
                        if(_restTimer >= _restDuration)
                        {
                            _restTimer = 0;
                            _isMoving = true;
                            Caster.AnimationEngine.ChangeAnimation("run", true);
                            _currentMoveDest = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                        }
                    }
                }
            }
            else
            {
                // The target became null mid-skill, so the rope is hidden and execution ends.
                _lineRenderer.enabled = false;
                IsExecuting = false;
            }

        }

        void Throw()
        {
            // The destination is the target's centre at the moment of throwing; the lasso does not
            // follow a target that moves during the flight.
            _destination = _target.CenterPosition;

            // Height of the fire point above the caster's feet, used to lift the arc. With a fire
            // point at y=2 and the caster at y=0.5 it is 1.5, so the midpoint sits at y=3.5.
            float difHeight = _firePoint.position.y - Caster.CachedTransform.position.y;

            _bulletLasso.position = _firePoint.position;
            // Only the horizontal side of the destination matters here. The lasso's right axis is
            // pointed away from the target, so the sprite faces correctly on either side.
            Vector3 dir = Vector3.Normalize(_destination - _firePoint.position).x >= 0 ? Vector3.right : -Vector3.right;
            dir.z = 0;
            _bulletLasso.right = -dir;
            _bulletLasso.gameObject.SetActive(true);
            _lineRenderer.enabled = true;
            _lassoAnim.ChangeAnimation("start", false);

            _isThrowing = true;

            _pts[0] = _pts[1] = _firePoint.position;
            _pts[3] = _pts[4] = _destination;

            var midPoint = (_pts[0] + _pts[4]) / 2;
            midPoint.z = _pts[0].z;
            midPoint.y = _pts[0].y + difHeight;

            _pts[2] = midPoint;

            // The tween's completion callback sets _reachDest, which hands control to the hit test
            // in OnExecuting.
            _tweenId = LeanTween.moveSpline(_bulletLasso.gameObject, _pts, _throwingDuration).setEase(_tweeningType).setOnComplete(delegate() { _reachDest = true; }).id;
        }

        void OnThrow(TrackEntry trackEntry, Spine.Event e)
        {
            // Ignores other Spine events, and this event when it fires outside the casting
            // animation, for example from a different animation that shares it.
            if (_throwEventData != e.data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
            {
                return;
            }

            Throw();
        }

    }
}
