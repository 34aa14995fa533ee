/*
 * Moves the caster from enemy to enemy, picking each target at random from those in sight when the
 * cast began. OnCasting takes a copy of the targets and calls JumpNext; each jump tweens the
 * caster to a point by a target, faces it and runs the TaskRunner, whose OnComplete calls JumpNext
 * again. The chain ends when _executeTime jumps are done or no target is left. The damage modifier
 * at index 1 drops further with each jump until OnExit sets it back to 0. Reset, Stop and OnExit
 * stop the task and cancel the tween, so no callback resumes the chain.
 */
using Framework.Character;
using Framework.Damage;
using TelraNor.TaskManagement;
using UnityEngine;
using System.Collections.Generic;

namespace Framework.Skill
{
    public class ShadowSlash : BaseSkill
    {

        [SerializeField]
        [Range(0, 20)]
        private int _executeTime;

        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        [Range(0, 1)]
        private float _damagePercentageLostPerJump;

        private TaskRunner _taskRunner;
        private int _executeCount;
        private List<Actor> _possibleTargets;
        private Actor _currentTarget;

        private int _tweenId;

        /// <summary>
        /// Despite its name, this reads and writes the number of jumps per cast.
        /// </summary>
        public int TargetNumber
        {
            get { return _executeTime; }
            set { _executeTime = value; }
        }

        #region Event

        public override void UnityEnable()
        {
            base.UnityEnable();
            _taskRunner.OnComplete += OnComplete;
        }

        public override void UnityDisable()
        {
            base.UnityDisable();
            _taskRunner.OnComplete -= OnComplete;
        }

        public override void UnityAwake()
        {
            base.UnityAwake();
            _taskRunner = GetComponent<TaskRunner>();
            _possibleTargets = new List<Actor>(10);
        }

        #endregion

        protected override void OnCasting()
        {
            base.OnCasting();
            _currentTarget = null;
            _executeCount = 0;
            _possibleTargets.Clear();


            // Copying the in-sight enemies fixes the target pool for the whole cast.
            foreach (Actor enemy in Caster.TargetFinder.InSightEnemy)
            {
                _possibleTargets.Add(enemy);
            }

            JumpNext();
        }

        public override void Reset()
        {
            base.Reset();
            _taskRunner.StopTask();
            LeanTween.cancel(_tweenId);
        }

        public override void Stop()
        {
            base.Stop();
            if (_taskRunner != null)
            {
                _taskRunner.StopTask();
            }

            LeanTween.cancel(_tweenId);
        }

        protected override void OnExit()
        {
            base.OnExit();
            _damageDealer.DamageSource.SetModifierValue(1, 0.0f);
            _taskRunner.StopTask();
            LeanTween.cancel(_tweenId);
        }

        private void OnComplete()
        {
            JumpNext();
        }

        private void JumpNext()
        {
            // With _executeTime at 0, the first call ends the skill without a jump.
            if (_executeCount == _executeTime)
            {
                IsExecuting = false;
            }
            else
            {
                _executeCount++;
                // The loss grows with each jump: at 0.1 per jump, jumps 1, 2 and 3 set -0.1, -0.2
                // and -0.3.
                _damageDealer.DamageSource.SetModifierValue(1, -_damagePercentageLostPerJump * _executeCount);

                _currentTarget = QueryTarget();
                if (_currentTarget != null)
                {
                    TeleportNextTo(_currentTarget);
                }
                else
                {
                    IsExecuting = false;
                }
            }

        }

        private void TeleportNextTo(Actor target)
        {
            // Offsets from the target's rear position by half its width against its facing: with
            // width 2 and facing (1, 0, 0), the caster lands at RearPosition minus (1, 0, 0),
            // reached in 0.1 seconds.
            Vector3 targetPosition = target.RearPosition - (target.MovementEngine.FacingDirection * target.Width / 2);
            _tweenId = Caster.MovementEngine.ForceMoveTweening(targetPosition, 0.1f, OnCompleteMoveToNextTarget, false, true, LeanTweenType.linear);
        }

        private void OnCompleteMoveToNextTarget()
        {
            // If the target was destroyed during the tween, the jump is skipped and the next one
            // starts.
            if (_currentTarget != null)
            {
                Caster.MovementEngine.LookAt(_currentTarget.CachedTransform.position);
                _taskRunner.RunTask();
            }
            else
            {
                JumpNext();
            }
        }

        private Actor QueryTarget()
        {
            if (_possibleTargets.Count == 0)
            {
                return null;
            }

            // Removing the pick means each enemy is struck at most once per cast; Random.Range
            // with ints excludes the upper bound, so every index is valid.
            var target = _possibleTargets[Random.Range(0, _possibleTargets.Count)];
            _possibleTargets.Remove(target);
            return target;
        }
    }
}
