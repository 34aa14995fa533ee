/*
 * Skill task that charges the caster forward. If the caster touches an enemy on the way, it sticks
 * to that enemy for a set time.
 */
using UnityEngine;
using TelraNor.AI;
using System;
using Framework.Tasks;
using System.Linq.Expressions;
using Framework.AI;

namespace Framework.Character
{
    public class GhostChargeTask : SkillTask
    {
        [SerializeField]
        float _distance;
        [SerializeField]
        float _chargeDuration;
        [SerializeField]
        float _stickDuration;
        [SerializeField]
        float _followSpeed;

        int _tweenId;
        Transform _target;

        float _timer;

        public override void Begin()
        {
            base.Begin();
            _timer = 0f;
            _target = null;
            // The charge end point is _distance along the facing direction, clamped by the
            // movement bound. For example, position (2,0) facing (1,0) with _distance 5 gives
            // (7,0) before clamping. The task completes when the tween finishes, unless a hit
            // cancels the tween first.
            Vector3 checkBoundPos = Caster.CachedTransform.position + Caster.MovementEngine.FacingDirection * _distance;
            checkBoundPos = Caster.MovementEngine.Bound(checkBoundPos);
            _tweenId = Caster.MovementEngine.ForceMoveTweening(checkBoundPos, _chargeDuration, () => { IsCompleted = true; });
        }

        public override void Run()
        {
            base.Run();
            // Runs only after a hit: chase the target at _followSpeed and complete once
            // _stickDuration seconds have passed.
            if (_target != null)
            {
                Caster.MovementEngine.MoveTo(_target.position,_followSpeed);
                _timer += Time.deltaTime;
                if (_timer >= _stickDuration)
                {
                    _timer = 0f;
                    IsCompleted = true;
                }
            }
        }

        public override void End()
        {
            base.End();
            _target = null;
            // Stops the charge tween if the task ends before the tween finishes.
            LeanTween.cancel(_tweenId);
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // The first enemy-layer contact wins, and later contacts are ignored while a target is
            // held. Cancelling the tween stops the charge, and Run takes over movement.
            if (Caster.EnemyLayerMask.Contains(collider.gameObject) && _target == null)
            {
                _target = collider.transform;
                Caster.Health.Invincible = false;
                LeanTween.cancel(_tweenId);
            }
        }
    }
}
